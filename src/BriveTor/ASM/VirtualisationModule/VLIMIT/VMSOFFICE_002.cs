#region Using directives

using BriveTor.ASM.VirtualisationModule.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

#endregion

namespace BriveTor.ASM.VirtualisationModule.VLIMIT
{
    #region Using directives

    using BriveTor.ASM.Common;
	
    #endregion

    /// <summary>
    /// Microsoft Office 2010 suite installed
    /// </summary>
    [AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7)]
    public class VMSOFFICE_002 : VirtualisationModule.Rules.MSOfficeFileBaseDetectionRule
    {
        #region Constructors
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup">Containing RuleGroup</param>
        public VMSOFFICE_002(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup)
            : base(ruleGroup, "14", "Office 2010")
        {
        }
        #endregion

    }

    /// <summary>
    /// Microsoft Office 2013 suite installed
    /// </summary>
    [AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7)]
    public class VMSOFFICE_001 : VirtualisationModule.Rules.MSOfficeFileBaseDetectionRule
    {
        #region Constructors
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup">Containing RuleGroup</param>
        public VMSOFFICE_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup)
            : base(ruleGroup, "15", "Office 2013")
        {
        }
        #endregion
    }	
   
}
