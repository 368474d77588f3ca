/*
 * Runs report analysis for a set of applications against rule modules. It can run at once through
 * a ProcessingTaskProcessor, or it can store the request for later, either as a queue item or as
 * serialised parameters on a task row. Every run path hands _process_applications a five-slot
 * state array. That method removes duplicate applications, loads the modules, applies licences per
 * entitlement, records an asm_processing row and locks the modules and applications. It then runs
 * each module's rules once per OS image, once for image-independent rules and once per deprecated
 * delta pair. The processedRules dictionary is filled before the rule passes, and each processed
 * rule updates it to drive task progress. Module failures are collected and raised after all
 * passes; any other failure marks the task failed and resets the applications to stale, and the
 * finally block always releases the locks.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using DL = BriveTor.ASM.DataLayer.BaseLayer;
using EL = BriveTor.ASM.DataLayer.EntityLayer;
using RMA_Rules = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.Licensing.Client;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;
using LicenseEntitlement = BriveTor.ASM.Licensing.Client.LicenseEntitlement;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// One instance serves one analysis run: the static entry points create a new object per run
    /// and pass its _process_applications method to a ProcessingTaskProcessor. The instance fields
    /// therefore hold state for that single run only.
    /// </summary>
    public class ProcessAplications
    {
        /// <summary>
        /// Denotes if the analysis has haulted unexpectedly and provides exception information.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// When true, CleanRepCellsForSelectedApps deletes report cells even for applications
        /// already analysed, and GetSaveAnalysisResultsApplications returns the whole input list.
        /// The flag is also copied onto each ReportDataGenerator. Only ProcessApplications sets it;
        /// the queue path leaves it false.
        /// </summary>
        public bool ForceReanalysis { get; set; }

        /// <summary>
        /// Constant representing Open Query module identifier.
        /// </summary>
        const string OPEN_QUEREY_MODULE_IDENTIFIER = "OpenQueryModule";

        /// <summary>
        /// Maps a rule identifier to whether it has run in this analysis. _process_applications
        /// seeds it with false for every active rule in every active group. ProcessSingleModule
        /// sets an entry to true, and SetTaskProgressFromProccessedRules derives the progress
        /// percentage from it. Rules that share an identifier across modules share one entry.
        /// </summary>
        Dictionary<string, bool> processedRules;
        /// <summary>
        /// Distinct OS family names of the active, licensed modules, excluding the open query
        /// module and modules of the web-application product; set once per run by
        /// SetActiveModuleOsFamilies.
        /// </summary>
        private List<string> activeModuleOsFamilies;

        #region Methods
        /// <summary>
        /// This is the function called by the ProcessingQueue class when a queue item of type ProcessApplications is found.
        /// </summary>
        public static int ProcessApplicationsFromQueue(Transaction transaction, string token, int queue_item_id)
        {
            Logger.In();

            // The queue item is fetched in the Processing state; its TaskID links to a task row
            // that was created when the item was queued.
            ProcessingQueueItem qitem = ProcessingQueue.GetSingleQueueItem(transaction, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);

            // the task would have already been created when this queue item was added to the queue as a report has to be scheduled
            if (qitem.TaskID != null)
            {
                // The existing task row is reloaded by id, so this queued run reports its status
                // on that same row.
                EL.prod_task task = new EL.prod_task();
                task.task_id = (int)qitem.TaskID;
                task.Retrieve(transaction.DBL_Transaction);

                // get the analysis parameters from the queue item data
                byte[] queue_item_data = ProcessingQueue.GetQueueItemData(transaction, queue_item_id);
                // Without serialised parameters there is nothing to analyse, so control falls to
                // the Failed status update below and the method returns 0.
                if (queue_item_data != null)
                {
                    // The stored bytes are turned back into the same ProcessApplicationParams
                    // object that ProcessApplications stored when it queued the request; a
                    // ProcessApplicationParamsBinder is passed to the conversion.
                    ProcessApplicationParams param = ProcessingQueueData.ByteArrayToObject<ProcessApplicationParams>(queue_item_data, new ProcessApplicationParamsBinder());

                    new AuthenticatedUser().GetUser(transaction);

                    // The slot order is a contract with _process_applications: [0] requested
                    // module ids, [1] application ids, [2] GUID flag, [3] GUID identifiers, [4]
                    // the login of the user who queued the request. That last slot is read with
                    // ToString, so the analysis runs as the queuing user.
                    object[] task_state = { param.rule_module_ids, param.application_ids, param.useguids, param.guid_identifiers, qitem.Username };

                    ProcessAplications pa = new ProcessAplications();
                    ProcessingTaskProcessor ptp = new ProcessingTaskProcessor(pa._process_applications, transaction, task_state);

                    // The queue item is marked Completed before the task starts, so any later
                    // analysis failure shows on the task row and not on the queue item.
                    ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Completed);

                    ptp.Start(task);

                    Logger.WriteLine("ProcessApplications task started.");

                    // The task id is returned only when the run was started; every other path
                    // below returns 0.
                    return task.task_id;
                }

                // This path is reached when the queue item carries no parameter data.
                ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                Logger.WriteLine("ProcessApplications queued item set to completed.");
            }

            else
            {
                // This path is reached when the queue item has no linked task.
                ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                Logger.WriteLine("ProcessApplications queued item set to completed.");
            }

            return 0;


        }

        /// <summary>
        /// This is the function called to execute a process applications if the queuing flag is not set
        /// </summary>
        public static int ProcessApplications(Transaction tr, List<int> rule_module_ids, List<ApplicationId> application_ids, bool useguid, List<string> guid_identifiers, bool queue_task, bool forceReanalysis=false)
        {
            Logger.In();

            EL.prod_task task = new EL.prod_task();
            task.product_id = Configuration.ASM_PRODUCT_ID;
            // A queued task starts in the Queued status; otherwise int.MinValue is written as the
            // status id.
            task.task_status_id = (queue_task) ? EL.prod_task_status.Queued(tr) : int.MinValue;
            task.detail = (queue_task) ? "Report Generation Queued" : "Generating report";
            task.major_text = "";
            task.minor_text = "";
            task.name = "Report generation task";
            task.purpose = (queue_task) ? "Waiting for Report generation to be processed." : "Generates report data for specified applications";
            task.result = "";
            // The login of the current user is stored on the task, which later shows who requested
            // the run.
            task.login = (new AuthenticatedUser()).GetUser(tr).DELEntity.login;
            task.end = null;
            // The task row must exist before AddQueueItem, because the queue item is linked to it
            // through task.key_id.
            task.Create(tr);

            if (queue_task)
            {
                // if the task is queued, the analysis agent will process it later
                ProcessApplicationParams param = new ProcessApplicationParams()
                {
                    rule_module_ids = rule_module_ids,
                    application_ids = application_ids,
                    useguids = useguid,
                    guid_identifiers = guid_identifiers,
                    Token = tr.Token,
                    selectedosimages = null
                };
                // The params carry no force flag, so a queued run later executes with
                // ForceReanalysis left at false.
                ProcessingQueue.AddQueueItem(tr, task.key_id, param, ProcessingQueueItem.ProductOperation.Analysis);
            }
            else
            {
                // The same five-slot layout as in ProcessApplicationsFromQueue; here the login
                // comes from the calling user.
                object[] task_state = { rule_module_ids, application_ids, useguid, guid_identifiers, (new AuthenticatedUser()).GetUser(tr).DELEntity.login };

                // otherwise, process the applications now, synchronously
                ProcessAplications pa = new ProcessAplications { ForceReanalysis = forceReanalysis };
                // ForceReanalysis is set on the instance before the task starts, because
                // _process_applications and its helpers read it from this.
                ProcessingTaskProcessor ptp = new ProcessingTaskProcessor(pa._process_applications,
                    tr, task_state);

                ptp.Start(task);
            }

            Logger.Out();

            // key_id is returned in both modes, so callers can follow the task whether it was
            // queued or started.
            return task.key_id;
        }
        /// <summary>
        /// This is the function called to add process applications request to queue
        /// </summary>
        public static int AddProcessApplications(Transaction tr, List<int> rule_module_ids, List<ApplicationId> application_ids, bool useguid, List<string> guid_identifiers)
        {
            Logger.In();

            // serialise the parameters
            ProcessApplicationParams param = new ProcessApplicationParams()
            {
                rule_module_ids = rule_module_ids,
                application_ids = application_ids,
                useguids = useguid,
                guid_identifiers = guid_identifiers,
                Token = tr.Token,
                selectedosimages = null
            };
            // Unlike ProcessApplications, no queue item is added here: the parameters travel on
            // the task row itself, as Base64 of the binary-serialised object in task.data.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bf.Serialize(ms, param);

            EL.prod_task task = new EL.prod_task();
            task.product_id = Configuration.ASM_PRODUCT_ID;
            // The status id is written as int.MinValue, the same value used by the non-queued
            // branch of ProcessApplications.
            task.task_status_id = (int.MinValue);
            task.detail = ("Report Generation Queued");
            task.major_text = ("");
            task.minor_text = ("");
            task.name = ("Report generation task");
            task.purpose = ("Waiting for Report generation to be processed.");
            task.result = ("");
            task.login = (new AuthenticatedUser()).GetUser(tr).DELEntity.login;
            task.end = null;
            task.data = Convert.ToBase64String(ms.ToArray());
            task.Create(tr);

            Logger.Out();
            return task.key_id;

        }
        /// <summary>
        /// Thus function is called to process all the app ids for added tasks
        /// </summary>
        public static void ProcessApplicationsForAddedTasks(Transaction tr, List<int> tasks, bool forceReanalysis)
        {
            // The task ids and force flag are handed to ProcessingApplicationsSequence, which
            // drives the processing of the listed tasks.
            var processingApplicationSequence = new ProcessingApplicationsSequence(tr, tasks, forceReanalysis);
            processingApplicationSequence.Start();
        }
        /// <summary>
        /// Enumerate through the rule modules and ask each one to process the list of applications.
        /// </summary>
        internal void _process_applications(int task_id, Transaction tr, Object[] state)
        {
            Logger.WriteLine("Starting _process_applications in RuleModule.cs");
            // This list ends up holding every rule module id in the database, whereas rm_ids below
            // holds only the requested ids. The full list feeds the second GetRuleModules call and
            // sizes the open query arrays.
            List<int> rule_module_ids = new List<int>();

            // The requested module ids; these size the lock and module arrays and decide which
            // modules actually run.
            List<int> rm_ids = (List<int>)state[0];
            // Module ids are read in their own short transaction, committed before the long
            // transaction below begins.
            using (ServiceHelper shg0 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
            {
                shg0.BeginTran(Transaction.TransactionLengthEnum.Short);
                EL.asm_rule_module[] rms = EL.asm_rule_module.RetrieveAll(shg0.Transaction);
                rule_module_ids = rms.Select(rm => rm.rule_module_id).ToList();
                shg0.CommitTran();
            }

            List<ApplicationId> applicationIds = (List<ApplicationId>)state[1];
            bool useguids = (bool)state[2];
            List<string> guid_identifiers = (List<string>)state[3];

            // Duplicate GUIDs are dropped so that PrepareApplicationList does not translate and
            // add the same application twice.
            if (guid_identifiers != null)
                guid_identifiers = guid_identifiers.Distinct().ToList();

            // I'm seeing identical ApplicationIds where only their TransientIds differ, so filter out duplicates here
            if (applicationIds == null)
                applicationIds = new List<ApplicationId>();
            // Entries are deduplicated by sticky id, keeping the first occurrence. The index only
            // advances when an entry is kept, so a removal does not skip the next element. For
            // example, sticky ids [5, 7, 5] become [5, 7].
            var aidSet = new HashSet<int>();
            for (int i = 0; i < applicationIds.Count; )
            {
                int s = (int)applicationIds[i].GetSticky(tr);
                if (aidSet.Contains(s))
                    applicationIds.RemoveAt(i);
                else
                {
                    aidSet.Add(s);
                    ++i;
                }
            }
            aidSet = null;

            // rule_module_locks is indexed in step with rm_ids and rule_modules, so the finally
            // block can release slot i through rule_modules[i]. iep_locks holds the application
            // locks, which are taken only once.
            Lock[][] rule_module_locks = new Lock[rm_ids.Count][];
            Lock[] iep_locks = null;


            List<Application> applications = new List<Application>();
            List<EL.asm_application> asm_applications = new List<EL.asm_application>();

            Logger.WriteLine("Instantiating a new Rule Module...");
            // Both arrays stay full of nulls until GetRuleModules fills them. The finally block
            // skips null slots, so an early failure still unlocks cleanly.
            RuleModule[] rule_modules = new RuleModule[rm_ids.Count];
            RuleModule[] rule_openquery_rule_modules = new RuleModule[rule_module_ids.Count];

            try
            {
                using (ServiceHelper shg = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                {
                    Logger.WriteLine("Beginning transaction...");
                    // This long transaction covers reading the images, the user, the licensing
                    // mode and the application list; it is committed once PrepareApplicationList
                    // returns.
                    shg.BeginTran(Transaction.TransactionLengthEnum.Long);

                    Logger.WriteLine("Getting images..");
                    // Every OS image is loaded; the image-dependent pass and the delta lookup
                    // below both iterate this list.
                    List<OSImageItem> osimages = OSSnapshot.GetAllOSImages(shg.Transaction, false);

                    Logger.WriteLine("Getting User..");
                    // The user comes from the login in state[4] rather than the current identity,
                    // so a queued run acts as the user who submitted it.
                    User user = (new AuthenticatedUser()).GetUser(shg.Transaction, state[4].ToString());
                    int i_user_id = user.DELEntity.user_id;

                    bool trial_license = Platform.GetPlatformLicensing(shg.Transaction).TrialLicense;
                    bool update_app_relationships = false;

                    RMA_Rules.RuleModule[] rule_modules_list = new RMA_Rules.RuleModule[rm_ids.Count];
                    RMA_Rules.RuleModule[] rule_modules_openquery_list = new RMA_Rules.RuleModule[rule_module_ids.Count];
                    // Maps a product identifier to a map from sticky application id to the Use
                    // that licences that application for that product.
                    var appidmap = new Dictionary<string, Dictionary<StickyApplicationId, Use>>();
                    SetActiveModuleOsFamilies(shg.Transaction, user);
                    List<Use> uses = null;
                    // The manager is looked up per database configuration identifier; it later
                    // supplies the licence client and the module product list.
                    RuleModuleManager rmm = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tr.DBL_Transaction.DBConfiguration.Identifier);
                    // When useguids is set, PrepareApplicationList replaces the contents of
                    // applicationIds. It fills applications and asm_applications in parallel, one
                    // entry per application.
                    PrepareApplicationList(shg.Transaction, applications, useguids, guid_identifiers, asm_applications, applicationIds);
                    shg.CommitTran();

                    using (ServiceHelper ii_env_sh = new ServiceHelper(shg.Transaction.DBL_Transaction.DBConfiguration, tr.Token))
                    {
                        ii_env_sh.BeginLongTran();
                        // Get our RuleModules
                        update_app_relationships =
                            GetRuleModules(rm_ids, rule_modules, user, update_app_relationships, rule_modules_list, ii_env_sh) |
                            GetRuleModules(rule_module_ids, rule_openquery_rule_modules, user, update_app_relationships, rule_modules_openquery_list, ii_env_sh);

                        ii_env_sh.CommitTran();
                    }
                    // Licensing is applied by default. Only under a trial licence can the user's
                    // AutoLicense setting turn it off, and only when exactly one non-null value is
                    // found. A value that is not "true" or "false" makes bool.Parse throw, and the
                    // run then fails through the outer catch.
                    bool are_licensed = true;
                    if (trial_license)
                    {
                        shg.BeginShortTran();
                        Dictionary<string, string> d = user.GetSettings(new List<string>() { "BriveTor.ASM.Profiles.UserProfile.Analysis.AutoLicense" });
                        shg.CommitTran();
                        if (d.Count() == 1)
                        {
                            var kv = d.First();
                            if (kv.Value != null)
                                are_licensed = bool.Parse(kv.Value);
                        }
                    }
                    if (are_licensed)
                    {
                        Logger.WriteLine("Determining license state of applications...");
                        Logger.WriteLine("Beginning Synchronisation.Lock...");
                        shg.BeginTran();
                        Logger.WriteLine("Beginning Synchronisation.GetUses...");
                        // The existing uses are read under a transaction and grouped into
                        // appidmap, so that applications already licensed for a product are not
                        // charged again.
                        uses = Synchronisation.GetUses(shg.Transaction);
                        // sid -> use; use.product_id -> AppSID -> use
                        DetermineApplicationLicenseStates(uses, applicationIds, appidmap);
                        Logger.WriteLine("Commiting Tran...");
                        shg.CommitTran();

                        Logger.WriteLine("Obtaining entitlements on product by product basis...");
                        var ents = new List<BriveTor.ASM.Licensing.Client.LicenseEntitlement>();
                        // Only one entitlement is kept per distinct product name. Modules whose
                        // product has no unexpired entitlement with quota are left out, and their
                        // applications receive no new licence in this run.
                        using (var lc = rmm.GetLicenseClient())
                            foreach (RMA_Rules.RuleModule m in rule_modules_list.Where(m => m != null))
                                if (!ents.Any(pe => pe.Module == m.ProductName) && lc.HasUnexpiredEntitlementWithQuota(m.ProductName))
                                    ents.Add(lc.UnexpiredEntitlement(m.ProductName));
                        foreach (var ent in ents)
                        {
                            // sid_use stays null when no existing use covers this product;
                            // GetApplicationsForLicensing accepts a null map and then skips
                            // nothing on that ground.
                            appidmap.TryGetValue(ent.Module, out Dictionary<StickyApplicationId, Use> sid_use);
                            Logger.WriteLine("Getting a list of applications being analysed...");
                            // The result holds the applications that are compatible with the
                            // entitlement's module and do not already have a use for it.
                            List<ApplicationId> unlicensed_apps = GetApplicationsForLicensing(shg.Transaction, sid_use, applicationIds, asm_applications, ent);
                            if (unlicensed_apps.Count == 0)
                            {
                                Logger.WriteLine("unlicensed_apps.Count was 0.");
                            }
                            else
                            {
                                // Sorting by sticky id decides which applications get a licence
                                // when quota runs short. For example, with 2 licences left and
                                // sticky ids [9, 3, 5], the list becomes [3, 5, 9] and only 3 and
                                // 5 are kept.
                                unlicensed_apps.Sort((l, r) => (int)l.GetSticky(tr) - (int)r.GetSticky(tr));
                                // The remaining quota is the entitlement's usage limit minus its
                                // current usage.
                                int rem = (int)(ent.UsageLimit - ent.CurrentUsage);
                                if (unlicensed_apps.Count > rem)
                                {
                                    Logger.WriteLine("Removing apps which have no entitlements available from range in unlicensed_apps...");
                                    unlicensed_apps.RemoveRange(rem, unlicensed_apps.Count - rem);
                                }
                                Logger.WriteLine("Applying licenses to apps...");
                                try
                                {
                                    using (ServiceHelper shg2 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                                    {
                                        Logger.WriteLine("Beginning transaction...");
                                        // Two transactions work together here: shg backs the
                                        // Synchronisation that records each Use, and shg2 backs
                                        // the licence client.
                                        shg.BeginTran();
                                        shg2.BeginShortTran();
                                        using (var lc = new LicenseClientFactory().GetLicenseClient(shg2.Transaction))
                                        {
                                            Logger.WriteLine("Beginning sync lock...");
                                            LicenseTransaction lt;
                                            using (Synchronisation sync = new Synchronisation(shg.Transaction, false))
                                            {
                                                Logger.WriteLine("Done sync lock...");
                                                Logger.WriteLine("Unlicensed_apps count is: " + unlicensed_apps.Count);
                                                // The reservation is made for exactly the number of
                                                // applications about to consume. It is rolled back
                                                // if any consume fails or if the shg commit fails.
                                                // CommitUsage runs only after the consumed uses are
                                                // committed.
                                                lt = lc.Reserve(ent.Module, (uint)unlicensed_apps.Count());
                                                try
                                                {
                                                    foreach (var app in unlicensed_apps)
                                                    {
                                                        int app_sid = (int)app.GetSticky(shg.Transaction);
                                                        Logger.WriteLine("Applying license on application_id: " + app_sid.ToString());
                                                        Use n_use = new Use();

                                                        n_use.AppSID = app_sid;
                                                        n_use.ProductIdentifier = ent.Module;
                                                        sync.Consume(n_use);
                                                        // The inner map is created when this product had no
                                                        // earlier uses, so that appidmap also shows the uses
                                                        // consumed in this run.
                                                        if (sid_use == null)
                                                        {
                                                            sid_use = new Dictionary<StickyApplicationId, Use>();
                                                            appidmap[n_use.ProductIdentifier] = sid_use;
                                                        }
                                                        sid_use[app.GetSticky()] = n_use;
                                                    }
                                                }
                                                catch
                                                {
                                                    lc.Rollback(lt, LicenseClient.RollbackErrorHandling.IGNORE_ERRORS);
                                                    throw;
                                                }
                                            }
                                            try
                                            {
                                                shg.CommitTran();
                                            }
                                            catch
                                            {
                                                lc.Rollback(lt, LicenseClient.RollbackErrorHandling.IGNORE_ERRORS);
                                                throw;
                                            }
                                            lc.CommitUsage(lt, unlicensed_apps.Count());
                                        }
                                        shg2.CommitTran();
                                    }
                                }
                                catch (UsageExceededException)
                                {
                                    throw new ASMException("You have run out of licenses. Please contact Examplesoft to purchase more licenses.");
                                }
                            }
                        }
                        Logger.WriteLine("Done applying licenses...");
                    }

                    Logger.WriteLine("Beginning another transaction...");
                    // This transaction stays open through the relationship update, the condition
                    // update and all rule passes, and it is committed after the final progress
                    // update.
                    shg.BeginTran();

                    Logger.WriteLine("Creating an asm_processing row...");
                    // The processing row starts with successful set to false; per-rule start,
                    // failure and end records are attached to it through processing.RuleStarted,
                    // RuleFailed and RuleEnded.
                    EL.asm_processing processing = new EL.asm_processing();
                    processing.started = DateTime.Now.ToUniversalTime();
                    processing.ended = null;
                    processing.user_login = (new AuthenticatedUser()).GetUser(shg.Transaction).DELEntity.login;
                    processing.successful = false;
                    processing.task_id = task_id;
                    processing.Create(shg.Transaction);

                    Logger.WriteLine("Attaching application list about to be processed...");
                    // Every prepared application is linked to this processing row, which covers
                    // all applications when no ids were given.
                    foreach (var app in asm_applications)
                    {
                        EL.asm_processing_application processed_app = new EL.asm_processing_application();
                        {
                            processed_app.processing_id = processing.processing_id;
                            processed_app.application_id = app.application_id;
                            processed_app.Create(shg.Transaction);
                        }
                    }

                    Logger.WriteLine("Beginning processing...");
                    ProcessingTask task = new ProcessingTask(shg.Transaction, task_id);

                    // The task is moved to Running before the locks are taken, so the lock failure
                    // path below can overwrite it with Failed.
                    task.DELEntity.task_status_id = EL.prod_task_status.Running(tr);
                    task.UpdateProgress("Initialising", "");

                    Logger.WriteLine("Locking applications and modules...");
                    // Locks are taken in a separate transaction that is committed straight away,
                    // so they exist apart from the long analysis transaction.
                    using (ServiceHelper sh0 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                    {
                        try
                        {
                            Logger.WriteLine("Starting transaction...");
                            sh0.BeginTran();
                            Logger.WriteLine("Enumerating rule_module_id - rule_module_ids count is: " + rm_ids.Count.ToString());
                            int i = 0;
                            foreach (int module_id in rm_ids)
                            {
                                RuleModule rm = new RuleModule(sh0.Transaction, user, module_id);

                                // Each requested module gets its own report-generation lock,
                                // stored at the same index as the module. The application lock is
                                // taken only once, through the first module.
                                rule_module_locks[i] = new Lock[] { rm.AcquireLock(RuleModule.LockType.GeneratingReport, user) };
                                if (iep_locks == null)
                                    iep_locks = rm.AcquireLock(applications, RuleModule.LockType.GeneratingReport, user);
                                ++i;
                            }
                            Logger.WriteLine("Done enumerating, commiting tran...");
                            sh0.CommitTran();
                        }
                        catch (Exception e)
                        {
                            // If locking fails, the task is marked failed and committed through
                            // shg, the lock transaction is rolled back, and the exception is
                            // rethrown to the outer catch. That catch records the failure again
                            // and resets the applications to stale.
                            Logger.WriteLine("Exception generated! Exception details: " + e.Message + " Stack Trace: " + e.StackTrace);
                            task.DELEntity.task_status_id = EL.prod_task_status.Failed(shg.Transaction);
                            task.DELEntity.major_text = "Failed processing applications";
                            task.DELEntity.minor_text = e.Message;
                            task.DELEntity.result = "Failed processing of the applications due to an Exception: " + e.Message;
                            task.DELEntity.end = DateTime.Now.ToUniversalTime();
                            task.UpdateProgress();

                            shg.CommitTran();
                            sh0.RollbackTran();

                            throw e;
                        }
                    }

                    Logger.WriteLine("Initialising Rule Module Manager...");

                    Logger.WriteLine("Instantiating a new ProcessApplicationsProcessTracker...");

                    Logger.WriteLine("About to enumerate rule modules - rule_module_ids.Count is: " + rm_ids.Count.ToString());
                    // Enumerate rule modules.
                    update_app_relationships = false;
                    // GetRuleModules is called again for the requested modules only, so
                    // update_app_relationships now reflects just the modules that will run, and
                    // the module slots are reloaded under shg.
                    update_app_relationships = GetRuleModules(rm_ids, rule_modules, user, update_app_relationships, rule_modules_list, shg);
                    Logger.WriteLine("Done Enumerating rule modules...Now updating the task...");
                    // This list is computed before any rule runs, so it reflects the application
                    // states from before this analysis.
                    List<ApplicationId> save_analysis_results_applications = GetSaveAnalysisResultsApplications(shg.Transaction, applicationIds, rule_modules);

                    

                    Logger.WriteLine("Updating the relationships...");
                    task.UpdateProgress("Updating relationships", "");
                    // Application relationships are rebuilt only when at least one requested
                    // module needs them, and the rebuild uses its own transaction.
                    if (update_app_relationships)
                    {
                        Logger.WriteLine("Update_app_relationships is: " + update_app_relationships.ToString());
                        using (ServiceHelper shg2 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                        {
                            shg2.BeginTran();
                            RelationshipBuilder rb = new RelationshipBuilder(shg2.Transaction);
                            rb.UpdateRelationships(task, tr.Token);
                            shg2.CommitTran();
                        }
                    }

                    // Cancellation is checked between the major phases; a cancel request surfaces
                    // as an exception that the outer catch turns into a failed task.
                    task.CancelIfRequested();
                    Logger.WriteLine("Updating condition evaluations...");
                    task.UpdateProgress("Updating condition evaluations", "");
                    using (ServiceHelper shg2 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                    {
                        shg2.BeginTran();
                        // Condition evaluations are refreshed in their own transaction before any
                        // rule runs, because update_condition_evaluations first deletes all
                        // install data.
                        update_condition_evaluations(shg2.Transaction, task);
                        shg2.CommitTran();
                    }
                    Logger.WriteLine("Updating task with process applications...");
                    task.CancelIfRequested();
                    task.UpdateProgress("Processing applications", "");
                    // Failures of single modules are collected here instead of stopping the run;
                    // they are thrown together after all passes.
                    BatchExceptions exceptions = new BatchExceptions("Failed to generate reports. ");
                    Logger.WriteLine("Enumerating rule_modules. Modules.Count is: " + rule_modules_list.Length.ToString());

                    // A fresh progress map is built for each run. Report cells for the selected
                    // applications are cleared per module before that module's rules are counted.
                    processedRules = new Dictionary<string, bool>();
                    foreach (var module in rule_modules_list)
                    {
                        CleanRepCellsForSelectedApps(tr, applicationIds, module.Identifier, ForceReanalysis);
                        foreach (var rule in
                            module.GetRuleGroups().Where(rg => rg.Active)
                                .SelectMany(rg => rg.GetRules().Where(rule => rule.Active)))
                        { 
                            processedRules[rule.Identifier] = false;
                        }
                    }

                    task.UpdateProgress("Processing image dependant algorithms...", "");
                    // Each OS image gets its own pass, running the non open query modules first
                    // and then the open query modules. isStart is true and no delta id is given.
                    for (int img_idx = 0; img_idx < osimages.Count; img_idx++)
                    {
                        ProcessNonOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, new OSImageItem[] { osimages[img_idx] }, RuleModule.ImageDependencyEnum.Image, true, null);
                        ProcessOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, new OSImageItem[] { osimages[img_idx] }, RuleModule.ImageDependencyEnum.Image, true, null);
                    }

                    task.UpdateProgress("Processing image independant algorithms...", "");
                    // The image-independent pass uses no images; ValidateRuleCriteria keeps only
                    // rules that are not image rules.
                    ProcessNonOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, null, RuleModule.ImageDependencyEnum.None, true, null);
                    ProcessOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, null, RuleModule.ImageDependencyEnum.None, true, null);

                    // Delta mappings are requested only for the images loaded above.
                    List<DeprecatedMappingItem> deltaList = GetDeprecatedMappings(shg, osimages.Select(img => img.Imageid));
                    task.UpdateProgress("Processing image delta dependant algorithms...", "");
                    foreach (DeprecatedMappingItem deltaToProcess in deltaList)
                    {
                        //Find delta dependant rules to process on Delta Image List
                        OSImageItem[] deltaImages = new OSImageItem[2];
                        // The pre and post images are matched by id, and the search stops once
                        // both are found.
                        foreach (OSImageItem img in osimages)
                        {
                            if (img.Imageid == deltaToProcess.PreImageId)
                            {
                                deltaImages[0] = img;
                            }
                            else if (img.Imageid == deltaToProcess.PostImageId)
                            {
                                deltaImages[1] = img;
                            }

                            if (deltaImages[0] != null && deltaImages[1] != null)
                            {
                                break;
                            }
                        }

                        // A delta whose pre or post image is not in the loaded list is skipped.
                        if (deltaImages[0] != null && deltaImages[1] != null)
                        {
                            // Delta passes run with isStart false and carry the delta id of the
                            // mapping.
                            ProcessNonOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, deltaImages, RuleModule.ImageDependencyEnum.Delta, false, deltaToProcess.DeltaId);
                            ProcessOpenQueryRules(shg, rmm, rule_modules_list, rule_modules, applications, exceptions, processing, task, asm_applications, applicationIds, uses, deltaImages, RuleModule.ImageDependencyEnum.Delta, false, deltaToProcess.DeltaId);
                        }
                    }

                    // Collected module failures are raised only after every pass; the outer catch
                    // then marks the task failed.
                    exceptions.ThrowOnExceptions();

                    // Progress is set to 100 while the status stays Running; Completed is set only
                    // after any report data has been saved.
                    task.DELEntity.progress = 100;

                    Logger.WriteLine("Updating task with Finishing processing applications...");
                    task.DELEntity.task_status_id = EL.prod_task_status.Running(shg.Transaction);
                    task.DELEntity.major_text = "Finished processing applications";
                    task.DELEntity.minor_text = "";
                    task.DELEntity.result = "Completed processing of the applications";
                    task.UpdateProgress();
                    
                    shg.CommitTran();

                    // Results are saved only for applications whose requested modules were not all
                    // analysed before this run, or for all applications when reanalysis is forced.
                    if (save_analysis_results_applications.Any())
                    {
                        ReportingRepositoryAdmin repo = new ReportingRepositoryAdmin(shg.Transaction, user, task);


                        // change the user selection to the given application ids
                        shg.BeginTran();
                        // The user's ReportingDataSave selection is set and committed first,
                        // because the save call reads the selection through the returned map_id.
                        int map_id = UserSelectedApplicationsHelper.SetSelection(shg.Transaction, user.DELEntity.user_id,
                                                                      Selection.ReportingDataSave,
                                                                      save_analysis_results_applications);
                        shg.CommitTran();

                        shg.BeginTran();
                        repo.SaveAnalysisResultsToReportingRepository(rule_modules,
                                                                      osimages.Select(oSImageitem => oSImageitem.Imageid).ToList(),
                                                                      ReportingRepositoryAdmin.ReportQueries.
                                                                          AllReports,
                                                                      map_id);
                        task.DELEntity.major_text = "Saved report data";
                        task.DELEntity.minor_text = "Saved report data";
                        task.DELEntity.result = "Completed saving report data";
                        task.UpdateProgress();
                        shg.CommitTran();
                    }
                    shg.BeginTran(Transaction.TransactionLengthEnum.Short);
                    task.DELEntity.task_status_id = EL.prod_task_status.Completed(shg.Transaction);
                    task.DELEntity.end = DateTime.Now.ToUniversalTime();
                    task.UpdateProgress();
                    shg.CommitTran();
                }
            }
            catch (Exception e)
            {
                // Any unhandled failure marks the task failed in a fresh transaction, because shg
                // may be in an unknown state at this point.
                Logger.WriteLine("Exception generated! Details: " + e.Message + " Stack Trace: " + e.StackTrace);

                using (ServiceHelper sh1 = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                {
                    sh1.BeginTran();

                    var task = new ProcessingTask(sh1.Transaction, task_id);
                    task.DELEntity.task_status_id = EL.prod_task_status.Failed(sh1.Transaction);
                    task.DELEntity.major_text = "Failed processing applications";
                    task.DELEntity.minor_text = e.Message;
                    task.DELEntity.result = "Failed processing of the applications due to an Exception: " + e.Message;
                    task.DELEntity.end = DateTime.Now.ToUniversalTime();

                    task.UpdateProgress();

                    // Applications in the requested modules are set back to stale, so a failed run
                    // does not leave them looking analysed.
                    ResetAnalysedAppsToStale(rm_ids, applicationIds, sh1.Transaction);

                    // The exception is kept on the instance so the caller can read why the
                    // analysis stopped.
                    this.Exception = e;

                    sh1.CommitTran();
                }

                throw; // rethrowing the exception preserves the original stack trace (i.e., don't throw an exception here!)
            }
            finally
            {
                Logger.WriteLine("Unlocking...");
                // Locks are released in their own transaction whether the run succeeded or failed.
                using (ServiceHelper shg = new ServiceHelper(tr.DBL_Transaction.DBConfiguration, tr.Token))
                {
                    Logger.WriteLine("Beginning transaction...");
                    shg.BeginTran(Transaction.TransactionLengthEnum.Short);
                    Logger.WriteLine("Enumeratng modules...");
                    for (int i = 0; i < rule_modules.Length; ++i)
                    {
                        if (rule_modules[i] != null)
                        {
                            try
                            {
                                // A release error is swallowed, so a missing or null lock in one
                                // slot does not stop the other modules from being unlocked.
                                rule_modules[i].ReleaseLock(shg.Transaction, rule_module_locks[i]);
                            }
                            catch { }
                            // The application lock is released through the first module with a
                            // non-null slot and then cleared, so it is released only once.
                            if (iep_locks != null)
                            {
                                try
                                {
                                    rule_modules[i].ReleaseLock(shg.Transaction, iep_locks);
                                }
                                catch { }
                                iep_locks = null;
                            }
                        }
                    }
                    Logger.WriteLine("Done Enumeratng modules.");

                    shg.CommitTran();
                }
            }
        }/* _process_applications */
        /// <summary>
        /// This method is used to get the save analysis results applications.
        /// </summary>
        private List<ApplicationId> GetSaveAnalysisResultsApplications(Transaction tran, List<ApplicationId> applicationIds, RuleModule[] ruleModules)
        {
            // Forced reanalysis saves results for every application, without checking state.
            if (ForceReanalysis)
            {
                return applicationIds;
            }

            var saveAnalysisResultApplicationIds = new List<ApplicationId>();
            try
            {
                // States are keyed by sticky id, so the requested ids are turned into sticky ids
                // first.
                var applicationIdList = applicationIds.Select(a => (int)a.GetSticky(tran)).ToList();
                var applicationRuleModuleIds = ruleModules.Select(m => m.DELEntity.rule_module_id).ToList();
                List<Objects.Application> applications = new Application(tran).Read(applicationIds).ToList();
                List<ApplicationRuleModuleState> appliationRuleModuleStates = Application.ReadApplicationStates(tran, applicationIdList, applicationRuleModuleIds);
                foreach (var stickyAppId in applicationIdList)
                {
                    // Single throws when there is no match or more than one match. That, like any
                    // failure in this block, falls back to returning the whole input list.
                    Objects.Application app = applications.Single(a => a.Id == stickyAppId);
                    bool isWebApp = app.SourceCategory == Objects.Application.SourceCategoryEnum.WebApplication;
                    // Web applications are checked only against modules of the web-application
                    // product, and every other application only against the remaining modules.
                    var appRuleModules =
                        ruleModules.Where(
                            r =>
                            (r.DELEntity.product == "WebApp Compatibility Manager" && isWebApp == true) ||
                            (r.DELEntity.product != "WebApp Compatibility Manager" && isWebApp == false)).ToList();
                    if (appRuleModules.Any())
                    {
                        bool isAnalysed = true;
                        foreach (var applicationModule in appRuleModules)
                        {
                            var appRuleModuleState =
                                appliationRuleModuleStates.FirstOrDefault(
                                    s =>
                                    s.ApplicationId == stickyAppId && s.ModuleId == applicationModule.DELEntity.rule_module_id);
                            // A missing state row counts as not analysed. For example, with two
                            // matching modules where one is Analysed and one has no row, the
                            // application is added to the list.
                            if (appRuleModuleState == null || appRuleModuleState.State != ApplicationState.Analysed)
                            {
                                isAnalysed = false;
                                break;
                            }
                        }

                        if (!isAnalysed)
                        {
                            saveAnalysisResultApplicationIds.Add(new ApplicationId((StickyApplicationId)stickyAppId));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the method falls back to saving every requested application.
                saveAnalysisResultApplicationIds = applicationIds;
            }
            return saveAnalysisResultApplicationIds;
        }
        /// <summary>
        /// This method is used to reset the status of selected applications and modules with analysed status back to stale.
        /// </summary>
        private void ResetAnalysedAppsToStale(List<int> moduleIds, List<ApplicationId> appIds, Transaction tran)
        {
            // The transient ids are joined into one comma list, such as "12,15", which both
            // SetState calls receive.
            string appsTransientString = string.Join(",", appIds.Select(a => ((int)a.GetTransient(tran))));
            // The application-level state is reset first; after that, each requested module's
            // state for these applications is reset.
            EL.asm_sticky_application.SetState(tran, EL.asm_sticky_application_state.Stale(tran), appsTransientString);

            moduleIds.ForEach(id =>
            {
                EL.asm_sticky_application_rule_module.SetState(tran, id, EL.asm_sticky_application_state.Stale(tran), appsTransientString);
            });

        }
        /// <summary>
        /// This is the method used to process the open query rules for the rule modules
        /// </summary>
        private void ProcessOpenQueryRules(ServiceHelper sh, RuleModuleManager rule_module_manager, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule[] modules, RuleModule[] bol_rule_modules, List<Application> applications, BatchExceptions exceptions, EL.asm_processing processing, ProcessingTask task, List<EL.asm_application> asm_applications, List<ApplicationId> application_ids, List<Use> uses, OSImageItem[] images, RuleModule.ImageDependencyEnum imageDependency, bool isStart, int? deltaID)
        {
            // A short separate transaction is used to resolve the current user before the modules
            // are walked.
            Transaction tr = new Transaction(sh.Transaction.DBL_Transaction.DBConfiguration, sh.Token);
            tr.BeginTran(Transaction.TransactionLengthEnum.Short);
            User user = new AuthenticatedUser().GetUser(tr);
            tr.CommitTran();

            // Only the requested module entries flagged as open query are processed. Each one gets
            // a freshly cleared open query module, loaded with that entry's guid and identifier.
            foreach (RuleModule bol_rule_module in bol_rule_modules.Where(rm => rm.DELEntity.openquery == true))
            {
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module = bol_rule_module.GetOpenQueryModule(sh.Transaction);
                rule_module.Clear();
                rule_module.Identifier = bol_rule_module.DELEntity.identifier;
                rule_module.LoadData(sh.Transaction, bol_rule_module.DELEntity.guid, bol_rule_module.DELEntity.identifier);

                ProcessSingleModule(sh, rule_module_manager, rule_module, applications, exceptions,
                                    processing, task, asm_applications, application_ids, uses, images, imageDependency, isStart, deltaID);
            }
        }
        /// <summary>
        /// This is the method to process the non open query rules
        /// </summary>
        private void ProcessNonOpenQueryRules(ServiceHelper sh, RuleModuleManager rule_module_manager, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule[] modules, RuleModule[] bol_rule_modules, List<Application> applications, BatchExceptions exceptions, EL.asm_processing processing, ProcessingTask task, List<EL.asm_application> asm_applications, List<ApplicationId> application_ids, List<Use> uses, OSImageItem[] images, RuleModule.ImageDependencyEnum imageDependency, bool isStart, int? deltaID)
        {
            // The non open query pass uses the module objects prepared by GetRuleModules and skips
            // any module that reports OpenQuery.
            foreach (RMA_Rules.RuleModule rule_module in modules.Where(rm => rm.OpenQuery == false))
            {
                ProcessSingleModule(sh, rule_module_manager, rule_module, applications, exceptions,
                                    processing, task, asm_applications, application_ids, uses, images, imageDependency, isStart, deltaID);
            }
        }
        /// <summary>
        /// Method used to process the rules in a module 
        /// </summary>
        private void ProcessSingleModule(ServiceHelper sh, RuleModuleManager rule_module_manager, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module, List<Application> applications, BatchExceptions exceptions, EL.asm_processing processing, ProcessingTask task, List<EL.asm_application> asm_applications, List<ApplicationId> application_ids, List<Use> uses, OSImageItem[] images, RuleModule.ImageDependencyEnum imageDependency, bool isStart, int? deltaID)
        {
            // These labels stay empty unless the module passes the checks below and the switch
            // sets them.
            string deltaIdentifier = string.Empty;
            string deltaDescription = string.Empty;

            // Open query modules are matched to an image through the module OS dependency table;
            // other modules use their own OSFamilies list. In both cases a delta is matched on its
            // post image only.
            if (rule_module.OpenQuery)
            {
                if (imageDependency == RuleModule.ImageDependencyEnum.Image)
                {
                    if (!images.Any() || !IsOSFamilyNeededByModule(sh.Transaction, EL.snap_os_family.CleanProductName(images[0].OSProductName), rule_module.Id))
                    {
                        return;
                    }
                }

                if (imageDependency == RuleModule.ImageDependencyEnum.Delta)
                {
                    if (images.Count() <= 1 || !IsOSFamilyNeededByModule(sh.Transaction, EL.snap_os_family.CleanProductName(images[1].OSProductName), rule_module.Id))
                    {
                        return;
                    }
                }
            }
            else
            {
                if (imageDependency == RuleModule.ImageDependencyEnum.Image && rule_module.OSFamilies.Contains(EL.snap_os_family.CleanProductName(images[0].OSProductName)) == false)
                {
                    return;
                }

                if (imageDependency == RuleModule.ImageDependencyEnum.Delta && rule_module.OSFamilies.Contains(EL.snap_os_family.CleanProductName(images[1].OSProductName)) == false)
                {
                    return;
                }
            }

            Logger.WriteLine("Processing rule_module: " + rule_module.Identifier.ToString());

            ReportDataGenerator data_gen = null;
            try
            {
                // An inactive module throws. The exception is caught below and added to the batch,
                // so the other modules still run.
                if (rule_module.Active)
                {
                    // After the first module failure, every later module is skipped and only
                    // logged.
                    if (exceptions.EncounteredExceptions.Count == 0)
                    {
                        Logger.WriteLine("Instantiating a new ReportDataGenerator...");
                        // A transaction is reopened when the connection is closed, because earlier
                        // steps may have committed and closed it.
                        if (sh.Transaction.DBL_Transaction.Cnx.State == ConnectionState.Closed)
                            sh.BeginTran();
                        data_gen = new ReportDataGenerator(sh.Transaction, rule_module, CultureInfo.CurrentCulture, asm_applications, processing, application_ids, uses, rule_module_manager.GetRuleModuleProductEnumerable(), OSSnapshot.RetrieveDeprecatedDeltaMappings(sh.Transaction));

                        data_gen.IsOpenquery = rule_module.OpenQuery;
                        data_gen.ForceReanalysis = this.ForceReanalysis;

                        // The switch sets the labels and the image. For a delta between images A
                        // and B, deltaIdentifier is "A:B", deltaDescription is the two image names
                        // joined with an arrow, and CurrentImage is B.
                        switch (imageDependency)
                        {
                            case RuleModule.ImageDependencyEnum.None:
                                {
                                    deltaIdentifier = "All Images";
                                    deltaDescription = "All Images";

                                    data_gen.CurrentImage = null;
                                }
                                break;
                            case RuleModule.ImageDependencyEnum.Image:
                                {
                                    deltaIdentifier = images[0].Identifier;
                                    deltaDescription = images[0].ImageName;

                                    data_gen.CurrentImage = images[0];
                                }
                                break;
                            case RuleModule.ImageDependencyEnum.Delta:
                            default:
                                {
                                    deltaIdentifier = images[0].Identifier + ":" + images[1].Identifier;
                                    deltaDescription = images[0].ImageName + " -> " + images[1].ImageName;

                                    data_gen.CurrentImage = images[1];
                                    data_gen.Images = images;
                                    data_gen.deltaIdentifier = deltaIdentifier;
                                }
                                break;
                        }

                        List<EL.asm_application> el_applications = new List<EL.asm_application>();
                        foreach (Application app in applications)
                        {
                            el_applications.Add(app.DELEntity);
                        }

                        IEnumerable<RMA_Rules.RuleGroup> rule_groups = rule_module.GetRuleGroups().Where(rg => rg.Active);

                        // Each preparation stage commits on its own; module preparation runs in a
                        // long transaction.
                        data_gen.PrepareAnalysis(sh.Transaction, rule_module, deltaIdentifier, isStart);
                        sh.CommitTran();

                        sh.BeginTran(Transaction.TransactionLengthEnum.Long);
                        RMA_Rules.PrepResult prep_result = rule_module.PrepareRuleModuleAnalysis(sh.Transaction, data_gen);
                        sh.CommitTran();

                        sh.BeginTran(Transaction.TransactionLengthEnum.Short);
                        EL.atr_attribute.UpdateApplicationAnalysedDate(sh.Transaction, rule_module.Id);
                        sh.CommitTran();

                        // When the module's preparation filtered out every application, no groups
                        // run and FinishAnalysis is not called.
                        if (!prep_result.allapplicationsfiltered)
                        {
                            foreach (RMA_Rules.RuleGroup rule_group in rule_groups)
                            {
                                if (rule_group.Active)
                                {
                                    // A second-axis entry is added for each active group before
                                    // its rules run.
                                    sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                                    EL.rep_axis_two.AddAxis(sh.Transaction, data_gen.Report.ReportID, rule_group.Identifier);
                                    sh.Transaction.CommitTran();

                                    sh.BeginTran(Transaction.TransactionLengthEnum.Long);
                                    rule_group.PrepareRuleGroupAnalysis(sh.Transaction, data_gen);
                                    sh.CommitTran();

                                    IEnumerable<RMA_Rules.Rule> rules = rule_group.GetRules();

                                    Dictionary<RMA_Rules.Rule, string> invalidRules = new Dictionary<RMA_Rules.Rule, string>();
                                    List<RMA_Rules.Rule> filteredRules = null;
                                    // All cases make the same call; ValidateRuleCriteria does its
                                    // own selection by imageDependency.
                                    switch (imageDependency)
                                    {
                                        case RuleModule.ImageDependencyEnum.None:
                                            filteredRules = this.ValidateRuleCriteria(imageDependency, sh, images, rules, invalidRules);
                                            break;
                                        case RuleModule.ImageDependencyEnum.Image:
                                            filteredRules = this.ValidateRuleCriteria(imageDependency, sh, images, rules, invalidRules);
                                            break;
                                        case RuleModule.ImageDependencyEnum.Delta:
                                        default:
                                            filteredRules = this.ValidateRuleCriteria(imageDependency, sh, images, rules, invalidRules);
                                            break;
                                    }

                                    // Rules that threw during validation are logged as started and
                                    // then failed, so they still show in the processing results.
                                    foreach (var invalidRule in invalidRules)
                                    {
                                        RMA_Rules.Rule rule = invalidRule.Key;
                                        string message = invalidRule.Value;

                                        sh.BeginTran();
                                        processing.RuleStarted(sh.Transaction, rule_module.Identifier, rule_group.Identifier, rule.Identifier);
                                        sh.CommitTran();

                                        sh.BeginTran();
                                        processing.RuleFailed(sh.Transaction, rule_module.Identifier, rule_group.Identifier, rule.Identifier, message);
                                        sh.CommitTran();
                                    }

                                    foreach (RMA_Rules.Rule rule in filteredRules)
                                    {
                                        // Cancellation is checked before every rule;
                                        // TaskCancelledException is caught below, where the
                                        // generated report is handled.
                                        task.CancelIfRequested(); // if the user wants to cancel the task, do so here and stop processing

                                        if (rule.Active)
                                        {
                                            sh.BeginTran();
                                            rule.PrepareRuleAnalysis(sh.Transaction, data_gen);
                                            processing.RuleStarted(sh.Transaction, rule_module.Identifier, rule_group.Identifier, rule.Identifier);
                                            sh.CommitTran();

                                            // The task text names the image, module, group and
                                            // rule, and progress is recomputed from processedRules
                                            // before the rule runs.
                                            task.DELEntity.task_status_id = EL.prod_task_status.Running(sh.Transaction);
                                            task.DELEntity.major_text = "(" + deltaDescription + ") " + rule_module.Name(CultureInfo.CurrentCulture) + "::" + rule_group.Name(CultureInfo.CurrentCulture) + "::" + rule.Identifier;
                                            task.DELEntity.minor_text = rule.RuleManifestation;
                                            this.SetTaskProgressFromProccessedRules(task);

                                            sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                                            EL.rep_axis_three.AddAxis(sh.Transaction, data_gen.Report.ReportID, rule_group.Identifier, rule.Identifier);
                                            sh.Transaction.CommitTran();

                                            // The rule runs on its own connection, so a failure
                                            // rolls back only that rule's work; it is logged as
                                            // RuleFailed and the loop goes on.
                                            ServiceHelper sh_rwv = new ServiceHelper(sh.Transaction.DBL_Transaction.DBConfiguration, sh.Token);
                                            bool transaction_error = false;
                                            try
                                            {
                                                sh_rwv.BeginTran();
                                                rule.ProcessApplications(sh_rwv.Transaction, data_gen);
                                                sh_rwv.CommitTran();
                                            }
                                            catch (Exception e)
                                            {
                                                transaction_error = true;
                                                sh_rwv.RollbackTran();
                                                sh.BeginTran();
                                                processing.RuleFailed(sh.Transaction, rule_module.Identifier, rule_group.Identifier, rule.Identifier, e.Message);
                                                sh.CommitTran();
                                            }
                                            if (!transaction_error)
                                            {
                                                sh.BeginTran();
                                                processing.RuleEnded(sh.Transaction, rule_module.Identifier, rule_group.Identifier, rule.Identifier);
                                                sh.CommitTran();
                                            }

                                            // The rule counts as processed whether it succeeded or
                                            // failed, so progress still advances.
                                            this.processedRules[rule.Identifier] = true;
                                            sh.BeginTran();
                                            rule.FinishRuleAnalysis(sh.Transaction, data_gen);
                                            sh.CommitTran();
                                        }
                                    }

                                    sh.BeginTran();
                                    rule_group.FinishRuleGroupAnalysis(sh.Transaction, data_gen);
                                    sh.CommitTran();
                                }
                            }

                            sh.BeginTran();
                            data_gen.FinishAnalysis(sh.Transaction, rule_module);
                            rule_module.FinishRuleModuleAnalysis(sh.Transaction, data_gen);
                            sh.CommitTran();
                        }
                    }
                    else
                    {
                        Logger.WriteLine("EncounteredExceptions is: " + exceptions.EncounteredExceptions.Count.ToString());
                    }
                }
                else
                {
                    Logger.WriteLine("The rule module is inactive and cannot generate a report!! - " + rule_module.Identifier);
                    throw new ASMException(string.Format("The rule module {0} is inactive and cannot generate a report", rule_module.Identifier));
                }
            }
            catch (ProcessingTask.TaskCancelledException) //task cancelled, delete any generated report
            {
                // On cancel, data_gen.HandleCancel runs for the module, then the exception is
                // rethrown so that the run stops.
                sh.BeginTran();
                data_gen.HandleCancel(sh.Transaction, rule_module.Id);
                sh.CommitTran();

                Logger.WriteLine("Caught a Task Cancelled Exception, throwing...");
                throw;
            }
            catch (Exception e)
            {
                Logger.WriteLine("Adding an exception with details: " + e.Message + " Stack Trace: " + e.StackTrace);
                // Any other failure is added to the batch and is not rethrown; the module's
                // remaining work is skipped.
                exceptions.AddException(e);
            }
            finally
            {
                // data_gen is null when the module was skipped before the generator was created.
                if (data_gen != null)
                    data_gen.Dispose();
            }
        }
        /// <summary>
        /// This method is used to validate the rule criteria and add it to the list of rules that are going to be executed
        /// </summary>
        /// <returns>list of rules to be executed</returns>
        private List<RMA_Rules.Rule> ValidateRuleCriteria(RuleModule.ImageDependencyEnum imageDependencyEnum, ServiceHelper sh, OSImageItem[] images, IEnumerable<RMA_Rules.Rule> rules, Dictionary<RMA_Rules.Rule, string> invalidRules)
        {
            List<RMA_Rules.Rule> lstFilteredRules = new List<RMA_Rules.Rule>();
            foreach (RMA_Rules.Rule rule in rules)
            {
                // A rule is kept only when its case sets valid; a rule that throws is left out and
                // recorded in invalidRules instead.
                bool valid = false;
                try
                {
                    switch (imageDependencyEnum)
                    {
                        case RuleModule.ImageDependencyEnum.None:
                            bool imageOSMatch = false;
                            // Without an image, only rules that are not image rules qualify.
                            imageOSMatch = !rule.IsImageRule;

                            if (imageOSMatch)
                            {
                                valid = true;
                            }

                            break;
                        case RuleModule.ImageDependencyEnum.Image:
                            bool imageRule = false;
                            bool imageOSFamily = false;

                            // For a single image, the rule must be an image rule but not a delta
                            // rule, and its OS families must contain the image's cleaned product
                            // name.
                            imageRule = rule.IsImageRule == true && rule.IsDeltaRule == false;
                            imageOSFamily = RuleModule.GetRuleOSFamilies(sh.Transaction, rule.EntityId, false).Contains(EL.snap_os_family.CleanProductName(images[0].OSProductName));
                            
                            valid = (imageRule && imageOSFamily);

                            break;
                        case RuleModule.ImageDependencyEnum.Delta:
                            bool deltaRule = false;
                            bool preOSFamily = false;
                            bool postOSFamily = false;

                            deltaRule = rule.IsDeltaRule == true;

                            // For a delta, the rule's pre families must contain the pre image's
                            // family and its post families must contain the post image's family.
                            preOSFamily = RuleModule.GetRuleOSFamilies(sh.Transaction, rule.EntityId, true).Contains(EL.snap_os_family.CleanProductName(images[0].OSProductName));
                            postOSFamily = RuleModule.GetRuleOSFamilies(sh.Transaction, rule.EntityId, false).Contains(EL.snap_os_family.CleanProductName(images[1].OSProductName));

                            valid = (deltaRule && preOSFamily && postOSFamily);

                            break;
                        default:
                            var message = string.Format("Unexpectent rule type, '{0}' found", imageDependencyEnum.ToString());
                            Logger.Error("{0}", message);
                            // An unexpected dependency value throws here; the exception is caught
                            // per rule below, so each rule lands in invalidRules.
                            throw new Exception(message);
                    }

                    if (valid)
                    {
                        lstFilteredRules.Add(rule);
                    }
                }
                catch (Exception e)
                {
                    // Only the first error message for a rule is kept.
                    if (!invalidRules.Keys.Contains(rule))
                    {
                        invalidRules.Add(rule, e.Message);
                    }
                }
            }
            return lstFilteredRules;
        }
        /// <summary>
        /// This method is used to set the task progress from processed rules.
        /// </summary>
        private void SetTaskProgressFromProccessedRules(ProcessingTask task)
        {
            // Progress is an integer percentage of processed rules. For example, 3 of 8 gives 300
            // / 8 = 37. An empty map yields 100.
            int totalAppRules = this.processedRules.Count;
            int totalProcessedRules = this.processedRules.Count(kv => kv.Value == true);
            if (totalAppRules > 0)
            {
                task.DELEntity.progress = (byte)((totalProcessedRules * 100) / totalAppRules);
            }
            else
            {
                task.DELEntity.progress = 100;
            }

            task.UpdateProgress();
        }
        /// <summary>
        /// Method used to get the application id list or all applications.
        /// </summary>
        private static void PrepareApplicationList(Transaction tr, List<Application> applications, bool useguids, List<string> guid_identifiers, List<EL.asm_application> asm_applications, List<ApplicationId> application_ids)
        {
            // In GUID mode, the given ids are discarded and rebuilt from the GUIDs. A GUID is used
            // only when both its transient and sticky ids resolve.
            if (useguids)
            {
                Logger.WriteLine("GUIDs are being used...");
                application_ids.Clear();

                Logger.WriteLine("Translating GUIDs into AppIDs");

                foreach (string guid_identifier in guid_identifiers)
                {
                    int? transient = EL.asm_application.GetTransientIDFromGuidIdentifier(tr.DBL_Transaction, guid_identifier);
                    int? sticky = EL.asm_application.GetStickyIDFromGuidIdentifier(tr.DBL_Transaction, guid_identifier);

                    if (transient.HasValue && sticky.HasValue)
                    {
                        application_ids.Add(new ApplicationId((TransientApplicationId)transient, (StickyApplicationId)sticky));
                    }
                }
            }
            // When no ids remain, every sticky application is loaded; application_ids itself stays
            // empty in that case.
            if (application_ids.Count == 0)
            {
                Logger.WriteLine("application_ids.Count was 0.");
                EL.asm_application[] el_applications = EL.asm_application.RetrieveAllStickyApps(tr);

                Logger.WriteLine("Adding " + el_applications.Length.ToString() + " applications...");
                foreach (EL.asm_application el_application in el_applications)
                {
                    var app = new Application(tr, el_application);
                    applications.Add(app);
                    asm_applications.Add(app.DELEntity);
                }
            }
            else
            {
                Logger.WriteLine("application_ids.Count was " + application_ids.Count.ToString());

                foreach (ApplicationId application_id in application_ids)
                {
                    var app = new Application(tr, application_id);
                    applications.Add(app);
                    asm_applications.Add(app.DELEntity);
                }
            }
        }
        /// <summary>
        /// Method used to clean up the report cells for the selected applications before reanalysis.
        /// </summary>
        private static void CleanRepCellsForSelectedApps(Transaction tr, List<ApplicationId> application_ids, string rule_module_identifier, bool force_renalysis)
        {
            EL.asm_application el_application = new EL.asm_application();

            // The transient ids form a comma list, which fn_id_list_to_table turns into rows of
            // the temporary table.
            string ids = String.Join(",", application_ids.Select(id => ((int)id.GetTransient(tr)).ToString()).ToArray());

            // The delete runs in its own transaction and commits on its own, apart from the main
            // run.
            Transaction nt = new Transaction(tr.DBL_Transaction.DBConfiguration, tr.Token);
            nt.BeginTran();

            // Unless reanalysis is forced, this clause keeps the cells of applications whose
            // sticky module state is "analysed".
            string idbased = "AND a.application_id NOT IN\r\n" +
                                                   "                                                   (\r\n" +
                                                   "                                                    SELECT asa.application_id\r\n" +
                                                   "                                                    FROM asm_sticky_application_rule_module  asarm\r\n" +
                                                   "\t                                                    INNER JOIN asm_sticky_application asa ON asarm.sticky_application_id = asa.sticky_application_id\r\n" +
                                                   "\t                                                    INNER JOIN asm_sticky_application_state asas ON asarm.sticky_application_state_id = asas.sticky_application_state_id\r\n" +
                                                   "                                                    WHERE asas.sticky_application_state = 'analysed' \r\n" +
                                                   "\t                                                    AND asarm.rule_module_id = r.report_id\r\n" +
                                                   "                                                   )";

            string trans = (force_renalysis) ? "" : idbased;

            // The delete removes cells of the report whose identifier equals the module
            // identifier. It reaches the applications through the first axis, whose identifier
            // must match the application identifier.
            string cmd_string = String.Format(@"
                                                        CREATE TABLE #app_id_list (id INT)
                                                        INSERT INTO #app_id_list
                                                        SELECT id FROM dbo.fn_id_list_to_table( @ids )

                                                        DELETE      c
                                                        FROM        [dbo].[rep_cell] c
                                                        INNER JOIN  [dbo].[rep_axis_one]    AS ax1     ON  c.[axis_one_id]     = ax1.[axis_one_id]
                                                        INNER JOIN  [dbo].[asm_application] AS a       ON  ax1.[identifier]    = a.[identifier]
                                                        INNER JOIN  #app_id_list            AS ap      ON  a.[application_id]  = ap.id
                                                        INNER JOIN  rep_report				AS r	   ON  c.report_id  = r.report_id
                                                        WHERE       r.identifier = @rule_module_identifier
                                                        {0}
                                                        DROP TABLE #app_id_list
                                                    ",
                                                trans);

            nt.DBL_Transaction.Cmd.CommandText = cmd_string;
            nt.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            nt.DBL_Transaction.Cmd.Parameters.Clear();
            nt.DBL_Transaction.Cmd.Parameters.Add(new SqlParameter("@ids", ids));
            // A null module identifier is sent as DBNull.
            nt.DBL_Transaction.Cmd.Parameters.Add(new SqlParameter("@rule_module_identifier", (object)rule_module_identifier ?? DBNull.Value));

            nt.DBL_Transaction.Cmd.ExecuteNonQuery();
            nt.CommitTran();
        }
        /// <summary>
        /// This method is used to evaluate the licences against the uses
        /// </summary>
        public static void DetermineApplicationLicenseStates(List<Use> uses, List<ApplicationId> application_ids, Dictionary<string, Dictionary<StickyApplicationId, Use>> product_to_sid_use)
        {
            Logger.WriteLine("Obtaining uses...");
            // Each use is attached to every requested application with the same sticky id, grouped
            // by product. For example, a use for product P with AppSID 4 adds
            // product_to_sid_use[P][4].
            foreach (Use use in uses)
            {
                Dictionary<StickyApplicationId, Use> sid_use;
                foreach (ApplicationId app_id in application_ids.Where(app_id => (int)app_id.GetSticky((Transaction)null) == use.AppSID))
                {
                    if (!product_to_sid_use.TryGetValue(use.ProductIdentifier, out sid_use))
                    {
                        sid_use = new Dictionary<StickyApplicationId, Use>();
                        product_to_sid_use[use.ProductIdentifier] = sid_use;
                    }
                    sid_use[app_id.GetSticky()] = use;
                }
            }
        }
        /// <summary>
        /// Use Condition_Evaluator to update asm_environment's evaluation relationships.
        /// </summary>
        private static void update_condition_evaluations(Transaction tr, ProcessingTask task)
        {
            if (task != null)
                task.CancelIfRequested();
            task.UpdateProgress(task.DELEntity.major_text, "Deleting old conditional install data");
            // All install data is deleted first. The returned map, keyed by transient application
            // id, drives the re-evaluation below.
            Dictionary<int, List<int>> condition_app_ids = EL.env_environment.DeleteAllInstallData(tr.DBL_Transaction);

            int j = 0;

            foreach (KeyValuePair<int, List<int>> kvp in condition_app_ids)
            {
                if (task != null)
                    task.CancelIfRequested();
                // j and the map count give each evaluation its position, out of the total, for
                // progress.
                Application.EvaluateComponentConditions(task, tr, (TransientApplicationId)kvp.Key, ++j, condition_app_ids.Count, kvp.Value);
            }
        }
        /// <summary>
        /// A very simple helper to check if the app ID really falls into the app_type category chosen be
        /// the module requested.
        /// </summary>
        internal static bool IsCompatibleApplication(Transaction tr, IEnumerable<EL.asm_application> asm_applications, TransientApplicationId application_id, string module_id)
        {
            // The custom reports module accepts every application.
            if (module_id == "Custom Reports")
                return true; // no filtering for custom apps
            // An application missing from the list gets type 0.
            int type = GetApplicationType(asm_applications, application_id);
            bool isapp = type == EL.asm_source_category.WebApplication(tr);
            if (module_id == "WebApp Compatibility Manager")
                return isapp;
            else
                return !isapp;
        }
        /// <summary>
        /// This method is used to get the application id for the given application
        /// </summary>
        private static int GetApplicationType(IEnumerable<EL.asm_application> asm_applications, TransientApplicationId application_id)
        {
            // The first matching application decides the type; 0 is returned when none matches.
            int type_id = 0;
            foreach (var el_app in asm_applications)
                if (el_app.application_id == (int)application_id)
                {
                    type_id = el_app.source_category_id;
                    break;
                }
            return type_id;
        }
        /// <summary>
        /// This method is used to get the deprecated delta mappings
        /// </summary>
        private static List<DeprecatedMappingItem> GetDeprecatedMappings(ServiceHelper sh, IEnumerable<int> imageIDs)
        {
            bool start = false;
            // A transaction is begun only when the connection is closed, and only a transaction
            // begun here is committed here.
            if (sh.Transaction.DBL_Transaction.Cnx.State == ConnectionState.Closed)
            {
                sh.BeginTran();
                start = true;
            }
            try
            {
                List<DeprecatedMappingItem> images = OSSnapshot.RetrieveDeprecatedDeltaMappings(sh.Transaction, imageIDs);
                if (start)
                {
                    sh.CommitTran();
                }
                return images;
            }
            catch (ApplicationException)
            {
                // Only an ApplicationException triggers a rollback here, and only when the
                // connection is still open.
                if (sh.Transaction.DBL_Transaction.Cnx.State ==
                    ConnectionState.Open)
                {
                    sh.Transaction.RollbackTran();
                }
                throw;
            }
        }
        /// <summary>
        /// This method is used to get all the rule modules from the provided list and evaluate its state
        /// </summary>
        private static bool GetRuleModules(List<int> rule_module_ids, RuleModule[] rule_modules, User user, bool update_app_relationships, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule[] modules, ServiceHelper rule_modules_sh)
        {
            // Both arrays are filled at the same index as the id list, which the lock code and the
            // finally block rely on.
            for (int i = 0; i < rule_module_ids.Count; i++)
            {
                rule_modules[i] = new RuleModule(rule_modules_sh.Transaction, user, rule_module_ids[i]);
                modules[i] = rule_modules[i].GetModule(rule_modules_sh.Transaction);
                // The open query module is stored and then skipped, so its relationship needs and
                // environments are not checked.
                if (rule_modules[i].DELEntity.identifier == OPEN_QUEREY_MODULE_IDENTIFIER) // skipping the open query module
                    continue;

                // A module flagged as open query whose GetModule result is null is replaced with
                // an open query module. Every open query module is cleared and reloaded by guid
                // and identifier.
                if (modules[i] == null && rule_modules[i].DELEntity.openquery == true)
                {
                    modules[i] = rule_modules[i].GetOpenQueryModule(rule_modules_sh.Transaction);
                }

                if (rule_modules[i].DELEntity.openquery == true)
                {
                    modules[i].Clear();
                    modules[i].Identifier = rule_modules[i].DELEntity.identifier;
                    modules[i].LoadData(rule_modules_sh.Transaction, rule_modules[i].DELEntity.guid, rule_modules[i].DELEntity.identifier);
                }

                Logger.WriteLine("Enumerating Rule Module: " + modules[i].Identifier.ToString());

                // The flag is OR-ed, so one module that needs relationships is enough to turn it
                // on.
                update_app_relationships = update_app_relationships || modules[i].RequiresApplicationRelationships;

                foreach (string env in modules[i].RequiredEnvironments)
                {
                    EL.env_environment env_entity = new EL.env_environment();
                    env_entity.identifier = env;
                    EL.env_environment[] envs = env_entity.Lookup(rule_modules_sh.Transaction);

                    if (envs.Length == 0)
                    {
                        // A required environment with no matching row stops the whole run.
                        throw new EntityNotFound(string.Format("The environment {0} required by module {1} does not exist.", env_entity.identifier, modules[i].Identifier));
                    }
                }
            }

            return update_app_relationships;
        }

        private static bool IsOSFamilyNeededByModule(Transaction tran, string osfamily, int rule_module_id)
        {
            // Names are compared in upper case, so "windows" matches "WINDOWS"; all dependencies
            // are reread on every call.
            List<ModuleOSDependancyItem> moduleosfamilies = RuleModule.GetModuleOSFamilies(tran);
            foreach (ModuleOSDependancyItem mod_os_item in moduleosfamilies)
            {
                if (mod_os_item.ModuleID == rule_module_id && mod_os_item.FamilyName.ToUpper() == osfamily.ToUpper())
                    return true;
            }
            return false;
        }
        /// <summary>
        /// This method is used to filter the active module os families for the given user
        /// </summary>
        private void SetActiveModuleOsFamilies(Transaction tran, User user)
        {
            List<RMA_Rules.RuleModule> rule_modules = new List<RMA_Rules.RuleModule>();
            // Only modules that are active and licensed, and not the open query module, are
            // loaded.
            foreach (var m in RuleModule.GetAllRuleModules(tran).Where(m => m.Active && m.Licensed))
                if (m.Identifier != OPEN_QUEREY_MODULE_IDENTIFIER)
                {
                    RuleModule bol_rule_module = new RuleModule(tran, user, m.Identifier);
                    rule_modules.Add(bol_rule_module.GetModule(tran));
                }
            activeModuleOsFamilies = rule_modules.Where(m => m.ProductName != "WebApp Compatibility Manager").SelectMany(m => m.OSFamilies).Distinct().ToList();
        }
        /// <summary>
        /// Removes the applications from the given list (application_ids, global_apps) that do not match the provided entitlement/ model identifier (ent.Module).
        /// E.g. for the WCM module, only those applications are kept are which are SourceCategoryEnum.WebApp.
        /// Also optionally filters the application list for given use entries.
        /// </summary>
        public static List<ApplicationId> GetApplicationsForLicensing(Transaction tr, Dictionary<StickyApplicationId, Use> sid_use, List<ApplicationId> application_ids, LicenseEntitlement ent, bool require_analysed)
        {
            // Only applications whose key_id is one of the requested transient ids are used for
            // the compatibility check.
            var transient_ids = new HashSet<int>(application_ids.Select(app_id => (int)app_id.GetTransient(tr)));
            IEnumerable<EL.asm_application> app_list = EL.asm_application.RetrieveAll(tr).Where(app => transient_ids.Contains(app.key_id));
            List<ApplicationId> unlicensed_apps = GetApplicationsForLicensing(tr, sid_use, application_ids, app_list, ent);
            // When require_analysed is set, only applications whose module state is analysed or
            // stale remain.
            if (!require_analysed)
                return unlicensed_apps;
            if (unlicensed_apps.Any())
            {
                HashSet<int> analysed_sticky_app_ids =
                    EL.asm_sticky_application_rule_module.FilterForAnalysedOrStale(tr, unlicensed_apps.Select(id => (int)id.GetSticky()).ToArray(), ent.Module);
                return unlicensed_apps.Where(app_id => analysed_sticky_app_ids.Contains((int)app_id.GetSticky())).ToList();
            }
            else
                return unlicensed_apps;
        }
        /// <summary>
        /// Removes the applications from the given list (application_ids, global_apps) that do not match the provided entitlement/ model identifier (ent.Module).
        /// E.g. for the WCM module, only those applications are kept are which are SourceCategoryEnum.WebApp.
        /// Also optionally filters the application list for given use entries.
        /// </summary>
        private static List<ApplicationId> GetApplicationsForLicensing(Transaction tr, Dictionary<StickyApplicationId, Use> sid_use, List<ApplicationId> application_ids, IEnumerable<EL.asm_application> asm_applications, LicenseEntitlement ent)
        {
            // A copy is filtered, so the caller's list is left unchanged.
            List<ApplicationId> unlicensed_apps = new List<ApplicationId>(application_ids);
            for (int i = 0; i < unlicensed_apps.Count;)
            {
                StickyApplicationId sticky_app_id = unlicensed_apps[i].GetSticky();
                // An application is dropped when it is incompatible with the entitlement's module
                // or already has a use. For example, for the web-application product, only web
                // applications without a use remain.
                bool can_be_skipped =
                    !IsCompatibleApplication(tr, asm_applications, unlicensed_apps[i].GetTransient(tr), ent.Module) ||
                    (sid_use != null && sid_use.ContainsKey(sticky_app_id));
                if (can_be_skipped)
                    unlicensed_apps.RemoveAt(i);
                else
                    ++i;
            }
            return unlicensed_apps;
        }
        #endregion
    }/* ProcessAplications */
}
