using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over RoleAdmin.
    /// </summary>
    [WebService(Namespace = "http://softwaremanager.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMRole : WebService
    {
        /// <summary>
        /// Each method passes its arguments unchanged to the RoleAdmin method of the same name. The
        /// only thing added is the catch, which sends any exception through XMLExceptionWrapper
        /// before the SOAP caller sees it.
        /// </summary>
        [WebMethod]
        public List<Objects.Role> Create(string token, List<Objects.Role> roles)
        {
            try
            {
                return RoleAdmin.Create(token, roles);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // If wrap_and_throw returns instead of throwing, this rethrows the original
                // exception with its stack trace intact. It also gives the compiler a way out of
                // the catch, so the methods that return a value need no return after it.
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Role> Read(string token, List<int> ids)
        {
            try
            {
                return RoleAdmin.Read(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Update(string token, List<Objects.Role> roles)
        {
            try
            {
                RoleAdmin.Update(token, roles);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Delete(string token, List<int> ids)
        {
            try
            {
                RoleAdmin.Delete(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Facility> ReadFacilities(string token, int role_id)
        {
            try
            {
                return RoleAdmin.ReadFacilities(token, role_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void AddFacilities(string token, int role_id, List<int> facility_ids)
        {
            try
            {
                RoleAdmin.AddFacilities(token, role_id, facility_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void RemoveFacilities(string token, int role_id, List<int> facility_ids)
        {
            try
            {
                RoleAdmin.RemoveFacilities(token, role_id, facility_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
