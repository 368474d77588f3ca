namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    /// <summary>
    /// This is a specialized type of Entity: for use specifically with rules that need to distinguish an image by both OS family and the pre_OS release of that image.
    /// </summary>
    public interface IImageDeltaRule : IImageRule
    {
	    /// <summary>
	    /// Family of the pre-OS image, used together with OSFamily.
	    /// </summary>
	    string PreOSFamily { get; }				
    }
}
