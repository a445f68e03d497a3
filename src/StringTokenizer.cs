using System;

namespace Quaretix.ValleTra.Utils.CSSParser {
    /// <summary>
    /// Kinds of tokens given by StringTokenizer.
    /// </summary>
    public enum TokenKind { EOF, WhiteSpace, QuotedString, Symbol, Word }

    /// <summary>
    /// One token read by StringTokenizer; Value is the exact text it covers.
    /// </summary>
    public class Token {
        public Token(TokenKind kind, string value) {
            Kind = kind;
            Value = value;
        }

        public TokenKind Kind { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>
    /// Splits CSS text into whitespace runs, quoted strings, one-character symbols and words. A "-"
    /// is a symbol only where it starts a token; inside a word it stays part of it.
    /// </summary>
    public class StringTokenizer {

        private const string Symbols = "()[]{}:;,";

        private string text;

        private int position = 0;

        public StringTokenizer(string text) {
            this.text = text ?? string.Empty;
        }

        /// <summary>
        /// Reads the next token; at the end of the text every call gives an EOF token with an empty
        /// value. A quoted string keeps its quotes and escapes, and an unclosed one runs to the end.
        /// </summary>
        public Token Next() {
            if (position >= text.Length)
                return new Token(TokenKind.EOF, string.Empty);

            int start = position;
            char c = text[position++];
            TokenKind kind;
            if (Char.IsWhiteSpace(c)) {
                kind = TokenKind.WhiteSpace;
                while (position < text.Length && Char.IsWhiteSpace(text[position]))
                    position++;
            } else if (c == '"' || c == '\'') {
                kind = TokenKind.QuotedString;
                while (position < text.Length && text[position] != c) {
                    if (text[position] == '\\')
                        position++;
                    position++;
                }
                position = Math.Min(position + 1, text.Length);
            } else if (c == '-' || Symbols.IndexOf(c) >= 0) {
                kind = TokenKind.Symbol;
            } else {
                kind = TokenKind.Word;
                while (position < text.Length && !Char.IsWhiteSpace(text[position])
                    && text[position] != '"' && text[position] != '\'' && Symbols.IndexOf(text[position]) < 0)
                    position++;
            }
            return new Token(kind, text.Substring(start, position - start));
        }
    }
}
