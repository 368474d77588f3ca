using System.Web.Services;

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
            return Config.GetDBIdentifiers().ToArray();
        }
    }
}
