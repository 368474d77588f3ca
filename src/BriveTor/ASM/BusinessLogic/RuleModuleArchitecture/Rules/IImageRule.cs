namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{  
    /// <summary>
    /// This is a specialized type of Entity: for use specifically with rules that need to distinguish an image by OS family.
    /// </summary>
    public interface IImageRule
    {
        /// <summary>
        /// Read-only. Implementers supply the family used to match images.
        /// </summary>
        string OSFamily { get; }	
    }
}
