/*
 * Reports ActiveX controls with their Authenticode signing state, from the embedded
 * IE_AX_UNSIGNED.sql resource. PerformSqlSubstitution inserts the application IDs and the current
 * image's OS id. WriteToCells copies six mapped columns into the microcell, strips braces from the
 * class id and writes Boolean values as text, then fills matches with the stripped class id.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
    internal class IE_AX_UNSIGNED_001 : SqlOnlyRule, IImageRule
    {
        #region Implementation of SQLOnlyRule

		public IE_AX_UNSIGNED_001(RuleGroup ruleGroup) : base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_UNSIGNED.sql";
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
					new MicrocellFormat(5, typeof(string), "filename"),
					new MicrocellFormat(6, typeof(string), "authenticode_signed"),
					new MicrocellFormat(7, typeof(string), "matches")
				};

			}
		}

		protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
		{
			string sqlRaw = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);
			sqlRaw = sqlRaw.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
			// The OS id comes from the image being evaluated, so the same rule yields different
			// SQL for each image.
			sqlRaw = sqlRaw.Replace("{OS_ID}", dataGenerator.CurrentImage.OSid.ToString() );
			return sqlRaw;
		}

		protected override void WriteToCells(Microcell microcell, object[] dataObjects)
		{
			// Stays null until the requires_classid column is handled. Because that field precedes
			// matches in CellFields, matches receives the stripped class id.
			string requiresClsId = null;
			for (int columnId = 0; columnId < CellFields.Length; columnId++)
			{
				if (CellFields[columnId].name != "matches")
				{
					object cellValue = dataObjects[CellFields[columnId].view_index];
					if (cellValue == DBNull.Value)
						cellValue = null;
					if (CellFields[columnId].name == "requires_classid")
					{
						// '{ABC-123}' becomes 'ABC-123'.
						requiresClsId = cellValue.ToString();
						requiresClsId = requiresClsId.Replace("{", string.Empty);
						requiresClsId = requiresClsId.Replace("}", string.Empty);
						cellValue = requiresClsId;
					}	
					// Boolean values are written as strings; the report writer and report comparison do not handle Boolean cells.
					if (cellValue != null && cellValue.GetType() == typeof(Boolean))
						microcell[CellFields[columnId].name] = cellValue.ToString();
					else
						microcell[CellFields[columnId].name] = cellValue;
				}
				else
				{
					// matches has no row column of its own, so view index 7 is never read.
					microcell["matches"] = requiresClsId;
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
