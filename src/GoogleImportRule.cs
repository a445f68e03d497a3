/*
 * Reads an @import that points at the Google Fonts css endpoint and splits its family= parameter
 * into a family list plus the remaining query text. The constructor extracts and cleans the URL
 * from RawData, then derives Families and OtherQueryParts from it. Merge folds another such import
 * into this one, either joining the style lists of families with the same name or appending new
 * families. It then rebuilds Url and RawData from the merged list.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Utils.CSSParser{
    public class GoogleImportRule : BaseAtRule{

        public string Url { get; private set; }

        public List<string> Families { get; private set; }

        public string OtherQueryParts { get; private set; }

        public GoogleImportRule(BaseAtRule source){
            if (source.Name != "@import")
                throw new ArgumentException("Source @rule is not import");

            this.Name = source.Name;
            this.RawData = source.RawData;
            this.BlockData = source.BlockData;

            Url = repairUrl(parseUrl(RawData));
            string otherQueryParts;
            Families = parseFamilies(this.Url, out otherQueryParts);

            this.OtherQueryParts = otherQueryParts;
        }

        /// <summary>
        /// Drops surrounding whitespace and a trailing ";". For url(...) text, a quoted token
        /// returns at once without its quotes, "(" restarts collection and ")" ends it. Other
        /// symbols and later tokens are appended, so url(a/b.css) gives "a/b.css". Text without
        /// url( is only unquoted.
        /// </summary>
        private static string parseUrl(string data) {
            string part = data.Trim().TrimEnd(';').Trim();
            if (part.StartsWith("url(")) {
                StringTokenizer tokenizer = new StringTokenizer(part);
                Token token = tokenizer.Next();
                string partUrl = string.Empty;
                // Keeps the first token, the function word before "(", out of the collected URL.
                bool firstTokenUsed = true;
                while (token != null && token.Kind != TokenKind.EOF) {
                    if (token.Kind == TokenKind.Symbol) {
                        if (token.Value == "(") {
                            partUrl = string.Empty;
                        } else if (token.Value == ")") {
                            return partUrl.Trim();
                        } else
                            partUrl += token.Value;

                    } else if (token.Kind == TokenKind.QuotedString) {
                        return removeQuotes(token.Value);
                    } else {
                        if(!firstTokenUsed )
                            partUrl += token.Value;
                    }
                    token = tokenizer.Next();
                    firstTokenUsed = false;
                }
                return removeQuotes(partUrl);
            } else {
                return removeQuotes(part);
            }
        }

        /// <summary>
        /// Strips one trailing ")" unless the text starts with "(", then one trailing double quote.
        /// For example, 'a.css")' becomes 'a.css'.
        /// </summary>
        private static string repairUrl(string url) {
            //řetězec byl předem parsován pomocí StringTokenizer, uvozovky jsou povinné a byly-li uvedeny, jsou uvedeny
            //pokud byl url placen; (nebo ) na konci url dodám korekci;
            string repaired = url;
            if (repaired.EndsWith(")") && !repaired.StartsWith("("))
                repaired = repaired.Substring(0, repaired.Length - 1);
            if (repaired.EndsWith("\""))
                repaired = repaired.Substring(0, repaired.Length-1);

            return repaired;
        }

        /// <summary>
        /// Unquotes only when both ends hold the same single or double quote and the text is longer
        /// than two characters; anything shorter is returned unchanged.
        /// </summary>
        private static string  removeQuotes(string value){
            if (value != null && value.Length > 2) {
                char first = value[0];
                char last = value[value.Length - 1];
                if (first == last && (first == '\'' || first== '"'))
                    value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>
        /// Looks for "family=" only after the first character, since index 0 is ignored. The text
        /// after it is split on '&amp;': the first part holds families separated by '|', with '+'
        /// turned into spaces, and the remaining parts are rejoined as otherQueryParts.
        /// "...?family=Open+Sans:400|Roboto&amp;display=swap" yields "Open Sans:400", "Roboto" and
        /// "display=swap".
        /// </summary>
        private static List<string> parseFamilies(string url, out string otherQueryParts) {
            otherQueryParts = string.Empty;
            if( string.IsNullOrEmpty(url))
                return new List<string>();
                        
            List<string> families = new List<string>();
            string part = url;

            int index =part.IndexOf("family=");
            if(index > 0){
                part = part.Substring(index + 7);
                //mohou být definovány další atributy. Pro futurů parsing je naparsuju a nechám v palci raw stringu;
                string[] parts = part.Split(new char[]{'&'});
                if(parts.Length > 1){
                    otherQueryParts = string.Join("&", parts, 1, parts.Length-1);
                }

                //rodina je na prvním místě
                string[] subparts = parts[0].Split(new char[] { '|'});
                foreach(string family in subparts)
                    families.Add(family.Replace('+', ' '));
            }
            return families; 
        }

        /// <summary>
        /// Splits "Name:f1,f2" into the name and its form list; with no colon, forms stay null, and
        /// text after a second colon is ignored.
        /// </summary>
        private static  string splitFamilyNameForms(string family, out string[] forms) {
            string familyName = family;
            forms = null;
            if (familyName.Contains(":")) {
                string [] parts = familyName.Split(new char [] {':'});
                familyName = parts[0];
                if( parts.Length > 1){
                    forms = parts[1].Split(new char[] {','});
                }
            }
            return familyName;
        }

        /// <summary>
        /// Matches on the family name alone, ignoring forms; returns -1 when nothing matches or
        /// Families is null.
        /// </summary>
        private int findFamily(string family) {
            if (Families != null) {
                string[] forms;
                string name = splitFamilyNameForms(family, out forms);
                for (int i = 0; i < Families.Count; i++) {
                    string[] toCompareForms;
                    string toCompareName = splitFamilyNameForms(Families[i], out toCompareForms);
                    if (toCompareName == name)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Takes the name from family1 and returns family1 unchanged when neither side lists forms.
        /// Otherwise it keeps family1's forms in order and appends those of family2 that family1
        /// lacks, so "Roboto:400" and "Roboto:400,700" give "Roboto:400,700".
        /// </summary>
        private string mergeFamilyForms(string family1, string family2) {
            string[] forms1;
            string[] forms2;
            string name = splitFamilyNameForms(family1, out forms1);
            splitFamilyNameForms(family2, out forms2);
            if ((forms1 == null || forms1.Length == 0) && (forms2 == null || forms2.Length == 0))
                return family1;

            if (forms1 == null)
                forms1 = new string[0];
            if (forms2 == null)
                forms2 = new string[0];

            List<string> fullset = new List<string>(forms1);
            foreach(string formName in forms2){
              int index = Array.IndexOf<string>(forms1, formName);
              if(index == -1)
                fullset.Add(formName);
            }

            if (fullset.Count == 0)
                return name;

            return name + ":" + string.Join(",", fullset.ToArray());
        }

        /// <summary>
        /// Rebuilds RawData as a quoted url() from the current Url; BlockData is not changed.
        /// </summary>
        private void updateRawData() {
            this.RawData = "url(\"" + this.Url + "\")";
        }

        /// <summary>
        /// Rebuilds Url from Families and OtherQueryParts on the fixed Google Fonts css endpoint,
        /// turning spaces back into '+' and joining families with '|'.
        /// </summary>
        private void updateUrl() {
            if (Families != null) {
                string newFamilyPart = string.Empty;
                foreach (string newFamily in Families) {
                    if (!string.IsNullOrEmpty(newFamilyPart))
                        newFamilyPart += "|";
                    newFamilyPart += newFamily.Replace(' ', '+');
                }
                if (!string.IsNullOrEmpty(OtherQueryParts))
                    newFamilyPart += "&" + OtherQueryParts;

                this.Url = "https://fonts.googleapis.com/css?family=" + newFamilyPart;
            }
        }

        /// <summary>
        /// The incoming rule's OtherQueryParts are not merged; this rule keeps its own. Url is
        /// rebuilt before RawData because RawData is built from Url.
        /// </summary>
        public void Merge(GoogleImportRule source) {
            foreach (string newFamily in source.Families) {
                int index = findFamily(newFamily);
                //vyřeším sloučení vrámci font rodiny
                if (index >= 0) {
                    //existuje již ve stejném formátu
                    string partInUrl = Families[index];
                    // The incoming family is the first argument, so its forms lead: existing
                    // "Roboto:700" merged with new "Roboto:400" becomes "Roboto:400,700".
                    Families[index] = mergeFamilyForms(newFamily, partInUrl);
                } else {
                    //nová font rodina
                    this.Families.Add(newFamily);
                }
            }
            //refresh original data
            updateUrl();
            updateRawData();
        }
    }


}
