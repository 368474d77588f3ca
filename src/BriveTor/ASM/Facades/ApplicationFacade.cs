using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Reflection;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using Application = BriveTor.ASM.Common.WebServices.Application;
using Service = BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Facades
{
    using Properties = BriveTor.ASM.Common.Properties;

    /// <summary>
    /// Every member is static, so the application caches further down and GroupsInvalidated are
    /// shared by all callers in the process; the warning dialogs used here come from
    /// BaseFacade.ShowWarningMessageDialog.
    /// </summary>
    public class ApplicationFacade : BaseFacade
    {
        /// <summary>
        /// Static with a public setter, so one value is shared process-wide; nothing in this file
        /// reads or sets it, so the code that does defines when it is raised and cleared.
        /// </summary>
        public static bool GroupsInvalidated
        {
            get;
            set;
        }

        /// <summary>
        /// Given a list of paths, return a list of KeyValuePairs of path-groupId.
        /// If the path doesn't exist in ASM, create the missing path
        /// </summary>
        public static List<KeyValuePair<string, int>> GetGroupIdsByPaths(List<string> paths)
        {
            // Pairs keep the input order and a repeated path yields a repeated pair; each lookup
            // goes through CreateOrGetGroupByPath, so a path with missing levels creates groups on
            // the server as a side effect.
            List<KeyValuePair<string, int>> result = new List<KeyValuePair<string, int>>();
            // An empty path makes CreateOrGetGroupByPath throw, and a null result from it (a
            // failed create) makes .Id throw NullReferenceException; either aborts the whole call
            // with no partial list returned.
            paths.ForEach(p => result.Add(new KeyValuePair<string, int>(p, CreateOrGetGroupByPath(p).Id)));
            return result;
        }

        public static List<SingleAttribute> GetAllAttributes()
        {
            try
            {
                // A null array from the service makes ToList throw ArgumentNullException, which
                // lands in the catch below like a service fault.
                SingleAttribute[] ret = WebServiceFactory.ASMAttribute.GetAllAttributes(UserProfile.Session);
                return ret.ToList();
            }
            catch (Exception se)
            {
                // Timeout recovery: only when the fault is a timeout and a fresh login succeeds is
                // the call repeated, recursively and with the same arguments, and the retry's
                // result is returned directly. Any other fault, or a failed login, falls through
                // to the reporting block.
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllAttributes();
                }

                try
                {
                    // A StackFrame built here describes this method, so DeclaringType.FullName is
                    // the full name of ApplicationFacade, and that name is passed to
                    // handle_service_exception as the context of the fault.
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    // Whatever handle_service_exception throws is turned into a warning dialog
                    // instead of propagating, so the caller only sees the null below.
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_were_errors_retrieving_attributes, exception.Message);
                }
            }

            // Reached only after a reported failure; null marks failure, while a successful call
            // with no attributes gives an empty list.
            return null;
        }

        public static string AddSingleAttribute(SingleAttribute newattribute)
        {
            // Stays empty unless the service call returns; the failure path hands this empty
            // string back, so an empty id means the attribute wasn't added.
            string id = string.Empty;

            try
            {
                return WebServiceFactory.ASMAttribute.AddSingleAttribute(UserProfile.Session, newattribute);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    // The retried call's id is returned as is, including an empty one if the retry
                    // fails too.
                    return AddSingleAttribute(newattribute);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.ApplicationFacade_AddSingleAttribute_There_was_an_error_adding_the_attribute, exception.Message);
                }
            }

            return id;
        }

        public static void UpdateSingleAttribute(SingleAttribute updatedattribute)
        {
            try
            {
                // Nothing is returned; the caller learns of a failure only through the warning
                // dialog raised below.
                WebServiceFactory.ASMAttribute.UpdateSingleAttribute(UserProfile.Session, updatedattribute);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    UpdateSingleAttribute(updatedattribute);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_updating_the_attribute, exception.Message);
                }
            }
        }

        public static void DeleteSingleAttribute(string unique_identifier)
        {
            try
            {
                // Deletes by the attribute's unique identifier string rather than by a numeric id.
                WebServiceFactory.ASMAttribute.DeleteAttributeEx(UserProfile.Session, unique_identifier);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                // Only SoapException is caught in this method, so any other exception type from
                // the proxy reaches the caller untouched.
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    DeleteSingleAttribute(unique_identifier);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    // Lets XMLExceptionWrapper turn the SOAP fault into its own exception; the
                    // bare throw that follows rethrows the original fault if unwrap_and_throw
                    // returns without throwing.
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
        }

        public static void SetSingleAttributeValue(AttributeValue attributevalue)
        {
            try
            {
                WebServiceFactory.ASMAttribute.SetSingleAttributeValue(UserProfile.Session, attributevalue);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    SetSingleAttributeValue(attributevalue);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_setting_the_attribute_value, exception.Message);
                }
            }
        }

        public static void SetSingleAttributeValueInBulk(AttributeValue value, List<int> app_ids)
        {
            try
            {
                // The id list is sent as one array, so every application in app_ids gets the same
                // AttributeValue in a single request; a null app_ids throws
                // NullReferenceException, which the SoapException-only catch lets through.
                WebServiceFactory.ASMAttribute.SetSingleAttributeValueInBulk(UserProfile.Session, value, app_ids.ToArray());
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    SetSingleAttributeValueInBulk(value, app_ids);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
        }

        public static void SetSingleAttributeValuesInBulk(List<AttributeValue> values, List<int> app_ids)
        {
            // The progress form is built without a cancel option and is disposed by the using
            // block whether the call succeeds or throws.
            using (ServiceCallForm progress = new ServiceCallForm("Updating application attributes...", false))
            {
                try
                {
                    progress.StartPosition = FormStartPosition.CenterScreen;
                    // Starts the bulk update asynchronously and registers progress.ServiceFinished
                    // as the completion callback.
                    IAsyncResult ret = WebServiceFactory.ASMAttribute.BeginSetSingleAttributeValuesInBulk(UserProfile.Session, values.ToArray(), app_ids.ToArray(), new AsyncCallback(progress.ServiceFinished), null);
                    // Shows the form modally with the pending call's IAsyncResult and returns only
                    // when the form closes.
                    progress.ShowDialog(null, ret);
                    // End must follow Begin even though nothing is returned: it completes the call
                    // and rethrows any server fault, which is what the catch below handles.
                    WebServiceFactory.ASMAttribute.EndSetSingleAttributeValuesInBulk(ret);
                }
                catch (System.Web.Services.Protocols.SoapException se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        // The retry runs inside this using block, so it opens a new progress form
                        // before this one is disposed.
                        SetSingleAttributeValuesInBulk(values, app_ids);
                    }

                    try
                    {
                        MethodBase _Method = new StackFrame().GetMethod();
                        WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                    }
                    catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                    {
                        XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                        throw;
                    }
                }
            }
        }

        public static void DeleteSingleAttributeValue(AttributeValue attributevalue)
        {
            try
            {
                WebServiceFactory.ASMAttribute.DeleteSingleAttributeValue(UserProfile.Session, attributevalue);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    DeleteSingleAttributeValue(attributevalue);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_deleting_the_attribute_value, exception.Message);
                }
            }
        }

        public static List<SingleAttribute> GetAttributesForApplication(int sticky_app_id)
        {
            // Starts empty so that a failed call returns an empty list rather than null.
            List<SingleAttribute> list = new List<SingleAttribute>();

            try
            {
                SingleAttribute[] attributelist = WebServiceFactory.ASMAttribute.GetAttributesForApplication(UserProfile.Session, sticky_app_id);
                // A null array from the service makes AddRange throw, which is routed to the
                // warning dialog like a fault.
                list.AddRange(attributelist);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAttributesForApplication(sticky_app_id);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_attributes, exception.Message);
                }
            }

            return list;
        }

        /// <summary>
        /// Fetches all application groups from ASM that a given Application inherits from
        /// </summary>
        /// <param name="applicationId">ASM GroupID of the application whose group is being selected</param>
        /// <param name="groupType">Group Type of the application to select</param>
        /// <returns>An arraylist of application groups belonging to the application selected</returns>
        public static List<ApplicationGroup> GetApplicationGroups(int applicationId, ApplicationGroupType groupType)
        {
            var ret = new List<ApplicationGroup>();

            try
            {
                // The empty default is replaced only if the whole call succeeds; on failure the
                // caller gets the empty list.
                ret = WebServiceFactory.ASMApplicationGroup.ReadApplicationGroups(UserProfile.Session, applicationId, groupType).ToList();
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetApplicationGroups(applicationId, groupType);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_application_s_groups, exception.Message);
                }
            }

            return ret;
        }


        public static List<AttributeValue> GetAttributeValuesForApplication(int sticky_app_id)
        {
            // Failure leaves this list empty, so callers can't tell a failed read from an
            // application with no values.
            List<AttributeValue> list = new List<AttributeValue>();

            try
            {
                AttributeValue[] attributevalues = WebServiceFactory.ASMAttribute.GetAttributeValuesForApplication(UserProfile.Session, sticky_app_id);
                list.AddRange(attributevalues);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAttributeValuesForApplication(sticky_app_id);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_attribute_values, exception.Message);
                }
            }

            return list;
        }

        public static int CreateAttributeList(string name, string description)
        {
            // -1 is the failure marker, returned when the call fails and isn't recovered by a
            // retry.
            int id = -1;

            try
            {
                id = WebServiceFactory.ASMAttribute.CreateAttributeList(UserProfile.Session, name, description);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return CreateAttributeList(name, description);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_creating_the_attribute_list, exception.Message);
                }
            }

            return id;
        }

        public static void UpdateAttributeList(int picklistid, string newname, string newdescription)
        {
            try
            {
                // Renames the list and replaces its description in one call; non-SOAP exceptions
                // propagate directly.
                WebServiceFactory.ASMAttribute.UpdateAttributeList(UserProfile.Session, picklistid, newname, newdescription);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    UpdateAttributeList(picklistid, newname, newdescription);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
        }

        public static void DeleteAttributeList(int picklistid)
        {
            try
            {
                WebServiceFactory.ASMAttribute.DeleteAttributeList(UserProfile.Session, picklistid);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    DeleteAttributeList(picklistid);
                }
                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    // The outer catch takes every exception, but only SoapException is handled
                    // here, so a non-SOAP exception thrown by handle_service_exception leaves the
                    // method.
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
        }

        public static List<AttributeList> GetAttributeLists()
        {
            // Empty on failure, the same as for an empty server answer.
            List<AttributeList> list = new List<AttributeList>();

            try
            {
                AttributeList[] attributelists = WebServiceFactory.ASMAttribute.GetAttributeLists(UserProfile.Session);
                list.AddRange(attributelists);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAttributeLists();
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_attribute_lists, exception.Message);
                }
            }

            return list;
        }

        public static int AddAttributeListItem(int picklistid, string value)
        {
            // -1 marks a failure; a timeout retry returns the retried call's id directly.
            int id = -1;

            try
            {
                // Adds one value to the list picklistid and returns the new item's id from the
                // service.
                id = WebServiceFactory.ASMAttribute.AddAttributeListItem(UserProfile.Session, picklistid, value);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return AddAttributeListItem(picklistid, value);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    // Hands the inner fault to XMLExceptionWrapper.wrap_and_throw, then rethrows
                    // it unchanged if that call returns.
                    XMLExceptionWrapper.wrap_and_throw(inner_soap_exception);
                    throw;
                }
            }

            return id;
        }

        public static void UpdateAttributeListItem(int pickvalueid, string newvalue)
        {
            try
            {
                WebServiceFactory.ASMAttribute.UpdateAttributeListItem(UserProfile.Session, pickvalueid, newvalue);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                // This method has no handle_service_exception step: a non-timeout fault, or a
                // timeout whose re-login fails, goes straight to unwrap_and_throw.
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    UpdateAttributeListItem(pickvalueid, newvalue);
                }
                else
                {
                    XMLExceptionWrapper.unwrap_and_throw(se);
                    throw;
                }
            }
        }

        public static void DeleteAttributeListItem(int pickvalueid)
        {
            try
            {
                WebServiceFactory.ASMAttribute.DeleteAttributeListItem(UserProfile.Session, pickvalueid);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    DeleteAttributeListItem(pickvalueid);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }

                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
        }

        public static List<AttributeListValue> GetAttributeListValues(int picklistid)
        {
            List<AttributeListValue> list = new List<AttributeListValue>();

            try
            {
                // Reads the items of one attribute list; picklistid is the same list id used by
                // AddAttributeListItem and DeleteAttributeList.
                AttributeListValue[] attributelistvalues = WebServiceFactory.ASMAttribute.GetAttributeListValues(UserProfile.Session, picklistid);
                list.AddRange(attributelistvalues);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAttributeListValues(picklistid);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_attribute_list_values, exception.Message);
                }
            }

            return list;
        }

        public static void AssignAttributePickList(int picklistid, string attribute_unique_identifier)
        {
            try
            {
                // Links the pick list to the attribute named by its unique identifier string.
                WebServiceFactory.ASMAttribute.AssignPickList(UserProfile.Session, picklistid, attribute_unique_identifier);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    AssignAttributePickList(picklistid, attribute_unique_identifier);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_assigning_the_pick_list, exception.Message);
                }
            }
        }

        public static ApplicationGroup CreateOrGetGroupByPath(string path)
        {
            // Null and empty input are rejected before any server call; this throws, whereas
            // VerifyGroupExistenceByPath answers false for the same input.
            if (string.IsNullOrEmpty(path))
            {
                // We do not accept empty paths
                throw new ApplicationException("Empty path");
            }

            //The application group that will keep on creating sub-groups
            int? parent = null;

            //The application group we are creating or which already exists
            ApplicationGroup ret = null;

            //The application groups we fetch from the server
            ApplicationGroup[] groups;
            // A deferred query over the current level's array; Any and First both run it against
            // that same array, so they agree.
            IEnumerable<ApplicationGroup> matches;

            // Splits on backslash only. Example: "Apps\Office\2010" gives three names; "Apps" is
            // sought among top-level groups (parent null), "Office" among the children of Apps'
            // Id, "2010" among the children of Office's Id, and the 2010 group is returned. A
            // trailing backslash adds an empty name, which is looked up and, if absent, created
            // like any other.
            var path_split = path.Split('\\');
            // Each level costs one GetAllChildGroups call, plus one CreateNewGroup call when the
            // level is missing; names match with case-sensitive ==, and when one level has
            // duplicate names the first one returned wins.
            foreach (var name in path_split)
            {
                //Fetch the groups
                groups = GetAllChildGroups(ApplicationGroupType.Group, parent);

                //Look for our group by name
                matches = from c in groups where c.Name == name select c;

                //If it isn't found, create it
                if (!matches.Any())
                {
                    // New groups get the current parent (null at the top level), the plain Group
                    // type and an empty description.
                    var newGroup = new ApplicationGroup
                        {
                            ParentID = parent,
                            Name = name,
                            GroupType = ApplicationGroupType.Group,
                            Description = string.Empty
                        };
                    ret = CreateNewGroup(newGroup);
                    // A failed create stops the walk and returns null; levels created on earlier
                    // passes stay on the server.
                    if (ret == null)
                    {
                        return null;
                    }
                }
                else
                {
                    //It's found so reuse it
                    ret = matches.First();
                }

                //Next time around create this group as the parent
                parent = ret.Id;
            }

            // The group for the last path segment, either reused or newly created.
            return ret;
        }

        public static bool VerifyGroupExistenceByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                // Null or empty paths count as non-existent rather than throwing.
                return false;
            }

            //The application group that will keep on creating sub-groups
            int? parent = null;

            //The application groups we fetch from the server
            ApplicationGroup[] groups;
            IEnumerable<ApplicationGroup> matches;

            var path_split = path.Split('\\');
            // Same level-by-level walk as CreateOrGetGroupByPath, but read-only: nothing is
            // created, and the first missing name ends the search.
            foreach (var gname in path_split)
            {
                //Fetch the groups
                groups = GetAllChildGroups(ApplicationGroupType.Group, parent);

                //Look for our group by name
                matches = from c in groups where c.Name == gname select c;

                //If it isn't found then path doesn't exist
                if (!matches.Any())
                {
                    // GetAllChildGroups returns an empty array after a reported fault, so a
                    // service failure at any level also ends here as false.
                    return false;
                }

                //It's found so reuse it
                parent = matches.First().Id;
            }

            // Every segment matched a child of the previous one.
            return true;
        }

        public static ProcessingTask DeleteApplicationsUsingProcessingTask(int[] applicationsId)
        {
            try
            {
                // The deletion is handed to the server, which returns a ProcessingTask for it;
                // null is returned after a reported failure.
                return WebServiceFactory.ASMApplication.Delete(UserProfile.Session, applicationsId);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return DeleteApplicationsUsingProcessingTask(applicationsId);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_were_errors_deleting_applications, exception.Message);
                }
            }
            return null;
        }

        public static Application[] GetAllStaleAnalysedApplicationsWithGui(Form progress_parent, bool allow_cancel, string screen, out bool is_up_to_date)
        {
            // Runs the shared cached read first; is_up_to_date comes back true only if this
            // screen's last seen hash still matches the server's.
            var allAppsArray = GetAllApplicationsWithGui(progress_parent, allow_cancel, screen, out is_up_to_date);
            if (is_up_to_date)
            {
                // Up to date means the stale list from the last rebuild is reused; it is null if
                // no rebuild has happened yet in this process.
                return _stale_apps;
            }

            var stale_apps = new List<Application>();

            // A failed read returns null here; the loop is skipped and the stale cache is reset to
            // an empty array.
            if (allAppsArray != null)
            {
                foreach (var app in allAppsArray)
                {
                    // Only an exact, case-sensitive "Stale" state is kept.
                    if (app.State == "Stale")
                    {
                        stale_apps.Add(app);
                    }
                }
            }

            // The rebuilt subset replaces the cache for every screen, since _stale_apps is a
            // single static field.
            _stale_apps = stale_apps.ToArray();
            return _stale_apps;
        }

        public static List<Application> GetApplications(List<int> appIds)
        {
            try
            {
                // Filled by the proxy's out parameter and not read afterwards.
                bool notsupported = new bool();
                // A local empty hash is passed by reference, which keeps the shared _app_hash out
                // of this targeted read.
                string empty = string.Empty;
                var applicationArray = WebServiceFactory.ASMApplication.Read(UserProfile.Session, appIds.ToArray(), ref empty, out notsupported);
                if (applicationArray != null)
                {
                    var apps = applicationArray.ToList();
                    // Each application's strings are unescaped in place before the list is handed
                    // out.
                    apps.ForEach(a => a.unescape_strings());
                    return apps;
                }
                // A null answer becomes an empty list; null is kept to mark a failure.
                return new List<Application>();
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetApplications(appIds);
                }

                // Frame 0 without file info is this method, so the log entry is tagged with this
                // class's full name plus ".GetApplications()".
                MethodBase _Method = new StackFrame(0, false).GetMethod();
                Logger.Exception(_Method.DeclaringType.FullName + "." + _Method.Name + "()", se);
            }

            return null;
        }

        public static int GetImportedApplicationsCount()
        {
            // 0 is returned after a logged failure, the same value as a genuine zero count.
            int count = 0;

            try
            {
                count = WebServiceFactory.ASMApplication.GetImportedApplicationsCount(UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetImportedApplicationsCount();
                }

                MethodBase _Method = new StackFrame(0, false).GetMethod();
                Logger.Exception(_Method.DeclaringType.FullName + "." + _Method.Name + "()", se);
            }

            return count;
        }

        public static List<ApplicationRuleModuleState> GetApplicationStates(List<int> appIds, List<int> moduleIds)
        {
            try
            {
                // Sends the application id list and the module id list together in one request.
                var appStateArray = WebServiceFactory.ASMApplication.ReadApplicationStates(UserProfile.Session, appIds.ToArray(), moduleIds.ToArray());
                if (appStateArray != null)
                {
                    return appStateArray.ToList();
                }
                // An empty list for a null answer, null for a logged failure.
                return new List<ApplicationRuleModuleState>();
            }
            catch (Exception se)
            {

                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetApplicationStates(appIds, moduleIds);
                }

                var _Method = new StackFrame(0, false).GetMethod();
                Logger.Exception(_Method.DeclaringType.FullName + "." + _Method.Name + "()", se);
            }

            return null;
        }

        public static Application GetApplication(int appId)
        {
            try
            {
                bool notsupported = new bool();
                string empty = "";

                var applicationArray = WebServiceFactory.ASMApplication.Read(UserProfile.Session, new[] {appId}, ref empty, out notsupported);

                // Only the first element is used; an empty or null array throws here, and that
                // exception is logged like a service fault, yielding null.
                var app = applicationArray[0];
                if (app != null)
                {
                    // A null entry is returned as null without unescaping.
                    app.unescape_strings();
                }
                return app;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetApplication(appId);
                }

                var _Method = new StackFrame(0, false).GetMethod();
                Logger.Exception(_Method.DeclaringType.FullName + "." + _Method.Name + "()", se);
            }

            return null;
        }

        /// <summary>
        /// Hash token from the last full application read; it is sent back with each read so the
        /// server can report whether anything changed, and the proxy overwrites it with the current
        /// token.
        /// </summary>
        static string _app_hash = "";
        /// <summary>
        /// Last full application list, returned whenever the server reports no change.
        /// </summary>
        static Application[] _apps = new Application[0];
        /// <summary>
        /// Stale subset of _apps, rebuilt by GetAllStaleAnalysedApplicationsWithGui.
        /// </summary>
        static Application[] _stale_apps;
        /// <summary>
        /// Maps each screen key to the hash that screen last received, so each screen learns on its
        /// own whether its view is current.
        /// </summary>
        static readonly Dictionary<string, string> _screen_hash = new Dictionary<string, string>();

        public static Application[] GetAllApplicationsWithGui(Form progress_parent, bool allow_cancel, string screen, out bool is_up_to_date)
        {
            // Cancellation is offered only when allow_cancel is true; the form is disposed on
            // every exit from the using block.
            using (var progress = new ServiceCallForm("Retrieving applications", allow_cancel))
            {
                try
                {
                    // Sends an empty id array together with the shared _app_hash; the up-to-date
                    // flag returned by the End call is read against that hash.
                    IAsyncResult ret = WebServiceFactory.ASMApplication.BeginReadApplicationAliases(UserProfile.Session, new int[] { }, _app_hash, new System.AsyncCallback(progress.ServiceFinished), null);

                    progress.ShowDialog(progress_parent, ret);

                    // A cancelled dialog aborts the pending call and raises CancelledException,
                    // which the first catch rethrows, so callers see the cancellation instead of
                    // an error dialog.
                    if (allow_cancel && progress.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMApplication.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }

                    // _app_hash is overwritten with the server's current hash even when nothing
                    // changed.
                    var apps =
                        WebServiceFactory.ASMApplication.EndReadApplicationAliases(ret, out _app_hash, out is_up_to_date);

                    // Only a changed list replaces the cache; null entries are skipped when
                    // unescaping.
                    if (!is_up_to_date)
                    {
                        foreach (var a in apps) if (a != null) a.unescape_strings();
                        _apps = apps;
                    }

                    // Example: the first call from screen A, with an empty hash, gets the list and
                    // hash H1, and because A is unknown the flag is false. A's next call with no
                    // server change gets true, since A last saw H1. A first call from screen B
                    // then gets false although the server reported no change. The server's flag
                    // decides whether the cache is refreshed; this one tells the caller whether to
                    // rebuild its view.
                    is_up_to_date = (_screen_hash.ContainsKey(screen) && _screen_hash[screen] == _app_hash);

                    // Recorded after the comparison, so the next call from this screen is compared
                    // against the hash just seen.
                    _screen_hash[screen] = _app_hash;

                    return _apps;

                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    {
                        // The retry after re-login reuses the same screen key and opens a new
                        // progress form.
                        return GetAllApplicationsWithGui(progress_parent, allow_cancel, screen, out is_up_to_date);
                    }
                    ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_retrieving_applications, e);
                }

                // After a reported error the out flag is forced to false and null is returned.
                is_up_to_date = false;
                return null;
            }
        }

        static void ApplicationFacade_ErrorHandler(string err_str, Exception se)
        {
            // Every error reported through this helper carries the same fixed source label,
            // together with the message and the exception.
            HandleError("BriveTor.ASM.Facades.ApplicationFacade.cs", err_str, se);
        }

        public static Application[] GetAllApplications(string screen, ref bool ret_is_up_to_date)
        {
            bool is_up_to_date;
            try
            {
                // Synchronous variant of GetAllApplicationsWithGui that shares its caches; here
                // the proxy updates _app_hash directly through ref, and a null answer becomes an
                // empty array.
                var applicationArray = WebServiceFactory.ASMApplication.Read(UserProfile.Session, new int[] {}, ref _app_hash, out is_up_to_date) ?? new Application[0];
                // A null answer with a changed flag therefore clears the cached list to an empty
                // array.
                if (!is_up_to_date)
                {
                    foreach (var a in applicationArray) if (a != null) a.unescape_strings();
                    _apps = applicationArray;
                }

                string old_hash;
                // Same per-screen rule as the GUI variant; TryGetValue does the lookup and the
                // fetch in one step.
                ret_is_up_to_date = (_screen_hash.TryGetValue(screen, out old_hash) && old_hash == _app_hash);

                _screen_hash[screen] = _app_hash;
                
                return _apps;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    // ret_is_up_to_date is passed on, so the retry sets it; on a non-timeout
                    // failure it keeps whatever value the caller passed in.
                    return GetAllApplications(screen, ref ret_is_up_to_date);
                }

                var err_str = Properties.Resources.There_were_errors_retrieving_applications;
                ApplicationFacade_ErrorHandler(err_str, se);
            }

            return null;
        }

        public static Application[] GetGroupApplications(int groupId)
        {
            try
            {
                // Reads the applications of group groupId.
                var applicationArray = WebServiceFactory.ASMApplicationGroup.ReadApplications(UserProfile.Session, groupId);

                // A null answer throws in this loop and is reported as an error, giving null.
                foreach (var app in applicationArray)
                {
                    if (app != null)
                        app.unescape_strings();
                }

                return applicationArray;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetGroupApplications(groupId);
                }

                // The message names the group id, for example "... for group 42".
                string err_str = "There were errors retrieving applications for group " + groupId;
                ApplicationFacade_ErrorHandler(err_str, se);
            }

            return null;
        }

        /// <summary>
        /// Given a list of group ids, return a string comma seperated representation
        /// </summary>
        public static string GetGroupsStringRepresentation(List<int> groupIds)
        {
            // Fetches every group of type Group; the query below keeps those whose Id is in
            // groupIds.
            var groups = GetAllGroups(ApplicationGroupType.Group);
            // Names come out in the server's order, not in the order of groupIds; ids with no
            // matching group are ignored, and an empty groupIds yields no names.
            var checkedGroups = from g in groups where groupIds.Contains(g.Id) select g.Name;
            return checkedGroups.IEnumerableToString(", ");   
        }
 
        public static ApplicationGroup[] GetAllGroups(ApplicationGroupType grouptype)
        {
            try
            {
                // Asks for the children of no parent with the final flag true; GetAllChildGroups
                // makes the same call with false and a given parent.
                return WebServiceFactory.ASMApplicationGroup.ReadChildGroups(UserProfile.Session, grouptype, null, true);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllGroups(grouptype);
                }

                // Formatting with an empty second argument leaves the resource message followed by
                // a single space.
                var err_str = String.Format("{0} {1}", Common.Facades.Resource.ApplicationFormGroupsInitialisationErrorMessage, "");
                ApplicationFacade_ErrorHandler(err_str, se);

                // After the dialog-based report, the fault also goes to handle_service_exception;
                // anything thrown there leaves this method instead of the empty array.
                WebServiceFactory.handle_service_exception("ASMApplicationGroup.ReadChildGroups", se);

                // An empty array rather than null, so callers can iterate without a null check.
                return new ApplicationGroup[0];
            }
        }

        public static ApplicationGroup GetSingleGroup(int groupId)
        {
            try
            {
                return WebServiceFactory.ASMApplicationGroup.ReadSingleGroup(UserProfile.Session, groupId);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetSingleGroup(groupId);
                }

                var err_str = String.Format("{0} {1}", Common.Facades.Resource.ApplicationFormGroupsInitialisationErrorMessage, "");
                ApplicationFacade_ErrorHandler(err_str, se);

                WebServiceFactory.handle_service_exception("ASMApplicationGroup.ReadSingleGroup", se);

                // A default-constructed group is returned on failure, so callers can't detect
                // failure with a null test.
                return new ApplicationGroup();
            }
        }

        public static ApplicationGroup[] GetAllChildGroups(ApplicationGroupType grouptype, int? groupId)
        {
            try
            {
                // A null groupId reads the top level, which is where the path walks start.
                return WebServiceFactory.ASMApplicationGroup.ReadChildGroups(UserProfile.Session, grouptype, groupId, false);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllChildGroups(grouptype, groupId);
                }

                var err_str = String.Format("{0} {1}", Common.Facades.Resource.ApplicationFormGroupsInitialisationErrorMessage, "");
                ApplicationFacade_ErrorHandler(err_str, se);

                WebServiceFactory.handle_service_exception("ASMApplicationGroup.ReadChildGroups", se);

                return new ApplicationGroup[0];
            }
        }

        public static ApplicationGroup[] GetAllApplicationGroups(ApplicationGroupType grouptype)
        {
            try
            {
                // Reads groups of the given type with an empty id array; unlike the other group
                // reads, failure gives null here.
                return WebServiceFactory.ASMApplicationGroup.Read(UserProfile.Session, grouptype, new int[0]);

            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllApplicationGroups(grouptype);
                }

                var err_str = String.Format("{0} {1}", Common.Facades.Resource.ApplicationFormGroupsInitialisationErrorMessage, "");
                ApplicationFacade_ErrorHandler(err_str, se);
                return null;
            }
        }

        public static bool AddApplicationsToGroup(int applicationGroupId, int[] applicationId)
        {
            try
            {
                // The server change happens first; the user's selection is updated only after it
                // succeeds.
                WebServiceFactory.ASMApplicationGroup.AddApplications(UserProfile.Session, applicationGroupId, applicationId);
                // An exception from the selection update is also caught below, so false or a retry
                // can follow a server add that has already gone through.
                AddAppsToSelection(applicationGroupId, applicationId);
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return AddApplicationsToGroup(applicationGroupId, applicationId);
                }
                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_adding_applications_to_the_group, se);
            }

            return false;
        }

        /// <summary>
        /// Creates a new application group.
        /// </summary>
        /// <param name="group">The application group to create.</param>
        public static ApplicationGroup CreateNewGroup(ApplicationGroup group)
        {
            try
            {
                // The group is sent as a one-element array; the first returned item carries the
                // server's copy of it, including its Id, which CreateOrGetGroupByPath uses as the
                // next parent.
                ApplicationGroup[] returneditems = WebServiceFactory.ASMApplicationGroup.Create(UserProfile.Session, new[] { group });
                // A null or empty answer maps to null.
                return returneditems != null && returneditems.Length > 0 ? returneditems[0] : null;

            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return CreateNewGroup(group);
                }

                var err_str = String.Format("{0} {1}", Common.Facades.Resource.ApplicationFormNewGroupErrorMessage, "");
                ApplicationFacade_ErrorHandler(err_str, se);
            }

            return null;
        }

        public static bool UpdateApplicationGroup(ApplicationGroup group)
        {
            try
            {
                WebServiceFactory.ASMApplicationGroup.Update(UserProfile.Session, new[] { group });
                // True means the call returned without an exception; no answer from the service is
                // examined.
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return UpdateApplicationGroup(group);
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_updating_the_group_details, se);
            }

            return false;
        }

        public static bool DeleteGroupAndChildren(int id)
        {
            try
            {
                // Deletes the single group through the same bulk delete that
                // DeleteGroupsAndChildren uses.
                WebServiceFactory.ASMApplicationGroup.Delete(UserProfile.Session, new[] { id });
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return DeleteGroupAndChildren(id);
                }

                string err_str = Properties.Resources.There_were_errors_deleting_the_group;
                ApplicationFacade_ErrorHandler(err_str, se);
            }
            return false;
        }

        public static bool DeleteGroupsAndChildren(int[] ids)
        {
            try
            {
                // The inner handler converts SOAP faults before the outer one decides on a retry,
                // so the timeout check sees the converted exception.
                try
                {
                    WebServiceFactory.ASMApplicationGroup.Delete(UserProfile.Session, ids);
                    return true;
                }
                catch (System.Web.Services.Protocols.SoapException inner_soap_exception)
                {
                    XMLExceptionWrapper.unwrap_and_throw(inner_soap_exception);
                    throw;
                }
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return DeleteGroupsAndChildren(ids);
                }
                else
                {
                    // Non-timeout failures are rethrown to the caller; this method returns true or
                    // throws, never false.
                    throw;
                }
            }
        }

        public static bool RemoveAppsFromGroup(int groupId, int[] apps)
        {
            try
            {
                WebServiceFactory.ASMApplicationGroup.RemoveApplications(UserProfile.Session, groupId, apps);
                // Mirrors AddApplicationsToGroup: the selection is trimmed only after the server
                // removal has succeeded.
                RemoveAppsFromSelection(groupId, apps);
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return RemoveAppsFromGroup(groupId, apps);
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_removing_applications_from_group, se);
            }

            return false;
        }

        public static bool DeleteFromGroup(int id, int[] apps)
        {
            try
            {
                // Same server call as RemoveAppsFromGroup, but the user's selection is left
                // unchanged.
                WebServiceFactory.ASMApplicationGroup.RemoveApplications(UserProfile.Session, id, apps);
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return DeleteFromGroup(id, apps);
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_deleting_applications_from_a_group, se);
            }

            return false;
        }

        public static bool UpdateApplicationGroups(int oldGroupId, int[] apps, int newGroupId)
        {
            try
            {
                // If Groups are changed in a loop, when the selection is updated as the service is called, the 
                // group list is not updated in time.  So updating the selection first.

                AddAppsToSelection(newGroupId, apps);
                // If the service call below then fails, the selection has already been moved to
                // the new group.
                RemoveAppsFromSelection(oldGroupId, apps);

                // The service's boolean answer is returned unchanged.
                return WebServiceFactory.ASMApplicationGroup.UpdateApplicationGroup(UserProfile.Session, oldGroupId, apps, newGroupId);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return UpdateApplicationGroups(oldGroupId, apps, newGroupId);
                }

                string err_str = Properties.Resources.There_were_errors_updating_the_applications_group;
                ApplicationFacade_ErrorHandler(err_str, se);
            }

            return false;
        }
        
        private static void AddAppsToSelection(int applicationGroupId, IEnumerable<int> apps)
        {
            // Reads the groups in the current user's selection on every call; this lookup has no
            // error handling of its own, so failures reach the calling method's catch.
            var allowedGroups = WebServiceFactory.ASMUser.ReadSelectedApplicationGroups(UserProfile.Session,UserProfile.UserInfo.Id);

            // The selection changes only when the target group is one of those selected groups.
            if (allowedGroups.Select(x => x.Id).Contains(applicationGroupId))
            {
                var currentList = UserFacade.GetUserApplicationList();
                var selection = currentList.ToList();
                // Union also drops duplicates: current [3,5,5] with apps [5,7] becomes [3,5,7].
                selection = selection.Union(apps).ToList();
                UserFacade.SetUserApplicationList(selection);
            }
        }

        private static void RemoveAppsFromSelection(int applicationGroupId, IEnumerable<int> apps)
        {
            var allowedGroups = WebServiceFactory.ASMUser.ReadSelectedApplicationGroups(UserProfile.Session, UserProfile.UserInfo.Id);
            
            if (allowedGroups.Select(x => x.Id).Contains(applicationGroupId))
            {                
                var currentList = UserFacade.GetUserApplicationList();
                var selection = currentList.ToList();
                // Except removes the given ids and deduplicates the rest: [3,5,5,7] minus [5]
                // becomes [3,7].
                selection = selection.Except(apps).ToList();
                UserFacade.SetUserApplicationList(selection);
            }
        }

        public static bool UpdateGroupParent(int group_id, int? new_parent_id)
        {
            try
            {
                // A null new_parent_id is passed through as is; in GetAllChildGroups a null parent
                // stands for the top level.
                WebServiceFactory.ASMApplicationGroup.UpdateGroupParent(UserProfile.Session, group_id, new_parent_id);
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return UpdateGroupParent(group_id, new_parent_id);
                }

                string err_str = Properties.Resources.There_were_errors_updating_the_applications_group;
                ApplicationFacade_ErrorHandler(err_str, se);
            }

            return false;
        }

        public static int[] GetApplicationsIds(Application[] apps)
        {
            // A null input yields an empty array instead of throwing.
            var len = (apps != null ? apps.Length : 0);
            var appIds = new int[len];
            if (appIds.Length > 0 && apps != null)
            {
                for (int i = 0; i < apps.Length; i++)
                {
                    // Same as apps[i].Id; a null entry throws NullReferenceException.
                    appIds[i] = ((Application)apps.GetValue(i)).Id;
                }
            }

            return appIds;
        }

        public static int[] ConvertGUIDListToApplicationSids(List<string> guidlist)
        {
            try
            {
                // Sends the whole list in one request; null is returned after a reported failure.
                return WebServiceFactory.ASMApplication.ConvertGUIDListToAppSIDs(UserProfile.Session, guidlist.ToArray());
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return ConvertGUIDListToApplicationSids(guidlist);
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_updating_the_applications_group, se);
            }

            return null;
        }

        public static List<string> FilterGuidsByFingerprints(List<string> guidList)
        {
            try
            {
                return WebServiceFactory.ASMApplication.FilterGuidsByFingerprints(UserProfile.Session, guidList.ToArray())
                    .ToList();
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return FilterGuidsByFingerprints(guidList);
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_was_error_checking_applications_against_fingerprints, se);
            }

            // On failure the input list itself is returned unfiltered, so a caller can't tell a
            // failed filter from one that kept every GUID.
            return guidList;
        }

        public static int[] CreateNewAttribute(Service.Attribute attrib)
        {
            try
            {
                var attribArray = new Service.Attribute[1];
                attribArray[0] = attrib;
                // Exceptions here are discarded without any report.
                WebServiceFactory.ASMAttribute.Create(UserProfile.Session, attribArray);
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        public static int CreateGenericAttribute(Service.Attribute attrib)
        {
            try
            {
                // The service's int result is returned; any exception is discarded and 0 is
                // returned.
                return WebServiceFactory.ASMAttribute.CreateGenericAttribute(UserProfile.Session, attrib);
            }
            catch (Exception)
            {
                // do nothing                
            }
            return 0;
        }

        public static Service.Attribute[] ReadAttribute(string entityType, int id)
        {
            try
            {
                // The single id is wrapped in a one-element array for the list-based Read call.
                var id_array = new int[1];
                id_array[0] = id;
                return WebServiceFactory.ASMAttribute.Read(UserProfile.Session, entityType, id_array);
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        public static Service.Attribute[] ReadAttribute(string entityType, List<int> identifier)
        {
            try
            {
                // A null identifier list is sent as a null array rather than an empty one.
                int[] identifierList = null;
                if (identifier != null)
                {
                    identifierList = identifier.ToArray();
                }
                return WebServiceFactory.ASMAttribute.Read(UserProfile.Session, entityType, identifierList);
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        public static List<Service.Attribute> ReadAttributeNamesForEntityType(string EntityType)
        {
            try
            {
                List<Service.Attribute> attribList = new List<Service.Attribute>();
                // A null answer gives an empty list; null from this method means the call threw.
                var attributes = WebServiceFactory.ASMAttribute.ReadAttributeNamesForEntityType(UserProfile.Session, EntityType);
                if (attributes != null)
                {
                    foreach (Service.Attribute a in attributes)
                    {
                        attribList.Add(a);
                    }
                }
                return attribList;
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        public static List<string> ReadAllEntityTypes()
        {
            try
            {
                List<string> entityTypes = new List<string>();
                // Same null handling: an empty list for a null answer, null for an exception.
                var entTypes = WebServiceFactory.ASMAttribute.ReadAllEntityTypes(UserProfile.Session);
                if (entTypes != null)
                {
                    foreach (string e in entTypes)
                    {
                        entityTypes.Add(e);
                    }
                }
                return entityTypes;
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        /// <summary>
        /// Given an Entity Type and Id, return the attributes for this entity
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="entityId"></param>
        /// <returns></returns>
        public static List<Service.Attribute> ReadAttributesForEntityType(string entityType, int entityId)
        {
            try
            {
                List<Service.Attribute> attribList = new List<Service.Attribute>();
                // Callers such as GetDisplayableAttributesForApplicationGroup iterate the result
                // directly, so the null returned after an exception would throw there.
                var attributes = WebServiceFactory.ASMAttribute.ReadAttributesForEntityType(UserProfile.Session, entityType, entityId);
                if (attributes != null)
                {
                    foreach (Service.Attribute a in attributes)
                    {
                        attribList.Add(a);
                    }
                }
                return attribList;
            }
            catch (Exception)
            {
                // do nothing                
            }
            return null;
        }

        public static bool DeleteAttribute(string entityType, int entityId)
        {
            var id = new int[1];
            id[0] = entityId;
            try
            {
                var arr = WebServiceFactory.ASMAttribute.Delete(UserProfile.Session, entityType, id);
                // True only for a non-null, non-empty answer; an empty answer or an exception
                // gives false.
                if (arr != null)
                {
                    if (arr.Length > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                //do nothing
            }

            return false;
        }

        public static bool DeleteAttributeByName(string entityType, string attributeName)
        {
            try
            {
                // Same rule as DeleteAttribute(entityType, entityId): only a non-empty array
                // counts as success.
                var arr = WebServiceFactory.ASMAttribute.DeleteAttributeByName(UserProfile.Session, entityType, attributeName);
                if (arr != null)
                {
                    if (arr.Length > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                //do nothing
            }

            return false;
        }

        public static bool DeleteAttribute(string entityType, int entityId, string attributeName, string attributeIdentifier)
        {
            try
            {
                // No timeout retry here; every exception goes through wrap_and_throw and is
                // rethrown if that call returns.
                return WebServiceFactory.ASMAttribute.DeleteAttribute(UserProfile.Session, entityType, entityId, attributeName, attributeIdentifier);
            }
            catch (Exception se)
            {
                XMLExceptionWrapper.wrap_and_throw(se);
                throw;
            }
        }

        public static string[] GetDisplayableAttributesForApplicationGroup(ApplicationGroup appGroup)
        {
            // The entity type "applicationgroup" matches what CreateAttribute(ApplicationGroup,
            // ...) sets, so attributes built that way are the ones listed here.
            var attribs = ReadAttributesForEntityType("applicationgroup", appGroup.Id);
            List<string> attribString = new List<string>();
            foreach (Service.Attribute attrib in attribs)
            {
                // Only the names are kept, in the service's order.
                attribString.Add(attrib.Name);
            }
            return attribString.ToArray();
        }

        public static List<AttributeInfo> GetDisplayableAttributeInfosForApplicationGroup(ApplicationGroup appGroup)
        {
            var attribs = ReadAttributesForEntityType("applicationgroup", appGroup.Id);
            List<AttributeInfo> attribList = new List<AttributeInfo>();

            foreach (var attrib in attribs)
            {
                // Keeps the name and description and drops the other attribute fields.
                var attribInfo = new AttributeInfo(attrib.Name, attrib.Description);
                attribList.Add(attribInfo);
            }
            return attribList;
        }

        public static Service.Attribute CreateAttribute(ApplicationGroup group, string name, string description, bool isSystem)
        {
            // Built locally only; nothing reaches the server until a caller passes it to a create
            // method. Example: group "Office" with name "Suite" gives the identifier
            // "applicationgroup.Office.Suite".
            var attrib = new Service.Attribute
                {
                    Name = name,
                    Description = description,
                    IsSystem = isSystem,
                    EntityType = "applicationgroup",
                    EntityId = group.Id,
                    EntityName = group.Name,
                    Identifier = string.Format("applicationgroup.{0}.{1}",group.Name,name),
                    AttributeType = "string",
                    Data = "0",
                    IsActive = true,
                    LongIdentifier = "",
                    IsModified = false
                };
            return attrib;
        }

        public static Service.Attribute CreateAttribute(Application application, string name, string description, bool isSystem)
        {
            // Unlike the group overload, the identifier is built from the application's name and
            // VersionNumber, not from the attribute name: application "Reader" with version "9"
            // gives "application.Reader.9", so every attribute built for that application gets the
            // same Identifier.
            var attrib = new Service.Attribute
                {
                    Name = name,
                    Description = description,
                    IsSystem = isSystem,
                    EntityType = "application",
                    EntityId = application.Id,
                    EntityName = application.Name,
                    Identifier = "application." + application.Name + "." + application.VersionNumber,
                    AttributeType = "string",
                    Data = "0",
                    IsActive = true,
                    LongIdentifier = "",
                    IsModified = false
                };
            return attrib;
        }

        public static string CommaDelimitedApplicationGroupAttributes(string[] attribs)
        {
            List<string> attribList = new List<string>();
            // Null and empty arrays both give an empty string; otherwise the names are copied and
            // formatted by BuildCommaDelimitedApplicationGroupAttributes.
            if (attribs != null)
            {
                if (attribs.Length > 0)
                {
                    foreach (string attrib in attribs)
                    {
                        attribList.Add(attrib);
                    }
                    return BuildCommaDelimitedApplicationGroupAttributes(attribList);
                }
            }
            return string.Empty;
        }

        public static string CommaDelimitedApplicationGroupAttributes(List<AttributeInfo> attribs)
        {
            // A null list throws here; an empty one gives an empty string.
            if (attribs.Count > 0)
            {
                List<string> attribList = new List<string>();
                foreach (AttributeInfo attrib in attribs)
                {
                    attribList.Add(attrib.Name);
                }
                return BuildCommaDelimitedApplicationGroupAttributes(attribList);
            }
            return string.Empty;
        }

        private static string BuildCommaDelimitedApplicationGroupAttributes(List<string> attribs)
        {
            StringBuilder list = new StringBuilder();
            if (attribs.Count > 0)
            {
                // Example: ["Suite", "Middleware"] becomes " [ Suite,Middleware ]", with a leading
                // space and no space after the commas; a single name gives " [ Suite ]".
                list.Append(" [ ");
                for (int i = 0; i < attribs.Count; i++)
                {
                    list.Append(attribs[i]);
                    // No comma is added after the last item.
                    if (i < attribs.Count - 1)
                    {
                        list.Append(",");
                    }
                }
                list.Append(" ]");
            }
            // An empty list produces an empty string.
            return list.ToString();
        }

        public static AttributeInfo GetDefaultMiddlewareAttribute()
        {
            // A new AttributeInfo is built on each call, so changing one doesn't affect other
            // callers.
            return new AttributeInfo("Middleware", "This component is considered a middleware component");
        }
        
        public static AttributeInfo GetDefaultSuiteAttribute()
        {
            return new AttributeInfo("Suite", "This group is a suite");
        }

        public static AttributeInfo GetDefaultFamilyAttribute()
        {
            return new AttributeInfo("Familly", "This group is a familly");
        }


        /// <summary>
        /// Sets the display name of an application
        /// </summary>
        /// <param name="app_sid">The identifier for the application</param>
        /// <param name="product_name">Display Product Name </param>
        /// <param name="manufacturer">Display Manufacturer Name </param>
        /// <param name="version_string">Display Version String </param>
        public static void SetApplicationAlias(int app_sid, string product_name, string manufacturer, string version_string)
        {
            try
            {
                // Sets the display product name, manufacturer and version of one application on
                // the server.
                WebServiceFactory.ASMApplication.SetApplicationAlias(UserProfile.Session, app_sid, product_name, manufacturer, version_string);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    SetApplicationAlias(app_sid, product_name, manufacturer, version_string);
                    // Returns right after the retry, so the retry's outcome isn't followed by an
                    // error report for the first attempt.
                    return;
                }

                var err_str = Properties.Resources.There_were_errors_attempting_to_rename_the_application;
                ApplicationFacade_ErrorHandler(err_str, e);
            }
        }

        /// <summary>
        /// Clears the alias of the application for any display names
        /// </summary>
        /// <param name="app_sid">The identifier for the application whose alias is to be cleared</param>
        public static void ClearApplicationAlias(int app_sid)
        {
            try
            {
                // No timeout retry here; any failure, a timeout included, is reported at once.
                WebServiceFactory.ASMApplication.ClearApplicationAlias(UserProfile.Session, app_sid);
            }
            catch (Exception e)
            {
                var err_str = Properties.Resources.There_were_errors_reverting_to_the_imported_values;
                ApplicationFacade_ErrorHandler(err_str, e);
            }
        }

        /// <summary>
        /// Retrieves the application alias for any application sid(s) supplied
        /// </summary>
        /// <param name="appSids">The application sids to fetch the alias(s) for</param>
        /// <returns>An array of applications which match the supplied application sids with any display names supplied</returns>

        public static Application[] ReadApplicationAlias(params int[] appSids)
        {
            bool notsupported;
            string aempty;
            try
            {
                // An empty hash is sent each time, and the proxy's ref update lands in this local
                // rather than in the shared _app_hash.
                aempty = String.Empty;
                // With no ids given, params passes an empty array to the service.
                var applicationArray = WebServiceFactory.ASMApplication.ReadApplicationAliases(UserProfile.Session, appSids, ref aempty, out notsupported);
                if (applicationArray != null)
                {
                    // Unlike the cached readers, this loop doesn't skip null entries; a null one
                    // throws, and the method reports an error and returns null.
                    foreach (var app in applicationArray)
                        app.unescape_strings();
                }
                return applicationArray;
            }
            catch (Exception e)
            {
                ApplicationFacade_ErrorHandler("There were errors retrieving application aliases.", e);
            }
            return null;
        }

        /// <summary>
        /// Sets the display name of a fingerprint to take the application name and version fields
        /// </summary>
        /// <param name="fp_id">The identifier for the fingerprint</param>
        /// <param name="product_name">Display Product Name </param>
        /// <param name="manufacturer">Display Manufacturer Name </param>
        /// <param name="version_string">Display Version String </param>

        public static void SetFingperprintAlias(int fp_id, string product_name, string manufacturer, string version_string)
        {
           // Shows a centred modal progress form while the rename runs asynchronously.
           using (var progress = new ServiceCallForm("Updating application display details...", false))
            {
                try
                {
                    progress.StartPosition = FormStartPosition.CenterScreen;
                    IAsyncResult ret = WebServiceFactory.ASMApplication.BeginSetFingerprintAlias(UserProfile.Session, fp_id, product_name, manufacturer, version_string, progress.ServiceFinished, null);
                    progress.ShowDialog(null, ret);
                    // A cancel result aborts the pending call and throws CancelledException, which
                    // the next catch passes to the caller unchanged.
                    if (progress.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMApplication.CancelAsync(null);                        
                        throw new ServiceCallForm.CancelledException();
                    }
                    // End completes the call and passes any server fault to the handler below.
                    WebServiceFactory.ASMApplication.EndSetFingerprintAlias(ret);                   
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    {
                        SetFingperprintAlias(fp_id, product_name, manufacturer, version_string);
                        // Returning right after the retry keeps the first attempt's fault from
                        // being reported.
                        return;
                    }
                    var errStr = Properties.Resources.There_were_errors_attempting_to_rename_the_application;
                    ApplicationFacade_ErrorHandler(errStr, e);
                }
            }
        }


        /// <summary>
        /// Clears the display name of a fingerprint
        /// </summary>
        /// <param name="fp_id">The identifier for the fingerprint whose display name is to be cleared</param>

        public static void ClearFingerprintAlias(int fp_id)
        {
           using (var progress = new ServiceCallForm("Updating application display details...", false))
            {
                try
                {
                    progress.StartPosition = FormStartPosition.CenterScreen;
                    IAsyncResult ret = WebServiceFactory.ASMApplication.BeginClearFingerprintAlias(UserProfile.Session, fp_id, progress.ServiceFinished, null);
                    progress.ShowDialog(null, ret);
                    if (progress.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMApplication.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }
                    // Completes the clear and rethrows any server fault into the generic handler.
                    WebServiceFactory.ASMApplication.EndClearFingerprintAlias(ret);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    {
                        ClearFingerprintAlias(fp_id);
                        return;
                    }
                    var errStr = Properties.Resources.There_were_errors_reverting_to_the_imported_values;
                    ApplicationFacade_ErrorHandler(errStr, e);
                }
            }
        }
        
        public static string ASMDatabase()
        {
            try
            {
                return "failbot";
            }
            catch
            {
                return "failbot";
            }
        }

        /// <summary>
        /// Uses the services combinitorial API to refresh any outstanding missing image pair data requests
        /// </summary>
        public static void RefreshUnanalysedImageCombinations(bool use_gui)
        {
            try
            {
                // A progress form exists only when use_gui is true; without one, no completion
                // callback is registered.
                var progress = use_gui ? new ServiceCallForm("Refreshing Unanalysed Image Combinations", false) : null;
                var begin_result = WebServiceFactory.ASMApplication.BeginRefreshUnanalysedApplicationImageCombinations(
                    UserProfile.Session, use_gui ? new System.AsyncCallback(progress.ServiceFinished) : null, null);

                if (progress != null)
                {
                    progress.ShowDialog(null, begin_result);
                    // Disposed by hand, since the form isn't in a using block.
                    progress.Dispose();
                }

                // Without a form nothing has waited yet, so End blocks here until the refresh
                // completes.
                WebServiceFactory.ASMApplication.EndRefreshUnanalysedApplicationImageCombinations(begin_result);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    // The retry passes false, so the second attempt runs without a progress form
                    // whatever use_gui was.
                    RefreshUnanalysedImageCombinations(false);
                    return;
                }

                ApplicationFacade_ErrorHandler(Properties.Resources.There_were_errors_refreshing_unanalysed_application_image_combinations, e);
            }
        }

        public static List<AttributePickList> GetAllAttributePickLists()
        {
            var list = new List<AttributePickList>();

            try
            {
                var attributePickLists = WebServiceFactory.ASMAttribute.GetAllAttributePickLists(UserProfile.Session);
                // A null answer makes ToList throw, which is reported and leaves the empty list.
                list = attributePickLists.ToList();
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetAllAttributePickLists();
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_retrieving_the_attribute_lists, exception.Message);
                }
            }

            return list;
        }

        /// <summary>
        /// Set the order in which a list item appears in the list
        /// </summary>
        public static void SetAttributeListValueOrder(int pick_value_id, int new_order)
        {
            try
            {
                // Sends the new order value for one list item to the service.
                WebServiceFactory.ASMAttribute.SetAttributeListValueOrder(UserProfile.Session, pick_value_id, new_order);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    SetAttributeListValueOrder(pick_value_id, new_order);
                }

                try
                {
                    MethodBase _Method = new StackFrame().GetMethod();
                    WebServiceFactory.handle_service_exception(_Method.DeclaringType.FullName, se);
                }
                catch (Exception exception)
                {
                    BaseFacade.ShowWarningMessageDialog(Properties.Resources.There_was_an_error_setting_the_order_of_attribute_list_values, exception.Message);
                }
            }
        }

        /// <summary>
        /// Sets a selection for a list of applications based on the selection (group/fingerprint/application) the supplied selection name
        /// </summary>
        /// <param name="applicationIds">List of Application Ids</param>
        /// <param name="selectionName">The name of the group/fingerprint/application</param>
        /// <returns>An application Id of a fingerprint if there is a single match</returns>
        public static int SetSelectionByName(List<int> applicationIds, string selectionName)
        {
            using (var progress = new ServiceCallForm("Setting selection", false))
            {
                try
                {
                    // The form is created and given the completion callback but never shown, so
                    // End below blocks the calling thread until the server answers.
                    var ret = WebServiceFactory.ASMApplication.BeginSetSelectionByName(UserProfile.Session, applicationIds.ToArray(), selectionName, 
                        new AsyncCallback(progress.ServiceFinished), null);
                    var result = WebServiceFactory.ASMApplication.EndSetSelectionByName(ret);
                    return result;
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.Exception("BriveTor.ASM.Facades.ApplicationFacade.SetSelectionByName", e);
                    // int.MaxValue is the failure marker, returned after the exception is logged;
                    // there is no timeout retry and no dialog.
                    return int.MaxValue;
                }
            }
        }

        /// <summary>
        /// Sets a selection for a list of applications based on the supplied selection
        /// </summary>
        /// <param name="applicationIds">List of Application Ids</param>
        /// <param name="selection">The types of selections (group/fingerprint/application)</param>
        /// <returns>An application Id of a fingerprint if there is a single match</returns>
        public static int SetSelection(List<int> applicationIds, Selection selection)
        {
            using (var progress = new ServiceCallForm("Setting selection", false))
            {
                try
                {
                    var ret = WebServiceFactory.ASMApplication.BeginSetSelection(UserProfile.Session, applicationIds.ToArray(), selection,
                        new AsyncCallback(progress.ServiceFinished), null);
                    var result = WebServiceFactory.ASMApplication.EndSetSelection(ret);
                    return result;
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.Exception("BriveTor.ASM.Facades.ApplicationFacade.SetSelection", e);
                    // Same int.MaxValue failure marker as SetSelectionByName.
                    return int.MaxValue;
                }
            }
        }

        /// <summary>
        /// Given a selection, return a list of Application Ids
        /// </summary>
        /// <param name="selection">The types of selections to return (group/fingerprint/application)</param>
        /// <returns>List of Application Ids</returns>
        public static List<int> GetSelection(Selection selection)
        {
            using (var progress = new ServiceCallForm("Getting selection", false))
            {
                try
                {
                    var ret = WebServiceFactory.ASMApplication.BeginGetSelection(UserProfile.Session, selection, new AsyncCallback(progress.ServiceFinished), null);
                    var result = WebServiceFactory.ASMApplication.EndGetSelection(ret);
                    // A null result makes ToList throw, which is logged and gives the empty list.
                    return result.ToList();
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.Exception("BriveTor.ASM.Facades.ApplicationFacade.GetSelection", e);
                    // An empty list is returned for any failure, so an empty result doesn't prove
                    // the selection is empty.
                    return new List<int>();
                }
            }
        }

        /// <summary>
        /// Returns a list of application ids which match a selection based on the group/fingerprint/application name supplied
        /// </summary>
        /// <param name="selectionName">The name of the group/fingerprint/application</param>
        /// <returns>List of Application Ids</returns>
        public static List<int> GetSelectionByName(string selectionName)
        {
            using (var progress = new ServiceCallForm("Getting selection", false))
            {
                try
                {
                    var ret = WebServiceFactory.ASMApplication.BeginGetSelectionByName(UserProfile.Session, selectionName, new AsyncCallback(progress.ServiceFinished), null);
                    var result = WebServiceFactory.ASMApplication.EndGetSelectionByName(ret);
                    return result.ToList();
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.Exception("BriveTor.ASM.Facades.ApplicationFacade.SetSelectionByName", e);
                    // Failure is logged and an empty list returned, as in GetSelection.
                    return new List<int>();
                }
            }
        }
    }
}
