namespace Quaretix.ValleTra.Utils.CSSParser {
    /// <summary>
    /// Helpers shared by the CSS rule parsers.
    /// </summary>
    public static class CSSParser {

        /// <summary>
        /// Gives the bracket that closes or opens the given one: ( and ), [ and ], { and }; any
        /// other character comes back unchanged.
        /// </summary>
        public static char GetOppositeBracket(char bracket) {
            switch (bracket) {
                case '(': return ')';
                case ')': return '(';
                case '[': return ']';
                case ']': return '[';
                case '{': return '}';
                case '}': return '{';
                default: return bracket;
            }
        }
    }
}
