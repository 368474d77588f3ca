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
    /// The web service over ApplicationGroupAdmin.
    /// </summary>
    [WebService(Namespace = "http://tools.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMApplicationGroup : WebService
    {
        [WebMethod]
        public Objects.ApplicationGroup ReadSingleGroup(string token, int group_id)
        {
            try
            {
                return ApplicationGroupAdmin.ReadSingleGroup(token, group_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler cannot see whether wrap_and_throw returns, so this rethrow closes
                // the path. If the call does return, the original exception goes on with its stack
                // trace.
                throw;
            }
        }

        /// <summary>
        /// A null parentgroupid and the readall flag are forwarded as given; their meaning lies in
        /// ApplicationGroupAdmin.ReadChildGroups.
        /// </summary>
        [WebMethod]
        public List<Objects.ApplicationGroup> ReadChildGroups(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, int? parentgroupid, bool readall)
        {
            try
            {
                return ApplicationGroupAdmin.ReadChildGroups(token, grouptype, parentgroupid, readall);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Read and ReadFilteredOrderedPaged both call ApplicationGroupAdmin.Read overloads. The
        /// separate names exist because ASMX web methods cannot be overloaded by name.
        /// </summary>
        [WebMethod]
        public List<Objects.ApplicationGroup> Read(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, List<int> application_group_ids)
        {
            try
            {
                return ApplicationGroupAdmin.Read(token, grouptype, application_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// As in the application service, filter_value is an object whose expected type follows
        /// filterBy. count and offset are not checked here.
        /// </summary>
        [WebMethod]
        public List<Objects.ApplicationGroup> ReadFilteredOrderedPaged(string token, Objects.ApplicationGroup.ApplicationGroupType type, Objects.ApplicationGroupFilterBy filterBy, object filter_value, Objects.ApplicationGroupFilterBy orderBy, int count, int offset)
        {
            try
            {
                return ApplicationGroupAdmin.Read(token, type, filterBy, filter_value, orderBy, count, offset);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The list returned is the one ApplicationGroupAdmin gives back, not the list the client
        /// sent.
        /// </summary>
        [WebMethod]
        public List<Objects.ApplicationGroup> Create(string token, List<Objects.ApplicationGroup> application_groups)
        {
            try
            {
                return ApplicationGroupAdmin.Create(token, application_groups);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Delete(string token, List<int> application_group_ids)
        {
            try
            {
                ApplicationGroupAdmin.Delete(token, application_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Update(string token, List<Objects.ApplicationGroup> application_group_details)
        {
            try
            {
                ApplicationGroupAdmin.Update(token, application_group_details);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Application> ReadApplications(string token, int application_group_id)
        {
            try
            {
                // Applications are escaped here as in ASMApplication.Read, so the same client
                // unescape step applies. Null lists and entries pass through.
                List<Objects.Application> apps = ApplicationGroupAdmin.ReadApplications(token, application_group_id);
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
        public void AddApplications(string token, int application_group_id, List<int> application_ids)
        {
            try
            {
                ApplicationGroupAdmin.AddApplications(token, application_group_id, application_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The FromQueue form takes only a queue item id. AddApplicationsToMultipleGroups takes the
        /// groups and GUID identifiers directly. Both return the admin's int result unchanged.
        /// </summary>
        [WebMethod]
        public int AddApplicationsToMultipleGroups_FromQueue(string token, int queue_item_id)
        {
            try
            {
                return ApplicationGroupAdmin.AddApplicationsToMultipleGroups_FromQueue(token, queue_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int AddApplicationsToMultipleGroups(string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            try
            {
                return ApplicationGroupAdmin.AddApplicationsToMultipleGroups(token, application_group_id_list, guid_identifiers);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void RemoveApplications(string token, int application_group_id, List<int> application_ids)
        {
            try
            {
                ApplicationGroupAdmin.RemoveApplications(token, application_group_id, application_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// This single-group web method calls the plural UpdateApplicationGroups. new_group_id and
        /// application_ids go through unchanged, and the bool result is passed back.
        /// </summary>
        [WebMethod]
        public bool UpdateApplicationGroup(string token, int application_group_id, List<int> application_ids, int new_group_id)
        {
            try
            {
                return ApplicationGroupAdmin.UpdateApplicationGroups(token, application_group_id, application_ids, new_group_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// A null new_parent_id is forwarded as null rather than turned into a default id.
        /// </summary>
        [WebMethod]
        public void UpdateGroupParent(string token, int group_id, int? new_parent_id)
        {
            try
            {
                ApplicationGroupAdmin.UpdateGroupParent(token, group_id, new_parent_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Keyed by sticky_application_id, unlike AddApplications and RemoveApplications, which
        /// take application_ids.
        /// </summary>
        [WebMethod]
        public List<Objects.ApplicationGroup> ReadApplicationGroups(string token, int sticky_application_id, Objects.ApplicationGroup.ApplicationGroupType filter)
        {
            try
            {
                return ApplicationGroupAdmin.ReadApplicationGroups(token, sticky_application_id, filter);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
