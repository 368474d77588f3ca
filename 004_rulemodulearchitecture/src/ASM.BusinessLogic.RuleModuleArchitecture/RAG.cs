namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
    public enum RAG
    {
        /// <summary>
        /// Must be &lt;= RAG.Green !<br />
        /// A value of RAG.None says that there is no rule status.
        /// </summary>
        None = -1,
		Green = 0,
		Amber = 5,
		Red = 10,
		/// <summary>
		/// Not analysed (the reports' rag 99).
		/// </summary>
		Unchecked = 99
	}
}
