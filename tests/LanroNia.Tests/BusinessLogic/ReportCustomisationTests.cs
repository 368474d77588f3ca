using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.BusinessLogic
{
    // Importing rule settings: each exported customisation profile is looked up by its name within its
    // rule module; without a database the lookup stops at the closed connection, after the binding.
    public class ReportCustomisationTests
    {
        [Fact]
        public void ImportLooksUpEachProfileByItsNameWithinItsModule()
        {
            var cfg = new DBConfiguration(new DatabaseConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" });
            using (var tr = new Transaction(cfg))
            {
                string errors = ReportCustomisation.Import(tr, null,
                    "<RuleSettings>" +
                    "<CustomisationProfile name=\"Pilot\" description=\"Pilot users\" rule_module_identifier=\"XPRuleModule\" />" +
                    "<CustomisationProfile name=\"Production\" description=\"All users\" rule_module_identifier=\"XPRuleModule\" />" +
                    "</RuleSettings>");

                Assert.NotEqual("", errors);
                var p = tr.DBL_Transaction.Cmd.Parameters;
                Assert.Equal("Production", p["@name"].Value);
                Assert.Equal("XPRuleModule", p["@rule_module_identifier"].Value);
            }
        }
    }
}
