using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriveTor.ASM;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using Xunit;

namespace LanroNia.Tests.Facades
{
    // A facade call goes through WebServiceFactory's SOAP proxy to the web site; the fault the site
    // answers with is unwrapped into the client's own exception and shown as the facade's warning.
    [Collection("WebServicesBaseUrl")]
    public class BaseFacadeTests
    {
        // Answers one SOAP request on 127.0.0.1 with a fault carrying the server's message; returns the request seen.
        static Task<string> ServeFault(string faultstring)
        {
            var listener = SoapService.Listen();
            return Task.Run(() =>
            {
                try
                {
                    var ctx = listener.GetContext();
                    string request = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
                        + "<faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(faultstring) + "</faultstring><detail /></soap:Fault></soap:Body></soap:Envelope>");
                    ctx.Response.StatusCode = 500;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                    return ctx.Request.Url.AbsolutePath + " " + request;
                }
                finally
                {
                    listener.Close();
                }
            });
        }

        // Answers SOAP requests on 127.0.0.1 one after the other, each with the next of the given response bodies.
        static Task ServeResponses(params string[] responses)
        {
            var listener = SoapService.Listen();
            return Task.Run(() =>
            {
                try
                {
                    foreach (string response in responses)
                    {
                        var ctx = listener.GetContext();
                        new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                            + response + "</soap:Body></soap:Envelope>");
                        ctx.Response.ContentType = "text/xml; charset=utf-8";
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                finally
                {
                    listener.Close();
                }
            });
        }

        // Runs the facade call and closes the warning it shows; returns the warning's title and text.
        static string[] WarningShownBy(System.Action call)
        {
            string[] shown = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        shown = new[] { form.Text, (string)text.GetValue(form) };
                        form.Close();
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                call();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        [Fact]
        public void AWrappedServerFaultIsShownAsTheClientsOwnException()
        {
            var served = ServeFault("Server was unable to process request. ---> <WrappedException type=\""
                + typeof(ASMException).AssemblyQualifiedName + "\">The session has expired</WrappedException>");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-1" };
            VMConfiguration[] configs = null;

            string[] warning = WarningShownBy(() => configs = VMConfigurationFacade.RetrieveUserVMConfigurations());

            Assert.Empty(configs);
            Assert.Equal(new[] { "There was an error retrieving Virtual Machine Configurations", "The session has expired" }, warning);
            Assert.True(served.Wait(10000));
            Assert.StartsWith("/ASMVMConfiguration.asmx ", served.Result);
            Assert.Contains("<token>token-1</token>", served.Result);
        }

        [Fact]
        public void AnUnwrappedServerFaultIsShownAsTheServerSentIt()
        {
            var served = ServeFault("Server was unable to process request. ---> No database configuration was defined");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-2" };

            string[] warning = WarningShownBy(() => VMConfigurationFacade.RetrieveUserVMConfigurations());

            Assert.Equal("There was an error retrieving Virtual Machine Configurations", warning[0]);
            Assert.Contains("No database configuration was defined", warning[1]);
            Assert.True(served.Wait(10000));
        }

        [Fact]
        public void RoleFacilitiesAreNotReportedUpdatedWhenTheRolesFacilitiesCannotBeRead()
        {
            var served = ServeFault("Server was unable to process request. ---> No database configuration was defined");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-3" };
            bool updated = true;

            string[] warning = WarningShownBy(() => updated = RoleFacade.UpdateRoleFacilities(2, new int[0], new[] { 7 }));

            Assert.False(updated);
            Assert.Equal("There were errors reading role facilities", warning[0]);
            Assert.True(served.Wait(10000));
            Assert.StartsWith("/ASMRole.asmx ", served.Result);
        }

        [Fact]
        public void ASourceMappingIsNotReportedDeletedWhenTheServerFailsToDeleteIt()
        {
            var served = ServeFault("Server was unable to process request. ---> No database configuration was defined");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-4" };
            bool deleted = true;

            string[] warning = WarningShownBy(() => deleted = ExternDataSourceFacade.DeleteSourceMapping(3));

            Assert.False(deleted);
            Assert.Contains("No database configuration was defined", warning[1]);
            Assert.True(served.Wait(10000));
            Assert.StartsWith("/ASMExternDataSource.asmx ", served.Result);
        }

        [Fact]
        public void AQueuedTaskTheServerFailsToCancelIsReported()
        {
            var served = ServeFault("Server was unable to process request. ---> No database configuration was defined");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-5" };

            string[] warning = WarningShownBy(() => ProcessingQueueFacade.CancelQueuedTask(11));

            Assert.Equal("There was an error cancelling the queued task", warning[0]);
            Assert.Contains("No database configuration was defined", warning[1]);
            Assert.True(served.Wait(10000));
            Assert.StartsWith("/ASMProcessingQueue.asmx ", served.Result);
        }

        // The report viewer asks for the stale applications again: while the applications are unchanged it gets the stale ones, not all of them.
        [Fact]
        public void StaleApplicationsAskedForAgainAreStillOnlyTheStaleOnes()
        {
            string stale = Convert.ToBase64String(Encoding.UTF8.GetBytes("Stale"));
            string analysed = Convert.ToBase64String(Encoding.UTF8.GetBytes("Analysed"));
            var served = ServeResponses(
                "<ReadApplicationAliasesResponse xmlns=\"http://brivetor.com/ASM/\"><ReadApplicationAliasesResult>"
                    + "<Application><Id>1</Id><State>" + stale + "</State></Application><Application><Id>2</Id><State>" + analysed + "</State></Application>"
                    + "</ReadApplicationAliasesResult><hash>apps-1</hash><is_up_to_date>false</is_up_to_date></ReadApplicationAliasesResponse>",
                "<ReadApplicationAliasesResponse xmlns=\"http://brivetor.com/ASM/\"><hash>apps-1</hash><is_up_to_date>true</is_up_to_date></ReadApplicationAliasesResponse>");
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-6" };
            bool is_up_to_date;

            var first = ApplicationFacade.GetAllStaleAnalysedApplicationsWithGui(null, false, "reportviewerstale", out is_up_to_date);
            var again = ApplicationFacade.GetAllStaleAnalysedApplicationsWithGui(null, false, "reportviewerstale", out is_up_to_date);

            Assert.Equal(new[] { 1 }, first.Select(a => a.Id));
            Assert.True(is_up_to_date);
            Assert.Equal(new[] { 1 }, again.Select(a => a.Id));
            Assert.True(served.Wait(10000));
        }
    }
}
