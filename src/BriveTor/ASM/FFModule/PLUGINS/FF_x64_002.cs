using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;
using System;

namespace BriveTor.ASM.FFModule.PLUGINS
{
	/// <summary>
	/// Windows 7 bit-match compatibility rule for Firefox releases.
	/// </summary>
	internal class FF_x64_002 : SqlOnlyRule, IImageRule
	{
		/// <summary>
		/// <para>
		/// Creates a <see cref="FF_x64_002"/> rule instance.
		/// </para>
		/// </summary>
		/// <param name="ruleGroup">(See base.)</param>
		public FF_x64_002( RuleGroup ruleGroup )
			: base( ruleGroup )
		{
			// The resource path uses x64, not the PLUGINS namespace, and must match the embedded
			// name exactly.
			sqlResourceName = "BriveTor.ASM.FFModule.x64.FF_x64_002.sql";
		}

		/// <summary>
		/// Gets an array of cell details, where each element defines one cell of the
		/// report header row as well as the values thereunder.
		/// </summary>
		protected override MicrocellFormat[] CellFields
		{
			// The same seven cells as FF_x64_001; version_number is the only long and is marked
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
		/// Returns a fully constructed executable SQL representation of this rule instance.
		/// </summary>
		/// <param name="dataGenerator">Rule report data generator.</param>
		/// <returns>String containing pure SQL.</returns>
		/// <remarks>
		/// <para>
		/// <paramref name="dataGenerator" /> provides access to the currently processed
		/// <see cref="IImageRule.ImageName" /> and <see cref="ISQLRule.IIdentifierList" />
		/// values to be replaced in <see cref="ISQLRule.SQL" /> accordingly.
		/// </para>
		/// <para>
		/// Base will expand some standard aliases like <see cref="BaseRule.SchemaOptions" />
		/// etc.; derived classes may call the base implementation and add additional
		/// replaced aliases.</para>
		/// </remarks>
		protected override string PerformSqlSubstitution( IReportDataGenerator dataGenerator )
		{
			// Base aliases are expanded first, then {OS_ID} becomes the current image's OS id,
			// e.g. OSid 7 gives "7". CurrentImage must be set, since a null image throws here.
			// Unlike FF_x64_001, this rule's SQL may carry an {OS_ID} placeholder.
			return base.PerformSqlSubstitution( dataGenerator )
				.Replace( "{OS_ID}", dataGenerator.CurrentImage.OSid.ToString() );
		}

		public string OSFamily
		{
			get
			{
				// A fixed value: this rule always reports the Windows 7 family.
				return "Windows 7";
			}
		}
	}
}
