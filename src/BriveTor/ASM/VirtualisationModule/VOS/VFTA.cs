/*
 * Reports, for each application, the value and registration pairs that a SQL query kept as a
 * string resource returns. ProcessApplications calls MyView.RetrieveFiles, which fills in the
 * query's application-id placeholder, runs it and builds one MyView per result row through
 * ObjectFactory. The rows are then walked in order. Adjacent rows with the same application id are
 * gathered into one Cell of value/registration microcells. Each finished Cell is passed to
 * caller.Report.SetCell under the parent rule's identifier and this rule's identifier.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    [AppVVersion(AppVVersion.AppV50)]
    internal class VFTA_001: RulePropertiesImplementation
    {
        public VFTA_001( RuleGroup rule_group ) : base( rule_group )
        { }

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
        {
            //  Get all the File type entries from the registry..
            MyView[] datas = MyView.RetrieveFiles( tran, caller );
            
            // A null result is treated like an empty one, and nothing is reported.
            if (datas == null) return;

            // This guard keeps an empty result from reaching the final SetCell while cell is still
            // null and the application id is still the Int32.MaxValue sentinel.
            if( datas.Length > 0 )
            {
                //  Set up Microcell headings for this rule
                CellFields  cell_fields = new CellFields();
                // Stays null until the first row arrives. After that it is created once and reused
                // for every later application.
                Cell        cell = null;

                //  Set up Micro cell headings
                CellFields  cell_fields2 = new CellFields();
                cell_fields2.Add( "value" );
                cell_fields2.Add( "registration" );

                //  New up a Microcell
                Microcell   mcell = new Microcell( cell_fields2 );

                //  Record the current application
                int         current_app_id = Int32.MaxValue;

                // Loop round the registry entries..
                foreach( MyView data in datas )
                {
                    //  Have reached new application, report any current data
                    if( current_app_id != (int)data._application_id.Value )
                    {
                        // Starting from the Int32.MaxValue sentinel sends the first row down this
                        // branch, so the first pass only creates the Cell and each later pass
                        // flushes the previous application first. Grouping works only if rows for
                        // one application are adjacent. A row with a null application id makes
                        // .Value throw InvalidOperationException.
                        if( cell != null )
                            caller.Report.SetCell( tran, current_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller );
                        else
                            cell = new Cell( cell_fields );

                        // Readies the same Cell object for the new application's rows and stamps
                        // it with this rule's rag.
                        cell.Recycle();
                        cell.RAG = this.rag;

                        //  Record current application id
                        current_app_id = (int)data._application_id.Value;
                    }

                    // The one Microcell is overwritten with each row's values before being handed
                    // to cell.Add.
                    mcell[ "value" ] = data._value;
                    mcell[ "registration" ] = data._registration;

                    cell.Add( mcell );
                }
                // Flushes the last application, because the loop only reports on an id change.
                // Example: ids 7, 7, 9 give SetCell for 7 when 9 arrives, then SetCell for 9 here.
                caller.Report.SetCell( tran, current_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller );
            }
        }

        /// <summary>
        /// One result row of the query; its fields are filled only by ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int?     _application_id = null;
            public string   _registration;
            public string   _value;

            public MyView(): base() { }

            /// <summary>
            /// Maps column values by position: 0 is the application id, 1 is registration, 2 is
            /// value. The pre-increment moves marshalPointer before each read, so this order must
            /// match the query's column order. DBNull becomes null, and a non-null id must be a
            /// boxed int or the unboxing cast throws InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory( Object[] aValues )
            {
                MyView row = new MyView();
                int    marshalPointer = 0;         // Initialise marshalPointer for each object construction

                //  For each column, copy the result back to our object
                row._application_id = aValues[ marshalPointer ] == System.DBNull.Value ? null : (int?)((int)aValues[ marshalPointer ] );
                row._registration = aValues[ ++marshalPointer ] == System.DBNull.Value ? null : (String)aValues[ marshalPointer ];
                row._value = aValues[ ++marshalPointer ] == System.DBNull.Value ? null : (String)aValues[ marshalPointer ];

                return row;
            }

            protected static void BindParams( Transaction aTran ) { }   // No query parameters
            protected override void Marshal( Transaction aTran )   { }
            protected override void Unmarshal( Transaction aTran ) { }

            /// <summary>
            /// Reads the SQL text from a string resource and substitutes caller.ApplicationIDs as
            /// text for {APP_IDS}. It runs the result as a plain-text command, passing the caller's
            /// executing callback and poll interval to the asynchronous execute.
            /// </summary>
            public static MyView[] RetrieveFiles( Transaction tran, ReportDataGenerator caller )
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.VFTA_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;

                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
            }
        }
    }
}
