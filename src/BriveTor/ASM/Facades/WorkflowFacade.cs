/*
 * Exposes CreateWorkflow, which ignores its identifier and returns the same fixed string.
 */
namespace BriveTor.ASM.Facades
{
    public class WorkflowFacade
    {
        public string CreateWorkflow(string identifiyer)
        {
            return "hello woprod";
        }
    }
}
