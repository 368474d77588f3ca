using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ProcessingTaskAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMProcessingTask : WebService
    {
        [WebMethod]
        public List<Objects.ProcessingTask> Read(string token, List<int> ids)
        {
            return ProcessingTaskAdmin.Read(token, ids);
        }

        [WebMethod]
        public List<Objects.ProcessingTask> GetFailedTasks(string token)
        {
            return ProcessingTaskAdmin.GetFailedTasks(token);
        }

        [WebMethod]
        public void SetAcknowledged(string token, int[] taskids)
        {
            ProcessingTaskAdmin.SetAcknowledged(token, taskids);
        }

        [WebMethod]
        public void Cancel(string token, List<int> ids)
        {
            ProcessingTaskAdmin.Cancel(token, ids);
        }
    }
}
