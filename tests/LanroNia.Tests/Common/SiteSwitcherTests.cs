using System;
using System.Data;
using System.IO;
using BriveTor.ASM.Common;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The client finds its sites in DB.xml (SiteSwitcher) and SiteList.xml (ClientSiteList); SQL passwords are kept
    // encrypted by TokenStore.
    public class SiteSwitcherTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, deleted in Dispose.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "LanroNia.Tests." + Guid.NewGuid().ToString("N"));

        public SiteSwitcherTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TokenStoreRoundTrip()
        {
            string encrypted = TokenStore.Encrypt("p@ssw0rd");

            Assert.True(TokenStore.IsEncrypted(encrypted));
            Assert.DoesNotContain("p@ssw0rd", encrypted);
            Assert.Equal("p@ssw0rd", TokenStore.Decrypt(encrypted));
        }

        [Fact]
        public void TokenStorePassesOnWhatNeedsNoWork()
        {
            string encrypted = TokenStore.Encrypt("secret");

            // Encrypting an already encrypted value returns it unchanged, so it is never encrypted
            // twice.
            Assert.Equal(encrypted, TokenStore.Encrypt(encrypted));
            Assert.Equal("plain text", TokenStore.Decrypt("plain text"));
            Assert.Null(TokenStore.Encrypt(null));
        }

        [Fact]
        public void LoadAllSitesReadsDbXml()
        {
            DataTable sites = new DataTable("Site");
            foreach (string column in new[] { "ServerInstance", "ASMDatabase", "Name", "Description", "Website", "SQLUser", "SQLPassword", "AWSPath" })
            {
                sites.Columns.Add(column, typeof(string));
            }
            // The bool columns are typed and follow the eight strings; the row values below use
            // this order: Default, IsAWS, IsSQLLogin.
            sites.Columns.Add("Default", typeof(bool));
            sites.Columns.Add("IsAWS", typeof(bool));
            sites.Columns.Add("IsSQLLogin", typeof(bool));
            sites.Rows.Add(@"SQL1\LANRONIA", "LanroNia", "Site one", "first", "http://web1/LanroNia", "asm", TokenStore.Encrypt("pw1"), @"C:\AWS", true, true, true);
            sites.Rows.Add(@"SQL2", "Other", "Site two", "second", "http://web2/LanroNia", null, null, null, false, false, false);
            string dbXml = Path.Combine(_dir, "DB.xml");
            // The schema is written too, so the reader gets the bool columns back as bools.
            sites.WriteXml(dbXml, XmlWriteMode.WriteSchema);

            // The path is static and shared, so the old value is restored in finally.
            string old = SiteSwitcher._siteswitcherdbxml;
            SiteSwitcher._siteswitcherdbxml = dbXml;
            try
            {
                var all = SiteSwitcher.LoadAllSites();

                Assert.Equal(2, all.Count);
                // Index is the row's position in DB.xml.
                Assert.Equal(new[] { 0, 1 }, new[] { all[0].Index, all[1].Index });
                Assert.Equal(@"SQL1\LANRONIA", all[0].ServerInstance);
                Assert.Equal("LanroNia", all[0].DatabaseName);
                Assert.True(all[0].Default);
                Assert.True(all[0].UseSQLLogin);
                Assert.Equal("asm", all[0].SQLUser);
                Assert.Equal("pw1", all[0].SQLPassword);
                // IsAWS true gives LanroNiaWebServer with AWSPath as the site path; false gives
                // IIS.
                Assert.Equal(WebsiteConfig.WebServerType.LanroNiaWebServer, all[0].WebServerType);
                Assert.Equal(@"C:\AWS", all[0].LanroNiaWebSitePath);
                Assert.False(all[1].UseSQLLogin);
                // A null password stays null and is not decrypted.
                Assert.Null(all[1].SQLPassword);
                Assert.Equal(WebsiteConfig.WebServerType.IIS, all[1].WebServerType);
            }
            finally
            {
                SiteSwitcher._siteswitcherdbxml = old;
            }
        }

        [Fact]
        public void LoadAllSitesWithoutDbXmlFindsNone()
        {
            string old = SiteSwitcher._siteswitcherdbxml;
            SiteSwitcher._siteswitcherdbxml = Path.Combine(_dir, "missing.xml");
            try
            {
                // A missing DB.xml gives an empty list, not an exception.
                Assert.Empty(SiteSwitcher.LoadAllSites());
            }
            finally
            {
                SiteSwitcher._siteswitcherdbxml = old;
            }
        }

        [Fact]
        public void SiteListSavedIsReadBack()
        {
            string file = Path.Combine(_dir, "sites", "SiteList.xml");
            ClientSiteList list = new ClientSiteList();
            list.Sites.Add(new ClientSite { Name = "Main", DatabaseIdentifier = @"SQL1\LANRONIA:LanroNia", Url = "http://web1/LanroNia/", WebServerType = ClientSite.WebServerTypeEnum.LanroNiaInternal });
            list.Sites.Add(new ClientSite { Name = "Lab", DatabaseIdentifier = "SQL2:Lab", Url = "http://web2/LanroNia/", WebServerType = ClientSite.WebServerTypeEnum.IIS });
            // Save must create the missing "sites" folder.
            list.Save(file);

            ClientSiteList read = new ClientSiteList();
            read.Load(file, false);

            // Sites are read back in the order they were saved.
            Assert.Equal(new[] { "Main", "Lab" }, read.Sites.ConvertAll(s => s.Name));
            Assert.Equal(@"SQL1\LANRONIA:LanroNia", read.Sites[0].DatabaseIdentifier);
            Assert.Equal(ClientSite.WebServerTypeEnum.LanroNiaInternal, read.Sites[0].WebServerType);
            Assert.Equal(ClientSite.WebServerTypeEnum.IIS, read.Sites[1].WebServerType);
        }

        [Fact]
        public void SiteListAddsOnlySitesOfNewNames()
        {
            string file = Path.Combine(_dir, "SiteList.xml");
            ClientSiteList machine = new ClientSiteList();
            machine.Sites.Add(new ClientSite { Name = "Main", Url = "http://machine/" });
            machine.Sites.Add(new ClientSite { Name = "Extra", Url = "http://extra/" });
            machine.Save(file);

            ClientSiteList user = new ClientSiteList();
            user.Sites.Add(new ClientSite { Name = "Main", Url = "http://user/" });
            // true merges: a site from the file is added only when no site of its name is already
            // present, so the user's Main keeps its url and Extra is added after it.
            user.Load(file, true);

            Assert.Equal(new[] { "Main", "Extra" }, user.Sites.ConvertAll(s => s.Name));
            Assert.Equal("http://user/", user.Sites[0].Url);
        }
    }
}
