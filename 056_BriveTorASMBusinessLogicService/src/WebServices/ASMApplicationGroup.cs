using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
            return ApplicationGroupAdmin.ReadSingleGroup(token, group_id);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> ReadChildGroups(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, int? parentgroupid, bool readall)
        {
            return ApplicationGroupAdmin.ReadChildGroups(token, grouptype, parentgroupid, readall);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> Read(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, List<int> application_group_ids)
        {
            return ApplicationGroupAdmin.Read(token, grouptype, application_group_ids);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> ReadFilteredOrderedPaged(string token, Objects.ApplicationGroup.ApplicationGroupType type, Objects.ApplicationGroupFilterBy filterBy, object filter_value, Objects.ApplicationGroupFilterBy orderBy, int count, int offset)
        {
            return ApplicationGroupAdmin.Read(token, type, filterBy, filter_value, orderBy, count, offset);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> Create(string token, List<Objects.ApplicationGroup> application_groups)
        {
            return ApplicationGroupAdmin.Create(token, application_groups);
        }

        [WebMethod]
        public void Delete(string token, List<int> application_group_ids)
        {
            ApplicationGroupAdmin.Delete(token, application_group_ids);
        }

        [WebMethod]
        public void Update(string token, List<Objects.ApplicationGroup> application_group_details)
        {
            ApplicationGroupAdmin.Update(token, application_group_details);
        }

        [WebMethod]
        public List<Objects.Application> ReadApplications(string token, int application_group_id)
        {
            return ApplicationGroupAdmin.ReadApplications(token, application_group_id);
        }

        [WebMethod]
        public void AddApplications(string token, int application_group_id, List<int> application_ids)
        {
            ApplicationGroupAdmin.AddApplications(token, application_group_id, application_ids);
        }

        [WebMethod]
        public int AddApplicationsToMultipleGroups_FromQueue(string token, int queue_item_id)
        {
            return ApplicationGroupAdmin.AddApplicationsToMultipleGroups_FromQueue(token, queue_item_id);
        }

        [WebMethod]
        public int AddApplicationsToMultipleGroups(string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            return ApplicationGroupAdmin.AddApplicationsToMultipleGroups(token, application_group_id_list, guid_identifiers);
        }

        [WebMethod]
        public void RemoveApplications(string token, int application_group_id, List<int> application_ids)
        {
            ApplicationGroupAdmin.RemoveApplications(token, application_group_id, application_ids);
        }

        [WebMethod]
        public bool UpdateApplicationGroup(string token, int application_group_id, List<int> application_ids, int new_group_id)
        {
            return ApplicationGroupAdmin.UpdateApplicationGroups(token, application_group_id, application_ids, new_group_id);
        }

        [WebMethod]
        public void UpdateGroupParent(string token, int group_id, int? new_parent_id)
        {
            ApplicationGroupAdmin.UpdateGroupParent(token, group_id, new_parent_id);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> ReadApplicationGroups(string token, int sticky_application_id, Objects.ApplicationGroup.ApplicationGroupType filter)
        {
            return ApplicationGroupAdmin.ReadApplicationGroups(token, sticky_application_id, filter);
        }
    }
}
