/*
 * Loads operating-system snapshot XML into the database as a background task, and provides the
 * image, layer-set and deprecated-delta mapping queries around it. Load checks the target OS,
 * records a queued prod_task row and starts _load on a worker. _load opens its own connection and
 * calls _load_internal. _load_internal holds a process-wide lock and runs the parser, then the
 * loader, each on a BackgroundWorker, while it polls for cancellation. It then commits, rebuilds
 * deprecated tables and marks affected rule modules stale. The static helpers read DataTable rows
 * into OSImageItem and DeprecatedMappingItem objects, or insert snap_image and layer_layerset rows
 * with raw SQL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.Common;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using System.Linq;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.StoredProcedure;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Threading;

using BriveTor.ASM.BusinessLogic.Objects;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Instances carry no fields. All load serialization goes through the type-level
    /// OSLoadMonitorType lock, so separate OSSnapshot objects still exclude each other.
    /// </summary>
    public class OSSnapshot
    {
        #region Data operations

        /// <summary>
        /// Asynchronous snapshot loader
        /// </summary>
        /// <param name="tr"> Asm transaction for keeping a thread level transaction </param>
        /// <param name="xml_doc">xml stream for the operating system</param>
        /// <param name="rebuild_deprecated">Flag that indicates whether to recalculate all the deprecated data </param>
        /// <returns>returns the task</returns>
        public ProcessingTask Load(
            Transaction tr,
            Stream xml_doc,
            bool rebuild_deprecated,
            bool overwriteexisting, int existingosid, string imagename, string imagedescription)
        {
            
            // The user is resolved before any checks so the task row can record the requesting
            // login.
            User user = new AuthenticatedUser().GetUser(tr);

            // Only an overwrite targets an existing OS. A new load skips the system check
            // entirely.
            if (overwriteexisting)
            {
                //lookup the os to see if it's a system
                BriveTor.ASM.DataLayer.EntityLayer.snap_os lookupOS = new BriveTor.ASM.DataLayer.EntityLayer.snap_os();
                lookupOS.key_id = existingosid;
                // The lookup is keyed on existingosid alone. If it matches nothing, os is null and
                // the overwrite is allowed to proceed.
                BriveTor.ASM.DataLayer.EntityLayer.snap_os[] osarr = lookupOS.Lookup(tr);
                BriveTor.ASM.DataLayer.EntityLayer.snap_os os = osarr.FirstOrDefault();
                // A null is_system is treated like false, so only an explicit true blocks the
                // overwrite.
                if (os != null)
                {
                    //throw exception if trying to refetch system operating systems
                    if (os.is_system != null)
                    {
                        if (os.is_system.Value)
                        {
                            // The exception is thrown before any task row exists, so a rejected
                            // overwrite leaves nothing queued.
                            throw new ASMException(BriveTor.ASM.BusinessLogic.Properties.Resources.Error_OSSnapshot_ReplacingSystem);
                        }
                    }
                }
            }

            // The arguments after tr must stay in this order, because _load reads them
            // positionally as state[0] to state[5]. The order is stream, rebuild flag, overwrite
            // flag, OS id, image name, image description.
            ProcessingTaskProcessor pt = new ProcessingTaskProcessor(_load, tr, xml_doc, rebuild_deprecated, overwriteexisting, existingosid, imagename, imagedescription);

            // This prod_task row is the handle the caller and the worker share. _load later
            // rebuilds a ProcessingTask from its id to report progress and completion.
            var entity = new prod_task();
            entity.product_id = Configuration.ASM_PRODUCT_ID;
            // The status starts as Queued. _load_internal switches it to Running only after it
            // acquires the load lock.
            entity.task_status_id = prod_task_status.Queued(tr);
            entity.detail = "Loading OS Snapshot";
            entity.major_text = "";
            entity.minor_text = "";
            entity.name = "OSSnapshot Loading Task";
            entity.purpose = "Loads an OS Snapshot into lanroNia";
            entity.result = "";
            entity.end = null;
            entity.login = user.DELEntity.login;
            // The row is created on the caller's transaction before the worker starts, so the
            // worker gets a task id to reopen.
            entity.Create(tr);

            // Start returns without waiting for the load, so this method finishes while parsing
            // may still be running.
            pt.Start(entity);

            // The returned ProcessingTask wraps the same entity, so the caller can poll progress
            // or request cancellation.
            return new ProcessingTask(tr, entity);
        }

        /// <summary>
        /// Retrieves all deprecated deltas mappings.
        /// This must be re-calculated after an import.
        /// </summary>
        /// <param name="tr"></param>
        public static List<DeprecatedMappingItem> RetrieveDeprecatedDeltaMappings(Transaction tr)
        {
            // Delegates with an empty id set. The data layer's RetrieveDeltaMappings overload
            // decides which rows that yields.
            return RetrieveDeprecatedDeltaMappings(tr, new int[0]);
        }

        /// <summary>
        /// Retrieves all deprecated deltas mappings for a particulary module
        /// </summary>
        /// <param name="tr"></param>
        public static List<DeprecatedMappingItem> RetrieveDeprecatedDeltaMappingsFromModule(Transaction tr, string ModuleIdentifier)
        {
            // Forwards to the three-argument overload with an empty image-id string. That overload
            // queries by module identifier.
            return RetrieveDeprecatedDeltaMappingsFromModule(tr, ModuleIdentifier, string.Empty);
        }

        /// <summary>
        /// Retrieves all deprecated delta mappings within a conneciton using a specified set of images Ids.
        /// </summary>
        /// <param name="tr"></param>
        public static List<DeprecatedMappingItem> RetrieveDeprecatedDeltaMappings(Transaction tr, IEnumerable<int> imageIDs)
        {
            // Each DataTable row becomes one DeprecatedMappingItem. Numeric columns go through
            // ToString and int.Parse, so a DBNull in an id column makes int.Parse throw a
            // FormatException.
            var ret = new List<DeprecatedMappingItem>();

            // The query runs on the data-layer transaction, so it sees uncommitted rows from the
            // same transaction.
            var tbl = dep_delta.RetrieveDeltaMappings(tr.DBL_Transaction, imageIDs);
            foreach (DataRow row in tbl.Rows)
            {
                DeprecatedMappingItem item = new DeprecatedMappingItem();
                item.DeltaId = int.Parse(row["delta_id"].ToString());
                item.PreOSId = int.Parse(row["pre_os_id"].ToString());
                item.PostOSId = int.Parse(row["post_os_id"].ToString());
                item.PreOSName = row["preos"].ToString();
                item.PostOSName = row["postos"].ToString();
                item.PreImageName = row["preimage"].ToString();
                item.PostImageName = row["postimage"].ToString();
                item.PreImageId = int.Parse(row["pre_image_id"].ToString());
                item.PostImageId = int.Parse(row["post_image_id"].ToString());
                item.PreImageIdentifier = row["pre_image_identifier"].ToString();
                item.PostImageIdentifier = row["post_image_identifier"].ToString();
                ret.Add(item);
            }
            return ret;
        }

        /// <summary>
        /// Retrieves all deprecated deltas mappings for a particulary module within a connection.
        /// </summary>
        /// <param name="tr"></param>
        public static List<DeprecatedMappingItem> RetrieveDeprecatedDeltaMappingsFromModule(Transaction tr, string ModuleIdentifier, string imageIDs)
        {
            var ret = new List<DeprecatedMappingItem>();

            // Only ModuleIdentifier reaches the data layer here. The row mapping below is the same
            // as in the image-id overload.
            var tbl = dep_delta.RetrieveDeltaMappings(tr.DBL_Transaction, ModuleIdentifier);
            foreach (DataRow row in tbl.Rows)
            {
                DeprecatedMappingItem item = new DeprecatedMappingItem();
                item.DeltaId = int.Parse(row["delta_id"].ToString());
                item.PreOSId = int.Parse(row["pre_os_id"].ToString());
                item.PostOSId = int.Parse(row["post_os_id"].ToString());
                item.PreOSName = row["preos"].ToString();
                item.PostOSName = row["postos"].ToString();
                item.PreImageName = row["preimage"].ToString();
                item.PostImageName = row["postimage"].ToString();
                item.PreImageId = int.Parse(row["pre_image_id"].ToString());
                item.PostImageId = int.Parse(row["post_image_id"].ToString());
                item.PreImageIdentifier = row["pre_image_identifier"].ToString();
                item.PostImageIdentifier = row["post_image_identifier"].ToString();
                ret.Add(item);
            }
            return ret;
        }

        public static void UpdateDeprecatedDeltaMappings(Transaction tr, List<DeprecatedMappingItem> newmappings)
        {
            // All existing mappings are removed first, so the list passed in becomes the complete
            // new set. An empty list leaves no mappings at all.
            dep_delta.RemoveAllMappings(tr.DBL_Transaction);
            foreach (var item in newmappings)
            {
                // Only the pre and post image ids are stored. The other DeprecatedMappingItem
                // fields are derived data that the retrieve queries fill back in.
                var entity = new BriveTor.ASM.DataLayer.EntityLayer.dep_delta();
                entity.pre_image_id = item.PreImageId;
                entity.post_image_id = item.PostImageId;
                entity.Create(tr);
            }
        }

        /// <summary>
        /// Inserts one layer_layerset row and returns its new identity. Both text values get a
        /// fixed prefix, so a layersetname of "X" is stored as "Default Layerset for X".
        /// </summary>
        private static int CreateLayerSetRow(Transaction tr, string layersetname, string layersetdescription)
        {
            // The command is created from the current data-layer transaction, so the insert
            // commits or rolls back with the caller's work.
            SqlCommand cmd = tr.DBL_Transaction.CreateCommand() as SqlCommand;

            // Return param.
            SqlParameter prf_lib_overrides_id = cmd.CreateParameter();
            prf_lib_overrides_id.ParameterName = "@layerset_id";
            prf_lib_overrides_id.SqlDbType = SqlDbType.Int;
            // The output parameter is how the identity value gets back to C#, because
            // ExecuteNonQuery returns only a row count.
            prf_lib_overrides_id.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(prf_lib_overrides_id);

            // Parameters
            SqlParameter lname = cmd.Parameters.Add("@layersetname", SqlDbType.NVarChar);
            SqlParameter ldesc = cmd.Parameters.Add("@layersetdescription", SqlDbType.NVarChar);

            lname.Value = "Default Layerset for " + layersetname;
            ldesc.Value = "Default Description for " + layersetdescription;

            // Body
            var sb = new StringBuilder();
            // Values travel as named parameters rather than being spliced into the SQL text. Text
            // containing quotes or braces therefore cannot change the statement.
            sb.AppendFormat("INSERT INTO [dbo].[layer_layerset]( " +
                "[name], " +
                "[description]" +
                ") VALUES( " +
                "@layersetname, " +
                "@layersetdescription )");
            // @@IDENTITY is read in the same batch as the insert, so it holds the identity
            // generated in this session.
            sb.AppendFormat("SELECT @layerset_id = @@IDENTITY ");
            cmd.CommandText = sb.ToString();
            cmd.ExecuteNonQuery();
            // The cast assumes the output parameter was set. It would fail if the insert produced
            // no identity.
            int layerset_id = (int)cmd.Parameters["@layerset_id"].Value;

            return layerset_id;
        }

        /// <summary>
        /// Inserts one snap_image row linked to os_id and layersetid. It returns the new image id
        /// through the same output-parameter pattern as CreateLayerSetRow.
        /// </summary>
        private static int CreateImageRow(Transaction tr, int os_id, string imagename, string imagedescription, int layersetid)
        {
            SqlCommand cmd = tr.DBL_Transaction.CreateCommand() as SqlCommand;

            // Return param.
            SqlParameter prf_lib_overrides_id = cmd.CreateParameter();
            prf_lib_overrides_id.ParameterName = "@image_id";
            prf_lib_overrides_id.SqlDbType = SqlDbType.Int;
            prf_lib_overrides_id.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(prf_lib_overrides_id);

            // Parameters
            SqlParameter paramos_id = cmd.Parameters.Add("@os_id", SqlDbType.Int);
            SqlParameter paramimagename = cmd.Parameters.Add("@imagename", SqlDbType.NVarChar);
            SqlParameter paramimagedescription = cmd.Parameters.Add("@imagedescription", SqlDbType.NVarChar);
            SqlParameter paramidentifier = cmd.Parameters.Add("@identifier", SqlDbType.NVarChar);
            SqlParameter paramlayersetid = cmd.Parameters.Add("@layersetid", SqlDbType.Int);

            paramos_id.Value = os_id;
            paramimagename.Value = imagename;
            paramimagedescription.Value = imagedescription;
            // Every image created here gets a fresh GUID string as its identifier, so new rows
            // never need PopulateImageIdentifiers.
            paramidentifier.Value = Guid.NewGuid().ToString();
            paramlayersetid.Value = layersetid;

            // Body
            var sb = new StringBuilder();
            sb.AppendFormat("INSERT INTO [dbo].[snap_image]( " +
                "[os_id], " +
                "[name], " +
                "[description], " +
                "[identifier], " +
                "[layerset_id]" +
                ") VALUES( " +
                "@os_id, " +
                "@imagename, " +
                "@imagedescription, " +
                "@identifier, " +
                "@layersetid )");
            sb.AppendFormat("SELECT @image_id = @@IDENTITY ");
            cmd.CommandText = sb.ToString();
            cmd.ExecuteNonQuery();
            // The image id is read back from the @image_id output parameter that the batch's
            // SELECT filled.
            int image_id = (int)cmd.Parameters["@image_id"].Value;

            return image_id;
        }
        
        /// <summary>
        /// Converts OS snapshots that have no image into images. Each gets its own new layer set,
        /// named from the row's product_name.
        /// </summary>
        public static void MigrateSnapshotsToImages(Transaction tr)
        {
            DataTable tbl = BriveTor.ASM.DataLayer.EntityLayer.snap_image.RetrieveUnmigratedSnapshots(tr.DBL_Transaction);
            foreach( DataRow row in tbl.Rows)
            {
                // The layer set is created before the image because CreateImageRow needs its id
                // for the layerset_id column.
                int layersetid = CreateLayerSetRow(tr, "Default Layerset for " + row["product_name"].ToString(), "Default Layerset for " + row["product_name"].ToString());
                // The returned image id is not used further. The new row is found again through
                // later queries.
                int imageid = CreateImageRow(tr, Int32.Parse(row["os_id"].ToString()), "Default Image for " + row["product_name"].ToString(), "Default Image for " + row["product_name"].ToString(), layersetid);
            }

            // The backfills run after the migration loop. Rows created above already have an
            // identifier and a layer set, so only earlier images still lacking them are touched.
            PopulateImageIdentifiers(tr);
            PopulateImageLayersets(tr);
        }

        /// <summary>
        /// Gives every image whose identifier is null a new GUID, one update per row.
        /// </summary>
        private static void PopulateImageIdentifiers(Transaction tr)
        {
            DataTable tbl = BriveTor.ASM.DataLayer.EntityLayer.snap_image.GetNullIdentifierImages(tr.DBL_Transaction);
            // A null table is treated as nothing to backfill, rather than as an error.
            if (tbl != null)
            {
                foreach (DataRow row in tbl.Rows)
                {
                    BriveTor.ASM.DataLayer.EntityLayer.snap_image.UpdateImageIdentifier(tr.DBL_Transaction, Guid.NewGuid().ToString(), Int32.Parse(row["image_id"].ToString()));
                }
            }
        }

        /// <summary>
        /// Creates a separate layer set for each image without one, named from the image's own name
        /// and description, and links it back by image_id.
        /// </summary>
        private static void PopulateImageLayersets(Transaction tr)
        {
            DataTable tbl = BriveTor.ASM.DataLayer.EntityLayer.snap_image.GetNullLayersetImages(tr.DBL_Transaction);
            if (tbl != null)
            {
                foreach (DataRow row in tbl.Rows)
                {
                    // CreateLayerSetRow adds its own prefixes, so an image named "Base" gets a
                    // layer set named "Default Layerset for Base".
                    int layersetid = CreateLayerSetRow(tr, row["name"].ToString(), row["description"].ToString());
                    BriveTor.ASM.DataLayer.EntityLayer.snap_image.UpdateImageLayerset(tr.DBL_Transaction, layersetid, Int32.Parse(row["image_id"].ToString()));
                }
            }
        }

        /// <summary>
        /// Retrieves all OS Images for a given OS Family, useful for DC import 
        /// </summary>
        public static List<OSImageItem> GetAllOSImagesByFamilyIdentifier(Transaction tr, bool includestubs, string familyIdentifer)
        {
            // The empty list is replaced at once by the full image list from GetAllOSImages.
            List<OSImageItem> allimages = new List<OSImageItem>();
            allimages = OSSnapshot.GetAllOSImages(tr, includestubs);
            // The family is resolved by family_identifier, and the first match is taken as the
            // only one.
            snap_os_family family = new snap_os_family().LookupWhere(tr, ClauseBuilder.MakeClause<snap_os_family>(x => x.family_identifier == familyIdentifer))[0];
            // Images are matched to the family by comparing the image's OS product_name with the
            // family's family_name, as exact strings.
            return allimages.Where(i => i.OSProductName == family.family_name).ToList();
        }


        /// <summary>
        /// Builds an OSImageItem from each row that GetAllLoadedImages returns. The includestubs
        /// flag is passed straight through to that query.
        /// </summary>
        public static List<OSImageItem> GetAllOSImages(Transaction tr, bool includestubs)
        {
            List<OSImageItem> allimages = new List<OSImageItem>();
            DataTable tbl = BriveTor.ASM.DataLayer.EntityLayer.snap_image.GetAllLoadedImages(tr.DBL_Transaction, includestubs);
            foreach (DataRow row in tbl.Rows)
            {
                OSImageItem item = new OSImageItem();
                item.Imageid = int.Parse(row["image_id"].ToString());
                item.OSid = int.Parse(row["os_id"].ToString());
                // layerset_id may be DBNull for images that were never given a layer set, so it
                // maps to a null LayersetID instead of being parsed.
                if (row["layerset_id"].GetType() != typeof(DBNull))
                    item.LayersetID = int.Parse(row["layerset_id"].ToString());
                else
                    item.LayersetID = null;
                item.ImageName = row["name"].ToString();
                item.ImageDescription = row["description"].ToString();

                item.OSProductName = row["product_name"].ToString();
                // The version columns are parsed as integers with no null check, so they must be
                // present on every returned row.
                item.OSMajorVersion = int.Parse(row["major_version"].ToString());
                item.OSMinorVersion = int.Parse(row["minor_version"].ToString());
                item.OSBuildNumber = int.Parse(row["build_number"].ToString());
                item.OSCSDVersion = row["csd_version"].ToString();
                // bool.Parse accepts the "True" and "False" text that a SQL bit value gives
                // through ToString.
                item.IsSystem = bool.Parse(row["is_system"].ToString());
                item.Identifier = row["identifier"].ToString();
                allimages.Add(item);
            }
            return allimages;
        }

        /// <summary>
        /// Determines whether an image name exist or not.
        /// If it returns true, it also returns the image id and the os id
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="imagename"></param>
        /// <param name="os_id"></param>
        /// <param name="image_id"></param>
        /// <returns></returns>
        public static bool DoesImageNameExist(Transaction tr, string imagename, out int os_id, out int image_id, bool includestubs)
        {
            // This loads the whole image list and scans it in memory. No name-specific query is
            // used.
            List<OSImageItem> uploadedimages = OSSnapshot.GetAllOSImages(tr, includestubs);
            foreach (OSImageItem image in uploadedimages)
            {
                // Comparison is case-insensitive through ToUpper, and the first match in list
                // order wins. For example, "win10" matches an image named "Win10".
                if (image.ImageName.ToUpper() == imagename.ToUpper())
                {
                    os_id = image.OSid;
                    image_id = image.Imageid;
                    return true;
                }
            }
            // Out parameters must be assigned on every path, so a miss reports 0 for both ids
            // together with false.
            os_id = 0;
            image_id = 0;
            return false;
        }

        /// <summary>
        /// Sets the image name
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="image_id"></param>
        /// <param name="newname"></param>
        public static void SetImageName(Transaction tr, int image_id, string newname)
        {
            // Passes straight through to the data layer on the current data-layer transaction.
            BriveTor.ASM.DataLayer.EntityLayer.snap_image.SetImageName(tr.DBL_Transaction, image_id, newname);
        }

        #endregion

        #region Worker methods

        /// <summary>
        /// Lookup dedicated table. Loads uploaded snapshot to memory and compare with existing product database.  
        /// </summary>
        /// <param name="state">Current state</param>
        private void _load(
            int task_id,
            Transaction transaction,
            object[] state)
        {

            //
            // We have a new connection and know the task!
            //

            // [IN] Xml document as a stream
            var xml_doc = (Stream)state[0];
            // [IN] Indicates that deprecated needs calculation
            var rebuild_deprecated = (bool)state[1];
            //overwrite existing os
            var overwriteexisting = (bool)state[2];
            //existing os id
            int existingosid = (int)state[3];
            //new image name
            string imagename = (string)state[4];
            //new image description
            string imagedescription = (string)state[5];

            // The helper opens a new connection from the caller's configuration and token, because
            // this runs on a worker after Load's own transaction may be gone.
            using (var myServiceHelper = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
            {
                //Create the main objects
                myServiceHelper.Transaction.BeginTran(ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Long);
                
                // The task is rebuilt from the id Load created, so progress written here updates
                // the same prod_task row.
                var task = new ProcessingTask(myServiceHelper.Transaction, task_id);
                
                // load os
                _load_internal(
                    myServiceHelper.Transaction,
                    task,
                    xml_doc,
                    false,
                    rebuild_deprecated,
                    overwriteexisting,
                    existingosid,
                    imagename,
                    imagedescription);

                // This commits whatever transaction is still open when _load_internal returns. It
                // runs after a normal finish, and also after an early return on cancellation.
                myServiceHelper.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Lookup dedicated table. Loads uploaded snapshot to memory and compare with existing product database.  
        /// </summary>
        /// <param name="state">Current state</param>
        public void _load_internal(
            Transaction bol_tran,
            ProcessingTask task,
            Stream xml_bytes,
            bool is_system_os,
            bool rebuild_deprecated,
            bool overwriteexisting, int existingosid, string imagename, string imagedescription)
        {

            // Acquire monitor
            var monitorRetries = 600;
            // Each pass waits up to 1000 ms for the lock. The counter starts at 600, so there are
            // at most 600 attempts, about ten minutes, before the throw below.
            while (monitorRetries-- > 0)
            {
                // The waiting message is written on each attempt, including the one that finally
                // gets the lock. It is then replaced at once by "Loading the OS".
                if (task != null) task.UpdateProgress("Waiting for other OS details to load", "");
                // The lock is the private type's Type object, so only one OS load runs at a time
                // in the process, no matter which OSSnapshot instance started it.
                if (Monitor.TryEnter(typeof(OSLoadMonitorType), 1000))
                {
                    try
                    {
                        // A null task is allowed, so callers without a prod_task row can load an
                        // OS. Every progress or status step is skipped for them.
                        if (task != null)
                        {
                            task.DELEntity.major_text = "Loading the OS";
                            task.DELEntity.minor_text = "";
                            task.DELEntity.task_status_id = prod_task_status.Running(bol_tran);
                            task.UpdateProgress();
                        }

                        // err is shared by both workers' completion handlers. It carries a
                        // worker's exception back to this thread, where it is rethrown.
                        Exception err = null;

                        // _____________________________________________________________________
                        // Parse passed XML

                        OSSnapshotParser osSnapshotParser;
                        // The using disposes the caller's stream once parsing ends, whether that
                        // end is success, cancellation or an exception.
                        using (xml_bytes)
                        {
                            osSnapshotParser = new OSSnapshotParser("", xml_bytes, is_system_os);
                            var parseWorker = new BackgroundWorker();

                            parseWorker.WorkerReportsProgress = true;
                            parseWorker.WorkerSupportsCancellation = true;
                            // Parsing runs on the worker's thread. This thread only polls, once a
                            // second, so it can react to cancellation and update progress.
                            parseWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(osSnapshotParser.Perform);
                            parseWorker.RunWorkerCompleted += (o, e) => err = e.Error;
                            parseWorker.RunWorkerAsync();

                            // IsBusy is the only completion signal, so the loop sleeps in
                            // one-second steps rather than blocking on the worker.
                            while (parseWorker.IsBusy)
                            {
                                if (task != null && task.IsCancelRequested())
                                {
                                    // The cancel is only a request. The inner loop waits for the
                                    // worker to actually stop before the task is marked cancelled
                                    // and the method returns.
                                    parseWorker.CancelAsync();
                                    while (parseWorker.IsBusy)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                    task.CancelIfRequested();
                                    // The return inside try still runs the finally, so the load
                                    // lock is released even on cancellation.
                                    return;
                                }
                                if (task != null)
                                    task.UpdateProgress(task.DELEntity.major_text, "Parsing the xml", 20);
                                Thread.Sleep(1000);
                            }
                            // A parse failure is rethrown here, before any data reaches the
                            // loader.
                            if (err != null)
                            {
                                throw err;
                            }
                        }

                        // _____________________________________________________________________
                        // Store snapshot data in the database

                        var osSnapshotLoader = new OsSnapshotLoader(bol_tran, osSnapshotParser);
                        // The loader receives the parser, which now holds the parsed snapshot in
                        // memory, and writes it through bol_tran.
                        var loadWorker = new BackgroundWorker();

                        loadWorker.WorkerReportsProgress = true;
                        loadWorker.WorkerSupportsCancellation = true;
                        loadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(osSnapshotLoader.Go);
                        loadWorker.RunWorkerCompleted += (o, e) => err = e.Error;
                        // Go receives these values in this order as a single object array: the
                        // open connection, overwrite flag, OS id to replace, image name and image
                        // description.
                        loadWorker.RunWorkerAsync(
                            new object[] 
                            { 
                                bol_tran.DBL_Transaction.Cnx, 
                                overwriteexisting, existingosid, //replace os
                                imagename, imagedescription 
                            });

                        // This loop uses the same polling and cancellation pattern as the parse
                        // loop, reporting 75 percent while the data is stored.
                        while (loadWorker.IsBusy)
                        {
                            if (task != null && task.IsCancelRequested())
                            {
                                loadWorker.CancelAsync();
                                while (loadWorker.IsBusy)
                                {
                                    Thread.Sleep(1000);
                                }
                                task.CancelIfRequested();
                                return;
                            }
                            if (task != null)
                                task.UpdateProgress(task.DELEntity.major_text, "Storing the data", 75);
                            Thread.Sleep(1000);
                        }

                        // A failure in the store step is rethrown here, and the finally releases
                        // the lock on the way out.
                        if (err != null)
                        {
                            throw err;
                        }

                        if (task != null)
                        {
                            // The 80 percent message is immediately overwritten by the Completed
                            // status below. The task reads as finished before the deprecated
                            // recalculation runs.
                            task.UpdateProgress(task.DELEntity.major_text, "Recalculating Deprecated Data....", 80);

                            task.DELEntity.minor_text = "";
                            task.DELEntity.task_status_id = prod_task_status.Completed(bol_tran);
                            task.DELEntity.major_text = "Finished loading";
                            // minor_text carries the newly loaded OS id as text, for whoever reads
                            // the finished task.
                            task.DELEntity.minor_text = osSnapshotLoader.LoadedOsId.ToString();
                            task.DELEntity.result = "Completed loading the OS details";
                            task.DELEntity.end = DateTime.UtcNow;

                            task.UpdateProgress();
                        }

                        // Do the final commit to release transaction
                        bol_tran.CommitTran();
                        // Committing first makes the loaded snapshot durable. A failure in the
                        // deprecated rebuild that follows cannot roll back the load itself.
                        bol_tran.BeginTran(ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Long);

                        // The deprecated tables are rebuilt on every load, whether or not
                        // rebuild_deprecated was set.
                        CreateDeprecatedTables(bol_tran.DBL_Transaction);

                        bol_tran.CommitTran();

                        // The profiles are fetched between transactions, after the deprecated
                        // tables have been committed.
                        var imageConfigurationProfiles = new ImageConfigurationProfile(bol_tran).FetchProfiles();

                        // A short transaction is opened just for the staleness updates. It is
                        // committed before the lock is released.
                        bol_tran.BeginTran(ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                        updateApplicationStates(bol_tran, osSnapshotLoader.LoadedOsId, imageConfigurationProfiles);

                        bol_tran.CommitTran();
                    }
                    finally
                    {
                        // Release monitor and continue
                        Monitor.Exit(typeof(OSLoadMonitorType));
                    }
                    // The break sits after the finally, so it runs only after a successful pass.
                    // It ends the retry loop.
                    break;
                }
                else
                {
                    // By the final failed attempt the counter has been decremented to 0, so the
                    // throw happens after the 600th timeout and not before it.
                    if (monitorRetries <= 0)
                        throw new ASMException("Too many retries waiting to get a lock to load the OS");
                }
            }
        }



        /// <summary>
        /// Updates application stale states.  Any application that is currently analyzed against the currently active image configuration
        /// for a given product (OS), but was analyzed against a different version (OS) will be marked stale, given that the new image
        /// brings a change to a new version of the given product (OS).  Image could provide a change in multiple products, and this works for
        /// all product families analyzed.
        /// </summary>
        /// <param name="bol_tran">Transaction</param>
        /// <param name="osID">osID of just loaded image</param>
        /// <param name="imageConfigurationProfiles">Configuration</param>
        void updateApplicationStates(
            Transaction bol_tran,
            int osID,
            List<Objects.ImageConfigurationProfile> imageConfigurationProfiles)
        {

            //keep track of modules to stale
            Dictionary<int, string> rulemodules = new Dictionary<int, string>();




            // The loaded OS is read once, because its family_identifier is compared against every
            // module configuration.
            var os = new BriveTor.ASM.DataLayer.EntityLayer.snap_os { key_id = osID };
            os.Retrieve(bol_tran);

            foreach (var profile in imageConfigurationProfiles)
            {
                foreach (var moduleconfiguration in profile.ModuleImageConfigurations)
                {
                    string preimagefamilyidentifier = string.Empty;
                    string postimagefamilyidentifier = string.Empty;

                    // Modules without a required post image, or without one set, cannot involve
                    // the new OS and are skipped.
                    if (moduleconfiguration.DoesRequirePostImage && moduleconfiguration.Image != null)
                    {
                        var postos = new BriveTor.ASM.DataLayer.EntityLayer.snap_os { key_id = moduleconfiguration.Image.OSid };
                        postos.Retrieve(bol_tran);
                        postimagefamilyidentifier = postos.family_identifier;

                        // The pre image is checked only inside the post-image branch. When it is
                        // absent, preimagefamilyidentifier stays empty.
                        if (moduleconfiguration.DoesRequirePreImage && moduleconfiguration.PreImage != null)
                        {
                            var preos = new BriveTor.ASM.DataLayer.EntityLayer.snap_os { key_id = moduleconfiguration.PreImage.OSid };
                            preos.Retrieve(bol_tran);
                            preimagefamilyidentifier = preos.family_identifier;
                        }
                    }
                    else
                    {
                        //this module does not need to worry about a post image, and we don't need to worry about it.
                        continue;
                    }

                    //does the pre or post image belong to the family of the loaded os
                    if (preimagefamilyidentifier == os.family_identifier || postimagefamilyidentifier == os.family_identifier)
                    {
                        //is this rule module known
                        if (moduleconfiguration.RuleModuleID != null)
                        {
                            // Keying by RuleModuleID removes duplicates. If two profiles both
                            // point at module 7, SetStaleForAnalyzedApps is still called only once
                            // for it.
                            rulemodules[moduleconfiguration.RuleModuleID.Value] = moduleconfiguration.Identifier;
                        }
                    }

                }
            }

            // Ask calc library to set rulemodule staleness
            foreach (int rulemoduleid in rulemodules.Keys)
            {
                // Staleness is applied per rule module after all profiles have been scanned, using
                // the single Short transaction opened by the caller.
                asm_sticky_application_rule_module.SetStaleForAnalyzedApps(bol_tran, rulemoduleid);
            }
        }

        public void CreateDeprecatedTables(DataLayer.BaseLayer.Transaction tran)
        {
            // This instance method only forwards to OsSnapshotLoader's static version, which does
            // the actual rebuild.
            OsSnapshotLoader.CreateDeprecatedTables(tran);
        }

        /// <summary>
        /// Reads one image by id into an OSImageItem, using the same column mapping as
        /// GetAllOSImages.
        /// </summary>
        internal static OSImageItem GetOSImage(int image_id, Transaction tr)
        {
            var item = new OSImageItem();
            DataTable tbl = BriveTor.ASM.DataLayer.EntityLayer.snap_image.GetImageById(tr, image_id);
            OSImageItem ret = new OSImageItem();
            // When no row matches, the method returns null rather than an empty item, so callers
            // must check for null.
            if (tbl.Rows.Count > 0)
            {
                var row = tbl.Rows[0];

                ret.Imageid = int.Parse(row["image_id"].ToString());
                ret.OSid = int.Parse(row["os_id"].ToString());
                if (row["layerset_id"].GetType() != typeof(DBNull))
                    ret.LayersetID = int.Parse(row["layerset_id"].ToString());
                else
                    ret.LayersetID = null;
                ret.ImageName = row["name"].ToString();
                ret.ImageDescription = row["description"].ToString();

                ret.OSProductName = row["product_name"].ToString();
                ret.OSMajorVersion = int.Parse(row["major_version"].ToString());
                ret.OSMinorVersion = int.Parse(row["minor_version"].ToString());
                ret.OSBuildNumber = int.Parse(row["build_number"].ToString());
                ret.OSCSDVersion = row["csd_version"].ToString();
                ret.IsSystem = bool.Parse(row["is_system"].ToString());
                ret.Identifier = row["identifier"].ToString();
                return ret;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// This empty class is used only as a lock token through its Type object, and being
        /// private, no code outside OSSnapshot can lock on it.
        /// </summary>
        private class OSLoadMonitorType
        {
        }
    }
}
