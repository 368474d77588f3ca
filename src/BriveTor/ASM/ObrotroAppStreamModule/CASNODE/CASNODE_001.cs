/*
 * Reports, for each application, the files returned by an embedded SQL query, with their long file
 * name, target path, version text and 64-bit version number. ProcessApplications gets the rows
 * through the nested view, which puts the caller's application ID list into {APP_IDS}. It then
 * groups consecutive rows with the same application id into one Cell of Microcells and hands each
 * Cell to caller.Report.SetCell under the parent's and this rule's identifiers. Rows must arrive
 * grouped by application id for each application to get a single Cell.
 */
using System;
using System.Data;

using BriveTor.ASM.BusinessLogic.MSI;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASNODE 
{
    internal class CASNODE_001 : RulePropertiesImplementation
    {
        public CASNODE_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group) 
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] array = MyView.RetrieveGUIServices(tran, caller);
            if (array == null)
                return;

            // An empty result sets no Cell, which keeps the final SetCell from running with a null
            // cell.
            if (array.Length > 0)
            {
                CellFields header_cell_fields = new CellFields();

                Cell cell = null;
                CellFields cell_fields = new CellFields();
                cell_fields.Add("filename");
                cell_fields.Add("target_path");
                cell_fields.Add("version");
                // version_number is typed INT64 to carry the nullable Int64 read from the fifth
                // column; the other fields are added without a type.
                cell_fields.Add("version_number", ValueTypeEnum.INT64);
                Microcell mcell = new Microcell(cell_fields);
                // The sentinel makes the first row always open a group unless its id equals
                // int.MaxValue.
                int current_application_id = int.MaxValue;
                int application_id;
                foreach (MyView view_row in array)
                {
                    // Casting the nullable id throws InvalidOperationException when the column was
                    // NULL.
                    application_id = (int)view_row._application_id;
                    if (current_application_id != application_id)
                    {
                        // The first switch creates the Cell from the empty header fields; later
                        // switches set the finished group, then Recycle and rag prepare the Cell
                        // for the next application.
                        if (cell != null)
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(header_cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        current_application_id = application_id;
                    }
                    // The stored filename goes through FileName and its LongName is reported
                    // instead of the raw column value.
                    mcell["filename"] = new FileName(view_row._filename).LongName;
                    mcell["target_path"] = view_row._target_path;
                    mcell["version"] = view_row._version;
                    mcell["version_number"] = view_row._version_number;
                    cell.Add(mcell);
                }
                // Sets the last application's group, which no id change inside the loop reaches.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }

        }

        /// <summary>
        /// Row type read by position: application id, filename, target path, version, version
        /// number; the SQL column order must match.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _filename;
            public string _target_path;
            public string _version;
            public Int64? _version_number = null;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int arrayIndex = 0;

                instance._application_id = (aValues[arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);

                instance._filename = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._target_path = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._version = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                // Unboxing needs a 64-bit integer column; a boxed int or decimal throws
                // InvalidCastException, and DBNull becomes null.
                instance._version_number = (aValues[++arrayIndex] == DBNull.Value ? (Int64?)null : (Int64?)(Int64)aValues[arrayIndex]);

                return instance;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // {APP_IDS} in the resource text is replaced with caller.ApplicationIDs as plain
                // text before the inherited asynchronous helper runs it.
                string query = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASNODE.CASNODE_001.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

        }

    }
}
