namespace BriveTor.ASM.Utilities {
    /// <summary>
    /// How a level of a CSS selector relates to the one before it: descendant (space), child (&gt;) or sibling (+).
    /// </summary>
    public enum RelationType {
        IndirectChild,
        DirectChild,
        /// <summary>
        /// Only the next sibling counts: the converter writes following-sibling::*[1].
        /// </summary>
        Sibling
    }
}
