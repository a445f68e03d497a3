/*
 * These tests check how FontFaceRule splits an @font-face block into plain properties and src
 * entries, and how FontSource reads the functions of a single entry.
 */
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class FontFaceRuleTests {

        private static FontFaceRule fontFace(string block) {
            return new FontFaceRule(new BaseAtRule { Name = "@font-face", BlockData = block });
        }

        [Fact]
        public void Parse_SplitsPropertiesAndSources() {
            // The src entries go to Sources, not FontProperties, so only two properties remain.
            // Property values keep their quotes.
            FontFaceRule rule = fontFace("font-family: \"Open Sans\"; src: local(\"Open Sans\"), url(/fonts/OpenSans.woff2) format(\"woff2\"); font-weight: 400");
            Assert.Equal(2, rule.FontProperties.Count);
            Assert.Equal("\"Open Sans\"", rule.FontProperties["font-family"]);
            Assert.Equal("400", rule.FontProperties["font-weight"]);
            Assert.Equal(2, rule.Sources.Count);
            Assert.Equal(EnumSrcType.local, rule.Sources[0].SrcType);
            Assert.Equal(EnumSrcType.url, rule.Sources[1].SrcType);
            Assert.Equal("/fonts/OpenSans.woff2", rule.Sources[1].Url);

            // A repeated property keeps its last value, and a trailing semicolon is accepted.
            Assert.Equal("700", fontFace("font-weight: 400; font-weight: 700;").FontProperties["font-weight"]);
        }

        /// <summary>
        /// An empty name, a name containing a space, and a name beginning with a hyphen are all
        /// rejected.
        /// </summary>
        [Theory]
        [InlineData(": red")]
        [InlineData("font family: x")]
        [InlineData("-webkit-x: y")]
        public void Parse_BadPropertyName_Throws(string block) {
            Assert.Throws<CSSFontFaceFormatException>(() => fontFace(block));
        }

        [Fact]
        public void FontSource_ReadsFunctions() {
            FontSource quoted = new FontSource("local(\"Open Sans\")");
            // A quoted local() argument goes to LocalString with its quotes kept. An unquoted one
            // goes to LocalIdent, keeping the inner space.
            Assert.Equal("\"Open Sans\"", quoted.LocalString);
            Assert.Null(quoted.LocalIdent);
            Assert.Equal("Open Sans", new FontSource("local(Open Sans)").LocalIdent);

            // The hyphen inside the url() argument stays in the path. An unknown function lands in
            // OtherSpecs, keyed by its name.
            FontSource url = new FontSource("url(fonts/a-b.woff2) format(woff2) tech(variations) foo(bar)");
            Assert.Equal("fonts/a-b.woff2", url.Url);
            Assert.Equal("woff2", url.Format);
            Assert.Equal("variations", url.Tech);
            Assert.Equal("bar", url.OtherSpecs["foo"]);

            // An entry without a function name throws.
            Assert.Throws<CSSFontFaceFormatException>(() => new FontSource("(a.woff)"));
        }
    }
}
