using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Holds no state; each group operation takes the caller's token first and works on a list of
    /// groups or ids, so one call covers several groups.
    /// </summary>
    public static class PolicyGroupAdmin
    {
        /// <summary>
        /// Create policy groups
        /// </summary>
        /// <returns>List of PolicyGroup</returns>
        public static List<PolicyGroup> Create(string token, List<PolicyGroup> groups)
        {

            throw new NotImplemented();

        }
        /// <summary>
        /// Read policy group
        /// </summary>
        /// <returns>List of PolicyGroup</returns>
        public static List<PolicyGroup> Read(string token, List<int> ids)
        {

            throw new NotImplemented();

        }
        /// <summary>
        /// Update policy group
        /// </summary>
        public static void Update(string token, List<PolicyGroup> groups)
        {

            throw new NotImplemented();

        }
        /// <summary>
        /// Delete groups
        /// </summary>
        public static void Delete(string token, List<int> ids)
        {

            throw new NotImplemented();

        }
    }
}
