/*
 * These tests check how BaseStyle.SetElementValue rewrites a repeated property. With fallbacks,
 * the property ends up as the fallbacks followed by the new value. Without them, every copy
 * collapses into one. Other properties are left untouched. One helper builds a style named p with
 * any number of color entries plus one margin entry. Another joins one property's raw values with
 * bars so that their order can be compared.
 */
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class BaseStyleTests {

        private static BaseStyle styleWith(params string[] colors) {
            BaseStyle style = new BaseStyle();
            style.Name = "p";
            foreach (string color in colors)
                style.Elements.Add(new BaseElement { Name = "color", RawValue = color });
            style.Elements.Add(new BaseElement { Name = "margin", RawValue = "0" });
            return style;
        }

        private static string values(BaseStyle style, string name) {
            return string.Join("|", style.GetElements(name).ConvertAll(e => e.RawValue));
        }

        [Fact]
        public void SetElementValue_WithFallback_KeepsFallbackThenValue() {
            // Starting from zero, one or three color entries must give the same result, so the
            // number of earlier copies does not matter.
            foreach (BaseStyle style in new[] { styleWith(), styleWith("green"), styleWith("a", "b", "c") }) {
                // The returned element holds the new value, not the fallback.
                BaseElement element = style.SetElementValue("color", "red", "blue");
                Assert.Equal("red", element.RawValue);
                Assert.Equal("blue|red", values(style, "color"));
                Assert.Equal("0", style.GetElement("margin").RawValue);
            }
        }

        [Fact]
        public void SetElementValue_WithoutFallback_CollapsesDuplicates() {
            BaseStyle style = styleWith("a", "b", "c");
            BaseElement element = style.SetElementValue("color", "red", string.Empty);
            // Without a fallback, the first existing element is kept and updated in place, which
            // is why IsAdded stays false.
            Assert.Same(style.GetElement("color"), element);
            Assert.Equal("red", values(style, "color"));
            Assert.False(element.IsAdded);
        }

        [Fact]
        public void SetElementValue_FallbackArray_PutsValueLast() {
            BaseStyle style = styleWith("a");
            BaseElement element = style.SetElementValue("color", "red", new[] { "#fff", "blue" });
            Assert.Equal("red", element.RawValue);
            Assert.Equal("#fff|blue|red", values(style, "color"));
        }

        [Fact]
        public void GetElementAndToString() {
            BaseStyle style = styleWith("a", "b");
            Assert.Equal("a", style.GetElement("color").RawValue);
            // Property lookup is case-sensitive.
            Assert.Null(style.GetElement("Color"));
            Assert.Empty(style.GetElements("padding"));
            // With three elements, only the first two are printed, followed by an ellipsis.
            Assert.Equal("p {color: a; color: b...}", style.ToString());
        }
    }
}
