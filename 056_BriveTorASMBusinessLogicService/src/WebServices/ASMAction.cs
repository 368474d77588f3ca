using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ActionAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMAction : WebService
    {
        [WebMethod]
        public Objects.ActionInfoPack ReadActionInfoPack(string token, string rule_module_identifier, bool skip_appsXrules)
        {
            return ActionAdmin.ReadActionInfoPack(token, rule_module_identifier, skip_appsXrules);
        }

        [WebMethod]
        public void SynchroniseActionInfoPack(string token, int rule_module_id, Objects.ActionInfoPack action_info_pack, bool delete_actions_not_in_pack)
        {
            ActionAdmin.SynchroniseActionInfoPack(token, rule_module_id, action_info_pack, delete_actions_not_in_pack);
        }
    }
}
