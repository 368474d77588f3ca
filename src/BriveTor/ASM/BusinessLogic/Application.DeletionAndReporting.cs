/*
 * Deletes applications as a queued background task and feeds application analysis results into the
 * reporting repository. DeleteInProcessingTask removes duplicate ids, locks every application up
 * front, and hands the ids and locks to _delete_applications, which runs later under its own long
 * transaction. For each application, delete_application calls PrepareForDeletion, detaches the
 * fingerprint and sticky records, and deletes the row. The reporting methods load the user, rule
 * modules and images in separate short transactions before adding results. Read returns a
 * filtered, ordered and paged list of application objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.StoredProcedure;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using System.Collections;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
   public partial class Application : Common.BusinessLogic.Entity<asm_application>
   {
      /// <summary>
       /// Deletes the specified <paramref name="applicationIds" /> on a background task
      /// </summary>
      public static Objects.ProcessingTask DeleteInProcessingTask(Transaction tr, List<ApplicationId> applicationIds, string Token)
      {
         List<prod_lock> locks        = new List<prod_lock>();
         User            user         = new AuthenticatedUser().GetUser(tr);

         // Fills in the missing half of each id before the sticky values are compared below.
         ApplicationId.MakeComplete(tr, applicationIds);

         List<ApplicationId> to_delete_ids = new List<ApplicationId>();

         // Removes duplicates by sticky id and keeps the first occurrence. For example, ids with
         // sticky values 5, 9, 5 produce two entries (5 and 9), so no application is locked or
         // deleted twice.
         foreach (ApplicationId id in applicationIds)
         {
            if (!to_delete_ids.Any(existing => existing.GetSticky() == id.GetSticky()))
               to_delete_ids.Add(id);
         }

         // Acquire locks before starting the task
         BatchExceptions locking_issues = new BatchExceptions("Failed to delete the specified applications");

         // A lock is attempted for every id even after one fails, so all failures are gathered
         // into one batch error instead of stopping at the first.
         foreach (var app_id in to_delete_ids)
         {
            try
            {
               Application      app  = new Application(tr, app_id);
               Lock lock_object      = app.AcquireLock(tr, "Deleting", app, TimeSpan.FromHours(12), user);

               // The locks list is built in the same order as to_delete_ids, and
               // _delete_applications releases locks[i] for app_ids[i], so the two lists must stay
               // aligned.
               locks.Add(lock_object.DELEntity);
            }
            catch (Exception ex)
            {
               locking_issues.AddException(ex);
            }
         }

         locking_issues.ThrowOnExceptions();

         // The id list and lock list travel as an object array and are unpacked by position in
         // _delete_applications: index 0 is the ids and index 1 is the locks.
         ProcessingTaskProcessor proc = new ProcessingTaskProcessor(_delete_applications, tr, new object[] { to_delete_ids, locks });
         prod_task task               = new prod_task
         {
            product_id     = Configuration.ASM_PRODUCT_ID,
            task_status_id = prod_task_status.Queued(tr),
            detail         = "Deleting applications",
            major_text     = "",
            minor_text     = "",
            name           = "Application Deletion Task",
            purpose        = "Deletes applications from lanroNia",
            result         = "",
            // start        = defaulted
            end            = null,
            login          = user.DELEntity.login
         };

         // The task row is created in the caller's transaction before the processor starts, so the
         // background worker can load it by its id.
         task.Create(tr);
         return proc.Start(task);
      }

      /// <summary>
      /// Background body of the deletion task. It runs every deletion inside one long transaction
      /// opened on a new ServiceHelper built from the caller's configuration and token. It marks
      /// the task Running, reports progress per application, and commits only at the end.
      /// </summary>
      private static void _delete_applications(int task_id, Transaction transaction, object[] state)
      {
         List<ApplicationId> app_ids  = (List<ApplicationId>)state[0];
         List<prod_lock> locks        = (List<prod_lock>)state[1];

         using (ServiceHelper sh = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
         {
            sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Long);

            // Load the task for progress
            ProcessingTask task     = new ProcessingTask(sh.Transaction, task_id);

            // The Running status and an initial progress update are written before the loop
            // starts.
            task.DELEntity.task_status_id = prod_task_status.Running(sh.Transaction);
            task.UpdateProgress();

            // Once a cancel request is seen, this flag stays set. The remaining iterations skip
            // deletion but still release their locks in the finally block.
            bool cancelled    = false;
                        
            BatchExceptions batch = new BatchExceptions("Failed to delete the specified applications");

            for (int i = 0; i < app_ids.Count; ++i)
            {               
                string app_name = "";

                try
                {
                    if (!cancelled)
                    {
                        if (!task.IsCancelRequested())
                        {
                            // The row is loaded first so its product_name can label both the
                            // progress text and any error for this application.
                            var app = new asm_application { application_id = (int)app_ids[i].GetTransient(sh.Transaction) };
                            app.Retrieve(sh.Transaction);
                            app_name = app.product_name;
                            // Progress is computed before the deletion, so it shows the share
                            // already finished. For example, i = 3 of 8 gives 300 / 8 = 37. The
                            // long multiply keeps i * 100 from overflowing int for very large
                            // counts.
                            int progress = (int)(((long)i * 100) / app_ids.Count);
                            task.UpdateProgress("Deleting application: " + app_name, "", (byte)progress);

                            delete_application(sh.Transaction, app_ids[i], app);
                        }
                        else
                        {
                            cancelled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // When the failure happens before the name is read (for example, the retrieve
                    // fails), app_name is still empty and the original exception is stored
                    // unchanged.
                    batch.AddException(app_name.Length > 0 ? new ASMException("Failed to delete application: " + app_name + " due to error: " + ex.Message) : ex);
                }
                finally
                {
                    // Release the application locks
                    try
                    {
                        // Each lock is released in its own ServiceHelper and short transaction
                        // committed here, separate from the long deletion transaction in sh. This
                        // runs for every index, whether the deletion succeeded, failed or was
                        // skipped by cancellation.
                        using (ServiceHelper lock_removal_helper = new ServiceHelper(transaction.DBL_Transaction.DBConfiguration, transaction.Token))
                        {
                            lock_removal_helper.BeginTran(Transaction.TransactionLengthEnum.Short);

                            new Lock(lock_removal_helper.Transaction, locks[i]).Release();

                            lock_removal_helper.CommitTran();
                        }
                    }
                    catch
                    {
                        // May have been released elsewhere already
                    }
                }
            }

            // Refresh summary report data since we've deleted apps
            RefreshSummaryReportData(sh.Transaction);

            // Deletion errors are thrown before the cancellation check, so failures take
            // precedence. In either case, the completion update and the commit below are not
            // reached.
            batch.ThrowOnExceptions();

            if (cancelled)
            {
               throw new ProcessingTask.TaskCancelledException();
            }

            task.DELEntity.major_text     = "";
            task.DELEntity.minor_text     = "";
            task.DELEntity.progress       = (byte)100;
            task.DELEntity.result         = "Completed deleting the specified applications";
            task.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);
            // The end time is stored in UTC.
            task.DELEntity.end            = DateTime.Now.ToUniversalTime();
            task.UpdateProgress();   

            sh.Transaction.CommitTran();
         }
      }

      /// <summary>
      /// Deletes the application with specified <paramref name="id"/>
      /// </summary>
      private static void delete_application(Transaction tr, ApplicationId id, asm_application del_app)
      {
         StickyApplication  st_app  = new StickyApplication(tr, id.GetSticky(tr));
         Application        app     = new Application(tr, del_app);

         app.PrepareForDeletion();

         Fingerprint        fingerprint    = null;

         // A fingerprint is optional. If the constructor throws for any reason, fingerprint stays
         // null and the unlink step is skipped.
         try { fingerprint = new Fingerprint(tr, id.GetSticky(tr)); }
         catch { }

         {
            if (fingerprint != null)
            {
               fingerprint.DELEntity.application_id = null;
               fingerprint.DELEntity.Update(tr);
            }
         }

         {
            // The sticky record is kept but unlinked and marked Deleted, so the sticky id remains
            // while the application row is removed.
            st_app.DELEntity.application_id = null;
            st_app.DELEntity.sticky_application_state_id = asm_sticky_application_state.Deleted(tr);
            st_app.DELEntity.Update(tr);
         }

         del_app.Delete(tr);
      }

      /// <summary>
      /// Acquires the advisory lock on the this application
      /// </summary>
      /// <param name="user">User acquiring the lock</param>
      public BriveTor.ASM.BusinessLogic.Lock AcquireLock(Transaction tr, string lock_type, TimeSpan timeout, User user)
      {
         // Locks this application on its own behalf by passing itself as the target of the
         // overload below.
         return AcquireLock(tr, lock_type, this, timeout, user);
      }

      /// <summary>
      /// Acquires an advisory lock for the specified <paramref name="app"/> on this item
      /// </summary>
      /// <param name="user">User acquiring the lock</param>
      public BriveTor.ASM.BusinessLogic.Lock AcquireLock(Transaction tr, string lock_type, Application app, TimeSpan timeout, User user)
      {
         // The lock is scoped to the business-logic component of the ASM product and is keyed by a
         // name plus the target application's sticky id.
         ProductComponent component    = new ProductComponent(tr, prod_component.BOLComponent(tr, prod_product.ASM(tr)));
         int               app_sticky  = (int)app.ApplicationId.GetSticky(tr);
        
         // The lock name uses this object's product_name, not app's, while the key uses app's
         // sticky id. ReleaseLock looks locks up by the same name and key.
         return Lock.Acquire(tr, component, user, "Application: " + DELEntity.product_name, app_sticky, lock_type, timeout);
      }

      /// <summary>
      /// Finds outstanding locks that match this application's name and sticky id and releases only
      /// the first one, using the unchecked release. If no lock exists, it does nothing.
      /// </summary>
      public void ReleaseLock()
      {
         int app_sticky = (int) new ApplicationId((TransientApplicationId)DELEntity.application_id).GetSticky(Transaction);

         List<Lock> locks = Lock.ItemHasOutstandingLocks(Transaction, "Application: " + DELEntity.product_name, app_sticky);

         if (locks.Count > 0)
            locks[0].ReleaseUnchecked();
      }

      /// <summary>
      /// Called to perform preparation for deletison such as removing active references
      /// </summary>
      internal void PrepareForDeletion()
      {
         // Removes the application's relationships first, then notifies the rule module manager
         // for this database configuration. After that, if this application is the primary of any
         // suite or family group, it hands that role to another member.
         var id = new ApplicationId((TransientApplicationId)DELEntity.application_id);

         // Remove relationships first
         reset_relationships(Transaction, id);

         RuleModuleManager rmm = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(Transaction.DBL_Transaction.DBConfiguration.Identifier);
         rmm.HandleApplicationDeletion(Transaction, id);

         // So we need to recalculate the primary ID for the group.
         var groupLookUp = new asm_application_group_application();
         int sticky = (int)id.GetSticky(Transaction);
         // Group handling is skipped when the sticky id equals int.MaxValue.
         if (sticky != int.MaxValue)
         {
            groupLookUp.sticky_application_id = sticky;
            foreach (var appGroupApp in groupLookUp.Lookup(Transaction))
            {
               var group = new ApplicationGroup(Transaction, appGroupApp.application_group_id);
               if (ApplicationGroup.isGroupASuiteOrFamily(group) &&
                  group.PrimaryApplicationId == sticky)
               {
                  var apps = group.ReadApplications();
                  // The first member whose sticky id differs from this one becomes the primary. If
                  // this is the only member, the primary is left unchanged but is still written
                  // back below.
                  foreach (var app in apps)
                  {
                     var appSticky = (int)app.ApplicationId.GetSticky(Transaction);
                     if (appSticky != sticky)
                     {
                        group.PrimaryApplicationId = appSticky;
                        break;
                     }
                  }
                  var asmGroup = new asm_application_group() { application_group_id = group.DELEntity.application_group_id };
                  asmGroup.Retrieve(Transaction);
                  asmGroup.primary_application_id = group.PrimaryApplicationId;
                  asmGroup.Update(Transaction);
               }
            }
         }
      }

        /// <summary>
        /// Adds all applications to the reporting repository for the specified rule module
        /// </summary>
        public static void AddAllApplicationsToModuleReportingRepository(ServiceHelper sh, int rule_module_id)
        {
            // All applications are read in one short transaction. Each is then passed to
            // AddApplicationToModuleReportingRepository, which opens its own transactions and
            // reports errors as returned text, so one failure does not stop the loop.
            sh.BeginTran(Transaction.TransactionLengthEnum.Short);
            asm_application[] apps_to_process = (new BriveTor.ASM.DataLayer.EntityLayer.asm_application()).LookupAll(sh.Transaction, new Clause());
            sh.CommitTran();

            foreach (asm_application del_app in apps_to_process)
            {
                AddApplicationToModuleReportingRepository(sh, del_app.application_id, rule_module_id);
            }
        }

       /// <summary>
       /// Adding the specified application to the report for the specified rule_module_id
       /// </summary>
      public static string AddApplicationToModuleReportingRepository(ServiceHelper sh, int applicationID, int rule_module_id)
      {
          try
          {
             sh.BeginTran(Transaction.TransactionLengthEnum.Short);
             User user = GetUser(sh.Transaction);
             sh.CommitTran();

             // The repository admin object is built between transactions, while no transaction is
             // open on sh.
             ReportingRepositoryAdmin rra = new ReportingRepositoryAdmin(sh.Transaction, user);

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);

             asm_rule_module rmDelEntity = new asm_rule_module() { rule_module_id = rule_module_id };
             asm_rule_module[] full_rule_modules = rmDelEntity.Lookup(sh.Transaction);   // All are necessary to add new results so it works later with new rules

             sh.CommitTran();

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);

             List<RuleModule> rule_modules = new List<RuleModule>();
             foreach (asm_rule_module module in full_rule_modules)
             {
                var rule_module = new RuleModule(sh.Transaction, user, module);
                rule_modules.Add(rule_module);
             }

             sh.CommitTran();
             sh.BeginTran(Transaction.TransactionLengthEnum.Short);

             snap_image imgDelEntity = new snap_image();
             snap_image[] imgs = imgDelEntity.LookupAll(sh.Transaction, new Clause());

             sh.CommitTran();

             List<OSImageItem> images = new List<OSImageItem>();
             foreach (snap_image img in imgs)
             {
                OSImageItem item = new OSImageItem { Imageid = img.image_id, Identifier = img.identifier, OSid = img.os_id, LayersetID = img.layerset_id, ImageName = img.name, ImageDescription = img.description };
                images.Add(item);
             }

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);
             // If the repository write fails, the transaction is still committed and the exception
             // message is returned in place of the success text.
             try
             {
                rra.AddApplicationToRepository(rule_modules.ToArray(), images, applicationID);
                sh.CommitTran();
             }
             catch (Exception ex)
             {
                sh.CommitTran();
                return ex.Message;
             }

             return "Successfully added the application to the repository";
          }
          catch (Exception ex)
          {
             return ex.Message;
          }
      }

       /// <summary>
       /// Returns the authenticated user. If that user is not found, it falls back to the user
       /// named administrator. If any other exception leaves user null, the throw in the finally
       /// block replaces that exception with EntityNotFound.
       /// </summary>
       private static User GetUser(Transaction tr)
       {
           User user = null;
           try
           {
               user = new AuthenticatedUser().GetUser(tr);
           }
           catch (EntityNotFound)
           {
               user = new AuthenticatedUser().GetUser(tr, "administrator");
           }
           finally
           {
               if (user == null)
               {
                   throw new EntityNotFound("Could not obtain a user");
               }
           }
           return user;
       }

       /// <summary>
       /// Adding the specified application to the report for ALL rule modules in which the application may support.
       /// </summary>
       public static string AddApplicationToReportingRepository(ServiceHelper sh, int applicationID)
       {
          try
          {
             sh.BeginTran(Transaction.TransactionLengthEnum.Short);
             User user = GetUser(sh.Transaction);
             sh.CommitTran();

             ReportingRepositoryAdmin rra = new ReportingRepositoryAdmin(sh.Transaction, user);

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);
             asm_rule_module[] full_rule_modules = new asm_rule_module().LookupAll(sh.Transaction, new Clause());
             sh.CommitTran();

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);

             List<RuleModule> rule_modules = new List<RuleModule>();
             foreach (asm_rule_module module in full_rule_modules)
             {
                var rule_module = new RuleModule(sh.Transaction, user, module);
                rule_modules.Add(rule_module);
             }

             sh.CommitTran();

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);

             snap_image imgDelEntity = new snap_image();
             snap_image[] imgs = imgDelEntity.LookupAll(sh.Transaction, new Clause());

             sh.CommitTran();

             List<OSImageItem> images = new List<OSImageItem>();
             foreach (snap_image img in imgs)
             {
                OSImageItem item = new OSImageItem();
                item.Imageid = img.image_id;
                item.Identifier = img.identifier;
                item.OSid = img.os_id;
                item.LayersetID = img.layerset_id;
                item.ImageName = img.name;
                item.ImageDescription = img.description;
                images.Add(item);
             }

             sh.BeginTran(Transaction.TransactionLengthEnum.Short);
             try
             {
                rra.AddApplicationToRepository(rule_modules.ToArray(), images, applicationID);
                sh.CommitTran();
             }
             catch (Exception ex)
             {
                sh.CommitTran();
                return ex.Message;
             }

             return "Successfully added the application to the repository";

          }
          catch (Exception ex)
          {
             return ex.Message;
          }
      }

       /// <summary>
       /// Runs entirely in the caller's transaction. It adds every application across all rule
       /// modules and images without updating the repository, swaps every application into the
       /// user's default selection, and then saves overview report results for the distinct image
       /// ids.
       /// </summary>
       public static void RefreshUnanalysedApplicationImageCombinations(Transaction transaction)
       {
          User user = GetUser(transaction);

          asm_rule_module[] full_rule_modules = asm_rule_module.RetrieveAll(transaction);
          asm_application[] apps_to_process = new BriveTor.ASM.DataLayer.EntityLayer.asm_application().LookupAll(transaction, new Clause());
          List<OSImageItem> images = GetImages(transaction);

          ReportingRepositoryAdmin rra = new ReportingRepositoryAdmin(transaction, user);

          List<RuleModule> rule_modules = Convert(transaction, user, full_rule_modules);
          RuleModule[] rule_modules_array = rule_modules.ToArray();

          foreach (asm_application del_app in apps_to_process)
          {
             // This variant defers the repository update to the single save at the end of this
             // method.
             rra.AddApplicationToRepositoryWithNoRepoUpdate(rule_modules_array, images, del_app.application_id);
          }

          int default_selection = UserSelectedApplicationsHelper.GetDefaultSelection(transaction);

          using (UserSelectedApplications user_selected_applications = new UserSelectedApplications(default_selection))
          {
             user_selected_applications.SwapInAllApps(transaction, user.DELEntity.user_id);

             // Removes repeated image ids while keeping their first-seen order. For example,
             // images with ids 4, 4, 7 yield [4, 7].
             List<int> lst_images = new List<int>();
             foreach (OSImageItem item in images)
             {
                int imageID = item.Imageid;
                if (!lst_images.Contains(imageID))
                {
                   lst_images.Add(item.Imageid);
                }
             }

             rra.SaveAnalysisResultsToReportingRepository(rule_modules_array, lst_images, ReportingRepositoryAdmin.ReportQueries.OverviewReport, default_selection);
          }
       }

       /// <summary>
       /// Wraps each data-layer rule module in a RuleModule for the given user, keeping the input
       /// order.
       /// </summary>
       private static List<RuleModule> Convert(Transaction transaction, User user, asm_rule_module[] del_rule_modules )
       {
          List<RuleModule> rule_modules = new List<RuleModule>();
          foreach (asm_rule_module module in del_rule_modules)
          {
             var rule_module = new RuleModule(transaction, user, module);
             rule_modules.Add(rule_module);
          }
          return rule_modules;
       }

       /// <summary>
       /// Reads every snap_image row in the given transaction and copies its fields into an
       /// OSImageItem. The loops in the two AddApplication...ReportingRepository methods build the
       /// same list.
       /// </summary>
       private static List<OSImageItem> GetImages(Transaction transaction)
       {
          snap_image imgDelEntity = new snap_image();
          snap_image[] imgs = imgDelEntity.LookupAll(transaction, new Clause());

          List<OSImageItem> images = new List<OSImageItem>();

          foreach (snap_image img in imgs)
          {
             OSImageItem item = new OSImageItem();
             item.Imageid = img.image_id;
             item.Identifier = img.identifier;
             item.OSid = img.os_id;
             item.LayersetID = img.layerset_id;
             item.ImageName = img.name;
             item.ImageDescription = img.description;
             images.Add(item);
          }
          return images;
       }


      /// <summary>
      /// Reads all the applications and returns them in a list
      /// </summary>
      public static List<BriveTor.ASM.BusinessLogic.Objects.Application> Read(Transaction transaction, ApplicationFilterBy filterBy, Object filter_value, ApplicationFilterBy orderBy, int count, int offset)
      {
         asm_application[] apps;
         // With no filter, the rows come from RetrieveAllStickyApps. Any filter value other than
         // Name or Manufacturer reaches Lookup with no field set on asm_app.
         if (filterBy == ApplicationFilterBy.None)
             apps = asm_application.RetrieveAllStickyApps( transaction );
         else
         {
            asm_application asm_app = new asm_application();
            switch (filterBy)
            {
               case ApplicationFilterBy.Name:
                  asm_app.product_name  = (String) filter_value;
                  break;
               case ApplicationFilterBy.Manufacturer:
                  asm_app.manufacturer  = (String) filter_value;
                  break;
            }
            apps = asm_app.Lookup(transaction);
         }

         IEnumerable<asm_application> app_enum = apps;
         // Only Manufacturer and Name change the order. Any other orderBy keeps the order the rows
         // came back in.
         switch (orderBy)
         {
            case ApplicationFilterBy.Manufacturer:
               app_enum = app_enum.OrderBy(app => app.manufacturer);
               break;
            case ApplicationFilterBy.Name:
               app_enum = app_enum.OrderBy(app => app.product_name);
               break;
            default:
               break;
         }

         // Only retrieve this many
         app_enum = app_enum.Skip(offset);
         // A count of -1 (or less) returns every row after the offset. For example, offset 20 with
         // count 10 returns rows 21 to 30, and count 0 returns an empty list.
         if (count > -1)
            app_enum = app_enum.Take(count);

         List<Objects.Application> applications = 
            app_enum.Select(del_app => (Objects.Application) new Application(transaction, del_app)).ToList();

         return applications;
      }

   }
}
