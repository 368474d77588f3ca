namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    using System;
    using System.Text;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using System.Data;

    /// <summary>
    /// Reports files that import the Winsock calls listed in RetrieveCplFiles, with one cell per
    /// application.
    /// </summary>
    class W2K8R2_WSK_001 : RulePropertiesImplementation
    {
        public W2K8R2_WSK_001(RuleGroup rule_group) : base(rule_group) { }

        override public void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] v = MyView.RetrieveCplFiles(tran, caller);

            if (null == v) { return; }
            
            // An empty result writes no cell; a null one has already returned.
            if (v.Length > 0)
            {
                CellFields cf_af = new CellFields();
                Cell cell = null;

                CellFields cf = new CellFields();
                cf.Add("filename");
                cf.Add("target_path");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.Version);
                cf.Add("name");
                cf.Add("import_filename");

                Microcell mc = new Microcell(cf);

                // int.MaxValue means no application seen yet, so the first row always starts a
                // cell unless its id is int.MaxValue.
                int previous_application_id = int.MaxValue;
                int application_id;
                foreach (MyView cpl in v)
                {
                    // .Value throws InvalidOperationException for a row with a null application
                    // id. Rows of one application must be consecutive to share a cell.
                    application_id = cpl._application_id.Value;
                    if (previous_application_id != application_id)
                    {
                        // if this is a different application, store current microcell and start a new cell
                        if (null != cell)
                        {
                            // Writes the previous application's cell under its own id before the
                            // shared cell is recycled.
                            caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            // really (re)create a new microcell or are we dealing with a newly recycled one?
                            cell = new Cell(cf_af);
                        }
                        // apply recycled values to the new cell
                        cell.Recycle();
                        cell.RAG = this.rag;

                        // make sure we wont go through this process again until the application changes
                        previous_application_id = application_id;
                    }

                    mc["filename"] = cpl._long_filename;
                    mc["target_path"] = cpl._target_path;
                    mc["version"] = cpl._version;
                    mc["version_number"] = cpl._version_number;
                    // The report's "name" takes _fname and "import_filename" takes _ifname.
                    mc["name"] = cpl._fname;
                    mc["import_filename"] = cpl._ifname;

                    cell.Add(mc);
                }

                // save the last executable in the last microcell
                caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = default(long?);
            public string _fname;
            public string _ifname;

            #region Database queries

            // empty constructor needed to invoke the Database.RetrieveList function, as it will create the expected object and populate the reflected functions
            public MyView() { }

            // ObjectFactory needed to invoke the Database.RetrieveList function, as it will create the expected object and convert values from the query to required fields
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView fi = new MyView();

                int i = 0;
                // Columns are read by position. The casts need an Int32 id and an Int64 version
                // number, or they throw InvalidCastException.
                fi._application_id = (aValues[i] == DBNull.Value ? null : (int?)aValues[0]);
                fi._long_filename = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                fi._target_path = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                fi._version = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                fi._version_number = (aValues[++i] == DBNull.Value ? null : (long?)aValues[i]);
                fi._fname = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                fi._ifname = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                

                return fi;
            }

            // the following methods are only required if you wish to use the 'Synchronise' methods. The Marshal and Unmarshal should just be stubbed out though, as if they are not then there's an overhead of retrieving and setting additional fields that are not required for this rule. 

            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }
            #endregion




            /// <summary>
            /// Retrieve the files that import Winsock API calls
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                
                tran.CreateCommand();                // Recycle the command
                // Each name expands to three quoted entries: the plain name and its W and A forms.
                // These four names give twelve entries, from
                // 'WSAStartup','WSAStartupW','WSAStartupA' to 'WSADuplicateSocketA'.
                String[] apiCall = {
                                       "WSAStartup",
                                       "WSARecv",
                                       "WSASend",
                                       "WSADuplicateSocket"
                                   };


                // 100 is only the starting capacity. The builder grows to hold the 169 characters
                // produced.
                StringBuilder sb = new StringBuilder(100);
                for (int i = 0; i < apiCall.Length; i++)
                {
                    sb.Append("'" + apiCall[i] + "',");
                    sb.Append("'" + apiCall[i] + "W',");
                    // The last A entry gets no comma, so the list has no trailing comma where it
                    // replaces {API_CALLS}.
                    if (i == apiCall.Length - 1)
                    {
                        sb.Append("'" + apiCall[i] + "A'");
                    }
                    else
                    {
                        sb.Append("'" + apiCall[i] + "A',");
                    }
                }
                string s_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.WSK_001.sql");
                s_sql = s_sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                s_sql = s_sql.Replace("{API_CALLS}", sb.ToString());
                // {FILES} takes a fixed list of three Winsock DLL names.
                s_sql = s_sql.Replace("{FILES}", "'winsock.dll', 'wsock32.dll', 'ws2_32.dll'");

                tran.Cmd.CommandText = s_sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            
        }
    }
}
