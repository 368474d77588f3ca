using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Dialogs.First_Run_Wizard;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The Configure Modules Wizard keeps the user's selections (FirstRunGlobalData, as xml in the user setting
    // "FirstRunWizardSettings") when it closes, and starts from them the next time it opens.
    public class FirstRunWizardTests
    {
        [Fact]
        public void TheNextRunStartsFromTheSavedSelections()
        {
            // Each controller gets a fresh host, so only the saved settings carry over.
            FirstRunWizardController first = new FirstRunWizardController(new WizardHost());
            FirstRunGlobalData data = (FirstRunGlobalData)first.GetCurrentPage().Data;
            data.DoingWebApplications = false;
            data.IE1164bit = true;
            data.Hostos_Server2012 = true;
            first.SaveSettings();

            FirstRunWizardController next = new FirstRunWizardController(new WizardHost());
            FirstRunGlobalData restored = (FirstRunGlobalData)next.GetCurrentPage().Data;

            // A restored run starts at the welcome page, not where the last run stopped.
            Assert.IsType<WelcomePage>(next.GetCurrentPage());
            Assert.False(restored.DoingWebApplications);
            Assert.True(restored.IE1164bit);
            Assert.True(restored.Hostos_Server2012);
            // FireFox, never touched here, comes back true as well.
            Assert.True(restored.FireFox);
        }
    }
}
