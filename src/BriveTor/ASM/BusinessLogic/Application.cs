/*
 * Wraps an application database entity as a business object and adds operations that attach extra
 * data to an application, load ICE validation results, build a schema DataSet and check whether
 * cached views are stale. Long-running work follows one pattern: a public method creates a
 * prod_task row under the current user's login and hands a static worker plus an object[] state to
 * ProcessingTaskProcessor. The worker then opens its own ServiceHelper transaction, updates the
 * task's progress and status, and commits. Extra data arrives in one of three ways: directly in
 * the caller's transaction (AttachExtraData), as a started task (AttachExtraDataEx), or through
 * the processing queue (Queue_AttachExtraDataEx, later AttachExtraDataEx_FromQueue). In each case
 * an asm_application_data row keyed by application and identifier is created or updated and then
 * offered to the same two data-context filters. An ApplicationId is converted to a transient id
 * wherever a database key is needed.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    //
    // *** Application class ***
    //
    public partial class Application : BriveTor.ASM.Common.BusinessLogic.Entity<BriveTor.ASM.DataLayer.EntityLayer.asm_application>
    {
        #region Private Member
        /// <summary>
        /// Identity of the wrapped application. Every constructor sets it except the
        /// transaction-only one, where it stays null, so ApplicationId, and the methods that pass
        /// it on, need one of the other constructors.
        /// </summary>
        private readonly BriveTor.ASM.Common.BusinessLogic.ApplicationId _application_id;
        /// <summary>
        /// Schema description read by GetValidSchemaDefinition. Each element is an object[] of
        /// table name, table Mandatory flag and an object[] of columns. Each column is an object[]
        /// of name, CLR type name, allow-null flag, max length, Mandatory, Included and primary-key
        /// flag, in that order.
        /// </summary>
        private static readonly object[] _valid_schema;
        #endregion

        #region Constructors
        // Public generic parameterless constructor method
        public Application(Transaction transaction)
            : base(transaction)
        {
        }
        
        // Public parameterized constructor method (uses TransientApplicationId)
        public Application(Transaction transaction, BriveTor.ASM.Common.BusinessLogic.ApplicationId id)
            : base(transaction, (int)id.GetTransient(transaction))
        {
            // The base class receives the transient form of the id, while the id is kept here as
            // passed in, so the ApplicationId property returns the caller's value.
            _application_id = id;
        }

        // Public parameterized constructor method (uses TransientApplicationId)
        public Application(Transaction transaction, BriveTor.ASM.Common.BusinessLogic.ApplicationId id, BriveTor.ASM.DataLayer.EntityLayer.asm_application entity)
            : base(transaction)
        {
            // Takes an entity the caller has already loaded; nothing here checks that it belongs
            // to the given id.
            _application_id = id;
            DELEntity = entity;
        }

        // This method loads the entity into the BE object
        public Application(Transaction transaction, asm_application entity)
            : base(transaction, entity)
        {
            // The id is rebuilt from the entity's application_id, which is treated as a transient
            // id.
            _application_id = new BriveTor.ASM.Common.BusinessLogic.ApplicationId((TransientApplicationId)entity.application_id);
        }
        #endregion

        #region Public properties
        public ApplicationId ApplicationId
        {
            get
            {
                return _application_id;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Serialises the document through an ASCII XmlTextWriter into a memory stream, then reads
        /// the bytes back as text.
        /// </summary>
        private static string GetDocumentAsString(XDocument document)
        {
            Stream stream = new MemoryStream();
            using (XmlWriter xw = new XmlTextWriter(stream, Encoding.ASCII))
            {
                document.Save(xw);
                // Flushing pushes the writer's buffered output into the stream before it is read.
                xw.Flush();
                var reader = new StreamReader(stream);
                // Writing leaves the position at the end of the stream; without this rewind
                // ReadToEnd would return an empty string.
                stream.Seek(0, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Builds a single task_data element whose attributes carry the flags and ids. For example,
        /// isReimport true, refreshReportingRep false, appId 42 and appStickyId null give
        /// isReimport="true" applicationId="42" stickyAppId="" refreshReportingRepository="false";
        /// a missing id becomes an empty attribute, not an absent one.
        /// </summary>
        private static XDocument GenerateTaskDataXml(bool isReimport, bool refreshReportingRep, int? appId, int? appStickyId)
        {
            XDocument xml = new XDocument(
                new XDeclaration("1.0", "utf-8", null), 
                new XElement("task_data",
                    new XAttribute("isReimport", isReimport),
                    new XAttribute("applicationId", appId.HasValue ? appId.ToString() : string.Empty),
                    new XAttribute("stickyAppId", appStickyId.HasValue ? appStickyId.ToString() : string.Empty),
                    new XAttribute("refreshReportingRepository", refreshReportingRep)
                    )
            );
            return xml;
        }
        #endregion

        #region Public Methods
        // Check to see if the cached views are up to date
        public static bool CacheIsUptoDate(Transaction aTran, ref string current_hash)
        {
            string past_hash;
            string new_hash;

            // Get the new hash
            past_hash = asm_application.Hash(aTran);
            // The fingerprint is the plain concatenation of four per-table hashes, so a change in
            // any of the four tables changes the result.
            past_hash += asm_sticky_application.Hash(aTran);
            past_hash += asm_sticky_application_state.Hash(aTran);
            past_hash += fin_product.Hash(aTran);
            new_hash = past_hash;

            // current_hash is overwritten on both branches. For example, a first call with null
            // returns false and stores the concatenation, and a second call with no table changes
            // then returns true.
            if (new_hash == current_hash)
            {
                // Update the new hash
                current_hash = new_hash;

                // No need to recache
                return true;
            } 

            // Update the new hash
            current_hash = new_hash;

            // Need to recache
            return false;
        }
        #endregion

        #region Public internal-methods
        #region Business - Business Logic Helper
        /// <summary>
        /// Wraps the entity in this business object and casts it to the Objects.Application type
        /// for callers in the business layer.
        /// </summary>
        internal static BriveTor.ASM.BusinessLogic.Objects.Application Convert(Transaction tr, asm_application app)
        {
            return (BriveTor.ASM.BusinessLogic.Objects.Application)new Application(tr, app);
        }
        #endregion
        #endregion

        #region Public static methods
        #region General
        /// <summary>
        /// Any id whose constructor throws is skipped without logging, so the list can be shorter
        /// than the input; the remaining entries keep the input order.
        /// </summary>
        internal static List<Application> BuildListFromIds(Transaction tr, List<ApplicationId> application_ids)
        {
            var result = new List<Application>();

            foreach (ApplicationId id_loop in application_ids)
            {
                try
                {
                    var tmp = new Application(tr, id_loop);
                    result.Add(tmp);
                }
                catch (Exception)
                {
                    // Ignore...
                }
            }

            return result;
        }

        // This return a DataSet containing the basic schema
        public static DataSet GetValidSchemaDefinition()
        {
            // Turns each _valid_schema entry into a DataTable in array order, copying column
            // types, nullability, string lengths, extended properties and the primary key.
            DataSet ds = new DataSet("BriveTor.ASMValidMsiSchema");

            DataTable tbl;
            List<DataColumn> primary_keys;
            foreach (object[] tbl_loop in _valid_schema)
            {
                // The table's Mandatory flag is stored as an extended property, not as a DataTable
                // setting, so consumers must read it from ExtendedProperties.
                tbl = new DataTable((string)tbl_loop[0]);
                tbl.ExtendedProperties.Add("Mandatory", tbl_loop[1]);
                primary_keys = new List<DataColumn>();
                foreach (object[] col_loop in (object[])tbl_loop[2])
                {
                    // Create Column
                    DataColumn col = new DataColumn((string)col_loop[0], Type.GetType((string)col_loop[1]))
                    {
                        // The column type comes from Type.GetType on the stored name, so that name
                        // must be one the runtime can resolve, such as System.String.
                        AllowDBNull = (bool)col_loop[2]
                    };

                    // String columns have a maximum length
                    if (col.DataType == Type.GetType("System.String"))
                    {
                        // The max length entry is read only for string columns; for other types
                        // that slot is ignored.
                        col.MaxLength = (int)col_loop[3];
                    }

                    // Add extended properties
                    col.ExtendedProperties.Add("Mandatory", col_loop[4]);
                    col.ExtendedProperties.Add("Included", col_loop[5]);

                    // Add it to the table
                    tbl.Columns.Add(col);

                    // Is the column part of the primary key ?
                    if ((bool)col_loop[6])
                    {
                        // Key columns keep the order they have in the column list, so several
                        // flags give a composite key in that order.
                        primary_keys.Add(col);
                    }
                }

                // Create a primary key
                DataColumn[] key_arr = new DataColumn[primary_keys.Count];
                for (int i = 0; i < primary_keys.Count; i++)
                    key_arr[i] = primary_keys[i];
                // A table with no flagged columns gets an empty key array and therefore no primary
                // key.
                tbl.PrimaryKey = key_arr;

                // Table is case sensitive
                tbl.CaseSensitive = true;

                // Add the table to the data set
                ds.Tables.Add(tbl);
            }

            return ds;
        }

        // Attach extra data to an App
        public int AttachExtraDataEx_FromQueue(Transaction tr, int queue_item_id)
        {
            // Picks up a Deferred queue item and tries to start its attach task. It returns the
            // task id when the task is started, and 0 in every other case.
            ProcessingQueueItem pqi = ProcessingQueue.GetSingleQueueItem(tr, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Deferred);

            // No Task ID, discard item in the queue
            if (pqi.TaskID != null)
            {
                prod_task new_task = new prod_task
                {
                    task_id = (pqi.TaskID ?? 0)
                };
                prod_task[] task_lst = new_task.Lookup(tr);
                // The queued task row no longer exists; the method returns 0 and leaves the queue
                // item's status unchanged.
                if (task_lst.Length == 0)
                {
                    return 0;
                }
                prod_task queued_task = task_lst[0];

                // Get attach data params from queue
                // try and start the task associated with the data detach otherwise leave it queued
                byte[] bytes = ProcessingQueue.GetQueueItemData(tr, queue_item_id);
                // Does this have parameters associated with it?
                if (bytes != null)
                {
                    // The parameters are deserialised from the queue's byte array as
                    // AttachExtraDataParams, the type Queue_AttachExtraDataEx stores. This
                    // object's ApplicationId is then added to build the task parameters.
                    var param = ProcessingQueueData.ByteArrayToObject<AttachExtraDataParams>(bytes);
                    var tp = new AttachExtraDataTaskParams
                    {
                        app_id = ApplicationId, 
                        context = param.context, 
                        data = param.data, 
                        guid_identifier = param.guid_identifier, 
                        identifier = param.identifier, 
                        src_path = param.src_path, 
                        token = param.token
                    };

                    var ptp = new ProcessingTaskProcessor(_attach_extra_data_task, tr, new object[] { tp });
                    // The item is marked Processing before the worker starts, so a later pass that
                    // asks for Deferred items does not fetch it again.
                    ProcessingQueue.UpdateQueueItemStatus(tr, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);

                    ptp.Start(queued_task);

                    // The processor runs the existing queued task, so the id returned is that
                    // task's id, not a new one.
                    return queued_task.task_id;
                }
                else
                {
                    // A queue item with a task but no stored parameters cannot be processed, so it
                    // is discarded.
                    ProcessingQueue.UpdateQueueItemStatus(tr, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Discarded);
                    return 0;
                }
            }
            else
            {
                // Without a task id there is nothing to start; the item is discarded and the
                // method falls through to return 0.
                ProcessingQueue.UpdateQueueItemStatus(tr, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Discarded);
            }

            return 0;
        }

        public static List<int> ConvertGUIDListToAppSIDs(Transaction tr, List<string> guidlist)
        {
            var list = new List<int>();
            DataTable lookup = asm_application.ConvertGUIDIdentifiersToStickyAppID(tr, guidlist);

            foreach (DataRow row in lookup.Rows)
            {
                // One entry is added per returned row, in row order. Convert.ToInt32 throws
                // InvalidCastException if the sticky_application_id column holds DBNull.
                int appId = System.Convert.ToInt32(row["sticky_application_id"]);
                list.Add(appId);
            }

            return list;
        }

        public static List<string> FilterGuidsByFingerprints(Transaction tr, List<string> guidList)
        {
            List<KeyValuePair<string, int?>> result = asm_application.GetStickyAppIdsForGuids(tr, guidList);

            // Keeps the key of every pair the data layer returns, whether or not its sticky id is
            // null, so the data-layer call alone decides which GUIDs remain.
            return result.Select(r => r.Key).ToList();
        }
        #endregion

        #region Update
        // Queue AttachExtraData
        public int Queue_AttachExtraDataEx(Transaction tr, string token, string guid_identifier, string identifier, string context, string src_path, byte[] data)
        {
            // The current user's login is recorded on the task as its owner.
            User usr = new AuthenticatedUser().GetUser(tr);

            var aedParams = new AttachExtraDataParams
            {
                token = token,
                guid_identifier = guid_identifier,
                identifier = identifier,
                context = context,
                src_path = src_path,
                data = data
            };

            // The task is created in Queued status but no processor is started here; the work
            // happens only when the queue item is later processed.
            var new_task = new prod_task
            {
                product_id = Configuration.ASM_PRODUCT_ID,
                task_status_id = prod_task_status.Queued(tr),
                detail = "Queued - Attaching Extra Data: " + src_path,
                major_text = "Queued - Attaching Extra Data...",
                minor_text = "Queued - Attaching Extra Data...",
                name = "Queued - Data Attach Task",
                purpose = " Attaches (or replaces) data to the specified application",
                result = "",
                end = null,
                login = usr.DELEntity.login
            };
            new_task.Create(tr);
            // The parameters are stored against the new task's key with the AttachExtraData
            // operation. The returned key lets callers poll the task.
            ProcessingQueue.AddQueueItem(tr, new_task.key_id, aedParams, ProcessingQueueItem.ProductOperation.AttachExtraData);

            return new_task.key_id;
        }

        // Replace the extra data
        public int AttachExtraDataEx(Transaction tr, string guid_identifier, string identifier, string context, string src_path, byte[] data)
        {
            User usr = new AuthenticatedUser().GetUser(tr);
            // Same parameters as the queued path, except that the token comes from the current
            // transaction and not from the caller.
            var tp = new AttachExtraDataTaskParams
            {
                app_id = this.ApplicationId,
                context = context,
                data = data,
                guid_identifier = guid_identifier,
                identifier = identifier,
                src_path = src_path,
                token = tr.Token
            };

            // The worker is bound to _attach_extra_data_task with the parameters as the only state
            // element.
            var ptp = new ProcessingTaskProcessor(_attach_extra_data_task, tr, new object[] { tp });

            var new_task = new prod_task
            {
                product_id = Configuration.ASM_PRODUCT_ID,
                task_status_id = prod_task_status.Queued(tr),
                detail = "Attaching Extra Data: " + src_path,
                major_text = "Attaching Extra Data...",
                minor_text = "Attaching Extra Data...",
                name = "Data Attach Task",
                purpose = " Attaches (or replaces) data to the specified application",
                result = "",
                end = null,
                login = usr.DELEntity.login
            };
            new_task.Create(tr);

            // Start runs the worker for the new task; the method returns the task's key_id.
            var id = ptp.Start(new_task);

            return new_task.key_id;
        }

        /// <summary>
        /// Worker for both attach paths. It gunzips the payload, resolves the application from the
        /// GUID identifier, creates or updates the data row, runs the filters and records the
        /// outcome on the task.
        /// </summary>
        private static void _attach_extra_data_task(int task_id, Transaction transaction, object[] state)
        {
            var tp = (AttachExtraDataTaskParams)state[0];

            byte[] data;
            int data_sz;
            // The payload is gunzipped here, so callers of AttachExtraDataEx and
            // Queue_AttachExtraDataEx must pass gzip-compressed bytes, unlike AttachExtraData,
            // which stores data as given.
            BriveTor.ASM.Common.Compression.UnGzipBytes(tp.data, out data, out data_sz);

            // A separate ServiceHelper carrying the caller's token gives the worker its own long
            // transaction. All task updates and data writes below are committed together at the
            // end.
            using (var sh = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
            {
                sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Long);

                // Set up helper, ready for update
                var ptask = new ProcessingTask(sh.Transaction, task_id);

                // Update Task progress
                ptask.UpdateProgress("Processing Extra Data...", "Processing Extra Data...");



                // The application is found through the GUID identifier in the parameters, not
                // through app_id, so an unknown GUID fails the task even when app_id is valid.
                if (asm_application.DoesGuidIdentifierExist(sh.Transaction.DBL_Transaction, tp.guid_identifier))
                {
                    // If the GUID exists but no sticky id comes back, no data is stored, yet the
                    // task is still marked Completed below.
                    var sticky_application_id = asm_application.GetStickyIDFromGuidIdentifier(sh.Transaction.DBL_Transaction, tp.guid_identifier);
                    // Was actually able to lookup the internal App id based on the guid
                    if (sticky_application_id != null)
                    {
                        var app_sticky_id = (int)sticky_application_id;

                        // Attempt to retrieve existing entry
                        asm_application_data app_data = new asm_application_data();
                        var appId = new ApplicationId((StickyApplicationId)app_sticky_id);

                        // Rows are keyed by transient application id, so the sticky id is
                        // converted before the lookup by application_id and identifier.
                        app_data.application_id = (int)appId.GetTransient(sh.Transaction);
                        app_data.identifier = tp.identifier;
                        var results = app_data.Lookup(sh.Transaction);
                        // When a row already exists, the first match is reused and updated instead
                        // of adding a second row with the same identifier.
                        if (results.Length > 0)
                        {
                            // Attempt to retrieve existing entry
                            app_data = results[0];
                        }

                        // Set Data
                        app_data.context = tp.context;
                        app_data.source = tp.src_path;
                        app_data.data = data;

                        // The same results check picks Update or Create, because reusing a
                        // looked-up row means it already has a key.
                        if (results.Length > 0)
                        {
                            app_data.Update(sh.Transaction);
                        }
                        else
                        {
                            app_data.Create(sh.Transaction);
                        }

                        // Data handlers can 'consume' application data and set in motion internal logic
                        // and data extraction.
                        
                        var dataContextHandlers = new List<IApplicationDataContextFilter> { new AppVsprjFilter(), new AppVosdFilter() };
                        // Filters are tried in list order (AppVsprjFilter, then AppVosdFilter);
                        // each one that accepts the row handles it, so both may act on the same
                        // data.
                        foreach (IApplicationDataContextFilter i in dataContextHandlers)
                        {
                            if (i.HandlesApplicationData(app_data))
                            {
                                i.HandleApplicationData(new ApplicationId((StickyApplicationId)app_sticky_id), app_data);
                            }
                        }
                    }
                    
                    // The task's end time is recorded in UTC and UpdateProgress saves the final
                    // status and texts inside the worker's transaction.
                    ptask.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);

                    ptask.DELEntity.major_text = "Extra Data complete..";
                    ptask.DELEntity.minor_text = "";
                    ptask.DELEntity.result = "Completed attaching extra data";
                    ptask.DELEntity.end = DateTime.Now.ToUniversalTime();
                    ptask.UpdateProgress();
                }
                else
                {
                    // An unknown GUID marks the task Failed with an explanatory result; nothing is
                    // written to application data.
                    ptask.DELEntity.task_status_id = prod_task_status.Failed(sh.Transaction);

                    ptask.DELEntity.major_text = "Extra Data Failed..";
                    ptask.DELEntity.minor_text = "Guid Identifier not found";
                    ptask.DELEntity.result = "Guid Identifier not found, unable to resolve Application.";
                    ptask.DELEntity.end = DateTime.Now.ToUniversalTime();
                    ptask.UpdateProgress();

                }

                // Nothing the worker wrote is committed until this call, including the progress
                // updates.
                sh.Transaction.CommitTran();

                
            }
        }   

        // Replace the extra data
        public void AttachExtraData(Transaction tr, string identifier, string context, string src_path, byte[] data)
        {
            // Attempt to retrieve existing entry
            var app_data = new asm_application_data
            {
                application_id = DELEntity.application_id,
                identifier = identifier
            };
            // Looks up by this entity's application_id and the identifier, and uses the caller's
            // transaction.
            var results = app_data.Lookup(tr);
            if (results.Length > 0)
            {
                // Only keep the first result!
                app_data = results[0];
            }

            // Set Data
            app_data.context = context;
            app_data.source = src_path;
            app_data.data = data;

            // Update when a row was found, Create otherwise. The data bytes are stored exactly as
            // given, with no decompression.
            if(results.Length > 0)
            {
                app_data.Update(tr);
            }
            else
            {
                app_data.Create(tr);
            }

            // Runs the same filters as the task path, here with this object's ApplicationId.
            var dataContextHandlers = new List<IApplicationDataContextFilter> { new AppVsprjFilter(), new AppVosdFilter() };
            foreach (IApplicationDataContextFilter i in dataContextHandlers)
            {
                if(i.HandlesApplicationData(app_data))
                {
                    i.HandleApplicationData(ApplicationId, app_data);
                }
            }
        }

        // Load ICE details
        public Objects.ProcessingTask LoadICE(ApplicationId app_id, string val_profile, string val_profile_desc, string data, string in_token)
        {
            // Uses the object's own Transaction, and the new task belongs to the current user's
            // login.
            User usr = new AuthenticatedUser().GetUser(Transaction);
            // The state array holds exactly four elements in the order _load_ice reads them; any
            // other count makes the worker throw.
            var ptp = new ProcessingTaskProcessor(_load_ice, Transaction, new object[] { app_id, val_profile, val_profile_desc, data });
            prod_task new_task = new prod_task
            {
                product_id = Configuration.ASM_PRODUCT_ID,
                task_status_id = prod_task_status.Queued(Transaction),
                detail = "Loading ICE results",
                major_text = "",
                minor_text = "",
                name = "Application ICE Validation Loading Task",
                purpose = "Loads ICE validation results into lanroNia",
                result = "",
                end = null,
                login = usr.DELEntity.login
            };
            new_task.Create(Transaction);

            // Returns the ProcessingTask from Start so the caller can poll the load's progress.
            return ptp.Start(new_task);
        }

        private static void _load_ice(int task_id, Transaction transaction, object[] state)
        {
            // Guards the state layout built by LoadICE before any casts.
            if (state.Length != 4)
            {
                throw new ASMException("ApplicationAdmin::_load_ice was passed incorrect parameters");
            }

            ApplicationId appId = (ApplicationId)state[0];
            string iceProfile = (string)state[1];
            string iceProfileDesc = (string)state[2];
            string result = (string)state[3];

            // Empty ICE text is logged and the worker returns without opening a transaction, so
            // the task's status is not changed.
            if (result == "")
            {
                Logger.Error("No ICE data for application + ", appId.ToString());
                return;
            }

            //##############################################
            // Setup task for client side polling
            //##############################################

            // Get a new service helper
            using (var sh = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration))
            {
                // Start a transaction
                sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Long);

                // Set up helper, ready for update
                var ptask = new ProcessingTask(sh.Transaction, task_id) { DELEntity = { task_status_id = prod_task_status.Running(sh.Transaction) } };
                // The task is marked Running and saved before any waiting, so pollers see that it
                // has started.
                ptask.UpdateProgress(); // Task is open.

                // Load Ice into table.
                var retries = 600;

                // Up to 600 attempts, each waiting up to one second for the lock, so roughly ten
                // minutes of waiting at most. If every attempt fails, retries ends at -1 and the
                // exception below is thrown.
                while (retries-- > 0)
                {
                    ptask.UpdateProgress("Waiting for other ICE validation results details to load", "");//New Message.
                    // Locks on the Type object of ICELoadMonitorType, which is one shared instance
                    // per type in the process, so only one ICE load at a time runs this block. The
                    // finally releases the same Type object.
                    if (Monitor.TryEnter(new ICELoadMonitorType().GetType(), 1000))
                    {
                        try
                        {
                            var new_profile = new msi_ice_profile
                                                                {
                                                                    application_id =
                                                                        (int) appId.GetTransient(sh.Transaction),
                                                                    name = iceProfile,
                                                                    description = iceProfileDesc
                                                                };
                            new_profile.Create(sh.Transaction);

                            int profile_id = new_profile.ice_profile_id;

                            //Load all the new results.
                            string[] lines = result.Split(new[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);

                            // Lines come from splitting on CRLF with empty entries removed, so
                            // text with bare LF separators arrives as one line.
                            foreach (string ice_loop in lines)
                            {
                                // Each line is fixed-width: 13 characters of ICE code, then 10 of
                                // status, then the description. Anything shorter than 24
                                // characters is logged and skipped.
                                if (ice_loop.Length < 24 || ice_loop.Trim().Length == 0)
                                {
                                    //With the FOD ICE validation additions, we now need to allow for this kind of validation results.
                                    Logger.Warning("Malformed ICE entry detected. Continuing...", ice_loop);
                                    continue;
                                }

                                // For example, a 30-character line gives the code from characters
                                // 0–12, the status from 13–22, trimmed of padding, and a
                                // 7-character description.
                                string ele_code = ice_loop.Substring(0, 13);
                                string resultstatus = ice_loop.Substring(13, 10);
                                // The description is the line with every occurrence of the
                                // 23-character code-plus-status prefix removed, which normally
                                // leaves the text after position 23.
                                string desc = ice_loop.Replace(ele_code + resultstatus, "");
                                resultstatus = resultstatus.Trim();

                                msi_ice new_item = new msi_ice
                                {
                                    ice_profile_id = profile_id,
                                    ice = ele_code,
                                    error = resultstatus,
                                    description = desc
                                };
                                new_item.Create(sh.Transaction);
                                // The reporting repository call runs once for each stored result
                                // line, always with the same transient application id.
                                AddApplicationToReportingRepository(sh, (int)appId.GetTransient(sh.Transaction));
                            }

                            //##############################################
                            // Complete Validation task.
                            //##############################################
                            ptask.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);
                            // The Completed status set just before is committed here; the texts
                            // and end time are assigned afterwards and saved by the UpdateProgress
                            // call that follows.
                            sh.CommitTran();

                            ptask.DELEntity.major_text = "Finished loading ICE details";
                            ptask.DELEntity.minor_text = "";
                            ptask.DELEntity.result = string.Format("Successfully loaded application ice details.");
                            ptask.DELEntity.end = DateTime.UtcNow;
                            ptask.UpdateProgress();
                            break;
                            
                        }
                        finally
                        {
                            // Release lock
                            Monitor.Exit(new ICELoadMonitorType().GetType());
                        }
                    }
                }

                // Reached on exit from the while loop; after 600 failed lock attempts the load
                // ends with an ASMException.
                if (retries <= 0)
                {
                    throw new ASMException("Too many retries waiting to get a lock to load the ICE validation details");
                }
            }
        }

        /// <summary>
        /// For a given source of data it is necessary to categorise it. The source comes from many
        /// sources both internal and external. Also the cached .MSI data results in different categories
        /// based on whether it was packaged in house or built from a file input, or a snapshot.
        /// </summary>
        /// <param name="tr">Database transaction</param>
        /// <param name="msi_data">The .MSI data</param>
        /// <param name="src_was_cached_msi">True if the input was the cached .MSI</param>
        /// <param name="src_from_vm">True is sourced from a VM</param>
        /// <param name="loaded_msi_was_input_file">True if loaded .MSI was created from input file. e.g. 'TheProject.msi'</param>
        /// <param name="isWebApplication">True if the application is a web application</param>
        /// <returns>The categorised source id relating to materialised enum values</returns>
        private static int categorise_source(Transaction tr, DataSet msi_data, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication)
        {
            // Always trust the snapshot = OSSnapshot due to the reliability in saving the data. 
            if (get_creating_application(msi_data) == "OSSnapshot")
            {
                // Checks run in a fixed order and the first match wins. A creating application of
                // OSSnapshot gives Snapshot before any flag is read.
                return asm_source_category.Snapshot(tr);
            }

            //
            // The cached .MSI held and created prior to computerexpertdriver v7.0 does not have the <CACHED_BY_COMPUTEREXPERT> tag. 
            // The variable loaded_msi_was_input_file is always false for a cached MSi and/or a internal snapshot.
            //
            if (loaded_msi_was_input_file)
            {
                // The input-file flag comes before the cached flag. For example,
                // src_was_cached_msi true with loaded_msi_was_input_file true returns Packaged,
                // not Cached.
                return asm_source_category.Packaged(tr);
            }

            //
            // If the cached msi existed but the tag was not set, we derive it as cached...
            //
            if (src_was_cached_msi)
            {
                // Cached is chosen only when the input-file flag was false.
                return asm_source_category.Cached(tr);
            }

            //
            // Given it is a machine image type, we categorise it as a snapshot...
            //
            if (src_from_vm)
            {
                // A VM source with neither MSI flag set is categorised as Snapshot.
                return asm_source_category.Snapshot(tr);
            }

            //
            // Given we've determined it's a web application via the ComputerExpert driver,
            // we categorise it as a web application.
            //
            if (isWebApplication)
            {
                // The web application flag is checked only after all MSI and VM flags are false.
                return asm_source_category.WebApplication(tr);
            }

            // With no flag set and no OSSnapshot creator, the source defaults to Packaged.
            return asm_source_category.Packaged(tr);
        }
        #endregion
        #endregion
    }
}
