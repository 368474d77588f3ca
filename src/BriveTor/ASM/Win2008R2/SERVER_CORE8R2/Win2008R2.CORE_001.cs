/*
 * Builds report cells, grouped by application, from an embedded SQL query restricted to the
 * caller's application IDs. RetrieveCplFiles prepares and runs the query text, and ObjectFactory
 * converts each result row into a MyView. ProcessApplications walks the rows in their returned
 * order and collects filename, target path, version, version number and function name entries. It
 * writes one Cell for each run of rows sharing an application id through caller.Report.SetCell.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Win2008R2.SERVER_CORE8R2
{
    class W2K8R2_CORE_001 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        public W2K8R2_CORE_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] a = MyView.RetrieveCplFiles(tran, caller);
            if (a == null)
            {
                return;
            }
            // A null or empty array skips all reporting, so no SetCell call happens.
            if (a != null && a.Length > 0)
            {
                // create cell fields
                CellFields cf_text = new CellFields();
                Cell template = null;

                // create the micro-fields
                CellFields v = new CellFields();
                v.Add("filename");
                v.Add("target_path");
                v.Add("version");
                v.Add("version_number", ValueTypeEnum.Int64);
                v.Add("function_name");
                Microcell detail_mf = new Microcell(v);

                // group the data by application
                int grp = int.MaxValue;

                // Because grp begins at int.MaxValue, the first row opens a group and the Cell
                // gets created.
                int new_grp;
                foreach (MyView vw in a)
                {
                    // If the application id column was DBNull, reading Value here throws
                    // InvalidOperationException.
                    new_grp = vw._application_id.Value;

                    // Groups are defined by consecutive equal ids. With ids 3,3,4 the loop writes
                    // application 3 when it reaches the 4, and the call after the loop writes
                    // application 4.
                    if (grp != new_grp)
                    {
                        if (template != null)
                        {
                            // The previous group's id is still in grp, so the finished cell goes
                            // to that application.
                            caller.Report.SetCell(tran, grp, this.Parent.Identifier, this.Identifier, template, caller);
                        }
                        else
                        {
                            template = new Cell(cf_text);
                        }
                        // The shared Cell is recycled and its rag value reset at the start of each
                        // group, including the first.
                        template.Recycle();
                        template.RAG = this.rag;

                        grp = new_grp;
                    }

                    // set the micro-fields
                    detail_mf["filename"] = vw._long_filename;
                    detail_mf["target_path"] = vw._target_path;
                    detail_mf["version"] = vw._version;
                    detail_mf["version_number"] = vw._version_number;
                    detail_mf["function_name"] = vw._fname;
                    // The same Microcell is refilled with each row's values before each Add.
                    template.Add(detail_mf);
                }

                // The last group is only written here, since the loop writes a group only when the
                // id changes.
                caller.Report.SetCell(tran, grp, this.Parent.Identifier, this.Identifier, template, caller);
            }
        }

        private class MyView : View<MyView>
        {
            #region Fields
            // here we define a field for each column returned by the SELECT statement,
            // along with any additional fields used for background or reporting purposes
            public string _long_filename;
            public string _target_path;
            public string _version;
            public string _fname;
            public int? _application_id;
            public Int64? _version_number;
            #endregion
            #region Constructors
            public MyView()
            {
            }
            #endregion
            #region ObjectFactory
            /// <summary>
            /// Reads the columns by position (application id, filename, target path, version,
            /// version number, function name), so the SELECT order must match. DBNull becomes null,
            /// and any boxed type other than the cast target throws InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView vw = new MyView();
                int index = 0;

                // call the data field(s)
                vw._application_id = aValues[index] != DBNull.Value ? (int?)aValues[index] : (int?)null;
                vw._long_filename = aValues[++index] != DBNull.Value ? (string)aValues[index] : null;
                vw._target_path = aValues[++index] != DBNull.Value ? (string)aValues[index] : null;
                vw._version = aValues[++index] != DBNull.Value ? (string)aValues[index] : null;
                // Unboxing to Int64? needs a boxed Int64, so an int-typed column would throw here.
                vw._version_number = aValues[++index] != DBNull.Value ? (Int64?)aValues[index] : null;
                vw._fname = aValues[++index] != DBNull.Value ? (string)aValues[index] : null;
                return vw;
            }
            #endregion
            #region BindParams
            protected static void BindParams(Transaction aTran)
            {
                // we just add a parameter for each parameter mentioned in the SQL statement
            }
            #endregion
            #region Marshal
            protected override void Marshal(Transaction aTran)
            {
                // if our record is new or updated, we just add a parameter for each data field and the primary key
            }
            #endregion
            #region Unmarshal
            protected override void Unmarshal(Transaction aTran)
            {
                // by default do nothing - normally there's no need to override this method
            }
            #endregion
            #region Retrieve Methods
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                // tran.Cmd is used just below, so the command is created first.
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.SERVER_CORE.CORE_001.sql");
                // The caller's ApplicationIDs string is substituted directly into the query text.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                // Executes with the caller's callback and poll interval, returning the rows that
                // ProcessApplications groups.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
    }
}
