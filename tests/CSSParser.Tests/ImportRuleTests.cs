/*
 * These tests check ImportRule against a table of @import headers, running each one with and
 * without a trailing semicolon. They also check that a header without a URL throws.
 */
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class ImportRuleTests {

        /// <summary>
        /// A bare layer keyword leaves LayerName empty and sets DefaultLayer, which shows here as
        /// "(default)". Media queries are joined with bars.
        /// </summary>
        private static string parse(string rawData) {
            ImportRule rule = new ImportRule(new BaseAtRule { Name = "@import", RawData = rawData });
            return string.Format("{0} layer={1}{2} supports={3} media={4}", rule.Url, rule.LayerName,
                rule.DefaultLayer ? "(default)" : string.Empty, rule.Supports, string.Join("|", rule.MediaQueries));
        }

        /// <summary>
        /// The parts follow the order url, layer, supports, media. Media queries split only at
        /// commas outside parentheses, supports() keeps its inner text, and a plain quoted string
        /// works in place of url().
        /// </summary>
        [Theory]
        [InlineData("url(\"fineprint.css\") print", "fineprint.css layer= supports= media=print")]
        [InlineData("url(\"bluish.css\") print, screen", "bluish.css layer= supports= media=print|screen")]
        [InlineData("\"common.css\"", "common.css layer= supports= media=")]
        [InlineData("url(\"landscape.css\") screen and (orientation: landscape)", "landscape.css layer= supports= media=screen and (orientation: landscape)")]
        [InlineData("url(\"gridy.css\") supports(display: grid) screen and (max-width: 400px)", "gridy.css layer= supports=display: grid media=screen and (max-width: 400px)")]
        [InlineData("url(\"theme.css\") layer(theme)", "theme.css layer=theme supports= media=")]
        [InlineData("url(\"style.css\") layer", "style.css layer=(default) supports= media=")]
        [InlineData("url(x.css) layer supports(display: flex) screen", "x.css layer=(default) supports=display: flex media=screen")]
        [InlineData("url(x.css) layer(base) supports(display:grid) print, screen", "x.css layer=base supports=display:grid media=print|screen")]
        public void Parse_ReadsHeaderWithAndWithoutSemicolon(string rawData, string expected) {
            // Both runs must give the same result, so the semicolon is optional.
            Assert.Equal(expected, parse(rawData + ";"));
            Assert.Equal(expected, parse(rawData));
        }

        /// <summary>
        /// An empty header or a lone semicolon has no URL and must throw.
        /// </summary>
        [Theory]
        [InlineData(";")]
        [InlineData("")]
        public void Parse_WithoutUrl_Throws(string rawData) {
            Assert.Throws<CSSImportRuleFormatException>(() => parse(rawData));
        }
    }
}
