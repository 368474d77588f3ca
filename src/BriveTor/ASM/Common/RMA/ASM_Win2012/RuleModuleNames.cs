using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_Win2012
{    
    /// <summary> 
    /// Class tp declare all module names(applications) as constants
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// The value equals the name. Callers hold a compiled-in copy of it.
        /// </summary>
        public const string Win2012Module = "Win2012Module";        
    }

}
