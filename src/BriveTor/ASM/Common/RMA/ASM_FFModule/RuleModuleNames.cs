using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_FFModule
{    
    /// <summary> 
    /// Class tp declare all module names(applications) as constants
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// A const, so assemblies using it hold a copy of the value.
        /// </summary>
        public const string FFModule = "FFModule";        
    }

}
