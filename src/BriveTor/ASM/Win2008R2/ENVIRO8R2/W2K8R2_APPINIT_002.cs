namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    using System;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

    /// <summary>
    /// <para>Name: Use of AppInit_DLLs</para>
    /// <para>Category: Configuration</para>
    /// <para>Description: Check for usage of the AppInit_DLLs key for files listed by the Browser Helper Objects key.</para>
    /// <para>Source: AppInitDLLs - is a space delimited list of DLLs that will be loaded by each application that loads User32.dll. Applications that dynamically"
    ///	+ load User32.dll at run-time (such as applications developed with Microsoft Visual Basic 6.0) will also load the DLLs specified in AppInit_DLLs. However, applications that do not"
    ///	+load User32.dll will not load the DLLs specified in this registry key. The name of the files can be short or long file names.  Browser Helper Objects should be reported by other rules.</para>
    /// <para>Platform: win2008R2</para>
    /// <para>Test: </para>
    /// <para>Remediation : No changes to the applplication are necessary.</para>
    /// <para>Remediation Impact :</para>
    /// <para>Rule_id: W2K8R2_APPINIT_002</para>
    /// <para>Rule_groups: ENVIRO_PLATFORM_COMPAT</para>
    /// </summary>
    internal class W2K8R2_APPINIT_002 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_APPINIT_002(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Lists AppInit keys with their resolved values, one cell per application. Rows for one
        /// application must be adjacent, since a cell is written each time the id changes.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] entries = MyView.RetrieveEntries(tran, caller);
            if (entries == null) return;

            if (entries != null && entries.Length > 0)
            {
                CellFields col = new CellFields();
                Cell cell = null;
                CellFields microcell_cols = new CellFields();
                microcell_cols.Add("key");
                microcell_cols.Add("value");
                // Runs before the Microcell is built so the microcell uses the final field list.
                base.PrepareMicroCellFieldsForFixes(microcell_cols);
                Microcell microcell = new Microcell(microcell_cols);

                // int.MaxValue is the no-application-yet marker, so the first entry always starts
                // a cell. An application id equal to int.MaxValue would be merged into that state.
                int id = int.MaxValue;
                int appId = 0;

                foreach (MyView entry in entries)
                {
                    appId = entry._application_id.Value;
                    if (id != appId)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(col);
                        }
                        cell.Recycle();
                        cell.RAG = base.rag;
                        id = appId;
                    }

                    // Doubled backslashes are collapsed: C:\\Windows\\x.dll becomes
                    // C:\Windows\x.dll. A null path stays null.
                    microcell["key"] = entry._expanded_target_path != null ? entry._expanded_target_path.Replace(@"\\", @"\") : null;
                    microcell["value"] = entry._value_resolved;
                    cell.Add(microcell);
                }

                // Writes the last application's rows. The cell is non-null here because the array
                // held at least one entry.
                caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
            }
        }
        
        public string OSFamily { get { return "Windows Server 2008 R2"; } }

        internal class MyView : View<MyView>
        {
            public string _expanded_target_path;
            public string _value_resolved;
            public int? _application_id = null;

            public MyView() : base() { }

            /// <summary>
            /// ++col reads columns 0, 1, 2 in order: application id, expanded target path, resolved
            /// value.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView obj = new MyView();

                int col = 0;
                obj._application_id = aValues[col] == DBNull.Value ? (int?)null : (int)aValues[col];
                obj._expanded_target_path = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._value_resolved = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                return obj;
            }

            protected static new void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// {APP_IDS} and {OS_ID} are substituted as text into the SQL resource before it runs.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sqlStatement = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.APPINIT_002.sql");
                sqlStatement = sqlStatement.Replace("{APP_IDS}", caller.ApplicationIDs);
                sqlStatement = sqlStatement.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = sqlStatement;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
