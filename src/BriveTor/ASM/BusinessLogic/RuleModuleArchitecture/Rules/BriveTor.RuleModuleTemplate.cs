using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules 
{
    public abstract class RuleModuleTemplate<Your_RuleModule_Type> : RuleModule // if this is implementing the license manager, then change the base class to RuleModuleLicense
    {
        public RuleModuleTemplate(RuleModuleManager RuleModuleManager, string product_identifier, string product_name)
            : base(RuleModuleManager, product_identifier, product_name)
        {
        }

        /// <summary>
        /// The GUID comes from the type argument, not this class, so modules sharing one type
        /// argument report the same GUID.
        /// </summary>
        public override System.Guid GUID { get { return typeof(Your_RuleModule_Type).GUID; } }
    }
}
