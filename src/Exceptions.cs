using System;

namespace Quaretix.ValleTra.Utils.CSSParser {
    /// <summary>
    /// Thrown when an @import rule cannot be read.
    /// </summary>
    public class CSSImportRuleFormatException : FormatException {
        public CSSImportRuleFormatException(string message) : base(message) {
        }
    }

    /// <summary>
    /// Thrown when an @font-face block or one of its src entries cannot be read.
    /// </summary>
    public class CSSFontFaceFormatException : FormatException {
        public CSSFontFaceFormatException(string message) : base(message) {
        }
    }
}
