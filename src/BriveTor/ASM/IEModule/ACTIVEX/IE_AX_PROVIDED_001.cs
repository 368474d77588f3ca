/*
 * SQL-only image rule for Windows 7 that reads its query from the embedded IE_AX_PROVIDED_001.sql
 * resource. It only declares the column map, leaving query execution and row writing to the base
 * class.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
    internal class IE_AX_PROVIDED_001 : SqlOnlyRule, IImageRule
    {
        #region Implementation of SQLOnlyRule

		public IE_AX_PROVIDED_001(RuleGroup ruleGroup) : base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_PROVIDED_001.sql";
		}

		protected override MicrocellFormat[] CellFields
		{
			get
			{
				// Each entry binds a row position to a cell name; positions 1 to 6 map in order,
				// and position 0 goes to no cell.
				return new MicrocellFormat[]
				{
					new MicrocellFormat(1, typeof(string), "web_filename"),
					new MicrocellFormat(2, typeof(string), "Path"),
					new MicrocellFormat(3, typeof(string), "Requires_ClassId"),
					new MicrocellFormat(4, typeof(string), "Provided_by"),
					new MicrocellFormat(5, typeof(string), "filename"),
					new MicrocellFormat(6, typeof(string), "resource"),

				};

			}
		}

        #endregion

    #region IRule Members

        public string OSFamily
        {
            get { return "Windows 7"; }
        }

        #endregion
    }


}
