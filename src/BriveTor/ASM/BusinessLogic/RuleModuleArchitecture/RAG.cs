namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
    public enum RAG
    {
        /// <summary>
        /// Must be &lt;= RAG.Green !<br />
        /// A value of RAG.None says that there is no rule status.
        /// </summary>
        None = -1,
		/// <summary>
		/// Values rise from Green to Red; None at -1 sits below all of them.
		/// </summary>
		Green = 0,
		Amber = 5,
		Red = 10,
        // the licence bucket of applications without a rule status
        Unchecked = None,
        // as the XenApp module's performance rules name them: their cells report measures, with no rule status or green
        NONE = None,
        Black = None,
        GREEN = Green
	}
}
