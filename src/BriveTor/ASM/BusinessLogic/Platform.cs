/*
 * Provides business-layer operations for OS snapshot images: listing loaded snapshots, deleting
 * and renaming images, finding which images a module targets, and finding which pre images feed a
 * target. SetDefaultPrePostImage reads valid pre and post candidates as two tables, picks one
 * image per product family, and replaces the image's existing delta links with those picks. The
 * profile methods forward to ImageConfigurationProfile, bound to the caller's transaction.
 * Database maintenance runs each registered function in its own transaction under an exclusive
 * application lock and records one db_maintenance row per run. PerformMaintenanceQueueHandler
 * either queues that maintenance as a task or runs it through a task processor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Licensing.Client;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// None of these static methods commit or roll back the transaction passed in; that is left to
    /// the caller. The maintenance path only commits transactions it opens itself.
    /// </summary>
    public class Platform
    {
        
        // helper class
        private class ImageDetails
        {
            /// <summary>
            /// Holds one row of the valid pre/post image tables: the id parsed from image_id, the
            /// name used for the default-image test, and product_name as the family used for
            /// grouping.
            /// </summary>
            public int image_id;
            public string image_name;
            public string image_family;

            public ImageDetails(int imageid, string imagename, string imagefamily)
            {
                image_id = imageid;
                image_name = imagename;
                image_family = imagefamily;
            }
        }

        // lists loaded OS snapshots
        public static List<Objects.OSSnapshot> ReadLoadedSnapshots (Transaction bol_tran)
        {

            List<Objects.OSSnapshot> retVal = new List<Objects.OSSnapshot>();

            // The business-layer transaction wraps a data-layer one, and this cast exposes Cmd,
            // which CreateCommand sets up before the SQL text is assigned.
            DataLayer.BaseLayer.Transaction tran = (DataLayer.BaseLayer.Transaction) bol_tran.DBL_Transaction;

            tran.CreateCommand();
            // The query text is an embedded resource; column 0 must be the product name string and
            // column 1 the modified DateTime, as the casts below assume.
            tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource ("BriveTor.ASM.BusinessLogic.loaded_os_snapshots.sql");

            System.Data.Common.DbDataReader reader = tran.Cmd.ExecuteReader();

            // With no rows, an empty list is returned rather than null.
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    Objects.OSSnapshot snap = new Objects.OSSnapshot();
                    snap.ProductName = (String)reader[0]; 
                    snap.Modified = (DateTime)reader[1];
                    retVal.Add(snap);
                }
            }
            reader.Close();

            return retVal;
        }

        // deletes an osimage if allowed to do so.
        public static void DeleteImage(Transaction tr, int imageid)
        {

            snap_image osim;
            // Retrieve throws NoRowsAffected when no image has this key, and that case returns
            // quietly, so deleting the same id twice is harmless.
            try
            {
                osim = new snap_image();
                osim.key_id = imageid;
                osim.Retrieve(tr);
            }
            catch(DataLayer.BaseLayer.NoRowsAffected)
            {
                return; // its already deleted!
            }
            
            snap_os os = new snap_os();

            // cant delete any of the system images
            os.key_id = osim.os_id;
            // The image's OS row decides protection: a null is_system counts as not system, and
            // true throws InvalidOperationException before any row is removed.
            os.Retrieve (tr);
            if (os.is_system != null)
            {
                if (os.is_system.Value)
                    throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Cannot delete the OSImage {0} because it is an BriveTor system image.", osim.name));
            }

            // Delta links where this image is the post image, and then those where it is the pre
            // image, are removed before the image row itself, so no mapping is left naming a
            // deleted image.
            dep_delta.RemoveAllPreImagesForPostImage(tr.DBL_Transaction, imageid);
            dep_delta.RemoveAllPostImagesForPreImage(tr.DBL_Transaction, imageid);

            snap_image.DeleteLoadedImage (tr.DBL_Transaction, imageid);
 
        }

        public static void RenameImage(Transaction tr, int imageid, String newname, String newdescription)
        {

            // Looks up every snap_image row whose image_id equals the given id and gives each the
            // same name and description; if none match, nothing changes.
            snap_image osim = new snap_image();
            osim.image_id = imageid;

            snap_image[] images = osim.Lookup(tr.DBL_Transaction);

            foreach (snap_image o in images)
            {
                o.name = newname;
                o.description = newdescription;
                o.Update (tr.DBL_Transaction);
            }
        }

        #region Support for UI

        // helper function for: SetDefaultPrePostImage
        private static bool DoesFamilyExist(String family, List<ImageDetails> deltarelations)
        {
            // Families are compared case-insensitively by upper-casing both sides.
            foreach (ImageDetails d in deltarelations)
            {
                if (d.image_family.ToUpper() == family.ToUpper()) return true;
            }

            return false;
        }

        // helper function for: SetDefaultPrePostImage
        private static List<ImageDetails> GetImagesForFamily(String family, DataTable table)
        {
            List<ImageDetails> retval = new List<ImageDetails>();

            // Scans the whole table on every call, so SetDefaultPrePostImage rescans once for each
            // new family it meets. image_id is parsed from its string form, and a non-numeric
            // value throws FormatException.
            foreach (DataRow r in table.Rows)
            {
                if (r["product_name"].ToString().ToUpper() == family.ToUpper())
                {
                    retval.Add(new ImageDetails (Int32.Parse(r["image_id"].ToString ()), r["name"].ToString (), r["product_name"].ToString ()));
                }
            }

            return retval;
        }

        // helper function for: SetDefaultPrePostImage
        private static ImageDetails ChooseDefaultImageInFamily(List<ImageDetails> imagesforfamily)
        {
            // Every name containing "DEFAULT IMAGE" in any case overwrites bestmatch, so the last
            // such image in list order wins. With no match the first image is used, and an empty
            // list gives null. Example: [Win A, Win Default Image 1, Win Default Image 2] yields
            // Win Default Image 2.
            ImageDetails bestmatch = null;
            bool defaultfound = false;

            foreach (ImageDetails details in imagesforfamily)
            {
                if (details.image_name.ToUpper().Contains("DEFAULT IMAGE"))
                {
                    bestmatch = details;
                    defaultfound = true;
                }
            }

            if (!defaultfound && imagesforfamily.Count > 0) bestmatch = imagesforfamily[0];

            return bestmatch;
        }

        // gets target images for the provided module
        public static List<OSImageItem> GetTargetImagesForModule (Transaction tr, int module_id)
        {
            // All module/OS family dependencies are fetched and then filtered to this module's
            // rows not flagged pre_os; only those rows' ImageIDs count as targets.
            List<ModuleOSDependancyItem> allmoduleosdependancies = RuleModule.GetModuleOSFamilies (tr);
            List<ModuleOSDependancyItem> moduleosdependanciesthismodule = new List<ModuleOSDependancyItem>();
            List<OSImageItem> allosimages = new List<OSImageItem>();
            List<OSImageItem> targetimages = new List<OSImageItem>();

            foreach (ModuleOSDependancyItem item in allmoduleosdependancies)
            {
                if (module_id == item.ModuleID)
                {
                    if (item.pre_os == false)
                        moduleosdependanciesthismodule.Add(item);
                }
            }

            // OSImages no longer required locks
            allosimages = OSSnapshot.GetAllOSImages(tr, false);

            // Matching every image against every kept dependency preserves the order of
            // GetAllOSImages, and an image is added once per dependency row that names it.
            foreach (OSImageItem osimage in allosimages)
            {
                foreach (ModuleOSDependancyItem dependancy in moduleosdependanciesthismodule)
                {
                    if (dependancy.ImageID == osimage.Imageid)
                    {
                        targetimages.Add(osimage);
                    }
                }
            }

            return targetimages;
        }
        
        // gets a list of ids of the target images for a particular module
        public static List<int> GetTargetImagesIdsForModule (int module_id, List<ModuleOSDependancyItem> allFamilyDependancies)
        {
            // Applies the same filter as GetTargetImagesForModule to a dependency list the caller
            // already loaded and returns only ids, so it makes no database calls and can be run
            // repeatedly over one fetched list.
            List<ModuleOSDependancyItem> dependanciesForModule = new List<ModuleOSDependancyItem>();
            List<int> targetImageIds = new List<int>();

            foreach (ModuleOSDependancyItem item in allFamilyDependancies)
            {
                if (module_id == item.ModuleID)
                {
                    if (item.pre_os == false)
                        dependanciesForModule.Add(item);
                }
            }

            foreach (ModuleOSDependancyItem d in dependanciesForModule)
            {
                targetImageIds.Add(d.ImageID);
            }
            return targetImageIds;
        }

        // gets the pre dependant images based on the delta mapping table for a given target image
        public static List<OSImageItem> GetPreImagesForTargetImage (Transaction tr, int image_id)
        {
            // Reads every deprecated delta mapping, keeps those whose post image is this target,
            // then returns the OS image items named as their pre images, in GetAllOSImages order.
            List<DeprecatedMappingItem> alldepitems = OSSnapshot.RetrieveDeprecatedDeltaMappings(tr);
            List<DeprecatedMappingItem> depmapping = new List<DeprecatedMappingItem>();
            List<OSImageItem> allosimages = new List<OSImageItem>();
            List<OSImageItem> preimages = new List<OSImageItem>();

            foreach (DeprecatedMappingItem item in alldepitems)
            {
                if (item.PostImageId == image_id)
                {
                    depmapping.Add(item);
                }
            }

            allosimages = OSSnapshot.GetAllOSImages(tr, false);

            foreach (OSImageItem osimage in allosimages)
            {
                foreach (DeprecatedMappingItem item in depmapping)
                {
                    if (item.PreImageId == osimage.Imageid)
                    {
                        preimages.Add(osimage);
                    }
                }
            }

            return preimages;
        }

        // gets the pre dependant images based on the delta mapping table for a given target image
        public static List<int> GetPreImageIdsForTargetImage(int image_id, List<DeprecatedMappingItem> alldepitems)
        {
            // Works like GetPreImagesForTargetImage but over a preloaded mapping list without
            // touching the database; ids come back in mapping order.
            List<int> AllPreImages = new List<int>();
            foreach (DeprecatedMappingItem item in alldepitems)
            {
                if (item.PostImageId == image_id)
                {
                    AllPreImages.Add(item.PreImageId);
                }
            }
            return AllPreImages;
        }

        #endregion

        #region Image Configuration Profiles
        
        public static List<Objects.ImageConfigurationProfile> GetImageConfigurationProfiles(Transaction tr)
        {
            List<Objects.ImageConfigurationProfile> profiles = new List<Objects.ImageConfigurationProfile>();
            // The profile helper is bound to this transaction, and the list it fetches replaces
            // the empty one allocated above.
            ImageConfigurationProfile profile = new ImageConfigurationProfile(tr);
            profiles = profile.FetchProfiles();
            return profiles;
        }

        public static ModuleImageConfiguration GetImageConfigurationForModule(Transaction tr, User user, String profile, String mod_identifier, Boolean get_images, Boolean use_loaded_snaphots)
        {
            ModuleImageConfiguration modImageConfig = new ModuleImageConfiguration();
            // The named profile and module identifier, together with get_images and
            // use_loaded_snaphots, are passed straight through to the profile helper, whose result
            // is returned.
            ImageConfigurationProfile profileobj = new ImageConfigurationProfile(tr);

            
            modImageConfig = profileobj.GetModuleImageConfigurationForModule(profile, mod_identifier, get_images, use_loaded_snaphots);
            return modImageConfig;
        }

        public static bool CreateImageConfigurationProfile(Transaction tr, String userid, String profilename, List<ModuleImageConfiguration> moduleImageConfigurations)
        {
            bool retval = false;

            return retval;
        }

        public static bool SaveImageConfigurationProfile(Transaction tr, Objects.ImageConfigurationProfile changedProfile)
        {
            bool retval = false;
            ImageConfigurationProfile profile = new ImageConfigurationProfile(tr);

            // Returns whatever UpdateImageConfigurationProfile reports for the changed profile.
            retval = profile.UpdateImageConfigurationProfile(changedProfile);
            return retval;
        }
        #endregion

        #region Default Pre/Post Images

        public static void SetDefaultPrePostImage(Transaction tr, int image_id)
        {
            // GetValidPrePostImages must return exactly two tables: table 0 holds candidate pre
            // images and table 1 candidate post images, each with product_name, image_id and name
            // columns. Any other count throws before anything is changed.
            DataSet prepostimages = snap_image.GetValidPrePostImages(tr.DBL_Transaction, image_id);
            if (prepostimages.Tables.Count != 2) throw new Exception("SetDefaultPrePostImage in BOL.Platform did not have the correct number of tables returned from the SQL Query to find valid Pre and Post Images. This means the SQL query has changed and the supporting code has not been updated.");

            #region Process Pre Images

            List<ImageDetails> predependencies = new List<ImageDetails>();

            // For each row whose family has no pick yet, all of that family's images in the table
            // are gathered and one default is chosen, giving one pre image per family. Example:
            // rows XP-A, XP-B and W7-A yield two picks, and the XP-B row is skipped because XP is
            // already present.
            foreach (DataRow r in prepostimages.Tables[0].Rows)
            {
                if (!Platform.DoesFamilyExist(r["product_name"].ToString(), predependencies))
                {
                    List<ImageDetails> allimages = Platform.GetImagesForFamily(r["product_name"].ToString(), prepostimages.Tables[0]);
                    ImageDetails defaultiamge = Platform.ChooseDefaultImageInFamily(allimages);
                    if (defaultiamge != null)
                        predependencies.Add(defaultiamge);
                }
            }

            // remove current pre dependencies
            dep_delta.RemoveAllPreImagesForPostImage(tr.DBL_Transaction, image_id);

            // The old pre links were cleared just above, so the image ends with exactly one
            // dep_delta row per chosen family, with this image on the post side.
            foreach (ImageDetails img in predependencies)
            {
                dep_delta delta = new dep_delta();
                delta.pre_image_id = img.image_id;
                delta.post_image_id = image_id;
                delta.Create(tr.DBL_Transaction);
            }

            #endregion

            #region Process Post Images

            List<ImageDetails> postdependencies = new List<ImageDetails>();

            // Mirrors the pre pass over table 1; here each chosen image becomes a post image of
            // this one.
            foreach (DataRow r in prepostimages.Tables[1].Rows)
            {
                if (!Platform.DoesFamilyExist(r["product_name"].ToString(), postdependencies))
                {
                    List<ImageDetails> allimages = Platform.GetImagesForFamily(r["product_name"].ToString(), prepostimages.Tables[1]);
                    ImageDetails defaultiamge = Platform.ChooseDefaultImageInFamily(allimages);
                    if (defaultiamge != null)
                        postdependencies.Add(defaultiamge);
                }
            }

            // remove current post dependencies
            dep_delta.RemoveAllPostImagesForPreImage(tr.DBL_Transaction, image_id);

            // Links where this image is the pre image were cleared first, so the new rows replace
            // rather than add to them.
            foreach (ImageDetails img in postdependencies)
            {
                dep_delta delta = new dep_delta();
                delta.pre_image_id = image_id;
                delta.post_image_id = img.image_id;
                delta.Create(tr.DBL_Transaction);
            }

            #endregion

        }

        #endregion

        /// <summary>
        /// Runs a fixed list of maintenance functions. Each one receives its own most recent
        /// recorded run, or null, so it can decide whether it is due, and each outcome is saved as
        /// a new db_maintenance row on the outer transaction.
        /// </summary>
        private class Maintenance : HoldsTransaction
        {
            private ProcessingTask _task;
            /// <summary>
            /// Keyed by the function's method name, and filled by GetLatestMaintenanceRuns before
            /// any function runs.
            /// </summary>
            private Dictionary<string, DataLayer.EntityLayer.db_maintenance> _latest_runs = new Dictionary<string, db_maintenance>();

            public Maintenance(Transaction tr, ProcessingTask task)
                : base(tr)
            {
                _task = task;
            }

            public void Run()
            {
                _task.UpdateProgress("Retrieving details of previous maintenance runs", "", 0);

                // Must come before the loop so RunMethod can find each function's previous run.
                GetLatestMaintenanceRuns();

                List<Action<Transaction, db_maintenance>> functions = new List<Action<Transaction, db_maintenance>>();

                // add some functions here
                functions.Add (gen_upload_cleanup);

                int i = 0;

                foreach (Action<Transaction, db_maintenance> action in functions)
                {
                    _task.UpdateProgress(String.Format("Running function: {0}", action.Method.Name), "", (byte)((i * 100) / functions.Count));
                    RunMethod(action);
                }

                _task.UpdateProgress("Complete", "", 100);
            }

            private void RunMethod(Action<Transaction, db_maintenance> named_fn)
            {

                // The method name is the key that ties a run to its history, so renaming a
                // maintenance function makes it look as if it had never run.
                String method_name = named_fn.Method.Name;

                db_maintenance last_run = null;
                // TryGetValue leaves last_run null when the function has no earlier run.
                _latest_runs.TryGetValue(method_name, out last_run);

                db_maintenance current_run = new db_maintenance();
                current_run.name = method_name;
                current_run.start = DateTime.UtcNow;
                current_run.failed = false;

                // Each function gets a separate medium-length transaction from the same database
                // configuration, so its work commits independently of the outer transaction.
                using (ServiceHelper helper = new ServiceHelper(base.Transaction.DBL_Transaction.DBConfiguration))
                {
                    helper.BeginTran(Transaction.TransactionLengthEnum.Medium);
                    try
                    {
                        named_fn(helper.Transaction, last_run);
                    }
                    catch (Exception ex)
                    {
                        // The exception message becomes the run's result and failed is set. The
                        // helper transaction is still committed afterwards, so any work done
                        // before the throw is kept.
                        current_run.result = ex.Message;
                        current_run.failed = true;
                    }
                    helper.CommitTran();
                }

                current_run.end = DateTime.UtcNow;
                // The run record goes on the outer transaction after the function's own
                // transaction has committed, with UTC start and end times.
                current_run.Create(base.Transaction);
            }


            private void GetLatestMaintenanceRuns()
            {
                // Dictionary.Add throws ArgumentException if GetLatestRuns returns two rows with
                // the same name.
                _latest_runs.Clear();
                foreach (db_maintenance run in db_maintenance.GetLatestRuns(base.Transaction))
                    _latest_runs.Add(run.name, run);
            }

            #region The Maintenance Functions

            private enum DbMaintenanceStatus
            {
                Success,
                Failure
            }

            private static void gen_upload_cleanup(Transaction transaction, db_maintenance last_run)
            {
                // The function skips when the last run started less than a whole day ago. Days
                // truncates, so 23 hours gives 0 and returns, while 25 hours gives 1 and abandoned
                // upload data is deleted. A null last_run always proceeds.
                if (last_run != null)
                {
                    if ((DateTime.UtcNow - last_run.start).Days < 1)
                        return;
                }
                gen_upload_data.DeleteAbandonedData(transaction);
            }

            #endregion
        }

        public static void PerformMaintenance(Transaction transaction, ProcessingTask task)
        {
            // The exclusive application lock named db_maintenance_lock, with a one-second timeout,
            // keeps two maintenance runs from overlapping, and it is released when the using block
            // ends.
            using (AppLock app_lck = AppLock.Acquire(transaction, "db_maintenance_lock", AppLock.LockMode.Exclusive, new TimeSpan(0, 0, 1)))
            {
                Maintenance maintenance = new Maintenance (transaction, task);
                maintenance.Run();
            }
        }

        // gets the os image from the id if it exists.
        internal static OSImageItem GetImage(int image_id, Transaction transaction)
        {
            // Passes through to OSSnapshot.GetOSImage with the arguments in swapped order.
            return BriveTor.ASM.BusinessLogic.OSSnapshot.GetOSImage(image_id, transaction);
        }

        public static Objects.ImageConfigurationProfile UpdateProfileWithDefaults(Transaction tr, Objects.ImageConfigurationProfile profile)
        {
            ImageConfigurationProfile profileImpl = new ImageConfigurationProfile(tr);
            // The profile passed in is filled with defaults in place and then returned as the same
            // object.
            profileImpl.UpdateProfileWithDefaults(profile);
            return profile;
        }

        /// <summary>
        /// integrations functionality
        /// </summary>
        public static BriveTor.ASM.BusinessLogic.Objects.Platform GetPlatformLicensing(Transaction transaction)
        {
            Objects.Platform platformEntitlements = new Objects.Platform();

            // TrialLicense starts true and is overwritten once the license client has been
            // queried.
            platformEntitlements.TrialLicense = true;
            using (var licenseClient = new LicenseClientFactory().GetLicenseClient(transaction))
            {
                platformEntitlements.SubscriptionAdvantageDate = licenseClient.GetSADate();
                var licenseEntitlements = licenseClient.UnexpiredEntitlements();
                foreach (var entitlement in licenseEntitlements)
                {
                    // EnterpriseLicensed is set when any unexpired entitlement's module matches
                    // either name, compared case-insensitively, and the loop stops at the first
                    // match.
                    if (string.Compare(entitlement.Module, "SBC Manager", true) == 0 || string.Compare(entitlement.Module, "Virtualisation Manager", true) == 0)
                    {
                        platformEntitlements.EnterpriseLicensed = true;
                        break;
                    }
                }
                // Trial means no retail entitlement has ever been held, whether or not any current
                // entitlement is unexpired.
                platformEntitlements.TrialLicense = !licenseClient.HasHadRetailEntitlements();
            }
            return platformEntitlements;
        }
    }

    /// <summary>
    /// Works in two modes. Queue creates a queued task and adds a processing-queue item for it. Run
    /// either loads the task from a given queue item or creates a fresh one, then hands it to a
    /// processor that calls ProcTaskWorker.
    /// </summary>
    public class PerformMaintenanceQueueHandler : HoldsTransaction
    {
        /// <summary>
        /// Set only by the second constructor; when present, Run loads the task from this queue
        /// item instead of creating one.
        /// </summary>
        private int? _queue_id;

        public PerformMaintenanceQueueHandler(Transaction tr)
            : base(tr)
        {
        }

        public PerformMaintenanceQueueHandler(Transaction tr, int queue_id)
            : base(tr)
        {
            _queue_id = queue_id;
        }

        public int Queue()
        {
            prod_task task = CreateTask(true);

            // The new task's key_id is stored in the queue item, which lets InitFromQueue find the
            // task later, and it is also returned to the caller.
            ProcessingQueue.AddQueueItem(base.Transaction, task.key_id, null, ProcessingQueueItem.ProductOperation.PlatformMaintenance);
            return task.key_id;
        }

        public int? Run()
        {
            ProcessingTaskProcessor processor = new ProcessingTaskProcessor(ProcTaskWorker, base.Transaction);

            prod_task task = _queue_id != null ? InitFromQueue() : CreateTask(false);

            // Null here means the queue item had no task id or named a task that does not exist,
            // and the item has already been marked Failed.
            if (task == null)
                return null; // queue item was not found;

            processor.Start(task);
            return task.key_id;
        }

        private prod_task InitFromQueue()
        {
            // Asks for this item from the processing queue with the ReadyForProcessing status.
            ProcessingQueueItem item = ProcessingQueue.GetSingleQueueItem(base.Transaction, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.ReadyForProcessing);

            if (item.TaskID == null)
            {
                ProcessingQueue.UpdateQueueItemStatus(base.Transaction, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                return null; // could not get the task id. This is really really bad but its set to fail without an exception.
            }

            prod_task task = new prod_task();
            task.task_id = item.TaskID.Value;
            prod_task[] tasks = task.Lookup(base.Transaction);

            if (tasks.Length == 0)
            {
                ProcessingQueue.UpdateQueueItemStatus(base.Transaction, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                return null; // no task found, this really really bad, but its set to fail without an exception.
            }

            task = tasks[0];

            // On success the item's status moves from ReadyForProcessing to Queued before the task
            // is returned.
            ProcessingQueue.UpdateQueueItemStatus(base.Transaction, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Queued);
            return task;
        }

        private prod_task CreateTask(bool queued)
        {
            prod_task task = new prod_task();
            task.product_id = Configuration.ASM_PRODUCT_ID;
            task.task_status_id = prod_task_status.Queued(base.Transaction);
            // When queued is true, detail and name get a "Queued - " prefix and the major and
            // minor texts are filled; when false, those texts stay empty.
            task.detail = String.Format("{0}DB Maintenance", queued ? "Queued - " : "");
            task.major_text = queued ? "DB Maintenance Queued..." : "";
            task.minor_text = queued ? "DB MaintenanceQueued..." : "";
            task.name = String.Format("{0}DB Maintenance Task", queued ? "Queued - " : "");
            task.purpose = "Performs data maintenance on the database";
            task.result = "";
            task.end = null;
            // The task records the name of the user who is currently authenticated.
            task.login = new AuthenticatedUser().Name;
            task.Create(base.Transaction);
            return task;
        }

        private void ProcTaskWorker(int task_id, Transaction transaction, object[] state)
        {
            // Runs on its own medium-length transaction: the status is set to Running, maintenance
            // runs, then the status becomes Completed with a UTC end time, and everything commits
            // together. If maintenance throws, the Completed status and the commit are never
            // reached.
            using (ServiceHelper helper = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration))
            {
                helper.BeginTran(Transaction.TransactionLengthEnum.Medium);
                ProcessingTask task = new ProcessingTask(helper.Transaction, task_id);

                task.DELEntity.task_status_id = prod_task_status.Running(helper.Transaction.DBL_Transaction);
                task.UpdateProgress();

                Platform.PerformMaintenance(helper.Transaction, task);

                task.DELEntity.task_status_id = prod_task_status.Completed(helper.Transaction.DBL_Transaction);
                task.DELEntity.end = DateTime.UtcNow;
                task.UpdateProgress();

                helper.CommitTran();
            }
        }

    }
}
