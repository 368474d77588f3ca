namespace BriveTor.ASM.Utilities {
    /// <summary>
    /// What a part of a CSS selector names: an element, a class (.name) or an id (#name).
    /// </summary>
    public enum SelectorType {
        /// <summary>
        /// Element names are lowercased in the XPath, while ids keep their case.
        /// </summary>
        Element,
        Class,
        Id
    }
}
