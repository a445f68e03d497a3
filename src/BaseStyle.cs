/*
 * Models one style rule as a name, raw text, comment, kind and an ordered list of elements, where
 * one name may occur several times. Lookups by name use String.Compare, so they are case-sensitive
 * and follow list order. The SetElementValue overloads and SetElementValues rewrite every entry of
 * one name so that fallback values come first and the real value last, reusing existing entries,
 * appending missing ones and removing extras. GetDiff checks this style against an original and
 * returns the elements that changed. It can also collect unchanged entries that point to external
 * url() resources.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Utils.CSSParser {
    public class BaseStyle {

        private string name = string.Empty;
        public string Name {
            get { return name; }
            set { name = value; }
        }

        private string rawData = string.Empty;
        public string RawData {
            get { return rawData; }
            set { rawData = value; }
        }

        private string comment = string.Empty;
        public string Comment {
            get { return comment; }
            set { comment = value; }
        }

        private StyleType elementType = StyleType.Style;
        public StyleType ElementType {
            get { return elementType; }
            set { elementType = value; }
        }
            

        private List<BaseElement> elements = new List<BaseElement>();
        public List<BaseElement> Elements {
            get { return elements; }
        }

        /// <summary>
        /// Returns the first element in list order whose name matches exactly, or null when there
        /// is none; later duplicates are not seen.
        /// </summary>
        public BaseElement GetElement(string elementName) {
            BaseElement item = null;
            foreach (BaseElement element in Elements) {
                if (String.Compare(element.Name, elementName) == 0) {
                    item = element;
                    break;
                }
            }
            return item;
        }
            

        /// <summary>
        /// Comment rules print their raw text. Other rules print the name and at most the first two
        /// elements, with "..." after them when more exist; with elements a, b and c on "h1" the
        /// result is "h1 {a; b...}".
        /// </summary>
        public override string ToString() {
            if (ElementType == StyleType.Comment)
                return RawData;

            string data = string.Empty;
            for (int i = 0; i < Math.Min(Elements.Count, 2); i++ ) {
                BaseElement element = Elements[i];
                if (data != String.Empty)
                    data += "; ";
                data += element.ToString();
            }
            if (Elements.Count > 2)
                data += "...";

            return Name + " {" + data + "}";
        }
            
                

        /// <summary>
        /// Collects every matching element in list order, so callers can treat repeated
        /// declarations as an indexed group; returns an empty list, never null, when nothing
        /// matches.
        /// </summary>
        public List<BaseElement> GetElements(string elementName) {
            List<BaseElement> list = new List<BaseElement>();
            foreach (BaseElement element in Elements) {
                if (String.Compare(element.Name, elementName) == 0) {
                    list.Add(element);
                }
            }
            return list;
        }


        /// <summary>
        /// With a fallback the name ends with exactly two entries, fallback then value. Without one
        /// it ends with a single entry. Existing entries are reused from the front and keep their
        /// IsAdded flag, while new ones get IsAdded set. For example, three existing "color"
        /// entries plus a fallback become fallback, value, and the third entry is removed. With one
        /// existing entry, that entry takes the fallback and the value is appended at the end of
        /// Elements, which need not be right after it.
        /// </summary>
        public BaseElement SetElementValue(string elementName, string value, string fallBackValue) {
            List<BaseElement> listAll = GetElements(elementName);
            if (!string.IsNullOrEmpty(fallBackValue)) {
                if (listAll.Count == 0) {
                    BaseElement baseElementFallBackV = new BaseElement(); 
                    baseElementFallBackV.Name = elementName;
                    baseElementFallBackV.RawValue = fallBackValue;
                    baseElementFallBackV.IsAdded = true;
                    elements.Add(baseElementFallBackV);

                    BaseElement baseElementValue = new BaseElement(); 
                    baseElementValue.Name = elementName;
                    baseElementValue.RawValue = value;
                    baseElementValue.IsAdded = true;
                    elements.Add(baseElementValue);

                    return baseElementValue;
                } else if (listAll.Count == 1) {
                    BaseElement baseElementFallBackV = listAll[0]; 
                    baseElementFallBackV.RawValue = fallBackValue;

                    BaseElement baseElementValue = new BaseElement(); 
                    baseElementValue.Name = elementName;
                    baseElementValue.RawValue = value;
                    baseElementValue.IsAdded = true;
                    elements.Add(baseElementValue);

                    return baseElementValue;

                } else {
                    BaseElement baseElementFallBackV = listAll[0]; 
                    baseElementFallBackV.RawValue = fallBackValue;

                    BaseElement baseElementValue = listAll[1]; 
                    baseElementValue.RawValue = value;

                    // Walks back from the end so that RemoveAt does not shift indexes still to be
                    // visited; each extra is taken out of both the local list and Elements.
                    for (int i = listAll.Count - 1; i > 1; i--) {
                        BaseElement element = listAll[i];
                        listAll.RemoveAt(i);
                        Elements.Remove(element);
                    }

                    return baseElementValue;
                }
            } else {
                if (listAll.Count == 0) {
                    BaseElement baseElementValue = new BaseElement(); 
                    baseElementValue.Name = elementName;
                    baseElementValue.RawValue = value;
                    baseElementValue.IsAdded = true;
                    elements.Add(baseElementValue);

                    return baseElementValue;

                } else {
                    BaseElement baseElementValue = listAll[0]; 
                    baseElementValue.RawValue = value;

                    // Without a fallback the first entry keeps the value and every later entry of
                    // that name is removed the same way.
                    for (int i = listAll.Count - 1; i > 0; i--) {
                        BaseElement element = listAll[i];
                        listAll.RemoveAt(i);
                        Elements.Remove(element);
                    }

                    return baseElementValue;
                }
            }
        }


        /// <summary>
        /// A null array is passed on as an empty fallback, which the single-fallback overload
        /// treats as no fallback. Otherwise the value is put after all fallbacks, so it is the last
        /// and winning entry.
        /// </summary>
        public BaseElement SetElementValue(string elementName, string value, string[] fallBackValues) {
            if (fallBackValues == null)
                return SetElementValue(elementName, value, string.Empty);

            List<string> allValues = new List<string>();
            allValues.AddRange(fallBackValues);
            allValues.Add(value);

            return SetElementValues(elementName, allValues.ToArray());
        }

        /// <summary>
        /// Matches values to existing entries by position. Entry i takes values[i], missing entries
        /// are appended to Elements, and entries beyond values.Length are removed. With one
        /// existing entry and values [a, b, c], that entry gets a and two new ones get b and c; the
        /// one holding c is returned. An empty array removes every entry and returns null.
        /// </summary>
        internal BaseElement SetElementValues(string elementName, string[] values) {

            List<BaseElement> listAll = GetElements(elementName);
            BaseElement returnElement = null;
            for (int i = 0; i < values.Length; i++) {
                BaseElement element = null;
                if (i >= listAll.Count) {
                    element = new BaseElement(); 
                    element.Name = elementName;
                    Elements.Add(element);

                } else {
                    element = listAll[i];
                }
                element.RawValue = values[i];
                returnElement = element;
            }

            //remove redundant items
            for (int i = values.Length; i < listAll.Count; i++) {
                BaseElement element = listAll[i];
                Elements.Remove(element);
            }

            return returnElement;
        }

        /// <summary>
        /// These two exact, case-sensitive names are compared as an ordered group of repeated
        /// entries in GetDiff; all other names are compared by their first entry only.
        /// </summary>
        private static bool CanHaveMoreValues(BaseElement element) {
            if (element.Name == "background" || element.Name == "color") {
                return true;
            } else return false;
        }

        internal List<BaseElement> GetDiff(BaseStyle originalStyle) {
            List<BaseElement> unchangedUrls = null;
            return GetDiff(originalStyle, ref unchangedUrls);
        }


        /// <summary>
        /// Each name is handled once, at its first occurrence. For a group name, a different entry
        /// count reports the whole group, and so does the first pair that differs in value or
        /// source. For other names only the first entry on each side is compared, and a name
        /// missing from the original counts as changed. When unchangedUrls is non-null, unchanged
        /// entries whose raw value holds "url(" but not "url(data:" are appended to it.
        /// </summary>
        internal List<BaseElement> GetDiff(BaseStyle originalStyle, ref List<BaseElement> unchangedUrls) {
            List<BaseElement> list = new List<BaseElement>();
            Dictionary<string, bool> processedNames = new Dictionary<string, bool>();
            foreach (BaseElement element in Elements) {
                if (processedNames.ContainsKey(element.Name)== false) {

                    processedNames.Add(element.Name, true);

                    if (CanHaveMoreValues(element)) {
                        List<BaseElement> thisElements = GetElements(element.Name);
                        List<BaseElement> originalElements = originalStyle.GetElements(element.Name);
                        if (thisElements.Count != originalElements.Count) {
                            list.AddRange(thisElements);
                        } else {
                            for (int i = 0; i < thisElements.Count; i++) {
                                if (!thisElements[i].EqualsValue(originalElements[i])
                                    || !thisElements[i].EqualsSource(originalElements[i])) {
                                        list.AddRange(thisElements);
                                    // A reported group has no unchanged urls.
                                    if (unchangedUrls != null)
                                        unchangedUrls.RemoveAll(thisElements.Contains);
                                    break;
                                }
                                // Entries before a later mismatch in the same group are added here
                                // first, which is why the mismatch branch above removes the whole
                                // group again.
                                if (unchangedUrls != null) {
                                    if (thisElements[i].RawValue.Contains("url(") && !thisElements[i].RawValue.Contains("url(data:"))
                                        unchangedUrls.Add(thisElements[i]);
                                }
                            }
                        }
                    } else {
                        BaseElement originalElement = originalStyle.GetElement(element.Name);
                        if (originalElement == null || !element.EqualsValue(originalElement) || !element.EqualsSource(originalElement)) {
                            list.Add(element);
                        } else {
                            if (unchangedUrls != null) {
                                if (element.RawValue.Contains("url(") && !element.RawValue.Contains("url(data:"))
                                    unchangedUrls.Add(element);
                            }
                        }
                    }

                }
            }

            return list;
        }

    }

}
