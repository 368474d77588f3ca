using System.Diagnostics;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Controls.ClientSiteEditor;
using LanroNia.Tests.Server;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The client's site editor: its url page (WebsiteUrlPage) asks the web site at the url for its databases
    // (ASMConfig.asmx on xsp4.sh), and the site is saved with the url and the database chosen from them.
    [Collection("WebServicesBaseUrl")]
    public class SiteEditorWizardTests
    {
        [Fact]
        public void UrlPageListsTheServersDatabasesForTheSite()
        {
            int port;
            // StartServer picks the port; the server is stopped in finally so a failed assertion
            // does not leave xsp running.
            Process xsp = WebServicesTests.StartServer(out port);
            try
            {
                var sites = new ClientSiteList();
                sites.Sites.Add(new ClientSite { Name = "Test", Url = "http://127.0.0.1:" + port + "/", DatabaseIdentifier = "" });
                using (var wizard = new SiteEditorWizard(sites, 0, "Edit"))
                {
                    // The first Next leaves the url page, which asks the server at the url for its
                    // databases; the second ends the wizard with OK.
                    wizard.TriggerNext();
                    wizard.TriggerNext();

                    // The server lists one database, named as "host:database"; it becomes the
                    // site's DatabaseIdentifier.
                    Assert.Equal(new[] { "127.0.0.1:LanroNia" }, wizard.LastEnumeratedDatabases);
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                    Assert.Equal("http://127.0.0.1:" + port + "/", wizard.EditedSite.Url);
                    Assert.Equal("127.0.0.1:LanroNia", wizard.EditedSite.DatabaseIdentifier);
                    // The wizard records IIS as the web server type for this site even though xsp
                    // serves it.
                    Assert.Equal(ClientSite.WebServerTypeEnum.IIS, wizard.EditedSite.WebServerType);
                }
            }
            finally
            {
                WebServicesTests.StopServer(xsp);
            }
        }
    }
}
