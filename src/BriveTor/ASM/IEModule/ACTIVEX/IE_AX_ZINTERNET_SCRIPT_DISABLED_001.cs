/*
 * Reports ActiveX class ids with their extended path from the embedded
 * IE_AX_SCRIPT_DISABLED_001.sql query. PerformSqlSubstitution fills in the application IDs, the
 * current image's OS id and the two numeric constants. WriteToCells builds three cells per row,
 * reading the class id and extended path from the row and writing a fixed zone label.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;
// ReSharper disable InconsistentNaming
namespace BriveTor.ASM.IEModule.ACTIVEX
{
	internal class IE_AX_ZINTERNET_SCRIPT_DISABLED_001 : SqlOnlyRule, IImageRule
	{
		/// <summary>
		/// Both constants equal 3 but feed different placeholders, {AX_DISABLED} and {ZONE_PATH},
		/// so changing one leaves the other untouched.
		/// </summary>
		private const int Prohibited = 3;
		private const int InternetZone = 3;
		/// <summary>
		/// These cell names are shared by CellFields and the switch in WriteToCells; a field whose
		/// name matches no case is written as null.
		/// </summary>
		private const string RequiresClassId = "Requires_ClassId";
		private const string ExtendedPath = "extended_path";
		private const string Zone = "Zone";

		public IE_AX_ZINTERNET_SCRIPT_DISABLED_001(RuleGroup ruleGroup)
			: base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_SCRIPT_DISABLED_001.sql";
		}

		protected override MicrocellFormat[] CellFields
		{
			get
			{
				return new MicrocellFormat[]
				{
					new MicrocellFormat(1, typeof(string), RequiresClassId),
					new MicrocellFormat(2, typeof(string), Zone),
					new MicrocellFormat(3, typeof(string), ExtendedPath)
				};
			}
		}

		protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
		{
			var sqlRaw = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);
			sqlRaw = sqlRaw.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
			sqlRaw = sqlRaw.Replace("{ZONE_PATH}", InternetZone.ToString());
			sqlRaw = sqlRaw.Replace("{OS_ID}", dataGenerator.CurrentImage.OSid.ToString());
			sqlRaw = sqlRaw.Replace("{AX_DISABLED}", Prohibited.ToString());

			return sqlRaw;
		}

		protected override void WriteToCells(Microcell microcell, object[] dataObjects)
		{
			for (int columnId = 0; columnId < CellFields.Length; columnId++)
			{
				object cellValue = null;

				switch (CellFields[columnId].name)
				{
					case RequiresClassId:
						{
							cellValue = dataObjects[CellFields[columnId].view_index];
							if (cellValue == DBNull.Value)
								cellValue = null;

							// '{ABC-123}' becomes 'ABC-123'.
							var requiresClsId = cellValue.ToString();
							requiresClsId = requiresClsId.Replace("{", string.Empty);
							requiresClsId = requiresClsId.Replace("}", string.Empty);
							cellValue = requiresClsId;
						}
						break;
					case ExtendedPath:
						// ExtendedPath's view index is 3, so this reads dataObjects[2], one
						// position before its own index.
						cellValue = dataObjects[CellFields[columnId].view_index - 1];
						if (cellValue == DBNull.Value)
							cellValue = null;
						break;
					case Zone:
						// Zone is not read from the row; every row gets this fixed label.
						cellValue = "Internet Zone";
						break;
				}

				microcell[CellFields[columnId].name] = cellValue;
			}
		}

		#region IRule Members

		public string OSFamily
		{
			get { return "Windows 7"; }
		}

		#endregion
	}
}
