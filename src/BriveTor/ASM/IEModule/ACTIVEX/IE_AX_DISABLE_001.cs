/*
 * Reports ActiveX controls that carry the 1024 compatibility flag, using the shared
 * IE_AX_COMPAT.sql template. PerformSqlSubstitution fills the template's placeholders with a join
 * on iemodule_ActiveXCompatData, a filter on data '#1024', exclusion of alternate CLSIDs and the
 * extra selected axcd.data column. WriteToCells copies each mapped column into the microcell,
 * formats the flag text, strips braces from the class id and repeats that class id in the Matches
 * cell.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
    internal class IE_AX_DISABLE_001 : SqlOnlyRule, IImageRule
	{
	#region Implementation of SQLOnlyRule

		public IE_AX_DISABLE_001(RuleGroup ruleGroup) : base(ruleGroup)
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
					new MicrocellFormat(3, typeof(string), "Path"),
					new MicrocellFormat(4, typeof(string), "Requires_ClassId"),
					new MicrocellFormat(5, typeof(string), "filename"),
					new MicrocellFormat(6, typeof(string), "compatibility_flags"),
					new MicrocellFormat(7, typeof(string), "Matches"),
				};

			}
		}
		protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
		{
			string sqlCode = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);
			// Each placeholder is replaced literally wherever it appears; a placeholder not listed
			// here stays in the SQL text unchanged.
			sqlCode = sqlCode.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
			sqlCode = sqlCode.Replace("{ADDITIONAL_FIELDS}", ", axcd.data");
			sqlCode = sqlCode.Replace("{COMPAT_FILTER}", "axcd.data = '#1024' ");
			sqlCode = sqlCode.Replace("{ALTERNATE_CLSID_FILTER}", "AND rc.clsid NOT in (SELECT a.clsid FROM iemodule_AlternateCLSID a) ");
			sqlCode = sqlCode.Replace("{ADDITIONAL_CLSID_FILTER}", "");
			sqlCode = sqlCode.Replace("{ADDITIONAL_JOIN}", "INNER JOIN iemodule_ActiveXCompatData axcd ON axcd.clsid = rc.clsid ");


			return sqlCode;
		}
		protected override void WriteToCells(Microcell microcell, object[] dataObjects)
		{
			string requiresClsId = string.Empty;
			for (int columnId = 0; columnId < CellFields.Length; columnId++)
			{

				// Matches has no source column and reuses the class id saved by the
				// Requires_ClassId step. That field must stay ahead of Matches in CellFields, or
				// Matches gets an empty string.
				if (CellFields[columnId].name != "Matches")
				{
					object cellValue = dataObjects[CellFields[columnId].view_index];
					if (cellValue == DBNull.Value)
						cellValue = null;
					if (CellFields[columnId].name == "compatibility_flags")
						cellValue = string.Format("0x400(1024) killBit: Values {0}", cellValue);
					if (CellFields[columnId].name == "Requires_ClassId")
					{
						requiresClsId = cellValue.ToString();
						// '{ABC-123}' becomes 'ABC-123'.
						requiresClsId = requiresClsId.Replace("{", string.Empty);
						requiresClsId = requiresClsId.Replace("}", string.Empty);
						cellValue = requiresClsId;
					}
					microcell[CellFields[columnId].name] = cellValue;
				}
				else
				{
					microcell["Matches"] = requiresClsId;
				}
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
