/*
 * Role administration is exposed here as static service methods, each keyed by a caller's token.
 * Every method follows the same sequence: it opens a PermissionsServiceHelper for the token and
 * begins a transaction. It then binds a BusinessLogic.Role to that transaction, does a single read
 * or write, commits, and returns. The helper is the only shared state, and it lives for one call.
 * The aliases below let the public signatures use the Objects types, while BusinessLogic.User,
 * Role and Facility name the transaction-bound entities.
 */
using System;
using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    using User = BriveTor.ASM.BusinessLogic.Objects.User;
    using Role = BriveTor.ASM.BusinessLogic.Objects.Role;
    using Facility = BriveTor.ASM.BusinessLogic.Objects.Facility;

    public static class RoleAdmin
    {
        public static List<User> ReadUsers(string token, Int32 role_id)
        {
            // The using block disposes the helper on every exit path. If an exception is thrown
            // before CommitTran, the commit step is simply never reached.
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                List<User> users = new List<User>();

                // The role entity is bound to both the transaction and role_id, so the users are
                // read inside the same transaction that is committed below.
                List<BusinessLogic.User> userEntities = new BusinessLogic.Role(helper.Transaction, role_id).GetUsers();

                foreach (BusinessLogic.User entity in userEntities)
                {
                    // Each entity is converted by an explicit cast to the Objects.User type that
                    // the alias names, so the caller never receives BusinessLogic entities.
                    users.Add((User)entity);
                }

                helper.CommitTran();

                return users;
            }
        }

        public static List<Facility> ReadFacilities(string token, Int32 role_id)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                List<Facility> facilities = new List<Facility>();

                List<BusinessLogic.Facility> facilityEntities = new BusinessLogic.Role(helper.Transaction, role_id).GetFacilities();

                foreach (BusinessLogic.Facility entity in facilityEntities)
                {
                    // This uses the same entity-to-Objects conversion as ReadUsers, here for
                    // facilities.
                    facilities.Add((Facility)entity);
                }

                helper.CommitTran();

                return facilities;
            }
        }

        public static void AddFacilities(string token, Int32 role_id, List<Int32> facility_ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                
                BusinessLogic.Role role = new BusinessLogic.Role(helper.Transaction, role_id);

                // The whole id list goes to the role in one call, so every addition shares the
                // single commit below. RemoveFacilities works the same way.
                role.AddFacilities(facility_ids);

                helper.CommitTran();
            }
        }


        public static void RemoveFacilities(string token, Int32 role_id, List<Int32> facility_ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                BusinessLogic.Role role = new BusinessLogic.Role(helper.Transaction, role_id);

                role.RemoveFacilities(facility_ids);

                helper.CommitTran();
            }
        }

        public static List<Role> Create(string token, List<Role> roles)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                // One entity instance is reused for every role in the batch, and all the creations
                // run in one transaction.
                BusinessLogic.Role entity = new BusinessLogic.Role(helper.Transaction);

                BriveTor.ASM.Common.Exceptions.BatchExceptions exceptions = new BriveTor.ASM.Common.Exceptions.BatchExceptions("Failed to create some roles");

                List<Role> createdRoles = new List<Role>();

                foreach (Role item in roles)
                {
                    // Only ASMException is caught and collected, so the loop keeps going after a
                    // failure. For example, with three roles where the second fails this way, the
                    // first and third are still attempted. Any other exception leaves the loop at
                    // once and skips the commit.
                    try
                    {
                        createdRoles.Add(entity.Create(item));
                    }
                    catch (BriveTor.ASM.Common.Exceptions.ASMException ex)
                    {
                        exceptions.AddException(ex);
                    }
                }

                // Collected failures are raised here, before CommitTran. If this throws, this
                // method commits none of the batch and does not return createdRoles.
                exceptions.ThrowOnExceptions();

                helper.CommitTran();

                return createdRoles;
            }
        }

        public static String Hash(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                // The hash comes from a static Role method that takes the transaction, not from a
                // role instance.
                String str_roleHash = BusinessLogic.Role.Hash(helper.Transaction);

                helper.CommitTran();

                return str_roleHash;
            }
        }

        public static List<Role> Read(string token, List<Int32> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                // Read, Update and Delete pass whole lists to one entity call, so each list is
                // handled under a single commit.
                List<Role> roles = new BusinessLogic.Role(helper.Transaction).Read(ids);

                helper.CommitTran();

                return roles;
            }
        }

        public static void Update(string token, List<Role> roles)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                new BusinessLogic.Role(helper.Transaction).Update(roles);

                helper.CommitTran();
            }
        }

        public static void Delete(string token, List<Int32> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                new BusinessLogic.Role(helper.Transaction).Delete(ids);

                helper.CommitTran();
            }
        }
    }
}
