/*
 * Exposes facility lookups to token holders. Each method opens a PermissionsServiceHelper for the
 * token, reads through a business-layer Facility bound to the helper's short transaction, commits,
 * and returns plain lists. The helper sits in a using block, so it is disposed on every exit. An
 * exception before CommitTran means the commit never runs.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic.Service
{
    using Role = BriveTor.ASM.BusinessLogic.Objects.Role;
    using ServiceCall = BriveTor.ASM.BusinessLogic.Objects.ServiceCall;

    public static class FacilityAdmin
    {
        /// <summary>
        /// Read the roles associated with the facility
        /// </summary>
        public static List<Role> ReadRoles(string token, int facility_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<BriveTor.ASM.BusinessLogic.Objects.Role> lstRoles = new List<BriveTor.ASM.BusinessLogic.Objects.Role>();

                svc.BeginTran(TransactionLengthEnum.Short);
                // The Facility is built on the already open transaction, so BeginTran must come
                // first. GetRoles then reads through that same transaction.
                BriveTor.ASM.BusinessLogic.Facility f = new BriveTor.ASM.BusinessLogic.Facility(svc.Transaction, facility_id);
                var roles = f.GetRoles();
                // Each role is copied into a new List, so the caller gets a List whatever
                // collection type GetRoles returns.
                foreach (Role r in roles)
                {
                    lstRoles.Add(r);
                }
                svc.CommitTran();

                return lstRoles;

            }
        }

        /// <summary>
        /// Read the facilitiy details
        /// </summary>
        public static List<Objects.Facility> Read(string token, List<int> ids)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<BriveTor.ASM.BusinessLogic.Objects.Facility> lst;

                svc.BeginTran(TransactionLengthEnum.Short);
                // The whole id list goes to Facility.Read in one call, so result order and the
                // handling of unknown ids are decided there.
                lst = new BriveTor.ASM.BusinessLogic.Facility(svc.Transaction).Read(ids);
                svc.CommitTran();

                return lst;
            }
        }

        /// <summary>
        /// Read the facilitiy services
        /// </summary>
        public static List<KeyValuePair<int, List<ServiceCall>>> ReadServices(string token, int[] facility_ids, out int[] invalid_facility_ids)
        {
            List<int> invalidIDs = new List<int>();
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                List<KeyValuePair<int, List<BriveTor.ASM.BusinessLogic.Objects.ServiceCall>>> serviceList = new List<KeyValuePair<int, List<BriveTor.ASM.BusinessLogic.Objects.ServiceCall>>>();

                svc.BeginTran(TransactionLengthEnum.Short);
                // Results follow the order of facility_ids, and a repeated id yields a repeated
                // pair. For input {3, 99}, where constructing Facility 99 throws, the result holds
                // one pair for 3 and invalid_facility_ids is {99}.
                foreach (int i in facility_ids)
                {
                    List<ServiceCall> lstServices = new List<BriveTor.ASM.BusinessLogic.Objects.ServiceCall>();
                    Facility f = null;
                    try
                    {
                        f = new BriveTor.ASM.BusinessLogic.Facility(svc.Transaction, i);
                    }
                    catch
                    {
                        invalidIDs.Add(i);
                        continue;
                    }
                    var services = f.GetServices();
                    foreach (ServiceCall s in services)
                    {
                        lstServices.Add(s);
                    }
                    serviceList.Add(new KeyValuePair<int, List<ServiceCall>>(i, lstServices));
                }
                svc.CommitTran();

                // The out array is assigned only after the commit, so it is set only when the
                // method returns normally.
                invalid_facility_ids = invalidIDs.ToArray();
                return serviceList;
            }
        }
    }
}
