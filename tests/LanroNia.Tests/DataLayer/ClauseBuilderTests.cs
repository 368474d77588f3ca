using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // ClauseBuilder writes the WHERE clauses of the entity lookups (Entity<T>.LookupWhere).
    public class ClauseBuilderTests
    {
        [Fact]
        public void PredicateBecomesTheWhereClause()
        {
            string name = "O'Brien 100%";
            // The single quote is doubled and the literal gets the N prefix; % stays as it is,
            // because this is an equality, not LIKE.
            Assert.Equal("[setting]= N'O''Brien 100%'", ClauseBuilder.MakeClause<prod_setting>(s => s.setting == name).Data);
            Assert.Equal("([setting_id]>=3 AND [setting]!= N'Default')",
                ClauseBuilder.MakeClause<prod_setting>(s => s.setting_id >= 3 && s.setting != "Default").Data);
            // A comparison with null becomes IS NULL, with a trailing space, never "= NULL".
            Assert.Equal("[setting] IS NULL ", ClauseBuilder.MakeClause<prod_setting>(s => s.setting == null).Data);
        }

        [Fact]
        public void OnlyMappedFieldsAndPlainComparisonsAreTaken()
        {
            var builder = new ClauseBuilder(new prod_setting());
            Assert.Equal("[setting_id] in (1, 2)", builder.MakeClause("setting_id", "in", "(1, 2)").Data);
            // The value for in may only be a list in parentheses; any text after the list is
            // refused.
            Assert.Throws<System.ArgumentException>(() => builder.MakeClause("setting_id", "in", "(1); DROP TABLE x"));
            // key_id is not a mapped field of prod_setting.
            Assert.Throws<System.ArgumentException>(() => builder.MakeClause("key_id", "=", 1));
            // Method calls such as StartsWith are not translated.
            Assert.Throws<InvalidExpressionException>(() => ClauseBuilder.MakeClause<prod_setting>(s => s.setting.StartsWith("x")));
        }
    }
}
