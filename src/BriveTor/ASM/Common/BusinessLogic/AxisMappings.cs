/*
 * Loads reporting ids for applications, reports and four axes from a six-table DataSet, and loads
 * the active uses from Synchronisation, keeping them in lookup tables keyed by report id text
 * joined to an identifier. Map turns a cell's identifiers into axis ids. It gives the real id when
 * the report's product has a use for the application's sticky id, and otherwise gives int.MinValue
 * plus the paired derived value. UploadAssessmentMappings bulk-copies real/derived pairs into the
 * bulk_temp tables under a guid. ConstructUnlockScript emits SQL that rewrites rep_cell rows
 * holding derived values back to real ids, and Dispose deletes the server rows of the last
 * uploaded guid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples.Generic;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// Implements IDisposable so that a using block removes the rows written by
    /// UploadAssessmentMappings once the caller is done with them.
    /// </summary>
    public class AxisMappings :
        IDisposable
    {
        /// <summary>
        /// Built in each constructor from the caller's configuration and token after loading
        /// finishes; the caller's transaction is only used while loading, and this one carries
        /// every later upload, delete and table creation.
        /// </summary>
        private Transaction _cbol_tran ;
        /// <summary>
        /// Set once by Dispose so the server-side delete runs at most once, however many times
        /// Dispose is called.
        /// </summary>
        private bool _disposed ;

        /// <summary>
        /// Returns the guid passed to the most recent UploadAssessmentMappings call, or the initial
        /// empty string if no upload has happened; Dispose deletes server rows stored under this
        /// value.
        /// </summary>
        public string Guid
        {
            get
            {
                return last_axis_mapping_guid ;
            }
        }

        /// <summary>
        /// Report identifier to product identifier, filled only from the enumeration given to a
        /// constructor; Map throws for any report missing here.
        /// </summary>
        private SortedDictionary< string , string > _report_x_product = new SortedDictionary<string,string>() ;
        /// <summary>
        /// Inverse of the previous map; one product may own several reports, and
        /// ConstructUnlockScript walks all of them for each use.
        /// </summary>
        private MultiDictionary< string , string > _product_x_reports    = new MultiDictionary<string,string>() ;
        /// <summary>
        /// Report identifier to numeric report_id, recorded only for enumerated reports that match
        /// exactly one row of the reports table.
        /// </summary>
        private SortedDictionary< string , int     > _report_x_report_id = new SortedDictionary<string,int>() ;
        /// <summary>
        /// Product identifier to a map from application sticky id to its Use; a Use found here
        /// makes Map return real ids instead of derived ones.
        /// </summary>
        private SortedDictionary< string , SortedDictionary< int , Use > > _ass_product_x_app_sids = new SortedDictionary<string, SortedDictionary<int,Use>>() ;

        /// <summary>
        /// Application identifier and transient id in both directions, holding only applications
        /// whose sticky id is not null.
        /// </summary>
        private SortedDictionary< string , int > _app_identifier_x_app_tid = new SortedDictionary<string,int>() ;
        private SortedDictionary< int , string > _app_tid_x_app_identifier = new SortedDictionary<int,string>() ;
        /// <summary>
        /// Transient id to sticky id and back; Map goes from tid to sid, ConstructUnlockScript from
        /// a Use's sid back to tid.
        /// </summary>
        private SortedDictionary< int , int    > _app_tid_x_app_sid        = new SortedDictionary<int,int>() ;
        private SortedDictionary< int , int    > _app_sid_x_app_tid        = new SortedDictionary<int,int>() ;

        /// <summary>
        /// Keys are report_id text followed by the identifier, e.g. report 12 with identifier "ABC"
        /// gives "12ABC"; each value pairs the real axis id (first) with its derived value
        /// (second). Axis one keeps only identifiers longer than 15 characters.
        /// </summary>
        private SortedDictionary< string , Pair< int , int > > _rep_app_to_axis_one_ids = new SortedDictionary<string, Pair<int, int>>() ;
        private SortedDictionary< string , Pair< int , int > > _rep_grp_to_axis_two_ids = new SortedDictionary<string, Pair<int, int>>() ;
        private SortedDictionary< string , Pair< int , int > > _rep_rule_to_axis_three_ids = new SortedDictionary<string,Pair<int,int>>() ;
        private SortedDictionary< string , Pair< int , int > > _rep_snap_image_to_axis_four_ids = new SortedDictionary<string, Pair<int, int>>() ;

        /// <summary>
        /// The same pairs grouped by numeric report id, so every axis two or three mapping of one
        /// report can be written as rows without knowing its identifiers.
        /// </summary>
        private MultiDictionary< int , Pair<int,int> > _rep_id_to_axis_two_ids = new MultiDictionary<int, Pair<int, int>>() ;
        private MultiDictionary< int , Pair<int,int> > _rep_id_to_axis_three_ids = new MultiDictionary<int, Pair<int, int>>() ;
        private MultiDictionary< int , Pair<int,int> > _rep_id_to_axis_four_ids = new MultiDictionary<int, Pair<int, int>>() ;

        private string last_axis_mapping_guid = "" ;

        /// <summary>
        /// Loads all reporting ids but records no report-to-product pairs, so _report_x_report_id
        /// stays empty and Map fails for every report.
        /// </summary>
        public AxisMappings( Transaction cbol_tran )
        {
            DataSet ds = asm_application.RetrieveReportingIDs( cbol_tran.DBL_Transaction ) ;
            Internalise( cbol_tran , null , ds ) ;
            _cbol_tran = new Transaction( cbol_tran.DBL_Transaction.DBConfiguration , cbol_tran.Token ) ;
        }

        /// <summary>
        /// Same as the enumeration overload below, except the DataSet comes from the
        /// RetrieveReportingIDs overload that also takes rule_module_identifier.
        /// </summary>
        public AxisMappings( Transaction cbol_tran , IEnumerable< KeyValuePair< string , string > > report_x_product_enum , string rule_module_identifier )
        {
            DataSet ds = asm_application.RetrieveReportingIDs( cbol_tran.DBL_Transaction , rule_module_identifier ) ;
            Internalise( cbol_tran , report_x_product_enum , ds ) ;
            _cbol_tran = new Transaction( cbol_tran.DBL_Transaction.DBConfiguration , cbol_tran.Token ) ;
        }

        public AxisMappings( Transaction cbol_tran , IEnumerable< KeyValuePair< string , string > > report_x_product_enum )
        {
            DataSet ds = asm_application.RetrieveReportingIDs( cbol_tran.DBL_Transaction ) ;
            Internalise( cbol_tran , report_x_product_enum , ds ) ;
            _cbol_tran = new Transaction( cbol_tran.DBL_Transaction.DBConfiguration , cbol_tran.Token ) ;
        }

        /// <summary>
        /// Finalization passes false, which only sets the flag: no database delete runs from the
        /// finalizer thread.
        /// </summary>
        ~AxisMappings()
        {
            Dispose( false ) ;
        }

        public void Dispose()
        {
            Dispose( true ) ;
            GC.SuppressFinalize( this ) ; // prevent finalizer from running.
        }

        /// <summary>
        /// With disposing true the rows under last_axis_mapping_guid are deleted through
        /// _cbol_tran; a second call finds _disposed set and does nothing.
        /// </summary>
        private void Dispose( bool disposing )
        {
            if( !_disposed )
            {
                if( disposing )
                {
                    DeleteAxisMappings( last_axis_mapping_guid ) ;
                }

                _disposed = true ;
            }
        }

        /// <summary>
        /// Expects the tables in fixed order: 0 applications, 1 reports, 2 to 5 axis one to four,
        /// each axis table having report_id, identifier and its axis id column. Every Add throws
        /// ArgumentException on a duplicate key, so a repeated application, report or composite key
        /// stops construction.
        /// </summary>
        private void Internalise( Transaction cbol_tran , IEnumerable< KeyValuePair< string , string > > report_x_product_enum , DataSet reporting_ids )
        {
            // Record app TIDs and SIDs.
            DataTable app_ids = reporting_ids.Tables[0] ;
            DataColumn app_tid_col = app_ids.Columns[ "application_id" ] ;
            DataColumn app_sid_col = app_ids.Columns[ "sticky_application_id" ] ;
            DataColumn app_identifier_col = app_ids.Columns[ "identifier" ] ;
            foreach( DataRow row in app_ids.Rows )
            {
                // Rows with a null sticky id are skipped in full, so that application is absent
                // from all four app maps and Map throws for it.
                if( !( row[ app_sid_col ] is System.DBNull ) )
                {
                    _app_tid_x_app_sid.Add( (int) row[ app_tid_col ] , (int) row[ app_sid_col ] ) ;
                    _app_sid_x_app_tid.Add( (int) row[ app_sid_col ] , (int) row[ app_tid_col ] ) ;
                    _app_identifier_x_app_tid.Add( (string) row[ app_identifier_col ] , (int) row[ app_tid_col ] ) ;
                    _app_tid_x_app_identifier.Add( (int) row[ app_tid_col ] , (string) row[ app_identifier_col ] ) ;
                }
            }

            //
            // Record report mappings
            {
                // Record badge->product mappings.
                DataTable report = reporting_ids.Tables[1] ;
                DataColumn rep_identifier_col = report.Columns[ "identifier" ] ;
                DataColumn rep_id_col   = report.Columns[ "report_id" ] ;

                if( report_x_product_enum != null )
                {
                    foreach( KeyValuePair< string , string > rep_prod in report_x_product_enum )
                    {
                        _report_x_product.Add( rep_prod.Key , rep_prod.Value ) ;
                        _product_x_reports.Add( rep_prod.Value , rep_prod.Key ) ;
                        // Reports with no matching row or with several matching rows get no
                        // report_id, and Map then throws KeyNotFoundException for them.
                        DataRow[] find_rep = report.Select( String.Format( "identifier = '{0}'" , rep_prod.Key ) ) ;
                        if( find_rep.Length == 1 )
                        {
                            _report_x_report_id.Add( rep_prod.Key , (int)find_rep[0][rep_id_col] ) ;
                        }
                    }
                }

                //
                // Record the active mapping rules
                {
                    DataTable axis_one = reporting_ids.Tables[2] ;
                    DataColumn ident_col_one   = null ;
                    DataColumn axis_one_id_col = null ;

                    {
                        // rep_id_col is reassigned before each axis loop because a DataColumn
                        // belongs to one table and cannot index rows of another.
                        rep_id_col   = axis_one.Columns[ "report_id" ] ;
                        ident_col_one    = axis_one.Columns[ "identifier" ] ;
                        axis_one_id_col  = axis_one.Columns[ "axis_one_id" ] ;

                        // Only install identifiers longer than 15 characters
                        // are recorded against the report and axis one ids.
                        foreach( DataRow row in axis_one.Rows )
                        {
                            // Uses the text length, so a 16-character identifier is recorded and a
                            // 15-character one is not; a DBNull identifier becomes an empty string
                            // and is skipped.
                            if( row[ ident_col_one ].ToString().Length > 15 )
                            {
                                int axis_one_id = (int)row[axis_one_id_col] ;
                                int rep_id = (int)row[rep_id_col] ;

                                StringBuilder sb = new StringBuilder() ;
                                sb.Append( rep_id.ToString() ) ;
                                sb.Append( row[ident_col_one].ToString() ) ;
                                string rep_app = sb.ToString() ;
                                // first is the raw axis id and second its derived value; all four
                                // axes keep this layout, so uploads write first as column a and
                                // second as column b.
                                Pair< int , int > pair = new Pair<int , int>( axis_one_id , Obfuscation.Obfuscate( axis_one_id ) );

                                _rep_app_to_axis_one_ids.Add( rep_app , pair ) ;
                            }
                            else
                                continue ;
                        }
                    }

                    //
                    // Record the badge->group mappings
                    DataTable axis_two = reporting_ids.Tables[3] ;
                    DataColumn ident_col_two = null ;
                    DataColumn axis_two_id_col = null ;

                    {
                        rep_id_col = axis_two.Columns[ "report_id" ] ;
                        ident_col_two = axis_two.Columns[ "identifier" ] ;
                        axis_two_id_col = axis_two.Columns[ "axis_two_id" ] ;

                        // Unlike axis one, every row is kept; the string cast throws
                        // InvalidCastException on a DBNull identifier.
                        foreach( DataRow row in axis_two.Rows )
                        {
                            int axis_two_id = (int)row[axis_two_id_col] ;
                            int rep_id = (int)row[rep_id_col] ;

                            StringBuilder sb = new StringBuilder() ;
                            sb.Append( rep_id.ToString() ) ;
                            sb.Append( (string)row[ident_col_two] ) ;

                            string rep_grp = sb.ToString() ;
                            Pair< int , int > pair = new Pair<int , int>( axis_two_id , Obfuscation.Obfuscate( axis_two_id ) );

                            _rep_grp_to_axis_two_ids.Add( rep_grp , pair ) ;
                            _rep_id_to_axis_two_ids.Add( rep_id , pair ) ;
                        }
                    }

                    //
                    // Record the badge->rule mappings
                    {
                        DataTable axis_three = reporting_ids.Tables[ 4 ] ;
                        DataColumn ident_col_three = null ;
                        DataColumn axis_three_id_col = null ;

                        rep_id_col = axis_three.Columns[ "report_id" ] ;
                        ident_col_three = axis_three.Columns[ "identifier" ] ;
                        axis_three_id_col = axis_three.Columns[ "axis_three_id" ] ;

                        foreach( DataRow row in axis_three.Rows )
                        {
                            int axis_three_id = (int)row[ axis_three_id_col ] ;
                            int rep_id = (int)row[ rep_id_col ] ;

                            StringBuilder sb = new StringBuilder();
                            // Appending the int gives the same decimal text as rep_id.ToString(),
                            // so these keys match the ones Map builds.
                            sb.Append( (int)row[ rep_id_col ] ) ;
                            sb.Append( (string)row[ ident_col_three ] ) ;
                            string rep_rule = sb.ToString();
                            Pair< int , int > pair = new Pair< int , int >( axis_three_id , Obfuscation.Obfuscate( axis_three_id ) );

                            _rep_rule_to_axis_three_ids.Add( rep_rule , pair ) ;
                            _rep_id_to_axis_three_ids.Add( rep_id , pair ) ;
                        }
                    }

                    //
                    // record the badge->snap mappings
                    {
                        DataTable axis_four = reporting_ids.Tables[5] ;
                        DataColumn ident_col_four = null ;
                        DataColumn axis_four_id_col = null ;

                        rep_id_col = axis_four.Columns[ "report_id" ] ;
                        ident_col_four = axis_four.Columns[ "identifier" ] ;
                        axis_four_id_col = axis_four.Columns[ "axis_four_id" ] ;

                        foreach( DataRow row in axis_four.Rows )
                        {
                            int axis_four_id = (int)row[ axis_four_id_col ] ;
                            int rep_id = (int)row[ rep_id_col ] ;

                            StringBuilder sb = new StringBuilder();
                            sb.Append( (int)row[ rep_id_col ] ) ;
                            sb.Append( (string)row[ ident_col_four ] ) ;
                            string rep_rule = sb.ToString();
                            Pair< int , int > pair = new Pair< int , int >( axis_four_id , Obfuscation.Obfuscate( axis_four_id ) );

                            _rep_snap_image_to_axis_four_ids.Add( rep_rule , pair ) ;
                            _rep_id_to_axis_four_ids.Add( rep_id , pair ) ;
                        }
                    }

                    {
                        // Retrieve active usages.
                        List< Use > uses = null ;
                        // The Synchronisation is disposed before the uses are grouped; only the
                        // returned list is used afterwards.
                        using( Synchronisation syn = new Synchronisation( cbol_tran , true ) )
                        {
                            uses = syn.GetUses() ;
                        }

                        foreach( Use use in uses )
                        {
                            SortedDictionary< int , Use > app_sid_x_app_use = null ;
                            // Groups uses by product, creating the inner map the first time a
                            // product is seen.
                            if( !_ass_product_x_app_sids.TryGetValue( use.ProductIdentifier , out app_sid_x_app_use ) )
                            {
                                app_sid_x_app_use = new SortedDictionary<int , Use>();
                                _ass_product_x_app_sids.Add( use.ProductIdentifier , app_sid_x_app_use ) ;
                            }
                            // Throws ArgumentException if the same AppSID appears twice for one
                            // product.
                            app_sid_x_app_use.Add( use.AppSID , use ) ;
                        }
                    }
                }
            }
        }

        //
        // Map an appropriate identifier onto an Axis ID.
        public void Map( string report_identifier ,
                         int app_tid , 
                         string axis_one_identifier  , 
                         string axis_two_identifier  , 
                         string axis_three_identifier ,
                         string axis_four_identifier ,
                         out int? axis_one_id , 
                         out int? axis_two_id ,
                         out int? axis_three_id , 
                         out int? axis_four_id , 
                         out int? eta , 
                         out int? theta , 
                         out int? iota 
                       )
        {
            // Each out value is assigned on every path that returns; a null identifier for axis
            // two, three or four gives null outputs for that axis, and any other identifier
            // missing from its map throws KeyNotFoundException.
            string name = null ;
            int sticky = int.MaxValue;
            // Looked up before the existence check below, so a report with no recorded report_id
            // throws KeyNotFoundException rather than InvalidProgramException.
            int rep_id = _report_x_report_id[ report_identifier ];
            // Both the report's product and the sticky id of app_tid must be known; if either is
            // missing the method throws InvalidProgramException.
            if( _report_x_product.TryGetValue( report_identifier , out name ) &&
                _app_tid_x_app_sid.TryGetValue( app_tid , out sticky ) )
            {
                StringBuilder sb = new StringBuilder( 100 ) ;
                sb.Append( rep_id.ToString() );
                sb.Append( axis_one_identifier );
                string rep_app = sb.ToString();
                var pair = _rep_app_to_axis_one_ids[ rep_app ] ;

                SortedDictionary< int , Use > app_x_use =null ;
                Use use = null ;
                // Example: report 7 and identifier "X" give key "7X" and pair (42, d). If the
                // product has a use for this sticky id, axis_one_id is 42 and eta is null;
                // otherwise axis_one_id is int.MinValue and eta is d.
                if( _ass_product_x_app_sids.TryGetValue( name , out app_x_use ) && app_x_use.TryGetValue( sticky , out use ) )
                {
                    axis_one_id = pair.first ;
                    eta = null ;
                }
                else
                {
                    // Obfuscate the axis one for cells of unnasigned use.
                    axis_one_id = int.MinValue ;
                    eta = pair.second ;
                }

                if( axis_two_identifier == null )
                {
                    axis_two_id = null ;
                    theta = null ;
                }
                else
                {
                    sb.Remove( 0, sb.Length );
                    sb.Append( rep_id.ToString() );
                    sb.Append( axis_two_identifier );
                    rep_app = sb.ToString() ;
                    var pair2 = _rep_grp_to_axis_two_ids[ rep_app ] ;
                    // Repeats the same product and sticky id lookup, so axis two follows the same
                    // assigned or unassigned choice as axis one.
                    if( _ass_product_x_app_sids.TryGetValue( name , out app_x_use ) && app_x_use.TryGetValue( sticky , out use ) )
                    {
                        axis_two_id = pair2.first ;
                        theta = null ;
                    }
                    else
                    {
                        // Obfuscate the axis two for cells of unnasigned use.
                        axis_two_id = int.MinValue ;
                        theta = pair2.second ;
                    }
                }

                if( axis_three_identifier == null )
                {
                    axis_three_id = null ;
                    iota = null ;
                }
                else
                {
                    sb.Remove( 0, sb.Length );
                    sb.Append( rep_id.ToString() );
                    sb.Append( axis_three_identifier );
                    rep_app = sb.ToString() ;
                    var pair3 = _rep_rule_to_axis_three_ids[ rep_app ] ;
                    // use still holds the result of the latest identical lookup, so axis three
                    // makes the same choice as axes one and two.
                    if( use != null )
                    {
                        axis_three_id = pair3.first ;
                        iota = null ;
                    }
                    else
                    {
                        // Obfuscate the axis three for cells of unnasigned use.
                        axis_three_id = int.MinValue ;
                        iota = pair3.second ;
                    }
                }

                if( axis_four_identifier == null )
                {
                    axis_four_id = null ;
                }
                else
                {
                    sb.Remove( 0, sb.Length );
                    sb.Append( rep_id.ToString() );
                    sb.Append( axis_four_identifier );
                    rep_app = sb.ToString() ;
                    var pair4 = _rep_snap_image_to_axis_four_ids[ rep_app ] ;
                    // Axis four always yields the real id and has no derived output.
                    axis_four_id = pair4.first ;
                }
            }
            else
            {
                throw new InvalidProgramException( "attempting to create a cell for report or app that doesn't exist" );
            }
        }

        public int AppplicationIdentifierToAppTID( string app_identifier )
        {
            // The indexer throws KeyNotFoundException for an unknown identifier, and only
            // applications with a sticky id are present.
            return _app_identifier_x_app_tid[ app_identifier ];
        }

        public string AppTIDToAppplicationIdentifier( int app_tid )
        {
            string app_identifier = null ;

            // Unlike the reverse lookup, an unknown tid returns null instead of throwing.
            _app_tid_x_app_identifier.TryGetValue( app_tid , out app_identifier ) ;

            return app_identifier ;
        }

        //
        // Upload a set of mappings for an Axis mapping such that it can
        // be used in an un-lock script for a product.
        public void UploadAssessmentMappings( string guid )
        {
            // Recorded before any server work, so Dispose deletes rows under this guid even if a
            // later step throws.
            last_axis_mapping_guid = guid ;

            // Just in case of user abort in SSMS process.
            DeleteAxisMappings( guid ) ;

            // The delete runs first so rows left under a reused guid cannot collide with the (id,
            // b) primary key; creating the tables does nothing when they already exist. Both steps
            // commit on their own before the bulk transaction begins.
            CreateAxisMappings();

            var dal_transaction = _cbol_tran.DBL_Transaction ;
            try
            {
                dal_transaction.BeginTran( true ) ;

                // Column names and order match the server tables (id, a, b); with no column
                // mappings set, SqlBulkCopy maps columns by ordinal.
                DataTable xxx = new DataTable( "bulk_temp_xxx" ) ;
                xxx.Columns.Add( "id" , typeof(string) ) ;
                xxx.Columns.Add( "a" , typeof(int) ) ;
                xxx.Columns.Add( "b" , typeof(int) ) ;

                DataTable yyy = new DataTable( "bulk_temp_yyy" ) ;
                yyy.Columns.Add( "id" , typeof(string) ) ;
                yyy.Columns.Add( "a" , typeof(int) ) ;
                yyy.Columns.Add( "b" , typeof(int) ) ;

                DataTable zzz = new DataTable( "bulk_temp_zzz" ) ;
                zzz.Columns.Add( "id" , typeof(string) ) ;
                zzz.Columns.Add( "a" , typeof(int) ) ;
                zzz.Columns.Add( "b" , typeof(int) ) ;

                // Uses the DAL's connection and transaction with TableLock, so the three writes
                // below run inside the transaction begun above.
                SqlBulkCopy bcp = new System.Data.SqlClient.SqlBulkCopy( 
                        dal_transaction.Cnx as System.Data.SqlClient.SqlConnection ,
                        System.Data.SqlClient.SqlBulkCopyOptions.TableLock ,
                        dal_transaction.Tran as System.Data.SqlClient.SqlTransaction 
                        ) ;

                // One row per axis one key, so only identifiers longer than 15 characters reach
                // bulk_temp_xxx; a holds the real id and b the derived value.
                foreach( var kv in _rep_app_to_axis_one_ids )
                {
                    DataRow row = xxx.NewRow() ;
                    row[0] = guid ;
                    row[1] = (int) kv.Value.first ;
                    row[2] = (int) kv.Value.second ;
                    xxx.Rows.Add( row ) ;
                }
                
                // Per-report axis two pairs go to bulk_temp_yyy, and the axis three loop below
                // fills bulk_temp_zzz the same way.
                foreach( var kv in _rep_id_to_axis_two_ids.GetEnumerator() )
                {
                    DataRow row = yyy.NewRow() ;
                    row[0] = guid ;
                    row[1] = (int) kv.Value.first ;
                    row[2] = (int) kv.Value.second ;
                    yyy.Rows.Add( row ) ;
                }

                foreach( var kv in _rep_id_to_axis_three_ids.GetEnumerator() )
                {
                    DataRow row = zzz.NewRow() ;
                    row[0] = guid ;
                    row[1] = (int) kv.Value.first ;
                    row[2] = (int) kv.Value.second ;
                    zzz.Rows.Add( row ) ;
                }

                // One bulk copy object serves all three tables; only the destination changes
                // between writes, and the timeout comes from configuration.
                bcp.DestinationTableName = "[dbo].[bulk_temp_xxx]" ;
                bcp.BulkCopyTimeout      = _cbol_tran.DBL_Transaction.DBConfiguration.BulkCopyTimeout ;
                bcp.WriteToServer( xxx ) ;

                bcp.DestinationTableName = "[dbo].[bulk_temp_yyy]" ;
                bcp.BulkCopyTimeout      = _cbol_tran.DBL_Transaction.DBConfiguration.BulkCopyTimeout ;
                bcp.WriteToServer( yyy ) ;

                bcp.DestinationTableName = "[dbo].[bulk_temp_zzz]" ;
                bcp.BulkCopyTimeout      = _cbol_tran.DBL_Transaction.DBConfiguration.BulkCopyTimeout ;
                bcp.WriteToServer( zzz ) ;

                bcp.Close() ;
            }
            finally
            {
                dal_transaction.CommitTran();
            }
        }

        private void AddMappingColumns( System.Data.Common.DbCommand cmd )
        {
            System.Data.Common.DbParameter param = null ;

            param = cmd.CreateParameter();
            param.ParameterName = "@id";
            param.DbType        = System.Data.DbType.StringFixedLength;
            param.Direction     = System.Data.ParameterDirection.Input;
            param.SourceColumn  = "id" ;
            cmd.Parameters.Add( param );

            param = cmd.CreateParameter();
            param.ParameterName = "@a";
            param.DbType        = System.Data.DbType.Int32;
            param.Direction     = System.Data.ParameterDirection.Input;
            param.SourceColumn  = "a" ;
            cmd.Parameters.Add( param );

            param = cmd.CreateParameter();
            param.ParameterName = "@b";
            param.DbType        = System.Data.DbType.Int32;
            param.Direction     = System.Data.ParameterDirection.Input;
            param.SourceColumn  = "b" ;
            cmd.Parameters.Add( param );
        }

        public string ConstructUnlockScript( IEnumerable<Use> new_uses )
        {
            // The process of obfuscating the eta values is quite involved.
            // Axis one ids can be reassigned if the unlock script is used.
            // This means that locating cells to which the product contributes
            // becomes challenging.  Suppose that a product provides a software
            // install axis one item.  Some eta values will be filled due to
            // cell combinations with defective axis two values.  Unlocking
            // such a product will result in incorrect reassignment.  To fix
            // this the process is done in three stages:
            //   (1) Mappings cell eta to corrected axis one value.  (cell storage)
            //   (2) Mappings theta to corrected axis two value. (leaves)
            //   (3) Mapping iota to corrected axis three value. (rules)
            //
            // So three tables #a, #b and #c are created; each has a and b
            // fields and #a also has a c field.

            // result.
            SortedDictionary<int, int> bad_rules = new SortedDictionary<int, int>() ;
            // The script is plain text built from int values; #a always exists, while #b and #c
            // exist only once some report enters bad_rules, which is why their SQL block below is
            // conditional.
            StringBuilder builder = new StringBuilder() ;

            // First create a table on the server's side to store the mappings.
            // this table contains a, b and a bit.
            builder.AppendLine( "CREATE TABLE #a ( a int, b int, c bit );" ) ;

            // For each use determine the report.
            // and look-up the axis mapping.
            foreach( var use in new_uses )
            {
                // Determine the appropriate to use.
                int app_tid        = _app_sid_x_app_tid[ use.AppSID ];
                string report_name = this._app_tid_x_app_identifier[app_tid] ;

                // Remember all reports are mapped to the same product, but the axis one
                // and two values may differ over these reports.
                // So for this software product find the corresponding axis mappings:
                //   Report_x_AxisIdentifier_x_AxisOneIdentifier    ->   AxisOneId
                //   Report_x_AxisIdentifier_x_AxisTwoIdentifier    ->   AxisTwoId
                //   Report_x_AxisIdentifier_x_AxisThreeIdentifier  ->   AxisThreeId
                foreach( string report_id in _product_x_reports[ use.ProductIdentifier ] )
                {
                    // Reports of the product without a recorded report_id are skipped.
                    int rep_id = int.MaxValue ;
                    if( _report_x_report_id.TryGetValue( report_id , out rep_id ) )
                    {
                        StringBuilder sb = new StringBuilder() ;
                        sb.Append( rep_id ) ;
                        // Rebuilds the key as report_id text plus the application's identifier,
                        // the same form as the axis one keys; applications whose identifier has 15
                        // or fewer characters never match and add nothing.
                        sb.Append( _app_tid_x_app_identifier[_app_sid_x_app_tid[use.AppSID]] );
                        string rep_app = sb.ToString() ;

                        if( _rep_app_to_axis_one_ids.ContainsKey( rep_app ) )
                        {
                            // Example: pair (42, d) writes "INSERT INTO #a VALUES(42,d,1);", and
                            // the script later sets axis_one_id to 42 and eta to NULL on every
                            // rep_cell whose eta is d.
                            var pair_one = _rep_app_to_axis_one_ids[ rep_app ] ;

                            // create the script snippet
                            //
                            // #a takes any cell data from the index and sets it to the obfuscated assessment value 
                            // bit is set to 1 for later identification of cell involved in assessment.
                            builder.AppendFormat( "INSERT INTO #a VALUES({0},{1},1);" , pair_one.first , pair_one.second ) ;
                            builder.AppendLine();

                            // Since we assume that identifier defining applications are organised rationally,
                            // there will only be one application defined axis one value in the set of installs.
                            // So to optimise we will only handle a single set of mappings.
                            if( !bad_rules.ContainsKey( rep_id ) )
                            {
                                // #b and #c are created only for the first report; every later
                                // report appends rows to the same two tables.
                                if( bad_rules.Count == 0 )
                                {
                                    // Locate the correct theta values for cells with unassigned axis two values.
                                    builder.AppendLine( "CREATE TABLE #b ( a int, b int );" ) ;
                                    // Locate the correct iota values for cells with unassigned axis three values.
                                    builder.AppendLine( "CREATE TABLE #c ( a int, b int );" ) ;
                                }

                                // build mapping table for correcting theta values in cells that don't have app and grp
                                var rep_x_grp = _rep_id_to_axis_two_ids[ rep_id ] ;
                                // Every axis two pair of the report is inserted, not only the ones
                                // linked to this use.
                                foreach( Pair< int , int > mapping in rep_x_grp )
                                {
                                    builder.AppendFormat( "INSERT INTO #b(a,b) VALUES ({0},{1});" , mapping.first , mapping.second ) ;
                                    builder.AppendLine();
                                }

                                // build mapping table for correcting iota values in cells that don't have app and grp
                                var rep_x_rule = _rep_id_to_axis_three_ids[ rep_id ] ;
                                foreach( Pair< int , int > mapping in rep_x_rule )
                                {
                                    builder.AppendFormat( "INSERT INTO #c(a,b) VALUES ({0},{1});" , mapping.first , mapping.second ) ;
                                    builder.AppendLine();
                                }

                                // Marks the report so a second use reaching it does not insert its
                                // #b and #c rows again.
                                bad_rules.Add( rep_id , 1 ) ;
                            }
                        }
                    }
                }
            }

            //
            // the script will need to modify the rep cell and associated tables.
            builder.AppendLine(
@"
CREATE INDEX aix ON #a( b );

CREATE INDEX dix ON [dbo].[rep_cell]( [eta] );

UPDATE      c
SET         [axis_one_id]   = a.[a],
            [eta]           = NULL
FROM        [dbo].[rep_cell] AS c
INNER JOIN  #a AS a                 ON  c.[eta]     = a.[b]
WHERE c.[eta]  IS NOT NULL;
") ;

           // Only cells whose axis_one_id matches an #a row with c = 1 are touched. Because of the
           // LEFT JOIN, a theta or iota with no matching #b or #c row sets that axis id to NULL
           // while still clearing theta or iota.
           if( bad_rules.Count > 0 )
           {
                builder.AppendLine(
@"
CREATE INDEX bix ON #b([b]);
CREATE INDEX cix ON #c([b]);

CREATE INDEX eix ON [dbo].[rep_cell]([theta]);
CREATE INDEX fix ON [dbo].[rep_cell]([iota]);

UPDATE      c
SET         [axis_two_id]   = b.[a],
            [theta]         = NULL
FROM        [dbo].[rep_cell] AS c
INNER JOIN  #a AS a                 ON  c.[axis_one_id] = a.[a]
                                    AND a.[c]           = 1
LEFT JOIN   #b AS b                 ON  c.[theta]       = b.[b]
WHERE c.[theta]  IS NOT NULL;

UPDATE      c
SET         [axis_three_id] = d.[a],
            [iota]          = NULL
FROM        [dbo].[rep_cell] AS c
INNER JOIN  #a AS a                 ON  c.[axis_one_id] = a.[a]
                                    AND a.[c]           = 1
LEFT JOIN   #c AS d                 ON  c.[iota]        = d.[b]
WHERE c.[iota]  IS NOT NULL;

DROP INDEX [dbo].[rep_cell].[eix];
DROP INDEX [dbo].[rep_cell].[fix];

DROP TABLE #b;
DROP TABLE #c;
") ;
           }

           // Always appended: drops the eta index on rep_cell and the #a table created at the
           // start.
           builder.AppendLine(
@"
DROP INDEX [dbo].[rep_cell].[dix];

DROP TABLE #a;
") ;
           return builder.ToString() ;
        }

        //
        // Create the local tables on the server for bulk upload purposes.
        public void CreateAxisMappings()
        {
            // Runs against this object's own transaction created in the constructor.
            CreateAxisMappings( _cbol_tran.DBL_Transaction ) ;
        }

        /// <summary>
        /// Lets a caller holding only a business-layer Transaction make sure the tables exist
        /// without constructing AxisMappings.
        /// </summary>
        public static void CreateAxisMappings( Transaction tran )
        {
            CreateAxisMappings( tran.DBL_Transaction ) ;
        }

       /// <summary>
       /// Each table is created only when OBJECT_ID finds none, so repeated calls keep existing
       /// rows; the (id, b) primary key allows one row per derived value per guid in each table.
       /// </summary>
       private static void CreateAxisMappings( BriveTor.ASM.DataLayer.BaseLayer.Transaction dal_tran )
       {
            try
            {
                dal_tran.BeginTran( false ) ;

                dal_tran.Cmd.CommandText =
@"
IF ( OBJECT_ID( '[dbo].[bulk_temp_xxx]' ) IS NULL )
BEGIN
    CREATE TABLE [dbo].[bulk_temp_xxx]( [id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY( [id], [b] ) ) ;
END ;

IF ( OBJECT_ID( '[dbo].[bulk_temp_yyy]' ) IS NULL )
BEGIN
    CREATE TABLE [dbo].[bulk_temp_yyy]( [id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY( [id], [b] ) );
END ;

IF ( OBJECT_ID( '[dbo].[bulk_temp_zzz]' ) IS NULL )
BEGIN
    CREATE TABLE [dbo].[bulk_temp_zzz]( [id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY( [id], [b] ) );
END ;" ;

                dal_tran.Cmd.CommandType = System.Data.CommandType.Text;
                dal_tran.Cmd.ExecuteNonQuery();
            }
            finally
            {
                dal_tran.CommitTran();
            }
       }

       /// <summary>
       /// Deletes only rows whose id equals guid, and only in bulk_temp tables that exist and are
       /// non-empty; a null guid is sent as an empty string.
       /// </summary>
       public void DeleteAxisMappings( string guid )
       {
            // Just in case of user abort in SSMS process.
            var dal_transaction = _cbol_tran.DBL_Transaction ;
            try
            {
                dal_transaction.BeginTran( false ) ;

                string script= @"
                IF ( OBJECT_ID( '[dbo].[bulk_temp_xxx]' ) IS NOT NULL )
                BEGIN
                    IF ((SELECT COUNT(*) FROM [dbo].[bulk_temp_xxx]) > 0)
		            BEGIN
			            DELETE FROM [dbo].[bulk_temp_xxx] WHERE id = @id
		            END
                END 


                IF ( OBJECT_ID( '[dbo].[bulk_temp_yyy]' ) IS NOT NULL )
                BEGIN
                    IF ((SELECT COUNT(*) FROM [dbo].[bulk_temp_yyy]) > 0)
		            BEGIN
			            DELETE FROM [dbo].[bulk_temp_yyy] WHERE id = @id
		            END
                END


                IF ( OBJECT_ID( '[dbo].[bulk_temp_zzz]' ) IS NOT NULL )
                BEGIN
                    IF ((SELECT COUNT(*) FROM [dbo].[bulk_temp_zzz]) > 0)
		            BEGIN
			            DELETE FROM [dbo].[bulk_temp_zzz] WHERE id = @id
		            END
                END";
                var id_param = dal_transaction.Cmd.CreateParameter() ;
                id_param.ParameterName = "@id" ;
                id_param.DbType        = System.Data.DbType.String ;
                id_param.Value         = (object)( guid ?? "" ) ;
                // Parameters are cleared before so earlier parameters on the shared command cannot
                // reach this script, and after so @id does not stay on it for the next command.
                dal_transaction.Cmd.Parameters.Clear() ;
                dal_transaction.Cmd.Parameters.Add( id_param ) ;
                dal_transaction.Cmd.CommandText = script ;
                dal_transaction.Cmd.CommandType = System.Data.CommandType.Text;
                dal_transaction.Cmd.ExecuteNonQuery() ;
                dal_transaction.Cmd.Parameters.Clear() ;
            }
            finally
            {
                dal_transaction.CommitTran();
            }
        }
    }
}
