using System;
using System.DirectoryServices;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Lists the user accounts of this machine's Active Directory domain; OK returns the chosen one
    /// (SelectedDomain, SelectedUser).
    /// </summary>
    public class FormADUsers : FormLookupList
    {
        public FormADUsers()
            : base("Choose a domain user", "Looking for the domain's users...", "The domain's users could not be listed: ")
        {
            // The domain shown and returned is that of the user running the wizard. The searcher
            // has no root set, so it searches the default domain.
            SelectedDomain = Environment.UserDomainName;
            lstItems.SelectedIndexChanged += new System.EventHandler(this.lstUsers_SelectedIndexChanged);
        }

        public string SelectedDomain { get; private set; }

        public string SelectedUser
        {
            get { return (string)lstItems.SelectedItem; }
        }

        protected override object LookUp()
        {
            using (DirectorySearcher searcher = new DirectorySearcher("(&(objectCategory=person)(objectClass=user))"))
            {
                searcher.PropertiesToLoad.Add("samAccountName");
                // Any page size makes the search return results in pages. Domains with more users
                // than the server's single-search limit are then listed in full.
                searcher.PageSize = 1000;
                searcher.Sort = new SortOption("samAccountName", SortDirection.Ascending);
                var users = new System.Collections.Generic.List<string>();
                foreach (SearchResult result in searcher.FindAll())
                {
                    // Only samAccountName is loaded, and index 0 takes its single value.
                    users.Add((string)result.Properties["samAccountName"][0]);
                }
                return users;
            }
        }

        protected override string List(object found)
        {
            foreach (string user in (System.Collections.Generic.List<string>)found)
            {
                lstItems.Items.Add(user);
            }
            return string.Format("Users of the domain {0}:", SelectedDomain);
        }

        private void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK is enabled only while a user is selected, so the dialog is confirmed with a user
            // chosen.
            btnOK.Enabled = lstItems.SelectedItem != null;
        }
    }
}
