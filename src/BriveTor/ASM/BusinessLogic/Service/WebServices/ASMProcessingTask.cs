using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ProcessingTaskAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMProcessingTask : WebService
    {
        /// <summary>
        /// Read and Cancel take List&lt;int&gt; while SetAcknowledged takes int[]. In ASMX both
        /// become the same XML array of ints, so the difference shows only in generated client
        /// signatures.
        /// </summary>
        [WebMethod]
        public List<Objects.ProcessingTask> Read(string token, List<int> ids)
        {
            try
            {
                return ProcessingTaskAdmin.Read(token, ids);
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
        public List<Objects.ProcessingTask> GetFailedTasks(string token)
        {
            try
            {
                return ProcessingTaskAdmin.GetFailedTasks(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetAcknowledged(string token, int[] taskids)
        {
            try
            {
                // taskids is forwarded as received. A null or empty array reaches
                // ProcessingTaskAdmin unchanged.
                ProcessingTaskAdmin.SetAcknowledged(token, taskids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Cancel(string token, List<int> ids)
        {
            try
            {
                ProcessingTaskAdmin.Cancel(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
