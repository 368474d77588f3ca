using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over RuleVersionAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMRuleVersion : WebService
    {
        [WebMethod]
        public RuleDataSet.VersionLogDataTable RetreiveVersionLogDataTable(string token, int rule_id)
        {
            try
            {
                return RuleVersionAdmin.VersionLog(token, rule_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler does not treat the wrapper call as leaving the method, so this
                // rethrow is needed for the catch to compile. If the wrapper returns, err
                // propagates unchanged.
                throw;
            }
        }
    }
}
