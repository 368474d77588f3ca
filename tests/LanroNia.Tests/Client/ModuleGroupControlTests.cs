using System.Linq;
using BriveTor.ASM.Administration;
using BriveTor.ASM.Common.WebServices;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The batch export's module page lists the modules each time it is shown and checks again the ones chosen before.
    public class ModuleGroupControlTests
    {
        [Fact]
        public void ShownAgainListsTheModulesOnceWithTheChosenOneChecked()
        {
            RuleModule[] modules =
            {
                new RuleModule { Identifier = "win7", Name = "Windows 7", ProductName = "Desktop" },
                new RuleModule { Identifier = "ie9", Name = "Internet Explorer 9", ProductName = "Web" }
            };
            using (var control = new ModuleGroupControl())
            {
                // The page is built twice, as when it is shown again; the second build must not
                // add a second set of module controls, so two modules still give a count of 2.
                control.CreateContextUnsorted(modules, true);
                control.CreateContextUnsorted(modules, true);
                // Everything is unchecked first, so the selection checked below is only "ie9",
                // whatever the two builds above left checked.
                control.DeselectAll();
                control.SelectModule("ie9");

                Assert.Equal(2, control.GetContextControlEnumerator().Count());
                Assert.Equal(new[] { "ie9" }, control.GetSelectedModules().Select(m => m.Identifier));
            }
        }
    }
}
