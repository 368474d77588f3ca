/*
 * SQL-only image rule for Windows 7 whose query comes from the embedded IE_AX_EXTERNAL_001.sql
 * resource. It overrides only the column map, and the base class runs the query and writes the
 * rows.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
	internal class IE_AX_EXTERNAL_001 : SqlOnlyRule,IImageRule
	{
		protected override MicrocellFormat[] CellFields
		{
			get
			{
                // Row positions 1 to 4 feed the filename, Path, ClassId and Expected cells;
                // position 0 of each row is not mapped to any cell.
                return new MicrocellFormat[]
                {
                    new MicrocellFormat(1, typeof(string), "filename"),
                    new MicrocellFormat(2, typeof(string), "Path"),
					new MicrocellFormat(3, typeof(string), "ClassId"),
                    new MicrocellFormat(4, typeof(string), "Expected")
				};

			}
		}
 
		public IE_AX_EXTERNAL_001(RuleGroup ruleGroup)
            : base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_EXTERNAL_001.sql";
		}

        #region IRule Members

        public string OSFamily
        {
            get { return "Windows 7"; }
        }

        #endregion


    }
}
