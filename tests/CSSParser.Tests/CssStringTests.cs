/*
 * This test checks that UnescapeString drops the outer quotes, resolves quote, hex and newline
 * escapes, and copes with a lone quote.
 */
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class CssStringTests {

        [Fact]
        public void UnescapeString_RemovesQuotesAndEscapes() {
            Assert.Equal("say \"hi\" ABC", CssString.UnescapeString("\"say \\\"hi\\\" \\41 B\\\nC\""));
            Assert.Equal(string.Empty, CssString.UnescapeString("\""));
        }
    }
}
