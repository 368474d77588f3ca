using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ApplicationRelationshipAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMApplicationRelationship : WebService
    {
        [WebMethod]
        public List<Objects.Relationships.Relationship> ReadDirect(string token, List<long> ids)
        {
            return ApplicationRelationshipAdmin.ReadDirect(token, ids);
        }

        [WebMethod]
        public List<Objects.Relationships.ApplicationRelationship> ReadApplicationRelationships(string token, int application_id)
        {
            return ApplicationRelationshipAdmin.ReadApplicationRelationships(token, application_id);
        }

        [WebMethod]
        public List<Objects.Relationships.Relationship> CreateDirect(string token, List<Objects.Relationships.Relationship> relationships)
        {
            return ApplicationRelationshipAdmin.CreateDirect(token, relationships);
        }

        [WebMethod]
        public void DeleteDirect(string token, List<long> ids)
        {
            ApplicationRelationshipAdmin.DeleteDirect(token, ids);
        }

        [WebMethod]
        public Objects.ProcessingTask RebuildAnalysedRelationships(string token, List<long> application_ids)
        {
            // the client passes the applications to rebuild; the admin rebuilds every analysed relationship
            return ApplicationRelationshipAdmin.RebuildAnalysedRelationships(token);
        }
    }
}
