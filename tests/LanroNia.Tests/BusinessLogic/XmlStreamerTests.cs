using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using BriveTor.ASM.DataLayer.Common;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // XmlStreamer loads a table dumped by TableToXml back into SQL Server as INSERT statements
    // (XmlToTable with the identity column kept); the statements come from the XML alone.
    public class XmlStreamerTests
    {
        [Fact]
        public void TableDumpBecomesInsertStatementsWhateverTheCulture()
        {
            var table = new DataTable("Table");
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("active", typeof(bool));
            table.Columns.Add("score", typeof(double));
            table.Columns.Add("created", typeof(DateTime));
            table.Rows.Add(7, "O'Brien's app", true, 1.5, new DateTime(2012, 3, 4, 5, 6, 7));
            var dataset = new DataSet("NewDataSet");
            dataset.Tables.Add(table);
            // The culture is saved so the finally block can restore it for later tests.
            string file = Path.GetTempFileName();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                dataset.WriteXml(file, XmlWriteMode.WriteSchema);
                // Only the reading side runs under de-DE, where 1.5 would otherwise print as 1,5.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                var statements = (ArrayList)typeof(XmlStreamer)
                    .GetMethod("ConstructSQLStatementsFromXmlTable", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { file, "asm_app]s" });

                Assert.Single(statements);
                string sql = statements[0].ToString();
                // Quotes are doubled in N'' literals and true is written as 1. The date is ISO
                // text: LEFT 19 keeps "2012-03-04T05:06:07", whatever follows it in the dump, and
                // style 126 converts that.
                Assert.StartsWith("INSERT INTO [asm_app]]s] ([id],[name],[active],[score],[created]) VALUES (7,N'O''Brien''s app',1,1.5,CONVERT( DATETIME, LEFT( '2012-03-04T05:06:07", sql);
                Assert.EndsWith("', 19 ), 126 ))", sql);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }
        }

        [Fact]
        public void TableDumpWithGuidAndBinaryColumnsBecomesInsertStatements()
        {
            var table = new DataTable("Table");
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("uid", typeof(Guid));
            table.Columns.Add("data", typeof(byte[]));
            table.Rows.Add(7, new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), new byte[] { 1, 2, 255 });
            var dataset = new DataSet("NewDataSet");
            dataset.Tables.Add(table);
            string file = Path.GetTempFileName();
            try
            {
                dataset.WriteXml(file, XmlWriteMode.WriteSchema);

                var statements = (ArrayList)typeof(XmlStreamer)
                    .GetMethod("ConstructSQLStatementsFromXmlTable", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { file, "asm_app" });

                Assert.Single(statements);
                // A Guid is written as quoted text and a byte array as a hex literal, so {1, 2,
                // 255} becomes 0x0102FF.
                Assert.Equal("INSERT INTO [asm_app] ([id],[uid],[data]) VALUES (7,'0f8fad5b-d9cb-469f-a165-70867728950e',0x0102FF)", statements[0].ToString());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
