using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over FacilityAdmin.
    /// </summary>
    [WebService(Namespace = "http://softwaremanager.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFacility : WebService
    {
        [WebMethod]
        public List<Objects.Facility> Read(string token, List<int> role_ids)
        {
            return FacilityAdmin.Read(token, role_ids);
        }

        [WebMethod]
        public List<Objects.Role> ReadRoles(string token, int role_id)
        {
            return FacilityAdmin.ReadRoles(token, role_id);
        }

        [WebMethod]
        [return: XmlArrayItem(IsNullable=false)]
        public List<KeyValuePair<int, List<Objects.ServiceCall>>> ReadServices(string token, int[] facility_ids, out int[] invalid_facility_ids)
        {
            return FacilityAdmin.ReadServices(token, facility_ids, out invalid_facility_ids);
        }
    }
}
