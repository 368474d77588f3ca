using System;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes
{
    // marks a class as a module's rule ([Rule] on the AppStream module's rules); the module's Initialise creates them
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RuleAttribute : System.Attribute
    {
    }
}
