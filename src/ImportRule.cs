using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Utils.CSSParser{
    public class ImportRule : BaseAtRule{

        

        private enum EnumParserState { url, nextpart, layerValue, supportsValue, mediaQuery }

        public string Url { get; private set; }

        public bool DefaultLayer { get; set; }

        public string LayerName { get; private set; }

        public string Supports { get; private set;}

        public List<string> MediaQueries { get; private set; }


        
        public ImportRule(BaseAtRule source){
            if (source.Name != "@import")
                throw new ArgumentException("Source @rule is not import");

            this.Name = source.Name;
            this.RawData = source.RawData;
            this.BlockData = source.BlockData;
            this.MediaQueries = new List<string>();

            // RawData, not BlockData, is parsed, since @import has no block.
            parse(source.RawData);

            // A rule without a url is rejected, so a created instance always has a non-empty Url.
            if (string.IsNullOrEmpty(Url))
                throw new CSSImportRuleFormatException(string.Format("Chybí url v CSS direktivě @import: {0}", source.RawData));
        }

        private void parse(string text) {
            StringTokenizer tokenizer = new StringTokenizer(text);
            Token token;
            EnumParserState parserState = EnumParserState.url;

            Stack<char> stackBrackets = new Stack<char>();
            string part = string.Empty;
            while ((token = tokenizer.Next()) != null) {

                if (token.Kind == TokenKind.EOF) {
                    // Text ending without ";" or a space after the url still sets the url,
                    // stripping a url(...) wrapper; a pending layer or media query is kept too.
                    if (parserState == EnumParserState.url) {
                        //nejspíš vyloženě url ve tvaru url(a) s jednou funkcí url. Tedy zbytek je místo
                        if (!string.IsNullOrEmpty(part) && string.IsNullOrEmpty(Url ) ) {     
                            string url = part;
                            if(part.StartsWith("url(") && part.EndsWith(")"))
                                url = part.Substring(4,part.Length - 5).Trim();

                            this.Url = CssString.UnescapeString(url); 
                        }
                    } else if (parserState == EnumParserState.nextpart && part == "layer") {
                        this.DefaultLayer = true;
                    } else if(parserState == EnumParserState.mediaQuery || parserState == EnumParserState.nextpart){
                        if(!string.IsNullOrWhiteSpace(part))
                            MediaQueries.Add(part.Trim());
                    }

                    return;
                }

                switch (parserState) {
                    case EnumParserState.url:
                        // je možné (a jediná varianta) že části parserState bude nastavena pokud je konec, 
                        // link bude mít specifikaci nejen url, ale je uveden otevírací znak funkce url(, v tom případě změním mode


                        if (token.Kind == TokenKind.WhiteSpace) {
                            // Url is only set by this state's own branches, so a space after it
                            // means later specifiers follow.
                            if (!string.IsNullOrEmpty(Url)) {
                                //mezera za uvedenním url znamená, že dále je nějaký další text, začátek dalších specifikací
                                parserState = EnumParserState.nextpart;
                                part = string.Empty;
                                break;
                            } else {
                                //není-li u url token funkce a vyskytne se mezera, mezera nemusí nic znamenat (může to být </head > = mezera mezi head a >)
                                //pokud ale před ní byl určen url, je to konec anebo je probíhající url uvedeno v uvozovkách (link href=" url( ... ")
                                if (!string.IsNullOrEmpty(part)) {
                                    part = part.Trim();

                                    string url = part;
                                    if (part.StartsWith("url(") && part.EndsWith(")")) {
                                        url = part.Substring(4, part.Length - 5).Trim();
                                    }
                                    this.Url = CssString.UnescapeString(url);
                                    parserState = EnumParserState.nextpart;
                                    part = string.Empty;
                                    break;
                                }
                            }
                        } else if (token.Kind == TokenKind.Symbol) {
                            if (token.Value == ";") {
                                //nejspíš vyloženě url ve tvaru url(url) s jednou funkcí url. Tedy zbytek je místo
                                if (!string.IsNullOrEmpty(part)) {
                                    part = part.Trim();
                                    string url = part;
                                    if (part.StartsWith("url(") && part.EndsWith(")")) {
                                        url = part.Substring(4, part.Length - 5).Trim();
                                    }
                                    this.Url = CssString.UnescapeString(url);
                                    parserState = EnumParserState.nextpart;
                                    part = string.Empty;
                                }
                                return;
                            }
                        }

                        //sem se tokenizer stejně dostane, jiné větvě tu končí.
                        if (token.Kind == TokenKind.QuotedString) {
                            part += token.Value;
                        } else
                            part += token.Value;
                        break;

                    case EnumParserState.nextpart:
                        if (token.Kind == TokenKind.Symbol) {
                            if (token.Value == ";") {
                                // A bare "layer" word means the anonymous layer, not a media
                                // query.
                                if (part== "layer") {
                                    this.DefaultLayer = true;
                                } else if(!string.IsNullOrEmpty(part)) 
                                    this.MediaQueries.Add(part);
                                return;
                            } else if (token.Value == "(") {
                                if (part == "layer") {
                                    parserState = EnumParserState.layerValue;
                                    part = string.Empty;
                                    break;
                                } else if (part == "supports") {
                                    parserState = EnumParserState.supportsValue;
                                    stackBrackets.Clear();
                                    part = string.Empty;
                                    break;
                                }
                            } else if (token.Value == ",") {
                                if (!string.IsNullOrEmpty(part)) {
                                    this.MediaQueries.Add(part);
                                    part = string.Empty;
                                    parserState = EnumParserState.mediaQuery;
                                    break;
                                }
                            }
                        } else if (token.Kind == TokenKind.WhiteSpace) {
                            // A bare "layer" before a space is the anonymous layer; a space after
                            // other text starts a media query and keeps that text.
                            if (part == "layer") {
                                this.DefaultLayer = true;
                                part = string.Empty;
                            }
                            if (string.IsNullOrEmpty(part))
                                break;
                            parserState = EnumParserState.mediaQuery;
                        }
                        part += token.Value;
                        break;

                    case EnumParserState.layerValue:
                        if (token.Kind == TokenKind.Symbol) {
                            if (token.Value == ")") {
                                this.LayerName = part;
                                parserState = EnumParserState.nextpart;
                                part = string.Empty;
                                break;
                            }
                        } 
                        // Nested brackets are not tracked: the first ")" ends the layer name.
                        part += token.Value;   //vše je uvažováno jako obsah až do konce rule nebo ukončovací závorky ); 
                        break;

                    case EnumParserState.supportsValue: //využití funkce supports - podmíněné načítání CSS direktivy
                        if (token.Kind == TokenKind.Symbol) {
                            //vnitřní závorky funkce mohou být nestandardní
                            if ((token.Value == "(") || (token.Value == "[") || (token.Value == "{")) {
                                stackBrackets.Push(token.Value[0]);
                                part += token.Value;
                                break;
                            } else if ((token.Value == ")") || (token.Value == "]") || (token.Value == "}")) {
                                // A closer that does not match the top of the stack and is not the
                                // final ")" is kept as text.
                                if (stackBrackets.Count > 0 && token.Value[0] == CSSParser.GetOppositeBracket(stackBrackets.Peek())) {
                                    stackBrackets.Pop();
                                    part += token.Value;
                                    break;
                                } else if (token.Value == ")" && stackBrackets.Count == 0) {
                                    this.Supports = part;
                                    part = string.Empty;
                                    parserState = EnumParserState.mediaQuery;
                                    break;
                                }

                            }
                        }
                        part += token.Value;
                        break;

                    case EnumParserState.mediaQuery:
                        if (token.Kind == TokenKind.Symbol) {
                            if ((token.Value == "(") || (token.Value == "[") || (token.Value == "{")) {
                                stackBrackets.Push(token.Value[0]);
                                part += token.Value;
                                break;
                            } else if ((token.Value == ")") || (token.Value == "]") || (token.Value == "}")) {
                                if (stackBrackets.Count > 0 && token.Value[0] == CSSParser.GetOppositeBracket(stackBrackets.Peek())) {
                                    stackBrackets.Pop();
                                    part += token.Value;
                                    break;
                                }

                            }
                            // Separators count only outside brackets, so commas inside a query
                            // such as "(min-width: 1px)" don't split it.
                            if (stackBrackets.Count == 0) {
                                if (token.Value == ";") {
                                    if (!string.IsNullOrWhiteSpace(part))
                                        this.MediaQueries.Add(part.Trim());
                                    return;
                                } else if (token.Value == ",") {
                                    if (!string.IsNullOrWhiteSpace(part))
                                        this.MediaQueries.Add(part.Trim());
                                    part = string.Empty;
                                    break;
                                }
                            }
                        }
                        part += token.Value;
                        break;
                }
            }

        }

    }
}
