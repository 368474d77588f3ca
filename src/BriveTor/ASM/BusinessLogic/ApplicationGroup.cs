/*
 * Reads, creates, updates and deletes application groups stored as asm_application_group rows,
 * along with their application memberships, and checks the authenticated user's access on each
 * operation. A loading constructor caches the group's optional owner from the
 * asm_application_group_user association and maps the stored type id to the ApplicationGroupType
 * enum. An implicit conversion then turns the instance into the ApplicationGroup business object
 * that callers receive. Static readers build those objects either from entities or from DataRows
 * returned by asm_application_group queries. Deletion walks the child tree depth first, and bulk
 * assignment of applications runs as a prod_task, either started at once or queued through
 * ProcessingQueue and resumed later. Multi-item operations collect failures in a BatchExceptions
 * and throw only after every item has been tried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationGroupObject = BriveTor.ASM.BusinessLogic.Objects.ApplicationGroup;
using ApplicationGroupType = BriveTor.ASM.BusinessLogic.Objects.ApplicationGroup.ApplicationGroupType;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
	/// <summary>
	/// Wraps one asm_application_group row (DELEntity) together with the Transaction it was loaded
	/// through. GroupType and _group_user are cached copies that only the loading constructors and
	/// the GroupUser setter fill.
	/// </summary>
	public class ApplicationGroup : Entity<asm_application_group>
	{
        /// <summary>
        /// Loads nothing, so GroupType keeps its enum default and GroupUser is null. Create and
        /// Update only need the Transaction from such an instance.
        /// </summary>
        public ApplicationGroup(Transaction transaction) : base(transaction) { }
		/// <summary>
		/// Loads the row by id through the base class, then caches the owner and the type. A Family
		/// or unknown type id makes this constructor throw through GroupTypeIdToEnum. Read and
		/// DeleteLeafGroup depend on it throwing when the group cannot be loaded.
		/// </summary>
		public ApplicationGroup(Transaction transaction, int id)
            : base(transaction, id)
		{
			GetApplicationGroupUser();
			this.GroupType = ApplicationGroup.GroupTypeIdToEnum(transaction, base.DELEntity.application_group_type_id);
		}

		/// <summary>
		/// Same as the id constructor, but it wraps an entity that has already been fetched. Lookup
		/// results can therefore be turned into groups without reading each row again by id.
		/// </summary>
		public ApplicationGroup(Transaction transaction, asm_application_group del_entity)
			: base(transaction, del_entity)
		{
			GetApplicationGroupUser();
			this.GroupType = ApplicationGroup.GroupTypeIdToEnum(transaction, base.DELEntity.application_group_type_id);
		}

		/// <summary>
		/// Not settable from outside, and Update in this class never changes a group's type.
		/// </summary>
		public ApplicationGroupType GroupType { get; private set; }

		//
		// User
		//
		// Access the user associated with the application group - the user may be null
		// ApplicationGroups are, by default, common to all users with the Owning User id being null
		// User specific ApplicationGroups are implemented by associating a user with the group
		private int? _group_user = null;
		/// <summary>
		/// Caches the owner. No association row gives null, meaning a group common to all users.
		/// One row gives its user_id. More than one row breaks the single-owner rule and throws. A
		/// row whose user_id was nulled by ClearApplicationGroupUser also reads back as null.
		/// </summary>
		private void GetApplicationGroupUser()
		{
			var assoc = new asm_application_group_user() { application_group_id = this.DELEntity.application_group_id }.Lookup(base.Transaction);
			if (assoc.Length > 1)
			{
				throw new ASMException("ASSERT - more than one user associated with a group");
			}

			this._group_user = (assoc.Length == 1) ? assoc[0].user_id : null;
		}

		/// <summary>
		/// Upserts the single association row: it updates the user_id of the existing row or
		/// creates a new row. The cache is changed only after the database call returns, so a
		/// failed write leaves the cached owner as it was.
		/// </summary>
		private void SetApplicationGroupUser(int user_id)
		{
			var assoc = new asm_application_group_user() { application_group_id = this.DELEntity.application_group_id }.Lookup(base.Transaction);
			if (assoc.Length > 1)
			{
				throw new ASMException("ASSERT - more than one user associated with a group");
			}
			else if (assoc.Length == 1)
			{
				assoc[0].user_id = user_id;
				assoc[0].Update(base.Transaction);

				this._group_user = user_id;
			}
			else
			{
				new asm_application_group_user() { user_id = user_id, application_group_id = this.DELEntity.application_group_id }.Create(base.Transaction);

				this._group_user = user_id;
			}
		}

		/// <summary>
		/// The setter writes to the database at once, inside the group's Transaction, with no
		/// separate save. A value sets the owner and null clears it. Update calls it only when the
		/// owner actually changes.
		/// </summary>
		public int? GroupUser { 
			get { return this._group_user; } 
			set
			{
				if (value.HasValue) { SetApplicationGroupUser(value.Value); }
				else { ClearApplicationGroupUser(); }
			} 
		}

		/// <summary>
		/// Nulls user_id on every association row rather than deleting the rows. A later
		/// GetApplicationGroupUser therefore finds one row and reports null. When there are no
		/// rows, only the cache is reset.
		/// </summary>
		private void ClearApplicationGroupUser()
		{
			var assoc = new asm_application_group_user() { application_group_id = this.DELEntity.application_group_id }.Lookup(base.Transaction);
			foreach (var a in assoc)
			{
				a.user_id = null;
				a.Update(base.Transaction);
			}

			this._group_user = null;
		}

		//
		// Map an object back and forth between asm_application_group_type ids and ApplicationGroupType enum values
		//
		public static ApplicationGroupType GroupTypeIdToEnum(Transaction transaction, int group_type_id)
		{
			// The ids come from asm_application_group_type constants read through this
			// transaction, so the mapping follows database values, not fixed numbers.
			var t = asm_application_group_type.GetConstants(transaction);

			// A Family id is rejected with a plain Exception, so any stored Family group makes the
			// loading constructors and the row mapper throw. An id that matches none of the
			// constants also throws.
			if (group_type_id == t.Collection) { return ApplicationGroupType.Collection; }
			else if (group_type_id == t.Family) { throw new Exception("Family type groups are no longer used"); }
			else if (group_type_id == t.Group) { return ApplicationGroupType.Group; }
			else if (group_type_id == t.Middleware) { return ApplicationGroupType.Middleware; }
			else if (group_type_id == t.Suite) { return ApplicationGroupType.Suite; }
			else { throw new Exception("Unknown group type id"); }
		}

		/// <summary>
		/// Public entry to the private Convert overload. An enum value outside Collection, Group,
		/// Middleware and Suite raises ArgumentException.
		/// </summary>
		public static int GroupTypeEnumToId(Transaction transaction, ApplicationGroupType group_type)
		{
			return ApplicationGroup.Convert(transaction, group_type);
		}

		//
		// PrimaryApplicationId
		//
		// - The only application that can be added to an application family group
		public int? PrimaryApplicationId
		{
			get
			{
				return DELEntity.primary_application_id;
			}
			// Only changes the cached entity; nothing is stored until DELEntity.Update runs.
			// Unlike Update, this setter makes no membership or Collection check.
			set
			{
				DELEntity.primary_application_id = value;
			}
		}

        //
        // ProductName
        //

        public string ProductName
        {
            // Passes straight through to the entity column, like Manufacturer and Version below.
            // Create and Update in this class never copy these three fields from the incoming
            // object, so they change only through these setters followed by a save of DELEntity.
            get
            {
                return DELEntity.product_name;
            }
            set
            {
                DELEntity.product_name = value;
            }
        }

        //
        // Manufacturer
        //

        public string Manufacturer
        {
            get
            {
                return DELEntity.manufacturer;
            }
            set
            {
                DELEntity.manufacturer = value;
            }
        }

        //
        // Version
        //

        public string Version
        {
            get
            {
                return DELEntity.version;
            }
            set
            {
                DELEntity.version = value;
            }
        }

        //
        // Convert
        //

        internal static ApplicationGroupObject Convert(Transaction transaction, asm_application_group del_entity)
        {
            // Reloads by id instead of wrapping del_entity, so the owner and type are read again.
            // The assignment to ApplicationGroupObject goes through the implicit operator below.
            ApplicationGroupObject group = new ApplicationGroup(transaction, del_entity.application_group_id);
            return group;
        }

        /// <summary>
        /// Builds the plain business object from the entity and the cached fields. NumApps and
        /// NumChildren keep their defaults here, whereas GroupDataRowToApplicationGroup fills them
        /// from query columns. Id is taken from key_id.
        /// </summary>
        public static implicit operator ApplicationGroupObject(ApplicationGroup src)
        {
            ApplicationGroupObject group = new ApplicationGroupObject();

            group.Description = src.DELEntity.description;
            group.Id = src.DELEntity.key_id;
            group.Name = src.DELEntity.name;
            group.ParentID = src.DELEntity.parent_id;

            // Taken from the cache, so it reflects the last load or GroupUser write, not a fresh
            // query.
            group.OwningUserId = src.GroupUser;

            group.GroupType = src.GroupType;

            group.PrimaryApplicationId = src.PrimaryApplicationId;
 
            group.ProductName = src.ProductName;
            group.Manufacturer = src.Manufacturer;
            group.Version = src.Version;

            return group;
        }

        /// <summary>
        /// Uses the DataTable query rather than the entity, so the result carries the numapps and
        /// numchildren counts. No permission check is made here, unlike Read and ReadChildGroups.
        /// </summary>
        public static ApplicationGroupObject ReadSingleGroup(Transaction tr, int group_id)
        {
            var groups = asm_application_group.ReadSingleGroup(tr.DBL_Transaction, group_id);
            if (groups.Rows.Count == 0)
            {
                // Thrown only when the query returns no rows; if it returns several, the first one
                // is used.
                throw new EntityNotFound("Failed to find group with id: " + group_id.ToString());
            }

            return GroupDataRowToApplicationGroup(tr, groups.Rows[0]);
        }

        /// <summary>
        /// Passes the caller's user id and readall to the query, so the data layer decides which
        /// child rows are visible; nothing is filtered again here. A null parentid is handed to the
        /// query unchanged.
        /// </summary>
        public static List<ApplicationGroupObject> ReadChildGroups(Transaction tr, ApplicationGroupType grouptype, int? parentid, bool readall)
        {
            User user = (new AuthenticatedUser()).GetUser(tr);

            int group_type_id = ApplicationGroup.GroupTypeEnumToId(tr, grouptype);

            // Rows come back in the query's order and are mapped one to one, so the list length
            // equals the row count.
            var groups = asm_application_group.ReadChildGroups(tr.DBL_Transaction, group_type_id, parentid, user.DELEntity.user_id, readall);
            List<ApplicationGroupObject> result = new List<ApplicationGroupObject>();

            foreach (System.Data.DataRow g in groups.Rows)
            {
                ApplicationGroupObject app = ApplicationGroup.GroupDataRowToApplicationGroup(tr, g);
                result.Add(app);
            }

            return result;
        }

        /// <summary>
        /// With an empty ids list, returns every group of grouptype that the caller can read.
        /// Otherwise each id is loaded in turn and kept only if readable. Ids that fail to load or
        /// lack Read are dropped silently, so the result can be shorter than ids while keeping
        /// their order. grouptype filters only the empty-list case.
        /// </summary>
        public static List<ApplicationGroupObject> Read(Transaction tr, ApplicationGroupType grouptype, List<int> ids)
        {
            List<ApplicationGroupObject> result = new List<ApplicationGroupObject>();

            int group_type_id = ApplicationGroup.GroupTypeEnumToId(tr, grouptype);

            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(tr);

            if (ids.Count == 0)
            {
                // Get all of them
                asm_application_group agent = new asm_application_group();
                // The lookup matches on the fields set on this example entity, so only the type id
                // filters the rows here.
                agent.application_group_type_id = group_type_id;
                var groups = agent.Lookup(tr);
                foreach (asm_application_group group in groups)
                {
                    var interim = new ApplicationGroup(tr, group);

                    // Check permissions
                    if ((user.GetApplicationGroupAccess(interim) & User.AccessPermissionsEnum.Read) != 0)
                    {
                        // The implicit operator converts the wrapper into the business object as
                        // it is added.
                        result.Add(interim);
                    }
                }
            }
            else
            {
                foreach (int id in ids)
                {
                    ApplicationGroup tmp = null;

                    // Every exception is caught, so missing ids, Family-type groups and database
                    // errors are all skipped the same way.
                    try
                    {
                        tmp = new ApplicationGroup(tr, id);
                    }
                    catch (Exception)
                    {
                        // Any kinf of exception assume the group doesn't exist
                        tmp = null;
                    }

                    // Check permissions
                    if (tmp != null && (user.GetApplicationGroupAccess(tmp) & User.AccessPermissionsEnum.Read) == 0)
                    {
                        tmp = null;
                    }

                    if (tmp != null) { result.Add(tmp); }
                }
            }

            return result;
        }

        /// <summary>
        /// Calls fn on each descendant before its parent (post-order). For a chain A→B→C, fn runs
        /// for C, then B, then A. Children come from ReadChildGroups with the Group type and
        /// readall false, so only the Group children that this query returns for the current user
        /// are visited.
        /// </summary>
        static private void DepthFirstRecurseTree(Transaction tr, int parent_id, Action<int> fn)
        {
            var children = ReadChildGroups(tr, ApplicationGroupType.Group, parent_id, false).Select(c => c.Id);
            foreach (var child_id in children)
            {
                DepthFirstRecurseTree(tr, child_id, fn);
            }

            // This code is executed on return from deeper recursion, making it depth first deletion
            fn(parent_id);
        }

        /// <summary>
        /// Deletes one group once Full access is confirmed; a group that cannot be found is skipped
        /// quietly. Attribute data and product selections are removed first and the group row last.
        /// </summary>
        static private void DeleteLeafGroup(Transaction tr, User calling_user, int id)
        {            
            ApplicationGroup group = null;
            try
            {
                group = new ApplicationGroup(tr, id);
            }
            catch (BriveTor.ASM.Common.Exceptions.EntityNotFound)
            {
                // Doesn't exist - that's OK
                return;
            }

            // User check
            if (calling_user.GetApplicationGroupAccess(group) != User.AccessPermissionsEnum.Full)
            {
                throw new AccessDenied(String.Format("Failed to delete the application group {0} because the user does not have permission", group.DELEntity.name));
            }

            // Remove associated template data
            var a = new Attribute(tr);
            // Clears attribute data stored under the "application_group" name for this id before
            // the group row goes.
            a.RemoveAttribute("application_group", id);

            // Remove product processing
            var selections = new prod_product_user_selected_application_group() { application_group_id = id }.Lookup(tr);

            // Calls Delete only when at least one selection row exists.
            if (selections.Any())
            {
                prod_product_user_selected_application_group.Delete(tr, selections);
            }

            group.DELEntity.Delete(tr); 
        }

        /// <summary>
        /// Deletes each id's subtree from the bottom up. An ASMException on one node is recorded
        /// and the walk continues, so the node's parent is still attempted. Other exceptions,
        /// including failures while reading children, stop the whole call at once. After all ids
        /// have been processed, ThrowOnExceptions raises any recorded failures.
        /// </summary>
        static public void Delete(Transaction tr, List<int> ids)
        {
            var calling_user = (new AuthenticatedUser()).GetUser(tr);

            BatchExceptions exceptions = new BatchExceptions("Failed to delete some Application Groups");
            foreach (int id in ids)
            {
                // Delete all of the children
                DepthFirstRecurseTree(tr, id, child_id =>
                {
                    // Permissions check performed in DeleteLeafGroup
                    try
                    {
                        DeleteLeafGroup(tr, calling_user, (int)child_id);
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                });
            }
            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Non-administrators may only create groups owned by themselves. For a non-admin with
        /// user_id 7, OwningUserId 7 passes, while 8 or null throws AccessDenied; only
        /// administrators can create common (null-owner) groups. A Collection group also needs a
        /// PrimaryApplicationId.
        /// </summary>
        public ApplicationGroup Create(ApplicationGroupObject group)
        {
            // Who's asking?
            User user = (new AuthenticatedUser()).GetUser(this.Transaction);

            // If we are not an administrator and the specified user id is not the same as our id 
            // explicitly or by null, we are not allowed to create the group
            if ((!user.CanAdministerApplicationsGroups())
             && ((group.OwningUserId == null) || (group.OwningUserId != user.DELEntity.user_id)))
            {
                throw new AccessDenied("Failed to create the specified ApplicationGroup because the user does not have permission");
            }

            // Specific check for families - may not have a valid family without a Primary app id
            if ((group.GroupType == ApplicationGroupType.Collection)
                && (group.PrimaryApplicationId == null))
            {
                throw new ASMException("Failed to create the ApplicationFamily with a null PrimaryApplication");
            }

            var del = new asm_application_group();
            del.name = group.Name;
            del.Lookup(this.Transaction);

            // Copies the core fields from the request; the type id is converted from the enum
            // through the database constants.
            del.name = group.Name;
            del.description = group.Description;
            del.parent_id = group.ParentID;
            del.application_group_type_id = ApplicationGroup.Convert(this.Transaction, group.GroupType);

            del.primary_application_id = group.PrimaryApplicationId;

            // The membership and owner rows below read del.application_group_id, so they can only
            // be created after this insert.
            del.Create(this.Transaction);

            // If there's a sticky app then add it to the group
            if (del.primary_application_id != null)
            {
                // Makes the primary application a member straight away. Update's check that the
                // primary application belongs to the group relies on this membership row.
                new asm_application_group_application()
                {
                    application_group_id = del.application_group_id,
                    sticky_application_id = (int)del.primary_application_id
                }.Create(this.Transaction);
            }

			// An owner row is created even when OwningUserId is null, so a group created here
			// always has exactly one association row. This matches the at-most-one rule in
			// GetApplicationGroupUser.
			new asm_application_group_user() 
			{ 
				user_id = group.OwningUserId, 
				application_group_id = del.application_group_id 
			}.Create(this.Transaction);

            // Returns a freshly loaded instance, so the owner and type are read back from the
            // database.
            return new ApplicationGroup(this.Transaction, del.key_id);
        }

        /// <summary>
        /// Loads each incoming object by Id and requires Full access. Name and Description are
        /// overwritten only when they are not null. PrimaryApplicationId and ParentID are always
        /// overwritten, so null clears them, except that a Collection group rejects a null primary.
        /// Each ASMException is recorded per entity and the loop moves on; other exceptions stop
        /// the batch.
        /// </summary>
        public void Update(List<ApplicationGroupObject> entities)
        {
            // Who's asking?
            User user = (new AuthenticatedUser()).GetUser(this.Transaction);

            BatchExceptions exceptions = new BatchExceptions("Failed to update some Application Groups");
            foreach (BriveTor.ASM.BusinessLogic.Objects.ApplicationGroup agent in entities)
            {
                try
                {
                    ApplicationGroup group = new ApplicationGroup(this.Transaction, agent.Id);

                    // Check permissions
                    if (user.GetApplicationGroupAccess(group) != User.AccessPermissionsEnum.Full)
                    {
                        throw new AccessDenied(String.Format("Failed to update the ApplicationGroup {0} because the user does not have permission", group.DELEntity.key_id));
                    }

                    // Update group user 
                    if (agent.OwningUserId != group.GroupUser)
                    {
                        group.GroupUser = agent.OwningUserId;
                    }

                    // Update core details
                    if (agent.Name != null) { group.DELEntity.name = agent.Name; }
                    if (agent.Description != null) { group.DELEntity.description = agent.Description; }

                    // Copied unconditionally, so a null in the incoming object clears the primary
                    // application of a non-Collection group.
                    group.DELEntity.primary_application_id = agent.PrimaryApplicationId;

                    // Checks the stored type, not agent.GroupType, since Update never changes the
                    // type.
                    if (group.DELEntity.application_group_type_id == asm_application_group_type.GetConstants(Transaction).Collection)
                    {
                        if (!group.DELEntity.primary_application_id.HasValue)
                        {
                            throw new ASMException("Failed to update the Application Family with a null PrimaryApplication Id");
                        }
                    }

                    // Check the new primary app is in the family
                    if (agent.PrimaryApplicationId != null)
                    {
                        // The new primary id is treated as a sticky id and has to match an
                        // existing membership row of this group; Create added such a row for the
                        // original primary.
                        var check = new asm_application_group_application()
                        {
                            application_group_id = agent.Id,
                            sticky_application_id = (int)agent.PrimaryApplicationId
                        }.Lookup(this.Transaction);

                        if (!(check.Any()))
                        {
                            throw new ASMException("Cannot set the Primary Application Id to an application that is not a member of the family");
                        }
                    }

                    // UpdateGroupParent checks permissions and cycles and writes the parent
                    // through its own update.
                    if (agent.ParentID != group.DELEntity.parent_id)
                    {
                        group.UpdateGroupParent(agent.Id, agent.ParentID);
                    }

                    // Also set on the cached entity, so the save below does not write the old
                    // parent back over the change made by UpdateGroupParent.
                    group.DELEntity.parent_id = agent.ParentID;

                    // One save per entity, holding the name, description, primary application and
                    // parent changes.
                    group.DELEntity.Update(this.Transaction);
                }
                catch (ASMException e)
                {
                    exceptions.AddException(e);
                }
            }

            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Requires Read on the group. Membership rows give sticky ids, which BuildListFromSticky
        /// turns into ApplicationId values. Ids whose transient value is int.MaxValue are skipped,
        /// and each remaining id becomes an Application.
        /// </summary>
        public List<Application> ReadApplications()
        {
            if (base.DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call ReadApplications on an uninitialised ApplicationGroup object");
            }

            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            // Check permissions
            if ((user.GetApplicationGroupAccess(this) & User.AccessPermissionsEnum.Read) == 0)
            {
                throw new AccessDenied(String.Format("Failed to read the Applications for the ApplicationGroup {0} ({1}) because the user does not have permission", base.DELEntity.name, base.DELEntity.key_id));
            }

            List<Application> result = new List<Application>();

			var agent = new asm_application_group_application();
			agent.application_group_id = base.DELEntity.key_id;
			var group_apps = agent.Lookup(this.Transaction);

			// Every membership row adds one sticky id, so duplicate rows for one application reach
			// BuildListFromSticky as duplicates.
			var stickies = group_apps.Select(group_app => group_app.sticky_application_id);
			var ids = ApplicationId.BuildListFromSticky(Transaction, stickies.ToList());

			foreach (ApplicationId id in ids.Where(id => (int)id.GetTransient(Transaction) != int.MaxValue))
			{
				result.Add(new Application(Transaction, id));
			}

            return result;
        }
        
        /// <summary>
        /// A group id of 0 is skipped. For each group, every guid that exists is turned into a
        /// sticky id and added through AddApplication, which checks EditList for the transaction's
        /// user. Unknown guids are skipped without error. A failure to add is wrapped with both ids
        /// and recorded, and processing continues. The collected BatchExceptions is thrown only at
        /// the end.
        /// </summary>
        static private void AddApplicationsToMultipleGroups(Transaction tran, string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            BatchExceptions exceptions = new BatchExceptions();
            bool recordExists = false;

            foreach (int application_group_id in application_group_id_list)
            {
                if (application_group_id != 0)
                {
                    try
                    {
                        ApplicationGroup group = new ApplicationGroup(tran, application_group_id);

                        foreach (string g in guid_identifiers)
                        {
                            // recordExists is overwritten for every guid, so it only ever
                            // describes the current one.
                            recordExists = asm_application.DoesGuidIdentifierExist(tran.DBL_Transaction, g) == true;
                            if (recordExists)
                            {
                                // This read sits outside the inner try, so a failure here goes to
                                // the outer catch and abandons the remaining guids for this group.
                                int sticky = (int)BriveTor.ASM.DataLayer.EntityLayer.asm_application.GetStickyIDFromGuidIdentifier(tran.DBL_Transaction, g).Value;
                                try
                                {
                                    group.AddApplication(new ApplicationId((StickyApplicationId)sticky));
                                }
                                catch (Exception e)
                                {
                                    exceptions.AddException(new ApplicationException(string.Format("Failed to add the application with id {0} to the group with id {1} due to error: {2}", sticky, group.DELEntity.key_id, e.Message)));                                    
                                }
                            }
                        }
                    }                  
                    catch (Exception e)
                    {
                        // Also catches a group that fails to load; that group is recorded once and
                        // all of its guids are skipped.
                        exceptions.AddException(new ApplicationException(string.Format("Failed to add the applications to the group with id {0} due to error: {1}", application_group_id, e.Message)));                                    
                    }
                }
            }

            // All the exceptions are thrown after all the apps & assoicaitons are processed.
            if (exceptions.EncounteredExceptions.Count > 0)
            {
                throw exceptions;
            }
        }

        /// <summary>
        /// Creates a Queued prod_task under the caller's login and hands it to a
        /// ProcessingTaskProcessor that runs _add_applications_to_multiple_groups. It returns the
        /// task id so the caller can follow progress.
        /// </summary>
        static public int AddApplicationsToMultipleGroupsEx(Transaction tran, string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            // Find a user
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(tran);

            // Launch a task processor - process the list of files
            ProcessingTaskProcessor p = new ProcessingTaskProcessor(_add_applications_to_multiple_groups, tran, new object[] { application_group_id_list, guid_identifiers });

            // Create the task
            prod_task t = new prod_task();
            t.product_id = Configuration.ASM_PRODUCT_ID;
            t.task_status_id = prod_task_status.Queued(tran);
            t.detail = "Assign Application Groups";
            t.major_text = "Assign Application Groups";
            t.minor_text = "Assign Application Groups";
            t.name = "Assign application groups task";
            t.purpose = "Assigns applications to groups";
            t.result = "";
            t.end = null;
            t.login = user.DELEntity.login;
            // The task row is created first so that it has a key_id for Start and for the return
            // value.
            t.Create(tran);

            p.Start(t);

            return t.key_id;
        }

        /// <summary>
        /// Stores the request for later processing instead of starting it. The parameters go onto
        /// ProcessingQueue under the new task's key, and AddApplicationsToMultipleGroups_FromQueue
        /// reads them back. Returns the task id.
        /// </summary>
        static public int Queue_AddApplicationsToMultipleGroups(Transaction tran, string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            // Create the items data structure
            // 1. Find a user
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(tran);
 
            ApplicationGroupParams aGroupParams = new ApplicationGroupParams();
            aGroupParams.application_group_id_list = application_group_id_list;
            aGroupParams.guid_identifiers = guid_identifiers;
            // The token is stored with the parameters, but the queue consumer only passes on the
            // group ids and guids.
            aGroupParams.Token = token;

          
            // Create the task
            prod_task t = new prod_task();
            t.product_id = Configuration.ASM_PRODUCT_ID;
            t.task_status_id = prod_task_status.Queued(tran);
            t.detail = "Queued - Assign Application Groups";
            t.major_text = "Queued - Assign Application Groups";
            t.minor_text = "Queued - Assign Application Groups";
            t.name = "Queued - Assign application groups task";
            t.purpose = "Assigns applications to groups";
            t.result = "";
            t.end = null;
            t.login = user.DELEntity.login;
            t.Create(tran);
           
            // Add the item to the queue
            ProcessingQueue.AddQueueItem(tran, t.key_id, aGroupParams, ProcessingQueueItem.ProductOperation.AssignApplicationGroups);
            

            return t.key_id;
        }

        /// <summary>
        /// Fetches the queue item, finds its task and starts the same processor as the Ex variant
        /// using the stored parameters. It returns the task id on start and 0 otherwise. A missing
        /// TaskID or missing data marks the item Failed. A missing task row returns 0 without
        /// changing the item's status.
        /// </summary>
        static public int AddApplicationsToMultipleGroups_FromQueue(Transaction tran, string token, int queue_item_id)
        {
            // 1. Get the item out of the queue
            var item = ProcessingQueue.GetSingleQueueItem(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);

            if (item.TaskID != null)
            {
                // Find the task
                prod_task[] ts = null;
                var lookup = new prod_task()
                {
                    task_id = (int)item.TaskID
                };

                ts = lookup.Lookup(tran);

                if (ts.Length == 0)
                {
                    return 0;
                }

                prod_task task = ts[0];

                // 2. Decide what to do -
                ApplicationGroupParams aGroupParams = new ApplicationGroupParams();
                // Null data means nothing can be processed, so the item is marked Failed below.
                var data = ProcessingQueue.GetQueueItemData(tran, queue_item_id);
                if (data != null)
                {
                    // Deserialises the ApplicationGroupParams that
                    // Queue_AddApplicationsToMultipleGroups stored.
                    aGroupParams = ProcessingQueueData.ByteArrayToObject<ApplicationGroupParams>(data);
                    // Launch a task processor - process the list of files
                    ProcessingTaskProcessor p = new ProcessingTaskProcessor(_add_applications_to_multiple_groups, tran, new object[] { aGroupParams.application_group_id_list, aGroupParams.guid_identifiers });
                    
                    // Record that the thing is going
                    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Completed);

                    // Start
                    p.Start(task);
                    return task.task_id;
                }
                else
                {
                    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                    return 0;
                }  
            }
            else
            {
                ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
                return 0;
            }
        }

        /// <summary>
        /// Runs the batch in its own long transaction opened from the caller's token. It reloads
        /// the task, records progress, runs AddApplicationsToMultipleGroups, then marks the task
        /// Completed or Failed with a UTC end time. Exceptions are caught before the commit, so the
        /// commit runs either way and applications added before a failure stay committed alongside
        /// the Failed status.
        /// </summary>
        static private void _add_applications_to_multiple_groups(Int32 task_id, Transaction tr, object[] state)
        {
            // Get the state
            List<int> application_group_id_list = (List<int>)state[0];
            List<string> guid_identifiers = (List<string>)state[1];


            // Spawn a processing transaction
            string token = tr.Token;
            using (var helper = new ServiceHelper(
                Singleton<TokenConfigurations>.Instance.GetTokenDBConfiguration(token), 
                token))
            {
                // A separate transaction is needed because the task updates and group changes must
                // be committed here.
                helper.Transaction.BeginTran( Transaction.TransactionLengthEnum.Long);

                // Reaquire the task
                ProcessingTask task = new ProcessingTask(helper.Transaction, task_id);
                task.UpdateProgress("Assigning Applications to specific application groups", "");

                Exception taskException = null;

                try
                {
                    AddApplicationsToMultipleGroups(helper.Transaction, token, application_group_id_list, guid_identifiers);
                }
                catch (Exception e)
                {
                    taskException = e;
                }

                // Finish the task
                if (taskException == null)
                {
                    // All was completed successfully.
                    task.DELEntity.task_status_id = prod_task_status.Completed(helper.Transaction);
                    task.DELEntity.major_text = "Finished assigning groups";
                    task.DELEntity.minor_text = "";
                    task.DELEntity.result = "Completed assigning groups";
                    task.DELEntity.end = DateTime.Now.ToUniversalTime();
                    task.UpdateProgress();

                   
                }
                else
                {
                    task.DELEntity.task_status_id = prod_task_status.Failed(helper.Transaction);
                    task.DELEntity.major_text = "Group assignment failed";
                    task.DELEntity.minor_text = "One or more assignments failed.";
                    // For a batch failure this is the BatchExceptions message; the individual
                    // errors are not copied into the task.
                    task.DELEntity.result = taskException.Message;
                    task.DELEntity.end = DateTime.Now.ToUniversalTime();
                    task.UpdateProgress();
                }

                // Close Tx         
                helper.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Requires EditList on the group. Adding an application that is already a member changes
        /// nothing. On any failure, it checks whether the sticky application exists: if not, it
        /// throws EntityNotFound; if so, it rethrows the original exception.
        /// </summary>
        public void AddApplication(ApplicationId app_id)
        {
            if (base.DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call AddApplication on an uninitialised ApplicationGroup object");
            }

            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            // Check permissions
            if ((user.GetApplicationGroupAccess(this) & User.AccessPermissionsEnum.EditList) == 0)
            {
                throw new AccessDenied(String.Format("Failed to add an application to the ApplicationGroup {0} ({1}) because the user does not have permission", base.DELEntity.name, base.DELEntity.key_id));
            }

            try
            {
                /*
                 * If the application already exists in the group we're done
                 * Otherwise, Create will insert a duplicate row, which we don't want
                 */
                var lookup = new asm_application_group_application() { application_group_id = base.DELEntity.key_id, sticky_application_id = (int)app_id.GetSticky() } .Lookup(base.Transaction);
                // Insert only when no matching row exists, which keeps the call idempotent.
                if (lookup.Length == 0)
                {
                    new asm_application_group_application() { application_group_id = base.DELEntity.key_id, sticky_application_id = (int)app_id.GetSticky() }.Create(base.Transaction);
                }
            }
            catch (Exception)
            {
                asm_sticky_application check = new asm_sticky_application();
                check.key_id = (int)app_id.GetSticky();
                // Check to see if the application ID exists
                if (check.Lookup(this.Transaction).Length == 0)
                {
                    throw new EntityNotFound(String.Format("Failed to associate an Application with an ApplicationGroup because no Application with id {0} could be found", (int)app_id.GetSticky()));
                }
                else
                {
                    // A bare throw keeps the original exception and stack trace.
                    throw;
                }
            }
        }
        /// <summary>
        /// Collection is the type that the Create and Update error messages call an Application
        /// Family, so Collection and Suite both count here.
        /// </summary>
        public static bool isGroupASuiteOrFamily(ApplicationGroupObject group)
        {
            return group.GroupType == ApplicationGroupType.Collection || group.GroupType == ApplicationGroupType.Suite;
        }
        /// <summary>
        /// Checks EditList once and then delegates. RemoveApplications shares the same removal
        /// logic but checks permission only once for a whole batch.
        /// </summary>
        public void RemoveApplication(ApplicationId app_id)
        {
            if (base.DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call RemoveApplication on an uninitialised ApplicationGroup object");
            }

            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            // Check permissions
            if ((user.GetApplicationGroupAccess(this) & User.AccessPermissionsEnum.EditList) == 0)
            {
                throw new AccessDenied(String.Format("Failed to remove an application from the ApplicationGroup {0} ({1}) because the user does not have permission", base.DELEntity.name, base.DELEntity.key_id));
            }

            // Permissions check done here

            this.RemoveApplicationInsecure(app_id);
        }

        /// <summary>
        /// Deletes every membership row for the application, duplicates included. It refuses to
        /// remove the primary application of a Collection group. For other group types the primary
        /// application may be removed, and primary_application_id is left as it is.
        /// </summary>
        private void RemoveApplicationInsecure(ApplicationId app_id)
        {
            if (base.DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call RemoveApplication on an uninitialised ApplicationGroup object");
            }

            if (DELEntity.primary_application_id != null)
            {
                // The stored primary id is compared with the sticky id of the application being
                // removed.
                if (DELEntity.primary_application_id == (int)app_id.GetSticky(Transaction) &&
                   DELEntity.application_group_type_id == asm_application_group_type.GetConstants(Transaction).Collection
               )
                {
                    throw new ASMException("You must first change the primary application of the Application Family before removing the the primary application from the Family");
                }
            }

            // Get rid of the row
            var agent = new asm_application_group_application();
            agent.application_group_id = base.DELEntity.key_id;
            agent.sticky_application_id = (int)app_id.GetSticky();
            var asm_application_group_applications = agent.Lookup(this.Transaction);

            foreach (asm_application_group_application t in asm_application_group_applications)
            {
                t.Delete(this.Transaction);
            }
        }

        /// <summary>
        /// Requires EditList on this group and, once there are matching rows, on the target group
        /// too. Each membership row is repointed to new_group_id by updating it under its existing
        /// primary key, unless the target already holds the application. The result reflects only
        /// the last row. With two duplicate rows, the first is moved (true), then the target
        /// already holds the application, so the result becomes false. With no rows it is also
        /// false.
        /// </summary>
        public bool MoveToGroup(ApplicationId application_id, int new_group_id)
        {
            if (base.DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call UpdateApplicationGroup on an uninitialised ApplicationGroup object");
            }

            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            // Check permission on the old group
            if ((user.GetApplicationGroupAccess(this) & User.AccessPermissionsEnum.EditList) == 0)
            {
                throw new AccessDenied(String.Format("Failed to move an application from the ApplicationGroup {0} ({1}) because the user does not have permission", base.DELEntity.name, base.DELEntity.key_id));
            }

            // Cannot test "existence by lookup" because there might be more than one duplicate.

            asm_application_group_application agent = new asm_application_group_application();
            asm_application_group_application new_agent = new asm_application_group_application();

            // Build a query to select all identical rows except for the application group id
            agent.application_group_id = base.DELEntity.key_id;
            agent.sticky_application_id = (int)application_id.GetSticky();
            // A lookup that returns nothing leaves the loop unrun, so the target group is never
            // loaded or permission-checked.
            var lookup = agent.Lookup(this.Transaction);

            bool operation_success = false;

            // Perhaps there are duplicates
            foreach (asm_application_group_application agent_out in lookup)
            {
                // Also a permission check on the group to be moved to.
                ApplicationGroup new_g = new ApplicationGroup(Transaction, new_group_id);
                if ((user.GetApplicationGroupAccess(new_g) & User.AccessPermissionsEnum.EditList) == 0)
                {
                    throw new AccessDenied(String.Format("Failed to move an application to the ApplicationGroup {0} ({1}) because the user does not have permission", new_g.DELEntity.name, new_g.DELEntity.key_id));
                }

                // See if this "exact" row already exists (bit silly)
                // - This is because we don't want to create duplicate rows, even best effort, since the operation
                // doesn't move the "group_application_id" around. This means that if we perform best-effort on
                // a row if there's an existing row it will fail because of a key violation. Testing this is the 
                // only way I know to check for a duplicate row in an inherently multi-row-returning unique lookup.
                if (new asm_application_group_application()
                {
                    application_group_id = new_group_id,
                    sticky_application_id = (int)application_id.GetSticky()
                }.Lookup(this.Transaction).Length == 0)
                {
                    // Do the UPDATE

                    // Get the one we're updating from the other non-key fields
                    new_agent.application_group_application_id = agent_out.application_group_application_id; // <--- PK
                    new_agent.application_group_id = new_group_id;                                             // <--- FK
                    new_agent.sticky_application_id = (int)application_id.GetSticky();                         // <--- FK

                    // We violate 'exact-ness' a bit here because we don't update the PK, we preserve it
                    new_agent.Update(this.Transaction);

                    // Set that we actually performed at least one operation
                    operation_success = true;
                }
                else
                {
                    // BESteffort assumes optimistic concurrency, so updating an existing row is OK, though PK will not be preserved (there will only be one exact-copy instance of the row)
                    operation_success = false;
                }
            }

            // Is false both when nothing matched and when the last row was already present in the
            // target.
            return operation_success;
        }

        /// <summary>
        /// Rejects making the group its own parent and requires EditList on the old parent and the
        /// new parent where present. It then walks up from the new parent through parent_id to the
        /// root and rejects the move if this group appears, which prevents cycles. The checks use
        /// this group's key while the write targets group_id; Update passes the same id for both.
        /// </summary>
        public void UpdateGroupParent(int group_id, int? new_parent_id)
        {
            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            if (new_parent_id != null)
            {
                if (new_parent_id == base.DELEntity.key_id)
                {
                    throw new ASMException("Cannot set a group to be its own parent");
                }
            }

            // Try to get the existing parent group
            if (base.DELEntity.parent_id != null)
            {
                var oldparent = new ApplicationGroup(this.Transaction, (int)(base.DELEntity.parent_id));

                // Check permission on old parent
                if ((user.GetApplicationGroupAccess(oldparent) & User.AccessPermissionsEnum.EditList) == 0)
                {
                    throw new AccessDenied(String.Format("Failed to update the parent of the ApplicationGroup {0} ({1}) because the user does not have permission to the old parent", base.DELEntity.name, base.DELEntity.key_id));
                }
            }

            // Ensure we're not trying to make one of the current group's children the parent
            if (new_parent_id != null)
            {
                var newparent = new ApplicationGroup(this.Transaction, (int)(new_parent_id));

                // Check user permission on new parent
                if ((user.GetApplicationGroupAccess(newparent) & User.AccessPermissionsEnum.EditList) == 0)
                {
                    throw new AccessDenied(String.Format("Failed to update the parent of the ApplicationGroup {0} ({1}) because the user does not have permission to the new parent", base.DELEntity.name, base.DELEntity.key_id));
                }

                // Check first time parent
                if (newparent.DELEntity.parent_id == ((int)base.DELEntity.key_id))
                {
                    throw new ASMException("Cannot set a group to be a child of one of its children.");
                }

                // Check deeper parents
                while (newparent.DELEntity.parent_id != null)
                {
                    if (newparent.DELEntity.parent_id == ((int)base.DELEntity.key_id))
                    {
                        throw new ASMException("Cannot set a group to be a child of one of its children.");
                    }

                    newparent = new ApplicationGroup(this.Transaction, (int)(newparent.DELEntity.parent_id));
                }
            }


            // Writes through a fresh entity instead of DELEntity, so the database row changes
            // while the cached DELEntity.parent_id stays stale. That is why Update assigns it
            // afterwards.
            asm_application_group del_group_update = new asm_application_group();
            asm_application_group del_group_find = new asm_application_group();

            del_group_find.application_group_id = group_id;

            var lookup = del_group_find.Lookup(this.Transaction);

            // Every entity is unique by key, so we either fail to lookup entities or one
            // group entity is returned
            foreach (asm_application_group agent in lookup)
            {
                del_group_update.application_group_id = group_id;
                del_group_update.parent_id = new_parent_id;
                // Name, description and type are copied from the stored row, so they are written
                // back unchanged alongside the new parent.
                del_group_update.name = agent.name;
                del_group_update.description = agent.description;
                del_group_update.application_group_type_id = agent.application_group_type_id;

                del_group_update.Update(this.Transaction);
            }
        }

        /// <summary>
        /// Checks EditList once for the whole group and then removes each id without repeating the
        /// check. An ASMException for one id, such as removing the primary application of a
        /// Collection, is recorded and the loop continues. Other exceptions stop it.
        /// </summary>
        public void RemoveApplications(List<ApplicationId> ids)
        {
            // Who's asking?
            var authenticator = new AuthenticatedUser();
            User user = authenticator.GetUser(this.Transaction);

            // NOTE: Here we check permissions outside of the insecure function because we know it's OK
            // to test for "group" (atomic) level permission on the group, and we do to avoid an invocation
            // for every single application id (we call the apps derived from the IDs)
            // Check permissions
            if ((user.GetApplicationGroupAccess(this) & User.AccessPermissionsEnum.EditList) == 0)
            {
                throw new AccessDenied(String.Format("Failed to remove applicatiosn from ApplicationGroup {0} ({1}) because the user does not have permission", base.DELEntity.name, base.DELEntity.key_id));
            }

            // By definition we don't expose what we don't have permission for
            BatchExceptions exceptions = new BatchExceptions("Failed to remove some applications");
            foreach (ApplicationId id in ids)
            {
                try
                {
                    // "Insecure" here means "don't repeat permission checks" - they are covered above for the group
                    this.RemoveApplicationInsecure(id);
                }
                catch (ASMException e)
                {
                    exceptions.AddException(e);
                }
            }

            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Lists groups of the given type with no permission check. The only filters are an exact
        /// Name match through the entity lookup, or None. Ordering is by Type, Name or None and is
        /// done in memory after the lookup. Offset is applied before count, and a negative count
        /// means no limit. With 25 rows, offset 10 and count 10 give rows 11–20, while count -1
        /// gives rows 11–25.
        /// </summary>
        public static List<ApplicationGroupObject> Read(Transaction transaction, ApplicationGroupType type, ApplicationGroupFilterBy filterBy, object filter_value, ApplicationGroupFilterBy orderBy, int count, int offset)
        {
            var agent = new asm_application_group();

            var result = new List<asm_application_group>() as IEnumerable<asm_application_group>;
            switch (filterBy)
            {
                case ApplicationGroupFilterBy.Name:
                    agent.name = (string)filter_value;
                    break;
                case ApplicationGroupFilterBy.None:
                    break;
                default:
                    throw new Exception("Filtering by " + filterBy.ToString() + "is not supported");
            }

            // The type always filters the lookup, whatever filterBy is.
            agent.application_group_type_id = ApplicationGroup.Convert(transaction, type);

            result = agent.Lookup(transaction);

            switch (orderBy)
            {
                case ApplicationGroupFilterBy.Type:
                    result = result.OrderBy(app => app.application_group_type_id);
                    break;
                case ApplicationGroupFilterBy.Name:
                    result = result.OrderBy(app => app.name);
                    break;
                case ApplicationGroupFilterBy.None:
                    break;
                default:
                    throw new Exception("Ordering by " + orderBy.ToString() + "is not supported");
            }

            result = result.Skip(offset);
            if (count > -1)
            {
                result = result.Take(count);
            }
            // Each entity is wrapped without reloading, then converted through the implicit
            // operator, which reads its owner and type.
            return result.Select(del_app => (ApplicationGroupObject)new ApplicationGroup(transaction, del_app)).ToList();
        }

        /// <summary>
        /// Maps the enum to the id from the database constants. Family has no case and falls to
        /// ArgumentException along with any other unlisted value.
        /// </summary>
        private static int Convert(Transaction tr, ApplicationGroupType applicationGroupType)
        {
            switch (applicationGroupType)
            {
                case ApplicationGroupType.Collection:
                    return asm_application_group_type.GetConstants(tr).Collection;
                case ApplicationGroupType.Group:
                    return asm_application_group_type.GetConstants(tr).Group;
                case ApplicationGroupType.Middleware:
                    return asm_application_group_type.GetConstants(tr).Middleware;
                case ApplicationGroupType.Suite:
                    return asm_application_group_type.GetConstants(tr).Suite;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Maps one query row to the business object; every named column must be present in the
        /// row. Nullable columns are checked for DBNull. Name and Description go through ToString,
        /// so a DBNull becomes an empty string rather than null. numapps and numchildren have no
        /// DBNull check, so those columns must be non-null.
        /// </summary>
        private static ApplicationGroupObject GroupDataRowToApplicationGroup(Transaction tr, System.Data.DataRow row)
        {
            ApplicationGroupObject app = new ApplicationGroupObject();
            app.Id = System.Convert.ToInt32(row["application_group_id"]);
            app.Name = row["name"].ToString();
            // A Family or unknown type id in the row throws here, so one such row makes the whole
            // read fail.
            app.GroupType = ApplicationGroup.GroupTypeIdToEnum(tr, System.Convert.ToInt32(row["application_group_type_id"]));
            app.Description = row["description"].ToString();
            if (row["parent_id"].GetType() == typeof(System.DBNull))
            {
                app.ParentID = null;
            }
            else
            {
                app.ParentID = System.Convert.ToInt32(row["parent_id"]);
            }

            if (row["user_id"].GetType() == typeof(System.DBNull))
            {
                app.OwningUserId = null;
            }
            else
            {
                app.OwningUserId = System.Convert.ToInt32(row["user_id"]);
            }

            if (row["primary_application_id"].GetType() == typeof(System.DBNull))
            {
                app.PrimaryApplicationId = null;
            }
            else
            {
                app.PrimaryApplicationId = System.Convert.ToInt32(row["primary_application_id"]);
            }

            if (row["product_name"].GetType() == typeof(System.DBNull))
                app.ProductName = null;
            else
                app.ProductName = row["product_name"].ToString();

            if (row["manufacturer"].GetType() == typeof(System.DBNull))
                app.Manufacturer = null;
            else
                app.Manufacturer = row["manufacturer"].ToString();

            if (row["version"].GetType() == typeof(System.DBNull))
                app.Version = null;
            else
                app.Version = row["version"].ToString();

            app.NumApps = System.Convert.ToInt32(row["numapps"]);
            app.NumChildren = System.Convert.ToInt32(row["numchildren"]);

            return app;
        }

        /// <summary>
        /// Returns the groups of one type that contain the application, as seen by the current
        /// user. Only Collection, Group and Suite are accepted; Middleware and any other value
        /// reach the default case and throw. The application is passed to the query by sticky id,
        /// together with the caller's user id.
        /// </summary>
        public static List<ApplicationGroupObject> ReadApplicationGroups(Transaction tr, ApplicationId application_id, ApplicationGroupType filter)
        {
            int grouptype;

            switch (filter)
            {
                default:
                    throw new Exception("Unknown ApplicationGroupType value: " + filter.ToString());
                case ApplicationGroupType.Collection:
                case ApplicationGroupType.Group:
                case ApplicationGroupType.Suite:
                    grouptype = ApplicationGroup.Convert(tr, filter);

                    User user = (new AuthenticatedUser()).GetUser(tr);

                    // The query receives the transaction itself and the sticky id, and the rows
                    // are mapped with counts included, as in ReadChildGroups.
                    var groups = asm_application_group.ReadApplicationGroups(tr, grouptype, (int)application_id.GetSticky(tr), user.DELEntity.user_id);
                    List<ApplicationGroupObject> result = new List<ApplicationGroupObject>();

                    foreach (System.Data.DataRow g in groups.Rows)
                    {
                        ApplicationGroupObject app = ApplicationGroup.GroupDataRowToApplicationGroup(tr, g);
                        result.Add(app);
                    }

                    return result;
            }
        }
	}
}
