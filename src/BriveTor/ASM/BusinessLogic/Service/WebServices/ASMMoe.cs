using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over Moe.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMMoe : WebService
    {
        /// <summary>
        /// This service's XML namespace differs from those of ASMLicensing and ASMLock. It is part
        /// of the SOAP contract, so proxies generated against it depend on it staying as it is.
        /// </summary>
        [WebMethod]
        public int QueueImport(string token, string description, byte[] hash)
        {
            try
            {
                return Moe.QueueImport(token, description, hash);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow closes the path for the compiler. If wrap_and_throw returns, the
                // original exception propagates unchanged.
                throw;
            }
        }

        [WebMethod]
        public void ImportFromQueue(string token, int queue_item_id)
        {
            try
            {
                Moe.ImportFromQueue(token, queue_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DateTime GetLatestImport(string token)
        {
            try
            {
                return Moe.GetLatestImport(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.DeployedPackage[] GetDeployedPackages(string token, int[] sticky_app_ids)
        {
            try
            {
                return Moe.GetDeployedPackages(token, sticky_app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// group_ids are longs, while GetDeployedPackages takes int ids. They serialize as
        /// different XML types, so the two are not interchangeable on the wire.
        /// </summary>
        [WebMethod]
        public Objects.DeployedPackage[] GetDeployedPackagesByGroup(string token, long[] group_ids)
        {
            try
            {
                return Moe.GetDeployedPackagesByGroup(token, group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ProcessingTask[] GetImportTasks(string token, bool in_progress_only)
        {
            try
            {
                return Moe.GetImportTasks(token, in_progress_only);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// appids accepts null elements, which travel as nil entries in the SOAP array. How each
        /// entry lines up with installids, and what happens when the lengths differ, is decided by
        /// Moe.LinkInstallationsToApplications.
        /// </summary>
        [WebMethod]
        public void LinkInstallationsToApplications(string token, long[] installids, int?[] appids)
        {
            try
            {
                Moe.LinkInstallationsToApplications(token, installids, appids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.MoeGroup[] GetGroups(string token)
        {
            try
            {
                return Moe.GetGroups(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The binding claims Basic Profile 1.1 conformance, under which ASMX rejects overloaded
        /// operation names. A variant therefore needs its own name, such as GetGroups2.
        /// </summary>
        [WebMethod]
        public Objects.MoeGroup2[] GetGroups2(string token, string type)
        {
            try
            {
                return Moe.GetGroups2(token, type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// GetUsers, GetUsersCount and GetUsersPaged take the same group_name and group_type. Keep
        /// the filter arguments in step across all three, or the count will not match the pages.
        /// </summary>
        [WebMethod]
        public Objects.MoeUser[] GetUsers(string token, string group_name, string group_type)
        {
            try
            {
                return Moe.GetUsers(token, group_name, group_type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int GetUsersCount(string token, string group_name, string group_type)
        {
            try
            {
                return Moe.GetUsersCount(token, group_name, group_type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// pageSize and pageNumber are forwarded unchecked. Zero, negative or out-of-range values
        /// reach Moe as given.
        /// </summary>
        [WebMethod]
        public Objects.MoeUser[] GetUsersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
        {
            try
            {
                return Moe.GetUsersPaged(token, group_name, group_type, pageSize, pageNumber);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.MoeComputer[] GetComputers(string token, string group_name, string group_type)
        {
            try
            {
                return Moe.GetComputers(token, group_name, group_type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int GetComputersCount(string token, string group_name, string group_type)
        {
            try
            {
                return Moe.GetComputersCount(token, group_name, group_type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// pageSize and pageNumber are forwarded unchecked, the same as in GetUsersPaged. The
        /// filter arguments match those of GetComputers and GetComputersCount.
        /// </summary>
        [WebMethod]
        public Objects.MoeComputer[] GetComputersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
        {
            try
            {
                return Moe.GetComputersPaged(token, group_name, group_type, pageSize, pageNumber);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string PrepareExportToolDownload(string token)
        {
            try
            {
                return Moe.PrepareExportToolDownload(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.DeployedPackage> UpdateDiscoveredApplications(string token, List<Objects.DeployedPackage> changed_deployed_packages, List<Objects.DeployedPackage> changed_discovered_packages)
        {
            try
            {
                return Moe.UpdateDiscoveredApplications(token, changed_deployed_packages, changed_discovered_packages);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<string> GetSelectedItems(string token, string item_type)
        {
            try
            {
                return Moe.GetSelectedItems(token, item_type);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// names is passed through without copying or checking, so a null or empty array reaches
        /// Moe.SetSelectedItems as sent.
        /// </summary>
        [WebMethod]
        public void SetSelectedItems(string token, string item_type, string[] names)
        {
            try
            {
                Moe.SetSelectedItems(token, item_type, names);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string GetSCCMStateData(string token)
        {
            try
            {
                return Moe.GetSCCMStateData(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
