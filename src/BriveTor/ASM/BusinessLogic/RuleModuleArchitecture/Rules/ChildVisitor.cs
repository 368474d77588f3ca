/*
 * Callback type invoked for a Child with a caller-supplied state object.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public delegate void ChildVisitor(Child child, object state);
}
