using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriveTor.ASM;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Facades.Interfaces;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The AD/ConfigMgr import wizard uploads its data, then waits in ServerTaskPoller.Start for the server's import
    // task; its progress page shows the error Start throws.
    [Collection("WebServicesBaseUrl")]
    public class ServerTaskPollerTests
    {
        class Profile : IUserProfile
        {
            public User UserInfo { get; set; }
            public string Session { get; set; }
            public bool AutoLogin { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string DatabaseIdentifier { get; set; }
            public IPersistentData Data { get { return null; } }
        }

        // Answers each SOAP request on 127.0.0.1 with the body the given function returns, until the listener is closed.
        static HttpListener Serve(Func<string> response)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            WebServiceFactory.WebServicesBaseUrl = "http://127.0.0.1:" + port + "/";
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    string body = response();
                    byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + body + "</soap:Body></soap:Envelope>");
                    ctx.Response.StatusCode = body.StartsWith("<soap:Fault>") ? 500 : 200;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            return listener;
        }

        // Closes the facade's warnings open on the polling thread, adding each to the given set.
        static void CloseWarnings(HashSet<Form> closed)
        {
            foreach (Form form in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms))
            {
                if (form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null && form.IsHandleCreated)
                {
                    form.BeginInvoke(new System.Action(form.Close));
                    closed.Add(form);
                }
            }
        }

        [Fact]
        public void AServerErrorEndsTheWaitAndReachesTheCaller()
        {
            bool failing = true;
            var listener = Serve(() => failing
                ? "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Server was unable to process request. ---> No database configuration was defined</faultstring><detail /></soap:Fault>"
                : "<ReadResponse xmlns=\"http://brivetor.com/ASM/\"><ReadResult /></ReadResponse>");
            BaseFacade.UserProfile = new Profile { Session = "token-1" };
            var polling = Task.Run(() => new ServerTaskPoller(12, 10).Start());
            var warnings = new HashSet<Form>();
            try
            {
                for (int i = 0; i < 100 && !polling.IsCompleted; i++)
                {
                    CloseWarnings(warnings);
                    Thread.Sleep(100);
                }

                Assert.True(polling.IsCompleted);
                Assert.True(polling.IsFaulted);
                Assert.Single(warnings);
            }
            finally
            {
                // a poller still waiting ends once the task is gone
                failing = false;
                while (!polling.IsCompleted)
                {
                    CloseWarnings(warnings);
                    Thread.Sleep(100);
                }
                listener.Close();
            }
        }
    }
}
