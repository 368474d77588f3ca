/*
 * Rebuilds the analysed relationship graph between file, COM, OS and application actors, and
 * refreshes the relationship cache afterwards. UpdateRelationships is the incremental path: it
 * picks applications loaded since the stored "Last relationship build" time and rebuilds only
 * their provider relationships. RebuildRelationships queues a background task whose worker runs
 * fixed phases, each batch in its own transaction: it deletes file relationships, runs every
 * IRelationshipBuilder, then rebuilds all provider relationships from a date of 1900. Cancellation
 * is polled through the task, both between batches and while long SQL statements run via
 * SqlExecutingCallback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.Objects.Relationships;
using BriveTor.ASM.BusinessLogic.Relationships.Builders;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using DBLTransaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
    /// <summary>
    /// Holds a transaction for its work and acts as the IBuilderCaller handed to the individual
    /// relationship builders, which lets them reach SqlExecutingCallback and its poll interval.
    /// </summary>
    public class RelationshipBuilder: HoldsTransaction, IBuilderCaller
	{
        /// <summary>
        /// Application relationship definitions, cached once per database configuration and shared
        /// by all instances; get_app_relationship_definition fills it, and a failed provider build
        /// clears the entry.
        /// </summary>
        private static PerDBCacheData<RelationshipDefinition> _relationship_definitions = new PerDBCacheData<RelationshipDefinition>();
        /// <summary>
        /// Provider definition cached per instance after its first lookup, so each new builder
        /// looks it up again through RelationshipDefinition.EnsureExists.
        /// </summary>
        private RelationshipDefinition _prov_relationship_definition = null;
        /// <summary>
        /// Callback handed to the asynchronous view queries; it is null unless a caller subscribes
        /// through SqlExecutingCallback.
        /// </summary>
        private IdleDelegate _sql_executing_delegate = null;
        /// <summary>
        /// Task that cancel_current_task_if_requested checks; it must be set before that method is
        /// subscribed as the SQL callback.
        /// </summary>
        private ProcessingTask _current_task;
        
        public RelationshipBuilder(Transaction tr): base(tr) {}
        
        
        /// <summary>
        /// Ensures provider relationships for the given applications, then refreshes the cache for
        /// their sticky ids. An empty list skips both provider queries and the cache refresh, but
        /// the "Last relationship build" setting is still stored.
        /// </summary>
        private void BuildProviderRelationships(List<ApplicationId> app_ids, ProcessingTask task, DateTime last_provider_relationship_build)
        {
            try
            {
                // Provider rows are written in a separate long transaction that is committed
                // before the cache update starts.
                using (ServiceHelper helper = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token))
                {
                    helper.BeginTran(Transaction.TransactionLengthEnum.Long);

                    // Turns the transient application ids into the id list that GetProviders
                    // substitutes into its SQL text.
                    string app_id_str = asm_application.BuildAppIDString(app_ids.ConvertAll(delegate(ApplicationId app_id) { return (int)app_id.GetTransient(Transaction); }));

                    task.UpdateProgress(task.DELEntity.major_text, "Building the application provider relationships");
                    if (app_ids.Count > 0)
                    {
                        MyAppProviderView[] providers = MyAppProviderView.GetProviders(helper.Transaction, this, app_id_str, last_provider_relationship_build);
                        // One counter serves both the progress messages and the cancellation
                        // checks, and it can advance twice for a matched row. Each check fires
                        // only when the counter lands on a multiple of 100.
                        int ctr = -1;
                        foreach (MyAppProviderView p in providers)
                        {
                            // Row whose right actor is a CLSID: the providing COM class actor is
                            // created if needed and linked to that CLSID actor under the provider
                            // definition.
                            if (p._right_actor_type_id == rel_actor_type.Clsid(helper.Transaction) && p._right_actor_type_id != null)
                            {
                                if (((++ctr) % 100) == 0)
                                {
                                    task.UpdateProgress(task.DELEntity.major_text, "Updating COM Relationships for " + p._prov_app_name);
                                }
                                COMClassActor com_actor = COMClassActor.EnsureActorExists(helper.Transaction, (StickyApplicationId)p._prov_sticky_app_id.Value, p._prov_entity_id, p._prov_actor_name);
                                Relationship.EnsureRelationshipExists(helper.Transaction, com_actor.DELEntity.long_key_id, p._right_actor_id.Value, get_prov_definition(helper.Transaction).DELEntity.key_id, String.Format("Application {0} provides CLSID {1} in a Class table entry", p._prov_app_name, p._right_actor_name), null);
                            }
                            else
                            {
                                // Row whose right actor is a file: the providing file actor is
                                // ensured and linked in the same way. Rows of any other actor type
                                // add no relationship.
                                if (p._right_actor_type_id == rel_actor_type.FileInfo(helper.Transaction) && p._right_actor_type_id != null)
                                {
                                    if (((++ctr) % 100) == 0)
                                    {
                                        task.UpdateProgress(task.DELEntity.major_text, "Updating File Relationships for " + p._prov_app_name);
                                    }
                                    FileActor prov_actor = FileActor.EnsureActorExists(helper.Transaction, (StickyApplicationId)p._prov_sticky_app_id.Value, p._prov_entity_id, p._prov_actor_name);
                                    Relationship.EnsureRelationshipExists(helper.Transaction, prov_actor.DELEntity.long_key_id, p._right_actor_id.Value, get_prov_definition(helper.Transaction).DELEntity.key_id, String.Format("Application {0} provides file {1} in File table entry {2}", p._prov_app_name, p._right_actor_name, p._prov_actor_name), null);
                                }
                            }
                            if (((++ctr) % 100) == 0)
                                task.CancelIfRequested();
                        }
                    }
                    task.CancelIfRequested();
                    task.UpdateProgress(task.DELEntity.major_text, "Building the OS provider relationships");
                    if (app_ids.Count != 0)
                    {
                        BuildOsProviderRelationships(helper.Transaction, last_provider_relationship_build, task);
                    }
                    // The commit comes before the timestamp is stored, so the setting moves
                    // forward only after the provider rows are committed. The setting is written
                    // through the instance transaction, not the helper's.
                    helper.CommitTran();
                    ProductSetting.Store(Transaction, "Last relationship build", DateTime.UtcNow.ToString("s"));
                }
                task.UpdateProgress(task.DELEntity.major_text, "Updating the relationship cache");
                if (app_ids.Count != 0)
                {
                    // A SortedList removes duplicate sticky ids, since several transient ids may
                    // map to one sticky id. It also gives the cache update a stable, indexable key
                    // order for batching.
                    SortedList<StickyApplicationId, StickyApplicationId> filtered = new SortedList<StickyApplicationId, StickyApplicationId>();
                    foreach (ApplicationId id in app_ids)
                    {
                        StickyApplicationId sticky = id.GetSticky(Transaction);
                        if (!filtered.ContainsKey(sticky))
                            filtered.Add(sticky, sticky);
                    }
                    UpdateRelationshipCache(filtered, task);
                    ProductSetting.Store(Transaction, "last_relationship_cache_update", DateTime.UtcNow.ToString("s"));
                }
            }
            catch
            {
                // On any failure the cached application definition for this database is dropped,
                // so the next call looks it up again instead of reusing it. The exception is then
                // rethrown unchanged.
                _relationship_definitions.Remove(this.Transaction.DBL_Transaction.DBConfiguration);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the relationship cache. First one OS-wide update runs in its own transaction,
        /// then one update runs per batch of up to 100 sticky application ids, each batch committed
        /// on its own.
        /// </summary>
        private void UpdateRelationshipCache(SortedList<StickyApplicationId, StickyApplicationId> app_ids, ProcessingTask task)
        {
            using (ServiceHelper helper = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token))
            {
                task.UpdateProgress(task.DELEntity.major_text, "Updating the OS relationship cache");
                helper.BeginTran(Transaction.TransactionLengthEnum.Long);
                rel_relationship_cache.InitialiseUpdateCacheCommandForOS(helper.Transaction);
                // Runs the prepared command asynchronously. AsynchQueryIdleFn is polled every 5
                // seconds with the task as its state, and the timeout is the configured
                // long-running SQL timeout.
                ViewExecutor.AsynchExecuteNonQuery(helper.Transaction, AsynchQueryIdleFn, new TimeSpan(0, 0, 5), task, Transaction.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout);
                task.CancelIfRequested();
                helper.CommitTran();
                // Batches are inclusive index ranges. With 250 ids, ctr 0 gives 0..99, ctr 100
                // gives 100..199, and ctr 200 gives 200..min(299, 249) = 249, which is 50 ids.
                for (int ctr = 0; ctr < app_ids.Count; ctr += 100)
                {
                    int end = Math.Min(ctr + 100 - 1, app_ids.Count - 1);
                    task.UpdateProgress(task.DELEntity.major_text, String.Format("Updating the relationship cache {0}/{1}", ctr, app_ids.Count));
                    helper.BeginTran(Transaction.TransactionLengthEnum.Long);
                    List<int> app_ids_to_update = new List<int>(end - ctr + 1);
                    for (int ctr_2 = 0; ctr_2 < (end - ctr + 1); ctr_2++)
                    {
                        // Keys come out in sorted order, and each sticky id is cast to the int the
                        // cache command expects.
                        app_ids_to_update.Add((int)app_ids.Keys[ctr + ctr_2]);
                    }
                    rel_relationship_cache.InitialiseUpdateCacheCommand(helper.Transaction, app_ids_to_update);
                    ViewExecutor.AsynchExecuteNonQuery(helper.Transaction, AsynchQueryIdleFn, new TimeSpan(0, 0, 5), task, Transaction.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout);
                    task.CancelIfRequested();
                    helper.CommitTran();
                }
            }
        }

        /// <summary>
        /// Idle function for ViewExecutor: it keeps the query running while no cancel is requested,
        /// and returns false once the task asks to cancel.
        /// </summary>
        private static bool AsynchQueryIdleFn(object state)
        {
            ProcessingTask t = (ProcessingTask)state;
            return !t.IsCancelRequested();
        }


        /// <summary>
        /// OS counterpart of the application provider pass. It runs inside the caller's
        /// transaction, turns CLSID rows into registry-key actors and file rows into OS
        /// directory-filename actors, and checks cancellation every 100 rows.
        /// </summary>
        private void BuildOsProviderRelationships(Transaction tr, DateTime last_provider_relationship_build, ProcessingTask task)
        {
            int ctr = 0;
            MyOSProviderView[] providers = MyOSProviderView.GetProviders(tr, this, last_provider_relationship_build);
            foreach (MyOSProviderView p in providers)
            {
                if (p._right_actor_type_id == rel_actor_type.Clsid(tr) && p._right_actor_type_id != null)
                {
                    OSRegRootKeyValueActor com_actor = OSRegRootKeyValueActor.EnsureActorExists(tr, p._prov_entity_id, p._prov_actor_name);
                    task.UpdateProgress(task.DELEntity.major_text, "Updating COM OS Relationships for " + p._prov_app_name);
                    Relationship.EnsureRelationshipExists(tr, com_actor.DELEntity.long_key_id, p._right_actor_id.Value, get_prov_definition(tr).DELEntity.key_id, String.Format("OS {0} provides CLSID {1} from location {2}", p._prov_app_name, p._right_actor_name, p._prov_actor_name), null);
                }
                else
                {
                    if (p._right_actor_type_id == rel_actor_type.FileInfo(tr) && p._right_actor_type_id != null)
                    {
                        OSDirectoryFilename prov_actor = OSDirectoryFilename.EnsureActorExists(tr, p._prov_entity_id, p._prov_actor_name);
                        task.UpdateProgress(task.DELEntity.major_text, "Updating File OS Relationships for " + p._prov_app_name);
                        Relationship.EnsureRelationshipExists(tr, prov_actor.DELEntity.long_key_id, p._right_actor_id.Value, get_prov_definition(tr).DELEntity.key_id, String.Format("OS {0} provides file {1} from location {2}", p._prov_app_name, p._right_actor_name, p._prov_actor_name), null);
                    }
                }
                if (((++ctr) % 100) == 0)
                    task.CancelIfRequested();
            }
        }


        /// <summary>
        /// Returns the "ProviderRelationship" definition, ensuring it exists on first use with this
        /// instance.
        /// </summary>
        private RelationshipDefinition get_prov_definition(Transaction tr)
        {
            if (_prov_relationship_definition == null)
                _prov_relationship_definition = RelationshipDefinition.EnsureExists(tr, "ProviderRelationship", "Resource Provider", "The left actor provides the resource represented by the right actor.", Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight, false, Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.ANALYSIS);
            return _prov_relationship_definition;
        }

        /// <summary>
        /// New builder instances are created on each call, always DLL import first and then COM.
        /// The list length sets how many build phases RebuildRelationships reports.
        /// </summary>
        private static List<IRelationshipBuilder> GetBuilders()
        {
            return new List<IRelationshipBuilder>(new IRelationshipBuilder[] { new DllImportRelationshipBuilder(), new COMRelationshipBuilder() });
        }
        
        
        
        
        /// <summary>
        /// Incremental update. It picks sticky applications whose date_loaded is later than the
        /// last build and rebuilds their provider relationships. The cancel callback is attached
        /// for the duration and always detached in finally.
        /// </summary>
        public void UpdateRelationships(ProcessingTask task, string Token)
        {
            _current_task = task;
            IdleDelegate callback = this.cancel_current_task_if_requested;
            this.SqlExecutingCallback += callback;
            try
            {
                task.UpdateProgress("Updating the application relationships", "Determining which applications need their relationships updated");

                // If the setting cannot be read, the 1900 default stays, so every sticky
                // application counts as newer and is rebuilt.
                DateTime last_relationship_build = new DateTime(1900, 1, 1);
                try { last_relationship_build = ProductSetting.ReadDate(Transaction, "Last relationship build"); }
                catch { }

                asm_application[] all_apps = asm_application.RetrieveAllStickyApps(Transaction);
                List<asm_application> to_be_rebuilt = new List<asm_application>();
                foreach (asm_application app in all_apps)
                {
                    if (app.date_loaded > last_relationship_build)
                        to_be_rebuilt.Add(app);
                }
                task.CancelIfRequested();
                {
                    List<ApplicationId> app_ids = new List<ApplicationId>();
                    foreach (asm_application ap in to_be_rebuilt)
                    {
                        // Each selected application is wrapped as an ApplicationId built from its
                        // transient id.
                        ApplicationId id = new ApplicationId((TransientApplicationId)ap.application_id);
                        app_ids.Add(id);
                    }
                    BuildProviderRelationships(app_ids, task, last_relationship_build);
                }
            }
            finally
            {
                SqlExecutingCallback -= callback;
            }
        }

        /// <summary>
        /// Creates a queued product task for the current user and starts it through
        /// ProcessingTaskProcessor with the static worker below. The started task is returned, so
        /// the rebuild goes on in the background.
        /// </summary>
        public Objects.ProcessingTask RebuildRelationships(string Token)
        {
            AuthenticatedUser user = new AuthenticatedUser();
            User user_obj = user.GetUser(this.Transaction);
            ProcessingTaskProcessor p = new ProcessingTaskProcessor(RelationshipBuilder.RebuildRelationships, Transaction);
            prod_task task = new prod_task();
            task.product_id = Configuration.ASM_PRODUCT_ID;
            task.task_status_id = prod_task_status.Queued(Transaction);
            task.detail = "Rebuilding analysed relationships";
            task.major_text = "Rebuilding analysed relationships";
            task.minor_text = "";
            task.name = "Relationship Rebuilding Task";
            task.purpose = "Deletes existing analysed resource relationships, and rebuilds them";
            task.result = "";
            task.end = null;
            task.login = user_obj.DELEntity.login;
            task.Create(Transaction);
            return p.Start(task);
        }
        
        /// <summary>
        /// Background worker for a full rebuild. Its phases run in this order: delete, each
        /// builder, then providers. Each batch of up to 100 file records runs in its own child
        /// transaction, so finished batches stay committed even if a later one fails or is
        /// cancelled.
        /// </summary>
        private static void RebuildRelationships(int task_id, Transaction transaction, Object[] state)
        {
            using (ServiceHelper helper = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
            {
                helper.BeginTran(Transaction.TransactionLengthEnum.Long);
                ProcessingTask task = new ProcessingTask(helper.Transaction, task_id);
                asm_fileinfo[] fileinfos = asm_fileinfo.RetrieveAll(helper.Transaction);

                List<IRelationshipBuilder> builders = GetBuilders();
                // One delete phase, one phase per builder and one provider phase. With two
                // builders that is 4 phases, whose upper bounds are 25, 50, 75 and 100 percent.
                int total_phases = 1 + builders.Count + 1;
                int phase = 0;
                List<int> start_indexes = new List<int>();
                // Start offsets for batches of 100. For 250 records the offsets are 0, 100 and
                // 200, and the last batch holds 50.
                for (int ctr = 0; ctr < fileinfos.Length; ctr += 100)
                {
                    start_indexes.Add(ctr);
                }
                //delete
                task.DELEntity.task_status_id = prod_task_status.Running(helper.Transaction);
                task.UpdateProgress(task.DELEntity.major_text, "Deleting existing relationships");
                // The delete phase starts from whatever progress the task already has and ends at
                // 100 * 1 / total_phases.
                byte phase_low_bound = task.DELEntity.progress;
                byte phase_high_bound = (byte)(100 * (++phase) / total_phases);
                byte inner_ctr = 0;
                foreach (int si in start_indexes)
                {
                    using (ServiceHelper child_h = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
                    {
                        child_h.BeginTran(Transaction.TransactionLengthEnum.Long);
                        RelationshipBuilder new_builder = new RelationshipBuilder(child_h.Transaction);
                        int len = Math.Min(fileinfos.Length - si, 100);
                        asm_fileinfo[] small_set = new asm_fileinfo[len];
                        Array.Copy(fileinfos, si, small_set, 0, len);
                        new_builder.DeleteRelationships(small_set);
                        task.CancelIfRequested();
                        // Progress is interpolated inside the phase with integer arithmetic. From
                        // 0 to 25 over 3 batches it reads 25*1/3 = 8, then 16, then 25.
                        task.DELEntity.progress = (byte)(phase_low_bound + ((phase_high_bound - phase_low_bound) * (++inner_ctr) / start_indexes.Count));
                        task.UpdateProgress();
                        child_h.CommitTran(); 
                    }
                }

                //one or more builds
                task.UpdateProgress(task.DELEntity.major_text, "Rebuilding resource relationships", phase_high_bound);
                foreach (IRelationshipBuilder builder in builders)
                {
                    phase_low_bound = phase_high_bound;
                    phase_high_bound = (byte)(100 * (++phase) / total_phases);
                    task.UpdateProgress(task.DELEntity.major_text, "Rebuilding relationships with: " + builder.Name);
                    inner_ctr = 0;
                    foreach (int si in start_indexes)
                    {
                        using (ServiceHelper child_h = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
                        {
                            child_h.BeginTran(Transaction.TransactionLengthEnum.Long);
                            RelationshipBuilder new_builder = new RelationshipBuilder(child_h.Transaction);
                            // Each child builder gets the task and subscribes its cancel check, so
                            // the queries the builder runs can poll for cancellation.
                            new_builder._current_task = task;
                            new_builder.SqlExecutingCallback += new_builder.cancel_current_task_if_requested;
                            int len = Math.Min(fileinfos.Length - si, 100);
                            asm_fileinfo[] small_set = new asm_fileinfo[len];
                            Array.Copy(fileinfos, si, small_set, 0, len);
                            // Only the DependsUpon direction is built here, unlike the internal
                            // BuildRelationships, which asks for Both.
                            builder.BuildRelationships(small_set, child_h.Transaction, RelationshipDirectionEnum.DependsUpon, new_builder);
                            task.CancelIfRequested();
                            task.DELEntity.progress = (byte)(phase_low_bound + ((phase_high_bound - phase_low_bound) * (++inner_ctr) / start_indexes.Count));
                            task.UpdateProgress();
                            child_h.CommitTran();
                        }
                    }
                    // Pins progress to the phase bound so rounding cannot leave it short.
                    task.DELEntity.progress = phase_high_bound;
                    task.UpdateProgress();
                }
                //providers
                DateTime bottom_of_time = new DateTime(1900, 1, 1);
                {
                    // Resetting the stored build time to 1900 in the outer transaction keeps the
                    // next incremental run from skipping applications if the provider phase does
                    // not finish. BuildProviderRelationships writes the current time again after
                    // it commits.
                    ProductSetting.Store(helper.Transaction, "Last relationship build", bottom_of_time.ToString("s"));
                    // The Completed status id is read before the outer transaction is committed,
                    // and applied at the very end.
                    int complete_status = prod_task_status.Completed(helper.Transaction);
                    helper.CommitTran();
                    task.UpdateProgress(task.DELEntity.major_text, "Rebuilding provider relationships", phase_high_bound);
                    phase_low_bound = phase_high_bound;
                    phase_high_bound = (byte)(100 * (++phase) / total_phases);
                    {
                        using (ServiceHelper child_h = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
                        {
                            child_h.BeginTran(Transaction.TransactionLengthEnum.Long);
                            RelationshipBuilder new_builder = new RelationshipBuilder(child_h.Transaction);
                            new_builder._current_task = task;
                            new_builder.SqlExecutingCallback += new_builder.cancel_current_task_if_requested;

                            // Every sticky application is included, and the 1900 cut-off passed
                            // below asks the provider queries for all data rather than recent
                            // changes.
                            List<asm_application> apps = new List<asm_application>(asm_application.RetrieveAllStickyApps(child_h.Transaction));
                            List<ApplicationId> app_ids = new List<ApplicationId>();
                            foreach (asm_application ap in apps)
                            {
                                ApplicationId id = new ApplicationId((TransientApplicationId)ap.application_id);
                                app_ids.Add(id);
                            }
                            new_builder.BuildProviderRelationships(app_ids, task, bottom_of_time);
                            
                            child_h.CommitTran();
                        }
                    }
                    task.DELEntity.progress = phase_high_bound;
                    task.UpdateProgress();

                    task.DELEntity.task_status_id = complete_status;
                    task.DELEntity.major_text = "Finished rebuilding relationships";
                    task.DELEntity.minor_text = "";
                    task.DELEntity.result = "Successfully rebuilt the relationships";
                    task.DELEntity.end = DateTime.UtcNow;
                    task.UpdateProgress();
                }
            }
        }

        /// <summary>
        /// Poll interval the asynchronous view queries use between calls to SqlExecutingCallback: 5
        /// seconds.
        /// </summary>
        public TimeSpan SqlExecutingCallbackPollInterval
        {
            get { return new TimeSpan(0, 0, 5); }
        }

        public IdleDelegate SqlExecutingCallback
        {
            get { return _sql_executing_delegate; }
            set { _sql_executing_delegate = value; }
        }
        
        
        /// <summary>
        /// Loads both applications only to build the description text, then ensures a direct
        /// relationship from left to right under the shared "ApplicationRelationship" definition.
        /// </summary>
        public Relationship AddDirectApplicationRelationship(Transaction tr, ApplicationId left_app_id, ApplicationId right_app_id)
        {
            Application left = new Application(tr, left_app_id);
            Application right = new Application(tr, right_app_id);
            String new_rel_desc = String.Format("Application: {0} depends upon Application: {1}", left.DELEntity.product_name, right.DELEntity.product_name);
            return DirectApplicationRelationship.EnsureRelationshipExists(tr, left_app_id, right_app_id, get_app_relationship_definition(tr).DELEntity.key_id, new_rel_desc);
        }

        /// <summary>
        /// Double-checked lookup. The cache is tried without the lock, then again under it, so
        /// concurrent callers on the same database ensure and store the definition once.
        /// </summary>
        private static RelationshipDefinition get_app_relationship_definition(Transaction tr)
        {
            RelationshipDefinition res;
            if (!_relationship_definitions.TryGetData(tr.DBL_Transaction.DBConfiguration, out res))
            {
                lock (_relationship_definitions)
                {
                    if (!_relationship_definitions.TryGetData(tr.DBL_Transaction.DBConfiguration, out res))
                    {
                        res = RelationshipDefinition.EnsureExists(tr, "ApplicationRelationship", "ApplicationRelationship", "The left application is dependent upon the right application.", Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight, false, Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.ANALYSIS);
                        _relationship_definitions.SetData(tr.DBL_Transaction.DBConfiguration, res, false);
                    }
                }
            }
            return res;
        }
        
        
        /// <summary>
        /// Deletes transient relationships application by application, checking for cancellation
        /// before each one.
        /// </summary>
        private void delete_relationships(List<ApplicationId> apps, ProcessingTask task)
        {
            foreach (ApplicationId app_id in apps)
            {
                task.CancelIfRequested();
                Application.delete_relationships(Transaction, app_id, Relationship.RelationshipDeletionEnum.TRANSIENT_ONLY);
            }
        }

        /// <summary>
        /// Runs every builder over the given file records in both directions, using this instance's
        /// transaction and this instance as caller.
        /// </summary>
        internal void BuildRelationships(IEnumerable<asm_fileinfo> entities)
        {
            foreach (IRelationshipBuilder builder in GetBuilders())
                builder.BuildRelationships(entities, Transaction, RelationshipDirectionEnum.Both, this);
        }

        /// <summary>
        /// For each file record, finds the file actors for its key and deletes transient
        /// relationships on both sides. Each far-end actor is removed if orphaned, and finally the
        /// file actor itself.
        /// </summary>
        internal void DeleteRelationships(IEnumerable<asm_fileinfo> deletions)
        {
            foreach (asm_fileinfo fileinfo in deletions)
            {
                rel_actor actor = new rel_actor();
                actor.actor_type_id = rel_actor_type.FileInfo(Transaction);
                actor.entity_id = (int)fileinfo.key_id;
                // Lookup matches on the actor type and entity id set above.
                rel_actor[] file_actors = actor.Lookup(Transaction);//actors refering to this actor
                foreach (rel_actor fa in file_actors)
                {
                    rel_relates_to query = new rel_relates_to();
                    query.left_actor_id = fa.long_key_id;
                    // Relationships where the file actor is on the left; the right-hand actor may
                    // lose its last link, so orphan removal runs after each delete.
                    foreach (rel_relates_to link in query.Lookup(Transaction))
                    {
                        new Relationship(Transaction, link).Delete(Relationship.RelationshipDeletionEnum.TRANSIENT_ONLY);
                        Actor.DeleteIfOrphaned(Transaction, link.right_actor_id);
                    }

                    query = new rel_relates_to();
                    query.right_actor_id = fa.long_key_id;
                    // Same for relationships where the file actor is on the right, checking the
                    // left-hand actor.
                    foreach (rel_relates_to link in query.Lookup(Transaction))
                    {
                        new Relationship(Transaction, link).Delete(Relationship.RelationshipDeletionEnum.TRANSIENT_ONLY);
                        Actor.DeleteIfOrphaned(Transaction, link.left_actor_id);
                    }
                    Actor.DeleteIfOrphaned(Transaction, fa.long_key_id);
                }
            }
        }

        /// <summary>
        /// SQL-executing callback: it asks the current task to cancel if requested and otherwise
        /// returns true, so the query keeps running.
        /// </summary>
        private bool cancel_current_task_if_requested(object state)
        {
            _current_task.CancelIfRequested();
            return true;
        }

        /// <summary>
        /// Row type for the application provider query. Each row pairs a providing application
        /// actor with the actor it provides.
        /// </summary>
        private class MyAppProviderView : View<MyAppProviderView>
        {
            public int? _prov_sticky_app_id;
            public string _prov_app_name;
            public int? _prov_entity_id;
            public string _prov_actor_name;
            public long? _right_actor_id;
            public string _right_actor_name;
            public int? _right_actor_type_id;
            public MyAppProviderView()
            {
            }

            /// <summary>
            /// Maps one result row positionally. offset starts at -1 and is pre-incremented, so the
            /// field order must match the query's column order exactly, and DBNull becomes null.
            /// </summary>
            protected static MyAppProviderView ObjectFactory(object[] aValues)
            {
                MyAppProviderView row = new MyAppProviderView();
                int offset = -1;
                row._prov_sticky_app_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                row._prov_app_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._prov_entity_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                row._prov_actor_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._right_actor_id = (aValues[++offset] == DBNull.Value) ? null : (long?)aValues[offset];
                row._right_actor_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._right_actor_type_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                return row;
            }

            protected static void BindParams(DBLTransaction aTran)
            {
            }

            protected override void Marshal(DBLTransaction aTran)
            {
            }

            protected override void Unmarshal(DBLTransaction aTran)
            {
            }

            /// <summary>
            /// Loads the application provider SQL from an embedded resource and substitutes the id
            /// list for {APP_IDS}. It then runs the query asynchronously, polling the builder's
            /// callback.
            /// </summary>
            internal static MyAppProviderView[] GetProviders(DBLTransaction tran, RelationshipBuilder relationshipBuilder, string app_ids, DateTime last_provider_relationship_build)
            {
                tran.CreateCommand();
                String sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.RelationshipBuilder_App_Providers.sql");
                sql = sql.Replace("{APP_IDS}", app_ids);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, relationshipBuilder.SqlExecutingCallback, relationshipBuilder.SqlExecutingCallbackPollInterval, null);
            }
        }

        /// <summary>
        /// Row type for the OS provider query, with the same seven columns in the same order as the
        /// application view.
        /// </summary>
        private class MyOSProviderView : View<MyOSProviderView>
        {
            public int? _prov_sticky_app_id;
            public string _prov_app_name;
            public int? _prov_entity_id;
            public string _prov_actor_name;
            public long? _right_actor_id;
            public string _right_actor_name;
            public int? _right_actor_type_id;
            public MyOSProviderView()
            {
            }

            /// <summary>
            /// Same positional mapping as the application view; the query's column order must match
            /// it.
            /// </summary>
            protected static MyOSProviderView ObjectFactory(object[] aValues)
            {
                MyOSProviderView row = new MyOSProviderView();
                int offset = -1;
                row._prov_sticky_app_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                row._prov_app_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._prov_entity_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                row._prov_actor_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._right_actor_id = (aValues[++offset] == DBNull.Value) ? null : (long?)aValues[offset];
                row._right_actor_name = (aValues[++offset] == DBNull.Value) ? null : (string)aValues[offset];
                row._right_actor_type_id = (aValues[++offset] == DBNull.Value) ? null : (int?)aValues[offset];
                return row;
            }

            protected static void BindParams(DBLTransaction aTran)
            {
            }

            protected override void Marshal(DBLTransaction aTran)
            {
            }

            protected override void Unmarshal(DBLTransaction aTran)
            {
            }

            /// <summary>
            /// The cut-off is formatted with the "s" sortable pattern, for example
            /// 1900-01-01T00:00:00, and substituted for {LAST_BUILD_TIME} in the resource SQL
            /// before the asynchronous run.
            /// </summary>
            internal static MyOSProviderView[] GetProviders(DBLTransaction tran, RelationshipBuilder relationshipBuilder, DateTime last_provider_relationship_build)
            {
                String changed_date = last_provider_relationship_build.ToString("s");
                tran.CreateCommand();
                String sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.RelationshipBuilder_OS_Providers.sql");
                sql = sql.Replace("{LAST_BUILD_TIME}", changed_date);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, relationshipBuilder.SqlExecutingCallback, relationshipBuilder.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
