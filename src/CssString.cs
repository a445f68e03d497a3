using System;
using System.Linq;
using System.Text;

namespace Quaretix.ValleTra.Utils.CSSParser
{
    /// <summary>
    /// Informations and helper methods for char classification according to the spec.
    /// </summary>
    public static class CssString
    {
        #region public static methods
     
        /// <summary>
        /// Remove single or double quotes around text.
        /// </summary>
        /// <param name="quotedText">Text with escape characters.</param>
        /// <returns>If 'quotedText' has a quote at its start and end character, that quote is removed. Otherwise it isn't changed.</returns>
        public static string RemoveQuotes(string quotedText)
        {
            if (String.IsNullOrEmpty(quotedText))
            {
                return quotedText;
            }
            else
            {
                if (quotedText[0] == '"' || quotedText[0] == '\'')
                {
                    char charQuote = quotedText[0];
                    // A single quote character alone matches itself at both ends and becomes an
                    // empty string.
                    if (quotedText[quotedText.Length - 1] == charQuote)
                    {
                        return quotedText.Length > 1 ? quotedText.Substring(1, quotedText.Length - 2) : string.Empty;
                    }
                }
                return quotedText;
            }
        }

        /// <summary>
        /// Removes escape slashes and unused quotes
        /// </summary>
        /// <param name="escapedText">Text with escape characters.</param>
        /// <returns>Original text with removed escape characters and quotes.</returns>
        public static string UnescapeString(string escapedText)
        {
            if (String.IsNullOrEmpty(escapedText))
                return escapedText;

            // Quotes are removed before unescaping, so an escaped quote at the end, as in "a\"",
            // still loses its last quote.
            escapedText = RemoveQuotes(escapedText);
            StringBuilder sb = new StringBuilder(escapedText.Length);

            for (int i = 0; i < escapedText.Length; i++)
            {
                char c = escapedText[i];
                if (c == '\\')
                {
                    // A trailing lone backslash is dropped.
                    if (++i >= escapedText.Length)
                    {
                        break;
                    }

                    c = escapedText[i];
                    // Backslash before a line break is a line continuation; the break is removed,
                    // and \r\n counts as one break.
                    if (c == '\r')
                    {
                        if (i + 1 < escapedText.Length && escapedText[i + 1] == '\n')
                        {
                            i++;
                        }
                    }
                    else if (c != '\n' && c != '\f')
                    {
                        if (IsHex(c))
                        {
                            int codeStartIndex = i;
                            int codeCount = 1;

                            // Up to six hex digits in total form one code point, e.g. "\41" gives
                            // "A".
                            while (i + 1 < escapedText.Length && codeCount < 6 && IsHex(escapedText[i + 1]))
                            {
                                i++;
                                codeCount++;
                            }

                            string codeStr = escapedText.Substring(codeStartIndex, codeCount);
                            int unicodeIdentifier = Int32.Parse(codeStr, System.Globalization.NumberStyles.HexNumber);
                            // Code points above 0x10FFFF or in the surrogate range give U+FFFD,
                            // e.g. "\D800" or "\110000".
                            sb.Append(unicodeIdentifier > 0x10FFFF || (unicodeIdentifier >= 0xD800 && unicodeIdentifier <= 0xDFFF)
                                ? "\uFFFD" : Char.ConvertFromUtf32(unicodeIdentifier));

                            // One whitespace after a hex escape ends it and is consumed, so "\41
                            // B" gives "AB".
                            if (i + 1 < escapedText.Length && Char.IsWhiteSpace(escapedText[i + 1]))
                            {
                                i++;
                            }
                        }
                        else
                            sb.Append(c);
                    }
                }
                else
                    sb.Append(c);
            }

            return sb.ToString();
        }
        #endregion

        #region private static methods

        /// <summary>
        /// Check if char is a hex value, e.g. 0-9, a-f.
        /// </summary>
        /// <param name="c">Character to be checked.</param>
        /// <returns>If 'c' is a hex value true is returned. Otherwise false is returned.</returns>
        private static bool IsHex(char c)
        {
            return ('0' <= c && c <= '9')
                || ('a' <= c && c <= 'f')
                || ('A' <= c && c <= 'F');
        }

        #endregion
    }
}
