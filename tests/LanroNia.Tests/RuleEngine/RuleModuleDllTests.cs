using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.RuleEngine
{
    // The server takes each rule module from its DLL in web/rulemodule (RuleModuleManager.GetRuleModuleType,
    // InstantiateRuleModule) and Initialise builds its groups and rules; each group and rule that the module's XML
    // (read by RuleModuleXML, as XmlDatasynchroniser reads it into the database) lists must be built under it.
    [Collection("ServerConfiguration")]
    public class RuleModuleDllTests
    {
        /// <summary>
        /// Walks up from the test output folder to the one holding LanroNia.sln; if none is found,
        /// Parent becomes null at the drive root and the loop throws.
        /// </summary>
        internal static string RuleModuleDir
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "LanroNia.sln")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", "rulemodule");
            }
        }

        /// <summary>
        /// The XML file's name does not always follow the assembly's, e.g. ASM_Win2008Module reads
        /// asm_2008module.xml.
        /// </summary>
        [Theory]
        // one line a module: [InlineData("<assembly>", "<module class>", "<xml file>")]
        [InlineData("ASM_InteroperabilityModule", "InteroperabilityRuleModule", "asm_interoperabilitymodule.xml")]
        [InlineData("ASM_XenAppRuleModule", "XenAppRuleModule", "asm_xenapprulemodule.xml")]
        [InlineData("ASM_ObrotroAppStreamModule", "ObrotroAppStreamModule", "asm_citrixappstreamingmodule.xml")]
        [InlineData("ASM_VirtualisationModule", "VirtualisationRuleModule", "asm_virtualisationmodule.xml")]
        [InlineData("ASM_OpenQueryModule", "OpenQueryModule", "asm_OpenQuerymodule.xml")]
        [InlineData("ASM_FFModule", "FFModule", "asm_ffmodule.xml")]
        [InlineData("ASM_IEModule", "IEModule", "asm_iemodule.xml")]
        [InlineData("ASM_XPModule", "XPRuleModule", "asm_xpmodule.xml")]
        [InlineData("ASM_VistaModule", "VistaRuleModule", "asm_vistamodule.xml")]
        [InlineData("ASM_Win7", "Win7Module", "asm_win7.xml")]
        [InlineData("ASM_Win2008R2", "Win2008R2Module", "ASM_Win2008R2.xml")]
        [InlineData("ASM_Win2008Module", "Win2008RuleModule", "asm_2008module.xml")]
        [InlineData("ASM_Win2003Module", "Win2003RuleModule", "asm_2003module.xml")]
        [InlineData("ASM_64Bit", "x64BitModule", "asm_64bit.xml")]
        public void ModuleBuildsTheGroupsAndRulesOfItsXml(string assembly, string module_class, string xml_file)
        {
            // the server's web.config names the module folder (RuleModuleDir), which the web modules check as they load
            Singleton<ServerConfiguration>.SetInstance(new ServerConfiguration(new ServerConfig(new NameValueCollection { { "RuleModuleDir", RuleModuleDir } })));
            string dll = Path.Combine(RuleModuleDir, assembly + ".dll");
            // GetRuleModuleType gives null for a DLL with no module class; ?. turns that into a
            // failed assertion instead of an exception.
            Assert.Equal(module_class, RuleModuleManager.GetRuleModuleType(dll)?.Name);

            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
            var managers = new RuleModuleManagers();
            managers.CreateRuleModuleManager(true, tran, false, false, null);
            RuleModuleManager manager = managers.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);
            // The module is made with an empty key.
            RuleModule module = manager.InstantiateRuleModule(dll, new byte[0]);
            module.Initialise();

            // Each module XML must hold exactly one module; Single throws otherwise.
            ModuleAttribute xml = RuleModuleXML.FromXML(Path.Combine(RuleModuleDir, xml_file))._modules.Values.Single();
            Assert.Equal(module.GUID, xml.guid);
            // Without this, an XML with no groups would make the loops below check nothing.
            Assert.NotEmpty(xml._groups);
            foreach (GroupAttribute group in xml._groups.Values)
            {
                Assert.NotNull(module.GetRuleGroup(group.Id));
                foreach (RuleAttribute rule in group._rules.Values)
                    Assert.Equal(group.Id, module.GetRule(rule.Id)?.Parent.Identifier, StringComparer.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void ModuleXmlGivesTheModulesVersion()
        {
            // The file name is unique for each run; the finally below deletes it even when an
            // assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "RuleModuleXML" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<RuleModuleXML><entity type='module' id='Win7Module' name='Windows 7'>" +
                "<attribute id='version_major' name='version_major'>7</attribute><attribute id='version_minor' name='version_minor'>1</attribute>" +
                "<attribute id='version_build' name='version_build'>0</attribute><attribute id='version_revision' name='version_revision'>12</attribute>" +
                "</entity></RuleModuleXML>");
            try
            {
                ModuleAttribute xml = RuleModuleXML.FromXML(file)._modules.Values.Single();
                // The versions are int?, so an absent attribute would read as null; here 7.1.0.12.
                Assert.Equal(new int?[] { 7, 1, 0, 12 }, new[] { xml.VersionMajor, xml.VersionMinor, xml.VersionBuild, xml.VersionRevision });
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
