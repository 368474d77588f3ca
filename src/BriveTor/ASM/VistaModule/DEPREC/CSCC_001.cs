/*
 * Reports, for each application, rows from an SQL resource that is filled with two quoted lists of
 * critical-section function names and the caller's application IDs. The nested view builds the
 * query, runs it through the caller's asynchronous callback and turns each row into a MyView.
 * ProcessApplications then groups the rows into one report cell per application. The rows must
 * arrive grouped by application id, because a single reused Cell is flushed whenever the id
 * changes and once more after the loop.
 */
using System;
using System.Text;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.DEPREC
{
    class CSCC_001 : RulePropertiesImplementation
    {
        private class MyView : View<MyView>
        {
            #region View columns declaration
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;
            #endregion

            #region Object construction routines (For Transaction.ExecuteAndConstructArray)
            /// <summary>
            /// Reads the columns in select-list order. count starts at 0 for the application id,
            /// and each pre-increment moves to the next column, so the assignment order must match
            /// the query. A DBNull becomes null; any other value is unboxed directly, so a boxed
            /// type that is not exactly int, string or long throws InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView newItem = new MyView();
                int count = 0;
                newItem._application_id = (int?)(aValues[count] == DBNull.Value ? null : (int?)aValues[count]);
                newItem._long_filename = (string)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                newItem._target_path = (string)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                newItem._version = (string)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                newItem._version_number = (long?)(aValues[++count] == DBNull.Value ? null : (long?)aValues[count]);
                newItem._fname = (string)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                return newItem;
            }

            /// <summary>
            /// Nothing to bind: the command text is complete once its placeholders have been
            /// replaced.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }
            #endregion

            #region Object marshalling routines (For Object.Save)
            protected override void Marshal(Transaction aTran)
            {
            }
            #endregion

            #region Object unmarshalling routines (For Transaction.ExecuteAndConstructArray)
            protected override void Unmarshal(Transaction aTran)
            {
            }
            #endregion

            #region Business Logic
            public static MyView[] RetrieveCSCCFiles(Transaction tran, ReportDataGenerator caller)
            {

                // The empty suffix keeps the bare name, so each base name yields three entries:
                // plain, A and W.
                string[] suffixes = { "", "A", "W" };
                string[] xEnterCriticalSection = { "TryEnterCriticalSection", "EnterCriticalSection", "RtlEnterCriticalSection", "RtlTryEnterCriticalSection" };
                StringBuilder bld = new StringBuilder(256);
                // Four names times three suffixes gives twelve entries, e.g.
                // 'TryEnterCriticalSection', 'TryEnterCriticalSectionA',
                // 'TryEnterCriticalSectionW', each followed by a comma and a space.
                foreach (string name in xEnterCriticalSection)
                    foreach (string suf in suffixes)
                    {
                        bld.Append("'");
                        bld.Append(name);
                        bld.Append(suf);
                        bld.Append("', ");
                    }
                // Dropping the last two characters removes the trailing comma and space. The
                // arrays are never empty, so Length - 2 stays non-negative.
                string use_xEnterCriticalSection = bld.ToString(0, bld.Length - 2);


                string[] xInitializeCriticalSection = { "InitializeCriticalSection", "InitializeCriticalSectionAndSpinCount", "RtlInitializeCriticalSectionAndSpinCount" };
                bld = new StringBuilder(100);
                // Same pattern with three names, which gives nine quoted entries.
                foreach (string name in xInitializeCriticalSection)
                    foreach (string suf in suffixes)
                    {
                        bld.Append("'");
                        bld.Append(name);
                        bld.Append(suf);
                        bld.Append("', ");
                    }
                string create_xInitializeCriticalSection = bld.ToString(0, bld.Length - 2);

                tran.CreateCommand();
                tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.VistaModule.DEPREC.CSCC_001.sql");
                // Plain text substitution: each token must appear in the resource exactly as
                // written here, and a token that is absent is simply left alone.
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{USE_APIS}", use_xEnterCriticalSection);
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{CREATE_APIS}", create_xInitializeCriticalSection);
                // ApplicationIDs is inserted verbatim, so it must already be in the form the query
                // expects.
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }

        public CSCC_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        public override void ProcessApplications(Transaction tran,
                                        ReportDataGenerator caller)
        {
            // A null result and an empty array both leave the report untouched.
            MyView[] files = MyView.RetrieveCSCCFiles(tran, caller);
            if (files == null)
                return;
            if (files != null && files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.LongValueType);
                microcell_fields.Add("function_name");
                // One Microcell is refilled for every row; its field names must match the keys
                // assigned in the loop.
                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue stands for "no application yet", so the first row starts a new
                // group.
                int id = int.MaxValue;
                Int32 current_app_id;
                foreach (MyView file in files)
                {
                    // Casting the nullable id throws InvalidOperationException for a row with no
                    // application id.
                    current_app_id = (Int32)file._application_id;
                    // Ids arriving as A, B, A would produce two separate cells for A.
                    if (id != current_app_id)
                    {
                        // On the first group there is nothing to flush, so the shared Cell is
                        // created here. On later groups the finished cell is sent under the
                        // previous id before it is recycled.
                        if (cell != null)
                            caller.Report.SetCell(tran, id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        id = current_app_id;
                    }
                    microcell["filename"] = file._long_filename;
                    microcell["target_path"] = file._target_path;
                    microcell["version"] = file._version;
                    microcell["version_number"] = file._version_number;
                    microcell["function_name"] = file._fname;
                    cell.Add(microcell);
                }
                // The loop only flushes when the id changes, so the last application's cell is
                // sent here.
                caller.Report.SetCell(tran, id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
    }
}
