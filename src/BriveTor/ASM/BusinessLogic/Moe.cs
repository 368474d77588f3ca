/*
 * Gives callers one set of static methods for managed environment data, each working through the
 * data-layer entities inside the caller's transaction. Imports are queued and run through
 * GenericData with a MoeDataProcessor, and their tasks are later found again by the description
 * prefix. Read methods load deployed packages, groups, computers and users from the entity layer
 * and copy them into business objects. Write methods set sticky application links and create or
 * update discovered packages together with their source, type and entity records. A last path
 * writes the current state XML and packs it, along with files from the Bin folder, into a zip for
 * download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using System.Web;
using System.Xml;
using System.IO.Packaging;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Managed Environment Objects
    /// </summary>
    public static class Moe
    {
        // import tasks in prod_task are named with this prefix
        private const string DescriptionPrefix = "Managed Environment Data:";
        /// <summary>
        /// Upper bound for the CopyStream buffer; a file shorter than this gets a buffer of exactly
        /// its own length.
        /// </summary>
        private const long BUFFER_SIZE = 4096L;

        /// <summary>
        /// Queue a file for moe handling
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="token"></param>
        /// <param name="description">File description/name, inserted into the queue</param>
        /// <param name="hash">The hash of the file</param>
        /// <returns>ID of the inserted queue item</returns>
        public static int QueueImport(Transaction transaction, string token, string description, byte[] hash)
        {
            // The prefix is prepended so the stored task name starts with it, which is how
            // GetLatestImport and GetImportTasks find these imports again. For example,
            // description "export.zip" is queued as "Managed Environment Data:export.zip".
            // GenericData receives the LoadManagedEnvironmentData operation and a fresh
            // MoeDataProcessor.
            return GenericData.QueueImport(transaction, token, DescriptionPrefix + description, hash,
                ProcessingQueueItem.ProductOperation.LoadManagedEnvironmentData, new MoeDataProcessor());
        }

        /// <summary>
        /// Returns the time of the latest import whose name matches the description prefix.
        /// </summary>
        public static DateTime GetLatestImport(Transaction transaction)
        {
            // The trailing '%' forms the same prefix pattern that GetImportTasks passes to a
            // "like" clause, so only names beginning with the prefix count.
            return GenericData.GetLatestImport(transaction, DescriptionPrefix + '%');
        }

        /// <summary>
        /// Import from the queue
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="token"></param>
        /// <param name="queue_item_id"></param>
        public static void ImportFromQueue(Transaction transaction, string token, int queue_item_id)
        {
            // Runs the queued item with the same processor type that QueueImport registered, so an
            // item queued there is handled the same way here.
            GenericData.ImportFromQueue(transaction, token, queue_item_id, new MoeDataProcessor());
        }

        /// <summary>
        /// Deployed package marshaller
        /// </summary>
        /// <param name="dpkgs"></param>
        /// <returns></returns>
        private static DeployedPackage[] Marshal(List<BriveTor.ASM.DataLayer.EntityLayer.moe_installation.DeployedPackage> dpkgs)
        {
            // The array is sized from the input count and filled in enumeration order, so output
            // order matches input order; an empty list gives an empty array.
            DeployedPackage[] res = new DeployedPackage[dpkgs.Count];
            int i = 0;
            foreach (BriveTor.ASM.DataLayer.EntityLayer.moe_installation.DeployedPackage pkg in dpkgs)
            {
                DeployedPackage bo = new DeployedPackage();
                bo.PackageId = pkg.PackageId;
                bo.Package = pkg.Package;
                // The business object's Path comes from the entity's SourcePath, and its
                // UniqueIdentifier is taken from UniqueName further down.
                bo.Path = pkg.SourcePath;
                bo.Version = pkg.Version;
                bo.Manufacturer = pkg.Manufacturer;
                bo.InstallationId = pkg.InstallationId;
                bo.Installation = pkg.Installation;
                bo.Command = pkg.Command;
                // A drive letter is produced only when the MapDrive bit is set in Flags. In that
                // case the first character of the stored letter is used, or '*' when none is
                // stored. Examples: flag set with "K:" gives 'K'; flag set with "" gives '*'; flag
                // clear gives null whatever is stored. UpdateDiscoveredApplications writes this
                // value back as a one-character string.
                bo.DriveLetter = (pkg.Flags & moe_installation.DeployedPackage.Flag.MapDrive) != 0 ? (string.IsNullOrEmpty(pkg.DriveLetter) ? '*' : pkg.DriveLetter[0]) : (char?)null;
                bo.Source = pkg.Source;
                bo.SourceType = pkg.SourceType;
                bo.Instance = pkg.Instance;
                bo.InstanceVersion = pkg.InstanceVersion;
                bo.UniqueIdentifier = pkg.UniqueName;
                bo.GroupingId = pkg.GroupingId;
                bo.TargetedComputers = pkg.TargetedComputers;
                bo.TargetedUsers = pkg.TargetedUsers;
                bo.StickyApplicationId = pkg.StickyApplicationId;
                bo.RationalizationState = pkg.rationalizationState;
                res[i++] = bo;
            }
            return res;
        }
                
        /// <summary>
        /// Get all deployed packages
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sticky_ids"></param>
        /// <returns></returns>
        public static DeployedPackage[] GetDeployedPackages(Transaction transaction, System.Collections.Generic.ICollection<int> sticky_ids)
        {
            // sticky_ids is passed straight to the data layer. UpdateDiscoveredApplications calls
            // this with null and then expects every installation it touched to appear in the
            // result.
            return Marshal(BriveTor.ASM.DataLayer.EntityLayer.moe_installation.GetDeployedPackages((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, sticky_ids));
        }

        /// <summary>
        /// Get deployed packages for specified groups. Nested groups are also taken into account
        /// NOTE: due to denormalization, each package may be only once in the result set, and the target numbers
        /// work accordingly
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="token"></param>
        /// <param name="group_ids"></param>
        /// <returns></returns>
        public static DeployedPackage[] GetDeployedPackagesByGroup(Transaction transaction, string token, long[] group_ids)
        {
            // Group ids go straight to the data-layer query, which decides how nested groups and
            // duplicate packages are resolved.
            return Marshal(BriveTor.ASM.DataLayer.EntityLayer.moe_installation.GetDeployedPackagesByGroup((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_ids));
        }

        /// <summary>
        /// Lists import tasks by matching their name prefix, removes the prefix from each name, and
        /// can keep only tasks that are still in progress.
        /// </summary>
        public static Objects.ProcessingTask[] GetImportTasks(Transaction transaction, string token, bool in_progress_only)
        {
            List<Objects.ProcessingTask> res = new List<Objects.ProcessingTask>();            
            prod_task prod_task = new prod_task();
            ClauseBuilder cb = new ClauseBuilder(prod_task);
            // The "like" clause on name with prefix plus '%' selects only tasks queued through
            // QueueImport.
            Clause import_tasks = cb.MakeClause("name", "like", DescriptionPrefix + '%');            
            foreach (prod_task p in prod_task.LookupWhere((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, import_tasks))
            {
                Objects.ProcessingTask t = ProcessingTask.Convert(transaction, p);
                // Removing the prefix length gives back the description as it was passed to
                // QueueImport. For example, "Managed Environment Data:export.zip" becomes
                // "export.zip". Every row matched the prefix pattern, so each name is at least
                // that long.
                t.Name = t.Name.Substring(DescriptionPrefix.Length);

                bool in_progress = false;
                // PAUSED, QUEUED and RUNNING count as in progress; every other status counts as
                // finished for the filter below.
                switch (t.Status)
                {
                    case Objects.ProcessingTask.StatusEnum.PAUSED:
                    case Objects.ProcessingTask.StatusEnum.QUEUED:
                    case Objects.ProcessingTask.StatusEnum.RUNNING:
                        in_progress = true;
                        break;
                }
                // With in_progress_only false, every matching task is returned whatever its
                // status.
                if (!in_progress_only || in_progress)
                {
                    res.Add(t);
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Sets sticky application ids for installations
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="token">The user's token</param>
        /// <param name="installids">Array of ids identifying installations</param>
        /// <param name="appids">Array of the corresponding ids of the corresponding
        /// ids of applications in prod_product</param>
        /// <exception cref="BriveTor.ASM.Common.Exceptions.ASMException">
        /// Thrown if array lengths differ
        /// </exception>
        public static void LinkInstallationsToApplications(Transaction transaction, string token,
            long[] installids, int?[] appids)
        {
            // The arrays are paired by index, so lengths must match before anything is written.
            // For example, installids [10, 11] with appids [5, null] sets 10 to 5 and passes null
            // for 11.
            if (installids.Length != appids.Length)
            {
                throw new ASMException("Number of installids different from number of appids");
            }
            // Each pair is written with its own call in array order, and a null application id is
            // passed through unchanged.
            for (int i = 0; i < installids.Length; i++)
            {
                BriveTor.ASM.DataLayer.EntityLayer.moe_installation.SetStickyApplicationId((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, installids[i], appids[i]);
            }
        }

        // For internal use only
#pragma warning disable 1591

        public static MoeGroup[] GetGroups(Transaction transaction, string token)
        {
            // Load the direct parent-child relationships as a dictionary
            Dictionary<long, List<long>> parents_raw = new Dictionary<long,List<long>>();
            // Setting direct on the lookup entity restricts the load to direct relations, so a
            // grandparent group does not appear as a parent.
            moe_group_hierarchy ent = new moe_group_hierarchy();
            ent.direct = true;
            foreach (moe_group_hierarchy h in ent.Lookup((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction))
            {
                // The map is keyed by the member (child) group id, and its list collects every
                // group that directly contains it. For example, rows (group 1, member 5) and
                // (group 2, member 5) give 5 → [1, 2].
                if (!parents_raw.ContainsKey(h.member_group_id))
                {
                    parents_raw[h.member_group_id] = new List<long>();
                }
                parents_raw[h.member_group_id].Add(h.group_id);
            }
       
            Dictionary<long, List<MoeGroup.AppGroup>> publishees = new Dictionary<long, List<MoeGroup.AppGroup>>();
            
            List<MoeGroup> res = new List<MoeGroup>();
            
            foreach (var g in moe_group.GetGroups((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction))
            {
                MoeGroup x = new MoeGroup();
                x.Id = g.Id;
                x.Name = g.Name;
                x.Domain = g.Domain;
                x.UniqueName = g.UniqueName;
                x.Type = g.Type;
                x.Source = g.Source;
                x.Instance = g.Instance;
                x.Installations = g.Installations;
                x.Applications = g.Applications;

                if (publishees.ContainsKey(g.Id))
                {
                    x.ApplicationGroups = publishees[g.Id].ToArray();
                }
                // A group that is nobody's member keeps the MoeGroup default for ParentIds.
                if (parents_raw.ContainsKey(g.Id))
                {
                    x.ParentIds = parents_raw[g.Id].ToArray();
                }
                res.Add(x);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Name-based variant of GetGroups filtered by group type. Parents are given as names
        /// rather than ids, and the result has packages in place of installations.
        /// </summary>
        public static MoeGroup2[] GetGroups2(Transaction transaction, string token, string type)
        {
            // Load parent - child relationships
            var parents = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
            // Hierarchy rows are loaded only for the types AdSom and SccmCollection; groups of any
            // other type are returned without Parents.
            if (string.Compare(type, "AdSom", true) == 0 || string.Compare(type, "SccmCollection") == 0)
            {
                // Parent names are grouped under the child name. Because the dictionary ignores
                // case, a later lookup by UniqueName matches a child name that differs only in
                // case.
                foreach (var h in moe_group_hierarchy.GetHierarchy((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, type))
                {
                    if (!parents.ContainsKey(h.ChildName))
                    {
                        parents[h.ChildName] = new List<string>();
                    }
                    parents[h.ChildName].Add(h.ParentName);
                }
            }

            var publishees = new Dictionary<long, List<MoeGroup.AppGroup>>();
            List<MoeGroup2> res = new List<MoeGroup2>();
            foreach (var g in moe_group.GetGroups2((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, type))
            {
                MoeGroup2 x = new MoeGroup2();
                x.Name = g.Name;
                x.Domain = g.Domain;
                x.UniqueName = g.UniqueName;
                x.Type = g.Type;
                x.Packages = g.Packages;
                x.Applications = g.Applications;

                // Matching is by UniqueName against the hierarchy's child names, so Parents stays
                // unset for groups without a parent row.
                if (parents.ContainsKey(g.UniqueName))
                {
                    x.Parents = parents[g.UniqueName].ToArray();
                }

                res.Add(x);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Copies each computer returned for the given group name and type into a MoeComputer; the
        /// data layer applies the group filter.
        /// </summary>
        public static MoeComputer[] GetComputers(Transaction transaction, string token, string group_name, string group_type)
        {
            List<MoeComputer> comps = new List<MoeComputer>();

            foreach (var c in moe_computer.GetComputers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type))
            {
                MoeComputer comp = new MoeComputer();
                comp.UniqueName = c.UniqueName;
                comp.Name = c.Name;
                comp.Domain = c.Domain;
                comp.DnsName = c.DnsName;
                comp.Os = c.Os;
                comp.Ou = c.Ou;
                comp.Packages = c.Packages;
                comp.Applications = c.Applications;
                
                comps.Add(comp);
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Counts the same sequence that GetComputers enumerates, so it agrees with GetComputers
        /// for the same arguments against the same data.
        /// </summary>
        public static int GetComputersCount(Transaction transaction, string token, string group_name, string group_type)
        {
            return moe_computer.GetComputers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type).Count();
        }

        public static MoeComputer[] GetComputersPaged(Transaction transaction, string token, string group_name, string group_type, 
            int pageSize, int pageNumber)
        {
            List<MoeComputer> comps = new List<MoeComputer>();

            // Page numbers start at 1. For example, pageSize 50 with pageNumber 3 skips 100 rows
            // and takes rows 101–150. A pageNumber of 0 or less gives a skip count of zero or
            // less, which Skip treats as "skip nothing". A pageSize of 0 returns an empty array.
            foreach (var c in moe_computer.GetComputers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type).Skip(pageSize*(pageNumber-1)).Take(pageSize))
            {
                MoeComputer comp = new MoeComputer();
                comp.UniqueName = c.UniqueName;
                comp.Name = c.Name;
                comp.Domain = c.Domain;
                comp.DnsName = c.DnsName;
                comp.Os = c.Os;
                comp.Ou = c.Ou;
                comp.Packages = c.Packages;
                comp.Applications = c.Applications;

                comps.Add(comp);
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Copies each user returned for the given group name and type into a MoeUser; the data
        /// layer applies the filter.
        /// </summary>
        public static MoeUser[] GetUsers(Transaction transaction, string token, string group_name, string group_type)
        {
            List<MoeUser> users = new List<MoeUser>();

            foreach (var u in moe_user.GetUsers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type))
            {
                MoeUser user = new MoeUser();
                user.UniqueName = u.UniqueName;
                user.Name = u.Name;
                user.Domain = u.Domain;
                user.Ou = u.Ou;
                user.Packages = u.Packages;
                user.Applications = u.Applications;

                users.Add(user);
            }

            return users.ToArray();
        }

        public static int GetUsersCount(Transaction transaction, string token, string group_name, string group_type)
        {
            // Counts the same sequence that GetUsers enumerates, matching its length for equal
            // arguments.
            return moe_user.GetUsers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type).Count();
        }

        public static MoeUser[] GetUsersPaged(Transaction transaction, string token, string group_name, string group_type, 
            int pageSize, int pageNumber)
        {
            List<MoeUser> users = new List<MoeUser>();

            // Uses the same 1-based paging arithmetic as GetComputersPaged: skip pageSize ×
            // (pageNumber − 1) rows, then take pageSize.
            foreach (var u in moe_user.GetUsers((BriveTor.ASM.DataLayer.BaseLayer.Transaction)transaction, group_name, group_type).Skip(pageSize * (pageNumber - 1)).Take(pageSize))
            {
                MoeUser user = new MoeUser();
                user.UniqueName = u.UniqueName;
                user.Name = u.Name;
                user.Domain = u.Domain;
                user.Ou = u.Ou;
                user.Packages = u.Packages;
                user.Applications = u.Applications;

                users.Add(user);
            }

            return users.ToArray();
        }

#pragma warning restore 1591

        /// <summary>
        /// Updates discovered (spotted) application sticky packages, with correct creation 
        /// of sources and entities
        /// </summary>
        /// <param name="tr">Current transaction</param>
        /// <param name="changed_deployed_packages">All relevant changed deployed
        /// packages (e.g. also those with changed installation since this affects
        /// the source hierarchy or rationalization. Don't add only the changed 
        /// source hierarchy, since then the packages with changed application IDs
        /// are destroyed</param>
        /// <param name="changed_discovered_packages">Discovered packages that
        /// <b>only</b> need tracking information updated</param>
        public static List<DeployedPackage> UpdateDiscoveredApplications(Transaction tr, List<DeployedPackage> changed_deployed_packages,
            List<DeployedPackage> changed_discovered_packages)
        {
            // First, check the DeployedPackage changes
            foreach (var dpkg in changed_deployed_packages)
            {
                // Entries with InstallationId 0 have no stored installation yet, so they are
                // skipped here. In this loop only grouping_id is written back.
                if (dpkg.InstallationId != 0L)
                {
                    // Update the grouping id
                    moe_installation install = new moe_installation();
                    install.long_key_id = dpkg.InstallationId;
                    // Loads the installation row by its key so that unchanged columns keep their
                    // stored values when Update runs.
                    install.Retrieve((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    bool update = false;
                    // Update runs only when the grouping id actually differs, so an unchanged row
                    // is not written.
                    if (install.grouping_id != dpkg.GroupingId)
                    {
                        install.grouping_id = dpkg.GroupingId;
                        update = true;
                    }
                    if (update)
                    {
                        install.Update((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    }
                }
            }

            // Create non-stickers
            List<long> installation_ids = new List<long>();
            Dictionary<long, long> package_uids = new Dictionary<long, long>();
            // Per-call caches keyed by "Source/Instance", so each source and type is looked up or
            // created at most once, however many packages share it.
            Dictionary<string, gen_entity_source> sources = new Dictionary<string, gen_entity_source>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, gen_entity_type> source_types = new Dictionary<string, gen_entity_type>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, gen_entity> entities = new Dictionary<string, gen_entity>();

            foreach (DeployedPackage dpkg in changed_discovered_packages)
            {
                // Find or create the source type
                string source_uname = dpkg.Source + '/' + dpkg.Instance;
                // Looks up or creates the entity type named "Source/Instance". For example, Source
                // "AD" with Instance "corp" gives "AD/corp". When several rows match, the first
                // one is used.
                gen_entity_type source_type;
                if (!source_types.TryGetValue(source_uname, out source_type))
                {
                    source_type = new gen_entity_type();
                    source_type.name = source_uname;

                    gen_entity_type[] matches = source_type.Lookup((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    if (matches.Length > 0)
                    {
                        source_type = matches[0];
                    }
                    else
                    {
                        source_type.Create((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    }
                    source_types[source_uname] = source_type;
                }

                // Find or create the source and the entity
                gen_entity_source source;
                // The source record is matched on name and instance as separate fields, but cached
                // under the same combined key as the type.
                if (!sources.TryGetValue(source_uname, out source))
                {
                    source = new gen_entity_source();
                    source.name = dpkg.Source;
                    source.instance = dpkg.Instance;

                    gen_entity_source[] matches = source.Lookup((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    if (matches.Length > 0)
                    {
                        source = matches[0];
                    }
                    else
                    {
                        source.Create((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    }
                    sources[source_uname] = source;
                }

                // The entity is identified by the source id and type id together, so both steps
                // above must have finished before this lookup.
                gen_entity entity;
                if (!entities.TryGetValue(source_uname, out entity))
                {
                    entity = new gen_entity();
                    entity.source_id = source.key_id;
                    entity.type_id = source_type.key_id;

                    gen_entity[] matches = entity.Lookup((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    if (matches.Length > 0)
                    {
                        entity = matches[0];
                    }
                    else
                    {
                        entity.Create((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                    }
                    entities[source_uname] = entity;
                }

                // Create/update the package and installation
                // store the installation ids here for easy DeployedPackage retrieval
                bool new_package = dpkg.PackageId == 0L && dpkg.InstallationId == 0L;
                // A package counts as new only when both PackageId and InstallationId are 0; then
                // it is created, otherwise the stored row is retrieved, overwritten and updated.
                moe_package package = new moe_package();
                if (!new_package)
                {
                    package.package_id = dpkg.PackageId;
                    package.Retrieve((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }
                package.source_path = dpkg.Path;
                package.manufacturer = dpkg.Manufacturer;
                package.version = dpkg.Version;
                package.name = dpkg.Package;
                package.entity_id = entity.long_key_id;
                package.source_identifier = dpkg.UniqueIdentifier;
                // The installation below takes package.package_id after this step, so it links to
                // the package row just created or updated.
                if (!new_package)
                {
                    package.Update((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }
                else
                {
                    package.Create((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }

                // Follows the package rule: new rows are created, and existing ones are retrieved
                // by InstallationId so their other columns survive the update.
                moe_installation install = new moe_installation();
                if (!new_package)
                {                   
                    install.installation_id = dpkg.InstallationId;
                    install.Retrieve((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }
                install.command = dpkg.Command;
                // Turns the nullable char back into a one-character string. Null stays null, and
                // '*' is stored as "*".
                install.drive_letter = dpkg.DriveLetter == null ? null : new string(dpkg.DriveLetter.Value, 1);
                install.grouping_id = dpkg.GroupingId;
                install.rationalization_state = dpkg.RationalizationState;
                install.name = dpkg.Installation;
                install.package_id = package.package_id;
                install.sticky_application_id = dpkg.StickyApplicationId;
                install.unique_name = dpkg.UniqueIdentifier;
                install.target_computers = dpkg.TargetedComputers;
                install.target_users = dpkg.TargetedUsers;
                // The installation points to the same entity as its package, so both stay under
                // one source and type.
                install.entity_id = entity.long_key_id;
                if (!new_package)
                {
                    install.Update((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }
                else
                {
                    // Once Create or Update has run, long_key_id holds the installation's key.
                    install.Create((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr);
                }
                // Ids are kept in input order, so the returned list matches
                // changed_discovered_packages one to one and in the same order.
                installation_ids.Add(install.long_key_id);
                // multiple entries with the same installation id are not expected
                package_uids[install.long_key_id] = install.long_key_id;
            }

            // Query and return the updated DeployedPackage objects
            DeployedPackage[] pkgs = GetDeployedPackages(tr, null);
            // Every touched installation is read back from one full reload, so the returned
            // objects carry the values actually stored in the database.
            List<DeployedPackage> res = new List<DeployedPackage>();
            foreach (long id in installation_ids)
            {
                // First throws InvalidOperationException if a touched installation is missing from
                // the reload. Each id is searched linearly through the whole array.
                DeployedPackage pkg = pkgs.First(p => p.InstallationId == id);
                res.Add(pkg);
            }
            return res;
        }
        /// <summary>
        /// Gets the application's root folder from the web runtime. If that call throws, it falls
        /// back to the "virtualdir" value in the app domain data, which can be null.
        /// </summary>
        private static string GetVirtualDir()
        {
            string path = null;

            try
            {
                path = System.Web.HttpRuntime.AppDomainAppPath;
            }
            catch
            {
                // The as-cast yields null when the key is absent or does not hold a string.
                path = System.AppDomain.CurrentDomain.GetData("virtualdir") as string;
            }

            return path;
        }

        private static string GetBinDir()
        {
            // Path.Combine throws ArgumentNullException when GetVirtualDir returns null.
            return System.IO.Path.Combine(GetVirtualDir(), "Bin\\");
        }
        /// <summary>
        /// Opens the zip, or creates it, and stores one file as a part named after the file alone,
        /// replacing any part with the same name.
        /// </summary>
        private static void AddFileToZip(string zipFilename, string fileToAdd)
        {
            using (Package zip = System.IO.Packaging.Package.Open(zipFilename, FileMode.OpenOrCreate))
            {
                // Only the file name is kept, so files from different folders with the same name
                // end up as a single part, and the last one added wins.
                string destFilename = ".\\" + Path.GetFileName(fileToAdd);
                Uri uri = PackUriHelper.CreatePartUri(new Uri(destFilename, UriKind.Relative));
                // Removing an existing part first makes repeated calls replace content, because
                // CreatePart throws when the part already exists.
                if (zip.PartExists(uri))
                {
                    zip.DeletePart(uri);
                }
                // The part is created with an empty content type and normal compression; disposing
                // the package at the end of the using block saves it.
                PackagePart part = zip.CreatePart(uri, "", CompressionOption.Normal);
                using (FileStream fileStream = new FileStream(fileToAdd, FileMode.Open, FileAccess.Read))
                {
                    using (Stream dest = part.GetStream())
                    {
                        CopyStream(fileStream, dest);
                    }
                }
            }
        }
        private static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // The buffer is the smaller of the file length and 4096. For example, a 1000-byte file
            // gets 1000 bytes, while 10000 bytes gives reads of 4096, 4096 and 1808. An empty file
            // gets a zero-length buffer, Read returns 0 at once and nothing is written.
            long bufferSize = inputStream.Length < BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE;
            byte[] buffer = new byte[bufferSize];
            int bytesRead = 0;
            long bytesWritten = 0;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
                bytesWritten += bufferSize;
            }
        }
        /// <summary>
        /// Builds the export tool download in the application's root folder and returns only the
        /// zip's file name, which the caller resolves against that folder.
        /// </summary>
        public static string PrepareExportToolDownload(Transaction tr)
        {

            try
            {
                string exportDownloadFilename = "ADConfigMgrExportTool.zip";
                string stateFilename = "ADConfigMgrState.xml";
                

                string binDir = GetBinDir(); 
                string vdir = GetVirtualDir();
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, the state XML is loaded without fetching external resources it
                // may refer to.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(GetSCCMStateData((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr));
                // The state file must be saved to disk before it is zipped below, because
                // AddFileToZip reads it from that path.
                xDoc.Save(Path.Combine(vdir, stateFilename));
                // The zip stays on disk between calls and is opened with OpenOrCreate, so earlier
                // parts remain and only same-named parts are replaced.
                string exportToolDowload = Path.Combine(vdir, exportDownloadFilename);
                // The current state XML goes in first, followed by the tool and its supporting
                // files from the Bin folder; a missing file makes FileStream throw.
                AddFileToZip(exportToolDowload, Path.Combine(vdir, stateFilename));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "ADSCCMExportTool.exe"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "dna-extraction-tool.pdf"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "TallaTo.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "BriveTor.ASM.Common.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "BriveTor.ASM.Common.WizardFramework.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "ASM_SS.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "ASM_WebServices.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "HtmlAgilityPack.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "Infragistics2.Shared.v11.1.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "Infragistics2.Win.UltraWinDataSource.v11.1.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "Infragistics2.Win.UltraWinGrid.v11.1.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "Infragistics2.Win.v11.1.dll"));
                AddFileToZip(exportToolDowload, Path.Combine(binDir, "Interop.WbemScripting.dll"));
                return exportDownloadFilename;
            }
            catch (Exception exc)
            {
                // Any failure is rethrown with a prefixed message and the original as inner
                // exception; files already written before the failure stay on disk.
                throw new Exception("Unable to prepare the export tool for download due to the following error: " + exc.Message, exc);
            }
           
        }

        /// <summary>
        /// Returns the names that one user has selected for the given item type, read through the
        /// data layer.
        /// </summary>
        public static List<string> GetSelectedItems(Transaction tr, int user_id, string item_type)
        {
            return BriveTor.ASM.DataLayer.EntityLayer.prod_product_user_selected_moe_item.GetSelectedItems((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr, user_id, item_type);
        }

        
        public static void SetSelectedItems(Transaction tr, int user_id, string item_type, IEnumerable<string> names)
        {
            // Passes the user's selected names for one item type to the data layer, which decides
            // how they replace earlier selections.
            BriveTor.ASM.DataLayer.EntityLayer.prod_product_user_selected_moe_item.SetSelectedItems((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr, user_id, item_type, names);
        }

        /// <summary>
        /// Unlike the other methods, this one takes the data-layer transaction directly, so
        /// PrepareExportToolDownload casts its transaction before calling it.
        /// </summary>
        public static string GetSCCMStateData(BriveTor.ASM.DataLayer.BaseLayer.Transaction transaction)
        {
            return moe_package.GetSCCMStateData(transaction);
        }
    }
}
