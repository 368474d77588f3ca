using System;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM;
using BriveTor.ASM.Common;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The login form reads the user's site list (SiteList.xml under the application data folder); the site it logs in
    // to, the one the client was started with (its first argument) or else the first, gives the web services' url
    // (the client's one url, so not while the facade tests point it at their own server).
    [Collection("WebServicesBaseUrl")]
    public class LoginFormTests : IDisposable
    {
        /// <summary>
        /// Tests in the same collection never run in parallel, so none changes the shared url under
        /// another.
        /// </summary>
        readonly string _config = Path.Combine(Path.GetTempPath(), "LanroNia.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The old value is restored in Dispose.
        /// </summary>
        readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public LoginFormTests()
        {
            // The application data folder follows XDG_CONFIG_HOME, so the site list goes to the
            // temporary folder, not the user's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);
            ClientSiteList list = new ClientSiteList();
            list.Sites.Add(new ClientSite { Name = "First", Url = "http://127.0.0.1:8198", DatabaseIdentifier = "127.0.0.1:First" });
            list.Sites.Add(new ClientSite { Name = "Second", Url = "http://127.0.0.1:8197", DatabaseIdentifier = "127.0.0.1:Second" });
            list.Save(list.DefaultClientSiteListFilePath(false));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
            Directory.Delete(_config, true);
        }

        LoginForm LogIn(string connectionName)
        {
            LoginForm form = new LoginForm(true, true) { Username = "admin", Password = "secret", ConnectionName = connectionName };
            form.ShowDialog();
            return form;
        }

        [Fact]
        public void TheSiteNamedAtStartGivesTheWebServicesUrl()
        {
            // "second" finds the site named "Second", so names match ignoring case.
            using (LoginForm form = LogIn("second"))
            {
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("127.0.0.1:Second", form.SelectedSite.DatabaseIdentifier);
                // The site's url gains a trailing slash.
                Assert.Equal("http://127.0.0.1:8197/", WebServiceFactory.WebServicesBaseUrl);
            }
            // the site logged in to comes first in the saved list
            ClientSiteList saved = new ClientSiteList();
            // Only the saved list on disk is read here, not the form's copy.
            saved.BestEffortAtInit(false);
            Assert.Equal("Second", saved.Sites[0].Name);
        }
    }
}
