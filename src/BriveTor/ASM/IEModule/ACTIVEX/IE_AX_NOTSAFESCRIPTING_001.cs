/*
 * Reports ActiveX controls that are not marked safe for scripting, using the shared
 * IE_AX_COMPAT.sql template. PerformSqlSubstitution clears the join, extra-field and CLSID-filter
 * placeholders and sets a compatibility filter. WriteToCells copies the five mapped columns into
 * the microcell, turning DBNull into null and stripping braces from the class id.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
	internal class IE_AX_NOTSAFESCRIPTING_001 : SqlOnlyRule, IImageRule
    {
		public IE_AX_NOTSAFESCRIPTING_001(RuleGroup rule_group): base(rule_group)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_COMPAT.sql";
		}

		protected override MicrocellFormat[] CellFields
		{
			get
			{
				return new MicrocellFormat[]
				{
					new MicrocellFormat(1, typeof(string), "file_id"),
					new MicrocellFormat(2, typeof(string), "web_filename"),
					new MicrocellFormat(3, typeof(string), "path"),
					new MicrocellFormat(4, typeof(string), "requires_classid"),
					new MicrocellFormat(5, typeof(string), "filename")
					
				};

			}
		}

		protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
		{
			string sqlCode = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);
			sqlCode = sqlCode.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
			sqlCode = sqlCode.Replace("{ALTERNATE_CLSID_FILTER}", string.Empty);
			sqlCode = sqlCode.Replace("{ADDITIONAL_CLSID_FILTER}", string.Empty);
			sqlCode = sqlCode.Replace("{ADDITIONAL_JOIN}", string.Empty);
			sqlCode = sqlCode.Replace("{ADDITIONAL_FIELDS}", string.Empty);

			// A control is kept when its CLSID is absent from iemodule_ActiveXSafeCategories, or
			// when it has compatibility data '#2' and is not listed in iemodule_AlternateCLSID.
			// Because {ALTERNATE_CLSID_FILTER} is cleared above, alternate CLSIDs are excluded
			// only within that second branch.
			sqlCode = sqlCode.Replace("{COMPAT_FILTER}", @"(rc.clsid NOT in (SELECT sc.clsid FROM iemodule_ActiveXSafeCategories sc) or (rc.clsid in (select axcd.clsid from [dbo].iemodule_ActiveXCompatData axcd where axcd.data = '#2') and rc.clsid NOT in (SELECT a.clsid FROM [dbo].iemodule_AlternateCLSID a))) ");
					return sqlCode;
		}

		protected override void WriteToCells(Microcell microcell, object[] dataObjects)
		{
			for (int columnId = 0; columnId < CellFields.Length; columnId++)
			{
				// The view index, not the loop position, selects the row value, so CellFields
				// entry 0 reads dataObjects[1].
				object cellValue = dataObjects[CellFields[columnId].view_index];
				if (cellValue == DBNull.Value)
					cellValue = null;
				// '{ABC-123}' is written as 'ABC-123'; other columns pass through unchanged apart
				// from DBNull.
				if (CellFields[columnId].name == "requires_classid")
				{
					string requiresClsId = cellValue.ToString();
					requiresClsId = requiresClsId.Replace("{", string.Empty);
					requiresClsId = requiresClsId.Replace("}", string.Empty);
					cellValue = requiresClsId;
				}
				microcell[CellFields[columnId].name] = cellValue;
			}
		}
    #region Implementation of IRule

        public string OSFamily
        {
            get { return "Windows 7"; }
        }

        #endregion
    }
}
