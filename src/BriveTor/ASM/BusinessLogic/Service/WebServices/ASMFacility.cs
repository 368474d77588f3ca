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
    /// The web service over FacilityAdmin.
    /// </summary>
    [WebService(Namespace = "http://softwaremanager.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFacility : WebService
    {
        [WebMethod]
        public List<Objects.Facility> Read(string token, List<int> role_ids)
        {
            try
            {
                // role_ids is passed on as sent; an empty list and an omitted one are not told
                // apart here.
                return FacilityAdmin.Read(token, role_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Role> ReadRoles(string token, int role_id)
        {
            try
            {
                // Reads the roles for one role_id.
                return FacilityAdmin.ReadRoles(token, role_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        [return: XmlArrayItem(IsNullable=false)]
        public List<KeyValuePair<int, List<Objects.ServiceCall>>> ReadServices(string token, int[] facility_ids, out int[] invalid_facility_ids)
        {
            try
            {
                // FacilityAdmin assigns invalid_facility_ids. In SOAP it goes back as an extra
                // element of the response. If an exception is thrown, the client gets only the
                // fault.
                return FacilityAdmin.ReadServices(token, facility_ids, out invalid_facility_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
