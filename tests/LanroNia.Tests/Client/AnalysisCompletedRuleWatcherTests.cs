using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using LanroNia.Tests.Facades;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The analysis wizard's progress page counts, per module it names, the module's active rules and the rules
    // the task has completed; the server gives each completed rule the identifier of its module.
    [Collection("WebServicesBaseUrl")]
    public class AnalysisCompletedRuleWatcherTests
    {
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
            var responses = new Dictionary<string, string>
            {
                { "ReadFacilities", "<ReadFacilitiesResponse xmlns=\"" + RoleNs + "\">" + Xml("ReadFacilitiesResult", RoleNs, new[] { new Facility { Name = "RuleModules: Read" } }) + "</ReadFacilitiesResponse>" },
                { "ReadModulesGroupsRulesCustomisations", "<ReadModulesGroupsRulesCustomisationsResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("bolo_modules", RuleModuleNs, new[] { module })
                    + "<hash>rules-1</hash>" + Xml("bolo_groups", RuleModuleNs, new[] { group }) + Xml("bolo_rules", RuleModuleNs, rules) + "</ReadModulesGroupsRulesCustomisationsResponse>" },
                { "Read", "<ReadResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("ReadResult", RuleModuleNs, new[] { module }) + "</ReadResponse>" },
                { "RetrieveCompletedRules", "<RetrieveCompletedRulesResponse xmlns=\"" + RuleModuleNs + "\">" + Xml("RetrieveCompletedRulesResult", RuleModuleNs, completed) + "</RetrieveCompletedRulesResponse>" }
            };
            var listener = SoapService.Serve(method => responses[method]);
            BaseFacade.UserProfile = new TestUserProfile { Session = "token-1", UserInfo = new User { AssignedRole = new Role1 { Id = 2 } } };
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
