/*
 * Builds one report cell per application from the rows of an embedded-resource SQL query.
 * ProcessApplications gets the rows from the nested view and walks them in order. It adds one
 * microcell per row with filename, target path, version and numeric version number to a reused
 * Cell. When the application id changes, the Cell is written through caller.Report.SetCell and
 * recycled, and the last application's cell is written after the loop. ObjectFactory reads columns
 * by position, so the query's column order is part of the contract.
 */
#define TRACE

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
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
    class CAS64_001: RulePropertiesImplementation
    {
        public CAS64_001( RuleGroup rule_group ): base( rule_group )
        {
        }

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
        {
            // A null result returns with nothing written. An empty array skips the block below, so
            // nothing is written then either.
            MyView[] files = MyView.RetrieveEntries( tran, caller );
            if( files == null ) return;

            if( files != null && files.Length > 0 )
            {
                // cf, an empty field set, constructs the Cell, and summary_cells defines the
                // microcell columns, of which only version_number is typed as a number.
                CellFields cf = new CellFields();
                Cell c = null;
                CellFields summary_cells = new CellFields();
                summary_cells.Add( "filename" );
                summary_cells.Add( "target_path" );
                summary_cells.Add( "version" );
                summary_cells.Add( "version_number", ValueTypeEnum.Number );
                Microcell microcell = new Microcell( summary_cells );

                // int.MaxValue means "no application yet", so a first row with another id creates
                // the Cell. Example: ids 4, 8, 8 write the cell for 4, with one microcell, when 8
                // appears, and the cell for 8, with two, after the loop.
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

                        // Recycle runs both on a new Cell and after each write, before rows of the
                        // next application are added. Rows must be adjacent per application, or
                        // one id is written more than once.
                        c.Recycle();
                        c.RAG = rag;
                        cur_app_id = app_id;
                    }

                    microcell["filename"] = file._long_filename;
                    microcell["target_path"] = file._target_path;
                    microcell["version"] = file._version;
                    microcell["version_number"] = file._version_number;
                    c.Add( microcell );
                }

                // Writes the final application's cell, which no later id change would flush.
                caller.Report.SetCell( tran, cur_app_id, Parent.Identifier, Identifier,
                                       c, caller );
            }
        }

        internal class MyView: View< MyView >
        {
            public int?    _application_id = null;
            public string  _long_filename;
            public string  _target_path;
            public string  _version;
            public long?   _version_number = null;
            public string  _fname;

            public MyView()
            {
            }

            protected static MyView ObjectFactory( object[] aValues )
            {
                MyView item = new MyView();
                int i = 0;
                // Column 0 is read directly, then each ++i advances before its DBNull test and
                // read: filename 1, target path 2, version 3, version number 4. The (int) and
                // (long) unboxing casts need those exact boxed types.
                item._application_id = ( aValues[0] != DBNull.Value ? (int) aValues[0] : null as int? );
                item._long_filename = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._target_path = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._version = (string)(aValues[ ++i ] == DBNull.Value ? null : aValues[ i ] );
                item._version_number = ( aValues[ ++i ] != DBNull.Value ? ( long ) aValues[ i ] : null as long? );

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

            public static MyView[] RetrieveEntries( Transaction tran, ReportDataGenerator caller )
            {
                // CreateCommand must come before tran.Cmd is set. {APP_IDS} in the resource text
                // becomes the caller's application id string, and the query then runs through the
                // caller's polling callback and interval.
                tran.CreateCommand();
                string sql = Resource.GetStringResource( "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CAS64_001.sql" );
                sql = sql.Replace( "{APP_IDS}", caller.ApplicationIDs );
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback,
                                                       caller.SqlExecutingCallbackPollInterval, null );
            }
        }

    }
}
