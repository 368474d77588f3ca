using System.IO;
using System.Linq;
using BriveTor.ASM.DataLayer.Common;
using Xunit;
using OSSnapshotVersion = BriveTor.ASM.DataLayer.Common.OsSnapshotLoader.OSSnapshotVersion;

namespace LanroNia.Tests.BusinessLogic
{
    // The rule taxonomy (module > group > rule, each rule marked with the OS snapshots it applies to)
    // is written to XML and read back by FromXML.
    public class RuleTaxonomyTests
    {
        [Fact]
        public void TaxonomyReadBackKeepsModulesGroupsRulesAndTheirOperatingSystems()
        {
            var taxonomy = new RuleTaxonomy();
            // The same rule added with two operating systems is one rule that uses both.
            taxonomy.AddEntry("win7", "Windows 7", "g1", "Files", "r1", "System file", OSSnapshotVersion.CLNT_Win7);
            taxonomy.AddEntry("win7", "Windows 7", "g1", "Files", "r1", "System file", OSSnapshotVersion.SVR_2008R2);
            // A rule added without an operating system is in no operating system's list.
            taxonomy.AddEntry("win7", "Windows 7", "g2", "Registry", "r2", "Protected key");
            taxonomy.AddEntry("xp", "Windows XP", "g1", "Files", "r3", "Old file", OSSnapshotVersion.CLNT_XP);

            var stream = new MemoryStream();
            taxonomy.ToXML(stream);
            stream.Position = 0;
            RuleTaxonomy read = RuleTaxonomy.FromXML(stream);

            // Without an operating system the enumerator lists every rule once.
            Assert.Equal(new[] { "r1", "r2", "r3" }, read.GetEnumerator().Select(r => r.Id).OrderBy(id => id));
            RuleTaxonomy.Rule win7_rule = read.GetEnumerator(OSSnapshotVersion.CLNT_Win7).Single();
            Assert.Equal("r1", win7_rule.Id);
            Assert.Equal("Windows 7", win7_rule.ModuleName);
            Assert.Equal("g1", win7_rule.GroupId);
            Assert.True(win7_rule.Uses(OSSnapshotVersion.SVR_2008R2));
            Assert.False(win7_rule.Uses(OSSnapshotVersion.CLNT_XP));
            Assert.Equal("Windows XP", read.GetEnumerator(OSSnapshotVersion.CLNT_XP).Single().ModuleName);
            // No rule is marked for Windows 8.
            Assert.Empty(read.GetEnumerator(OSSnapshotVersion.CLNT_Win8));

            // Rules start active (r2 was never set) and are addressed by module, group and rule
            // id.
            read.SetActive("xp", "g1", "r3", false);
            Assert.False(read.GetActive("xp", "g1", "r3"));
            Assert.True(read.GetActive("win7", "g2", "r2"));
        }
    }
}
