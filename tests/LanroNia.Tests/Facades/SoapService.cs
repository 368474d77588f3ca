using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BriveTor.ASM;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades.Interfaces;

namespace LanroNia.Tests.Facades
{
    // The logged-in user as the facades read it: the session token sent with each call, and the user's role.
    class TestUserProfile : IUserProfile
    {
        public User UserInfo { get; set; }
        public string Session { get; set; }
        public bool AutoLogin { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string DatabaseIdentifier { get; set; }
        public IPersistentData Data { get { return null; } }
    }

    // The web site's SOAP services, as the facades reach them through WebServiceFactory.
    static class SoapService
    {
        // Listens on a free port of 127.0.0.1 and points WebServiceFactory at it.
        public static HttpListener Listen()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            WebServiceFactory.WebServicesBaseUrl = "http://127.0.0.1:" + port + "/";
            return listener;
        }

        // Answers each SOAP request on 127.0.0.1 with the response body given for its method (a fault with 500),
        // until the listener is closed.
        public static HttpListener Serve(Func<string, string> responseFor)
        {
            var listener = Listen();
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
                    string action = ctx.Request.Headers["SOAPAction"].Trim('"');
                    string response = responseFor(action.Substring(action.LastIndexOf('/') + 1));
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + response + "</soap:Body></soap:Envelope>");
                    ctx.Response.StatusCode = response.StartsWith("<soap:Fault>") ? 500 : 200;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            return listener;
        }
    }
}
