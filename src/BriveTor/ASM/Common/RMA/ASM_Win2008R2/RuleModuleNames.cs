namespace BriveTor.ASM.Common.RMA.ASM_Win2008R2
{
    /// <summary>
    /// The value is spelled the same as the member name. As a const, it is copied into callers at
    /// compile time.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// Windows Server 2008 R2 Rule Module
        /// </summary>
        public const string Win2008R2Module = "Win2008R2Module";                       
    }
}
