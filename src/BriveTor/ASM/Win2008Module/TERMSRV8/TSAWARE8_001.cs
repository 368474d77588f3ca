/*
 * Reports, for each application, rows that an embedded SQL query returns when given a fixed list
 * of Windows Terminal Services API names. RetrieveCplFiles fills the query's {APP_IDS} and
 * {API_CALLS} placeholders, the latter from TSAwareAPICalls, and runs it. ObjectFactory maps each
 * row onto a MyView. ProcessApplications groups consecutive rows by application id, adds one
 * microcell per row with file name, target path, version, version number and the row's last string
 * under "name", and writes each group's cell through caller.Report.SetCell.
 */
using System;
using Microsoft.Win32;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008Module.TERMSRV8
{
    class TSAWARE8_001 : RulePropertiesImplementation
    {
        
        #region Constructors

        public TSAWARE8_001(RuleGroup rule_group) : base(rule_group) {}
        #endregion Constructors

        #region Rule Implementation

        /// <summary>
        /// Writes nothing when the query returns null or no rows. Otherwise each group of
        /// consecutive rows sharing an application id produces one SetCell call.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveCplFiles(tran, caller);

            if (views == null) return;
                      
            if (views.Length > 0)
            {
                // Create Microcell layout
                CellFields cell_fields = new CellFields();
                // Cell is created when the first row arrives and is recycled for each following
                // application, so only one Cell instance is ever used.
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int32);
                // "name" is filled from the sixth query column, held in _fname.
                microcell_fields.Add("name");

                // This single microcell is refilled from every row and passed to cell.Add each
                // time.
                Microcell microcell = new Microcell(microcell_fields);
                               
                //Read all data and write each cell
                //Most efficient to write out a cell once all data is read in
                //Data is ordered by app

                int last_app_id = int.MaxValue;
                int app_id;
                foreach (MyView view in views)
                {
                    // Value throws on a null application id, so every row needs one.
                    app_id = view._application_id.Value;
                    // Because last_app_id starts at int.MaxValue, the first row always opens a
                    // cell. For ids 2, 2, 8, two microcells go into the cell for 2, which is
                    // written when 8 appears, and the cell for 8 is written after the loop.
                    if (last_app_id != app_id)
                    {
                        // Write current cell
                        if (cell != null)
                            caller.Report.SetCell(tran, last_app_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        // Create a new cell
                        cell.Recycle();
                        // After Recycle the cell takes the rule's rag value, so each application
                        // starts with the same rating.
                        cell.RAG = rag;
                        last_app_id = app_id;
                    }

                    // Add a microcell to cell
                    microcell["filename"] = view._long_filename;
                    microcell["target_path"] = view._target_path;
                    microcell["version"] = view._version;
                    microcell["version_number"] = view._version_number;
                    microcell["name"] = view._fname;
                    cell.Add(microcell);
                }
                // Write remaining cell
                caller.Report.SetCell(tran, last_app_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #endregion //Rule Implementation


        #region Views

        #region class MyView
        private class MyView : View<MyView>
        {
            // class level variables corresponding to returned fields
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;

            /// <summary>
            /// Values are taken by index, so the query must return application id, long file name,
            /// target path, version, version number and the name column in this order.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                // called by View.cs to copy the fields form the DB to the class
                // View fields can be null, handle with care
                // Beware that strings of char(n) is padded to the full size n
                MyView view = new MyView();
                int i = 0;
                view._application_id = (aValues[i] == System.DBNull.Value) ? (int?)null : (int)aValues[i];
                view._long_filename = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._target_path = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._version = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                // The version number must arrive boxed as long for this cast; DBNull yields null.
                view._version_number = (aValues[++i] == System.DBNull.Value) ? (long?)null : (long)aValues[i];
                view._fname = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];

                return view;
            }
            /// <summary>
            /// No parameters are bound; both the application ids and the API names reach the query
            /// only through text replacement.
            /// </summary>
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }
            
         
            /// <summary>
            /// Loads the SQL text from an embedded resource. It replaces {APP_IDS} with
            /// caller.ApplicationIDs and {API_CALLS} with the quoted name list, then runs the query
            /// asynchronously, polling the caller's callback at its interval.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string query = Resource.GetStringResource("BriveTor.ASM.Win2008Module.TERMSRV.TSAWARE_001.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                // The substituted text is already quoted and comma-separated, so the query
                // receives a ready list of string literals.
                query = query.Replace("{API_CALLS}", TSAwareAPICalls());
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

            }
            /// <summary>
            /// Each entry already carries its own single quotes, so joining with commas gives text
            /// such as 'ProcessIdToSessionId','VirtualChannelClose',… ending with
            /// 'WTSWaitSystemEvent', with no spaces. Adding a name means adding one quoted entry to
            /// the array.
            /// </summary>
            public static string TSAwareAPICalls()
            {
                string[] api_calls = { "'ProcessIdToSessionId'",
                "'VirtualChannelClose'",
                "'VirtualChannelEntry'",
                "'VirtualChannelInit'",
                "'VirtualChannelInitEvent'",
                "'VirtualChannelOpen'",
                "'VirtualChannelOpenEvent'",
                "'VirtualChannelWrite'",
                "'WTSCloseServer'",
                "'WTSConnectSession'",
                "'WTSDisconnectSession'",
                "'WTSEnumerateProcesses'",
                "'WTSEnumerateSessions'",
                "'WTSFreeMemory'",
                "'WTSGetActiveConsoleSessionId'",
                "'WTSLogoffSession'",
                "'WTSOpenServer'",
                "'WTSQuerySessionInformation'",
                "'WTSQueryUserConfig'",
                "'WTSQueryUserToken'",
                "'WTSRegisterSessionNotification'",
                "'WTSRegisterSessionNotificationEx'",
                "'WTSSendMessage'",
                "'WTSSetUserConfig'",
                "'WTSShutdownSystem'",
                "'WTSStartRemoteControlSession'",
                "'WTSStopRemoteControlSession'",
                "'WTSTerminateProcess'",
                "'WTSUnRegisterSessionNotification'",
                "'WTSUnRegisterSessionNotificationEx'",
                "'WTSVirtualChannelClose'",
                "'WTSVirtualChannelOpen'",
                "'WTSVirtualChannelPurgeInput'",
                "'WTSVirtualChannelPurgeOutput'",
                "'WTSVirtualChannelQuery'",
                "'WTSVirtualChannelRead'",
                "'WTSVirtualChannelWrite'",
                "'WTSWaitSystemEvent'"
                };
                // string.Join puts a comma only between entries, so there is no leading or
                // trailing comma; the array holds 38 names.
                return string.Join(",", api_calls);
            }
        }
        #endregion class MyView

        #endregion //Views
    }
}
