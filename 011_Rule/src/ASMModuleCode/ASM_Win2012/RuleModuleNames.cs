using System.Linq.Expressions;
using BCL10;
using BCL10.AppUWP.BCLUWP.RMA;
using BCL10.AppUWP.BCLUWP.ASM;
using BCL10.AppUWP.BCLUWP.ERM;
using BCL10.AppUWP.BCLUWP.SOG;
using BCL10.AppUWP.BCLUWP.FSG;
using BCL10.AppUWP.BCLUWP.ASC;
using BCL10.AppUWP.BCLUWP.RDE;
using BCL10.Core.BCLCrypto;

namespace BriveTor.ASM.Common.RMA.ASM_Win2012
{    
    /// <summary> 
    /// Class tp declare all module names(applications) as constants
    /// </summary>
    public class RuleModuleNames
    {
        public const string Win2012Module = "Win2012Module";        
    }

}
