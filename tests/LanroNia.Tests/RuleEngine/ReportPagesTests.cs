using System.Collections.Specialized;
using System.Xml;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.RuleEngine
{
    // The report viewer asks for a report with no module chosen yet: the manager answers with its default page.
    public class ReportPagesTests
    {
        [Fact]
        public void WithNoModuleTheReportIsTheDefaultPage()
        {
            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
            var managers = new RuleModuleManagers();
            managers.CreateRuleModuleManager(true, tran, false, false, null);
            RuleModuleManager manager = managers.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);

            string html;
            Assert.Null(manager.GetReportData(tran, null, null, new NameValueCollection(), out html, null, null, null, null, null, 0, null, null));

            var page = new XmlDocument();
            page.LoadXml(html);
            Assert.Equal("LanroNia reports", page.SelectSingleNode("/html/head/title").InnerText);
        }
    }
}
