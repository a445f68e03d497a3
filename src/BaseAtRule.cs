/*
 * Holds an at-rule's name, raw text and block body; the copy constructor lets a subclass start
 * from an already parsed rule's three values.
 */
namespace Quaretix.ValleTra.Utils.CSSParser {
    public class BaseAtRule {


        public BaseAtRule(BaseAtRule rule) {
            this.Name = rule.Name;
            this.RawData = rule.RawData;
            this.BlockData = rule.BlockData;
        }

        public BaseAtRule() {
        }


        public string Name { get; set; }


        public string RawData { get; set; }

        public string BlockData { get; set; }
    }
}
