namespace BriveTor.ASM.Common.RuleModules.spt {
    /// <summary>
    /// Where more than one SQL Filter present,<code>SqlFilterCondition</code> determines 
    /// whether the result is of all filters together or any one of the filters.
    /// </summary>
    public enum SqlFilterCondition {
        /// <summary>
        /// And keeps a row only when every filter matches it; Or keeps it when any one does.
        /// </summary>
        And, Or,
        // every filter word must be found
        SQLFilterAll = And
    }
}
