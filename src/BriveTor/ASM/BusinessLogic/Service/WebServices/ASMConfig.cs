using System;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over Config: the databases this web site serves.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMConfig : WebService
    {
        [WebMethod]
        public string[] GetDBIdentifiers()
        {
            try
            {
                // The result is copied to an array so the contract is a plain string array.
                return Config.GetDBIdentifiers().ToArray();
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
