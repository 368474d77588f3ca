/*
 * Reports, per application, the rows a stored SQL query returns for the selected applications,
 * each row naming a file, its target path, content and type. ProcessApplications calls
 * MyView.RetrieveFiles, which runs the query, and ObjectFactory maps each result row onto a
 * MyView. The rows are then walked in order. Rows that share an application id are gathered into
 * one Cell of microcells, and each finished Cell is handed to the report through SetCell. The
 * grouping relies on the query returning each application's rows next to each other.
 */
namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    using System;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;


    /// <summary>
    /// <para>Name: Use of Actctrl.dll</para>
    /// <para>Category: SxS, Install Location, Other</para>
    /// <para>Description: Actctrl.dll references are a common issue for applications using the Internet Information Server for service. </para>
    /// <para>The issue is related to the way Internet Information Service manages activation contexts for Web-based applications.  This issue is new to Windows Server 2008 SP1 and Windows Server 2008 R2.</para>
    /// <para>Source: Note: There are now new rules which further qualify the issues related actctrl.dll. Please see rules W2K8R2_IIS_008, W2K8R2_IIS_009, W2K8R2_IIS_010, and W2K8R2_IIS_011.</para>
    /// <para>Platform: win2008R2</para>
    /// <para>Test: </para>
    /// <para>Remediation : </para>
    /// <para>Remediation Impact :</para>
    /// <para>Rule_id: W2K8R2_ATC_001</para>
    /// <para>Rule_groups: ENVIRO_PLATFORM_COMPAT, WEB_COMPAT_8R2</para>
    /// </summary>
    internal class W2K8R2_ATC_001 : RulePropertiesImplementation
    {
        public W2K8R2_ATC_001(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Groups rows by application. A change of id flushes the previous application's Cell
        /// before the next group starts, and the last group is flushed after the loop. Example: ids
        /// 5, 5, 9 give one SetCell for 5 with two microcells and one SetCell for 9 with one
        /// microcell.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] apps_targetpaths_content_type = MyView.RetrieveFiles(tran, caller);
            // A null result ends the rule with nothing reported, and an empty array skips the
            // block below in the same way.
            if (apps_targetpaths_content_type == null) return;

            if (apps_targetpaths_content_type.Length > 0) 
            {
                // Passed empty to the Cell constructor; only the microcell fields below are given
                // names.
                CellFields col = new CellFields();
                Cell cell = null;
                CellFields microcell_cols = new CellFields();
                microcell_cols.Add("filename");
                microcell_cols.Add("target_path");
                microcell_cols.Add("content");
                microcell_cols.Add("type");

                // A single Microcell is reused for every row, and its four fields are overwritten
                // before each cell.Add.
                Microcell microcell = new Microcell(microcell_cols);
                // int.MaxValue marks that no application has been seen yet, so the first row
                // always opens a group, unless an application id itself equals int.MaxValue.
                int id = int.MaxValue;  
                int appId = 0;
                foreach (MyView entry in apps_targetpaths_content_type)
                {
                    // Value throws if the query returns a null application id for a row.
                    appId = entry._application_id.Value;
                    if (id != appId)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
                        }
                        else
                        {
                            // The first group has nothing to flush, so the one Cell is created
                            // here and then recycled and reused for every later application.
                            cell = new Cell(col);
                        }
                        cell.Recycle();
                        cell.RAG = base.rag;
                        id = appId;
                    }

                    microcell["filename"] = entry._filename;
                    microcell["target_path"] = entry._path;
                    microcell["content"] = entry._content;
                    microcell["type"] = entry._type;
                    cell.Add(microcell);
                }

                // cell is set as soon as one row has been read, so these checks only hold back a
                // Cell that has no microcells.
                if (cell != null)
                    if (cell.MicrocellCount > 0)
                        caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public string _filename;
            public string _path;
            public string _type;
            public string _content;
            public int? _application_id = null;

            public MyView() : base() { }

            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView obj = new MyView();

                int col = 0;
                // Columns are read by position: application id, filename, path, content, type. The
                // query's select list must keep this order, and the casts need the boxed values to
                // be exactly int and string.
                obj._application_id = aValues[col] == DBNull.Value ? (int?)null : (int)aValues[col];
                obj._filename = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._path = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._content = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._type = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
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

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sqlStatement = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.ATC_001.sql");
                // The application id list is inserted as text into every {APP_IDS} placeholder of
                // the query.
                sqlStatement = sqlStatement.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sqlStatement;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // The caller's SQL callback and poll interval are passed on to the base execution
                // helper, and its result is returned unchanged.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
