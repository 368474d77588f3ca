/*
 * Provides static operations on VM configurations, each run inside a PermissionsServiceHelper
 * transaction opened from the token and committed before returning. Reading all configurations and
 * saving both resolve the authenticated user and pass its DELEntity.key_id, which scopes them to
 * that user. Reading one configuration and deleting act on the given ids without looking up the
 * user.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using Objects = BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public class VMConfigurationAdmin
    {
        public static Objects.VMConfiguration[] RetrieveUserVMConfigurations(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                // The caller's key_id selects which configurations are read, so the token alone
                // decides whose configurations come back.
                var ret = VMConfiguration.ReadUserVMConfigurations(helper.Transaction, user.DELEntity.key_id);
                helper.CommitTran();
                return ret;
            }
        }

        public static Objects.VMConfiguration RetrieveUserVMConfiguration(string token, int id)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                // No user lookup happens here: the id goes straight to ReadUserVMConfiguration.
                var ret = VMConfiguration.ReadUserVMConfiguration(helper.Transaction, id);
                helper.CommitTran();
                return ret;
            }
        }

        public static Objects.VMConfiguration[] SaveUserVMConfigurations(string token, Objects.VMConfiguration[] vmConfigurations)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                // The array is saved under the caller's key_id, and the array
                // SaveUserVMConfigurations returns is what the caller receives, not the input
                // array.
                var ret = VMConfiguration.SaveUserVMConfigurations(helper.Transaction, user.DELEntity.key_id, vmConfigurations);
                helper.CommitTran();
                return ret;
            }
        }

        public static void DeleteUserVMConfigurations(string token, IEnumerable<int> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();                
                // Deletes by id alone, with no authenticated-user lookup, then commits.
                VMConfiguration.DeleteUserVMConfigurations(helper.Transaction, ids);
                helper.CommitTran();
            }
        }
    }
}
