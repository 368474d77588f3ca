/*
 * Forwards selection, user, computer and group queries straight to the ASMMoe service. Unlike the
 * other facades, every method takes the token as an argument instead of reading BaseFacade.Token,
 * so these calls do not read the session for it.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.WebFacades
{
    public class MoeFacade : BaseFacade
    {
        public static IEnumerable<string> GetSelectedItems(string token, string itemType)
        {
          return   WebServiceFactory.ASMMoe.GetSelectedItems(token, itemType);
      
        }
        /// <summary>
        /// The whole names array for the given element type is sent in one call, and nothing is
        /// returned.
        /// </summary>
        public static void SetSelectedItems(string currentToken, string viewElementType, string[] names)
        {
          WebServiceFactory.ASMMoe.SetSelectedItems(currentToken, viewElementType, names);
        }

        public static MoeUser[] GetUsers(string currentToken, string group, string groupType)
        {
            return WebServiceFactory.ASMMoe.GetUsers(currentToken, group, groupType);
        }

        public static MoeComputer[] GetComputers(string currentToken, string group, string groupType)
        {
            return WebServiceFactory.ASMMoe.GetComputers(currentToken, group, groupType);
        }

        public static MoeGroup2[] GetGroups2(string currentToken, string type)
        {
            return WebServiceFactory.ASMMoe.GetGroups2(currentToken, type);
        }
    }
}
