using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ApplicationAdmin, ApplicationAlias.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMApplication : WebService
    {
        [WebMethod]
        public DataSet GetValidSchemaDefinition(string token)
        {
            return ApplicationAdmin.GetValidSchemaDefinition(token);
        }

        [WebMethod]
        public List<int> ConvertGUIDListToAppSIDs(string token, List<String> guidlist)
        {
            return ApplicationAdmin.ConvertGUIDListToAppSIDs(token, guidlist);
        }

        [WebMethod]
        public List<String> FilterGuidsByFingerprints(string token, List<String> guidList)
        {
            return ApplicationAdmin.FilterGuidsByFingerprints(token, guidList);
        }

        [WebMethod]
        public int LoadQueuedApplication(string token, int queue_item_id)
        {
            return ApplicationAdmin.LoadEx(token, queue_item_id);
        }

        [WebMethod]
        public void RefreshUnanalysedApplicationImageCombinations(string token)
        {
            ApplicationAdmin.RefreshUnanalysedApplicationImageCombinations(token);
        }

        [WebMethod]
        public Objects.ProcessingTask LoadZippedICE(string token, int app_id, string profile_name, string profile_desc, byte[] data)
        {
            return ApplicationAdmin.LoadICE(token, app_id, profile_name, profile_desc, data);
        }

        [WebMethod]
        public int AttachExtraData(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data)
        {
            return ApplicationAdmin.AttachExtraDataEx(token, guid_identifier, identifier, context, src_path, gzipped_data);
        }

        [WebMethod]
        public int AttachExtraDataFromQueue(string token, int queue_item_id)
        {
            return ApplicationAdmin.AttachExtraDataFromQueue(token, queue_item_id);
        }

        [WebMethod]
        public List<Objects.Application> Read(string token, List<int> application_ids, ref string hash, out bool is_up_to_date)
        {
            return ApplicationAdmin.Read(token, application_ids, ref hash, out is_up_to_date);
        }

        [WebMethod]
        public List<Objects.ApplicationRuleModuleState> ReadApplicationStates(string token, List<int> applicationIds, List<int> moduleIds)
        {
            return ApplicationAdmin.ReadApplicationStates(token, applicationIds, moduleIds);
        }

        [WebMethod]
        public List<Objects.Application> ReadFilteredOrderedPaged(string token, Objects.ApplicationFilterBy filterBy, object filter_value, Objects.ApplicationFilterBy orderBy, int count, int offset)
        {
            return ApplicationAdmin.Read(token, filterBy, filter_value, orderBy, count, offset);
        }

        [WebMethod]
        public List<Objects.Application> GetAllUserSelectedApplications(string token, int? selectionId)
        {
            return ApplicationAdmin.GetAllSelectedApplications(token, selectionId);
        }

        [WebMethod]
        public int GetImportedApplicationsCount(string token)
        {
            return ApplicationAdmin.GetImportedApplicationsCount(token);
        }

        [WebMethod]
        public Objects.ProcessingTask Delete(string token, List<int> application_ids)
        {
            return ApplicationAdmin.Delete(token, application_ids);
        }

        [WebMethod]
        [return: XmlArrayItem("ArrayOfApplication")]
        [return: XmlArrayItem(NestingLevel=1)]
        public List<List<Objects.Application>> Search(string token, List<Objects.Application> application_details)
        {
            return ApplicationAdmin.Search(token, application_details);
        }

        [WebMethod]
        public List<Objects.Application> ReadApplicationAliases(string token, List<int> sticky_ids, ref string hash, out bool is_up_to_date)
        {
            return ApplicationAlias.ReadApplicationAliases(token, sticky_ids, ref hash, out is_up_to_date);
        }

        [WebMethod]
        public void SetApplicationAlias(string token, int app_sid, string product_name, string manufacturer, string version_string)
        {
            ApplicationAlias.SetApplicationAlias(token, app_sid, product_name, manufacturer, version_string);
        }

        [WebMethod]
        public void ClearApplicationAlias(string token, int app_sid)
        {
            ApplicationAlias.ClearApplicationAlias(token, app_sid);
        }

        [WebMethod]
        public void SetFingerprintAlias(string token, int fp_id, string product_name, string manufacturer, string version_string)
        {
            ApplicationAlias.SetFingerprintAlias(token, fp_id, product_name, manufacturer, version_string);
        }

        [WebMethod]
        public void ClearFingerprintAlias(string token, int fp_id)
        {
            ApplicationAlias.ClearFingerprintAlias(token, fp_id);
        }

        [WebMethod]
        public Objects.ProcessingTask LoadOSSnapshotZipped(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription)
        {
            return ApplicationAdmin.LoadOSSnapshotZipped(token, gzipped_os_snap_xml, overwriteexisting, existingosid, imagename, imagedescription);
        }

        [WebMethod]
        public int SetSelection(string token, List<int> applicationIds, Selection selection)
        {
            return ApplicationAdmin.SetSelection(token, applicationIds, selection);
        }

        [WebMethod]
        public int SetSelectionByName(string token, List<int> applicationIds, string selectionName)
        {
            return ApplicationAdmin.SetSelection(token, applicationIds, selectionName);
        }

        [WebMethod]
        public List<int> GetSelection(string token, Selection selection)
        {
            return ApplicationAdmin.GetSelection(token, selection);
        }

        [WebMethod]
        public List<int> GetSelectionByName(string token, string selectionName)
        {
            return ApplicationAdmin.GetSelection(token, selectionName);
        }

        [WebMethod]
        public bool DeleteSelection(string token, Selection selection)
        {
            return ApplicationAdmin.DeleteSelection(token, selection);
        }

        [WebMethod]
        public bool DeleteSelectionByName(string token, string selectionName)
        {
            return ApplicationAdmin.DeleteSelection(token, selectionName);
        }

    }
}
