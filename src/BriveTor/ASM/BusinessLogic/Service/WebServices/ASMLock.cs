using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over LockAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMLock : WebService
    {
        /// <summary>
        /// Each filter argument is nullable. What a null means for the filter is left to
        /// LockAdmin.ReadWithFilter, since nothing is checked here.
        /// </summary>
        [WebMethod]
        public List<Objects.Lock> ReadWithFilter(string token, string item, int? item_id, string login, DateTime? acquired_after, bool? still_locked)
        {
            try
            {
                return LockAdmin.ReadWithFilter(token, item, item_id, login, acquired_after, still_locked);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow satisfies the compiler and keeps the original exception if
                // wrap_and_throw returns.
                throw;
            }
        }

        [WebMethod]
        public void Release(string token, List<int> ids)
        {
            try
            {
                // ids is passed as given. A null or empty list reaches LockAdmin unchanged.
                LockAdmin.Release(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
