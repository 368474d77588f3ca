/*
 * Wraps an LDAP connection to Active Directory and pages search results from it into typed
 * entries. Connection.Open binds with the given or default credentials, then runs three base
 * searches through Enumerator to learn the naming contexts, the domain SID and DN, and the domain
 * names; later searches depend on those values. Enumerator sends a paged SearchRequest through
 * Connection.Request, which waits on the reply, a cancel handle and a timeout together. Before
 * searching, Enumerator caches each requested attribute's oMSyntax and single-valued flag in a
 * static dictionary. Entity's indexer reads that cache to convert raw values into bool, int,
 * DateTime, string or byte[], and GpoEnumerator, SomEnumerator and OuEnumerator fix the base DN,
 * filter and attributes and wrap each entry in Gpo, Som or Ou.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Security.Principal;
using System.Threading;
using System.Net;
using Microsoft.Win32;

namespace BriveTor.ASM.Integration.Ads
{
    /// <summary>
    /// Thrown by Connection.Request when the cancel handle is signalled before the LDAP reply
    /// arrives, so callers can tell a user cancel apart from a failure.
    /// </summary>
    public class CancelException : SystemException
    {
        public CancelException()
            : base("Operation cancelled")
        {
        }
    }

    public class constants
    {
        public static readonly Guid ApplyGroupPolicyGuid = new Guid("{edacfd8f-ffb3-11d1-b41d-00a0c968f939}");
    }

    public class Connection : IDisposable
    {
        #region publics
        #region methods

        /// <summary>
        /// Stores the cancel handle and the timeout used by every Request; no network work happens
        /// until Open.
        /// </summary>
        public Connection(WaitHandle cancel_event, TimeSpan timeout)
        {
            _cancel_event = cancel_event;
            _timeout = timeout;
        }

        /// <summary>
        /// Releases the LDAP connection; the field is then null, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Dispose();
            }
            _connection = null;
        }

        /// <summary>
        /// Sends the request asynchronously and blocks until it completes, the cancel handle is set
        /// or Timeout passes. Open must have run first, because LdapConnection is null before that.
        /// </summary>
        public DirectoryResponse Request(DirectoryRequest request)
        {
            IAsyncResult result = LdapConnection.BeginSendRequest(request,
                PartialResultProcessing.NoPartialResultSupport, null, null);
            // The cancel handle is listed first, and WaitAny returns the lowest signalled index,
            // so a cancel wins when it and the reply are ready at the same moment.
            int event_index = WaitHandle.WaitAny(new WaitHandle[] { CancelEvent, result.AsyncWaitHandle }, Timeout, false);
            switch (event_index)
            {
                // Abort stops the outstanding operation before the exception leaves, so the
                // request is not left running on the connection.
                case (0 /* cancel */):
                    LdapConnection.Abort(result);
                    throw new CancelException();
                case (1 /* EndSendRequest */):
                    return (SearchResponse)LdapConnection.EndSendRequest(result);
                // 0x102 is WaitHandle.WaitTimeout, the value WaitAny returns when Timeout elapses
                // with nothing signalled.
                case (0x102 /* timeout */):
                    LdapConnection.Abort(result);
                    throw new Exception("Timeout performing LDAP search");
                default:
                    LdapConnection.Abort(result);
                    throw new Exception("LdapConnection failed");
            }
        }

        /// <summary>
        /// Binds the connection, then fills every context and domain property; until this returns,
        /// those properties are null. The order of the three searches matters: the second needs
        /// DefaultContext, the third needs ConfigContext, and both of them trigger the schema
        /// lookup, which needs SchemaContext from the first.
        /// </summary>
        public void Open(string host, string username, string password)
        {
            if (!SCCMExportWizard.Checks.DcomEnabled())
            {
                throw new Exception("In order to connect to Active Directory, you need to enable Distributed COM (DCOM) on this computer. See the Help for more information.");
            }
            // An empty username means binding as the current Windows user, which is refused when
            // that user is a local account.
            if (String.IsNullOrEmpty(username) && SCCMExportWizard.Checks.IsCurrentUserLocal())
            {
                throw new Exception("The connection to the Active Directory domain controller was not successful because the current user is not a valid domain user. Please enter a valid domain user name and password.");    
            }
            // With no host given, the server name falls back to the current user's domain name.
            if (String.IsNullOrEmpty(host))
            {
                host = Environment.UserDomainName;
            }
            _connection = new LdapConnection(host);

            if (!String.IsNullOrEmpty(username))
            {
                string domain = null;
                int delim;
                delim = username.IndexOf('\\');
                if (delim != -1)
                {
                    domain = username.Substring(0, delim);
                    username = username.Substring(delim + 1);
                }
                _connection.Credential = new NetworkCredential(username, password, domain);
            }
            else
            {
                // Without a username, the process's own Windows credentials are used.
                _connection.Credential = CredentialCache.DefaultNetworkCredentials;
            }

            // get rootDSE
            using (Enumerator rootdseenum = new Enumerator(this, null, SearchScope.Base, "objectClass=*", new string[] {
                "defaultNamingContext",
                "rootDomainNamingContext",
                "configurationNamingContext",
                "schemaNamingContext",
            }))
            {
                // The rootDSE search uses a null base DN, which also makes Enumerator skip the
                // schema lookup; that lookup could not run yet because SchemaContext is still
                // unset.
                System.DirectoryServices.Protocols.SearchResultEntry rootdse = rootdseenum.Next() as System.DirectoryServices.Protocols.SearchResultEntry;
                if (rootdse == null)
                {
                    throw new Exception("Unable to query rootDSE");
                }
                // Each naming context is the first value of its attribute, read as a string.
                _default_context = rootdse.Attributes["defaultNamingContext"].GetValues(typeof(String))[0] as String;
                _root_context = rootdse.Attributes["rootDomainNamingContext"].GetValues(typeof(String))[0] as String;
                _config_context = rootdse.Attributes["configurationNamingContext"].GetValues(typeof(String))[0] as String;
                _schema_context = rootdse.Attributes["schemaNamingContext"].GetValues(typeof(String))[0] as String;
            }

            // get domain SID and DN
            using (Enumerator defaultcontextenum = new Enumerator(this, DefaultContext, SearchScope.Base, "(objectClass=*)", new string[] {
                "objectsid",
                "canonicalName",
            }))
            {
                System.DirectoryServices.Protocols.SearchResultEntry defaultcontext= defaultcontextenum.Next() as System.DirectoryServices.Protocols.SearchResultEntry;
                if (defaultcontext == null)
                {
                    throw new Exception("Unable to query default domain context: " + DefaultContext);
                }
                SecurityIdentifier domain_sid;
                // objectSid is fetched as bytes and turned into its S-1-5-... string form by
                // SecurityIdentifier, reading from offset 0.
                domain_sid = new SecurityIdentifier(defaultcontext.Attributes["objectsid"].GetValues(typeof(Byte[]))[0] as Byte[], 0);
                _domain_sid = domain_sid.Value;
                _domain_dn = defaultcontext.DistinguishedName;
            }

            // get netbios and dns name
            using (Enumerator partition_enum = new Enumerator(this, "cn=Partitions," + ConfigContext,
                SearchScope.Subtree, "(ncname=" + DefaultContext + ")", new string[] {
                "netbiosName",
                "dnsRoot",
            }))
            {
                // The partition entry is found under cn=Partitions by matching its ncname to
                // DefaultContext; netbiosName gives the short domain name and dnsRoot the DNS
                // name.
                System.DirectoryServices.Protocols.SearchResultEntry partition = partition_enum.Next() as System.DirectoryServices.Protocols.SearchResultEntry;
                if (partition == null)
                {
                    throw new Exception("Unable to query domain partition");
                }
                _netbios_domain_name = partition.Attributes["netbiosName"].GetValues(typeof(String))[0] as String;
                _domain_name = partition.Attributes["dnsRoot"].GetValues(typeof(String))[0] as String;
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// This and the following public properties return values read by Open and are null before
        /// it succeeds.
        /// </summary>
        public string RootContext
        {
            get
            {
                return _root_context;
            }
        }

        public string DefaultContext
        {
            get
            {
                return _default_context;
            }
        }

        public string ConfigContext
        {
            get
            {
                return _config_context;
            }
        }

        public string SchemaContext
        {
            get
            {
                return _schema_context;
            }
        }

        public string DomainDn
        {
            get
            {
                return _domain_dn;
            }
        }

        public string DomainName
        {
            get
            {
                return _domain_name;
            }
        }

        public string NetbiosDomainName
        {
            get
            {
                return _netbios_domain_name;
            }
        }

        public string DomainSid
        {
            get
            {
                return _domain_sid;
            }
        }

        #endregion

        #endregion

        #region privates
        #region properties
        /// <summary>
        /// Null until Open creates the connection, and null again after Dispose.
        /// </summary>
        LdapConnection LdapConnection
        {
            get
            {
                return _connection;
            }
        }

        WaitHandle CancelEvent
        {
            get
            {
                return _cancel_event;
            }
        }

        /// <summary>
        /// Applies to each single Request wait, not to a whole paged enumeration.
        /// </summary>
        TimeSpan Timeout
        {
            get
            {
                return _timeout;
            }
        }

        #region fields

        private string _root_context;
        private string _default_context;
        private string _config_context;
        private string _schema_context;
        private string _domain_sid;
        private string _domain_name;
        private string _netbios_domain_name;
        private string _domain_dn;
        private LdapConnection _connection;
        private WaitHandle _cancel_event;
        private TimeSpan _timeout;
        #endregion
        #endregion
        #endregion
    }

    /// <summary>
    /// Base class for typed views over a single search entry; the indexer needs
    /// Enumerator.AttributeSchemas to already hold the schema of each name it is asked for.
    /// </summary>
    public class Entity : IDisposable
    {
        #region protected methods
        /// <summary>
        /// Nothing is held beyond the entry, so disposal does nothing here; subclasses may override
        /// it.
        /// </summary>
        public virtual void Dispose() { }
        protected Entity(System.DirectoryServices.Protocols.SearchResultEntry obj)
        {
            _obj = obj;
        }
        #endregion

        #region public properties
        public string Dn
        {
            get
            {
                return Obj.DistinguishedName;
            }
        }

        /// <summary>
        /// Parent DN: everything after the first comma not escaped by a backslash, so
        /// OU=A\,B,OU=C,DC=d gives OU=C,DC=d. A DN with no such comma yields null.
        /// </summary>
        public string Ou
        {
            get
            {
                System.Text.RegularExpressions.Regex regex =
                    new System.Text.RegularExpressions.Regex(@"^(?:\\.|[^\,])+,(.*)$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match re = regex.Match(Dn);
                if (!re.Success)
                {
                    return null;
                }
                return re.Groups[1].Value;
            }
        }

        #endregion

        #region protected properties
        protected System.DirectoryServices.Protocols.SearchResultEntry Obj
        {
            get
            {
                return _obj;
            }
        }
        #endregion

        #region indexers
        /// <summary>
        /// Converts the named attribute according to its cached schema: a single-valued attribute
        /// gives one converted value, and a multi-valued one gives an object[] of them. A name
        /// missing from the cache makes the dictionary lookup throw, so only attributes requested
        /// through an Enumerator with a non-null base DN can be read.
        /// </summary>
        public virtual object this[string name]
        {
            get
            {
                // The key is lowercased to match how GetAttributeSchema stores it.
                Enumerator.AttributeSchema schema = Enumerator.AttributeSchemas[name.ToLower()];
                System.DirectoryServices.Protocols.SearchResultAttributeCollection sra = Obj.Attributes;
                System.DirectoryServices.Protocols.DirectoryAttribute directoryAttribute = sra[name];
                // An attribute absent from the entry yields null when single-valued and an empty
                // object[] otherwise.
                if (directoryAttribute == null)
                {
                    if (schema.SingleValued)
                    {
                        return null;
                    }
                    else
                    {
                        return new Object[0];
                    }
                }
                ConvertValue convert_value;
                bool bstring_format = false;
                Object[] array_value;
                // schema.Type holds the attribute's oMSyntax number. bstring_format picks whether
                // raw values are fetched as strings or as byte arrays, and convert_value turns
                // each value into the result type.
                switch (schema.Type)
                {
                    case (1):/*ADS_SYNTAXID_BOOL*/
                        bstring_format = true;
                        convert_value = delegate(Object value)
                        {
                            return Boolean.Parse(value as string);
                        };
                        break;

                    case (2): /* ADS_SYNTAXID_INT */
                    case (10): /* ADS_SYNTAXID_CASEIGNORE_ENUM */
                        bstring_format = true;
                        convert_value = delegate(Object value)
                        {
                            return Int32.Parse(value as string);
                        };
                        break;
                    case (4): /* ADS_SYNTAXID_OCTETSTR */
                        bstring_format = false;
                        convert_value = delegate(Object value)
                        {
                            return value as byte[];
                        };
                        break;
                    case (24): /* ADS_SYNTAXID_GENERALIZEDTIME */
                        bstring_format = true;
                        convert_value = delegate(Object value)
                        {
                            // Generalized time text YYYYMMDDhhmmss.0Z is rearranged to
                            // YYYY-MM-DDThh:mm:ss.0Z before DateTime.Parse; everything from offset
                            // 12 onward is kept as seconds plus suffix.
                            String text = value as String;
                            String time_string = String.Format("{0}-{1}-{2}T{3}:{4}:{5}",
                                text.Substring(0, 4),
                                text.Substring(4, 2),
                                text.Substring(6, 2),
                                text.Substring(8, 2),
                                text.Substring(10, 2),
                                text.Substring(12));
                            return DateTime.Parse(time_string);
                        };
                        break;
                    case (64): /* ADS_SYNTAXID_DN */
                        bstring_format = true;
                        convert_value = delegate(Object value)
                        {
                            return value as String;
                        };
                        break;
                    case (66): /* ADS_SYNTAXID_OCTET */
                        bstring_format = false;
                        convert_value = delegate(Object value)
                        {
                            return value as Byte[];
                        };
                        break;
                    case (127): /* ADS_SYNTAXID_CASEIGNORE */
                        bstring_format = true;
                        convert_value = delegate(Object value)
                        {
                            return value as String;
                        };
                        break;
                    // Any syntax not listed, including 65, throws instead of returning raw values.
                    case (65): /* ADS_SYNTAXID_OBJECT_CLASS_DESCRIPTION */
                    default:
                        throw new Exception("Unsupported attribute type: " + schema.Type);
                }
                array_value = (bstring_format ? directoryAttribute.GetValues(typeof(String)) :
                    directoryAttribute.GetValues(typeof(Byte[])));
                // Only the first value is converted for a single-valued attribute.
                if (schema.SingleValued)
                {
                    return convert_value(array_value[0]);
                }
                else
                {
                    return Array.ConvertAll<Object, Object>(array_value,
                        new Converter<Object, Object>(convert_value));
                }
            }
        }
        #endregion

        #region internal members
        delegate Object ConvertValue(Object invalue);
        System.DirectoryServices.Protocols.SearchResultEntry _obj;
        #endregion
    }

    /// <summary>
    /// View of a group policy container entry that exposes its flags and its security descriptor.
    /// </summary>
    public class Gpo : Entity
    {
        [Flags]
        public enum Flags : uint
        {
            UserSettingsDisabled = 0x00000001,
            ComputerSettingsDisabled = 0x00000002,
        }

        public Gpo(System.DirectoryServices.Protocols.SearchResultEntry entry)
            : base(entry)
        {
        }

        public Flags flags
        {
            get
            {
                // The boxed indexer result is unboxed as int before the unsigned cast, so the
                // attribute's schema must convert it to Int32; an absent value counts as 0,
                // meaning no bits set.
                return (Flags)(uint)(int)(this["flags"] ?? 0);
            }
        }

        public System.Security.AccessControl.RawSecurityDescriptor security_descriptor
        {
            get
            {
                // Any exception while building the descriptor is caught, and null is returned
                // instead.
                try
                {
                    return new System.Security.AccessControl.RawSecurityDescriptor(this["ntSecurityDescriptor"] as byte[], 0);
                }
                catch (Exception)
                {
                }
                return null;
            }
        }
    }

    public class GpoEnumerator : Enumerator
    {
        /// <summary>
        /// Searches only the container CN={gpoid},CN=Policies,CN=System under the domain DN; the
        /// tripled braces in the format string emit literal braces around the GUID. DomainDn must
        /// already be set, so the connection must be open.
        /// </summary>
        public GpoEnumerator(Connection connection, Guid gpoid)
            : base(connection, string.Format("CN={{{0}}},CN=Policies,CN=System,{1}", gpoid, connection.DomainDn), SearchScope.Base,
            "(objectClass=groupPolicyContainer)",
            new string[] {
                "flags",
                "ntSecurityDescriptor",
            })
        {
        }

        /// <summary>
        /// Hides the base Next to wrap each entry in Gpo; null still marks the end.
        /// </summary>
        public new Gpo Next()
        {
            System.DirectoryServices.Protocols.SearchResultEntry obj = base.Next();
            if (obj == null)
            {
                return null;
            }
            return new Gpo(obj);
        }
    }

    /// <summary>
    /// View of an OU or domain entry that exposes gPOptions and the parsed gPLink list.
    /// </summary>
    public class Som : Entity
    {
        [Flags]
        public enum Options : int
        {
            BlockInheritance = 0x00000001,
        }

        public struct Link
        {
            [Flags]
            public enum Flags : uint
            {
                Disabled = 0x0001,
                Enforced = 0x0002,
            }
            public System.Guid gpoid;
            public Flags flags;
        }

        public Som(System.DirectoryServices.Protocols.SearchResultEntry som)
            : base(som)
        {
        }

        public Options options
        {
            get
            {
                // An absent gPOptions reads as 0, meaning no options.
                return (Options)(this["gPOptions"] ?? 0);
            }
        }

        public Link[] links
        {
            get
            {
                string gplink = (string)this["gpLink"];
                if (gplink == null)
                {
                    return new Link[] { };
                }
                System.Collections.Generic.List<Link> links = new System.Collections.Generic.List<Link>();
                System.Text.RegularExpressions.Regex regex =
                    new System.Text.RegularExpressions.Regex(@"\[ldap://cn=(\{[^}]+\})[^;]+;(\d+)\]",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match re = regex.Match(gplink);
                while (re.Success)
                {
                    try
                    {
                        Link link;
                        link.gpoid = new Guid(re.Groups[1].Value);
                        link.flags = (Link.Flags)(uint)int.Parse(re.Groups[2].Value);
                        links.Add(link);
                    }
                    catch (Exception)
                    {
                    }
                    re = re.NextMatch();
                }
                return links.ToArray();
            }
        }
    }

    public class SomEnumerator : Enumerator
    {
        /// <summary>
        /// Matches OUs and domain objects under dn, either in the whole subtree or only among
        /// direct children when subtree is false.
        /// </summary>
        public SomEnumerator(Connection connection, string dn, bool subtree)
            : base(connection, dn, subtree ? SearchScope.Subtree : SearchScope.OneLevel,
            "(|(objectCategory=OrganizationalUnit)(objectCategory=Domain))",
            new string[] {
                "canonicalName",
                "cn",
                "createTimeStamp",
                "description",
                "name",
                "gPLink",
                "gPOptions",
            })
        {
        }
        public new Som Next()
        {
            System.DirectoryServices.Protocols.SearchResultEntry obj = base.Next();
            if (obj == null)
            {
                return null;
            }
            return new Som(obj);
        }
    }

    public class Ou : Entity
    {
        public Ou(System.DirectoryServices.Protocols.SearchResultEntry ou)
            : base(ou)
        {
        }

        public string Name
        {
            get
            {
                return this["name"] as string;
            }
        }
    }

    public class OuEnumerator : Enumerator
    {
        /// <summary>
        /// Only OUs match; with subtree true, the base object itself is also returned if it is an
        /// OU.
        /// </summary>
        public OuEnumerator(Connection connection, string dn, bool subtree)
            : base(connection, dn, subtree ? SearchScope.Subtree : SearchScope.OneLevel,
            "(objectCategory=OrganizationalUnit)",
            new string[] {
                "name",
            })
        {
        }

        public new Ou Next()
        {
            System.DirectoryServices.Protocols.SearchResultEntry obj = base.Next();
            if (obj == null)
            {
                return null;
            }
            return new Ou(obj);
        }
    }

    /// <summary>
    /// Pages through one LDAP search, up to 500 entries per request, and hands entries out one at a
    /// time. It is single-pass: once Next returns null, every further call returns null too.
    /// </summary>
    public class Enumerator : IDisposable
    {
        /// <summary>
        /// Shared by every enumerator and connection in the process; maps a lowercase attribute
        /// name to its oMSyntax and single-valued flag.
        /// </summary>
        static private Dictionary<string, AttributeSchema> _attribute_schemas = new Dictionary<string, AttributeSchema>();
        static int PageSize = 500;

        private Connection _connection;
        private SearchRequest _request;
        private SearchResponse _response;
        private int _index;

        public class AttributeSchema
        {
            private int _type;
            private bool _single_valued;

            public AttributeSchema(int type, bool single_valued)
            {
                _type = type;
                _single_valued = single_valued;
            }

            public int Type
            {
                get
                {
                    return _type;
                }
            }

            public bool SingleValued
            {
                get
                {
                    return _single_valued;
                }
            }
        }

        /// <summary>
        /// A non-null dn triggers a schema lookup for every requested attribute before the request
        /// is built, with one round trip per attribute not yet cached. The page control is the
        /// first control added, so Next finds it at Controls[0].
        /// </summary>
        public Enumerator(Connection connection, string dn,
            SearchScope scope, string filter,
            string[] attributes)
        {
            _connection = connection;
            // attribute schema
            if (dn != null)
            {
                GetAttributeSchema(connection, attributes);
            }
            // search request
            _request = new SearchRequest(dn, filter, scope, attributes);
            // page control
            PageResultRequestControl request_control = new PageResultRequestControl(PageSize);
            Request.Controls.Add(request_control);
        }

        public void Dispose()
        {
        }

        static public Dictionary<string, AttributeSchema> AttributeSchemas
        {
            get
            {
                return _attribute_schemas;
            }
        }

        /// <summary>
        /// Each uncached attribute is looked up one level under SchemaContext by ldapDisplayName,
        /// and its oMSyntax and isSingleValued are stored under the lowercased name.
        /// </summary>
        private void GetAttributeSchema(Connection connection, string[] attributes)
        {
            foreach (string attribute in attributes)
            {
                if (!AttributeSchemas.ContainsKey(attribute.ToLower()))
                {
                    SearchRequest search_request = new SearchRequest(connection.SchemaContext,
                        "(&(objectClass=attributeSchema)(ldapDisplayName=" + attribute + "))",
                        SearchScope.OneLevel, new string[] { "oMSyntax", "isSingleValued" });
                    SearchResponse search_response = connection.Request(search_request) as SearchResponse;
                    bool isSingleValued = bool.Parse(search_response.Entries[0].Attributes["isSingleValued"].GetValues(typeof(String))[0] as String);
                    int oMSyntax = int.Parse(search_response.Entries[0].Attributes["oMSyntax"].GetValues(typeof(String))[0] as String);
                    AttributeSchemas.Add(attribute.ToLower(), new AttributeSchema(oMSyntax, isSingleValued));
                }
            }
        }

        /// <summary>
        /// Returns the next entry and fetches a new page when the current one is used up. The first
        /// call sends the request as built. Later fetches copy the server's paging cookie into the
        /// request control, and a missing control or an empty cookie ends the enumeration with
        /// null. Each fetch goes through Connection.Request, so it can throw CancelException or
        /// time out.
        /// </summary>
        public System.DirectoryServices.Protocols.SearchResultEntry Next()
        {
            if (Response == null || Response.Entries.Count == _index)
            {
                if (Response != null)
                {
                    if (Response.Controls.Length == 0 || !(Response.Controls[0] is PageResultResponseControl))
                    {
                        return null;
                    }
                    PageResultResponseControl response_control = (PageResultResponseControl)Response.Controls[0];
                    if (response_control.Cookie == null || response_control.Cookie.Length == 0)
                    {
                        return null;
                    }
                    ((PageResultRequestControl)Request.Controls[0]).Cookie = response_control.Cookie;
                }
                _response = this.Connection.Request(Request) as SearchResponse;
                // _index counts positions within the current page only.
                _index = 0;
            }
            // Covers a page that came back with no entries.
            if (Response.Entries.Count <= _index)
            {
                return null;
            }
            return Response.Entries[_index++];
        }

        #region properties

        protected Connection Connection
        {
            get
            {
                return _connection;
            }
        }

        private SearchRequest Request
        {
            get
            {
                return _request;
            }
        }

        private SearchResponse Response
        {
            get
            {
                return _response;
            }
        }
        #endregion
    }
}
