using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OSImageItem = BriveTor.ASM.BusinessLogic.Objects.OSImageItem;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.RuleEngine
{
    // The analysis runs each rule of a module over the applications (ProcessApplications): the rule reads its query from
    // the module's own DLL (Resource.GetStringResource), fills in the applications and images, and executes it. With no
    // SQL Server every rule must get as far as executing a complete query: the connection is closed, and the command
    // holds no placeholder left unfilled.
    public class ServerRuleModuleQueryTests
    {
        [Theory]
        [InlineData("ASM_Win2008R2", "ASM_Win2008R2.xml")]
        [InlineData("ASM_Win2008Module", "asm_2008module.xml")]
        [InlineData("ASM_Win2003Module", "asm_2003module.xml")]
        [InlineData("ASM_64Bit", "asm_64bit.xml")]
        public void EveryRuleExecutesItsQuery(string assembly, string xml_file)
        {
            // Walks up from the test binary to the folder holding LanroNia.sln; without one,
            // dir.Parent becomes null and the next FullName throws.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "LanroNia.sln")))
                dir = dir.Parent;
            string module_dir = Path.Combine(dir.FullName, "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", "rulemodule");

            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
            var managers = new RuleModuleManagers();
            managers.CreateRuleModuleManager(true, tran, false, false, null);
            RuleModule module = managers.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier)
                .InstantiateRuleModule(Path.Combine(module_dir, assembly + ".dll"), new byte[0]);
            module.Initialise();

            var failed = new List<string>();
            ModuleAttribute xml = RuleModuleXML.FromXML(Path.Combine(module_dir, xml_file))._modules.Values.Single();
            foreach (RuleAttribute rule in xml._groups.Values.SelectMany(g => g._rules.Values))
            {
                // Each rule gets a caller of its own: applications "7, 8", and current image 3/4,
                // which is also one of the two Images.
                var caller = new ReportDataGenerator
                {
                    ApplicationIDs = "7, 8",
                    CurrentImage = new OSImageItem { Imageid = 3, OSid = 4 },
                    Images = new[] { new OSImageItem { Imageid = 1, OSid = 2 }, new OSImageItem { Imageid = 3, OSid = 4 } }
                };
                // A command is created just before each rule, and the catch filters below read its
                // CommandText.
                tran.DBL_Transaction.CreateCommand();
                // Only an InvalidOperationException passes silently, and only when CommandText is
                // non-empty and holds no '{'. That means a filled query reached the closed
                // connection. Any other exception, or one left with a placeholder, is recorded
                // with its command text.
                try
                {
                    module.GetRule(rule.Id).ProcessApplications(tran.DBL_Transaction, caller);
                    // Returning normally means the rule never executed a query against the closed
                    // connection.
                    failed.Add(rule.Id + " ran without its query");
                }
                catch (InvalidOperationException) when (tran.DBL_Transaction.Cmd.CommandText.Length > 0 && !tran.DBL_Transaction.Cmd.CommandText.Contains("{"))
                {
                }
                catch (Exception e)
                {
                    // Only the first line of the message is kept, so each rule takes one line of
                    // the report.
                    failed.Add(rule.Id + ": " + e.GetType().Name + " " + e.Message.Split('\n')[0] + " | " + tran.DBL_Transaction.Cmd.CommandText);
                }
            }
            // Every rule runs before the assert, so a single run lists all failing rules.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }
    }
}
