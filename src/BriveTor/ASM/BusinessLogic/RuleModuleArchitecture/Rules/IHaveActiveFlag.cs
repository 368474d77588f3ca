/*
 * Contract for entities that expose a readable and writable Active flag.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IHaveActiveFlag
    {
        bool Active { get; set; }
    }
}
