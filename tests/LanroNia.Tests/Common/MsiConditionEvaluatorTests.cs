using System.Collections.Generic;
using BriveTor.ASM.Common;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The OSV rules keep an MSI row only where its condition holds for the target's property values.
    public class MsiConditionEvaluatorTests
    {
        const string Condition = "VersionNT >= 600 AND NOT Installed";

        [Fact]
        public void DecidesAConditionBothWays()
        {
            Assert.True(MsiConditionEvaluator.assert_condition(Condition, new Dictionary<string, string> { { "VersionNT", "600" } }));
            Assert.False(MsiConditionEvaluator.assert_condition(Condition, new Dictionary<string, string> { { "VersionNT", "501" } }));
            Assert.False(MsiConditionEvaluator.assert_condition(Condition, new Dictionary<string, string> { { "VersionNT", "601" }, { "Installed", "1" } }));
        }

        [Fact]
        public void TakesAConditionItCannotEvaluateAsAMatch()
        {
            Assert.True(MsiConditionEvaluator.assert_condition(Condition, new Dictionary<string, string> { { "VersionNT", "6.0.1" } }));
            Assert.False(MsiConditionEvaluator.assert_condition(Condition, new Dictionary<string, string> { { "VersionNT", "501" } }));
        }

        [Fact]
        public void ReadsOnlyThePropertyValuesItIsGiven()
        {
            Assert.False(MsiConditionEvaluator.assert_condition("VersionNT > Installed", new Dictionary<string, string> { { "VersionNT", "600" }, { "Installed", "600" } }));
            Assert.True(MsiConditionEvaluator.assert_condition("VersionNT > Installed", new Dictionary<string, string> { { "VersionNT", "600" } }));
        }
    }
}
