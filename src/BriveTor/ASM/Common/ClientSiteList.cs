/*
 * Keeps the client's site list in memory and reads or writes it as an XML file, either per user or
 * machine-wide. BestEffortAtInit fills Sites at startup from the file and falls back to
 * SiteSwitcher's sites if loading throws. AddServerList then merges in the machine-wide file by
 * site name. Load and Save use the same serialized List<ClientSite> format, so Load can read back
 * what Save writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebServerType = BriveTor.ASM.Common.WebsiteConfig.WebServerType;
using System.IO;
using System.Xml.Serialization;

namespace BriveTor.ASM.Common
{
    public class ClientSiteList
    {
        private bool _did_initialise = false;

        /// <summary>
        /// machine_path true gives the all-users application data folder and false the current
        /// user's roaming folder; both end in the same relative file name.
        /// </summary>
        public string DefaultClientSiteListFilePath(bool machine_path)
        {
            string list_file = "";

            if (machine_path)
            {
                list_file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BriveTor\LanroNia\SiteList.xml");
            }
            else
            {
                list_file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BriveTor\LanroNia\SiteList.xml");
            }

            return list_file;
        }
        
        public List<ClientSite> Sites { get; private set; }

        public ClientSiteList()
        {
            Sites = new List<ClientSite>();
        }

        public bool DidInitialise
        {
            get { return _did_initialise; }
            set { _did_initialise = value; }
        }

        public void BestEffortAtInit(bool machine_config)
        {
            try
            {
                // Any exception from Load, such as unreadable XML, lands in the catch. An empty
                // file still counts as success and leaves Sites as it was.
                this.Load(DefaultClientSiteListFilePath(machine_config), false);
                _did_initialise = true;
            }
            catch
            {
                _did_initialise = false;
            }

            if (this._did_initialise == false)
            {
                try
                {
                    // Fallback: each SiteSwitcher site is copied into a ClientSite, joining server
                    // instance and database with a colon. Errors here are swallowed, so sites
                    // added before a failure stay in Sites and DidInitialise stays false.
                    foreach(SiteSwitcher.SingleSite ss in SiteSwitcher.LoadAllSites())
                    {
                        ClientSite cs = new ClientSite();
                        cs.DatabaseIdentifier = ss.ServerInstance + ":" + ss.DatabaseName;
                        cs.Description = ss.Description;
                        cs.Name = ss.Name;

                        cs.AWSPath = ss.LanroNiaWebSitePath;
                        cs.Url = ss.Website;
                        // Only LanroNiaWebServer maps to 1 (BriveTor); every other type becomes 0
                        // (IIS).
                        cs.WebServerType = (ClientSite.WebServerTypeEnum)((ss.WebServerType == WebServerType.LanroNiaWebServer) ? 1 : 0);

                        Sites.Add(cs);
                    }
                }
                catch
                {
                }
            }
        }

        public void AddServerList()
        {
            try
            {
                // add_range true merges: current entries are kept and only machine-wide sites with
                // new names are added.
                this.Load(DefaultClientSiteListFilePath(true), true);
            }
            catch
            {
                _did_initialise = false;
            }
        }

        public void Load(string file, bool add_range)
        {
            string directory = Path.GetDirectoryName(file);
            // The folder is created first so that the FileStream below can open a path whose
            // folder does not exist yet.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
            {
                if (fs.Length > 0)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(List<ClientSite>));
                    if (add_range == false)
                    {
                        // This replaces the Sites list object itself, so any reference to the old
                        // list held elsewhere no longer follows it.
                        this.Sites = (List<ClientSite>)xs.Deserialize(fs);
                    }
                    else
                    {
                        List<ClientSite> sites = (List<ClientSite>)xs.Deserialize(fs);
                        // Names are collected once, before the loop, so only sites present
                        // beforehand block an add; e.g. Sites {A,B} merged with file {B,C} gives
                        // {A,B,C}.
                        List<string> SiteNames = (from sitename in this.Sites select sitename.Name).ToList();

                        foreach (ClientSite cs in sites)
                        {
                            if (!SiteNames.Contains(cs.Name))
                            {
                                this.Sites.Add(cs);
                            }
                        }
                    }

                }
            }
        }

        public void Save(string file)
        {
            string directory = Path.GetDirectoryName(file);
            Directory.CreateDirectory(directory);

            // FileMode.Create overwrites any existing file, so the saved list fully replaces the
            // previous contents.
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                XmlSerializer xs = new XmlSerializer(typeof(List<ClientSite>));
                xs.Serialize(fs, this.Sites);
            }
        }
    }
}
