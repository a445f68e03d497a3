/*
 * Parses one source entry of an @font-face src list, such as a url(...) followed by format(...),
 * into typed fields. A tokenizer feeds a two-state loop that reads a function name up to "(" and
 * then its value up to ")". The first completed function decides the source kind: local, url or
 * unknown. Each later function fills Tech, Format or OtherSpecs. Malformed input raises
 * CSSFontFaceFormatException.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Utils.CSSParser{
    public class FontSource {

        private enum EnumParserState { FunctionName, FunctionValue }

        /// <summary>
        /// Keeps the exact text given to the constructor.
        /// </summary>
        private string _Source;

        /// <summary>
        /// Způsob definice na jaký zdroj se zdrojů se odkazuje
        /// </summary>
        public EnumSrcType SrcType { get; set; }

        /// <summary>
        /// Url fontu
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Textový řetězec vyhledávaného místního fontu
        /// </summary>
        public string LocalString { get; set; }

        /// <summary>
        /// Název identifikátoru vyhledávaného místního fontu
        /// </summary>
        public string LocalIdent { get; set; }

        /// <summary>
        /// Formát fontu
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// technologie písma
        /// </summary>
        public string Tech { get; set; }

        /// <summary>
        /// Dodatečné informace k fontu (XSL FO, ...)
        /// </summary>
        public Dictionary<string, string> OtherSpecs { get; set;} 


        /// <summary>
        /// OtherSpecs is created before parse runs because parse adds extra functions to it.
        /// </summary>
        public FontSource(string text) {
            _Source = text;
            OtherSpecs = new Dictionary<string, string>();
            parse(text);
        }

        private void parse(string text) {
            
            StringTokenizer tokenizer = new StringTokenizer(text);
            string funcName = string.Empty;
            string funcValue = string.Empty;
            Token token = null;
            EnumParserState parserState = EnumParserState.FunctionName;
            // Only the first closing ")" sets the source kind and location; every later function
            // is read as an extra specification.
            bool firstItemFinished=false;
            // Set when a function's value begins with a quoted string. For local() it chooses
            // LocalString over LocalIdent, and it stops whitespace from being added to the value.
            bool isFunctionQuoted = false;

            while ((token = tokenizer.Next()) != null) {
                if (token.Kind == TokenKind.EOF) {
                    return;
                } else if (parserState == EnumParserState.FunctionName) {
                    // In the name state, symbols other than "(" are dropped and add nothing to the
                    // name.
                    if (token.Kind == TokenKind.Symbol) {
                        if (token.Value == "(") {
                            if (string.IsNullOrEmpty(funcName))
                                throw new CSSFontFaceFormatException(string.Format("Neočekávaný znak '(' v deklaraci @font-face src: {0}", text));

                            funcValue = string.Empty;
                            parserState = EnumParserState.FunctionValue;
                        }
                    } else if (token.Kind == TokenKind.WhiteSpace) {
                        // Whitespace resets the name, so only the word directly before "(" is
                        // kept. With "url (x)" the space clears "url", and the following "(" then
                        // throws because the name is empty.
                        funcName = string.Empty;
                        funcValue = string.Empty;
                    } else {
                        funcName += token.Value;

                    }
                } else if (parserState == EnumParserState.FunctionValue) {
                    if (token.Kind == TokenKind.Symbol) {
                        if (token.Value == ")") {
                            if (firstItemFinished==false) {
                                //pokud už je nadefinován způsob druhu zdroje, nastavím ho
                                if (funcName.ToLower() == "local") {
                                    this.SrcType = EnumSrcType.local;
                                    if (isFunctionQuoted)
                                        this.LocalString = funcValue;
                                    else
                                        this.LocalIdent = funcValue;
                                } else if (funcName.ToLower() == "url") {
                                    this.SrcType = EnumSrcType.url;
                                    // Only url values are unescaped with CssString; local names
                                    // are stored as read.
                                    this.Url = CssString.UnescapeString(funcValue);
                                } else {
                                    this.SrcType = EnumSrcType.unknown;
                                }
                                firstItemFinished = true;
                            } else {
                                //další specifikace pro zdroj (tech, format, XSL FO, ...)
                                switch (funcName.ToLower()) {
                                    case "tech":
                                        this.Tech = funcValue;
                                        break;
                                    case "format":
                                        this.Format = funcValue;
                                        break;
                                    default:
                                        // A repeated name makes Dictionary.Add throw.
                                        OtherSpecs.Add(funcName, funcValue);
                                        break;
                                }
                            }
                            // Clears the name, value and quoted flag so the next function starts
                            // fresh.
                            funcValue = string.Empty;

                            funcName = string.Empty;
                            isFunctionQuoted = false;
                            parserState = EnumParserState.FunctionName;
                        }
                    } else if (token.Kind == TokenKind.QuotedString) {
                        //bývá první hodnotou u dvojic  funkce-hodnota které popisují zdroj
                        if (string.IsNullOrEmpty(funcValue)) {
                            isFunctionQuoted = true;
                            funcValue = token.Value;

                        } else
                            throw new CSSFontFaceFormatException("Neočekávaný text v deklaraci direktivy @font-face. Funkce smí mít jen jednu hodnotu");
                    } else if (token.Kind == TokenKind.WhiteSpace) {
                        //mezery jsou v deklaraci CSS src všude, ale nechci jimi pleskat
                        //je-li funkce v uvozovkách, mezera nemusí být na konci
                        if (!isFunctionQuoted) {
                            // For unquoted values leading whitespace is skipped and later
                            // whitespace kept, so "local( Arial Bold)" yields "Arial Bold".
                            if (!string.IsNullOrEmpty(funcValue))
                                funcValue += token.Value;
                        }

                    } else {
                        funcValue += token.Value;
                    }
                }


            }

        }


    }
}
