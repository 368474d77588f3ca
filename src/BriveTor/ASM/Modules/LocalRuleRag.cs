namespace BriveTor.ASM.Modules
{
    /// <summary>
    /// The amount of amber or red is the % load that our rule has.  e.g. Amber 7% for a rule that fires 7% of the time
    /// </summary>
	public enum LocalRuleRag
	{
        /// <summary>
        /// A green rule never fires.  This is the only time we can be 100% sure about a rule - that it never fires
        /// </summary>
		Green = 0,

        /// <summary>
        /// Amber = the % of the load that our rule has.
        /// </summary>
		Amber = 5,

        /// <summary>
        /// Red = the % of the loaded that our rule has
        /// </summary>
		Red = 10
	}
}
