/*
 * Reports, per application, the objects whose security descriptor differs between a before and an
 * after snapshot. Retrieve runs an embedded SQL query for the caller's applications, and
 * ObjectFactory maps each row by position into a MyView holding a description, object type, path
 * and two descriptor/SID-key pairs. ProcessApplications converts both descriptors to XML through
 * TSECURITY_001.sddl_to_xml, adds a row to the current application's cell only when the two XML
 * strings differ, and writes one cell per run of equal application IDs to the caller's report. The
 * two descriptor fields are declared as XML values so the report receives them in that form.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.XenAppRuleModule.RUNTIME
{
    internal class TSECURITY_002 : RulePropertiesImplementation
    {
        public TSECURITY_002(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.Retrieve(tran, caller);
            if (views == null) return;
            if (views.Length > 0)
            {
                CellFields ascends = new CellFields();
                Cell cell = null;
                CellFields fields = new CellFields();
                fields.Add("information_source_description");
                fields.Add("object_type");
                fields.Add("path");
                fields.Add("security_descriptor_before", ValueTypeEnum.XML);
                fields.Add("security_descriptor_after", ValueTypeEnum.XML);
                Microcell microcell = new Microcell(fields);
                // Int32.MaxValue marks "no application yet", so the first row always opens a cell.
                int i = System.Int32.MaxValue;
                int application_id;
                string xml_before, xml_after;
                foreach (MyView view in views)
                {
                    // Throws InvalidOperationException if the row has a null application ID.
                    application_id = (int)view._application_id;
                    if (i != application_id)
                    {
                        // Every application ID seen gets a cell written, even one whose rows all
                        // had equal descriptors and so holds no microcells.
                        if (cell != null) caller.Report.SetCell(tran, i, this.Parent.Identifier, this.Identifier, cell, caller);
                        else cell = new Cell(ascends);
                        cell.Recycle();
                        cell.RAG = this.rag;
                        i = application_id;
                    }
                    
                    // Each side's SDDL string is converted together with its own SID key, and only
                    // the serialized OuterXml text is kept for comparison and output.
                    xml_before = TSECURITY_001.sddl_to_xml(view._sd_before, view._sid_key_before).OuterXml;
                    xml_after = TSECURITY_001.sddl_to_xml(view._sd_after, view._sid_key_after).OuterXml;
                    // string.CompareTo is a culture-sensitive comparison; a result of zero means
                    // no change, so that object is left out of the report.
                    if (xml_before.CompareTo(xml_after) != 0)
                    {
                        microcell["information_source_description"] = view._description;
                        microcell["object_type"] = view._object_type;
                        microcell["path"] = view._path;
                        microcell["security_descriptor_before"] = xml_before;
                        microcell["security_descriptor_after"] = xml_after;
                        // The same Microcell instance is overwritten for each differing row before
                        // it is added.
                        cell.Add(microcell);
                    }
                }
                // Flushes the final application's cell, which no later ID change would write.
                caller.Report.SetCell(tran, i, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        #region Views
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _description;
            public string _object_type;
            public string _path;
            public string _sd_before;
            public string _sid_key_before;
            public string _sd_after;
            public string _sid_key_after;

            public MyView() { }

            /// <summary>
            /// Starting at -1 lets every read, including the first, pre-increment; columns must
            /// come in the order application ID, description, object type, path, before SD, before
            /// SID key, after SD, after SID key.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int viewIndex = -1;

                view._application_id = (aValues[++viewIndex] != System.DBNull.Value) ? (System.Int32?)aValues[viewIndex] : null;
                view._description = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._object_type = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._path = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._sd_before = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._sid_key_before = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._sd_after = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._sid_key_after = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];

                return view;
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

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TSECURITY_002.sql");
                // The caller's ApplicationIDs text is spliced into the query in place of
                // {APP_IDS}.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // Runs the command through the caller's callback at its poll interval and returns
                // the rows built by ObjectFactory.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
