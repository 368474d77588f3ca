/*
 * Reports ActiveX controls from an embedded query and rewrites each row's pages column before
 * writing it. WriteToCells parses that column as XML and collects the address of every url whose
 * script name ends with the row's long filename. It then puts those addresses in place of the XML
 * and passes the row to the base writer.
 */
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
	internal class IE_AX_CLIENT_MISSING_001 : SqlOnlyRule, IImageRule
	{
		#region Implementation of SQLOnlyRule
		private const int LongFilenameId = 1;
		private const int TargetPathId = 2;
		private const int ClsidId = 3;
		private const int PagesId = 4;

		protected override MicrocellFormat[] CellFields
		{
			get
			{
				return new MicrocellFormat[]
				{
					new MicrocellFormat(LongFilenameId, typeof(string), "long_filename"),
					new MicrocellFormat(TargetPathId, typeof(string), "target_path"),
					new MicrocellFormat(ClsidId, typeof(string), "clsid"),
					new MicrocellFormat(PagesId, typeof(string), "pages"),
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

		public IE_AX_CLIENT_MISSING_001(RuleGroup ruleGroup)
			: base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_CLIENT_MISSING_001.sql";
		}

		protected override void WriteToCells(Cell cell, object[] dataObjects)
		{
			var file = (string) dataObjects[LongFilenameId];
			// The substring test is an XPath 1.0 ends-with check. For name 'lib/ax.dll' and file
			// 'ax.dll', lengths 10 and 6 give start 5 and the six characters 'ax.dll', so the name
			// matches. The path then climbs to the url element and takes its address attribute.
			const string pagesPath = @"//script/@name[substring(., string-length(.)-string-length('{0}')+1, string-length('{0}')) = '{0}']/parent::script/parent::url/@address";
			var xpath = string.Format(pagesPath, file);
			var xdoc = XDocument.Parse((string)dataObjects[PagesId]);
			System.Xml.XmlNamespaceManager nmspace = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
			var attributeAddresses = ((System.Collections.IEnumerable)xdoc.XPathEvaluate(xpath, nmspace)).OfType<XAttribute>();

			if (attributeAddresses.Any())
			{
				var data = (from a in attributeAddresses
							select a.Value).ToArray();

				// Two matching urls 'a.htm' and 'b.htm' become 'a.htm;b.htm'; no match leaves an
				// empty string.
				var pagesMigrateExtra = string.Join(";", data);

				dataObjects[PagesId] = pagesMigrateExtra;
			}
			else
			{
				dataObjects[PagesId] = string.Empty;
			}

			base.WriteToCells(cell, dataObjects);
		}
	}
}
