namespace Quaretix.ValleTra.Utils.CSSParser {
    /// <summary>
    /// Kind of a BaseStyle: a style block, or a comment kept as its raw text.
    /// </summary>
    public enum StyleType { Style, Comment }

    /// <summary>
    /// Kind of a font-face src entry, set by its first function; unknown when there is none.
    /// </summary>
    public enum EnumSrcType { unknown, url, local }
}
