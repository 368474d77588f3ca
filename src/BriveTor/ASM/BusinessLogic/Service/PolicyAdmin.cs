using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Holds no state, so all policy operations go through these static methods, each taking the
    /// caller's token as its first argument.
    /// </summary>
    public static class PolicyAdmin
    {
        /// <summary>
        /// Read policies associated with the policy group
        /// </summary>
        /// <returns>List of policies</returns>
        public static List<Policy> ReadFromPolicyGroup(string token, int policy_group_id)
        {

            throw new NotImplemented();

        }

        /// <summary>
        /// Create policies for a given policy group
        /// </summary>
        public static List<Policy> CreatePolicies(string token, int policy_group_id, List<Policy> polices)
        {

            throw new NotImplemented();

        }

        public static void Delete(string token, List<int> policy_ids)
        {

            throw new NotImplemented();

        }
    }
}
