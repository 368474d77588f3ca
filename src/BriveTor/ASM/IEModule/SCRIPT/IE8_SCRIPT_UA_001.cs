/*
 * Builds report cells from a SQL query instead of a regex scan. ProcessApplications stores the
 * transaction, fills the placeholders in an embedded SQL resource and runs the query. It then
 * reads a single XML string from the result and walks its app elements. Cells are saved whenever
 * the application id changes and propagated after each entry, so entries for one application must
 * arrive together. WriteToCells maps one entry into the three columns that CellFields declares.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Xml.Linq;
using System.Xml.XPath;
using BriveTor.ASM.Common.RuleModules.spt;
using System.IO;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_UA_001 : SqlOnlyRule, IImageRule
    {
        /// <summary>
        /// Stored by ProcessApplications because PerformSqlSubstitution needs it for the {FILENAME}
        /// placeholder.
        /// </summary>
        protected Transaction transaction;

        public IE8_SCRIPT_UA_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Name of the embedded resource that PerformSqlSubstitution loads as the query
            // template.
            this.sqlResourceName = "BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_UA_001.sql";
        }

        /// <summary>
        /// XPath expressions and attribute names used to read the XML document returned by the
        /// query.
        /// </summary>
        private const string GetTotalLength = "//data/totalLength";
        private const string GetApp = "//data/apps/app";
        private const string ApplicationId = "application_id";
        private const string ProductName = "product_name";
        private const string SrcFile = "original_src_file";

        protected override MicrocellFormat[] CellFields
        {
            get
            {     
                return new MicrocellFormat[]{
                    new MicrocellFormat(1,typeof(string),"app_filename"),
                    new MicrocellFormat(2,typeof(string),"Path"),
                    new MicrocellFormat(3,typeof(string),"length")
                };
                }

        }

        /// <summary>
        /// Copies each declared column from dataObjects at its view_index. With the array {id,
        /// src_filename, app_name, totalEntries}, app_filename gets src_filename, Path gets
        /// app_name, length gets totalEntries, and id at index 0 is not written.
        /// </summary>
        protected override void WriteToCells(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Microcell microcell, object[] dataObjects)
        {
            for (int i = 0; i < CellFields.Length; i++)
            {
                object val = dataObjects[CellFields[i].view_index];

                // Database nulls are stored as plain null in the microcell.
                if (val == DBNull.Value)
                {
                    val = null;
                }
                microcell[CellFields[i].name] = val;
            }
        }

        public override void ProcessApplications(DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            transaction = tran;

            // Runs only after transaction has been set above, because the substitution reads that
            // field.
            string query = this.PerformSqlSubstitution(caller);
            SimpleSqlView[] results = SimpleSqlView.PerformQuery(tran, caller, query);

            // Any other row count, including zero, reports nothing.
            if (results.Length == 1)
            {
                XDocument xresults = XDocument.Parse((string)results[0].DataObjects[0]);
                // Both int.Parse calls throw if the text is not numeric, and a missing element or
                // attribute throws as well.
                int totalEntries = int.Parse(xresults.XPathSelectElement(GetTotalLength).Value);
                Cell cell = null;
                // int.MaxValue acts as a sentinel, so the first entry always differs and triggers
                // SaveCell, which receives cell by reference.
                int lastAppId = int.MaxValue;

                var entrys = xresults.XPathSelectElements(GetApp);
                
                foreach (XElement entry in entrys)
                {
                    int id = int.Parse(entry.Attribute(ApplicationId).Value);
                 
                    string app_name = entry.Attribute(ProductName).Value;
                    string src_filename = entry.Attribute(SrcFile).Value;
                
                    // Entries are grouped only by adjacency: if the ids come as 5, 7, 5, SaveCell
                    // runs three times.
                    if (lastAppId != id)
                    {
                        SaveCell(tran, caller, lastAppId, ref cell);
                        lastAppId = id;
                    }

                    
                    // The same totalEntries value from the document header goes into every entry.
                    WriteToCells(cell, new object[] { id, src_filename, app_name, totalEntries });
                    PropagateCell(tran, caller, cell, lastAppId);
                }
            }
        }

        protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // Placeholders are replaced by plain text substitution, so each inserted value lands
            // in the query exactly as it is.
            string query = WebAppModule.GetStringResource(GetType().Assembly, sqlResourceName);
            query = query.Replace("{OS_ID}", dataGenerator.CurrentImage.OSid.ToString());
            query = query.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
            query = query.Replace("{FILENAME}", ScriptFileView<CaptureFile>.GetSupportedFileExtensions(transaction));
            return query;
        }

        /// <summary>
        /// Always returns the fixed string Windows 7.
        /// </summary>
        public string OSFamily { get { return "Windows 7"; } }

    }
}
