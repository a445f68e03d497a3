using System;

namespace Quaretix.ValleTra.Utils.CSSParser {
    /// <summary>
    /// One property of a style: its name and raw value, and whether it was added in code rather
    /// than read from the stylesheet.
    /// </summary>
    public class BaseElement {

        public string Name { get; set; }

        public string RawValue { get; set; }

        public bool IsAdded { get; set; }

        /// <summary>
        /// True when both elements hold the same raw value (ordinal comparison).
        /// </summary>
        public bool EqualsValue(BaseElement element) {
            return String.Equals(RawValue, element.RawValue, StringComparison.Ordinal);
        }

        /// <summary>
        /// True when both elements come from the same source: both read from the stylesheet, or
        /// both added in code.
        /// </summary>
        public bool EqualsSource(BaseElement element) {
            return IsAdded == element.IsAdded;
        }

        public override string ToString() {
            return Name + ": " + RawValue;
        }
    }
}
