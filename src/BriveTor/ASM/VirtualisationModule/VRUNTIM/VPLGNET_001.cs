/*
 * Lists, per application, the files an SQL query returns together with a sixth column reported as
 * "requires". RetrieveCplFiles loads the query text, replaces the application id marker and runs
 * it through the base view's asynchronous executor. ObjectFactory maps each row by position onto a
 * MyView. ProcessApplications groups consecutive rows of one application as microcells in one
 * reused Cell. It writes that Cell with SetCell whenever the id changes, and once unconditionally
 * at the end.
 */
namespace BriveTor.ASM.VirtualisationModule.VRUNTIM
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;

    [AppVVersion(AppVVersion.VER_VELOCITY_4_7)]
    internal class VPLGNET_001 : RulePropertiesImplementation
    {
        public VPLGNET_001(RuleGroup rule_group) : base(rule_group)
        { }

        private class MyView : BriveTor.ASM.DataLayer.BaseLayer.View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;
            public int? _application_id = null;
            public long? _version_number = null;
            /// <summary>
            /// The sixth column, shown under "requires", is kept apart from _long_filename, which
            /// fills the "filename" column.
            /// </summary>
            public string _filename;

            public MyView()
            {
            }

            /// <summary>
            /// The order is application id, long filename, target path, version, version number,
            /// then _filename. The id must unbox as int and the version number as long. DBNull
            /// becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView new_object = new MyView();
                int index = 0;

                new_object._application_id = aValues[index] == DBNull.Value ? null : (int?)(int)aValues[index];
                new_object._long_filename = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                new_object._target_path = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                new_object._version = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                new_object._version_number = aValues[++index] == DBNull.Value ? null : (long?)(long)aValues[index];
                new_object._filename = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                return new_object;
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

            /// <summary>
            /// The resource loaded here is named after the VPLGNET group rather than after this
            /// class.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string querystring = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VRUNTIM.VPLGNET.sql");

                // Every {APP_IDS} marker is replaced with the caller's ApplicationIDs string as
                // given.
                querystring = querystring.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = querystring;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        /// <summary>
        /// With ids 1, 1, 6: row one creates the cell for 1, and row two adds to it. Row three
        /// saves 1 and opens 6, and the final SetCell saves 6.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveCplFiles(tran, caller);

            if (views == null)
            {
                return;
            }

            if (views.Length > 0)
            {
                // define a collection of fields (columns) to include in the output report
                CellFields rule_report_fields = new CellFields();

                Cell cell_to_set = null;

                // define a collection of fields (columns) to include in the details returned by the views 
                CellFields view_report_fields = new CellFields();
                view_report_fields.Add("filename");
                view_report_fields.Add("target_path");
                view_report_fields.Add("version");
                view_report_fields.Add("version_number", ValueTypeEnum.VALUETYPE_NUMBER);
                view_report_fields.Add("requires");

                Microcell microcell_element = null;

                microcell_element = new Microcell(view_report_fields);

                // ensure that we process the first element
                int current_id = int.MaxValue;
                int view_id;

                foreach (MyView view in views)
                {
                    // Rows must come grouped by application, because only consecutive ids are
                    // compared. A null id throws on this cast.
                    view_id = (int)view._application_id;

                    // if this is a new application
                    if (current_id != view_id)
                    {
                        // and this is not the first application
                        if (cell_to_set != null)
                        {
                            caller.Report.SetCell(tran, current_id, Parent.Identifier, Identifier, cell_to_set, caller);
                        }
                        else
                        {
                            // create a new array to hold the column details to save
                            cell_to_set = new Cell(rule_report_fields);
                        }

                        // Each application's cell is recycled and given the rule's rag before its
                        // rows are added.
                        cell_to_set.Recycle();
                        cell_to_set.RAG = rag;

                        current_id = view_id;
                    }

                    microcell_element["filename"] = view._long_filename;
                    microcell_element["target_path"] = view._target_path;
                    microcell_element["version"] = view._version;
                    microcell_element["version_number"] = view._version_number;
                    // The "requires" column takes the sixth query column, not the long filename
                    // used above.
                    microcell_element["requires"] = view._filename;

                    // append a microcell
                    cell_to_set.Add(microcell_element);
                }

                // This call has no MicrocellCount check. Once views has rows, the first iteration
                // always creates cell_to_set, so the cell is non-null here and holds the last
                // application's rows.
                caller.Report.SetCell(tran, current_id, Parent.Identifier, Identifier, cell_to_set, caller);
            }
        }
    }
}
