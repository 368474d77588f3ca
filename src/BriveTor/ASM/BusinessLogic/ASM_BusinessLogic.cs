using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Wraps one prod_user row; every constructor except the transaction-only one loads the user's
    /// single role for this product.
    /// </summary>
    public class User : Entity<prod_user>
    {
        /// <summary>
        /// Do NOT call this constructor
        /// </summary>
        /// <param name="transaction"></param>
        public User(Transaction transaction) : base(transaction) {}
        /// <summary>
        /// Do NOT call this constructor
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="id"></param>
        public User(Transaction transaction,int id) : base(transaction,id)
        {
            // Throws ASMException when the user has no role, or more than one, for this product.
            RetrieveRole();
        }

        /// <summary>
        /// Do NOT call this constructor
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="data"></param>
        public User(Transaction transaction,prod_user user) : base(transaction,user)
        {
            RetrieveRole();
        }

        /// <summary>
        /// The user's id (prod_user.user_id), as the reports take it.
        /// </summary>
        public int Id
        {
            get { return DELEntity.user_id; }
        }

        ///<summary>
        /// Returns true if the user is currently logged on to the ProcessingQueue via ODBC a web service or other mechanism
        /// (Independant of any tracked sessions, since sessions may be inactive)
        /// </summary>
        public bool LoggedOn
        {
            get
            {
                // Counts the open sessions (logoff_time null) of the user with this login; the
                // login goes in as a parameter.
                string command_text = @"select count(1) from [dbo].[prod_session] WHERE [user_id] = (select [user_id] from [dbo].[prod_user] where [login] = @login) and logoff_time is null";

                DbCommand c = Transaction.DBL_Transaction.CreateCommand();
                c.CommandText = command_text;
                DbParameter login_param = c.CreateParameter();
                login_param.ParameterName = "@login";
                // A null login is sent as an empty string so the parameter always carries a value.
                login_param.Value = DELEntity.login ?? string.Empty;
                c.Parameters.Add(login_param);
                // COUNT gives an int, so the cast of the scalar result holds.
                int user_count = (int)c.ExecuteScalar();

                if (user_count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Logs off all sessions from DB if no session related tables (such as prod_session is a session work)
        /// </summary>
        /// <returns>True on success</returns>
        public bool LogOff()
        {
            var culture = new CultureInfo("en-GB", true);
            // Closes every open session of the user with the current UTC time written as
            // yyyy-MM-ddTHH:mm:ssZ.
            string command_text = @"UPDATE [dbo].[prod_session] SET [logoff_time] = '" + (DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")) + @"' WHERE [user_id] = (select [user_id] from [dbo].[prod_user] where [login] = @login) and logoff_time is null";
            DbCommand c = Transaction.DBL_Transaction.CreateCommand();
            c.CommandText = command_text;
            DbParameter login_param = c.CreateParameter();
            login_param.ParameterName = "@login";
            login_param.Value = DELEntity.login ?? string.Empty;
            c.Parameters.Add(login_param);
            c.ExecuteNonQuery();

            // Returns true whenever the update ran, even when no session was open; a failing
            // command throws instead.
            return true;
        }
        /// <summary>
        /// Returns a User object for an existing user
        /// </summary>
        /// <param name="transaction">The Transaction object to use for the database connection</param>
        /// <param name="login">The login name of the user to fetch</param>
        /// <returns></returns>
        public static User GetUser(Transaction transaction, string login)
        {
            // The login is trimmed before the lookup, so surrounding spaces are ignored; a null
            // login throws NullReferenceException.
            prod_user[] entities = new prod_user
            {
                login = login.Trim()
            }.Lookup(transaction);
            if (entities.Length == 0)
            {
                return null;
            }
            // Reloads the first match by id, which also loads its role.
            return new User(transaction, entities[0].user_id);
        }
        /// <summary>
        /// Fetches the database and assigns the correct Role object to the GetRole() method
        /// </summary>
        private void RetrieveRole()
        {
            if (DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to retrieve a role from an unintialised user object");
            }
            prod_product_role_user[] role_users = new prod_product_role_user()
            {
                product_id = Configuration.ASM_PRODUCT_ID,
                user_id = DELEntity.user_id
            }.Lookup(Transaction);
            // Exactly one role link per user and product is required.
            if (role_users.Length > 1)
            {
                throw new ASMException("ASSERT: More than one role has been assigned to a user");
            }
            else if (role_users.Length == 0)
            {
                throw new ASMException("ASSERT: A user was found that had not been assigned a role");
            }
            else if (role_users.Length > 0)
            {
                _role = new Role(Transaction, role_users[0].role_id);
            }

        }
        internal static BriveTor.ASM.BusinessLogic.Objects.User Convert(Transaction transaction, prod_product_role_user role_user_link)
        {
            User u = new User(transaction, role_user_link.user_id);
            // Goes through the implicit conversion below.
            return (BriveTor.ASM.BusinessLogic.Objects.User)u;
        }
        private Role _role;
        ///<summary>
        /// Returns the role associated with this user
        ///</summary>
        public Role AssignedRole
        {
            get
            {
                return _role;
            }
        }
        /// <summary>
        /// Assigns a Role to a User
        /// </summary>
        /// <param name="new_role">The new role</param>
        /// <returns>The old role</returns>
        public Role AssignRole(Role new_role)
        {
            if (DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to assign a role to an unintialised user");
            }

            // The current role's link is found and removed before the new one is created. A null
            // new_role removes the link without creating another, and _role is then left as it
            // was.
            Role old_role = AssignedRole;
            prod_product_role_user link = new prod_product_role_user();
            link.product_id = Configuration.ASM_PRODUCT_ID;
            link.role_id = old_role.DELEntity.key_id;
            link.user_id = DELEntity.user_id;

            var links = link.Lookup(Transaction);
            if(links.Length > 1)
                throw new ASMException("ASSERT - More than one identical product_role_user link found");
            else
            {
                foreach(prod_product_role_user local_link in links)
                {
                    // A system-assigned link stops the change with AccessDenied before that link
                    // is deleted.
                    if (local_link.system == true)
                    {
                        throw new AccessDenied(string.Format("Failed to assign a new role to the user {0} ({1}) because the user has a system assigned role", DELEntity.login, DELEntity.user_id));
                    };
                    local_link.Delete(Transaction);
                }
            }

            prod_product_role_user new_link;
            if (new_role != null)
            {
                new_link = new prod_product_role_user();
                new_link.product_id = Configuration.ASM_PRODUCT_ID;
                new_link.user_id = DELEntity.user_id;
                new_link.role_id = new_role.DELEntity.key_id;
                new_link.Create(Transaction);
                _role = new Role(Transaction, new_link.role_id);
            }
            // Returns the role held before the call.
            return old_role;
        }
        /// <summary>
        /// Returns the hash value of the given tran
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public static string Hash(Transaction tran)
        {
            string hash = prod_user.Hash(tran);
            return hash;
        }
        /// <summary>
        /// Reads a collection of Users from the ProcessingQueue account
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public List<BriveTor.ASM.BusinessLogic.Objects.User> Read(List<int> ids)
        {
            List<BriveTor.ASM.BusinessLogic.Objects.User> users = new List<Objects.User>();
            
            // An empty id list reads every user that has a role link for this product.
            if (ids.Count == 0)
            {
                prod_product_role_user role_user = new prod_product_role_user();
                role_user.product_id = Configuration.ASM_PRODUCT_ID;
                foreach(prod_product_role_user data in role_user.Lookup(Transaction))
                {
                    users.Add(Convert(Transaction,data));
                }
            }
            else
            {
                foreach(int id in ids)
                {
                    User u = null;
                    try
                    {
                        // An id that fails to load adds null in its place, so the result keeps the
                        // count and order of ids: ids 3 and 9 with 9 failing give user 3, then
                        // null.
                        u = new User(Transaction, id);
                    }catch(Exception) {
                        //The access facility will catch the problem
                        u = null;
                    }
                    users.Add(u);
                }
            }
            return users;
        }

        public static implicit operator BriveTor.ASM.BusinessLogic.Objects.User(User src)
        {
            // A null wrapper, or one without a row, converts to null. The password is not copied.
            if (src == null || src.DELEntity == null)
                return null;

            return new Objects.User
            {
                Surname = src.DELEntity.surname,
                LoginName = src.DELEntity.login,
                FirstName = src.DELEntity.forename,
                Email = src.DELEntity.email,
                Id = src.DELEntity.user_id,
                AssignedRole = src.AssignedRole,
                ActiveDirectoryDomain = src.DELEntity.active_directory_domain,
                ActiveDirectorySynchronised = src.DELEntity.active_directory_synchronised,
                City = src.DELEntity.city,
                Company = src.DELEntity.company,
                CountryId = src.DELEntity.country_id,
                Department = src.DELEntity.department,
                HomePhone = src.DELEntity.home_phone,
                MobileNumber = src.DELEntity.mobile_phone,
                PagerNumber = src.DELEntity.pager_number,
                POBox = src.DELEntity.po_box,
                State = src.DELEntity.state,
                Street = src.DELEntity.street,
                System = src.DELEntity.system,
                Title = src.DELEntity.title,
                Zip = src.DELEntity.zip,
                Office = src.DELEntity.office,
                IPPhone = src.DELEntity.ip_phone,
                Initials = src.DELEntity.initials,
                DisplayName = src.DELEntity.display_name,
                Description = src.DELEntity.description,
                WorkPhone = src.DELEntity.work_phone,
                FaxNumber = src.DELEntity.fax_number,
                Manager = src.DELEntity.manager_email
        };
        }
        /// <summary>
        /// Deletes all users with the given ids
        /// NOTE: This method uses a Batch model.  Only exceptions which are not ProcessingQueue errors are allowed to propogate.
        /// All other exceptions indicating a data integrity or security violation will be thrown together in an BatchException - 
        /// which when thrown will make no changes to the database up until this method was called.
        /// </summary>
        /// <param name="transaction">The Transaction object on which to execute this method</param>
        /// <param name="ids">A list of user ids</param>
        /// <exception cref="BatchException">
        /// Will be thrown if the user does not have permisions to delete one of the users
        /// </exception>
        /// <exception cref="AccessDenied">
        /// Will be thrown if the user does not have permission to use this method
        /// </exception>
        public void Delete(List<int> ids, int? selectionId = null)
        {
            //1 - Make sure they can all be deleted
            BatchExceptions be = new BatchExceptions("Failed to delete some users");
            // First pass over all ids: access is checked and role and selection links are removed,
            // with each ASMException collected; any collected failure throws before a user row is
            // touched.
            foreach (int userid in ids)
            {
                try
                {
                    //1 - Make sure we own the user and if we do delete it
                    User user = new User(Transaction, userid);
                    // Only Full access, which comes from the user administration facility, passes;
                    // a user's own Read access does not.
                    if (GetUserAccess(user) != AccessPermissionsEnum.Full)
                    {
                        throw new AccessDenied(string.Format("Failed to delete the user {0}: Access denied", userid));
                    }

                    //2 - Delete all roles associated with the user
                    prod_product_role_user role_user = new prod_product_role_user();
                    role_user.user_id = userid;
                    role_user.product_id = Configuration.ASM_PRODUCT_ID;
                    foreach (prod_product_role_user link in role_user.Lookup(Transaction))
                    {
                        // A system-assigned role link stops the deletion of that user.
                        if (link.system)
                        {
                            throw new AccessDenied("Failed to delete the user(s) with system assigned roles");
                        }
                        link.Delete(Transaction);
                    }

                    //3 - Delete all the prod_product_user_selected_application links for this user
                    prod_product_user_selected_application selectedapp = new prod_product_user_selected_application();
                    selectedapp.user_id = userid;
                    // Without a selection id the "Default" selection is used.
                    selectedapp.selection_id = selectionId.HasValue ? selectionId.Value : GetDefaultSelection();
                    prod_product_user_selected_application[] selectedapps = selectedapp.Lookup(Transaction);

                    Array.ForEach(selectedapps, a => a.Delete(Transaction));
                }
                catch (ASMException e)
                {
                    be.AddException(e);
                }
            }
            //Throw batch exceptions created when the user was made
            be.ThrowOnExceptions();

            // Second pass: the user row is removed only when the user has no role link left.
            foreach (int userid in ids)
            {
                try
                {
                    //4 - Delete the user;
                    //5 - Check we aren't deleting the last user
                    prod_product_role_user[] users = new prod_product_role_user() { user_id = userid }.Lookup(Transaction);
                    if (users.Length == 0) // Make sure user is not assinged a role
                    {
                        prod_user u = new prod_user();
                        u.user_id = userid;
                        u.Retrieve(Transaction);
                        // System-created users are never removed.
                        if (u.system)
                        {
                            throw new AccessDenied(string.Format("Failed to delete the user {0} ({1}) because the user is a system created user.", u.login, u.user_id));
                        }

                        u.Delete(Transaction);
                    }
                }
                catch (ASMException e)
                {
                    be.AddException(e);
                }
            }
            be.ThrowOnExceptions();
        }

        /// <summary>
        /// Creates Users in the ProcessingQueue account and returns the resultant users
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public BriveTor.ASM.BusinessLogic.Objects.User Create(BriveTor.ASM.BusinessLogic.Objects.User user)
        {
            //1 - Is it a system one created by us?
            if (user.System)
            {
                // Users flagged as system cannot be created through this method.
                throw new AccessDenied(string.Format("Could not create user {0} because system users cannot be created", user.LoginName));
            }
            //2 - Make sure they all exist already
            prod_user existence_checker = new prod_user();
            existence_checker.login = user.LoginName;
            // Logins must be unique; one existing match throws EntityExists.
            prod_user[] users = existence_checker.Lookup(Transaction);

            if (users.Length > 1)
            {
                throw new ASMException("ASSERT - more than one user with the same login");
            }
            else if (users.Length == 1)
            {
                throw new EntityExists("A user with the login " + user.LoginName + " already exists");
            }
            //2 - Make sure there is a role to assign
            if (user.AssignedRole == null)
            {
                throw new ASMException("The user must have a role before it can be created");
            }
            if(string.IsNullOrEmpty(user.LoginName))
            {
                throw new ASMException("The user must have a non-empty login name");
            }
            if (string.IsNullOrEmpty(user.Password))
            {
                throw new ASMException("The user must have a non-empty password");
            }

            // The stored password is the Base64 of the SHA-1 of the password's UTF-16
            // little-endian bytes: 20 hash bytes become 28 characters. ValidatePassword compares
            // against the same form.
            existence_checker.password = System.Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.Unicode.GetBytes(user.Password)));
            // The role is read again by id, so a role that does not exist fails before any row is
            // written.
            Role role = new Role(Transaction, user.AssignedRole.Id);
            existence_checker.surname = user.Surname;
            existence_checker.forename = user.FirstName;
            existence_checker.login = user.LoginName;
            existence_checker.active_directory_domain = user.ActiveDirectoryDomain;
            existence_checker.active_directory_synchronised = user.ActiveDirectorySynchronised;
            existence_checker.city = user.City;
            existence_checker.company = user.Company;
            existence_checker.country_id = user.CountryId;
            // A missing locale is stored as 0.
            existence_checker.locale_id = user.LocaleId ?? 0;
            existence_checker.department = user.Department;
            existence_checker.email = user.Email;
            existence_checker.home_phone = user.HomePhone;
            existence_checker.mobile_phone = user.MobileNumber;
            existence_checker.pager_number = user.PagerNumber;
            existence_checker.po_box = user.POBox;
            existence_checker.state = user.State;
            existence_checker.street = user.Street;
            existence_checker.system = false;//Do not allow to set as true
            existence_checker.title = user.Title;
            existence_checker.zip = user.Zip;
            existence_checker.office = user.Office;
            existence_checker.ip_phone = user.IPPhone;
            existence_checker.initials = user.Initials;
            existence_checker.display_name = user.DisplayName;
            existence_checker.description = user.Description;
            existence_checker.work_phone = user.WorkPhone;
            existence_checker.fax_number = user.FaxNumber;
            existence_checker.manager_email = user.Manager;
            
            // The role link below reads user_id from this row after Create.
            existence_checker.Create(Transaction);
            //Create details in prod_product_role_user
            prod_product_role_user role_user = new prod_product_role_user();
            role_user.role_id = role.DELEntity.role_id;
            role_user.user_id = existence_checker.user_id;
            role_user.product_id = Configuration.ASM_PRODUCT_ID;
            role_user.Create(Transaction);
            // Returns a fresh read of the stored user, so the result holds database values and no
            // password.
            return (BriveTor.ASM.BusinessLogic.Objects.User)new User(Transaction, existence_checker.user_id);
        }
        /// <summary>
        /// Updates the given users (passwords must be non-blank or else they are not changed)
        /// NOTE: This method uses a Batch model.  Only exceptions which are not ProcessingQueue errors are allowed to propogate.
        /// All other exceptions indicating a data integrity or security violation will be thrown together in an BatchException - 
        /// which when thrown will make no changes to the database up until this method was called.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="users"></param>
        public void Update(List<BriveTor.ASM.BusinessLogic.Objects.User> users)
        {
            // Each user's ASMException is collected, and all of them are thrown together after the
            // loop.
            BatchExceptions be = new BatchExceptions("Some errors occurred while creating users");
            foreach (BriveTor.ASM.BusinessLogic.Objects.User new_user in users)
            {
                try
                {
                    User user = new User(Transaction, new_user.Id);
                    // Read access is enough to update one's own profile; anyone else's needs Full.
                    if ((GetUserAccess(user) & AccessPermissionsEnum.Read) == 0)
                    {
                        throw new AccessDenied(string.Format("Failed to update user {0} ({1}). Access is denied", user.DELEntity.login, user.DELEntity.user_id));
                    }
                    //-----Do general Userial update--------------------
                    if (new_user.System != user.DELEntity.system)
                    {
                        throw new ASMException("An attempt was made to update a users's system flag. This flag cannot be changed.");
                    }
                    if (new_user.LoginName != null && user.DELEntity.login != new_user.LoginName)
                    {
                        throw new ASMException("An attempt was made to Update a user's login name. The user must be deleted and created to perform this action.");
                    }
                    // A null surname or forename keeps the stored value, while the detail fields
                    // further down are always overwritten, so null there clears them.
                    if (new_user.Surname != null)
                        user.DELEntity.surname = new_user.Surname;
                    if (new_user.FirstName != null)
                        user.DELEntity.forename = new_user.FirstName;
                    // A null password leaves it unchanged; an empty one throws.
                    if (new_user.Password != null) //Can be empty but must be non-null to set
                    {
                        if (new_user.Password.Length == 0)
                            throw new ASMException("Cannot set an empty password");
                        user.DELEntity.password = System.Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.Unicode.GetBytes(new_user.Password)));
                        // The queue processor login gets the plain password within the same
                        // transaction.
                        ProcessingQueue.UpdateQueueProcessorLogin(user.DELEntity.login, new_user.Password, Transaction);
                    }
                    //-----Change Role if we have rights---------------------
                    if (new_user.AssignedRole != null && new_user.AssignedRole.Id != user.AssignedRole.DELEntity.key_id)
                    {
                        
                        // Changing the role needs Full access, even on one's own profile.
                        if (GetUserAccess(user) != AccessPermissionsEnum.Full)
                        {
                            throw new AccessDenied(string.Format("Failed to update user {0} ({1}).  You don't have privilege to change role!", user.DELEntity.login, user.DELEntity.user_id));
                        }
                        user.AssignRole(new Role(Transaction,new_user.AssignedRole.Id));
                    }
                    //---------Update detail records-------------------
                    user.DELEntity.active_directory_domain = new_user.ActiveDirectoryDomain;
                    user.DELEntity.active_directory_synchronised = new_user.ActiveDirectorySynchronised;
                    user.DELEntity.city = new_user.City;
                    user.DELEntity.company = new_user.Company;
                    user.DELEntity.country_id = new_user.CountryId;
                    user.DELEntity.department = new_user.Department;
                    user.DELEntity.email = new_user.Email;
                    user.DELEntity.home_phone = new_user.HomePhone;
                    user.DELEntity.mobile_phone = new_user.MobileNumber;
                    user.DELEntity.pager_number = new_user.PagerNumber;
                    user.DELEntity.po_box = new_user.POBox;
                    user.DELEntity.state = new_user.State;
                    user.DELEntity.street = new_user.Street;
                    // Writes false; the check above has already required new_user.System to equal
                    // the stored flag.
                    user.DELEntity.system = false;
                    user.DELEntity.title = new_user.Title;
                    user.DELEntity.zip = new_user.Zip;
                    user.DELEntity.office = new_user.Office;
                    user.DELEntity.ip_phone = new_user.IPPhone;
                    user.DELEntity.initials = new_user.Initials;
                    user.DELEntity.display_name = new_user.DisplayName;
                    user.DELEntity.description = new_user.Description;
                    user.DELEntity.work_phone = new_user.WorkPhone;
                    user.DELEntity.fax_number = new_user.FaxNumber;
                    user.DELEntity.manager_email = new_user.Manager;

                    user.DELEntity.Update(Transaction);
                }
                catch (ASMException e)
                {
                    be.AddException(e);
                }
            }
            be.ThrowOnExceptions();
        }

        /// <summary>
        /// Adds the user to an application group
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="app_group_id"></param>
        public void AddSelectedApplicationGroup(int app_group_id, int? selectionId = null)
        {
            // A null selection id means the "Default" selection.
            if (!selectionId.HasValue)
            {
                selectionId = GetDefaultSelection();
            }
            if (DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call AddSelectedApplicationGroup on an uninitialised ApplicationGroup object");
            }
            try
            {
                // A failing insert is examined afterwards. AccessDenied passes through unchanged;
                // an existing asm_application_group_user link makes the call return quietly; a
                // missing group gives EntityNotFound; anything else is rethrown.
                new prod_product_user_selected_application_group()
                    {
                user_id = DELEntity.user_id,
                application_group_id = app_group_id,
                        selection_id = selectionId.Value
                    }.Create(Transaction);
            }
            catch (AccessDenied)
            { throw; }
            catch (Exception)
            {
                asm_application_group_user link = new asm_application_group_user();
                link.application_group_id = app_group_id;
                link.user_id = DELEntity.user_id;
                asm_application_group_user[] links = link.Lookup(Transaction);
                if (links.Length == 1)
                {
                    //Link already exists
                    return;
                }

                asm_application_group group = new asm_application_group();
                group.key_id = app_group_id;
                if (group.Lookup(Transaction).Length == 0)
                {
                    throw new EntityNotFound(string.Format("Failed to associate an ApplicationGroup with a user because no ApplicationGroup with id {0} could be found", app_group_id));
                }
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }


        /// <summary>
        /// Gets the default selection of 
        /// </summary>
        /// <returns></returns>
        private int GetDefaultSelection()
        {
            // Looks up the selection named "Default". Single throws if several share that name;
            // int.MinValue is returned when none exists, and callers then use it as the selection
            // id.
            prod_product_user_selection puss = new prod_product_user_selection();

            var res = puss.LookupWhere(Transaction,
                new DataLayer.BaseLayer.ClauseBuilder(puss).MakeClause("name", "=", "Default"));

            if (res.Any())
            {
                return res.Single().prod_product_user_selection_id;
            }
            else
            {
                return int.MinValue;
            }
        }

        /// <summary>
        /// Gets the application groups this user is linked to
        /// </summary>
        public List<ApplicationGroup> GetSelectedApplicationGroups(int? selectionId = null)
        {
            if (!selectionId.HasValue)
            {
                selectionId = GetDefaultSelection();
            }
            prod_product_user_selected_application_group link = new prod_product_user_selected_application_group();
            link.user_id = DELEntity.user_id;
            link.selection_id = selectionId.Value;
            List<ApplicationGroup> groups = new List<ApplicationGroup>();
            foreach (prod_product_user_selected_application_group local_link in link.Lookup(Transaction))
            {
                // Links whose group no longer exists are skipped.
                asm_application_group[] found_groups = new asm_application_group() { application_group_id = local_link.application_group_id }.Lookup(Transaction);
                if (found_groups.Length > 0)
                {
                    groups.Add(new ApplicationGroup(Transaction, found_groups[0]));
                }
            }
            return groups;
        }
        /// <summary>
        /// Deletes all group links
        /// </summary>
        public void DeleteSelectedApplicationGroup(int? selectionId = null)
        {
            if (!selectionId.HasValue)
            {
                selectionId = GetDefaultSelection();
            }
            if (DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call AddSelectedApplicationGroup on an uninitialised ApplicationGroup object");
            }
            try
            {
                prod_product_user_selected_application_group groups = new prod_product_user_selected_application_group();
                // Removes every group link of the user in the selection; NoRowsAffected, meaning
                // there was none, is ignored.
                groups.DeleteByUserID(Transaction, DELEntity.user_id, selectionId.Value);
            }
            catch (AccessDenied)
            { throw; }
            catch (BriveTor.ASM.DataLayer.BaseLayer.NoRowsAffected) { }
            catch (Exception)
            {
                // Other failures return quietly when the user has exactly one
                // asm_application_group_user link, and are rethrown otherwise.
                asm_application_group_user link = new asm_application_group_user();
                link.user_id = DELEntity.user_id;
                asm_application_group_user[] links = link.Lookup(Transaction);
                if (links.Length == 1)
                {
                    //Link already exists
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// Associates the user with an application group
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="app_group_id"></param>
        public void AssociateApplicationGroup(int app_group_id)
        {
            if (DELEntity == null)
            {
                throw new ASMException("ASSERT - Tried to call AssociateApplicationGroup on an uninitialised ApplicationGroup object");
            }
            try
            {
                ApplicationGroup group = new ApplicationGroup(Transaction, app_group_id);
                // Read access to the group is required; the AccessDenied thrown here passes
                // through the catch below unchanged.
                if ((GetApplicationGroupAccess(group) & AccessPermissionsEnum.Read) == 0)
                {
                    throw new AccessDenied(string.Format("Access to the group {0} ({1}) is denied", 
                        group.DELEntity.name,group.DELEntity.key_id));
                }
                    
                new asm_application_group_user() { 
                        user_id = DELEntity.user_id,
                        application_group_id = app_group_id
                    }.Create(Transaction);
            }
            catch (AccessDenied)
            { throw; }
            catch (Exception)
            {
                // Same recovery as in AddSelectedApplicationGroup: an existing link returns
                // quietly and a missing group gives EntityNotFound.
                asm_application_group_user link = new asm_application_group_user();
                link.application_group_id = app_group_id;
                link.user_id = DELEntity.user_id;
                asm_application_group_user[] links = link.Lookup(Transaction);
                if (links.Length == 1)
                {
                    //Link already exists
                    return;
                }

                asm_application_group group = new asm_application_group();
                group.key_id = app_group_id;
                if (group.Lookup(Transaction).Length == 0)
                {
                    throw new EntityNotFound(string.Format("Failed to associate an ApplicationGroup with a user because no ApplicationGroup with id {0} could be found", app_group_id));
                }
                throw;
            }
        }
        
        /// <summary>
        /// Disassociates the user from an application Group
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="app_group_id"></param>
        public void DisassociateApplicationGroup(int app_group_id)
        {
            asm_application_group_user link = new asm_application_group_user();
            link.application_group_id = app_group_id;
            link.user_id = DELEntity.user_id;
            var links = link.Lookup(Transaction);
            // Removes every link matching this user and group.
            BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_group_user>.Delete(Transaction, links);
        }

        /// <summary>
        /// Gets whether the user can administer users
        /// </summary>
        /// <returns></returns>
        public bool CanAdministerUsers()
        {
            // Facility names are compared exactly, including case.
            foreach (Facility f in AssignedRole.GetFacilities())
            {
                if (f.DELEntity.name == "Users: Administer")
                    return true;
            }
            return false;
        }
        /// <summary>
        /// FUNCTION: IS THE CURRENT USER ALLOWED TO DO AN OPERATION ON <paramref name="user"/>
        /// The READ and UPDATE access is allowed for: 
        ///     - if user has readonly access right then it can READ only himself profile
        ///     - if user has full access right then it can READ and UPDATE any user profile
        /// </summary>
        /// <param name="user"></param>
        /// <returns>Access right(Read ReadWrite Full)</returns>
        public AccessPermissionsEnum GetUserAccess(User user)
        {
            // Administrators get Full over every user; anyone else gets Read on their own profile
            // only.
            if (CanAdministerUsers())
            {
                return AccessPermissionsEnum.Full;
            }

            if (user.DELEntity.user_id == this.DELEntity.user_id)
            {
                return AccessPermissionsEnum.Read;
            }
            
            return AccessPermissionsEnum.Denied;
        }
        /// <summary>
        /// Returns whether the user has rights to administer application groups
        /// </summary>
        /// <returns></returns>
        public bool CanAdministerApplicationsGroups()
        {
            foreach (Facility f in AssignedRole.GetFacilities())
            {
                if (f.DELEntity.name == "Application Groups: Administer")
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns what kind of access this user has regarding d2.application group <paramref name="group"/>
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public AccessPermissionsEnum GetApplicationGroupAccess(ApplicationGroup group)
        {
            if (CanAdministerApplicationsGroups())
            {
                // Administrators also get EditList. A group with no owner is readable and
                // list-editable by everyone, and only its owner gets Full.
                return AccessPermissionsEnum.Full | AccessPermissionsEnum.EditList;
            }

            if (group.GroupUser == null)
            {
                return AccessPermissionsEnum.Read | AccessPermissionsEnum.EditList;
            }

            if (group.GroupUser == this.DELEntity.user_id)
            {
                return AccessPermissionsEnum.Full;
            }

            return AccessPermissionsEnum.Denied;
        }

        /// <summary>
        /// Returns what kind of access this user has regarding d2.lock <paramref name="lock"/>
        /// </summary>
        /// <param name="lock"></param>
        /// <returns></returns>
        public AccessPermissionsEnum GetLockAccess(Lock lock_)
        {
            // The lock's owner, matched by login, gets Full before the facilities are checked.
            if (lock_.DELEntity.user_login == this.DELEntity.login)
            {
                return AccessPermissionsEnum.Full;
            }

            if (CanAdministerLocks())
            {
                return AccessPermissionsEnum.Full;
            }

            return AccessPermissionsEnum.Denied;
        }
        /// <summary>
        /// Returns whether the user has rights to administer locks
        /// </summary>
        /// <returns></returns>
        public bool CanAdministerLocks()
        {
            foreach (Facility f in AssignedRole.GetFacilities())
            {
                if (f.DELEntity.name == "Locks: Administer")
                    return true;
            }
            return false;
        }
        [Flags]
        public enum AccessPermissionsEnum
        {
            Denied = 0,
            Read = 1,
            EditList = 2,
            /// <summary>
            /// All low eight bits are set, so Full includes Read and EditList: 0xFF &amp; 1 = 1,
            /// and Full | EditList equals Full.
            /// </summary>
            Full = 0xFF
        }
        /// <summary>
        /// Checks whether the password is the same as the current password
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        internal bool ValidatePassword(string password)
        {
            System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create();
            byte[] buffer = System.Text.Encoding.Unicode.GetBytes(password);
            byte[] hashed = sha.ComputeHash(buffer);
            // Both sides are trimmed, so padding in the stored column does not affect the match; a
            // null stored password throws.
            if (DELEntity.password.Trim() == System.Convert.ToBase64String(hashed).Trim())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets whether this user can call a service
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="service_call"></param>
        /// <returns></returns>
        public bool CanCallService(System.Reflection.MethodBase service_call)
        {
            bool can_call = false;
            foreach (Facility f in AssignedRole.GetFacilities())
            {
                foreach (ServiceCall sc in f.GetServices())
                {
                    // A service is named by declaring type and method, such as "Ns.Type::Read", so
                    // overloads share one name.
                    if (sc.DELEntity.name == service_call.DeclaringType.FullName + "::" + service_call.Name)
                    {
                        can_call = true;
                        break;
                    }
                }
                // Ends the outer loop as well once a match is found.
                if (can_call)
                {
                    break;
                }
            }
            return can_call;
        }

        /// <summary>
        /// Sets a settings value for the current user
        /// </summary>
        /// <param name="name">The settings name</param>
        /// <param name="value">The value to set</param>
        public void SetSetting(string name, string value)
        {
            prod_setting setting = new prod_setting();
            setting.setting = name;
            prod_setting[] setting_results = setting.Lookup(Transaction);
            // A setting name is created on first use; a null value for an unknown name changes
            // nothing.
            if (setting_results.Length == 0)//Doesn't exist!
            {
                if (value == null)
                    return;
                
                setting.Create(Transaction);
            }
            else
            {
                setting = setting_results[0];
            }

            prod_product_user_setting user_setting = new prod_product_user_setting();
            user_setting.product_id = Configuration.ASM_PRODUCT_ID;
            user_setting.setting_id = setting.key_id;
            user_setting.user_id = DELEntity.user_id;
            prod_product_user_setting[] user_settings = user_setting.Lookup(Transaction);
            // With no row for this user and product, a null value creates nothing.
            if (user_settings.Length == 0)//This user (or other users) doesn't have a setting already - add it
            {
                if (value != null)
                { //Delete is unnecessary - we wish to insert it
                    user_setting.value = value;
                    user_setting.Create(Transaction);
                }
            }
            else
            { //Delete if necessary - we already have the setting so let's change it
                user_setting = user_settings[0];
                // An existing row is updated even with a null value, so the row stays and its
                // value becomes null.
                user_setting.value = value;
                user_setting.Update(Transaction);
            }
        }
        /// <summary>
        /// Fetches the settings with names <paramref name="names"/> that this user has settings for
        /// </summary>
        /// <param name="names">The names of settings to fetch</param>
        public Dictionary<string, string> GetSettings(List<string> names)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();
            // An empty list returns every setting this user has for this product.
            if (names.Count == 0)
            { 
                //Fetch all settings
                prod_product_user_setting user_setting = new prod_product_user_setting();
                user_setting.product_id = Configuration.ASM_PRODUCT_ID;
                user_setting.user_id = DELEntity.user_id;
                prod_product_user_setting[] user_settings = user_setting.Lookup(Transaction);
                foreach (prod_product_user_setting usetting in user_settings)
                {
                    prod_setting setting = new prod_setting();
                    setting.key_id = usetting.setting_id;
                    setting.Retrieve(Transaction);
                    results.Add(setting.setting, usetting.value);
                }
            }
            else
            {
                // Every requested name appears in the result, with null when the user has no
                // value; a repeated name throws ArgumentException from Add.
                foreach (string name in names)
                {
                    string value = null;

                    prod_setting setting = new prod_setting();
                    setting.setting = name;
                    prod_setting[] settings = setting.Lookup(Transaction);
                    if (settings.Length != 0) //This setting exists
                    {
                        setting = settings[0];
                        prod_product_user_setting user_setting = new prod_product_user_setting();
                        user_setting.product_id = Configuration.ASM_PRODUCT_ID;
                        user_setting.setting_id = setting.key_id;
                        user_setting.user_id = DELEntity.user_id;
                        prod_product_user_setting[] user_settings = user_setting.Lookup(Transaction);
                        if (user_settings.Length > 0) //This user has a version of this setting
                        {
                            user_settings[0].Retrieve(Transaction);
                            value = user_settings[0].value;
                        }
                    }
                    results.Add(name, value);
                }
                
            }
            return results;
        }

        internal CultureInfo Culture
        {
            get
            {
                // The empty name gives the invariant culture, as a new instance on every call.
                CultureInfo culture = new System.Globalization.CultureInfo("");
                return culture;
            }
        }

        public string FullName
        {
            get
            {
                // Forename and surname joined by one space; string.Format writes null as empty, so
                // a missing surname leaves a trailing space.
                return string.Format("{0} {1}", DELEntity.forename, DELEntity.surname);
            }
        }
    }
}
