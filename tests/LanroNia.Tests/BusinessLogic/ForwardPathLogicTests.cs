using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using ForwardPathSharedOutput;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // Forward Path: the server compiles (CodeDom, C#) the shared application model the user's
    // scripts run against, one ForwardPathModule per analysed module, against ForwardPathSharedOutput.
    public class ForwardPathLogicTests
    {
        /// <summary>
        /// Only CustomisedRAG entries become module fields; the ActionRAG entry in the test adds
        /// none.
        /// </summary>
        private static ForwardPathGenericObject Module(string name)
        {
            return new ForwardPathGenericObject { FieldType = ForwardPathGenericObject.ForwardPathFieldType.CustomisedRAG, FieldName = name, FieldValue = "10" };
        }

        [Fact]
        public void SharedApplicationCompilesWithOneFieldPerModuleAndRuns()
        {
            // Names become identifiers. "Windows 7 Module" and "windows 7" both give Windows7, and
            // only one field is kept. A leading digit gets an x, as in x64 and x3rdParty, and
            // "App-V" loses its hyphen.
            var details = new List<ForwardPathGenericObject>
            {
                Module("Windows 7 Module"), Module("windows 7"), Module("64-bit"), Module("App-V"), Module("3rd Party"),
                new ForwardPathGenericObject { FieldType = ForwardPathGenericObject.ForwardPathFieldType.ActionRAG, FieldName = "Not a module" },
            };
            // A unique file name keeps runs from colliding on a leftover assembly.
            string dll = Path.Combine(Path.GetTempPath(), "ForwardPathSharedApp" + Guid.NewGuid().ToString("N") + ".dll");
            var logic = new ForwardPathLogic();
            try
            {
                bool built = logic.BuildSharedAssembly(dll, typeof(ForwardPathModule).Assembly.Location, details);
                // The compiler's issues become the failure message.
                Assert.True(built, string.Join(Environment.NewLine, logic.CompileIssues));

                // Loading from bytes leaves the file unlocked, so the finally block can delete it.
                Assembly shared = Assembly.Load(File.ReadAllBytes(dll));
                object app = Activator.CreateInstance(shared.GetType("ForwardPathSharedApp.Application"));
                Type modules = app.GetType().GetField("Modules").FieldType;
                Assert.Equal(new[] { "Windows7", "x64", "AppV", "x3rdParty" }, Array.ConvertAll(modules.GetFields(), f => f.Name));

                var rules = (List<TriggeredRule>)app.GetType().GetField("TriggeredRules").GetValue(app);
                rules.Add(new TriggeredRule { Identifier = "IE_0042" });
                MethodInfo has = app.GetType().GetMethod("HasTriggeredRule");
                // Rule identifiers match ignoring case.
                Assert.Equal(true, has.Invoke(app, new object[] { "ie_0042" }));
                Assert.Equal(false, has.Invoke(app, new object[] { "IE_0043" }));
            }
            finally
            {
                File.Delete(dll);
            }
        }
    }
}
