using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using System.IO;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Full access to metadata
    /// This is *not* the same as the friendly name server (ApplicationAlias)
    /// </summary>
    public static class ApplicationAdmin
    {

        /// <summary>
        /// Read metadata for an application + query is_up_to_date for the cache
        /// </summary>
        /// <param name="token"></param>
        /// <param name="sticky_ids"></param>
        /// <param name="hash"></param>
        /// <param name="is_up_to_date"></param>
        /// <returns></returns>
        public static List<ASM.BusinessLogic.Objects.Application> Read(string token, List<int> sticky_ids, ref string hash, out bool is_up_to_date)
        {
            // Every method here follows one pattern: build the helper from the token, begin a
            // transaction, make the call, commit. CommitTran is reached only when the call returns
            // normally.
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                Application app;
                List<ASM.BusinessLogic.Objects.Application> ret;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                app = new Application(sh.Transaction);
                // Starts as an empty list, so an up-to-date cache returns an empty list rather
                // than null.
                ret = new List<ASM.BusinessLogic.Objects.Application>();

                // hash is passed by ref, so the cache check can hand a new value back to the
                // caller.
                is_up_to_date = Application.CacheIsUptoDate(sh.Transaction, ref hash);

                // Applications are read only when the caller's cache is stale.
                if (!is_up_to_date)
                    ret = app.Read(
                        ApplicationId.BuildListFromInts(sticky_ids, false)
                    );
                // end Core application calls - return required

                sh.CommitTran();
                return ret;
            }
        }

        /// <summary>
        /// Read a list of applications based upon the specified filter
        /// </summary>
        /// <param name="token"></param>
        /// <param name="filterBy"></param>
        /// <param name="filter_value"></param>
        /// <param name="orderBy"></param>
        /// <param name="count"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static List<ASM.BusinessLogic.Objects.Application> Read(string token, ApplicationFilterBy filterBy, object filter_value, ApplicationFilterBy orderBy, int count, int offset)
        {
            // Filter, order, count and offset are passed through unchanged; any paging rules are
            // applied by Application.Read.
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                List<ASM.BusinessLogic.Objects.Application> apps;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                apps = Application.Read(sh.Transaction, filterBy, filter_value, orderBy, count, offset);
                // end Core application calls - return required

                sh.CommitTran();
                return apps;
            }
        }

        /// <summary>
        /// Read the state of a series of applications
        /// </summary>
        /// <param name="token"></param>
        /// <param name="applicationIds"></param>
        /// <param name="moduleIds"></param>
        /// <returns></returns>
        public static List<ASM.BusinessLogic.Objects.ApplicationRuleModuleState> ReadApplicationStates(string token, List<int> applicationIds, List<int> moduleIds)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                List<ASM.BusinessLogic.Objects.ApplicationRuleModuleState> retVal;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                retVal = Application.ReadApplicationStates(sh.Transaction, applicationIds, moduleIds);
                // end Core application calls - return required

                sh.CommitTran();
                return retVal;
            }
        }

        #region Delete

        /// <summary>
        /// Mark a batch of applications for deletion
        /// </summary>
        /// <param name="token"></param>
        /// <param name="sticky_ids"></param>
        public static ASM.BusinessLogic.Objects.ProcessingTask Delete(string token, List<int> sticky_ids)
        {
            // Deletion is returned as a ProcessingTask rather than done here; the token is passed
            // on to the task as well.
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                ASM.BusinessLogic.Objects.ProcessingTask ret;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                ret = Application.DeleteInProcessingTask(
                    sh.Transaction,
                    ApplicationId.BuildListFromInts(sticky_ids, false),
                    token
                );
                // end Core application calls - return required

                sh.CommitTran();
                return ret;
            }
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Convert GUIDs to their corresponding sticky ids
        /// </summary>
        /// <param name="token"></param>
        /// <param name="guidlist"></param>
        /// <returns>List of sticky ids</returns>
        public static List<int> ConvertGUIDListToAppSIDs(string token, List<String> guidlist)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                List<int> ret;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                ret = Application.ConvertGUIDListToAppSIDs(sh.Transaction, guidlist);
                // end Core application calls - return required

                sh.CommitTran();
                return ret;
            }
        }

        /// <summary>
        /// Filter a list of GUIDs based upon those which exist against fingerprint source paths.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="guidList"></param>
        /// <returns></returns>
        public static List<String> FilterGuidsByFingerprints(string token, List<String> guidList)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                List<string> ret;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                ret = Application.FilterGuidsByFingerprints(sh.Transaction, guidList);
                // end Core application calls - return required

                sh.CommitTran();
                return ret;
            }
        }
        #endregion

        #region Load

        /// <summary>
        /// Retrieve the valid schema for a profile / ICE load
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static DataSet GetValidSchemaDefinition(string token)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                DataSet ret;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                ret = Application.GetValidSchemaDefinition();
                // end Core application calls - return required

                sh.CommitTran();
                return ret;
            }
        }

        /// <summary>
        /// Load ICE data onto an application
        /// </summary>
        /// <param name="token"></param>
        /// <param name="app_id"></param>
        /// <param name="profile_name"></param>
        /// <param name="profile_desc"></param>
        /// <param name="gzipped_dataset"></param>
        /// <returns></returns>
        public static ASM.BusinessLogic.Objects.ProcessingTask LoadICE(string token, int app_id, string profile_name, string profile_desc, byte[] gzipped_dataset)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // The payload is decompressed before the transaction begins, so a bad gzip stream
                // fails without opening one.
                byte[] xml_bytes;
                int xml_length;
                Compression.UnGzipBytes(gzipped_dataset, out xml_bytes, out xml_length);
                // Decoded as UTF-16 (Encoding.Unicode), and only the first xml_length bytes are
                // used. The buffer may be longer than the data it holds.
                string profileXml = System.Text.Encoding.Unicode.GetString(xml_bytes, 0, xml_length);

                // created enclosing scope
                ASM.BusinessLogic.Objects.ProcessingTask pt;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                var app = new Application(sh.Transaction);
                // app_id is treated as a sticky application id.
                pt = app.LoadICE(new ApplicationId((StickyApplicationId)app_id), profile_name, profile_desc, profileXml, token);
                // end Core application calls - return required

                sh.CommitTran();
                return pt;
            }
        }

        /// <summary>
        /// Load MSI files onto an application
        /// </summary>
        /// <param name="token"></param>
        /// <param name="src_file"></param>
        /// <param name="gzipped_known_msi_tables"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public static int LoadEx
        (
            string token,
            string src_file,
            string original_src_file,
            bool src_is_signed,
            Stream gzipped_known_msi_tables,
            Stream gzipped_unknown_msi_tables,
            bool replace_existing,
            string import_errors,
            bool src_was_cached_msi,
            bool src_from_vm,
            bool loaded_msi_was_input_file,
            bool isWebApplication,
            string guid_identifier,
            long? installation_id,
            AttributeValue[] attributes
        )
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);
                // The task takes the database configuration from the current transaction along
                // with both gzipped table streams.
                var task = new Application.MsiLoadTask(
                    src_file,
                    original_src_file,
                    src_is_signed,
                    gzipped_known_msi_tables,
                    gzipped_unknown_msi_tables,
                    replace_existing,
                    import_errors,
                    src_was_cached_msi,
                    src_from_vm,
                    loaded_msi_was_input_file,
                    isWebApplication,
                    guid_identifier,
                    installation_id,
                    attributes,
                    sh.Transaction.DBL_Transaction.DBConfiguration
                );

                // When the processing queue is enabled, the task is only queued and the result
                // comes from Queue. Otherwise it is loaded now. Either way the work commits in
                // this one short transaction.
                int application_id = ProcessingQueue.IsQueueEnabled(sh.Transaction)
                    ? task.Queue(sh.Transaction)
                    : task.Load(sh.Transaction, token);

                sh.CommitTran();

                return application_id;
            }
        }

        /// <summary>
        /// Load a queued MSI item onto an application
        /// </summary>
        /// <param name="token"></param>
        /// <param name="queued_item_id"></param>
        /// <returns></returns>
        public static int LoadEx(string token, int queued_item_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);
                // A previously queued item is rebuilt from its id and always loaded directly,
                // whatever the queue setting.
                var task = new Application.MsiLoadTask(sh.Transaction.DBL_Transaction.DBConfiguration, queued_item_id);
                int application_id = task.Load(sh.Transaction, token);
                sh.CommitTran();

                return application_id;
            }
        }

        /// <summary>
        /// Attach extra data (which is passed as a byte array)
        /// </summary>
        /// <param name="guid_identifier"></param>
        /// <param name="identifier"></param>
        /// <param name="gzipped_data"></param>
        public static int AttachExtraDataEx(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                var app = new Application(sh.Transaction);
                // The same queue switch as LoadEx applies; only the queued path takes the token.
                int retVal = ProcessingQueue.IsQueueEnabled(sh.Transaction)
                    ? app.Queue_AttachExtraDataEx(sh.Transaction, token, guid_identifier, identifier, context, src_path, gzipped_data)
                    : app.AttachExtraDataEx(sh.Transaction, guid_identifier, identifier, context, src_path, gzipped_data);

                sh.CommitTran();
                return retVal;
            }
        }
        
        /// <summary>
        /// Attach extra data (which is passed as a byte array) from the processing queue
        /// </summary>
        /// <param name="token"></param>
        /// <param name="queue_item_id"></param>
        public static int AttachExtraDataFromQueue(string token, int queue_item_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                var app = new Application(sh.Transaction);
                // Counterpart of the queued path of AttachExtraDataEx; processes one queued item
                // by id.
                int retVal = app.AttachExtraDataEx_FromQueue(sh.Transaction, queue_item_id);
                sh.CommitTran();
                return retVal;
            }
        }

        #endregion

        #region Ultility Functions (Selections)

        public static List<ASM.BusinessLogic.Objects.Application> GetAllSelectedApplications(string token, int? selectionId)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // Reading the selection and converting it use two separate long transactions; the
                // first is committed before the second begins.
                sh.BeginTran(TransactionLengthEnum.Long);

                var apps = Application.GetAllUserSelectedApplications(sh.Transaction, selectionId);

                sh.CommitTran();

                sh.BeginTran(TransactionLengthEnum.Long);

                // Each business-layer Application is converted with an explicit cast into the
                // service object type.
                var apps_objects = apps.ConvertAll(app => (ASM.BusinessLogic.Objects.Application)app);

                sh.CommitTran();

                return apps_objects;
            }
        }

        public static int GetImportedApplicationsCount(string token)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // No transaction is begun or committed here; the count is read through
                // sh.Transaction as the helper holds it.
                var apps = Application.GetImportedApplicationsCount(sh.Transaction);

                return apps;
            }
        }
     
        #endregion

        #region Methods from Live Customer

        /// <summary>
        /// Attach extra data (which is passed as a byte array)
        /// </summary>
        /// <param name="sticky_app_id"></param>
        /// <param name="identifier"></param>
        /// <param name="gzipped_data"></param>
        public static void AttachExtraData(string token, int sticky_app_id, string identifier, string context, string src_path, byte[] gzipped_data)
        {
            byte[] data;
            int length;
            // Decompression happens before the helper is built from the token, so a bad gzip
            // stream fails first.
            Compression.UnGzipBytes(gzipped_data, out data, out length);

            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                // This variant targets an application by sticky id, whereas AttachExtraDataEx is
                // keyed by guid_identifier.
                var app = new Application(sh.Transaction, new ApplicationId((StickyApplicationId)sticky_app_id));
                app.AttachExtraData(sh.Transaction, identifier, context, src_path, data);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Search for possible fingerprint matches
        /// </summary>
        /// <param name="application_details"></param>
        /// <returns></returns>
        public static List<List<ASM.BusinessLogic.Objects.Application>> Search(string token, List<ASM.BusinessLogic.Objects.Application> application_details)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // created enclosing scope
                List<List<ASM.BusinessLogic.Objects.Application>> retVal;
                // End Core application code

                sh.BeginTran(TransactionLengthEnum.Short);

                // Core application calls
                var app = new Application(sh.Transaction);
                retVal = app.Search(application_details);
                // end Core application calls - return required

                sh.CommitTran();
                return retVal;
            }
        }


        /// <summary>
        /// Load Operating System snapshots
        /// </summary>
        /// <param name="token"></param>
        /// <param name="gzipped_os_snap_xml"></param>
        /// <returns></returns>
        public static ASM.BusinessLogic.Objects.ProcessingTask LoadOSSnapshotZipped(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // execute the un-zipping here...

                Stream unzipped_os_snap_stream = Compression.UnGzipBytesToStream(gzipped_os_snap_xml);

                sh.BeginTran(TransactionLengthEnum.Short);
                var os = new OSSnapshot();
                ProcessingTask ret = os.Load(sh.Transaction, unzipped_os_snap_stream, true, overwriteexisting, existingosid, imagename, imagedescription);
                sh.CommitTran();
                // An explicit cast turns the business ProcessingTask into the service object type.
                return (ASM.BusinessLogic.Objects.ProcessingTask)ret;
            }
        }

        #endregion

        #region Refresh Unanalysed Application Image Combinations

        /// <summary>
        /// This function refreshes all the applications which have unanalysed application image combinations.
        /// For example, when a new OS image has been loaded on an existing application group,
        /// Run this function to retarget the applications to the new image
        /// </summary>
        /// <param name="token"></param>
        public static void RefreshUnanalysedApplicationImageCombinations(string token)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // A long transaction is used because the refresh covers all applications with
                // unanalysed combinations.
                sh.BeginLongTran();

                Application.RefreshUnanalysedApplicationImageCombinations(sh.Transaction);
                sh.CommitTran();
            }
        }

        #endregion

        #region Selections

        /// <summary>
        /// Retrieves an assigned selection
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selectionName"></param>
        /// <returns></returns>
        public static List<int> GetSelection(string token, string selectionName)
        {
            var result = new List<int>();
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                var selectionList = ApplicationsHelper.GetSelection(sh.Transaction, selectionName);
                // GetSticky needs the open transaction. ToList forces every conversion before
                // CommitTran, whereas a lazy Select would run after the commit.
                result = selectionList.Select(a => (int)a.GetSticky(sh.Transaction)).ToList();
                sh.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// The method performs a GetSelection based on the passed in the Selection Object instead of a string name
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selection"></param>
        /// <returns>The inner applications as a list of sticky id's</returns>
        public static List<int> GetSelection(string token, Selection selection)
        {
            var result = new List<int>();
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                var selectionList = ApplicationsHelper.GetSelection(sh.Transaction, selection);
                // ToList is required here for the same reason as in the name-based overload: each
                // sticky lookup must run before the commit.
                result = selectionList.Select(a => (int)a.GetSticky(sh.Transaction)).ToList();
                sh.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// Deletes an assigned selection, applications are not deleted
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selectionName"></param>
        /// <returns></returns>
        public static bool DeleteSelection(string token, string selectionName)
        {
            var result = false;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                // Only the selection is removed; the applications in it stay.
                result = ApplicationsHelper.DeleteSelection(sh.Transaction, selectionName);
                sh.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// Deletes an assigned selection, applications are not deleted
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selection"></param>
        /// <returns></returns>
        public static bool DeleteSelection(string token, Selection selection)
        {
            var result = false;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                result = ApplicationsHelper.DeleteSelection(sh.Transaction, selection);
                sh.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// Assigns a selection to the collection of applications passed in
        /// </summary>
        /// <param name="token"></param>
        /// <param name="applicationIds"></param>
        /// <param name="selectionName"></param>
        /// <returns></returns>
        public static int SetSelection(string token, List<int> applicationIds, string selectionName)
        {
            int result;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                // Sticky ids are turned into ApplicationIds inside the transaction, before the
                // selection is assigned.
                result = ApplicationsHelper.SetSelection(sh.Transaction, selectionName, ApplicationId.BuildListFromSticky(sh.Transaction, applicationIds));
                sh.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// Assigns a selection to the collection of applications passed in
        /// </summary>
        /// <param name="token"></param>
        /// <param name="applicationIds"></param>
        /// <param name="selection"></param>
        /// <returns></returns>
        public static int SetSelection(string token, List<int> applicationIds, Selection selection)
        {
            int result;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginShortTran();
                // Same order as the name-based overload: ids are resolved first, then the
                // selection is assigned within one transaction.
                result = ApplicationsHelper.SetSelection(sh.Transaction, selection, ApplicationId.BuildListFromSticky(sh.Transaction, applicationIds));
                sh.CommitTran();
            }
            return result;
        }
		#endregion
    }
}
