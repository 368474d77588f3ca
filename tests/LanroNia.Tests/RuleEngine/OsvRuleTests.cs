using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace LanroNia.Tests.RuleEngine
{
    // OSV8_002 (Windows Server 2008 module) reports components whose condition fails on the new version; of the
    // components that share a keypath, one whose condition holds installs the file, so none of them is reported.
    public class OsvRuleTests
    {
        [Fact]
        public void ComponentsOfAKeypathAreNotReportedWhenALaterOneInstalls()
        {
            // The rule's row type MyView is a private nested type, so rows are built through its
            // own ObjectFactory, as the query would build them.
            Assembly module = Assembly.LoadFrom(Path.Combine(RuleModuleDllTests.RuleModuleDir, "ASM_Win2008Module.dll"));
            Type rule_type = module.GetType("BriveTor.ASM.Win2008Module.OSV8.OSV8_002");
            Type view_type = rule_type.GetNestedType("MyView", BindingFlags.NonPublic);
            MethodInfo factory = view_type.GetMethod("ObjectFactory", BindingFlags.NonPublic | BindingFlags.Static);

            // the component rows as the query returns them: application_id, table, condition, action, keypath
            Array rows = Array.CreateInstance(view_type, 3);
            rows.SetValue(factory.Invoke(null, new object[] { new object[] { 1, "Component", "VersionNT < 500", "CmpA", @"C:\App\a.dll" } }), 0);
            rows.SetValue(factory.Invoke(null, new object[] { new object[] { 1, "Component", "VersionNT < 501", "CmpB", @"C:\App\a.dll" } }), 1);
            rows.SetValue(factory.Invoke(null, new object[] { new object[] { 1, "Component", "VersionNT >= 600", "CmpC", @"C:\App\a.dll" } }), 2);

            // With VersionNT 600 the conditions of CmpA (< 500) and CmpB (< 501) fail and CmpC's
            // (>= 600) holds; all three share the keypath C:\App\a.dll.
            var property_values = new Dictionary<string, string>
            {
                { "Version9X", "0" }, { "VersionNT", "600" }, { "VersionNT64", "0" }, { "TerminalServer", "0" }
            };
            // The rule is made without running its constructor, so process_cmp_rows works only on
            // the rows and properties passed in.
            object rule = FormatterServices.GetUninitializedObject(rule_type);
            var reported = (IList)rule_type.GetMethod("process_cmp_rows", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(rule, new object[] { rows, property_values });

            Assert.Empty(reported);
        }
    }
}
