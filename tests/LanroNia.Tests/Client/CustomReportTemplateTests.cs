using BriveTor.ASM.Modules.Controls;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The new algorithm wizard's implementation page builds an algorithm's SQL from the rule templates
    // (the OpenQueryRuleTemplates resource) and the value typed in, and, editing an algorithm, finds the
    // template its SQL was made from and the value again.
    public class CustomReportTemplateTests
    {
        [Fact]
        public void AnAlgorithmsSqlIsMadeFromATemplateAndRecognisedAgain()
        {
            string example, sql;
            using (NewAlgorithmPage4 page = new NewAlgorithmPage4())
            {
                // A new page starts with a template's example value already filled into its SQL.
                example = page.InputValue;
                sql = page.SQLTemplate;
            }
            Assert.NotEmpty(example);
            Assert.Contains(example, sql);
            Assert.DoesNotContain("{INPUTVALUE}", sql);

            using (NewAlgorithmPage4 page = new NewAlgorithmPage4())
            {
                // Swapping the value in the SQL, the page recognises the template and gives back
                // the value, quotes included.
                page.SQLTemplate = sql.Replace(example, "'other.dll'");
                Assert.Equal("'other.dll'", page.InputValue);
                // A recognised template means the SQL is not treated as hand-written.
                Assert.False(page.UsingSQLOnlyImplementation);
            }
        }
    }
}
