using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over LockAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMLock : WebService
    {
        [WebMethod]
        public List<Objects.Lock> ReadWithFilter(string token, string item, int? item_id, string login, DateTime? acquired_after, bool? still_locked)
        {
            return LockAdmin.ReadWithFilter(token, item, item_id, login, acquired_after, still_locked);
        }

        [WebMethod]
        public void Release(string token, List<int> ids)
        {
            LockAdmin.Release(token, ids);
        }
    }
}
