/*
 * Lists the domains found by a directory search in a combo box, lets the user pick one or type an
 * LDAP path, and returns the user entries that match the ticked criteria. GetUsers chooses the
 * search root and, if asked, narrows it to organizational units named in tbOrgUnit. It then
 * gathers users under each root through GetUsersInEntry, whose LDAP filter comes from BuildQuery
 * and whose results may be filtered by group membership. Finally it walks up to the domain object
 * and resolves its NetBIOS name through GetDomainNetbiosName. GetUsers reads the form's controls,
 * so they must hold the user's choices when it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.DirectoryServices;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Administration
{
    public partial class ActiveDirectoryImport : Form
    {
        /// <summary>
        /// Combo box item: ToString returns FriendlyName, so the list shows the domain name while
        /// LDAPPath is kept for binding.
        /// </summary>
        struct DomainInfo
        {
            public string LDAPPath;
            public string FriendlyName;

            public override string ToString()
            {
                return FriendlyName;
            }
        }

        /// <summary>
        /// Every multi-value text box is split on commas only, so surrounding spaces stay part of
        /// each value.
        /// </summary>
        static char[] ITEM_SEPERATORS = new char[] { ',' };

        /// <summary>
        /// Looks for a crossRef under CN=Partitions of the configuration naming context whose
        /// nCName equals the domain's distinguishedName. It returns that entry's netbiosName, or
        /// null when the domain has no distinguishedName or no entry passes every check.
        /// </summary>
        static string GetDomainNetbiosName(DirectoryEntry domainDNS)
        {
            // Check object has a distinguishedName.
            if (!domainDNS.Properties.Contains("distinguishedName"))
                // No distinguishedName?  It's not a full ldap object.
                return null;

            String dnsShortName = domainDNS.Properties["distinguishedName"][0].ToString();

            // Get the configuration naming context.
            DirectoryEntry rootDSE = new DirectoryEntry("LDAP://rootDSE");
            // The serverless rootDSE gives the configuration naming context of the default
            // directory.
            String configNamingContext = (String)rootDSE.Properties["configurationNamingContext"].Value;

            DirectoryEntry domPartitionDE = new DirectoryEntry("LDAP://CN=Partitions," + configNamingContext);
            DirectorySearcher dpDirSearcher = new DirectorySearcher(domPartitionDE);

            dpDirSearcher.Filter = "(&(objectCategory=crossRef)(nCName=" + dnsShortName + "))";

            dpDirSearcher.SearchScope = SearchScope.OneLevel;
            dpDirSearcher.PropertiesToLoad.Add("systemFlags");
            dpDirSearcher.PropertiesToLoad.Add("ncName");
            dpDirSearcher.PropertiesToLoad.Add("netBiosName");

            SearchResultCollection srcRes = dpDirSearcher.FindAll();
            foreach (SearchResult srcInfo in srcRes)
            {
                // The first result with bit 0x2 set in an integer systemFlags, a case-insensitive
                // ncName match and a netbiosName wins.
                if (srcInfo.Properties.Contains("systemFlags") &&
                    srcInfo.Properties["systemFlags"][0] is Int32 &&
                    ((int)srcInfo.Properties["systemFlags"][0] & 0x00000002) != 0 &&
                    srcInfo.Properties.Contains("ncName") &&
                    String.Compare(srcInfo.Properties["ncName"][0].ToString(), dnsShortName, true) == 0 &&
                    srcInfo.Properties.Contains("netbiosName"))
                {
                    return srcInfo.Properties["netbiosName"][0].ToString();
                }
            }

            return null;
        }

        // Returns list of DirectoryEntries matched
        public List<DirectoryEntry> GetUsers(out string netbios_domain_name)
        {
            List<DirectoryEntry> users = new List<DirectoryEntry>();

            List<DirectoryEntry> ou_root = new List<DirectoryEntry>();

            DirectoryEntry de;

            // Default mode binds to the chosen domain's search path; otherwise tbLDAPPath is used
            // as typed.
            if (rbDefault.Checked)
            {
                de = new DirectoryEntry(((DomainInfo)cbActiveDirectories.SelectedItem).LDAPPath);
            }
            else
            {
                de = new DirectoryEntry(tbLDAPPath.Text);
            }

            if (cbOrgUnit.Checked)
            {
                DirectorySearcher searcher = new DirectorySearcher(de);

                // For "Sales,IT" the finished filter is
                // "(&(objectCategory=organizationalUnit)(|(ou=Sales)(ou=IT)))".
                searcher.Filter = @"(&(objectCategory=organizationalUnit)(|";

                string[] ORGs = tbOrgUnit.Text.Split(ITEM_SEPERATORS);
                foreach (string OU in ORGs)
                {
                    searcher.Filter += "(ou=" + OU + ")";
                }
                searcher.Filter += "))";
                searcher.SearchScope = SearchScope.Subtree;

                SearchResultCollection results = searcher.FindAll();
                foreach (SearchResult result in results)
                {
                    ou_root.Add(result.GetDirectoryEntry());
                }
            }
            else
            {
                // Without an OU filter the whole bound entry is the only search root.
                ou_root.Add(de);
            }

            foreach (DirectoryEntry entry in ou_root)
            {
                users.AddRange(GetUsersInEntry(entry));
            }

            // Find the netbios name for the domain:
            {
                // Parents are followed up from the search root until an object of class domainDNS
                // is reached, so a path below the domain still yields its NetBIOS name.
                DirectoryEntry domainDNS = de;

                // Find domain object
                while (domainDNS != null && domainDNS.SchemaClassName != "domainDNS")
                {
                    domainDNS = domainDNS.Parent;
                }

                if (domainDNS != null)
                {
                    netbios_domain_name = GetDomainNetbiosName(domainDNS);
                }
                else
                {
                    netbios_domain_name = null;
                }
            }

            return users;
        }

        List<DirectoryEntry> GetUsersInEntry(DirectoryEntry de)
        {

            // Readup groups into a string[]; set to null if no groups are to be matched.
            string[] Groups = null;
            // Group filtering applies only in default mode; with a custom LDAP path every match of
            // the filter is returned.
            if (cbSecGroup.Checked && rbDefault.Checked)
            {
                Groups = tbSecGroups.Text.Split(ITEM_SEPERATORS);
            }

            List<DirectoryEntry> users = new List<DirectoryEntry>();

            DirectorySearcher searcher = new DirectorySearcher(de);

            // Build the query:
            searcher.Filter = @"(&(objectCategory=User)" + BuildQuery() + ")";

            searcher.SearchScope = System.DirectoryServices.SearchScope.Subtree;
            searcher.PropertyNamesOnly = false; // this is default...
            searcher.PropertiesToLoad.Add("memberOf");
            // A nonzero PageSize turns on paged searching, so results past the server's per-query
            // limit are still returned.
            searcher.PageSize = 1000;

            foreach (SearchResult result in searcher.FindAll())
            {

                if (Groups != null)
                {
                    // This should be used for specific teams when matching groups:
                    bool matched = false;
                    // The matched flag adds each user at most once, even when several groups or
                    // memberOf values match.
                    foreach (string Group in Groups)
                    {
                        foreach (string prop in result.Properties["memberOf"])
                        {

                            // The trailing comma stops prefix matches: group "Admins" matches
                            // "CN=Admins,OU=Groups,..." but not "CN=Admins2,...". The match is
                            // case-sensitive.
                            Regex r = new Regex(@"CN=" + Regex.Escape(Group) + @"\,");
                            if (!matched && r.IsMatch(prop))
                            {
                                matched = true;
                                users.Add(result.GetDirectoryEntry());
                            }
                        }
                    }
                }
                else
                {
                    // This should be used for non-team users:
                    users.Add(result.GetDirectoryEntry());
                }

            } // end foreach result
            return users;
        }

        /// <summary>
        /// Each ticked field adds one OR group of prefix matches. Forename "Jo,Ann" gives
        /// "(|(givenName=Jo*)(givenName=Ann*))". An empty box splits to one empty string and yields
        /// "(givenName=*)".
        /// </summary>
        string BuildQuery()
        {
            StringBuilder sb = new StringBuilder();
            if (cbForename.Checked)
            {
                string[] FNames = tbForename.Text.Split(ITEM_SEPERATORS);

                sb.Append("(|");
                foreach (string FName in FNames)
                {
                    sb.AppendFormat("(givenName={0}*)", FName);
                }
                sb.Append(")");
            }
            if (cbSurname.Checked)
            {
                string[] LNames = tbSurname.Text.Split(ITEM_SEPERATORS);
                sb.Append("(|");
                foreach (string LName in LNames)
                {
                    sb.AppendFormat("(sn={0}*)", LName);
                }
                sb.Append(")");
            }

            if (cbUsername.Checked)
            {
                string[] Usernames = tbUsername.Text.Split(ITEM_SEPERATORS);
                sb.Append("(|");
                foreach (string Username in Usernames)
                {
                    sb.AppendFormat("(userPrincipalName={0}*)", Username);
                }
                sb.Append(")");
            }

            // Custom text is appended as typed, so it must be a complete parenthesised filter for
            // the outer AND to stay valid.
            if (cbCustom.Checked)
                sb.Append(tbCustom.Text);

            return sb.ToString();
        }

        public ActiveDirectoryImport()
        {
            InitializeComponent();
            try
            {
                EnumDomains();
                // If no domain was found, selecting index 0 throws and the catch shows the message
                // instead.
                cbActiveDirectories.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "User import from AD failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void EnumDomains()
        {
            // The string constructor sets the filter and searches from the default root, so only
            // domains visible from the current context are listed.
            DirectorySearcher searcher = new DirectorySearcher("objectCategory=Domain");
            SearchResultCollection results = searcher.FindAll();

            foreach (SearchResult result in results)
            {

                ResultPropertyCollection coll = result.Properties;
                // One combo item is added per name value, all sharing the result's path.
                foreach (object obj in coll["name"])
                {
                    DomainInfo di = new DomainInfo();
                    di.LDAPPath = result.Path;
                    di.FriendlyName = obj.ToString();

                    cbActiveDirectories.Items.Add(di);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing with Cancel leaves the dialog result unset, unlike btnSelect, which returns
            // OK.
            Close();
        }
    }
}
