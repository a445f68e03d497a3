using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Utils.CSSParser{
    /// <summary>
    /// Font-face rule parsed from BlockData: src goes into Sources, every other declaration into
    /// FontProperties.
    /// </summary>
    public class FontFaceRule : BaseAtRule {

        
        public Dictionary<string,string> FontProperties{get; set;}

        /// <summary>
        /// Členění property @src, které je pro parsování složité je převedeno do zvláštního seznamu
        /// </summary>
        public List<FontSource> Sources { get; set; }

        /// <summary>
        /// Konstruktor běžný CSSAtru. Tělo je uloženo v BlockData.
        /// Parsuje platné Font css deklarace - http://www.w3.org/TR/css3-webfonts/#font-face-rule
        /// Do FontProperties jsou nahrány všechny property uvedené v deklaraci kromě @src
        /// Property @src jsou parsovány do seznamu Sources
        /// </summary>
        /// <param name="source"></param>
        public FontFaceRule(BaseAtRule source) {
            FontProperties = new Dictionary<string, string>();
            Sources = new List<FontSource>();

            parse(source.BlockData);
        }

        private enum EnumParserState { PropertyName, PropertyValue }

        private void parse(string source) {

            //parse font-face property: value; declarations
            StringTokenizer tokenizer = new StringTokenizer(source);
            string propertyName = string.Empty;
            string propertyValue = string.Empty;
            Token token = null;
            EnumParserState parserState = EnumParserState.PropertyName;
            // EOF flushes the last declaration so a missing final ";" still keeps it; it is
            // dropped if name or value is empty.
            while ((token = tokenizer.Next()) != null) {
                if (token.Kind == TokenKind.EOF) {
                    if (!(string.IsNullOrEmpty(propertyName) || string.IsNullOrEmpty(propertyValue))) {
                        if (propertyName.ToLower() != "src") {
                            // A repeated property name keeps the last value, and names keep their
                            // original case.
                            FontProperties[propertyName] = propertyValue.Trim();
                        } else {
                            if (!string.IsNullOrEmpty(propertyValue)) {
                                Sources.Add(new FontSource(propertyValue.Trim()));
                            }
                        }
                    }
                    return;
                } else if (parserState == EnumParserState.PropertyName) {
                    if (token.Kind == TokenKind.Symbol) {
                        if (token.Value == ":") {
                            if (string.IsNullOrEmpty(propertyName))
                                throw new CSSFontFaceFormatException(
                                    string.Format("Neočekávaný znak ':' v deklaraci CSS direktivy @font-face. Je očekáván název vlastnosti. {0}" ,source));
                            parserState = EnumParserState.PropertyValue;
                            propertyValue = string.Empty;
                        }

                        // Symbols other than ":" and "-" in a name are silently dropped.
                        if(token.Value == "-"){
                            if(string.IsNullOrEmpty(propertyName))
                                throw new CSSFontFaceFormatException(
                                    string.Format("Neočekávaný znak '-' v deklaraci CSS direktivy @font-face. Název vlastnosti nesmí začínat pomlčkou. {0}", source));
                            propertyName += token.Value;
                        }
                    }
                    else if (token.Kind == TokenKind.WhiteSpace) {
                        //mezery mohou být ale jen na začátku, jinak není jméno výrazu ukončeno
                        if (!string.IsNullOrEmpty(propertyName))
                            throw new CSSFontFaceFormatException(
                                string.Format("Chyba v deklaraci CSS direktivy @font-face. Název vlastnosti musí být ukončen znakem ':'. {0}",source));
                    } else {
                        propertyName += token.Value;

                    }
                } else if (parserState == EnumParserState.PropertyValue) {
                    if (token.Kind == TokenKind.Symbol) {
                        if (token.Value == ";") {
                            // Here, unlike at EOF, a non-src property with an empty value is still
                            // stored, as an empty string.
                            if (propertyName.ToLower() != "src") {
                                FontProperties[propertyName] = propertyValue.Trim();
                            } else {
                                if (!string.IsNullOrEmpty(propertyValue)) {
                                    Sources.Add(new FontSource(propertyValue.Trim()));
                                }
                            }

                            propertyValue = string.Empty;

                            propertyName = string.Empty;
                            parserState = EnumParserState.PropertyName;
                        } else if (token.Value == ",") {
                            //u src lze specifikovat více zdrojů. Jsou odděleny ",", kterou ale v hodnotách jako jsou url(...) rozdělovat nesmím
                            if (propertyName.ToLower() == "src") {
                                Sources.Add(new FontSource(propertyValue.Trim()));

                                //u font aliasu obsahuje druhá strana defici druhého aliasu stejné font face. Tedy jen přidám další zdroj do src atributu
                                propertyValue = string.Empty;
                            } else {
                                propertyValue += token.Value;
                            }

                        } else
                            propertyValue += token.Value;
                    } else if (token.Kind == TokenKind.QuotedString) {
                        //URL mohou být psány jako jeden string tedy 'a":{?][';)))'
                        propertyValue += token.Value;
                    } else {
                        propertyValue += token.Value;
                    }
                }
            }
        }
    }
    
}
