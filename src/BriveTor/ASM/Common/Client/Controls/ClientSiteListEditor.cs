/*
 * Edits a ClientSiteList in a user control: a list box of sites, a property grid for the selected
 * site, and a panel that fetches database identifiers from a web server URL. The first entry of
 * Sites is the default, and each list box index equals the Sites index, which the selection,
 * remove and default handlers rely on. One of the Init overloads supplies or prepares the list and
 * builds the display names. Selecting a site moves a PropertyChanged subscription onto it, so grid
 * edits refresh the list, and picking a fetched database adds a new site for the current URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;

using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Common.Client.Controls
{
    public partial class ClientSiteListEditor : UserControl
    {
        /// <summary>
        /// The site whose PropertyChanged is subscribed, and the exact delegate added, kept so that
        /// delegate can be removed when the selection moves.
        /// </summary>
        private ClientSite _last_site = null;
        private PropertyChangedEventHandler _last_handler = null;

        public ClientSiteListEditor()
        {
            InitializeComponent();
        }

        public ClientSiteList SiteList
        {
            get { return _sitelist; }
            set { _sitelist = value; }
        }

        /// <summary>
        /// Empty until Init(ClientSiteList) replaces it; that overload stores the caller's object,
        /// so edits change the caller's list directly.
        /// </summary>
        private ClientSiteList _sitelist = new ClientSiteList();
        /// <summary>
        /// Runs parallel to _sitelist.Sites: entry i is the display text of site i.
        /// </summary>
        private List<string> _displaynames = new List<string>();

        private void ResetSiteList()
        {
            _displaynames.Clear();

            // Only the first site gets the " (Default)" suffix, e.g. sites A, B display as "A
            // (Default)", "B".
            bool first = true;
            foreach (ClientSite site in _sitelist.Sites)
            {
                string name = site.Name;
                if (first)
                {
                    name += " (Default)";
                    first = false;
                }
                _displaynames.Add(name);
            }

            // The selection is restored by display text; FindIndex gives -1 when no entry matches,
            // which clears the selection.
            string selected_name = (string)lstSites.SelectedItem;
            // _displaynames is the same list object each time, so clearing DataSource first makes
            // the list box rebind to the new contents.
            lstSites.DataSource = null;
            lstSites.DataSource = _displaynames;
            lstSites.SelectedIndex = _displaynames.FindIndex(value => selected_name == value);
        }

        public ClientSite SelectedSite
        {
            get
            {
                if (lstSites.SelectedIndex != -1)
                {
                    // Valid only while lstSites is bound to names built from Sites in the same
                    // order.
                    return _sitelist.Sites[lstSites.SelectedIndex];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    lstSites.SelectedIndex = -1;
                    return;
                }
                string selected_name = value.Name;
                lstSites.SelectedIndex = _displaynames.FindIndex(val => selected_name == val);
            }
        }

        private void lstSites_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detach from the previously shown site so only the displayed site can trigger list
            // refreshes.
            if (_last_site != null)
            {
                _last_site.PropertyChanged -= _last_handler;
                _last_site = null;
                _last_handler = null;
            }

            propSites.SelectedObject = SelectedSite;
            if (SelectedSite != null)
            {
                _last_handler = new PropertyChangedEventHandler(SelectedSite_PropertyChanged);
                SelectedSite.PropertyChanged += _last_handler;


                // Setting txtURL.Text fires TextChanged, which clears the fetched databases, so
                // the text is only replaced when the URLs differ ignoring case.
                if (String.Compare(txtURL.Text, SelectedSite.Url, true) != 0)
                {
                    txtURL.Text = SelectedSite.Url;
                }
            }
            _last_site = SelectedSite;

            btnRemove.Enabled = (SelectedSite != null);
            // Index 0 is already the default, so Set Default is disabled there.
            btnSetDefault.Enabled = (SelectedSite != null && lstSites.SelectedIndex != 0);
        }

        void SelectedSite_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Display names are derived from Name, so only a rename needs a rebuild; other changes
            // just redraw the grid.
            if (e.PropertyName == "Name")
            {
                ResetSiteList();
            }
            propSites.Refresh();
        }


        private void btnAdd_Click(object sender, EventArgs e)
        {
            ClientSite newsite = new ClientSite();

            // With no existing sites the new site keeps ClientSite's own defaults.
            if (this._sitelist.Sites.Any())
            {
                newsite.Url = this._sitelist.Sites.First().Url;

                if (this._sitelist.Sites.Any(site => site.Name.StartsWith("Default")))
                {
                    // Numbering follows the count of names starting with "Default": with "Default"
                    // and "Default 2" present the new site is "Default 3".
                    var numDefaults = this._sitelist.Sites.Count(site => site.Name.StartsWith("Default"));
                    newsite.Name = "Default " + (numDefaults + 1);
                }
            }


            this._sitelist.Sites.Add(newsite);
            ResetSiteList();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstSites.SelectedIndex != -1)
            {
                // The list box index equals the Sites index, so this removes the selected site.
                _sitelist.Sites.RemoveAt(lstSites.SelectedIndex);
                ResetSiteList();
            }
        }

        public void Init(bool is_machine_being_initialised)
        {
            // Clearing the URL also clears the fetched databases through txtURL_TextChanged when
            // the text was not already empty.
            txtURL.Text = String.Empty;

            // The list is only initialised when it has not done so already.
            if (!this._sitelist.DidInitialise)
            {
                this._sitelist.BestEffortAtInit(is_machine_being_initialised);
            }

            ResetSiteList();
            btnAddSelection.Enabled = lstDatabases.SelectedItems.Count > 0;
        }

        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            if (SelectedSite != null && this._sitelist.Sites[0] != SelectedSite)
            {
                ClientSite selsite = SelectedSite;
                // Moving the site to index 0 makes it the default.
                this._sitelist.Sites.Remove(selsite);
                this._sitelist.Sites.Insert(0, selsite);
                ResetSiteList();
                // The moved site now displays with the " (Default)" suffix, so the name-based
                // restore in ResetSiteList cannot find it and it is selected by index instead.
                lstSites.SelectedIndex = 0;
            }
        }

        private void btnRetrieveDatabases_Click(object sender, EventArgs e)
        {
            ResetDatabases();
        }

        private void ResetDatabases()
        {
            lstDatabases.Items.Clear();
            // No URL means nothing to query, leaving the list empty.
            if (String.IsNullOrEmpty(txtURL.Text))
                return;

            String[] identifiers = new String[0];
            try
            {
                identifiers = GetDBIdentifiersWithGUI(ParentForm, txtURL.Text, true);
            }
            catch (ServiceCallForm.CancelledException)
            {
                // A cancelled wait dialog returns quietly with the list left empty.
                return;
            }
            catch (Exception e)
            {
                // After any other error identifiers is still the empty array, so the loop below
                // adds nothing.
                MessageBox.Show(this, "Failed to get the database identifiers due to error: " + e.Message, "Error");
            }

            foreach (String s in identifiers)
            {
                lstDatabases.Items.Add(s);
            }
        }


        private static String[] GetDBIdentifiersWithGUI(Form progress_parent, String url, bool allow_cancel)
        {
            using (ServiceCallForm waitform = new ServiceCallForm("Retrieving databases", allow_cancel))
            {
                try
                {
                    if (!url.EndsWith("/"))
                    {
                        url += "/";
                    }

                    ASMConfig config = new ASMConfig();
                    config.Url = url + "ASMConfig.asmx";

                    // The call runs asynchronously with the wait form's ServiceFinished as its
                    // callback, and ShowDialog blocks until the dialog closes.
                    IAsyncResult async_result = config.BeginGetDBIdentifiers(new AsyncCallback(waitform.ServiceFinished), null);
                    waitform.ShowDialog(progress_parent, async_result);
                    if (allow_cancel && (waitform.DialogResult == DialogResult.Cancel))
                    {
                        // On cancel the pending call is abandoned and the cancellation is
                        // signalled by exception instead of ending the call.
                        config.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }
                    return config.EndGetDBIdentifiers(async_result);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    // Rethrown unchanged so the cancellation reaches ResetDatabases.
                    throw;
                }
                catch (SoapException e)
                {
                    // Server errors are handed to XMLExceptionWrapper.unwrap_and_throw; if that
                    // returns, the original SoapException is rethrown.
                    XMLExceptionWrapper.unwrap_and_throw(e);
                    throw;
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException is reported as a 404 HttpException naming the
                    // URL.
                    System.Web.HttpException the_error = new System.Web.HttpException(404, url + "- not found");
                    throw the_error;
                }
            }
        }


        private void btnAddSelection_Click(object sender, EventArgs e)
        {

            try
            {
                // Check for an existing site with matching properties
                foreach (ClientSite testsite in this._sitelist.Sites)
                {
                    // A duplicate is the same URL ignoring case and the same database identifier
                    // compared case-sensitively.
                    if (String.Compare(testsite.Url, txtURL.Text, true) == 0 &&
                        String.Compare(testsite.DatabaseIdentifier, lstDatabases.SelectedItems[0].Text) == 0)
                    {
                        MessageBox.Show(this, String.Format("The url and database you have selected already has an entry with the name {0}", testsite.Name), "Already exists");
                        return;
                    }
                }

                ClientSite newsite = new ClientSite();
                newsite.DatabaseIdentifier = lstDatabases.SelectedItems[0].Text;
                newsite.Url = txtURL.Text;
                // The new site is named after its database and selected by that name once the list
                // is rebuilt.
                newsite.Name = newsite.DatabaseIdentifier;
                newsite.WebServerType = ClientSite.WebServerTypeEnum.UnknownForUI;
                this._sitelist.Sites.Add(newsite);

                ResetSiteList();
                SelectedSite = newsite;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Unexpected error: " + err.Message, "Error");
            }
        }

        private void txtURL_TextChanged(object sender, EventArgs e)
        {
            // Fetched identifiers belong to the previous URL, so they are discarded whenever it
            // changes.
            lstDatabases.Items.Clear();
        }

        private void lstDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAddSelection.Enabled = lstDatabases.SelectedItems.Count > 0;
        }

        public void Init(ClientSiteList site_list)
        {
            txtURL.Text = String.Empty;

            // Stores the caller's list object itself; unlike Init(bool), no initialisation step is
            // run.
            this._sitelist = site_list;

            ResetSiteList();
            btnAddSelection.Enabled = lstDatabases.SelectedItems.Count > 0;
        }

        private void lstDatabases_DoubleClick(object sender, EventArgs e)
        {
            // Copies the first selected database onto the selected site; nothing happens if either
            // selection is missing.
            if (SelectedSite != null && lstDatabases.SelectedItems.Count > 0)
            {
                SelectedSite.DatabaseIdentifier = lstDatabases.SelectedItems[0].Text;
            }
        }
    }
}
