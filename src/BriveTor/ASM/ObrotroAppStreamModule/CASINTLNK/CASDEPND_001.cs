/*
 * Builds one report cell per application listing dependency rows from a SQL query kept as an
 * embedded resource. ProcessApplications gets the rows from the nested view and walks them in
 * order. It fills a reused Cell with one microcell per row holding details, product name,
 * manufacturer, version and source. When the application id changes, the finished cell goes to
 * caller.Report.SetCell and the Cell is recycled. The view reads result columns by position, so
 * the query's column order must match ObjectFactory.
 */
#define TRACE

namespace BriveTor.ASM.ObrotroAppStreamModule.CASINTLNK
{
    using System;
    using System.Data;

    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using RuleAttribute = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes.RuleAttribute;

    [Rule]
    class CASDEPND_001: RulePropertiesImplementation
    {
        public CASDEPND_001( RuleGroup rule_group ): base( rule_group )
        {
        }

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
        {
            // A null result returns at once. An empty array fails the length test below, so
            // nothing is written in either case.
            MyView[] files = MyView.RetrieveFiles( tran, caller );
            if( files == null ) return;

            if( files.Length > 0 )
            {
                CellFields cf = new CellFields();
                Cell c = null;
                // summary_cells fixes the columns of every microcell, all untyped here. cf is an
                // empty field set used only to construct the Cell.
                CellFields summary_cells = new CellFields();
                summary_cells.Add( "details" );
                summary_cells.Add( "product_name" );
                summary_cells.Add( "manufacturer" );
                summary_cells.Add( "version" );
                summary_cells.Add( "source" );
                Microcell microcell = new Microcell( summary_cells );

                // int.MaxValue stands for "no application yet", so a first row with any other id
                // creates the Cell. Example: ids 3, 3, 9 write the cell for 3, with two
                // microcells, in the loop, and the cell for 9 after it.
                int cur_app_id = int.MaxValue;
                int app_id;

                foreach(MyView file in files)
                {
                    app_id = file._application_id.Value;
                    if( cur_app_id != app_id )
                    {
                        if( c != null )
                        {
                            caller.Report.SetCell( tran, cur_app_id, Parent.Identifier, Identifier,
                                                   c, caller );
                        }
                        else
                        {
                            c = new Cell( cf );
                        }

                        // The Cell is recycled both when new and after it is written, before the
                        // next application's rows go in. Rows must be adjacent per application id,
                        // or one id produces several SetCell calls.
                        c.Recycle();
                        c.RAG = rag;
                        cur_app_id = app_id;
                    }

                    // One Microcell is refilled for every row and then handed to c.Add. The keys
                    // assigned must be the names registered in summary_cells.
                    microcell["product_name"] = file._product_name;
                    microcell["manufacturer"] = file._manufacturer;
                    microcell["version"] = file._version;
                    microcell["source"] = file._source;
                    microcell["details"] = file._details;
                    c.Add( microcell );
                }

                // Writes the last application's cell, but only when the Cell exists and holds at
                // least one microcell.
                if( c != null && c.MicrocellCount > 0 )
                {
                    caller.Report.SetCell( tran, cur_app_id, Parent.Identifier, Identifier,
                                           c, caller );
                }
            }
        }

        class MyView: View< MyView >
        {
            public int?    _application_id = null;
            public string  _details;
            public string  _product_name;
            public string  _version;
            public long?   _version_number = null;
            public string  _manufacturer;
            public string  _source;

            public MyView()
            {
            }

            protected static MyView ObjectFactory( object[] aValues )
            {
                MyView item = new MyView();

                int i = 0;
                // Column 0 is the application id. Each ++i steps to the next column before the
                // DBNull test and the read, giving details 1, product name 2, manufacturer 3,
                // version 4, version number 5 and source 6. The (int) and (long) casts unbox and
                // need those exact boxed types.
                item._application_id = ( aValues[ i ] != DBNull.Value ? ( int ) aValues[ i ] : null as int? );
                item._details = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._product_name = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._manufacturer = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._version = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._version_number = ( aValues[ ++i ] != DBNull.Value ? ( long ) aValues[ i ] : null as long? );
                item._source = ( string ) ( aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );

                return item;
            }
            protected static void BindParams( Transaction aTran )
            {
            }
            protected override void Marshal( Transaction aTran )
            {
            }

            protected override void Unmarshal( Transaction aTran )
            {
            }

            public static MyView[] RetrieveFiles( Transaction tran, ReportDataGenerator caller )
            {
                // CreateCommand must precede the tran.Cmd assignments. {APP_IDS} in the resource
                // SQL becomes the caller's application id text, and the command then runs through
                // the caller's polling callback with its poll interval.
                tran.CreateCommand();
                string sql = Resource.GetStringResource( "BriveTor.ASM.ObrotroAppStreamModule.CASINTLNK.CASDEPND_001.sql" );
                sql = sql.Replace( "{APP_IDS}", caller.ApplicationIDs );
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback,
                                                       caller.SqlExecutingCallbackPollInterval, null );
            }
        }

    }
}
