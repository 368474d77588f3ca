/*
 * Wraps three calls on the ASMMoe web service so that each sends the current user's session from
 * BaseFacade.UserProfile and turns SOAP faults into the exceptions that
 * XMLExceptionWrapper.unwrap_and_throw raises. The static methods go through the shared
 * WebServiceFactory.ASMMoe proxy rather than through an instance of this class. Only the export
 * tool preparation runs asynchronously behind a modal ServiceCallForm, can be cancelled, and logs
 * in again and retries after a timeout.
 */
using System;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;
namespace BriveTor.ASM.Facades
{
    public class ASMMoe : BriveTor.ASM.Common.WebServices.ASMMoe
    {
        public ASMMoe()
            : base()
        {
            // The base proxy starts with its built-in address; the factory sets the service URL
            // here so every instance talks to the configured server.
            WebServiceFactory.InitWebServiceUrl(this);
        }

        public static string PrepareExportToolDownload()
        {
            using (ServiceCallForm form = new ServiceCallForm("Preparing Export Tool...",false))
            {
                try
                {
                    IAsyncResult result =
                        WebServiceFactory.ASMMoe.BeginPrepareExportToolDownload(
                        BaseFacade.UserProfile.Session, form.ServiceFinished, null);

                    // Blocks until the form closes, either when the asynchronous call completes
                    // through form.ServiceFinished or when the user cancels.
                    form.ShowDialog(null, result);
                    if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMMoe.CancelAsync(null);
                        // A cancel is a plain exception rather than a SoapException, so it leaves
                        // the method without passing through the timeout and unwrap handling
                        // below.
                        throw new ServiceCallForm.CancelledException();
                    }

                    return WebServiceFactory.ASMMoe.EndPrepareExportToolDownload(result);
                }
                catch (System.Web.Services.Protocols.SoapException se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        // The retry calls this same method, so another timeout after a successful
                        // login retries again.
                        return PrepareExportToolDownload();
                    }
                    XMLExceptionWrapper.unwrap_and_throw(se);
                    // Reached only if unwrap_and_throw returns without throwing; the original
                    // SoapException is then rethrown unchanged.
                    throw;
                }
            }
        }

        public static string GetSCCMStateData()
        {
            try
            {
                return WebServiceFactory.ASMMoe.GetSCCMStateData(BaseFacade.UserProfile.Session);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                XMLExceptionWrapper.unwrap_and_throw(se);
                // No timeout retry here; a fault is only unwrapped, and rethrown as-is if
                // unwrapping does not throw.
                throw;
            }
        }

        public static int QueueImport(string description, byte[] hash)
        {
            try
            {
                return WebServiceFactory.ASMMoe.QueueImport(BaseFacade.UserProfile.Session, description, hash);
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                XMLExceptionWrapper.unwrap_and_throw(se);
                throw;
            }
        }
    }
}
