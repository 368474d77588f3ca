/*
 * Loads a parsed OS snapshot into SQL Server inside the caller's transaction. It is meant to run
 * as a BackgroundWorker DoWork handler. Go finds or creates the snap_os row, and for a new OS also
 * inserts a default layerset and a snap_image row. It then creates four staging tables, bulk
 * copies the snapshot's DataTables into them stamped with the OS id, and calls ProcessTables to
 * move the data into the permanent tables. A finally block drops the staging tables. _os_id is set
 * in Go and read by ProcessTables, so Go must assign it before the bulk copy and processing steps
 * run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;

using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// One instance loads one snapshot: it keeps the caller's transaction and parser, and Go fills
    /// in the connection and resulting OS id.
    /// </summary>
    internal class OsSnapshotLoader
    {
        /// <summary>
        /// The transaction's connection, captured in Go so SqlBulkCopy runs on the same connection
        /// as the other commands.
        /// </summary>
        private SqlConnection _cnx;
        /// <summary>
        /// Either the caller-supplied id (update) or the identity of the newly inserted row; it
        /// stays 0 until Go assigns it.
        /// </summary>
        private int _os_id;
        private BriveTor.ASM.Common.BusinessLogic.Transaction _tr;
        private OSSnapshotParser _snap;

        public OsSnapshotLoader(BriveTor.ASM.Common.BusinessLogic.Transaction tr, OSSnapshotParser snap)
        {
            _tr = tr;
            _snap = snap;
        }

        /// <summary>
        /// Only meaningful after Go has reached the update or insert step; before that it returns
        /// 0.
        /// </summary>
        public int LoadedOsId { get { return _os_id; } }

        // the sql builders in Cath mode attempts to update a table that does not exist
        // we update an informational table to stop this from failing so we put in a "protection" layer
        // so that the builder doesn't fail.
        public static void CreateDeprecatedTables(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran)
        {
            // The script is read from an embedded resource by name and run on the given
            // transaction's shared command, overwriting whatever CommandText it held.
            tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.os_snapshot_deprecated.sql");
            tran.Cmd.ExecuteNonQuery();
        }

        public void Go( object sender, DoWorkEventArgs e )
        {
            // Argument must be an object[] with at least five entries; index 0 is not read here,
            // and each cast throws if the boxed type differs (index 2 must be an int even when not
            // updating).
            object[] parameters = (object[])e.Argument;
            bool bUpdateExisting = (bool)parameters[1];
            int iExisting_OS_ID = (int)parameters[2];
            string sProduct = (string)parameters[3];
            string sSnapDescription = (string)parameters[4];


            // Load the os_snapshot data into the database.
            _cnx = (SqlConnection)_tr.DBL_Transaction.Cnx;

            // When sender is not a BackgroundWorker, progress reporting and every cancellation
            // check are skipped.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null)
            {
                worker.ReportProgress(1);
                if (worker != null && worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }


            // I don't like having these strings hard-coded here ...
            StringBuilder sb = new StringBuilder();

            // If no row has this product name, the SELECT assigns nothing and @os_id keeps its
            // NULL output value.
            sb.Append("SELECT @os_id = [os_id] FROM [dbo].[snap_os] WHERE [product_name]=@product_name ");

            SqlCommand cmd = (SqlCommand)_tr.DBL_Transaction.CreateCommand();
            cmd.CommandText = sb.ToString();

            SqlParameter param_os_id = cmd.CreateParameter();
            param_os_id.ParameterName = "@os_id";
            param_os_id.SqlDbType = SqlDbType.Int;
            param_os_id.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(param_os_id);

            SqlParameter param_product_name = cmd.Parameters.Add( "@product_name", SqlDbType.NVarChar );
            
            // The product name is derived from the version numbers and product type; only when
            // that returns null is the name read from the snapshot used instead.
            param_product_name.Value = BriveTor.ASM.DataLayer.Common.OsSnapshotLoader.GetOSProductName((uint)_snap.MajorVer, (uint)_snap.MinorVer, (uint)_snap.BuildNum, _snap.CsdVersion, (uint)_snap.ProductType);

            if (param_product_name.Value == null)
                param_product_name.Value = _snap.ProductName;

            // The same command is reused for the later UPDATE or INSERT, so @os_id and
            // @product_name stay attached to it.
            cmd.ExecuteNonQuery();

            SqlParameter param_major_ver = cmd.Parameters.Add("@major_ver", SqlDbType.Int);
            SqlParameter param_minor_ver = cmd.Parameters.Add( "@minor_ver", SqlDbType.Int );
            SqlParameter param_build_num = cmd.Parameters.Add("@build_num", SqlDbType.Int);
            SqlParameter param_csd_version = cmd.Parameters.Add("@csd_version", SqlDbType.NVarChar);
            SqlParameter param_is_system = cmd.Parameters.Add("@is_system", SqlDbType.Bit);
            SqlParameter param_family_id = cmd.Parameters.Add("@family_id", SqlDbType.NVarChar);

            param_major_ver.Value   = _snap.MajorVer.Value;
            param_minor_ver.Value   = _snap.MinorVer.Value;
            param_build_num.Value   = _snap.BuildNum.Value;
            param_csd_version.Value = _snap.CsdVersion;
            param_is_system.Value   = _snap.IsSystem;
            // The family identifier is looked up from the cleaned form of whichever product name
            // was chosen above, so the computed and fallback names can map to different families.
            param_family_id.Value   = DataLayer.EntityLayer.snap_os_family.GetFamilyIdentifierFromProductName( (BriveTor.ASM.DataLayer.BaseLayer.Transaction)_tr, DataLayer.EntityLayer.snap_os_family.CleanProductName( (string)param_product_name.Value ) );


            // The update path uses the caller's id, not the one found by the lookup. The id is
            // formatted into the statement text, and product_name and created are left unchanged.
            // An id that matches no row updates nothing and raises no error.
            if( bUpdateExisting == true )
            {
                _os_id = iExisting_OS_ID;

                sb = new StringBuilder();
                sb.AppendFormat(@"
UPDATE [dbo].[snap_os]
SET     [major_version] = @major_ver,
        [minor_version] = @minor_ver,
        [build_number]  = @build_num,
        [csd_version]   = @csd_version,
        [modified]      = GETUTCDATE(),
        [is_system]     = @is_system,
        [family_identifier] = @family_id
WHERE   [os_id] = {0}", _os_id);
                cmd.CommandText = sb.ToString();

                cmd.ExecuteNonQuery();
            }
            else
            {
                sb = new StringBuilder();
                // Insert path: besides the snap_os row, it creates a layerset and an image tied to
                // the new OS id.
                sb.AppendFormat("INSERT INTO [dbo].[snap_os]( [product_name], [major_version], [minor_version], [build_number], [csd_version], [created], [modified], [is_system], [family_identifier] ) VALUES( @product_name, @major_ver, @minor_ver, @build_num, @csd_version, GETUTCDATE(), GETUTCDATE(), @is_system, @family_id )");
                // The SELECT is appended with no separator and runs in the same batch, returning
                // the new identity through the @os_id output parameter.
                sb.AppendFormat("SELECT @os_id = @@IDENTITY ");

                cmd.CommandText = sb.ToString();

                cmd.ExecuteNonQuery();

                // The output value is read after execution, and the int cast throws if it came
                // back as DBNull.
                _os_id = (int)cmd.Parameters["@os_id"].Value;

                // attempt to create the default layerset for this OS snapshot.
                SqlCommand cmdCreateDefault = (SqlCommand)_tr.DBL_Transaction.CreateCommand();
                SqlParameter paramCreateDefaultLayerSetId = cmdCreateDefault.CreateParameter();
                paramCreateDefaultLayerSetId.ParameterName = "@layerset_id";
                paramCreateDefaultLayerSetId.SqlDbType = SqlDbType.Int;
                paramCreateDefaultLayerSetId.Direction = ParameterDirection.Output;
                cmdCreateDefault.Parameters.Add(paramCreateDefaultLayerSetId);
                SqlParameter paramCreateDefaultName = cmdCreateDefault.Parameters.Add("@layersetname", SqlDbType.NVarChar);
                SqlParameter paramCreateDefaultDescription = cmdCreateDefault.Parameters.Add("@layersetdescription", SqlDbType.NVarChar);
                // With sProduct "Foo", the layerset is named "Default Layerset for Foo"; the
                // description is built the same way from sSnapDescription.
                paramCreateDefaultName.Value = "Default Layerset for " + sProduct;
                paramCreateDefaultDescription.Value = "Default Description for " + sSnapDescription;
                sb = new StringBuilder();
                sb.AppendFormat("INSERT INTO [dbo].[layer_layerset]( [name], [description]) VALUES( @layersetname, @layersetdescription )");
                sb.AppendFormat("SELECT @layerset_id = @@IDENTITY ");

                cmdCreateDefault.CommandText = sb.ToString();
                cmdCreateDefault.ExecuteNonQuery();
                // This id becomes the image row's layerset_id, so the layerset insert must run
                // first.
                int layerset_id = (int)cmdCreateDefault.Parameters["@layerset_id"].Value;


                // lets create a icon/container for us (force)... try to see if we can do this...
                SqlCommand cmdCont = (SqlCommand)_tr.DBL_Transaction.CreateCommand();
                SqlParameter paramContID = cmdCont.CreateParameter();
                paramContID.ParameterName = "@image_id";
                paramContID.SqlDbType = SqlDbType.Int;
                paramContID.Direction = ParameterDirection.Output;
                cmdCont.Parameters.Add(paramContID);
                SqlParameter paramRefOSID = cmdCont.Parameters.Add("@os_id", SqlDbType.Int);
                SqlParameter paramRefImageName = cmdCont.Parameters.Add("@imagename", SqlDbType.NVarChar);
                SqlParameter paramRefImageDesc = cmdCont.Parameters.Add("@imagedescription", SqlDbType.NVarChar);
                SqlParameter paramRefIdentifier = cmdCont.Parameters.Add("@identifier", SqlDbType.NVarChar);
                SqlParameter paramRefImageLayerset = cmdCont.Parameters.Add("@layersetid", SqlDbType.Int);

                paramRefOSID.Value = _os_id; // use the global scope here...
                paramRefImageName.Value = sProduct;
                paramRefImageDesc.Value = sSnapDescription;
                // Each load gets a fresh GUID string as the image identifier.
                paramRefIdentifier.Value = Guid.NewGuid().ToString();
                paramRefImageLayerset.Value = layerset_id;

                sb = new StringBuilder();
                sb.AppendFormat("INSERT INTO [dbo].[snap_image]( [os_id], [name], [description], [identifier], [layerset_id]) VALUES( @os_id, @imagename, @imagedescription, @identifier, @layersetid )");
                sb.AppendFormat("SELECT @image_id = @@IDENTITY ");

                cmdCont.CommandText = sb.ToString();
                cmdCont.ExecuteNonQuery();

                int IMAGE_ID = (int)cmdCont.Parameters["@image_id"].Value;

                // The new image id is passed on to set the default pre/post image for this
                // snapshot.
                Platform.SetDefaultPrePostImage( _tr, IMAGE_ID );
            }

            // Must run after _os_id is known and before the bulk copy; it drops leftovers from an
            // earlier run before creating the tables.
            this.CreateTables();

            // The list order is the bulk copy order. Index 3 is the generated fixed drives table,
            // and it is named through this list entry because that is the instance that gets
            // copied.
            List<DataTable> arrProcessing = new List<DataTable>( new DataTable[] {
                _snap.OSDirFile,
                _snap.OSRootKeyValue,
                _snap.OsProtectedRoot,
                _snap.GenerateFixedDrivesTable()
            } );

            // Each TableName doubles as the bulk copy destination. With no column mappings,
            // SqlBulkCopy maps columns by position, so each DataTable's column order must match
            // the matching CREATE TABLE.
            _snap.OSDirFile.TableName = "[dbo].[bulk_os_dir_file]";
            _snap.OSRootKeyValue.TableName = "[dbo].[bulk_os_root_key_value]";
            _snap.OsProtectedRoot.TableName = "[dbo].[bulk_os_protected_root]";
            arrProcessing[3].TableName = "[dbo].[bulk_os_fixed_drives]";

            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                // The copy is passed the same connection and SqlTransaction, so staged rows belong
                // to the caller's transaction; its timeout comes from configuration.
                SqlBulkCopy bulkcopy = new SqlBulkCopy(_cnx, SqlBulkCopyOptions.Default, _tr.DBL_Transaction.SqlTransaction);
                bulkcopy.BulkCopyTimeout = _tr.DBL_Transaction.DBConfiguration.BulkCopyTimeout;

                foreach (DataTable table in arrProcessing)
                {
                    // Every staged row is overwritten with the loaded OS id, which requires an
                    // os_id column in each table.
                    foreach (DataRow row in table.Rows)
                        row["os_id"] = _os_id;

                    bulkcopy.DestinationTableName = table.TableName;
                    bulkcopy.WriteToServer(table);

                    // A cancel between tables returns through the finally block, so the staging
                    // tables are still dropped; commit or rollback is left to the caller.
                    if (worker != null && worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Runs only after all four tables have been copied, since the processing SQL reads
                // from them.
                this.ProcessTables();
            }
            finally
            {
                // Runs on success, exception or cancellation inside the try.
                this.DropTables();
            }
        }

        public void CreateTables()
        {
            // Dropping first lets CREATE TABLE succeed even if an earlier run left the tables
            // behind.
            this.DropTables();
            
            // directory/file table
            SqlCommand cmd = (SqlCommand)_tr.CreateCommand();
            // Columns declared with Latin1_General_CI_AS compare case-insensitively; parent has no
            // explicit collation and takes the database default.
            cmd.CommandText = @"
CREATE TABLE [dbo].[bulk_os_dir_file]
(
    os_id           INT NOT NULL,
    directory       NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    parent          NVARCHAR(512),
    filename        NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    size            BIGINT NULL,
    version         NVARCHAR(128) COLLATE Latin1_General_CI_AS NULL,
    version_num     BIGINT NULL,
    md5             NVARCHAR(64) COLLATE Latin1_General_CI_AS NULL,
    md5clk          BIGINT NULL,
    sha1            NVARCHAR(64) COLLATE Latin1_General_CI_AS NULL,
    sha1clk         BIGINT NULL,
    is_protected    BIT NULL
)";
            cmd.ExecuteNonQuery();


           
            // root/key/value table
            cmd.CommandText = @"
CREATE TABLE [dbo].[bulk_os_root_key_value]
(
    os_id               INT NOT NULL,
    root                NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    path                NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    value               NVARCHAR(512) COLLATE Latin1_General_CI_AS NULL,
    data                NTEXT COLLATE Latin1_General_CI_AS NULL,
    is_protected        BIT NULL,
    is_access_denied    BIT NULL,
    expanded_path       NVARCHAR(1024) COLLATE Latin1_General_CI_AS NOT NULL
)";
            cmd.ExecuteNonQuery();


            // root/protected table - just the values that ep_ax couldn't access
            cmd.CommandText = @"
CREATE TABLE [dbo].[bulk_os_protected_root]
( 
    os_id               INT NOT NULL,
    root                NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    path                NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL
)";
            cmd.ExecuteNonQuery();


            // fixed drives
            cmd.CommandText = @"
CREATE TABLE [dbo].[bulk_os_fixed_drives]
( 
    [os_id]               INT NOT NULL,
    [root]                NVARCHAR(512) COLLATE Latin1_General_CI_AS NOT NULL,
    [file_system_name]    NVARCHAR(512) COLLATE Latin1_General_CI_AS,
    [file_system_flags]   INT
)";
            cmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Works in three steps on the same command: remove the ep_hash index, default constraint
        /// and column; run the processing SQL for this OS id; then add ep_hash back as a persisted
        /// computed column with its index. While the column is absent, written rows carry no hash.
        /// Re-adding it as PERSISTED computes it for every row in the table at once.
        /// </summary>
        public void ProcessTables()
        {
            SqlCommand cmd = (SqlCommand)_tr.CreateCommand();
            // The bulk copy timeout also applies to all three batches below.
            cmd.CommandTimeout = _tr.DBL_Transaction.DBConfiguration.BulkCopyTimeout;

            // its a bit clumsy but its fast ...

            cmd.CommandText = @"
IF EXISTS( SELECT * FROM [sysindexes] WHERE NAME = 'snap_os_regroot_regkey_regvalue_ep_hash_ix' )
BEGIN
    DROP INDEX [dbo].[snap_os_regroot_regkey_regvalue].[snap_os_regroot_regkey_regvalue_ep_hash_ix]
END

-- drop the default(0) constraint ... I don't know it's name though ...
DECLARE @default VARCHAR(100)

SELECT      @default = [name] 
FROM        [sysobjects] 
WHERE       [parent_obj] = object_id( '[dbo].[snap_os_regroot_regkey_regvalue]' ) 
AND         [name] LIKE 'DF__snap_os_r__ep_ha__%' AND OBJECTPROPERTY( id, 'IsConstraint' ) = 1

DECLARE @drop VARCHAR(100)
SET @drop = 'ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue] DROP CONSTRAINT [' + @default + ']'
EXEC (@drop)

-- drop the column
ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue] DROP COLUMN [ep_hash]";
            
            // The default constraint is found by name pattern. If none matches, @default is NULL,
            // so @drop is NULL under the default null-concatenation setting and EXEC runs nothing.
            cmd.ExecuteNonQuery();

            // Every "[%os_id%]" placeholder is replaced with the id as text; with _os_id 42,
            // "[%os_id%]" becomes 42.
            string sNewSQL = BriveTor.ASM.DataLayer.Common.OsSnapshotLoader.GetProcessTablesSQL();

            sNewSQL = sNewSQL.Replace("[%os_id%]", _os_id.ToString());
            cmd.CommandText = sNewSQL;
            cmd.ExecuteNonQuery();

            // re-create the computed hash column and its index
            cmd.CommandText = @"SET ARITHABORT ON
	                            ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue]	ADD [ep_hash]  AS CAST(HashBytes('MD5', LOWER(ISNULL([expanded_path], '#'))) AS VARBINARY(16) ) PERSISTED  NOT NULL 
                                CREATE NONCLUSTERED INDEX [snap_os_regroot_regkey_regvalue_ep_hash_ix] ON [dbo].[snap_os_regroot_regkey_regvalue]( [ep_hash] )";
            // ARITHABORT must be ON to build an index on a computed column. The hash is MD5 of the
            // lowercased expanded_path, and a NULL path is hashed as '#', so the column is never
            // NULL.
            cmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Each drop is guarded by a name check in sysobjects, so this can run when none, some or
        /// all of the tables exist. The check matches the name only, not the schema.
        /// </summary>
        public void DropTables()
        {
            SqlCommand cmd = (SqlCommand)_tr.CreateCommand();

            // rid our database of our bulk copy tables
            cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM [sysobjects] WHERE [name] = 'bulk_os_dir_file' ) BEGIN DROP TABLE [dbo].[bulk_os_dir_file] END";
            cmd.ExecuteNonQuery();

            cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM [sysobjects] WHERE [name] = 'bulk_os_root_key_value' ) BEGIN DROP TABLE [dbo].[bulk_os_root_key_value] END";
            cmd.ExecuteNonQuery();

            cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM [sysobjects] WHERE [name] = 'bulk_os_protected_root' ) BEGIN DROP TABLE [dbo].[bulk_os_protected_root] END";
            cmd.ExecuteNonQuery();

            cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM [sysobjects] WHERE [name] = 'bulk_os_fixed_drives' ) BEGIN DROP TABLE [dbo].[bulk_os_fixed_drives] END";
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// The replacements run in order with &amp;amp; last, so "&amp;amp;lt;" becomes "&amp;lt;"
        /// rather than "&lt;". Both apostrophe entities become two single quotes, the SQL-escaped
        /// form.
        /// </summary>
        private string XmlToSql( string xml )
        {
            // swap XML back to SQL chars
            string s = xml.Replace("&lt;", "<");
            s = s.Replace("&gt;", ">");
            s = s.Replace("&apos;", "''");
            s = s.Replace("&sqlapos;", "''");
            s = s.Replace("&amp;", "&");

            return s;
        }
        

    }
}
