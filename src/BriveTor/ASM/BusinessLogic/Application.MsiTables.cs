/*
 * Stores data read from an MSI package in database tables and derives install data for each
 * environment from it. Summary-information rows become msi_summaryinformation records one at a
 * time. Other MSI tables get an application id on every row, and Directory, File, Registry and
 * Component rows also get resolved paths, version numbers or key-path types, before the table is
 * bulk copied into its matching msi_ table on the caller's connection and transaction.
 * EvaluateComponentConditions reads the stored components back and tests each condition against
 * every chosen environment. It then writes the matching components, files and registry entries,
 * plus an evaluated timestamp, per environment. Relationship cleanup deletes the application's
 * top-level relationships first, then removes actors left orphaned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.StoredProcedure;
using System.Data;
using BriveTor.ASM.BusinessLogic.MSI;
using System.Data.SqlClient;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Tuples.Generic;
using System.IO;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Text.RegularExpressions;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    public partial class Application : Entity<asm_application>
    {
        /// <summary>
        /// Turns each row of the summary table into one msi_summaryinformation record created in
        /// tr. Columns are named by property number, and a column whose name has no case, such as
        /// "10" or "17", is skipped and leaves nothing set.
        /// </summary>
        private static void StoreSummaryInformationStream(Transaction tr, asm_application app, DataTable table)
        {   // store the DataTable in SummaryInformationStream into database table msi_summaryinformation
            foreach (DataRow row in table.Rows)
            {
                // A fresh record per row carries only the application id until the columns fill
                // it, so a property missing from the table stays at the record's default.
                msi_summaryinformation info = new msi_summaryinformation { application_id = app.application_id };

                foreach (DataColumn column in table.Columns)
                {
                    string column_name = column.ColumnName;
                    switch (column_name)
                    {
                        // Each cast expects the cell to hold exactly that type. A DBNull or
                        // differently typed cell throws InvalidCastException and ends the loop,
                        // and records from earlier rows have already been created in tr.
                        case "1": info.codepage = (int)row[column]; break;
                        case "2": info.title = (string)row[column]; break;
                        case "3": info.subject = (string)row[column]; break;
                        case "4": info.author = (string)row[column]; break;
                        case "5": info.keywords = (string)row[column]; break;
                        case "6": info.comments = (string)row[column]; break;
                        case "7": info.template = (string)row[column]; break;
                        case "8": info.lastauthor = (string)row[column]; break;
                        case "9": info.revnumber = (string)row[column]; break;
                        case "11":
                            info.lastprinted = (DateTime)row[column];
                            // SQL Server's datetime type cannot hold dates before 1753-01-01, so
                            // earlier values such as DateTime.MinValue are raised to that floor
                            // instead of failing the insert. The next two dates get the same
                            // clamp.
                            if (info.lastprinted < new DateTime(1753, 1, 1))
                            {
                                info.lastprinted = new DateTime(1753, 1, 1);
                            }
                            break;
                        case "12":
                            info.create_dtm = (DateTime)row[column];
                            if (info.create_dtm < new DateTime(1753, 1, 1))
                            {
                                info.create_dtm = new DateTime(1753, 1, 1);
                            }
                            break;
                        case "13":
                            info.lastsave_dtm = (DateTime)row[column];
                            if (info.lastsave_dtm < new DateTime(1753, 1, 1))
                            {
                                info.lastsave_dtm = new DateTime(1753, 1, 1);
                            }
                            break;
                        case "14": info.pagecount = (int)row[column]; break;
                        case "15": info.wordcount = (int)row[column]; break;
                        case "16": info.charcount = (int)row[column]; break;
                        case "18": info.appname = (string)row[column]; break;
                        case "19": info.security = (int)row[column]; break;
                    }
                }
                // Create runs once per row, after all columns are read, so a table with two rows
                // yields two records for the same application.
                info.Create(tr);
            }
        }

    /// <summary>
    /// Updates all component's evaluated condition against all environments
    /// </summary>
    /// <remarks>All entities that are linked to the component must be marked as unevaluated if the component's evaluated condition changes</remarks>
    /// <param name="task"></param>
    /// <param name="transaction">The transaction</param>
    /// <param name="application_id">The application id being impact assessed</param>
    /// <param name="envs">The environment IDs to assess, NULL to assess all environments</param>
    internal static void EvaluateComponentConditions( ProcessingTask task, Transaction transaction, TransientApplicationId application_id, int app_number, int app_total, List<int> envs )
    {   // Update the impact analysis
        // Work runs per environment: every component of the application is tested and the matching
        // ids go into one SQL batch, so the cost grows with environments times components.
        task.UpdateProgress( task.DELEntity.major_text, "Retrieving applicable environments" );
        // A null list means every non-abstract environment: the lookup uses a match object with
        // is_abstract false, and the keys of the results become the list.
        if( envs == null )
        {
            env_environment match = new env_environment() { is_abstract = false };
            var envArray = match.Lookup( transaction.DBL_Transaction );
            envs = new List<int>( envArray.Length );
            foreach( var env in envArray ) envs.Add( env.key_id );
        }

        // Components are fetched once and reused for every environment; only their condition and
        // component_id are read here.
        msi_component match_component = new msi_component { application_id = (int)application_id };
        var components = match_component.Lookup( transaction );
        StringBuilder sb = new StringBuilder();
        // The progress text holds only the application counter, e.g. "Evaluating: Application 2 /
        // 5 Environment ", and the same text is reported for every environment.
        sb.AppendFormat( "Evaluating: Application {0} / {1} Environment ", app_number, app_total );
        task.UpdateProgress( task.DELEntity.major_text, sb.ToString() );
        // count runs across all environments and components, so cancellation and progress are
        // checked on every 100th condition test overall, e.g. at tests 100, 200 and 300, even when
        // these span two environments.
        int count = 0;
        foreach( var env_id in envs )
        {
            StringBuilder components_csv = new StringBuilder();
            // The Environment is built inside the transaction once per environment id and then
            // tests every component condition for that environment.
            Environment env = new Environment( transaction, env_id );
            foreach( var component in components )
            {   // Update the evaluation result
                if( ( ++count % 100 ) == 0 )
                {   // Check the cancel state once in a while
                    task.CancelIfRequested();
                    task.UpdateProgress( task.DELEntity.major_text, sb.ToString() );
                }
                // A null or empty condition always qualifies; otherwise the environment decides.
                // Matching ids build a comma-separated list such as "12, 15, 40".
                if( string.IsNullOrEmpty( component.condition ) || env.matches_condition( component.condition ) )
                {
                    if( components_csv.Length != 0 ) components_csv.Append( ", " );
                    components_csv.Append( component.component_id.ToString() );
                }
            }
            task.UpdateProgress( task.DELEntity.major_text, sb.ToString() );

            // Placeholders: {0} is the environment id, {1} the comma list of matching component
            // ids, {2} the application id. The temp table is cleared if it already exists in the
            // session and created otherwise, so later batches on the same connection reuse it.
            // Files and registry rows are joined to their component by application id,
            // component_hash and case-sensitive component name.
            string sql_inserst = @"
                    IF object_id('tempdb..#component_id_list') IS NOT NULL
                    BEGIN
                       DELETE FROM #component_id_list
                    END
                    ELSE
                        CREATE TABLE #component_id_list (id INT)  
                    INSERT INTO #component_id_list
                    SELECT id FROM dbo.fn_id_list_to_table('{1}' )	

                    INSERT INTO [dbo].[env_environment_install_component] ( [environment_id], [app_tid], [component_id] )
                        SELECT DISTINCT {0}, {2}, mc.[component_id]
                        FROM            [dbo].[msi_component] mc INNER JOIN #component_id_list c ON mc.[component_id] = c.id
                        
                    INSERT INTO [dbo].[env_environment_install_file] ( [environment_id], [app_tid], [file_id] )
                        SELECT      {0}, {2}, mf.[file_id]
                        FROM        [dbo].[msi_component] mc
                        INNER JOIN  #component_id_list c  ON mc.[component_id] = c.id
                        INNER JOIN  [dbo].[msi_file] mf   ON  mf.[application_id] = {2}
                                                               AND mf.[application_id] = mc.[application_id]
                                                                AND mf.[component_hash] = mc.[component_hash]
                                                                AND mf.[component_]     = mc.[component] COLLATE Latin1_General_CS_AS
                    	
                    INSERT INTO [dbo].[env_environment_install_registry] ( [environment_id], [app_tid], [registry_id] )
                        SELECT      {0}, {2}, mr.[registry_id]
                        FROM        [dbo].[msi_component] mc
                        INNER JOIN  #component_id_list c  ON mc.[component_id] = c.id
                        INNER JOIN  [dbo].[msi_registry] mr   ON  mr.[application_id] = {2}
                                                                AND mr.[application_id] = mc.[application_id]
                                                                AND mr.[component_hash] = mc.[component_hash]
                                                                AND mr.[component_]     = mc.[component] COLLATE Latin1_General_CS_AS

                    UPDATE  [dbo].[asm_application_environment] 
                    SET     [evaluated]         = GetUTCDate()
                    WHERE   [application_id]    = {2}
                    AND     [environment_id]    = {0}

                    IF ( @@ROWCOUNT = 0 )
                    BEGIN
                        INSERT INTO [dbo].[asm_application_environment]( [application_id], [environment_id], [evaluated] ) VALUES( {2}, {0}, GetUTCDate() )
                    END
                    ";
            // At the end of the batch, the UPDATE stamps the evaluation time. When @@ROWCOUNT
            // shows that no asm_application_environment row was updated, the INSERT creates one,
            // so a pair without a row gets one.
            sql_inserst = String.Format( sql_inserst, env_id, components_csv.ToString(), application_id );

            // The batch runs only when at least one component matched. An environment with no
            // matching components gets no install rows, and its evaluated timestamp is neither set
            // nor refreshed.
            if( components_csv.Length > 0 ) ExecuteSQLCommand( transaction, sql_inserst );
        }
    }

        /// <summary>
        /// Delete all relationships linked to an application
        /// </summary>
        private static void reset_relationships( Transaction tr, ApplicationId app_id )
        {
            // Only TRANSIENT_ONLY deletion is requested; delete_relationships passes that type on
            // to each Relationship.Delete call.
            delete_relationships( tr, app_id, Relationships.Relationship.RelationshipDeletionEnum.TRANSIENT_ONLY );
        }

        internal static void delete_relationships( Transaction tr, ApplicationId app_id, Relationships.Relationship.RelationshipDeletionEnum type )
        {   //Remove all relationships involving the application, removing any generated actors afterwards as well
            // The application id comes from GetSticky(tr), cast to int, and every actor tied to
            // that application is a starting point.
            rel_actor match1 = new rel_actor { application_id = (int)app_id.GetSticky(tr) };
            var matched_rel_actor = match1.Lookup( tr );

            foreach( var actor in matched_rel_actor )
            {
                // Only top-level relationships (parent_id null) are looked up: first those with
                // the actor on the left side, then those with it on the right.
                rel_relates_to match2 = new rel_relates_to { left_actor_id = actor.long_key_id, parent_id = null };
                var rel1_array = match2.Lookup( tr );
                // Each found relationship is wrapped and deleted with the requested deletion type
                // before the right-side lookup runs.
                foreach( var rel in rel1_array ) new Relationship( tr, rel ).Delete( type );

                match2 = new rel_relates_to { right_actor_id = actor.long_key_id, parent_id = null };
                var rel2_array = match2.Lookup( tr );
                foreach( var rel in rel2_array ) new Relationship( tr, rel ).Delete( type );
            }

            // Actors are looked up again after the deletions, so DeleteIfOrphaned judges each
            // actor against what the deletions left behind.
            rel_actor match_ra = new rel_actor { application_id = (int)app_id.GetSticky(tr) };
            {
                var rel_actors = match_ra.Lookup( tr );
                foreach( var ra in rel_actors ) new Relationships.Actor( tr, ra ).DeleteIfOrphaned();
            }
        }

        /// <summary>
        /// Stores data in a specific DataTable (MSI)
        /// </summary>
        /// <param name="app">The target application</param>
        /// <param name="sh"></param>
        /// <param name="table">The table to store</param>
        /// <param name="dir_table">Directory table for target path lookup in the current table</param>
        private static void StoreTable( ProcessingTask task, asm_application app, ServiceHelper sh, DataTable table, DirectoryTableLookup dir_table, 
                                       Dictionary<string, Pair<string,string>> cmp_target_paths, 
                                       Dictionary<string, Pair<string,string>> reg_target_paths,
                                       Dictionary<string, Pair<string,string>> file_target_paths,
                                       Dictionary<string, string> resolved_properties
                                       )
        {   // Store the DataTable into the corresponding database table
            // All storage goes through the bulk copy path, and the arguments are passed on
            // unchanged.
            BulkCopyStoreTable( task, app, sh, table, dir_table, cmp_target_paths, reg_target_paths, file_target_paths, resolved_properties );
        }

        /// <summary>
        /// Store a data table by bulkcopy
        /// </summary>
        private static void BulkCopyStoreTable( ProcessingTask task, asm_application app, ServiceHelper sh, DataTable table, DirectoryTableLookup dir_table, 
                                                                Dictionary<string, Pair<string,string>> cmp_target_paths, Dictionary<string, Pair<string,string>> reg_target_paths,
                                                                Dictionary<string, Pair<string,string>> file_target_paths,Dictionary<string, string> resolved_properties)
        {   // store the DataTable in datatable table into the corresponding sql table
            // The destination is msi_ plus the lower-case MSI table name, e.g. "Directory" goes to
            // msi_directory.
            task.UpdateProgress( "Storing tables", "Table: " + table.TableName );
            string destination_table_name = "msi_" + table.TableName.ToLowerInvariant();

            //Create Bulkcopy object
            Logger.Debug( "Creating BulkCopyObject" );
            // The bulk copy uses the open connection and transaction of sh, so the rows commit or
            // roll back with the rest of the work. KeepNulls writes DBNull cells as NULL instead
            // of the column defaults.
            SqlBulkCopy bulk_copy = new SqlBulkCopy( (SqlConnection)sh.Transaction.DBL_Transaction.Cnx, SqlBulkCopyOptions.KeepNulls, (SqlTransaction)sh.Transaction.DBL_Transaction.SqlTransaction );

            //Create columns for tables as needed
            Logger.Debug( "Created BulkCopyObject - Processing all rows" );
            int count = 0;
            // msitran is true only when the table has no application_id column yet. It marks the
            // first row pass, where columns are renamed and added, and is cleared at the end of
            // each row, so later rows only look up ordinals. A table with no rows is copied with
            // its columns unchanged.
            bool msitran = !table.Columns.Contains( "application_id" );
            foreach( DataRow table_row in table.Rows )
            {
                // Cancellation is checked on every 200th row, e.g. rows 200 and 400; a cancel
                // between checks is seen at the next multiple.
                if( ( ++count % 200 ) == 0 )
                {   // Check once in a while if task has been cancelled
                    task.CancelIfRequested();
                }

                //Column names should be lowercase (SQL convention)
                foreach( DataColumn column in table.Columns )
                {
                    if( msitran )
                    {
                        // Renaming takes effect on the first row pass because column names belong
                        // to the table, not the row. The lower-case names must match the
                        // destination, since the mappings reuse them.
                        column.ColumnName = column.ColumnName.ToLowerInvariant();
                    }

                    // Every byte-array cell is set to DBNull in each row, so binary content is
                    // never copied and, with KeepNulls, lands as NULL.
                    if( column.DataType.FullName == "System.Byte[]" )
                    {   // drop binary data of datatype image. otherwise we see data corruption for very large binary columns
                        table_row[column.Ordinal] = DBNull.Value;
                    }
                }

                // On the first pass the column is added, which gives every row a DBNull cell. Each
                // row then gets the application id when it is visited.
                DataColumn app_id_column = msitran ? table.Columns.Add( "application_id", typeof( int ) ) : table.Columns["application_id"];
                table_row[app_id_column.Ordinal] = app.application_id;

                //Set the target path for the component from the id (location) depending on which table
                if( table.TableName == "Directory" )
                {
                    int target_path_ordinal, source_path_ordinal;

                    if( msitran )
                    {
                        DataColumn target_path_column, source_path_column;

                        target_path_column = new DataColumn( "target_path", typeof( string ) );
                        table.Columns.Add( target_path_column );

                        source_path_column = new DataColumn( "source_path", typeof( string ) );
                        table.Columns.Add( source_path_column );

                        target_path_ordinal = target_path_column.Ordinal;
                        source_path_ordinal = source_path_column.Ordinal;
                    }
                    else
                    {
                        target_path_ordinal = table.Columns["target_path"].Ordinal;
                        source_path_ordinal = table.Columns["source_path"].Ordinal;
                    }
                    
                    int directory_ordinal = table.Columns["directory"].Ordinal;
                    // Both paths come from dir_table, keyed by the row's directory value, which is
                    // cast to string and so must not be DBNull.
                    table_row[target_path_ordinal] = dir_table.GetTargetPath((string)table_row[directory_ordinal]);
                    table_row[source_path_ordinal] = dir_table.GetSourcePath((string)table_row[directory_ordinal]);
                }
                else if( table.TableName == "File" )
                {
                    int target_path_ordinal, long_filename_ordinal, version_ordinal;

                    if( msitran )
                    {
                        DataColumn target_path_column, source_path_column;

                        target_path_column = new DataColumn( "target_path", typeof( string ) );
                        table.Columns.Add( target_path_column );
                        target_path_ordinal = target_path_column.Ordinal;

                        source_path_column = new DataColumn( "long_filename", typeof( string ) );
                        table.Columns.Add( source_path_column );
                        long_filename_ordinal = source_path_column.Ordinal;

                        source_path_column = new DataColumn( "version_number", typeof( long ) ) { AllowDBNull = true };
                        table.Columns.Add( source_path_column );
                        version_ordinal = source_path_column.Ordinal;
                    }
                    else
                    {
                        target_path_ordinal = table.Columns["target_path"].Ordinal;
                        long_filename_ordinal = table.Columns["long_filename"].Ordinal;
                        version_ordinal = table.Columns["version_number"].Ordinal;
                    }

                    int file_ordinal = table.Columns["file"].Ordinal;
                    Pair<string,string> info;
                    // file_target_paths maps a file key to (target path, long file name). A file
                    // with no entry keeps DBNull in both columns.
                    if( file_target_paths.TryGetValue((string)table_row[file_ordinal], out info) )
                    {
                        table_row[target_path_ordinal] = info.first;
                        table_row[long_filename_ordinal] = info.second;
                    }

                    // -- Compute the "version_number" column
                    string val = table_row[table.Columns["version"].Ordinal] as string;
                    if( val != null )
                    {
                        Regex rx = new Regex( @"(\d{1,5})(?:\.(\d{1,5})){1,3}" );

                        try
                        {
                            Match m = rx.Match( val );
                            if( m.Success )
                            {
                                long version = 0;

                                List<string> version_toks = new List<string>();
                                version_toks.Add( m.Groups[1].Value );
                                // Group 2 keeps one capture per repeated ".n" part, so all later
                                // parts are collected in order after the first.
                                foreach( Capture c in m.Groups[2].Captures )
                                {
                                    version_toks.Add( c.Value );
                                }

                                // completed is the shift in 16-bit units, counting down from 3, so
                                // the first part lands in the top 16 bits and a fourth part in the
                                // lowest.
                                int completed = 3;
                                foreach( string vt in version_toks )
                                {
                                    long vti = long.Parse( vt );
                                    // A part above 65535, such as 70000, would spill into the
                                    // neighbouring field. The exception abandons the whole value,
                                    // and the catch leaves version_number unset for that row.
                                    if( vti >= 0 && vti <= 65535 )
                                    {
                                        version += vti << ( ( sizeof( ushort ) * 8 ) * completed );
                                    }
                                    else
                                    {
                                        // Throw an exception which will then be swallowed without setting the version
                                        throw new Exception();
                                    }

                                    completed--;
                                }

                                table_row[version_ordinal] = version;
                            }
                        }
                        catch( Exception ) { }//Grab what you can, ignore the rest
                    }
                }
                else if( table.TableName == "Registry" )
                {
                    int expanded_target_path_ordinal, value_resolved_ordinal;

                    if( msitran )
                    {
                        DataColumn expanded_target_path_column, value_resolved;

                        expanded_target_path_column = new DataColumn( "expanded_target_path", typeof( string ) );
                        table.Columns.Add( expanded_target_path_column );

                        value_resolved = new DataColumn( "value_resolved", typeof( string ) );
                        table.Columns.Add( value_resolved );

                        expanded_target_path_ordinal = expanded_target_path_column.Ordinal;
                        value_resolved_ordinal = value_resolved.Ordinal;
                    }
                    else
                    {
                        expanded_target_path_ordinal = table.Columns["expanded_target_path"].Ordinal;
                        value_resolved_ordinal = table.Columns["value_resolved"].Ordinal;
                    }

                    int registry_ordinal = table.Columns["registry"].Ordinal;
                    Pair<string,string> registry_entry;
                    // reg_target_paths maps a registry key to (key path, value). Both are passed
                    // through resolve_properties with the resolved property table before being
                    // stored, and rows without an entry keep DBNull.
                    if( reg_target_paths.TryGetValue((string)table_row.ItemArray[registry_ordinal], out registry_entry) )
                    {
                        table_row[expanded_target_path_ordinal] = resolve_properties(registry_entry.first,resolved_properties);
                        table_row[value_resolved_ordinal] = resolve_properties(registry_entry.second, resolved_properties);
                    }
                }
                else if( table.TableName == "Component" )
                {
                    int target_path_ordinal, key_path_ordinal, key_path_type_ordinal;

                    if( msitran )
                    {
                        DataColumn target_path_column;

                        target_path_column = new DataColumn( "target_path", typeof( string ) );
                        table.Columns.Add( target_path_column );
                        target_path_ordinal = target_path_column.Ordinal;

                        target_path_column = new DataColumn( "key_path", typeof( string ) );
                        table.Columns.Add( target_path_column );
                        key_path_ordinal = target_path_column.Ordinal;

                        target_path_column = new DataColumn( "key_path_type_id", typeof( string ) );
                        table.Columns.Add( target_path_column );
                        key_path_type_ordinal = target_path_column.Ordinal;

                    }
                    else
                    {
                        target_path_ordinal = table.Columns["target_path"].Ordinal;
                        key_path_ordinal = table.Columns["key_path"].Ordinal;
                        key_path_type_ordinal = table.Columns["key_path_type_id"].Ordinal;
                    }

                    int component_ordinal = table.Columns["component"].Ordinal;
                    int attributes_ordinal = table.Columns["attributes"].Ordinal;

                    Pair<string,string> component_entry;
                    // cmp_target_paths maps a component key to (target path, key path); only the
                    // key path goes through resolve_properties.
                    if( cmp_target_paths.TryGetValue((string)table_row[component_ordinal],out component_entry) )
                    {
                        table_row[target_path_ordinal] = component_entry.first;
                        table_row[key_path_ordinal] = resolve_properties(component_entry.second, resolved_properties);
                    }

                    // The attribute bits decide the key path type, checked in order: the registry
                    // bit wins over the ODBC bit, and a value with neither, e.g. 0, is typed as a
                    // file.
                    int bitmask = (int)( table_row[attributes_ordinal] ?? 0 );
                    if( ( bitmask & (int)MSIConstants.componentAttributes.ecRegistryKeyPath ) != 0 )
                        table_row[key_path_type_ordinal] = msi_key_path_type.Registry( sh.Transaction );
                    else if( ( bitmask & (int)MSIConstants.componentAttributes.ecODBCDataSource ) != 0 )
                        table_row[key_path_type_ordinal] = msi_key_path_type.ODBCDataSource( sh.Transaction );
                    else
                        table_row[key_path_type_ordinal] = msi_key_path_type.File( sh.Transaction );

                }

                // Cleared after the first row, so later rows find the added columns by name
                // instead of adding them again, which would throw for a duplicate column name.
                msitran = false;
            }

            Logger.Debug( "Completed processing rows - Configuring BulkCopyObject" );
            //Configure Mappings
            foreach( DataColumn column in table.Columns )
            {
                // Each column maps to a destination column of the same name, so every source
                // column, including the added ones, must exist in the destination table.
                bulk_copy.ColumnMappings.Add( column.ColumnName, column.ColumnName );
            }

            //Set the timeout
            try
            {
                // The timeout comes from the database configuration, and WriteToServer sends all
                // rows of the table in one operation within the transaction.
                bulk_copy.BulkCopyTimeout = sh.Transaction.DBL_Transaction.DBConfiguration.BulkCopyTimeout;
                bulk_copy.DestinationTableName = destination_table_name;
                Logger.Debug( "Starting bulk copy for table: " + table.TableName );
                bulk_copy.WriteToServer( table );
                Logger.Debug( "Completed bulk copy" );
            }
            catch( Exception ex )
            {
                // Check if the deadlock exception occurs, if occurs re-throw
                SqlException sql_e = ex as SqlException;
                if( sql_e != null )
                {
                    // Error 1205 marks a deadlock victim. It is rethrown as the SqlException
                    // itself, keeping the number visible to callers. Every other failure becomes
                    // an ASMException naming the table and the original message.
                    if( sql_e.Number == 1205 )
                    {
                        // A transaction (process ID %d) was deadlocked on %.*ls resources with another process and has been chosen as the
                        // deadlock victim. Rerun the transaction.
                        throw sql_e;
                    }
                }

                throw new ASMException( "Failed to bulk copy into table: " + table.TableName + " due to error: " + ex.Message );
            }
        }
    }
}
