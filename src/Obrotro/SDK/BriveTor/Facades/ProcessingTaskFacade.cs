/*
 * Thin wrapper over the ASM processing task service, sending the Server's LogonToken with each
 * call and passing SoapExceptions through XMLExceptionWrapper.
 */
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Exceptions;
using System.Web.Services.Protocols;

namespace Obrotro.SDK.BriveTor.Facades
{
    internal class ProcessingTaskFacade
    {
        private Server server;
        public ProcessingTaskFacade(Server server)
        {
            this.server = server;
        }

        internal global::BriveTor.ASM.Common.WebServices.ProcessingTask Read(int id)
        {
            try
            {
                // The service reads by array, so the single id is wrapped and the first returned
                // task is taken as the result.
                return server.ServiceFactory.ProcessingTaskService.Read(server.LogonToken, new int[] {id})[0];
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal void RequestCancel(int[] ids)
        {
            try
            {
                // The ids array is passed as given, with no null or duplicate filtering.
                server.ServiceFactory.ProcessingTaskService.Cancel(server.LogonToken, ids);
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }
    }
}
