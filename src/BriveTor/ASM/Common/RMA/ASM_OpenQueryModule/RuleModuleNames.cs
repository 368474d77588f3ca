namespace BriveTor.ASM.Common.RMA.ASM_OpenQueryModule
{
    /// <summary>
    /// The value is spelled the same as the member name, as in every module class shown.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// Open Query Rule Module
        /// </summary>
        public const string OpenQueryModule = "OpenQueryModule";    
    }
}
