/*
 * Builds one report cell per application from the rows of an embedded SQL resource. The resource's
 * placeholders are first filled with the selected application ids and the ids of the first two
 * images. ProcessApplications calls RetrieveMyView, walks the returned rows in order, groups them
 * by application id and writes each group with Report.SetCell under this rule's parent and own
 * identifiers. The grouping is correct only if the query returns the rows of one application next
 * to each other.
 */
using System;
using System.Linq;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.VistaModule.DEPREC
{
    internal class DEP_004 : RulePropertiesImplementation, IImageDeltaRule, IImageRule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DEP_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Retrieve data relating to applications
            MyView[] my_list = MyView.RetrieveMyView(tran, caller);

            // Dummy check
            if (my_list == null) 
                return;

            // Process the data we've received
            if (my_list != null && my_list.Length > 0)
            {
                // main is an empty field set used only to create the single Cell. details defines
                // the five columns of each row, and only version_number is declared as a 64-bit
                // integer.
                CellFields main = new CellFields();
                Cell cell = null;
                CellFields details = new CellFields();
                details.Add("file_name");
                details.Add("version");
                details.Add("version_number", ValueTypeEnum.Int64Type);
                details.Add("target_path");
                details.Add("imported_filename");
                // One Microcell serves every row: its values are overwritten for each record and
                // then passed to cell.Add.
                Microcell microcell = new Microcell(details);
                int saved_app_id = int.MaxValue;	// Ensures we detect the first entry as a new application...
                int current_app_id;
                foreach (MyView record in my_list)
                {
                    // The query must not return a null application id, because reading Value of an
                    // empty Nullable throws.
                    current_app_id = record._application_id.Value;
                    // Trace for ids 7, 7, 9. Row one starts a cell for 7, and row two only adds to
                    // it. Row three writes 7 and starts 9, and the call after the loop writes 9,
                    // so SetCell runs twice. An id that reappears later gets a second SetCell.
                    if (saved_app_id != current_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(main);
                        // The same Cell instance is used for every application. It is recycled and
                        // given the rule's rag value each time a new id begins.
                        cell.Recycle();
                        cell.RAG = rag;
                        saved_app_id = current_app_id;
                    }
                    microcell["file_name"] = record._filename;
                    microcell["version"] = record._version;
                    microcell["version_number"] = record._version_number;
                    microcell["target_path"] = record._target_path;
                    microcell["imported_filename"] = record._imported_filename;
                    cell.Add(microcell);
                }

                // Write the last cell
                caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        /// <summary>
        /// A fixed family name, returned without any lookup, like OSFamily below.
        /// </summary>
        public string PreOSFamily
        {
            get { return "Windows XP"; }
        }

        public string OSFamily
        {
            get { return "Windows Vista"; }
        }

        #region Objects for data retrieval

        class MyView : View<MyView>
        {
            /// <summary>
            /// Every datum returned from the query should be stored here
            /// </summary>
            public Nullable<int> _application_id = null;
            public string _filename;
            public string _version;
            public string _target_path;
            public string _imported_filename;
            public Nullable<long> _version_number = null;
            public string _imported_application_id;

            protected static MyView ObjectFactory(object[] aValues)
            {
                // Columns are read by position: application id, filename, target path, version,
                // version number, imported filename. ++idx steps forward before each read, so the
                // query must return the columns in this order. DBNull becomes null, and the
                // unboxing casts need exactly int, string and long values.
                int idx = 0;
                MyView item = new MyView();
                item._application_id = aValues[idx] == DBNull.Value ? (Nullable<int>)null : (int)aValues[idx];
                item._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._version_number = aValues[++idx] == DBNull.Value ? (Nullable<long>)null : (long)aValues[idx];
                item._imported_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                return item;
            }

            /// <summary>
            /// No parameters are bound, and Marshal and Unmarshal do nothing. All values reach the
            /// database as text inside the SQL.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }
            protected override void Marshal(Transaction aTran)
            {
            }
            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// Retrieve all data for the report
            /// </summary>
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Compile SQL
                tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.VistaModule.DEPREC.DEP_004.sql");
                // Placeholders are filled by plain text replacement. caller.Images needs at least
                // two entries: index 0 supplies PRE_OS_ID and index 1 supplies POST_OS_ID.
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{PRE_OS_ID}", caller.Images[0].Imageid.ToString());
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{POST_OS_ID}", caller.Images[1].Imageid.ToString());
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the base view with the caller's SqlExecutingCallback
                // and poll interval. A null result makes ProcessApplications return without
                // writing.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
