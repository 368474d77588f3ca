using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ActionAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMAction : WebService
    {
        /// <summary>
        /// Forwards every argument unchanged; failures reach the client through
        /// XMLExceptionWrapper.
        /// </summary>
        [WebMethod]
        public Objects.ActionInfoPack ReadActionInfoPack(string token, string rule_module_identifier, bool skip_appsXrules)
        {
            try
            {
                return ActionAdmin.ReadActionInfoPack(token, rule_module_identifier, skip_appsXrules);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler cannot tell that wrap_and_throw ends the method, so this rethrow
                // completes the path. It resends the original exception with its stack trace.
                throw;
            }
        }

        [WebMethod]
        public void SynchroniseActionInfoPack(string token, int rule_module_id, Objects.ActionInfoPack action_info_pack, bool delete_actions_not_in_pack)
        {
            try
            {
                ActionAdmin.SynchroniseActionInfoPack(token, rule_module_id, action_info_pack, delete_actions_not_in_pack);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
