using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Xml;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using Microsoft.CSharp;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.RuleEngine
{
    // The rule module manager takes the one module class of each DLL in the rule module folder and
    // makes it a child of its own; the module's Initialise builds its groups and rules under it.
    public class RuleModuleManagerTests : IDisposable
    {
        /// <summary>
        /// The module class has a Guid attribute and calls the licensing base with product
        /// "Sample"; Initialise creates group SAMPLE, and each rule's constructor attaches it to
        /// the group it is given.
        /// </summary>
        const string ModuleSource = @"
using System;
using System.Collections.Generic;
using System.Globalization;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

[System.Runtime.InteropServices.Guid(""0A0B2B7E-7D55-4E0C-9E0B-5A3C1D9F6B21"")]
public sealed class SampleModule : RuleModuleLicensing<SampleModule>
{
    public SampleModule(RuleModuleManager manager, byte[] key) : base(manager, ""Sample"", ""Sample Product"") { }
    public override void Initialise() { var g = new SAMPLE(this); new SAMPLE_001(g); new SAMPLE_002(g); }
    public override IEnumerable<string> RequiredEnvironments { get { return new string[0]; } }
    public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture) { return null; }
    public override string InternalName(CultureInfo culture) { return ""Sample""; }
    public override string InternalDescription(CultureInfo culture) { return ""Sample""; }
    public override byte[] MicroIcon(CultureInfo culture) { return null; }
    public override byte[] LargeIcon(CultureInfo culture) { return null; }
    public override byte[] GroupMicroIcon(CultureInfo culture) { return null; }
}
public class SAMPLE : RuleGroup
{
    public SAMPLE(RuleModule module) : base(module) { }
    public override string InternalName(CultureInfo culture) { return ""Sample group""; }
    public override string InternalDescription(CultureInfo culture) { return """"; }
}
public class SAMPLE_001 : RulePropertiesImplementation
{
    public SAMPLE_001(RuleGroup group) : base(group) { }
    public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) { }
}
public class SAMPLE_002 : RulePropertiesImplementation
{
    public SAMPLE_002(RuleGroup group) : base(group) { }
    public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) { }
}";

        /// <summary>
        /// A folder of its own for each test instance; deleting it can fail while a DLL in it is
        /// still loaded, so Dispose ignores IO and access errors.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "RuleModules" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        string BuildModuleDll()
        {
            Directory.CreateDirectory(_dir);
            string dll = Path.Combine(_dir, "ASM_SampleModule.dll");
            // The manager's assembly is referenced so the rule module base classes resolve when
            // the source compiles.
            var options = new CompilerParameters(new[] { "System.dll", "System.Xml.dll", typeof(RuleModuleManager).Assembly.Location }, dll);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, ModuleSource);
            // The compiler errors are joined into the failure message.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>().Select(e => e.ToString()).ToArray()));
            return dll;
        }

        [Fact]
        public void LoadsTheModuleClassOfADllAndBuildsItsRules()
        {
            string dll = BuildModuleDll();
            // The copy named LicenseStorage.dll holds the same module class, and readme.dll is not
            // an assembly; the scan must still find only SampleModule, without throwing on either
            // file.
            File.Copy(dll, Path.Combine(_dir, "LicenseStorage.dll"));
            File.WriteAllText(Path.Combine(_dir, "readme.dll"), "not an assembly");

            var found = Directory.GetFiles(_dir, "*.dll").Select(RuleModuleManager.GetRuleModuleType).Where(t => t != null).ToList();
            Assert.Equal(new[] { "SampleModule" }, found.Select(t => t.Name));

            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
            var managers = new RuleModuleManagers();
            managers.CreateRuleModuleManager(true, tran, false, false, null);
            RuleModuleManager manager = managers.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);

            RuleModule module = manager.InstantiateRuleModule(dll, new byte[0]);
            module.Initialise();

            // The module is found under the lower-case name of its class.
            Assert.Same(module, manager.GetRuleModule("samplemodule"));
            // ProductIdentifier is the "Sample" the module passes to its base constructor.
            Assert.Equal("Sample", module.ProductIdentifier);
            Assert.Equal(new[] { "SAMPLE" }, module.GetRuleGroups().Select(g => g.Identifier));
            Assert.Equal("SAMPLE", module.GetRule("SAMPLE_002").Parent.Identifier);

            var doc = new XmlDocument();
            XmlElement definition = module.GetModuleDefinition(doc, System.Globalization.CultureInfo.InvariantCulture);
            // The ids are sorted before comparing, so the order of the rules in the definition is
            // not checked.
            Assert.Equal(new[] { "SAMPLE_001", "SAMPLE_002" },
                definition.SelectNodes("group[@id='SAMPLE']/rule").Cast<XmlElement>().Select(r => r.GetAttribute("id")).OrderBy(id => id));
        }
    }
}
