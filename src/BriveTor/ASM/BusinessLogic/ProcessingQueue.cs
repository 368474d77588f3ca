/*
 * Runs a database-backed work queue. Public methods add operations with serialized parameters,
 * change or read an item's status, list, cancel and delete items, and turn queueing on or off
 * through a product setting. The queue, status and operation ids all come from private
 * get-or-create helpers: the first request for a name inserts the row and later requests reuse it.
 * Every database method works inside the caller's transaction. Item parameters are the
 * serializable params classes below, turned into bytes by ProcessingQueueData and read back
 * through a binder that limits the allowed types. Other methods keep the queue processor's server,
 * database and login in an XML settings file, or read the processor's entries from the Windows
 * event logs.
 */
using BriveTor.ASM.BusinessLogic.Objects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;


namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Static helpers only, with no instance state. Each call reads what it needs from the database
    /// or the file system again.
    /// </summary>
    public class ProcessingQueue
    {
        /// <summary>
        /// Reads the on/off flag that SetQueueEnabled writes. If the setting was never stored,
        /// queueing counts as off.
        /// </summary>
        public static bool IsQueueEnabled(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            string storedvalue = ProductSetting.Read(tran, "QueueingEnabled");
            if (storedvalue != null)
            {
                // SetQueueEnabled stores bool.ToString(), so the value is "True" or "False". Any
                // other text makes Convert.ToBoolean throw a FormatException, which reaches the
                // caller.
                return Convert.ToBoolean(storedvalue);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Seeds the queue tables. Each helper call creates its row if it is missing, so after a
        /// successful run the queue, all seven operations and the three statuses exist. The method
        /// returns false instead of throwing: the exception message goes back in queue_information.
        /// </summary>
        public static bool InitialiseProcessingQueue(BriveTor.ASM.Common.BusinessLogic.Transaction tran, out string queue_information)
        {
            int queue_id = 0;
            int queued_statusid = 0;
            int completed_statusid = 0;
            int processing_statusid = 0;

            int analysis_opid = 0;
            int applicationload_opid = 0;
            int assigngroups_opid = 0;
            int attachextra_opid = 0;
            int import_opid = 0;
            int loadruntime_opid = 0;
            int loadsecurity_opid = 0;


            bool success = false;

            try
            {
                // Runs before the status lookups. GetStatusID resolves the queue again itself, but
                // calling it here first means the queue row exists and its id can be reported.
                queue_id = ProcessingQueue.GetQueue(tran, ProcessingQueueItem.Queues.ProcessingQueue);

                analysis_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.Analysis);
                applicationload_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.ApplicationLoad);
                assigngroups_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.AssignApplicationGroups);
                attachextra_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.AttachExtraData);
                import_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.Import);
                loadruntime_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.LoadRunTimeAnalysis);
                loadsecurity_opid = ProcessingQueue.GetOperationID(tran, ProcessingQueueItem.ProductOperation.LoadSecurityData);

                queued_statusid = ProcessingQueue.GetStatusID(tran, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Queued);
                completed_statusid = ProcessingQueue.GetStatusID(tran, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Completed);
                processing_statusid = ProcessingQueue.GetStatusID(tran, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);

                // Set only after every lookup has returned. An exception in any earlier call skips
                // this line and the report below.
                success = true;

                queue_information = "Server side queueing initialisation ok. Queue, Operation and Status ID's were:\r\n";
                queue_information += "Queue ID: " + queue_id.ToString() + "\r\n";
                queue_information += "Analysis OPID: " + analysis_opid.ToString() + "\r\n";
                queue_information += "Application Load OPID: " + applicationload_opid.ToString() + "\r\n";
                queue_information += "Assign Groups OPID: " + assigngroups_opid.ToString() + "\r\n";
                queue_information += "Attach Extra Data  OPID: " + attachextra_opid.ToString() + "\r\n";
                queue_information += "Import  OPID: " + import_opid.ToString() + "\r\n";
                queue_information += "LoadRuntime OPID: " + loadruntime_opid.ToString() + "\r\n";
                queue_information += "LoadSecurity OPID: " + loadsecurity_opid.ToString() + "\r\n";
                queue_information += "Completed StatusID: " + completed_statusid.ToString() + "\r\n";
                queue_information += "Processing StatusID: " + processing_statusid.ToString() + "\r\n";
                queue_information += "Queued StatusID: " + queued_statusid.ToString() + "\r\n";
            }
            catch (Exception x)
            {
                // queue_information must be assigned on this path too, because it is an out
                // parameter.
                queue_information = "Could not Initialise the Processing Queue because an exception was generating while retrieving / creating items in the queuing tables - The exception was: " + x.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Gathers entries from every event log whose source contains a fixed name,
        /// case-insensitively, within the given look-back window. Example: (1, 2, 30) keeps entries
        /// newer than now minus 1 day, 2 hours and 30 minutes.
        /// </summary>
        public static List<EventLogItem> GetQueueProcessorEvents(int historydays, int historyhours, int historymins)
        {
            List<EventLogItem> all_events = new List<EventLogItem>();

            EventLog[] sysEventLogs = EventLog.GetEventLogs();
            int count = 0;
            // The TimeSpan constructor normalises its parts, so historyhours = 30 is read as 1 day
            // and 6 hours.
            DateTime mindate = DateTime.Now.Subtract(new TimeSpan(historydays, historyhours, historymins, 0));

            int entries = 0;
            int i = 0;


            foreach (EventLog elog in sysEventLogs)
            {
                entries = elog.Entries.Count;

                // Walks each log from its newest entry (the highest index) backwards, so it can
                // stop at the first entry older than the window.
                i = entries - 1;
                for (; i >= 0; i--)
                {
                    EventLogEntry entry = elog.Entries[i];

                    // break leaves only this log's loop, and the next log is scanned from its own
                    // newest entry. Entries written out of time order and lying below this point
                    // are never seen.
                    if (entry.TimeGenerated < mindate)
                        break;

                    // ToUpper on the source makes the match case-insensitive. The source is
                    // compared with a substring test, not an equality test.
                    if (entry.Source.ToUpper().Contains("LANRONIAQUEUEPROCESSOR"))
                    {
                        count++;

                        EventLogItem log = new EventLogItem();
                        log.EventDateTime = entry.TimeGenerated;
                        log.EventSource = entry.Source;
                        log.EventMessage = entry.Message;

                        // Only Information, Warning and Error are mapped. Audit entries keep
                        // whatever default LogType EventLogItem has.
                        if (entry.EntryType == EventLogEntryType.Information)
                            log.LogType = EventLogItem.EventItemType.Information;

                        if (entry.EntryType == EventLogEntryType.Warning)
                            log.LogType = EventLogItem.EventItemType.Warning;

                        if (entry.EntryType == EventLogEntryType.Error)
                            log.LogType = EventLogItem.EventItemType.Error;

                        all_events.Add(log);
                    }
                }
            }
            return all_events;
        }

        /// <summary>
        /// Stores "True" or "False", the two forms IsQueueEnabled can parse.
        /// </summary>
        public static void SetQueueEnabled(BriveTor.ASM.Common.BusinessLogic.Transaction tran, bool bEnabled)
        {
            string storedvalue = bEnabled.ToString();
            ProductSetting.Store(tran, "QueueingEnabled", storedvalue);
        }

        /// <summary>
        /// Looks up the product by its hard-coded name and keeps the first result whose name
        /// matches it case-insensitively.
        /// </summary>
        private static int GetProductID(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            DataLayer.EntityLayer.prod_product product = new DataLayer.EntityLayer.prod_product();
            product.name = "LanroNia";

            DataLayer.EntityLayer.prod_product[] results = product.Lookup(tran);

            // Returned unchanged when no product matches. The queue and operation rows created by
            // the callers would then carry int.MinValue as product_id.
            int productid = int.MinValue;

            foreach (DataLayer.EntityLayer.prod_product item in results)
            {
                if (item.name.ToUpper() == product.name.ToUpper())
                {
                    productid = item.product_id;
                    break;
                }
            }
            return productid;
        }

        /// <summary>
        /// Get-or-create for a queue row, keyed on the enum member's name. The name, identifier and
        /// description are all set to queue.ToString().
        /// </summary>
        private static int GetQueue(BriveTor.ASM.Common.BusinessLogic.Transaction tran, ProcessingQueueItem.Queues queue)
        {
            DataLayer.EntityLayer.prod_queue internalqueue = new DataLayer.EntityLayer.prod_queue();
            int internalqueueid = 0;

            internalqueue.name = queue.ToString();
            internalqueue.identifier = queue.ToString();
           

            bool found = false;

            DataLayer.EntityLayer.prod_queue[] results = internalqueue.Lookup(tran);

            // The loop does not break, so when several rows match case-insensitively the last one
            // wins.
            foreach (DataLayer.EntityLayer.prod_queue item in results)
            {
                if (item.name.ToUpper() == internalqueue.name.ToUpper())
                {
                    internalqueueid = item.queue_id;
                    found = true;
                }
            }
            if (found)
                return internalqueueid;

            // No match was found, so the same entity is filled in and inserted. The identifier set
            // above is still on it, and Create is expected to fill queue_id with the new key.
            internalqueue.name = queue.ToString();
            internalqueue.product_id = ProcessingQueue.GetProductID(tran);
            internalqueue.description = queue.ToString();

            internalqueue.Create(tran);

            return internalqueue.queue_id;
        }

        /// <summary>
        /// Get-or-create for a status that belongs to one queue. The same status name under two
        /// queues gives two separate rows and ids.
        /// </summary>
        private static int GetStatusID(BriveTor.ASM.Common.BusinessLogic.Transaction tran, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {
            DataLayer.EntityLayer.prod_queue_item_status qstat = new DataLayer.EntityLayer.prod_queue_item_status();
            // Resolving the queue here can itself create the queue row.
            qstat.queue_id = ProcessingQueue.GetQueue(tran, queue);

            qstat.name = status.ToString();
            qstat.description = status.ToString();

            int qstatid = 0;

            bool found = false;

            DataLayer.EntityLayer.prod_queue_item_status[] results = qstat.Lookup(tran);

            // Both the queue id and the name must match, and the name comparison is
            // case-sensitive, unlike in GetQueue. A row differing only in case would not match, so
            // a new row is created.
            foreach (DataLayer.EntityLayer.prod_queue_item_status item in results)
            {
                if (item.queue_id == qstat.queue_id)
                {
                    if (item.name == qstat.name)
                    {
                        qstatid = item.queue_item_status_id;
                        found = true;
                    }
                }
            }
            if (found)
                return qstatid;

            // The entity still carries the queue id, name and description, so the inserted row is
            // ready to be found on the next call.
            qstat.Create(tran);

            return qstat.queue_item_status_id;
        }

        /// <summary>
        /// Get-or-create for an operation of the product. It has the same shape as GetStatusID, but
        /// is keyed on product_id instead of a queue.
        /// </summary>
        private static int GetOperationID(BriveTor.ASM.Common.BusinessLogic.Transaction tran, ProcessingQueueItem.ProductOperation operation)
        {
            DataLayer.EntityLayer.prod_product_operation productop = new DataLayer.EntityLayer.prod_product_operation();

            // This runs a product lookup every time the method is called.
            // InitialiseProcessingQueue therefore repeats the product query once for each
            // operation.
            productop.product_id = ProcessingQueue.GetProductID(tran);

            productop.name = operation.ToString();
            productop.description = operation.ToString();

            int opid = 0;

            bool found = false;

            DataLayer.EntityLayer.prod_product_operation[] results = productop.Lookup(tran);

            // The name comparison is case-sensitive and the last match wins, as in GetStatusID.
            foreach (DataLayer.EntityLayer.prod_product_operation item in results)
            {
                if (item.product_id == productop.product_id)
                {
                    if (item.name == productop.name)
                    {
                        opid = item.product_operation_id;
                        found = true;
                    }
                }
            }
            if (found)
                return opid;

            // A new operation row is created the first time each enum member is queued.
            productop.Create(tran);

            return productop.product_operation_id;
        }

        /// <summary>
        /// Enqueues one operation in the main processing queue as Queued, stamped with the current
        /// user and the time. The parameters are serialized into the item's data column.
        /// </summary>
        public static void AddQueueItem(
            BriveTor.ASM.Common.BusinessLogic.Transaction tran,
            int task_id,
            Object queue_item_parameters,
            ProcessingQueueItem.ProductOperation operation)
        {
            DataLayer.EntityLayer.prod_queue_item queue_item = new DataLayer.EntityLayer.prod_queue_item();

            // Finds the signed-in user through the transaction. The user's id becomes the item's
            // owner.
            User thisUser = new AuthenticatedUser().GetUser(tran);
            int user_id = thisUser.DELEntity.user_id;

            int internalqueueid = GetQueue(tran, ProcessingQueueItem.Queues.ProcessingQueue);

            // New items always start as Queued, whatever operation they carry.
            int queue_status_id = ProcessingQueue.GetStatusID(tran, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Queued);

            int product_operation_id = ProcessingQueue.GetOperationID(tran, operation);

            queue_item.queue_id = internalqueueid;
            queue_item.queue_item_status_id = queue_status_id;
            queue_item.product_operation_id = product_operation_id;
            queue_item.user_id = user_id;
            queue_item.queued = System.DateTime.Now;
            // Processing and processed are both set to the queue time, so a new item shows three
            // equal timestamps.
            queue_item.processing = System.DateTime.Now;
            queue_item.task_id = task_id;
            queue_item.processed = System.DateTime.Now;

            byte[] paramdata = null;

            // With null parameters paramdata stays null and the item is stored without data.
            // Otherwise the object and everything it references must be [Serializable], or the
            // BinaryFormatter throws.
            if (queue_item_parameters != null)
                ProcessingQueueData.ObjectToByteArray(queue_item_parameters, ref paramdata);

           queue_item.data = paramdata;

           queue_item.Create(tran);
        }

        /// <summary>
        /// Loads the item by id and changes only its status. The status row for this queue is
        /// created if it does not exist yet.
        /// </summary>
        public static void UpdateQueueItemStatus(BriveTor.ASM.Common.BusinessLogic.Transaction tran, int queue_item_id, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {
            DataLayer.EntityLayer.prod_queue_item queue_item = new DataLayer.EntityLayer.prod_queue_item();
            queue_item.queue_item_id = queue_item_id;
            // Retrieve fills the rest of the entity, so Update writes back the item's current
            // values with the new status id.
            queue_item.Retrieve(tran);

            int queue_status_id = ProcessingQueue.GetStatusID(tran, queue, status);

            queue_item.queue_item_status_id = queue_status_id;
            queue_item.Update(tran);

        }

        /// <summary>
        /// Deletes the single item with the given id, whatever its status.
        /// </summary>
        public static void DeleteItemFromQueue(BriveTor.ASM.Common.BusinessLogic.Transaction tran, int queue_item_id)
        {
            DataLayer.EntityLayer.prod_queue_item queue_item = new DataLayer.EntityLayer.prod_queue_item();
            queue_item.queue_item_id = queue_item_id;

            queue_item.Lookup(tran);

            queue_item.Delete(tran);
        }

        /// <summary>
        /// Returns the serialized parameter bytes stored by AddQueueItem. For an item queued
        /// without parameters this can be null.
        /// </summary>
        public static byte[] GetQueueItemData(BriveTor.ASM.Common.BusinessLogic.Transaction tran, int queue_item_id)
        {
            DataLayer.EntityLayer.prod_queue_item itemwithdata = new DataLayer.EntityLayer.prod_queue_item();

            itemwithdata.queue_item_id = queue_item_id;
            itemwithdata.Lookup(tran);
            itemwithdata.Retrieve(tran);

            return itemwithdata.data;
        }

        /// <summary>
        /// Returns the item with the given id only if it is in the given queue and status, and null
        /// otherwise. It fetches the whole filtered list and scans it for the id.
        /// </summary>
        public static ProcessingQueueItem GetSingleQueueItem(BriveTor.ASM.Common.BusinessLogic.Transaction tran, int queue_item_id, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {
            ProcessingQueueItem queueitem = null;

            // Filters by the enum names as strings, the same text GetQueue and GetStatusID store
            // in the name columns.
            DataTable dt = DataLayer.EntityLayer.prod_queue_item.RetrieveProcessingQueue(tran, queue.ToString(), status.ToString());

            foreach (DataRow row in dt.Rows)
            {
                ProcessingQueueItem qi = new ProcessingQueueItem();

                qi.QueueItemID = Convert.ToInt32(row["queue_item_id"]);

                // Enum.Parse needs the stored text to be an exact member name. A row written with
                // any other value throws an ArgumentException.
                qi.Queue = (ProcessingQueueItem.Queues)Enum.Parse(typeof(ProcessingQueueItem.Queues), Convert.ToString(row["queue_identifier"]));
                qi.Operation = (ProcessingQueueItem.ProductOperation)Enum.Parse(typeof(ProcessingQueueItem.ProductOperation), Convert.ToString(row["operation_name"]));
                qi.Queue_Status = (ProcessingQueueItem.QueueStatus)Enum.Parse(typeof(ProcessingQueueItem.QueueStatus), Convert.ToString(row["status_name"]));

                qi.Username = Convert.ToString(row["user_login"]);

                // Convert.ToString turns DBNull into an empty string, so a NULL task_id becomes a
                // null TaskID instead of failing in ToInt32.
                if (Convert.ToString(row["task_id"]) == "")
                    qi.TaskID = null;
                else
                    qi.TaskID = Convert.ToInt32(row["task_id"]);

                qi.TimeQueued = Convert.ToDateTime(row["time_queued"]);
                qi.TimeProcessed = Convert.ToDateTime(row["time_processed"]);
                qi.TimeProcessing = Convert.ToDateTime(row["time_processing"]);

                // Mapping happens before the id check, so a bad row that comes earlier in the
                // table can throw before the wanted item is reached.
                if (queue_item_id == qi.QueueItemID)
                {
                    queueitem = qi;
                    break;
                }
            }
            return queueitem;
        }

        /// <summary>
        /// Goes straight to the data layer with the raw database transaction. What this removes is
        /// decided there, not by a status check here.
        /// </summary>
        public static void CancelQueueItem(BriveTor.ASM.Common.BusinessLogic.Transaction tran, int queue_item_id)
        {
            DataLayer.EntityLayer.prod_queue_item.DeleteQueuedItem(tran.DBL_Transaction, queue_item_id);
        }

        /// <summary>
        /// Uses the raw database transaction, like CancelQueueItem, and skips the business-layer
        /// wrapper.
        /// </summary>
        public static void CancelAllQueuedItems(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            DataLayer.EntityLayer.prod_queue_item.DeleteAllQueuedItems(tran.DBL_Transaction);
        }

        /// <summary>
        /// Removes completed items as the data layer defines them. Nothing in this class calls it
        /// automatically.
        /// </summary>
        public static void CleanupProcessingQueue(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            DataLayer.EntityLayer.prod_queue_item.DeleteCompletedItems(tran);
        }

        /// <summary>
        /// Lets the data layer deal with items left behind by an interrupted processor.
        /// </summary>
        public static void OrphanAbandonedItems(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            DataLayer.EntityLayer.prod_queue_item.OrphanAbandonedItems(tran);
        }

        /// <summary>
        /// Maps every row for the given queue and status in the same way as GetSingleQueueItem, and
        /// keeps them in the order the data layer returns them.
        /// </summary>
        public static List<ProcessingQueueItem> RetrieveProcessingQueue(BriveTor.ASM.Common.BusinessLogic.Transaction tran, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {


            DataTable dt = DataLayer.EntityLayer.prod_queue_item.RetrieveProcessingQueue(tran, queue.ToString(), status.ToString());

            List<ProcessingQueueItem> queueitems = new List<ProcessingQueueItem>();

            foreach (DataRow row in dt.Rows)
            {
                ProcessingQueueItem qi = new ProcessingQueueItem();

                qi.QueueItemID = Convert.ToInt32(row["queue_item_id"]);

                qi.Queue = (ProcessingQueueItem.Queues)Enum.Parse(typeof(ProcessingQueueItem.Queues), Convert.ToString(row["queue_identifier"]));
                qi.Operation = (ProcessingQueueItem.ProductOperation)Enum.Parse(typeof(ProcessingQueueItem.ProductOperation), Convert.ToString(row["operation_name"]));
                qi.Queue_Status = (ProcessingQueueItem.QueueStatus)Enum.Parse(typeof(ProcessingQueueItem.QueueStatus), Convert.ToString(row["status_name"]));

                qi.Username = Convert.ToString(row["user_login"]);

                if (Convert.ToString(row["task_id"]) == "")
                    qi.TaskID = null;
                else
                    qi.TaskID = Convert.ToInt32(row["task_id"]);

                qi.TimeQueued = Convert.ToDateTime(row["time_queued"]);
                qi.TimeProcessed = Convert.ToDateTime(row["time_processed"]);
                qi.TimeProcessing = Convert.ToDateTime(row["time_processing"]);

                // An empty table gives an empty list, not null.
                queueitems.Add(qi);
            }
            return queueitems;
        }

        /// <summary>
        /// Maps the combined queue-and-task rows into ProcessingQueueTask objects. The column names
        /// here are different from those used by RetrieveProcessingQueue.
        /// </summary>
        public static List<ProcessingQueueTask> RetrieveAllQueuedTasks(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {

            DataTable dt = DataLayer.EntityLayer.prod_queue_item.RetrieveTaskQueue(tran);

            List<ProcessingQueueTask> queueitems = new List<ProcessingQueueTask>();

            foreach (DataRow row in dt.Rows)
            {
                ProcessingQueueTask qt = new ProcessingQueueTask();

                qt.QueueItemID = Convert.ToInt32(row["queue_item_id"]);
                qt.ItemTaskID = Convert.ToInt32(row["TaskID"]);
                qt.QueueStatus = Convert.ToString(row["QueueStatus"]);
                qt.QueueOperation = Convert.ToString(row["QueueOperation"]);
                qt.TaskStatus = Convert.ToString(row["TaskStatus"]);
                qt.Username = Convert.ToString(row["login"]);
                qt.TaskName = Convert.ToString(row["TaskName"]);
                qt.TaskPurpose = Convert.ToString(row["TaskPurpose"]);
                qt.TaskResult = Convert.ToString(row["TaskResult"]);
                qt.TimeQueued = Convert.ToDateTime(row["TimeQueued"]);
                qt.TimeProcessing = Convert.ToDateTime(row["TimeProcessing"]);


                queueitems.Add(qt);
            }
            return queueitems;
        }

        public static string GetDBConfigPath()
        {
            // The Settings folder is a sibling of the assembly's folder, not a child of it. A
            // change to the install layout moves the expected file.
            string codebase = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)).Replace(@"file:\", "");
            string settingsdirname = codebase + @"\Settings\";
            string databasexmlfilename = Path.Combine(settingsdirname, "QueueProcessorDBConfig.xml");

            return databasexmlfilename;
        }

        /// <summary>
        /// Lets UpdateQueueProcessorLogin choose between creating the file and updating it.
        /// </summary>
        public static bool DoesDBConfigExist()
        {
            string databasexmlfilename = GetDBConfigPath();
            return File.Exists(databasexmlfilename);
        }

        /// <summary>
        /// Returns null when the file is missing, so callers must check for null before using the
        /// table.
        /// </summary>
        public static DataTable LoadDatabaseConfig()
        {
            string databasexmlfilename = GetDBConfigPath();

            DataTable dt = new DataTable();

            // DataTable.ReadXml needs a schema to know the table's name and columns. The writers
            // below embed one with WriteSchema.
            if (File.Exists(databasexmlfilename))
            {
                dt.ReadXml(databasexmlfilename);
                return dt;
            }
            return null;
        }

        /// <summary>
        /// Writes a new config file holding exactly one row and replaces any existing file. Every
        /// failure is rethrown as a general Exception whose message explains the effect.
        /// </summary>
        public static void CreateDatabaseConfig(string username, string password, string sqlserver, string database)
        {
            try
            {
                DataTable dt = new DataTable("DatabaseConfigInfo");

                dt.Columns.Add("Server", Type.GetType("System.String"));
                dt.Columns.Add("Database", Type.GetType("System.String"));
                dt.Columns.Add("LanroNiaUsername", Type.GetType("System.String"));
                dt.Columns.Add("LanroNiaPassword", Type.GetType("System.String"));

                DataRow newrow = dt.NewRow();
                newrow["Server"] = sqlserver;
                newrow["Database"] = database;
                newrow["LanroNiaUsername"] = username;
                newrow["LanroNiaPassword"] = password;

                dt.Rows.Add(newrow);
                // AcceptChanges marks the new row as unchanged before it is written.
                dt.AcceptChanges();

                // WriteSchema stores the table name and the column types, which LoadDatabaseConfig
                // needs to read the file back.
                dt.WriteXml(GetDBConfigPath(), XmlWriteMode.WriteSchema);
            }
            catch (Exception x)
            {
                throw new Exception("Unable to create the Queue Processor Database Config XML. This will mean that the Queue Processor will use the default Username and Password when logging into LanroNia. If this does not match a username and password combination within LanroNia the Queue Processor will fail to login and process tasks. Details of error: " + x.Message);
            }
        }

        /// <summary>
        /// Updates the login for a server/database pair in the existing file, or appends a new row
        /// for that pair. The whole file is then rewritten.
        /// </summary>
        public static void UpdateDatabaseConfig(string username, string password, string sqlserver, string database)
        {
            try
            {
                DataTable dt = ProcessingQueue.LoadDatabaseConfig();

                if (dt != null)
                {
                    bool updated = false;

                    foreach (DataRow row in dt.Rows)
                    {
                        string thissql = row["Server"].ToString();
                        string thisdb = row["Database"].ToString();

                        // The pair is compared case-insensitively. Every matching row is updated,
                        // so duplicate rows all receive the new login.
                        if (thissql.ToUpper() == sqlserver.ToUpper() && thisdb.ToUpper() == database.ToUpper())
                        {
                            row["LanroNiaUsername"] = username;
                            row["LanroNiaPassword"] = password;
                            updated = true;
                        }
                    }
                    // A pair not yet in the file gets a new row, so one file can hold logins for
                    // several servers.
                    if (!updated)
                    {
                        DataRow newrow = dt.NewRow();
                        newrow["Server"] = sqlserver;
                        newrow["Database"] = database;
                        newrow["LanroNiaUsername"] = username;
                        newrow["LanroNiaPassword"] = password;

                        dt.Rows.Add(newrow);
                    }

                    dt.AcceptChanges();

                    dt.WriteXml(GetDBConfigPath(), XmlWriteMode.WriteSchema);
                }
                else
                {
                    // This throw is caught by the catch below and wrapped again, so the caller
                    // sees this text inside the longer message.
                    throw new Exception("Unable to Update the Queue Processor Database Config because the Database Config loaded was NULL");                
                }
            }
            catch (Exception x)
            {
                throw new Exception("Unable to update the Queue Processor Database Config XML. This will mean that the Queue Processor will use the previous Username and Password when logging into LanroNia. If this does not match a username and password combination within LanroNia the Queue Processor will fail to login and process tasks. Details of error: " + x.Message);
            }
        }

        /// <summary>
        /// Acts only when the username equals one fixed login, compared case-insensitively. For any
        /// other username nothing is written.
        /// </summary>
        public static void UpdateQueueProcessorLogin(string username, string password, BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            if (username.ToUpper() == "DIAGNOSTICS")
            {

                if (ProcessingQueue.DoesDBConfigExist())
                {
                    // The server and database come from the live connection behind the
                    // transaction, so the saved row describes the database this call is running
                    // against.
                    ProcessingQueue.UpdateDatabaseConfig(username, password, tran.DBL_Transaction.Cnx.DataSource, tran.DBL_Transaction.Cnx.Database);
                }
                else
                {
                    ProcessingQueue.CreateDatabaseConfig(username, password, tran.DBL_Transaction.Cnx.DataSource, tran.DBL_Transaction.Cnx.Database);
                }
            }
        }
    }

    /// <summary>
    /// The parameters for an ApplicationLoad item. Each of these params classes is serialized whole
    /// into the queue item's data column, so changing a field changes the stored format.
    /// </summary>
    [Serializable]
    public class ApplicationLoadParams
    {
        public string src_file;
        public string original_src_file;
        public bool src_is_signed;
        public byte[] gzipped_known_msi_tables;
        public byte[] gzipped_unknown_msi_tables;
        public bool replace_existing;
        public string import_errors;
        public bool src_was_cached_msi;
        public bool src_from_vm;
        public bool loaded_msi_was_input_file;
        public bool isWebApplication;
        public string guid_identifier;
        public long? installation_id;
        public BriveTor.ASM.BusinessLogic.Objects.AttributeValue[] attributes;
    }

    [Serializable]
    public class RuntimeAnalysisLoadParams
    {
        public string guididentifier;
        public System.Xml.XmlDocument doc;
        public string Token;
    }

    [Serializable]
    public class FileAnalysisLoadParams
    {
        public byte[] doc;
        public bool is_os_snap;
        public string Token;
    }

    [Serializable]
    public class ProcessApplicationParams
    {
        public List<int> rule_module_ids;
        public List<BriveTor.ASM.Common.BusinessLogic.ApplicationId> application_ids;
        public bool useguids;
        public List<string> guid_identifiers;
        public string Token;
        /// <summary>
        /// Kept so that older stored items still deserialize. The binder below still allows
        /// OSImageItem for the same reason.
        /// </summary>
        [Obsolete("This field is no longer used. Remains in the code only to support deserialization of existing instances of this class")]
        public List<BriveTor.ASM.BusinessLogic.Objects.OSImageItem> selectedosimages;
    }

    /// <summary>
    /// Lets the binary formatter make only the types a stored ProcessApplicationParams is made of.
    /// </summary>
    public class ProcessApplicationParamsBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// The binder's allow-list. It includes the List types and their item types, and the
        /// primitive types those fields use.
        /// </summary>
        static readonly Type[] types = { typeof(ProcessApplicationParams), typeof(List<int>), typeof(List<BriveTor.ASM.Common.BusinessLogic.ApplicationId>),
            typeof(BriveTor.ASM.Common.BusinessLogic.ApplicationId), typeof(BriveTor.ASM.Common.BusinessLogic.StickyApplicationId),
            typeof(BriveTor.ASM.Common.BusinessLogic.TransientApplicationId), typeof(List<string>), typeof(List<OSImageItem>), typeof(OSImageItem),
            typeof(int?), typeof(int), typeof(bool), typeof(string) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            // Arrays are checked by their element type, which lets a List<T> pass when it carries
            // its items as a T[]. A type that cannot be resolved, or is not listed, stops
            // deserialization with a SerializationException.
            if (type == null || Array.IndexOf(types, type.IsArray ? type.GetElementType() : type) < 0)
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in processing parameters: " + typeName);
            return type;
        }
    }

    [Serializable]
    public class SecurityDataParams
    {
        public string guididentifier;
        public string identifier;
        public System.Xml.XmlDocument doc;
        public string Token;
    }

    [Serializable]
    public class ApplicationGroupParams
    {
        public List<int> application_group_id_list;
        public List<string> guid_identifiers;
        public string Token;
    }

    [Serializable]
    public class GenericDataImportParams
    {
        public long upload_id;
    }

    /// <summary>
    /// Converts between queue parameter objects and the bytes kept in the data column.
    /// </summary>
    public class ProcessingQueueData
    {
        /// <summary>
        /// Serializes the whole object graph with BinaryFormatter and hands the bytes back through
        /// the ref parameter, which is replaced, not appended to.
        /// </summary>
        public static void ObjectToByteArray( Object parameters, ref byte[] outarray)
        {
            MemoryStream ms = new MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            bf.Serialize(ms, parameters);

            outarray = ms.ToArray();
        }

        /// <summary>
        /// Reads back what ObjectToByteArray wrote. With a binder, type resolution goes through it.
        /// A result of another type makes the cast throw an InvalidCastException.
        /// </summary>
        public static T ByteArrayToObject<T>(byte[] inputbytes, System.Runtime.Serialization.SerializationBinder binder = null)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // With the default null, the formatter resolves types on its own, with no allow-list.
            bf.Binder = binder;

            MemoryStream ms = new MemoryStream(inputbytes);

            return (T)bf.Deserialize(ms);
        }

        /// <summary>
        /// Copies a seekable stream, whose Length must be known, into a new MemoryStream. Length is
        /// cast to int, so the source must be shorter than 2 GB.
        /// </summary>
        public static MemoryStream StreamToMemoryStream(Stream stream)
        {
            MemoryStream ms = new MemoryStream((int)stream.Length);

            BinaryReader br = new BinaryReader(stream);

            // Reading starts at the source's current position. After Write, the returned stream's
            // Position is at its end, so callers must rewind it before reading.
            ms.Write(br.ReadBytes((int)stream.Length), 0, (int)stream.Length);

            return ms;
        }
    }
}
