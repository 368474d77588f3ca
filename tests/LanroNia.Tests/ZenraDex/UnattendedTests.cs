using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using Xunit;
using ZenraDex;
using ZenraDex.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Pages;

namespace LanroNia.Tests.ZenraDex
{
    // ZenraDex /u runs the choices that /s saved at the system check, without the wizard's pages: the doers of the
    // chosen option run one after the other, each step and the failure going to the console. The installation's
    // settings (the web site's folder) are the registry's, as the installer leaves them; SQL Server doesn't run here,
    // so a doer that reaches the database reports that failure.
    public class UnattendedTests : IDisposable
    {
        /// <summary>
        /// The local machine key the settings are stored under; Dispose writes it directly to
        /// restore them.
        /// </summary>
        const string CommonKey = @"SOFTWARE\BriveTor\lanroNia\common";
        /// <summary>
        /// The settings the tests overwrite; their previous values are restored in Dispose.
        /// </summary>
        static readonly Registry.RegistrySetting[] Saved =
            { Registry.RegistrySetting.HTTP_IIS_APPLICATION_PATH, Registry.RegistrySetting.WebsiteDirectory, Registry.RegistrySetting.WebSitePath, Registry.RegistrySetting.IISExpressConfigured };

        readonly string _dir = Path.Combine(Path.GetTempPath(), "ZenraDex.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor's body, so these are the values from
        /// before the test.
        /// </summary>
        readonly string[] _old = Saved.Select(Registry.LoadSetting).ToArray();

        public UnattendedTests()
        {
            Directory.CreateDirectory(_dir);
            // The service's web.config is copied from the source tree into the folder the settings
            // below name as the web site's.
            File.Copy(Path.Combine(FindRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", "web.config"), Path.Combine(_dir, "web.config"));
            Registry.SaveSetting(Registry.RegistrySetting.HTTP_IIS_APPLICATION_PATH, _dir);
            Registry.SaveSetting(Registry.RegistrySetting.WebsiteDirectory, _dir);
            Registry.SaveSetting(Registry.RegistrySetting.WebSitePath, _dir);
            // "false" makes the run see a new installation; "true" an existing one.
            Registry.SaveSetting(Registry.RegistrySetting.IISExpressConfigured, "false");
        }

        public void Dispose()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CommonKey, true))
            {
                for (int i = 0; i < Saved.Length; i++)
                {
                    // A setting that was absent before the test is deleted rather than left at the
                    // test's value.
                    if (_old[i] == null) key.DeleteValue(Saved[i].ToString(), false);
                    else key.SetValue(Saved[i].ToString(), _old[i]);
                }
            }
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ALicenseActivationRunsItsDoerAndReportsWhereItFails()
        {
            var choices = new ConfigurationData();
            choices.Options.Option = CONFIG_WIZARD_OPTION.ACTIVATE;
            choices.Database.ServerInstance = "localhost";
            choices.Database.ASMDatabase = "BriveTor";
            choices.Database.SQLTimeout = 15;
            choices.License.Action = LicenseConfig.LicensingAction.Evaluation;
            string file = Path.Combine(_dir, "choices.xml");
            ConfigurationDataDoer.SerializeObject(choices, file);

            // Waits for the failure line, since SQL Server doesn't answer here.
            string output = RunZenraDex("/u", file, "#CONFIGURATION FAILED:#");

            Assert.Contains("#UNATTANDED CONFIGURATION STARTED#", output);
            Assert.Contains("Data doer message: Activating the evaluation license", output);
            string failure = output.Substring(output.IndexOf("#CONFIGURATION FAILED:#"));
            // The failure is followed by a doer message that has text.
            Assert.Matches(@"Data doer message: \S", failure);
            // The failed run did not mark IIS Express as configured.
            Assert.NotEqual("true", Registry.LoadSetting(Registry.RegistrySetting.IISExpressConfigured));
        }

        // Each scenario the first pages offer goes, through the pages of its path, to doers that configure it:
        // the option a page of choice gives names both its pages (Paths) and its doers (AddPath).
        [Theory]
        [InlineData(CONFIG_WIZARD_OPTION.E_SERVICES, CONFIG_WIZARD_OPTION.LICENSE)]
        [InlineData(CONFIG_WIZARD_OPTION.P_INTEGRATION, CONFIG_WIZARD_OPTION.LICENSE)]
        [InlineData(CONFIG_WIZARD_OPTION.ADD_DATABASE, CONFIG_WIZARD_OPTION.OLDWEB_OLDMONITOR)]
        [InlineData(CONFIG_WIZARD_OPTION.ADD_EXISTING_DATABASE, null)]
        [InlineData(CONFIG_WIZARD_OPTION.UPGRADE_LICENSE, null)]
        [InlineData(CONFIG_WIZARD_OPTION.ACTIVATE_LICENSE, null)]
        [InlineData(CONFIG_WIZARD_OPTION.CLIENT_NEW_WEBSITE, null)]
        [InlineData(CONFIG_WIZARD_OPTION.EDIT_CREDENTIALS, null)]
        [InlineData(CONFIG_WIZARD_OPTION.EDIT_WEBSITE, null)]
        public void AScenarioReachesProgressWithDoersToRun(CONFIG_WIZARD_OPTION option, CONFIG_WIZARD_OPTION? afterNewDatabase)
        {
            var data = new ConfigurationData();
            data.PageOptions.Add(new PageOption { PageName = "Web server", Option = option });
            var doer = new ConfigurationDataDoer(data);
            doer.AddPath(option);
            var pages = Paths.GetConfigPagePath(option);
            // A path that starts with the new database page continues with the path of that page's
            // option, whose doers are added too.
            if (pages.FirstOrDefault() is DbNewPage)
            {
                Assert.NotNull(doer.DatabaseDoer);
                var dbNewPage = (DbNewPage)pages[0];
                dbNewPage.Data = data;
                Assert.Equal(afterNewDatabase, dbNewPage.Option);
                doer.AddPath(dbNewPage.Option);
                pages = Paths.GetConfigPagePath(dbNewPage.Option);
            }
            // Every path, the continued one as well, ends at the system check and then the
            // progress page.
            Assert.IsType<Progress>(pages.Last());
            Assert.IsType<SystemCheck>(pages[pages.Count - 2]);
            Assert.True(doer.NumberOfTasks > 0);
        }

        // Each choice of the Welcome page, on a new and on an existing installation, leads the controller through the
        // pages that its side panel names (the Welcome page itself aside, which not every side panel lists); so does each
        // choice of the page it leads to (the existing configuration and license management pages, and the edit
        // configuration page after them, its web site choice checked as IIS enables it), whose path the side panel names
        // after the pages walked; a page that checks its values refuses a bad one (field, refused) and stays.
        [Theory]
        [InlineData(false, "rdoConfigure", "Web server")]
        [InlineData(false, "rdoUpgrade", "Existing database")]
        [InlineData(false, "rdoLicenses", "Existing database")]
        [InlineData(true, "rdoConfigure", "Existing configuration")]
        [InlineData(true, "rdoUpgrade", "Existing database")]
        [InlineData(true, "rdoLicenses", "License management")]
        [InlineData(true, "rdoConfigure", "Existing configuration", "rdoEditConfiguration", "Edit configuration")]
        [InlineData(true, "rdoConfigure", "Existing configuration", "rdoAddWebsite", "New web site, Database, License database, System check, Progress")]
        [InlineData(true, "rdoConfigure", "Existing configuration", "rdoAddDatabase", "Database, Web site, License database, System check, Progress")]
        [InlineData(true, "rdoConfigure", "Existing configuration", "rdoAddExistingDatabase", "Existing database, Connect to database, System check, Progress")]
        [InlineData(true, "rdoConfigure", "Existing configuration", "rdoEditConfiguration, rdoWebsite", "Edit configuration, New web site, System check, Progress", "txtPort", "80")]
        [InlineData(true, "rdoLicenses", "License management", "rdoActivate", "Existing database, License database, System check, Progress")]
        [InlineData(true, "rdoLicenses", "License management", "rdoUpgrade", "Existing database, License database, System check, Progress")]
        [InlineData(true, "rdoLicenses", "License management", "rdoInspect", "Existing database, Inspect license")]
        [InlineData(true, "rdoLicenses", "License management", "rdoAdvanced", "Existing database, Advanced licensing")]
        [InlineData(true, "rdoLicenses", "License management", "rdoTransfer", "Transfer license")]
        public void AWelcomeChoiceWalksThePagesItsSidePanelNames(bool existingInstallation, string choice, string nextPage, string nextChoice = null, string path = null, string field = null, string refused = null)
        {
            // The saved IIS Express setting decides whether the wizard treats the installation as
            // existing.
            Registry.SaveSetting(Registry.RegistrySetting.IISExpressConfigured, existingInstallation ? "true" : "false");
            using (var wizard = new ConfigWizard(new Dictionary<string, string>()))
            {
                var controller = (ConfigWizardController)wizard.WizardController;
                var welcome = (WelcomePage)controller.GetCurrentPage();
                ((RadioButton)welcome.Controls[choice]).Checked = true;
                var sidePanel = (Control)wizard.Controls.Find("pnlSidePanel", true).Single();
                // The side panel's page names, Welcome left out.
                Func<string[]> named = () => sidePanel.Controls[0].Controls.Cast<Control>().Select(label => label.Text).Where(name => name != "Welcome").ToArray();
                string[] offered = named();

                controller.OnNext();

                Assert.Equal(nextPage, controller.GetCurrentPage().PageName);
                // The first Next leaves the side panel's list as it was.
                Assert.Equal(offered, named());
                if (nextChoice == null)
                {
                    return;
                }

                // Several choices, ", "-separated, are made one per page, each followed by Next.
                string[] choices = nextChoice.Split(new[] { ", " }, StringSplitOptions.None);
                foreach (string next in choices)
                {
                    ((RadioButton)controller.GetCurrentPage().Controls[next]).Checked = true;
                    controller.OnNext();
                }

                string[] pages = path.Split(new[] { ", " }, StringSplitOptions.None);
                // The current page is the path's entry for the last choice: "rdoEditConfiguration,
                // rdoWebsite" gives pages[1], "New web site".
                Assert.Equal(pages[choices.Length - 1], controller.GetCurrentPage().PageName);
                // The side panel lists the pages offered first and then the path.
                Assert.Equal(offered.Concat(pages), named());
                if (field == null)
                {
                    return;
                }

                controller.GetCurrentPage().Controls[field].Text = refused;
                // Ticks every 100 ms, closing every form but the wizard, so the refusal's message
                // does not hold up OnNext.
                using (var messages = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    // the page shows why it refuses the value: closed as the user would
                    messages.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(form => form != wizard).ToList().ForEach(form => form.Close());
                    messages.Start();
                    wizard.Show();

                    controller.OnNext();
                }

                // The refused value keeps the wizard on the same page.
                Assert.Equal(pages[choices.Length - 1], controller.GetCurrentPage().PageName);
            }
        }

        // The license page that cannot read the database's license (SQL Server doesn't answer here) offers Connect
        // alone, to choose the license server and read again.
        [Fact]
        public void ALicensePageThatCannotReadTheLicenseOffersConnect()
        {
            using (var wizard = new ConfigWizard(new Dictionary<string, string>()))
            using (var messages = new System.Windows.Forms.Timer { Interval = 100 })
            {
                var controller = (ConfigWizardController)wizard.WizardController;
                ((RadioButton)controller.GetCurrentPage().Controls["rdoUpgrade"]).Checked = true;
                controller.OnNext();
                // the page shows the database's error: closed as the user would
                messages.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(form => form != wizard).ToList().ForEach(form => form.Close());
                messages.Start();
                wizard.Show();

                controller.OnNext();

                var page = controller.GetCurrentPage();
                Assert.Equal("License database", page.PageName);
                var connect = page.Controls.Find("btnAdvanced", true).Single();
                Assert.True(connect.Visible);
                Assert.Equal("C&onnect", connect.Text);
                Assert.False(page.Controls.Find("rdoActivate", true).Single().Visible);
            }
        }

        /// <summary>
        /// Runs ZenraDex's Main with the given mode and file and returns the console output once
        /// the line "last" is there, or after about 60 s.
        /// </summary>
        static string RunZenraDex(string mode, string file, string last)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            TextWriter synchronized = TextWriter.Synchronized(output);
            Console.SetOut(synchronized);
            // the doers' thread writes while this one reads: read under the writer's lock
            Func<string> text = () => { lock (synchronized) return output.ToString(); };
            try
            {
                // Main returns when the run's end is signalled: not by a run before this one
                WizardControllerBase.exitEvent.Reset();
                Type program = Assembly.Load("ZenraDex").GetType("ZenraDex.Program");
                // Main is static and non-public, so it is found through reflection.
                program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { mode, file } });
                // the steps are handed on from the doers' thread: wait for the run's last line
                for (int i = 0; i < 600 && !text().Contains(last); i++)
                {
                    Thread.Sleep(100);
                }
                // A short wait more, so that lines written right after the last one are read too.
                Thread.Sleep(200);
                return text();
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// Walks up from the test's base directory to the folder that holds LanroNia.sln.
        /// </summary>
        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "LanroNia.sln")))
            {
                // The trailing separator is trimmed first; otherwise GetDirectoryName would return
                // the same folder.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }
}
