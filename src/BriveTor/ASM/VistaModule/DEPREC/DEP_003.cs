/*
 * Reports, for each application, file rows returned by an SQL resource into which the caller's
 * application IDs and its first two image ids are substituted. The nested view runs the query
 * asynchronously via the caller's callback, yielding one MyView per row. ProcessApplications
 * groups these rows by application id into a reused Cell, sending it to the report on every change
 * of id and after the last row. Rows of one application must therefore be adjacent. PreOSFamily
 * and OSFamily return constant names.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VistaModule.DEPREC
{
    class DEP_003 : RulePropertiesImplementation, IImageDeltaRule, IImageRule
    {
        /// <summary>
        /// Declaration order differs from read order; what matters is the order in ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region View columns declaration
            public Int32? _application_id = null;
            public String _filename;
            public String _version;
            public Int64? _version_number = null;
            public String _target_path;
            public String _imported_filename;
            public String _imported_application_id;
            #endregion

            #region Object construction routines (For Transaction.ExecuteAndConstructArray)
            /// <summary>
            /// Reads six columns by position: application id, filename, target path, version,
            /// version number and imported filename. count starts at 0 and is pre-incremented per
            /// column. DBNull becomes null, and other values are unboxed as exactly int, string or
            /// long.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView newItem = new MyView();
                int count = 0;
                newItem._application_id = (int?)(aValues[count] == DBNull.Value ? null : (int?)aValues[count]);
                newItem._filename = (String)(aValues[++count] == DBNull.Value ? null : (String)aValues[count]);
                newItem._target_path = (String)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                newItem._version = (String)(aValues[++count] == DBNull.Value ? null : (String)aValues[count]);
                newItem._version_number = (Int64?)(aValues[++count] == DBNull.Value ? null : (Int64?)aValues[count]);
                newItem._imported_filename = (string)(aValues[++count] == DBNull.Value ? null : (string)aValues[count]);
                return newItem;
            }

            /// <summary>
            /// The command has no parameters; all values are substituted into its text.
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
            /// <summary>
            /// Needs at least two entries in caller.Images. Index 0 supplies {PRE_OS_ID} and index
            /// 1 supplies {POST_OS_ID}.
            /// </summary>
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.VistaModule.DEPREC.DEP_003.sql");
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{PRE_OS_ID}", caller.Images[0].Imageid.ToString());
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{POST_OS_ID}", caller.Images[1].Imageid.ToString());
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion

        }

        public DEP_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran,
                                    ReportDataGenerator caller)
        {
            // Nothing is reported for a null or empty result.
            MyView[] files = MyView.RetrieveMyView(tran, caller);
            if (files == null)
                return;
            if (files != null && files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("file_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.LongValueType);
                microcell_fields.Add("target_path");
                microcell_fields.Add("imported_filename");
                // The microcell lists version before target_path; the keys set in the loop must
                // match these names, but their order there does not matter.
                Microcell microcell = new Microcell(microcell_fields);

                // The sentinel int.MaxValue forces the first row into the new-group branch.
                int id = int.MaxValue;
                Int32 current_app_id;
                foreach (MyView file in files)
                {
                    // A null application id throws InvalidOperationException here.
                    current_app_id = (Int32)file._application_id;
                    // Rows 3, 3, 8 give two cells: the one for 3 is sent when 8 appears, and the
                    // one for 8 after the loop.
                    if (id != current_app_id)
                    {
                        // The shared Cell is built only for the first group; after that, each
                        // finished cell goes to the report under the previous id before Recycle.
                        if (cell != null)
                            caller.Report.SetCell(tran, id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        id = current_app_id;
                    }
                    microcell["file_name"] = file._filename;
                    microcell["version"] = file._version;
                    microcell["version_number"] = file._version_number;
                    microcell["target_path"] = file._target_path;
                    microcell["imported_filename"] = file._imported_filename;
                    // The reused microcell holds this row's five values when it is added.
                    cell.Add(microcell);
                }
                // Flushes the last application's cell, which no id change sent.
                caller.Report.SetCell(tran, id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        //Windows Vista support
        public string PreOSFamily
        {
            get { return "Windows XP"; }
        }
        public string OSFamily
        {
            get { return "Windows Vista"; }
        }

    }

}
