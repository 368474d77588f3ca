using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.FFModule.PLUGINS
{
	/// <summary>
	/// Windows 7 bit-match compatibility rule for Firefox releases.
	/// </summary>
	internal class FF_x64_001 : SqlOnlyRule, IImageRule
	{
		/// <summary>
		/// <para>
		/// Creates a <see cref="FF_x64_001"/> rule instance.
		/// </para>
		/// </summary>
		/// <param name="ruleGroup">(See base.)</param>
		public FF_x64_001( RuleGroup ruleGroup )
			: base( ruleGroup )
		{
			// The resource path uses x64, not the PLUGINS namespace, and must match the embedded
			// name exactly.
			sqlResourceName = "BriveTor.ASM.FFModule.x64.FF_x64_001.sql";
		}

		/// <summary>
		/// Gets an array of cell details, where each element defines one cell of the
		/// report header row as well as the values thereunder.
		/// </summary>
		protected override MicrocellFormat[] CellFields
		{
			// Seven cells with indexes 1 to 7; version_number is the only long and is marked
			// CompatibleAPI.
			get
			{
				// ---------------------------------------
				// NOTE: only edit this within this method.
				// ---------------------------------------
				return new MicrocellFormat[]
					{
						new MicrocellFormat( 1, typeof ( string ),	"web_file" ),
						new MicrocellFormat( 2, typeof ( string ),	"required_class" ),
						new MicrocellFormat( 3, typeof ( string ),	"provider" ),
						new MicrocellFormat( 4, typeof ( string ),	"Path" ),
						new MicrocellFormat( 5, typeof ( string ),	"version" ),
						new MicrocellFormat( 6, typeof ( long ),	"version_number", ValueTypeEnum.CompatibleAPI ),
						new MicrocellFormat( 7, typeof ( string ),	"Reason" )
					}	;
				// ---------------------------------------
			}
		}
		/// <summary>
		/// A fixed value: this rule always reports the Windows 7 family.
		/// </summary>
		public string OSFamily
		{
			get
			{
				return "Windows 7";
			}
		}
	}
}
