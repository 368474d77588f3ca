using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Facades.Interfaces;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The analysis wizard's progress page counts, per module it names, the module's active rules and the rules
    // the task has completed; the server gives each completed rule the identifier of its module.
    [Collection("WebServicesBaseUrl")]
    public class AnalysisCompletedRuleWatcherTests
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

        const string RuleModuleNs = "http://vendor.example/ASM/";
        const string RoleNs = "http://softwaremanager.example/ASM/";

        // a value as the web service writes it, in an element of the given name
        static string Xml<T>(string name, string ns, T value)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(T), new XmlRootAttribute(name) { Namespace = ns }).Serialize(writer, value);
            }
            return text.ToString();
        }

        // Answers each SOAP request on 127.0.0.1 with the response body for its method, until the listener is closed.
        static HttpListener Serve(Dictionary<string, string> responses)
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
                    string action = ctx.Request.Headers["SOAPAction"].Trim('"');
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + responses[action.Substring(action.LastIndexOf('/') + 1)] + "</soap:Body></soap:Envelope>");
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public void CompletedRulesCountForTheModuleWhoseNameIsNotItsIdentifier()
        {
            var module = new RuleModule { Id = 4, Identifier = "Win7Module", Name = "Windows 7", Active = true, Licensed = true };
            var group = new RuleGroup { Identifier = "W7_FILES", ModuleIdentifier = "Win7Module", Active = true };
            var rules = new[]
            {
                new Rule { Identifier = "W7_001", ModuleIdentifier = "Win7Module", GroupIdentifier = "W7_FILES", Active = true },
                new Rule { Identifier = "W7_002", ModuleIdentifier = "Win7Module", GroupIdentifier = "W7_FILES", Active = true }
            };
            var completed = new[] { new TaskRule { RuleIdentifier = "W7_001", ModuleIdentifier = "Win7Module", RuleSuccess = true } };
            var listener = Serve(new Dictionary<string, string>
            {
                { "ReadFacilities", "<ReadFacilitiesResponse xmlns=\"" + RoleNs + "\">" + Xml("ReadFacilitiesResult", RoleNs, new[] { new Facility { Name = "RuleModules: Read" } }) + "</ReadFacilitiesResponse>" },
                { "ReadModulesGroupsRulesCustomisations", "<ReadModulesGroupsRulesCustomisationsResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("bolo_modules", RuleModuleNs, new[] { module })
                    + "<hash>rules-1</hash>" + Xml("bolo_groups", RuleModuleNs, new[] { group }) + Xml("bolo_rules", RuleModuleNs, rules) + "</ReadModulesGroupsRulesCustomisationsResponse>" },
                { "Read", "<ReadResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("ReadResult", RuleModuleNs, new[] { module }) + "</ReadResponse>" },
                { "RetrieveCompletedRules", "<RetrieveCompletedRulesResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("RetrieveCompletedRulesResult", RuleModuleNs, completed) + "</RetrieveCompletedRulesResponse>" }
            });
            BaseFacade.UserProfile = new Profile { Session = "token-1", UserInfo = new User { AssignedRole = new Role1 { Id = 2 } } };
            try
            {
                Type watcherType = typeof(AnalysisTask).Assembly.GetType("BriveTor.ASM.Common.Client.Analysis.AnalysisCompletedRuleWatcher");
                object watcher = Activator.CreateInstance(watcherType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { 9, new List<int> { 4 } }, null);

                var status = (AnalysisCompletedRuleStatus)watcherType.GetMethod("GetCurrentCompletedRuleStatus").Invoke(watcher, null);

                Assert.Equal(2, status.ActiveRuleCount["Windows 7"]);
                Assert.Equal(1, status.CompletedRuleCount["Windows 7"]);
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
