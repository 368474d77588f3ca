using System.Collections.Generic;
using System.Reflection;
using BriveTor.ASM.BusinessLogic;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // MSI import: the registry paths and values and the component key paths an application stores are
    // resolved through its PropertyEvaluator against the package's properties, nested references included.
    public class PropertyEvaluatorTests
    {
        private static string Resolve(string input, Dictionary<string, string> properties)
        {
            // resolve_properties is private and static on Application.
            return (string)typeof(Application).GetMethod("resolve_properties", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { input, properties });
        }

        [Fact]
        public void PropertyReferencesResolveNestedEscapedAndUnknown()
        {
            // INSTALLDIR refers to another property, and SELF refers to itself.
            var properties = new Dictionary<string, string>
            {
                { "INSTALLDIR", "[ProgramFilesFolder]Vendor\\" },
                { "ProgramFilesFolder", "C:\\Program Files\\" },
                { "ProductName", "App" },
                { "SELF", "x[SELF]" },
            };

            // [INSTALLDIR] expands twice to C:\Program Files\Vendor\. [Missing] becomes empty, [~]
            // stays as is, [\[] gives "[", and [SELF] stops at xSELF.
            Assert.Equal("C:\\Program Files\\Vendor\\bin\\App.exe;;[~];[;xSELF",
                Resolve("[INSTALLDIR]bin\\[ProductName].exe;[Missing];[~];[\\[];[SELF]", properties));
            // Null in gives null out.
            Assert.Null(Resolve(null, properties));
        }
    }
}
