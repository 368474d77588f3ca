using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
        [WebMethod]
        public int QueueImport(string token, string description, byte[] hash)
        {
            return Moe.QueueImport(token, description, hash);
        }

        [WebMethod]
        public void ImportFromQueue(string token, int queue_item_id)
        {
            Moe.ImportFromQueue(token, queue_item_id);
        }

        [WebMethod]
        public DateTime GetLatestImport(string token)
        {
            return Moe.GetLatestImport(token);
        }

        [WebMethod]
        public Objects.DeployedPackage[] GetDeployedPackages(string token, int[] sticky_app_ids)
        {
            return Moe.GetDeployedPackages(token, sticky_app_ids);
        }

        [WebMethod]
        public Objects.DeployedPackage[] GetDeployedPackagesByGroup(string token, long[] group_ids)
        {
            return Moe.GetDeployedPackagesByGroup(token, group_ids);
        }

        [WebMethod]
        public Objects.ProcessingTask[] GetImportTasks(string token, bool in_progress_only)
        {
            return Moe.GetImportTasks(token, in_progress_only);
        }

        [WebMethod]
        public void LinkInstallationsToApplications(string token, long[] installids, int?[] appids)
        {
            Moe.LinkInstallationsToApplications(token, installids, appids);
        }

        [WebMethod]
        public Objects.MoeGroup[] GetGroups(string token)
        {
            return Moe.GetGroups(token);
        }

        [WebMethod]
        public Objects.MoeGroup2[] GetGroups2(string token, string type)
        {
            return Moe.GetGroups2(token, type);
        }

        [WebMethod]
        public Objects.MoeUser[] GetUsers(string token, string group_name, string group_type)
        {
            return Moe.GetUsers(token, group_name, group_type);
        }

        [WebMethod]
        public int GetUsersCount(string token, string group_name, string group_type)
        {
            return Moe.GetUsersCount(token, group_name, group_type);
        }

        [WebMethod]
        public Objects.MoeUser[] GetUsersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
        {
            return Moe.GetUsersPaged(token, group_name, group_type, pageSize, pageNumber);
        }

        [WebMethod]
        public Objects.MoeComputer[] GetComputers(string token, string group_name, string group_type)
        {
            return Moe.GetComputers(token, group_name, group_type);
        }

        [WebMethod]
        public int GetComputersCount(string token, string group_name, string group_type)
        {
            return Moe.GetComputersCount(token, group_name, group_type);
        }

        [WebMethod]
        public Objects.MoeComputer[] GetComputersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
        {
            return Moe.GetComputersPaged(token, group_name, group_type, pageSize, pageNumber);
        }

        [WebMethod]
        public string PrepareExportToolDownload(string token)
        {
            return Moe.PrepareExportToolDownload(token);
        }

        [WebMethod]
        public List<Objects.DeployedPackage> UpdateDiscoveredApplications(string token, List<Objects.DeployedPackage> changed_deployed_packages, List<Objects.DeployedPackage> changed_discovered_packages)
        {
            return Moe.UpdateDiscoveredApplications(token, changed_deployed_packages, changed_discovered_packages);
        }

        [WebMethod]
        public List<string> GetSelectedItems(string token, string item_type)
        {
            return Moe.GetSelectedItems(token, item_type);
        }

        [WebMethod]
        public void SetSelectedItems(string token, string item_type, string[] names)
        {
            Moe.SetSelectedItems(token, item_type, names);
        }

        [WebMethod]
        public string GetSCCMStateData(string token)
        {
            return Moe.GetSCCMStateData(token);
        }
    }
}
