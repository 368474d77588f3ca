using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ApplicationRelationshipAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMApplicationRelationship : WebService
    {
        /// <summary>
        /// Relationship ids are long, unlike the int ids used for applications, so clients must
        /// send them as 64-bit values. DeleteDirect takes the same type.
        /// </summary>
        [WebMethod]
        public List<Objects.Relationships.Relationship> ReadDirect(string token, List<long> ids)
        {
            try
            {
                return ApplicationRelationshipAdmin.ReadDirect(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler cannot see whether wrap_and_throw returns, so this rethrow closes
                // the path and keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Keyed by one int application_id, and returns the ApplicationRelationship type rather
        /// than Relationship.
        /// </summary>
        [WebMethod]
        public List<Objects.Relationships.ApplicationRelationship> ReadApplicationRelationships(string token, int application_id)
        {
            try
            {
                return ApplicationRelationshipAdmin.ReadApplicationRelationships(token, application_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The returned list comes from ApplicationRelationshipAdmin, not from the input list.
        /// </summary>
        [WebMethod]
        public List<Objects.Relationships.Relationship> CreateDirect(string token, List<Objects.Relationships.Relationship> relationships)
        {
            try
            {
                return ApplicationRelationshipAdmin.CreateDirect(token, relationships);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteDirect(string token, List<long> ids)
        {
            try
            {
                ApplicationRelationshipAdmin.DeleteDirect(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ProcessingTask RebuildAnalysedRelationships(string token, List<long> application_ids)
        {
            try
            {
                // the client passes the applications to rebuild; the admin rebuilds every analysed relationship
                return ApplicationRelationshipAdmin.RebuildAnalysedRelationships(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
