using System;
using System.Configuration;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service of the client's dashboard: the RSS feeds it lists, from the web site's
    /// ASMDashboard.RSSFeedURLS setting (separated by ';').
    /// </summary>
    [WebService(Namespace = "http://softvendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMDashboard : WebService
    {
        [WebMethod]
        public string[] GetRSSFeedURLS()
        {
            try
            {
                // A missing setting is treated as an empty string, so the client gets an empty
                // array rather than null.
                string setting = ConfigurationManager.AppSettings["ASMDashboard.RSSFeedURLS"] ?? "";
                // Empty pieces are dropped but spaces are not trimmed: "a;;b;" gives ["a","b"],
                // and "a; b" gives ["a"," b"].
                return setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
