using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// This class presents methods that interact with prod_role
    /// </summary>
    public class Role : BriveTor.ASM.Common.BusinessLogic.Entity<prod_role>
    {
        /// <summary>
        /// Role constructor
        /// </summary>
        /// <param name="transaction">Transaction to retrieve entity within</param>
        public Role(BriveTor.ASM.Common.BusinessLogic.Transaction transaction) : base(transaction)
        {
        }

        /// <summary>
        /// Role constructor for an existing role
        /// </summary>
        /// <param name="transaction">Transaction to retrieve entity within</param>
        /// <param name="id">ID of existing role to retrieve</param>
        public Role(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, int id) : base(transaction, id)
        {
        }

        /// <summary>
        /// Converts a DELEntity prod_role into an ASM Role object
        /// </summary>
        /// <param name="del_entity">Entity to convert</param>
        /// <returns>Object describing the role</returns>
        internal static Objects.Role Convert(prod_role del_entity)
        {
            // del_entity must not be null, since its fields are read directly.
            Objects.Role result;
            result = new Objects.Role { Description = del_entity.description, Id = del_entity.role_id, Name = del_entity.name, System = del_entity.system };
            return result;
        }

        /// <summary>
        /// Create a hash of the current data layer objects
        /// </summary>
        /// <param name="tran">Transaction to read DELEntity within</param>
        /// <returns>String representing the data stored within all prod_role entities</returns>
        public static string Hash(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            string result = prod_role.Hash(tran);
            return result;
        }

        /// <summary>
        /// Implicit conversion operator between a Role entity and a Role object
        /// </summary>
        /// <param name="src">Role entity from which to create a Role object</param>
        public static implicit operator Objects.Role(Role src)
        {
            // A Role built without an entity converts to null instead of throwing.
            if (src == null || src.DELEntity == null)
            {
                return null;
            }
            else
            {
                return Convert(src.DELEntity);
            }
        }

        /// <summary>
        /// Read the roles for a particular ID
        /// </summary>
        /// <param name="ids">List of IDs of roles to read</param>
        /// <returns>Roles read for respective IDs</returns>
        public List<Objects.Role> Read(List<int> ids)
        {
            List<BriveTor.ASM.BusinessLogic.Objects.Role> result = new List<ASM.BusinessLogic.Objects.Role>();

            // An empty list means every role linked to the ASM product, not every prod_role row.
            if (ids.Count == 0)
            {
                //Return all roles
                var prod_pr = new DataLayer.EntityLayer.prod_product_role { product_id = Configuration.ASM_PRODUCT_ID };
                var prs = prod_pr.Lookup(this.Transaction);
                foreach (var pr in prs)
                {
                    result.Add(new Role(this.Transaction, pr.role_id));
                }
            }
            else
            {
                // The result keeps one entry per requested ID in the same order, with null where
                // the role could not be read, so callers can match results to IDs by index.
                foreach (var id in ids)
                {
                    Role role;
                    try
                    {
                        role = new Role(this.Transaction, id);
                    }
                    catch
                    {
                        role = null;
                    }

                    result.Add(role);
                }
            }
            return result;
        }

        /// <summary>
        /// Delete the roles associated with the list of IDs given
        /// </summary>
        /// <param name="ids">List of IDs to delete roles on</param>
        public void Delete(List<int> ids)
        {
            // Roles are deleted in two passes so that no role row is removed while any requested
            // ID still fails its checks; only ASMException and its subclasses are collected, and
            // any other exception leaves the loop at once.
            BriveTor.ASM.Common.Exceptions.BatchExceptions batch_exceptions = new ASM.Common.Exceptions.BatchExceptions("Failed to delete some roles");
            List<Role> roles = new List<Role>();
            foreach (int id in ids)
            {
                try
                {
                    var role = new Role(this.Transaction, id);
                    // System roles are refused before their product link or user assignments are
                    // touched.
                    if (role.DELEntity.system)
                        throw new ASM.Common.Exceptions.AccessDenied(string.Format("Could not delete role with id {0} because it is a system role", id));

                    // The role is queued before the user check, but if that check fails the
                    // ThrowOnExceptions call below stops the method before the second pass.
                    roles.Add(role);

                    DataLayer.EntityLayer.prod_product_role_user role_user = new DataLayer.EntityLayer.prod_product_role_user
                    {
                        product_id = Configuration.ASM_PRODUCT_ID,
                        role_id = id
                    };

                    if (role_user.Lookup(Transaction).Count() > 0)
                        throw new ASM.Common.Exceptions.ASMException(string.Format("Could not delete role with id {0} because it is assigned to some users", id));

                    DataLayer.EntityLayer.prod_product_role found = new DataLayer.EntityLayer.prod_product_role();
                    found.role_id = id;
                    found.product_id = Configuration.ASM_PRODUCT_ID;

                    //Delete the roles entry in the prod_product_role table
                    DataLayer.BaseLayer.Entity<DataLayer.EntityLayer.prod_product_role>.Delete(this.Transaction, found.Lookup(this.Transaction));
                }
                catch (BriveTor.ASM.Common.Exceptions.ASMException ase)
                {
                    batch_exceptions.AddException(ase);
                }
            }
            // Any failure in the first pass aborts here, after some product links may already have
            // been deleted but before any role row is.
            batch_exceptions.ThrowOnExceptions();

            //Delete the role itself once no product references it
            foreach (var role in roles)
            {
                try
                {
                    var lk_pp_roles = new DataLayer.EntityLayer.prod_product_role { role_id = role.DELEntity.role_id }.Lookup(this.Transaction);
                    if (lk_pp_roles.Count() == 0)
                        role.DELEntity.Delete(this.Transaction);
                }
                catch (BriveTor.ASM.Common.Exceptions.ASMException ase)
                {
                    batch_exceptions.AddException(ase);
                }
            }
            batch_exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Create a new non-system role
        /// </summary>
        /// <param name="role">Role to create</param>
        /// <returns>Role object created</returns>
        public Objects.Role Create(BriveTor.ASM.BusinessLogic.Objects.Role role)
        {
            // Only non-system roles can be created through this method, so the system flag on a
            // new role is never set here.
            if (role.System == true)
                throw new BriveTor.ASM.Common.Exceptions.AccessDenied("System roles cannot be created");

            var prole = new BriveTor.ASM.DataLayer.EntityLayer.prod_role { name = role.Name };

            //Ensure there are no roles that already exist
            var found = prole.Lookup(this.Transaction);
            // Names are expected to be unique; more than one match means the data is already
            // inconsistent, and a single match means the name is taken.
            if (found.Count() > 1)
                throw new BriveTor.ASM.Common.Exceptions.ASMException("ASSERT - more than one role with the same name");
            else if (found.Count() == 1)
                throw new BriveTor.ASM.Common.Exceptions.EntityExists("A role with the name " + role.Name + " already exists");

            //Create the role
            prole.name = role.Name;
            prole.description = role.Description;
            prole.Create(this.Transaction);

            // The new role becomes visible to Read only through this product link, so both rows
            // are created together.
            var pp_role = new DataLayer.EntityLayer.prod_product_role { role_id = prole.key_id, product_id = Configuration.ASM_PRODUCT_ID };
            pp_role.Create(this.Transaction);

            // The returned Role is converted through the implicit operator into an Objects.Role.
            return new Role(Transaction, prole.key_id);
        }

        /// <summary>
        /// Update the roles with the member variables given on each Role object
        /// </summary>
        /// <param name="entities">List of roles to update</param>
        public void Update(List<Objects.Role> entities)
        {
            // Each role is checked and updated on its own; failures are collected and thrown
            // together after all roles have been tried.
            BriveTor.ASM.Common.Exceptions.BatchExceptions batch_exceptions = new ASM.Common.Exceptions.BatchExceptions("Failed to update some roles.");
            foreach (var entity in entities)
            {
                try
                {
                    var role = new Role(Transaction, entity.Id);

                    // System roles are rejected before the flag and name checks, so changing the
                    // flag on one reports access denied.
                    if (role.DELEntity.system)
                        throw new ASM.Common.Exceptions.AccessDenied("An attempt was made to update a system role. Access denied.");

                    if (entity.System != role.DELEntity.system)
                        throw new ASM.Common.Exceptions.ASMException("An attempt was made to update a role's system flag. This flag cannot be changed.");

                    // A null Name leaves the name unchanged; only a different non-null name is
                    // refused.
                    if (entity.Name != null && role.DELEntity.name != entity.Name)
                        throw new ASM.Common.Exceptions.ASMException("An attempt was made to update a role's name. The role must be deleted and created to perform this action.");

                    if (entity.Description != null)
                        role.DELEntity.description = entity.Description;

                    if (entity.Description != null)
                        role.DELEntity.description = entity.Description;

                    role.DELEntity.Update(this.Transaction);
                }
                catch (BriveTor.ASM.Common.Exceptions.ASMException ase)
                {
                    batch_exceptions.AddException(ase);
                }
            }
            batch_exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Get the association of users assigned to a role
        /// </summary>
        /// <returns>Returns a list of users assigned a role</returns>
        public List<User> GetUsers()
        {
            // Only users assigned to this role through the ASM product are returned.
            if (DELEntity == null)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - Tried to call GetUsers on an uninitialised Role object");

            List<User> result = new List<User>();
            DataLayer.EntityLayer.prod_product_role_user prod_role = new DataLayer.EntityLayer.prod_product_role_user();
            prod_role.product_id = Configuration.ASM_PRODUCT_ID;
            prod_role.role_id = DELEntity.key_id;

            var prs = prod_role.Lookup(this.Transaction);
            foreach (var pr in prs)
            {
                result.Add(new User(Transaction, pr.user_id));
            }

            return result;
        }

        /// <summary>
        /// Get a list of facilities associated w/ a role
        /// </summary>
        /// <returns>List of facilities associated with a role</returns>
        public List<Facility> GetFacilities()
        {
            if (DELEntity == null)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - Tried to call GetFacilities on an uninitialised Role object");

            var pp_role = new DataLayer.EntityLayer.prod_product_role { product_id = Configuration.ASM_PRODUCT_ID,role_id = DELEntity.role_id };
            var pp_roles = pp_role.Lookup(this.Transaction);
            // The role must have exactly one link to the ASM product, because that link's
            // product_role_id keys the facility permissions.
            if (pp_roles.Length != 1)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - GetFacilities called on a non-ASM role");

            var fp = new DataLayer.EntityLayer.prod_product_role_facility_permission { product_role_id = pp_roles[0].product_role_id };
            var fps = fp.Lookup(this.Transaction);

            var fp_ids = fps.Select(fperm => { return fperm.facility_id; }).ToList();
            // Returning early here avoids calling Retrieve with an empty ID list.
            if (fp_ids.Count == 0)
                return new List<Facility>();

            var facilities = DataLayer.EntityLayer.prod_facility.Retrieve(this.Transaction, fp_ids).ToList();
            return facilities.Select(f => new Facility(this.Transaction, f)).ToList();
        }

        /// <summary>
        /// Add facilities to a role
        /// </summary>
        /// <param name="facility_ids">List of facility ids to add to role</param>
        public void AddFacilities(List<int> facility_ids)
        {
            if (DELEntity == null)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - Tried to call AddFacilities on an uninitialised Role object");
            // System roles have fixed facilities and cannot gain new ones.
            if (DELEntity.system == true)
                throw new ASM.Common.Exceptions.AccessDenied("An attempt was made to add facilities to a system role");

            var pp_role = new DataLayer.EntityLayer.prod_product_role { product_id = Configuration.ASM_PRODUCT_ID,role_id = DELEntity.role_id };
            var pp_roles = pp_role.Lookup(this.Transaction);
            if (pp_roles.Length != 1)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - AddFacilities called on a non-ASM role");

            foreach (var fid in facility_ids)
            {
                // Each new permission row is created with the Enabled permission.
                try
                {
                    new DataLayer.EntityLayer.prod_product_role_facility_permission
                    {
                        product_role_id = pp_roles[0].product_role_id,
                        facility_id = fid,
                        permission_id = DataLayer.EntityLayer.prod_permission.Enabled(this.Transaction)
                    }.Create(this.Transaction);
                }
                catch (Exception)
                {
                    // A failed create is ignored if a row for this role and facility already
                    // exists, whatever its permission, so adding a facility twice is not an error;
                    // any other failure is rethrown.
                    if (new DataLayer.EntityLayer.prod_product_role_facility_permission
                {
                    product_role_id = pp_roles[0].product_role_id,
                    facility_id = fid
                }.Lookup(this.Transaction).Count() > 0)
                        continue;
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Remove facilities from a role
        /// </summary>
        /// <param name="facility_ids">List of facility ids to remove from role</param>
        public void RemoveFacilities(List<int> facility_ids)
        {
            if (DELEntity == null)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - Tried to call RemoveFacilities on an uninitialised Role object");
            if (DELEntity.system == true)
                throw new ASM.Common.Exceptions.AccessDenied("An attempt was made to remove facilities from a system role");

            var pp_role = new DataLayer.EntityLayer.prod_product_role { product_id = Configuration.ASM_PRODUCT_ID,role_id = DELEntity.role_id };
            var pp_roles = pp_role.Lookup(this.Transaction);
            if (pp_roles.Length != 1)
                throw new ASM.Common.Exceptions.ASMException("ASSERT - RemoveFacilities called on a non-ASM role");

            // Deletions are not batched: an exception stops the loop, and rows for earlier IDs
            // have already been deleted.
            foreach (var fid in facility_ids)
            {
                DataLayer.EntityLayer.prod_product_role_facility_permission ppp = new DataLayer.EntityLayer.prod_product_role_facility_permission();
                ppp.product_role_id = pp_roles[0].product_role_id;
                ppp.facility_id = fid;
                DataLayer.BaseLayer.Entity<DataLayer.EntityLayer.prod_product_role_facility_permission>.Delete(this.Transaction, ppp.Lookup(this.Transaction));
            }
        }
    }
}
