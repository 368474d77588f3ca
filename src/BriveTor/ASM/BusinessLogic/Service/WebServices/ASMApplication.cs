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
    /// The web service over ApplicationAdmin, ApplicationAlias.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMApplication : WebService
    {
        [WebMethod]
        public DataSet GetValidSchemaDefinition(string token)
        {
            try
            {
                return ApplicationAdmin.GetValidSchemaDefinition(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // If wrap_and_throw ever returns, this rethrow sends the original exception on
                // with its stack intact. The compiler also needs it, since it cannot see whether
                // that call returns. The same holds in every method below.
                throw;
            }
        }

        /// <summary>
        /// Both GUID methods forward the list unchanged. A null or empty list is handled, or
        /// rejected, by ApplicationAdmin.
        /// </summary>
        [WebMethod]
        public List<int> ConvertGUIDListToAppSIDs(string token, List<String> guidlist)
        {
            try
            {
                return ApplicationAdmin.ConvertGUIDListToAppSIDs(token, guidlist);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<String> FilterGuidsByFingerprints(string token, List<String> guidList)
        {
            try
            {
                return ApplicationAdmin.FilterGuidsByFingerprints(token, guidList);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Takes only a queue item id and calls the queue-id overload of LoadEx. It needs its own
        /// web method name because ASMX cannot publish two operations under one name.
        /// </summary>
        [WebMethod]
        public int LoadQueuedApplication(string token, int queue_item_id)
        {
            try
            {
                return ApplicationAdmin.LoadEx(token, queue_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The two XmlBinaryChunkerIn arguments are read through .Stream, so a null one throws
        /// NullReferenceException here, before ApplicationAdmin is reached. The catch wraps that
        /// like any other failure. A null installation_id is passed on as null.
        /// </summary>
        [WebMethod]
        public int LoadZipped3(string token, string src_file, string original_src_file, bool src_is_signed, BriveTor.ASM.Common.XmlBinaryChunkerIn gzipped_known_msi_tables, BriveTor.ASM.Common.XmlBinaryChunkerIn gzipped_unknown_msi_tables, bool replace_existing, string import_errors, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication, string guid_identifier, long? installation_id, Objects.AttributeValue[] attributes)
        {
            try
            {
                return ApplicationAdmin.LoadEx(token, src_file, original_src_file, src_is_signed, gzipped_known_msi_tables.Stream, gzipped_unknown_msi_tables.Stream, replace_existing, import_errors, src_was_cached_msi, src_from_vm, loaded_msi_was_input_file, isWebApplication, guid_identifier, installation_id, attributes);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void RefreshUnanalysedApplicationImageCombinations(string token)
        {
            try
            {
                ApplicationAdmin.RefreshUnanalysedApplicationImageCombinations(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The data bytes go to LoadICE exactly as received; this layer neither checks nor unpacks
        /// them.
        /// </summary>
        [WebMethod]
        public Objects.ProcessingTask LoadZippedICE(string token, int app_id, string profile_name, string profile_desc, byte[] data)
        {
            try
            {
                return ApplicationAdmin.LoadICE(token, app_id, profile_name, profile_desc, data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// gzipped_data is also forwarded as received, here to AttachExtraDataEx.
        /// AttachExtraDataFromQueue is the queue-id counterpart.
        /// </summary>
        [WebMethod]
        public int AttachExtraData(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data)
        {
            try
            {
                return ApplicationAdmin.AttachExtraDataEx(token, guid_identifier, identifier, context, src_path, gzipped_data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int AttachExtraDataFromQueue(string token, int queue_item_id)
        {
            try
            {
                return ApplicationAdmin.AttachExtraDataFromQueue(token, queue_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// hash is both in and out: the client's value goes to ApplicationAdmin.Read, and whatever
        /// that call leaves in it is sent back along with is_up_to_date.
        /// </summary>
        [WebMethod]
        public List<Objects.Application> Read(string token, List<int> application_ids, ref string hash, out bool is_up_to_date)
        {
            try
            {
                // Escaping runs only after the admin call, so the read and its hash work on the
                // raw strings. A null list, or null entries in it, go back untouched.
                List<Objects.Application> apps = ApplicationAdmin.Read(token, application_ids, ref hash, out is_up_to_date);
                // the clients' unescape_strings takes the strings back out of base64
                if (apps != null) apps.ForEach(a => { if (a != null) a.escape_strings(); });
                return apps;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationRuleModuleState> ReadApplicationStates(string token, List<int> applicationIds, List<int> moduleIds)
        {
            try
            {
                return ApplicationAdmin.ReadApplicationStates(token, applicationIds, moduleIds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// filter_value is typed object so a client can send whatever value filterBy needs; the
        /// SOAP message carries its type. count and offset reach ApplicationAdmin.Read unchecked.
        /// </summary>
        [WebMethod]
        public List<Objects.Application> ReadFilteredOrderedPaged(string token, Objects.ApplicationFilterBy filterBy, object filter_value, Objects.ApplicationFilterBy orderBy, int count, int offset)
        {
            try
            {
                return ApplicationAdmin.Read(token, filterBy, filter_value, orderBy, count, offset);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// A null selectionId is forwarded as null; what it selects is up to ApplicationAdmin.
        /// </summary>
        [WebMethod]
        public List<Objects.Application> GetAllUserSelectedApplications(string token, int? selectionId)
        {
            try
            {
                return ApplicationAdmin.GetAllSelectedApplications(token, selectionId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int GetImportedApplicationsCount(string token)
        {
            try
            {
                return ApplicationAdmin.GetImportedApplicationsCount(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Returns a ProcessingTask instead of void, so clients receive a task object for the
        /// deletion.
        /// </summary>
        [WebMethod]
        public Objects.ProcessingTask Delete(string token, List<int> application_ids)
        {
            try
            {
                return ApplicationAdmin.Delete(token, application_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The outer list's items serialize as ArrayOfApplication elements. The NestingLevel=1
        /// attribute keeps the default element name for the applications in each inner list.
        /// Changing either one renames elements that clients already parse.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("ArrayOfApplication")]
        [return: XmlArrayItem(NestingLevel=1)]
        public List<List<Objects.Application>> Search(string token, List<Objects.Application> application_details)
        {
            try
            {
                return ApplicationAdmin.Search(token, application_details);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Same hash and is_up_to_date contract as Read, keyed by sticky ids instead of application
        /// ids.
        /// </summary>
        [WebMethod]
        public List<Objects.Application> ReadApplicationAliases(string token, List<int> sticky_ids, ref string hash, out bool is_up_to_date)
        {
            try
            {
                // As in Read, escaping follows the alias read, and null lists or entries pass
                // through.
                List<Objects.Application> apps = ApplicationAlias.ReadApplicationAliases(token, sticky_ids, ref hash, out is_up_to_date);
                // the clients' unescape_strings takes the strings back out of base64
                if (apps != null) apps.ForEach(a => { if (a != null) a.escape_strings(); });
                return apps;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetApplicationAlias(string token, int app_sid, string product_name, string manufacturer, string version_string)
        {
            try
            {
                ApplicationAlias.SetApplicationAlias(token, app_sid, product_name, manufacturer, version_string);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ClearApplicationAlias(string token, int app_sid)
        {
            try
            {
                ApplicationAlias.ClearApplicationAlias(token, app_sid);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetFingerprintAlias(string token, int fp_id, string product_name, string manufacturer, string version_string)
        {
            try
            {
                ApplicationAlias.SetFingerprintAlias(token, fp_id, product_name, manufacturer, version_string);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ClearFingerprintAlias(string token, int fp_id)
        {
            try
            {
                ApplicationAlias.ClearFingerprintAlias(token, fp_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// gzipped_os_snap_xml is likewise forwarded without being opened here. existingosid
        /// travels with overwriteexisting, and the admin decides how it is used.
        /// </summary>
        [WebMethod]
        public Objects.ProcessingTask LoadOSSnapshotZipped(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription)
        {
            try
            {
                return ApplicationAdmin.LoadOSSnapshotZipped(token, gzipped_os_snap_xml, overwriteexisting, existingosid, imagename, imagedescription);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// SetSelection and SetSelectionByName call two overloads of ApplicationAdmin.SetSelection.
        /// ASMX cannot expose overloaded web methods under one operation name, hence the ByName
        /// suffix. The same holds for GetSelection and DeleteSelection.
        /// </summary>
        [WebMethod]
        public int SetSelection(string token, List<int> applicationIds, Selection selection)
        {
            try
            {
                return ApplicationAdmin.SetSelection(token, applicationIds, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int SetSelectionByName(string token, List<int> applicationIds, string selectionName)
        {
            try
            {
                return ApplicationAdmin.SetSelection(token, applicationIds, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<int> GetSelection(string token, Selection selection)
        {
            try
            {
                return ApplicationAdmin.GetSelection(token, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<int> GetSelectionByName(string token, string selectionName)
        {
            try
            {
                return ApplicationAdmin.GetSelection(token, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteSelection(string token, Selection selection)
        {
            try
            {
                return ApplicationAdmin.DeleteSelection(token, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteSelectionByName(string token, string selectionName)
        {
            try
            {
                return ApplicationAdmin.DeleteSelection(token, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

    }
}
