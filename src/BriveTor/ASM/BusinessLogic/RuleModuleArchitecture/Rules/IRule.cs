namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    // what a module's rule declares itself to be (the Interoperability module's CC_077, CC_077_NSNP and CC_054_NSNP);
    // the engine works on the Rule base class
    public interface IRule
    {
    }
}
