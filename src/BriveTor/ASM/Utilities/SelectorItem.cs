/*
 * One parsed selector part: its kind and its text.
 */
namespace BriveTor.ASM.Utilities {
    public class SelectorItem {
        public SelectorType SelectorType;
        public string Value;
    }
}
