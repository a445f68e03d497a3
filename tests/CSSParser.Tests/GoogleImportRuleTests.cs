/*
 * These tests check that GoogleImportRule reads the family list and the remaining query parts from
 * the import URL, whether it is given inside url() or as a bare string, and that Merge combines
 * two rules.
 */
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class GoogleImportRuleTests {

        private static GoogleImportRule parse(string rawData) {
            return new GoogleImportRule(new BaseAtRule { Name = "@import", RawData = rawData });
        }

        [Fact]
        public void Parse_ReadsFamiliesAndMerges() {
            GoogleImportRule rule = parse("url('https://fonts.googleapis.com/css?family=Roboto:400,700|Open+Sans&display=swap')");
            Assert.Equal("https://fonts.googleapis.com/css?family=Roboto:400,700|Open+Sans&display=swap", rule.Url);
            // Families are split at "|", and "+" becomes a space.
            Assert.Equal(new[] { "Roboto:400,700", "Open Sans" }, rule.Families);
            Assert.Equal("display=swap", rule.OtherQueryParts);

            GoogleImportRule bare = parse("\"https://fonts.googleapis.com/css?family=Lato:300\";");
            Assert.Equal("https://fonts.googleapis.com/css?family=Lato:300", bare.Url);
            Assert.Equal(new[] { "Lato:300" }, bare.Families);

            rule.Merge(parse("url(https://fonts.googleapis.com/css?family=Roboto:700,900|Inter)"));
            // For a family in both rules, the incoming weights come first and existing weights not
            // already present are appended: 700,900 plus 400 gives 700,900,400. New families go
            // last, and display=swap is kept.
            Assert.Equal(new[] { "Roboto:700,900,400", "Open Sans", "Inter" }, rule.Families);
            Assert.Equal("https://fonts.googleapis.com/css?family=Roboto:700,900,400|Open+Sans|Inter&display=swap", rule.Url);
            // RawData is rebuilt as url() with double quotes.
            Assert.Equal("url(\"" + rule.Url + "\")", rule.RawData);
        }
    }
}
