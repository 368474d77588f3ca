using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Reporting;
using Xunit;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace LanroNia.Tests.RuleEngine
{
    // A rule fills one microcell per finding and adds it to the application's cell; the report stores
    // the cell's RAG and typed values and its microcells' values, which must be characters XML can carry.
    public class ReportCellTests
    {
        /// <summary>
        /// The fields are added without types; the test below expects version_number typed Version
        /// and filename typed String.
        /// </summary>
        static Microcell NewMicrocell()
        {
            var fields = new CellFields();
            fields.Add("filename");
            fields.Add("version_number");
            return new Microcell(fields);
        }

        [Fact]
        public void CellKeepsEachMicrocellAsItWasAdded()
        {
            // The cell's own value "count" is declared Int32, so every value stored on the cell
            // carries that type.
            var cell = new Cell(new CellFields { { "count", ValueTypeEnum.Int32 } });
            cell.RAG = RAG.Red;
            cell["count"] = 2;

            var micro = NewMicrocell();
            micro["filename"] = "a.dll";
            micro["version_number"] = "1.0";
            // The same microcell is added twice with a different filename each time, and both
            // a.dll and b.dll are kept, so Add takes the values as they are at that moment.
            cell.Add(micro);
            micro["filename"] = "b.dll";
            cell.Add(micro);

            Assert.Equal(new[] { "a.dll", "b.dll" }, cell.Microcells.Select(m => (string)m["filename"]));
            foreach (ValueTypeDatum datum in cell.Microcells[0])
                Assert.Equal(datum.value == "version_number" ? ValueTypeEnum.Version : ValueTypeEnum.String, datum.type);
            foreach (ValueTypeDatum datum in cell)
                Assert.Equal(ValueTypeEnum.Int32, datum.type);

            // Recycle empties the microcells and resets the RAG to None, so a cell can be reused
            // for the next application.
            cell.Recycle();
            Assert.Equal(0, cell.MicrocellCount);
            Assert.Equal(RAG.None, cell.RAG);
        }

        // Characters XML cannot carry are dropped from a microcell's text; the text around them stays.
        [Fact]
        public void MicrocellTextKeepsOnlyWhatXmlCarries()
        {
            var micro = NewMicrocell();

            micro["filename"] = "a\u0001b\uD83D\uDE00c";
            Assert.Equal("ab\uD83D\uDE00c", micro["filename"]);

            micro["filename"] = "a\uD800b";
            Assert.Equal("ab", micro["filename"]);
        }
    
        // The application detail report puts under a rule's row one cell holding a microcell element per
        // stored microcell of that application's cell, each field an element with its type; xml data stays markup.
        // The tables stand for what AppDetail.sql returns (application, detail tables, modules, rules).
        [Fact]
        public void AppDetailRendersTheRulesCellWithItsMicrocells()
        {
            var data = new DataSet();
            data.Tables.Add("Application");
            DataTable details = data.Tables.Add("Table1");
            details.Columns.Add("application_tid", typeof(int));
            details.Columns.Add("cell_id", typeof(long));
            details.Columns.Add("micro_cell_id", typeof(long));
            // Each field has a "<field>_type" column that gives the type written on its element.
            foreach (string field in new[] { "filename", "filename_type", "fixes", "fixes_type" })
                details.Columns.Add(field, typeof(string));
            // Only rows with application 5 and cell 10 belong to the asked rule; the row for
            // application 6 and the one in cell 11 (DRV_002) must be left out.
            details.Rows.Add(5, 10L, 1L, "a.dll", "string", "<Modifications><Add table=\"File\"/></Modifications>", "xml");
            details.Rows.Add(5, 10L, 2L, "b.dll", "string", "", "string");
            details.Rows.Add(6, 10L, 3L, "other-app.dll", "string", "", "string");
            details.Rows.Add(5, 11L, 4L, "other-rule.dll", "string", "", "string");
            data.Tables.Add("Module");
            DataTable rules = data.Tables.Add("Rules");
            rules.Columns.Add("cell_id", typeof(long));
            rules.Columns.Add("rule", typeof(string));
            // Rules maps each cell to its rule; asking for DRV_001 selects cell 10.
            rules.Rows.Add(11L, "DRV_002");
            rules.Rows.Add(10L, "DRV_001");

            Type app_detail_type = typeof(Report).Assembly.GetType("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppDetail");
            // AppDetail is built through its non-public constructor, and its data set wrapper is
            // set directly, so the tables above stand in for the query's result.
            object app_detail = Activator.CreateInstance(app_detail_type, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null }, null);
            app_detail_type.GetField("_data_set_wrapper", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(app_detail, new AppDetailDataSetWrapper(false, data));

            var doc = new XmlDocument();
            XmlElement row = doc.CreateElement("row");
            // The transient id 5 is the one matched against application_tid; the sticky id 7
            // appears in no table.
            var app_id = new ApplicationId((TransientApplicationId)5, (StickyApplicationId)7);
            app_detail_type.GetMethod("AddMicrocells", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(app_detail, new object[] { null, app_id, doc, row, "DRV_001" });

            XmlNodeList micros = row.SelectNodes("cell/" + Microcell.ElementName);
            Assert.Equal(new[] { "a.dll", "b.dll" }, micros.Cast<XmlElement>().Select(m => m["filename"].InnerText));
            Assert.Equal("string", micros[0]["filename"].GetAttribute("type"));
            Assert.Equal("xml", micros[0]["fixes"].GetAttribute("type"));
            Assert.Equal("File", ((XmlElement)micros[0].SelectSingleNode("fixes/Modifications/Add")).GetAttribute("table"));
            // micro_cell_id identifies the row; it is not written as a field of the microcell.
            Assert.Null(micros[0]["micro_cell_id"]);
        }
    }
}
