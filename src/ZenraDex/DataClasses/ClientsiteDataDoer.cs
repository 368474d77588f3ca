/*
 * Adds every database that a web site reports to the local client site list. ValidateData checks
 * that the site address parses as a URI. PreRun asks the site's ASMConfig web service for its
 * database identifiers and keeps them. Run depends on that list and adds a ClientSite for each
 * identifier not yet listed under the same URL, then saves the list. Progress is reported through
 * UpdateClientsiteEvent, and failures through Message.
 */
namespace ZenraDex.DataClasses
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Services.Protocols;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Common.WizardFramework.Classes;
    using BriveTor.ASM.Common.WizardFramework.Interfaces;

    public class ClientsiteDataDoer : IDataDoer
    {
        private SiteInstance _siteinstance;
        private string[] _dbs;
        private List<ClientSite> _toremove;

        public ClientsiteDataDoer(SiteInstance instance)
        {
            _siteinstance = instance;
        }

        #region IDataDoer Members

        /// <summary>
        /// Succeeds only if System.Uri accepts the address as an absolute URI; any exception,
        /// including one for a null address, yields false.
        /// </summary>
        public bool ValidateData()
        {
            try
            {
                new System.Uri(_siteinstance.Website);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool PreRun()
        {
            try
            {
                string url = _siteinstance.Website;
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }
                ASMConfig service = new ASMConfig();
                service.Url = url + "ASMConfig.asmx";
                _dbs = service.GetDBIdentifiers();
                // A site with no databases makes PreRun fail with a message, so Run is not meant
                // to follow.
                if (_dbs.Length == 0)
                {
                    ClientSiteList sites = new ClientSiteList();
                    sites.BestEffortAtInit(false);
                    _toremove = sites.Sites.FindAll(o => o.Url.Equals(_siteinstance.Website));
                    this.Message = "This web site has no databases configured";
                    return false;
                }
            }
            catch (SoapException sex)
            {
                // Only SOAP and web errors are turned into Message; any other exception propagates
                // to the caller.
                this.Message = sex.Message;
                return false;
            }
            catch (System.Net.WebException wex)
            {
                this.Message = wex.Message;
                return false;
            }
            return true;
        }

        public void Run()
        {
            RaiseUpdateClientsiteEvent("Fetching databases");
            ClientSiteList sites = new ClientSiteList();
            sites.BestEffortAtInit(false);
            // Run requires a successful PreRun first; otherwise _dbs is null and the loop throws.
            foreach (string db in _dbs)
            {
                // Matching uses exact string equality on both URL and identifier, so an entry that
                // differs in case or by a trailing slash does not count as a match.
                var match = sites.Sites.FirstOrDefault(o => o.Url.Equals(_siteinstance.Website) && o.DatabaseIdentifier.Equals(db));
                if (match == null)
                {
                    RaiseUpdateClientsiteEvent("Adding database: " + db);
                    // A new entry is named after its identifier and uses the default web server
                    // type.
                    sites.Sites.Add(new ClientSite
                    {
                        Url = _siteinstance.Website,
                        DatabaseIdentifier = db,
                        WebServerType = default(ClientSite.WebServerTypeEnum),
                        Name = string.Format("{0}", db)
                    });
                }
            }
            RaiseUpdateClientsiteEvent("Saving client configuration");
            // The whole list, including entries that already existed, is written to the default
            // path.
            sites.Save(sites.DefaultClientSiteListFilePath(false));
        }

        public string Message
        {
            get;
            set;
        }

        public string MessageDetails
        {
            get;
            set;
        }

        public STATE State
        {
            get;
            set;
        }

        public int NumberOfTasks
        {
            get { return 1; }
        }

        public UpdateEventHandler UpdateClientsiteEvent
        {
            get;
            set;
        }
        #endregion

        private void RaiseUpdateClientsiteEvent(string update)
        {
            if (UpdateClientsiteEvent != null)
            {
                UpdateClientsiteEvent(this, new UpdateEventArgs(update));
            }
        }
    }
}
