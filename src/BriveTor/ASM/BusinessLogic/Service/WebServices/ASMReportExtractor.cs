using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Tuples.Generic;
using ForwardPathSharedOutput;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ReportExtractor, ReportAdmin.
    /// </summary>
    [WebService(Namespace = "http://assessment.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMReportExtractor : WebService
    {
        /// <summary>
        /// This service uses a third XML namespace, distinct from those of the other services. It
        /// is part of the contract, so clients depend on it.
        /// </summary>
        [WebMethod]
        public ForwardPathReportOutput TestForwardPath(string token, int? selectionId)
        {
            try
            {
                return ReportAdmin.TestForwardPath(token, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow satisfies the compiler and keeps the original exception if
                // wrap_and_throw returns.
                throw;
            }
        }

        [WebMethod]
        public string RegenerateReportingRepository(string token)
        {
            try
            {
                return ReportAdmin.RegenerateReportingRepository(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// This calls the moduleIds overload of RegenerateReportingRepository. It needs a separate
        /// operation name because the Basic Profile 1.1 binding rules out overloaded web methods.
        /// </summary>
        [WebMethod]
        public string RegenerateReportingRepositoryByModules(string token, int[] moduleIds)
        {
            try
            {
                return ReportAdmin.RegenerateReportingRepository(token, moduleIds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void RefreshReportingRepositoryDueToApplicationChange(string token, int[] app_sids)
        {
            try
            {
                ReportAdmin.RefreshReportingRepositoryDueToApplicationChange(token, app_sids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ForwardPathCompileResult VerifyForwardPathLogic(string token, Objects.ForwardPathItem fwitem)
        {
            try
            {
                return ReportAdmin.VerifyForwardPathLogic(token, fwitem);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ForwardPathSampleApplication> GenerateSampleForwardPath(string token, int? selectionId)
        {
            try
            {
                return ReportAdmin.GenerateSampleForwardPath(token, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public ForwardPathReportOutput GetForwardPathResult(string token, List<Objects.ForwardPathGenericObject> applicationdetails, Objects.ForwardPathScriptProperties scriptproperties, int? selectionId)
        {
            try
            {
                // The two arguments after scriptproperties are always null from this entry point.
                // Only the details, the script properties and the selection come from the caller.
                return ReportAdmin.GetForwardPathResult(token, applicationdetails, scriptproperties, null, null, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CreateForwardPathLogicDefinition(string token, Objects.ForwardPathItem forwardpathitem)
        {
            try
            {
                ReportAdmin.CreateForwardPathLogicDefinition(token, forwardpathitem);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ForwardPathNodeCollection> GetForwardPathObjectProperties(string token, int? selectionId)
        {
            try
            {
                return ReportAdmin.GetForwardPathObjectProperties(token, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ForwardPathItem> RetrieveForwardPathItems(string token)
        {
            try
            {
                return ReportAdmin.RetrieveForwardPathItems(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSingleForwardPathItem(string token, Objects.ForwardPathItem updateditem)
        {
            try
            {
                ReportAdmin.UpdateSingleForwardPathDefinition(token, updateditem);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSingleForwardPathItem(string token, Objects.ForwardPathItem itemtodelete)
        {
            try
            {
                ReportAdmin.DeleteSingleForwardPathDefinition(token, itemtodelete);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ForwardPathScriptProperties GetForwardPathScriptProperties(string token)
        {
            try
            {
                return ReportAdmin.GetForwardPathActiveScriptProperties(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ForwardPathItem GetActiveForwardPathScript(string token)
        {
            try
            {
                return ReportAdmin.GetActiveScript(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetActiveScript(string token, Objects.ForwardPathItem itemtoactivate)
        {
            try
            {
                ReportAdmin.SetActiveScript(token, itemtoactivate);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string Read(string token, List<int> app_sids, int? report_customisation_id, bool is_sticky, List<Pair<string, string>> url, int? pre_image_id, int? post_image_id)
        {
            try
            {
                // The reports base URL comes from server configuration, not from the caller.
                // app_sids fills two positions of CommonReportData.
                return ReportExtractor.Retrieve(new CommonReportData(token, app_sids, report_customisation_id, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, ToNameValueCollection(url), app_sids, pre_image_id, post_image_id));
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string ReadCsv(string token, List<int> sticky_application_ids, int? report_customisation_id, List<Pair<string, string>> url, int? pre_image_id, int? post_image_id)
        {
            try
            {
                // ToNameValueCollection runs twice here, giving two separate collections with
                // equal content. A change made to one inside ReportExtractor does not show in the
                // other.
                return ReportExtractor.RetrieveCsv(new CommonReportData(token, sticky_application_ids, report_customisation_id, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, ToNameValueCollection(url), sticky_application_ids, pre_image_id, post_image_id), report_customisation_id, ToNameValueCollection(url));
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public byte[] ReadPdf(string token, List<int> sticky_application_ids, int? report_customisation_id, List<Pair<string, string>> url, int? pre_image_id, int? post_image_id)
        {
            try
            {
                // Server.MapPath("~") resolves the web application's physical root folder for this
                // request. The url pairs are converted twice, the same as in ReadCsv.
                return ReportExtractor.RetrievePdf(new CommonReportData(token, sticky_application_ids, report_customisation_id, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, ToNameValueCollection(url), sticky_application_ids, pre_image_id, post_image_id), report_customisation_id, ToNameValueCollection(url), Server.MapPath("~"));
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadDataSet(string token, List<int> sticky_ids, List<Pair<string, string>> url, string userID)
        {
            try
            {
                // This builds a Dictionary rather than calling ToNameValueCollection, so the rules
                // differ. With a duplicate name the last value wins: ("a","1") then ("a","2")
                // gives a="2". A null name throws ArgumentNullException, and a null url throws on
                // the loop.
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (Pair<string, string> value in url)
                {
                    values[value.first] = value.second;
                }
                return ReportExtractor.RetrieveDataSet(token, sticky_ids, values, userID);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadActionDetailDataSet(string token, List<int> sticky_ids, string base_url, List<Pair<string, string>> url, int user_id, int? image_id, int? pre_image_id, string[] merge_reports)
        {
            try
            {
                // Here base_url comes from the caller, whereas Read, ReadCsv and ReadPdf take it
                // from ServerConfiguration.
                return ReportExtractor.RetrieveActionDetailDataSet(token, sticky_ids, base_url, ToNameValueCollection(url), user_id, image_id, pre_image_id, merge_reports);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadApplicationDetailDataSet(string token, List<int> sticky_ids, List<int> selected_ids, string module_identifier, string[] merge_reports, int? image_id, int? pre_image_id)
        {
            try
            {
                // The parameter order differs from ReportExtractor's. merge_reports goes before
                // module_identifier in the call, while the web method takes them the other way
                // round.
                return ReportExtractor.RetrieveApplicationDetailDataSet(token, sticky_ids, selected_ids, merge_reports, module_identifier, image_id, pre_image_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadSiteMapDataSet(string token, int sticky_id, string base_url, List<Pair<string, string>> url, string userID)
        {
            try
            {
                return ReportExtractor.RetrieveSiteMapDataSet(token, sticky_id, base_url, ToNameValueCollection(url), userID);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadEstateDataSet(string token, List<int> sticky_ids, string base_url, List<Pair<string, string>> url, string userID)
        {
            try
            {
                // ReadEstateDataSet and ReadPivotDataSet call the same method. They differ only in
                // this last flag, true here and false in the pivot version.
                return ReportExtractor.RetrieveEstateDataSet(token, sticky_ids, base_url, ToNameValueCollection(url), userID, true);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadPivotDataSet(string token, List<int> sticky_ids, string base_url, List<Pair<string, string>> url, string userID)
        {
            try
            {
                return ReportExtractor.RetrieveEstateDataSet(token, sticky_ids, base_url, ToNameValueCollection(url), userID, false);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ForwardPathGenericObject>[] RetrieveForwardPathApplications(string token, int? selectionId)
        {
            try
            {
                return ReportExtractor.ObtainForwardPathApplicationDetails(token, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadOverviewDataSet(string token, List<int> sticky_ids, List<Pair<string, string>> url, string userID)
        {
            try
            {
                return ReportExtractor.RetrieveOverViewDataSet(token, sticky_ids, userID);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadRepositoryDefaultOverview(string token)
        {
            try
            {
                return ReportExtractor.RetrieveDefaultRepositoryOverview(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadActionModuleSummaryDataSet(string token, List<int> sticky_ids)
        {
            try
            {
                return ReportExtractor.RetrieveActionModuleSummaryDataSet(token, sticky_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadActionDataSet(string token, List<int> sticky_ids, List<Pair<string, string>> url, string base_url, string userID)
        {
            try
            {
                return ReportExtractor.RetrieveActionViewDataSet(token, sticky_ids, ToNameValueCollection(url), base_url, userID);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int GenerateQueuedReport(string token, int queued_item_id)
        {
            try
            {
                // A queued report passes only the queued item id, in the fifth position. The
                // module and application lists are null and both flags are false.
                return ReportAdmin.GenerateReport(token, null, null, false, queued_item_id, false, null);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int GenerateReport(string token, List<int> rule_module_ids, List<int> sticky_application_ids, bool useguids, List<string> guid_identifiers, bool force_reanalysis)
        {
            try
            {
                // The eighth argument is false here but true in AddGenerateReportTask. This call
                // alone also passes force_reanalysis as a ninth argument.
                return ReportAdmin.GenerateReport(token, rule_module_ids, sticky_application_ids, true, null, useguids, guid_identifiers, false, force_reanalysis);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int AddGenerateReportTask(string token, List<int> rule_module_ids, List<int> sticky_application_ids, bool useguids, List<string> guid_identifiers)
        {
            try
            {
                // This call matches GenerateReport except that the eighth argument is true, and
                // force_reanalysis is not passed at all.
                return ReportAdmin.GenerateReport(token, rule_module_ids, sticky_application_ids, true, null, useguids, guid_identifiers, true);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void GenerateReportsForTasks(string token, List<int> taskIds, bool forceReanalysis)
        {
            try
            {
                ReportAdmin.GenerateReportsForTasks(token, taskIds, forceReanalysis);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// customised is an out parameter, returned by ASMX as an extra response element next to
        /// the Pair result.
        /// </summary>
        [WebMethod]
        public Pair<List<int>, List<int>> GetModuleRAGforApps(string token, int rule_module_id, List<int> sticky_application_ids, out bool customised)
        {
            try
            {
                return ReportExtractor.GetModuleRAGforApps(token, rule_module_id, sticky_application_ids, out customised);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationRags> GetModuleRAGforAppsFromReportingRepository(string token, int rule_module_id, List<int> sticky_application_ids)
        {
            try
            {
                return ReportExtractor.GetModuleRAGforAppsFromRepository(token, rule_module_id, sticky_application_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationRagsPerModule> GetApplicationRagsPerModuleFromRepository(string token, int rule_module_id, List<int> sticky_application_ids, int? image_id, int? pre_image_id)
        {
            try
            {
                return ReportExtractor.GetApplicationRagsPerModuleFromRepository(token, rule_module_id, sticky_application_ids, image_id, pre_image_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ApplicationReportRAGS GetAllRAGforApps(string token, List<int> sticky_application_ids, int moduleId, out bool customised)
        {
            try
            {
                // ReportExtractor takes moduleId before the application ids, the reverse of this
                // method's parameter order. The differing types keep a swap from compiling.
                return ReportExtractor.GetAllRAGforApps(token, moduleId, sticky_application_ids, out customised);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ActionEffortData GetActionEffortData(string token, List<int> app_sids, int? customisation_sid, List<Pair<string, string>> request_url, List<int> selected_app_sids, string moduleid)
        {
            try
            {
                return ReportExtractor.GetActionEffortData(token, app_sids, customisation_sid, ToNameValueCollection(request_url), selected_app_sids, moduleid);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationAnalyseResults> GetApplicationAnalyseResults(string token, List<int> appSids, string moduleid, int? preImageId, int? imageId)
        {
            try
            {
                return ReportExtractor.GetApplicationAnalyseResults(token, appSids, moduleid, preImageId, imageId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Rags TotalRags(string token, string moduleid, int? preImageId, int? imageId)
        {
            try
            {
                return ReportExtractor.TotalRags(token, moduleid, preImageId, imageId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationAction> GetActionForApps(string token, List<int> appSids, string moduleid, int? preImageId, int? imageId)
        {
            try
            {
                return ReportExtractor.GetActionForApps(token, appSids, moduleid, preImageId, imageId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ReportExpandedDetails GetReportExpandedDetails(string token, string module_identifier, string rule_identifiers, int application_id, string conflicting_app_identifiers, string output_type)
        {
            try
            {
                // Empty pieces are dropped before parsing. For example, "3,,7" gives [3, 7] and ""
                // gives an empty list. int.Parse allows surrounding spaces, so "3, 7" also works,
                // but a non-numeric piece throws FormatException and a null string throws on
                // Split.
                List<int> conflicting_app_ids = new List<string>(conflicting_app_identifiers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)).ConvertAll(int.Parse);
                // rule_identifiers is split without dropping empty pieces. For example, "a,,b"
                // gives ["a", "", "b"] and "" gives one empty string.
                return ReportExtractor.RetrieveReportExpandedDetails(token, module_identifier, new List<string>(rule_identifiers.Split(',')), application_id, conflicting_app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The request's query values, which the callers send as name/value pairs.
        /// </summary>
        internal static NameValueCollection ToNameValueCollection(List<Pair<string, string>> url)
        {
            // Unlike a Dictionary, NameValueCollection keeps duplicate names. For example,
            // ("a","1") and ("a","2") make values["a"] return "1,2". Null names are accepted, and
            // a null url throws on the loop.
            NameValueCollection values = new NameValueCollection();
            foreach (Pair<string, string> value in url)
            {
                values.Add(value.first, value.second);
            }
            return values;
        }
    }
}
