/*
 * Reads and updates the client site list through ClientSiteList. Each method builds a new list
 * object and loads it with BestEffortAtInit, then works on its Sites. When it changes them, it
 * saves to DefaultClientSiteListFilePath using the same server-or-client flag. CreateSite finds or
 * adds one site per database for the configured reports URL, EditSiteList rewrites site URLs after
 * a website or port change, and the query methods read sites back.
 */
namespace BriveTor.ASM.SystemCheck
{
    using System;
    using System.Collections.Generic;

    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Extensions;

    public static class SiteInstance
    {
        /// <summary>
        /// Loads the client-side list, adds the server list, and reports whether any site results.
        /// Any exception is logged and treated as no list.
        /// </summary>
        public static bool DoesSiteListExist()
        {
            try
            {
                ClientSiteList csl = new ClientSiteList();
                csl.BestEffortAtInit(false);
                csl.AddServerList();
                return csl.Sites.Count == 0 ? false : true;
            }
            catch(Exception e)
            {
                Logger.Exception("DoesSiteListExist failed", e);
            }

            return false;
        }

        /// <summary>
        /// Handles the databases in order and stops at the first failure, so later databases get no
        /// site. An empty list returns true.
        /// </summary>
        public static bool CreateSite(List<DBConfig> dbs,ClientSite.WebServerTypeEnum selectedServerType, bool is_server_being_configured)
        {
            foreach (DBConfig db in dbs)
            {
                DatabaseConfig db1 = new DatabaseConfig(db);
                if (!CreateSite(db1, selectedServerType, is_server_being_configured))
                {
                    Logger.AppendToLogFile("Create site failed for " + db.ASMDatabase, System.Diagnostics.TraceLevel.Info);

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true without change when the database has no Identifier, or when a site already
        /// has the same identifier and URL. Only a newly added site is saved.
        /// </summary>
        public static bool CreateSite(DatabaseConfig db, ClientSite.WebServerTypeEnum selectedServerType, bool is_server_being_configured)
        {
	        ClientSiteList csl = new ClientSiteList();
	        csl.BestEffortAtInit(is_server_being_configured);
	        ClientSite matching_site = null;

			if (!String.IsNullOrEmpty(db.Identifier))
            {
                // Both this URL and each site URL get a trailing slash before the case-insensitive
                // compare, so "reports" and "reports/" match.
                string targetUrl = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                if (targetUrl != null && !targetUrl.EndsWith("/"))
                    targetUrl += "/";

                foreach (ClientSite site in csl.Sites)
                {
                    string url = site.Url;
                    if (!url.EndsWith("/"))
                    {
                        url += "/";
                    }
                    if ((string.Compare(site.DatabaseIdentifier, db.Identifier, true)==0) && 
                        (string.Compare(url, targetUrl, true)==0))
                    {
                        matching_site = site;
                        break;
                    }
                }
                
		        // insert new
		        if (matching_site == null)
		        {
			        ClientSite site = new ClientSite
				        {
					        DatabaseIdentifier = db.Identifier,
					        Description = "Description"
				        };

					// Picks the first name from BriveTor Site 1 to BriveTor Site 100 that is not
					// in use, ignoring case. With sites 1 and 2 taken, the new site becomes
					// BriveTor Site 3.
					string stem = "BriveTor Site ";
					string new_name = null;
					for (int suffix = 0; suffix < 100; ) //arbitrarily, 100 is our limit
					{
						suffix++;
						new_name = stem + suffix.ToString();
						List<ClientSite> sites = csl.Sites;
						int index = sites.FindIndex(inner_site => (string.Compare(inner_site.Name, new_name, true) == 0));
						if (index == -1)
						{
							break;
						}
					}
					site.Name = new_name;

			        site.Url = targetUrl;
                    site.WebServerType = selectedServerType;
                    site.AWSPath = Registry.LoadSetting(Registry.RegistrySetting.AWSPath);
                    // For Apache a trailing backslash is trimmed from the AWS path, but a
                    // one-character path is kept as is.
                    if(selectedServerType == ClientSite.WebServerTypeEnum.apache && site.AWSPath.EndsWith("\\") && site.AWSPath.Length > 1)
                        site.AWSPath = site.AWSPath.Substring(0, site.AWSPath.Length - 1);
			        // The site goes in at the front, so GetURLFromSiteList, which reads the first
			        // site, then returns this URL.
			        csl.Sites.Insert(0, site);
			        matching_site = site;

                    Logger.AppendToLogFile("Saving site for " + db.ASMDatabase, System.Diagnostics.TraceLevel.Info);
                    try
                    {
                        // SiteInstanceName is set only after the save succeeds. A failed save
                        // returns false and leaves the database without a site name.
                        csl.Save(csl.DefaultClientSiteListFilePath(is_server_being_configured));
                        Logger.AppendToLogFile("Saved site for " + db.ASMDatabase, System.Diagnostics.TraceLevel.Info);
                        db.SiteInstanceName = site.Name;
                    }
                    catch
                    {
                        return false;
                    }
		        }
            }
	        return true;
        }

        /// <summary>
        /// For every site whose virtual directory equals fromWebsite, Replace swaps every
        /// occurrence of the old website and port text anywhere in the URL. The list is saved even
        /// when nothing matched, and any exception is logged and returns false.
        /// </summary>
        public static bool EditSiteList(string fromWebsite, string toWebsite, string fromPort, string toPort, bool is_server_being_configured)
        {
            Logger.In();

            try
            {
                ClientSiteList csl = new ClientSiteList();
                csl.BestEffortAtInit(is_server_being_configured);
                for (int index = 0; index < csl.Sites.Count; index++)
                {
                    ClientSite site = (ClientSite)csl.Sites[index];
                    if (IIS.GetVirtualDirFromBaseUrl(site.Url) == fromWebsite)
                    {
                        site.Url = site.Url.Replace(fromWebsite, toWebsite);
                        site.Url = site.Url.Replace(fromPort, toPort);
                    }
                }

                csl.Save(csl.DefaultClientSiteListFilePath(is_server_being_configured));
            }
            catch (Exception e)
            {
                Logger.Exception("EditSiteList failed", e);
                return false;
            }

            Logger.Out();
            return true;
        }

        public static List<ClientSite> GetSiteListForURL(string url)
        {
            List<ClientSite> matching_sites = new List<ClientSite>();

            try
            {
                // Always reads the server list. The match is exact and case-sensitive, without the
                // trailing-slash handling CreateSite uses. On error, the sites found so far are
                // returned.
                bool is_server = true;
                ClientSiteList csl = new ClientSiteList();
                csl.BestEffortAtInit(is_server);
                for (int index = 0; index < csl.Sites.Count; index++)
                {
                    ClientSite site = (ClientSite)csl.Sites[index];
                    if (site.Url == url)
                    {
                        matching_sites.Add(site);
                    }
                }
            }
            catch(Exception e)
            {
                Logger.Exception("GetSiteListForURL failed to retrieve client site", e);

            }

            return matching_sites;
        }
        
        /// <summary>
        /// Returns the first site's URL, or an empty string when the list is empty or loading
        /// fails.
        /// </summary>
        public static string GetURLFromSiteList(bool server)
        {
            string url = string.Empty;

            List<ClientSite> sites = new List<ClientSite>();
            try
            {
                bool is_server = server;
                ClientSiteList csl = new ClientSiteList();
                csl.BestEffortAtInit(is_server);
                if (csl.Sites.Count > 0)
                {
                    url = csl.Sites[0].Url;
                }
            }
            catch (Exception e)
            {
                Logger.Exception("GetURLFromSiteList failed to retrieve url", e);

            }

            return url;
        }
    }
}
