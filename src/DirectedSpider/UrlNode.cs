/*
 * Represents one page in a crawl tree: its URL, HTML, title, depth, parent and children, plus
 * stylesheet, script and object entries each mapped to a PageResult. AddChild links a node beneath
 * this one and sets its depth one deeper. Clone makes a sibling under the same parent with a fresh
 * salt that shares this node's collections and result. DeepClone makes a detached copy without
 * links or resource maps. Hash is built lazily from Url plus Salt and cached, so both should be
 * set before it is first read. Nested types hold an IIS status message table, a navigation error
 * record and crawl counters.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.Web;

namespace DirectedSpider
{
    public class UrlNode
    {
        /// <summary>
        /// Cached result of Hash; it stays empty until the first read and is never recomputed, even
        /// if Url or Salt change later.
        /// </summary>
        string _hash;
        private UrlComparer _urlComparer = new UrlComparer();
        /// <summary>
        /// Depth in the tree; AddChild sets a child's value to this node's plus one, so a root at 0
        /// has children at 1 and grandchildren at 2.
        /// </summary>
        private int _level;
        /// <summary>
        /// Clone hands this same list instance to the copy, so both nodes then see and change the
        /// same children.
        /// </summary>
        List<UrlNode> _children = new List<UrlNode>();
        /// <summary>
        /// Filled lazily by Salt with a new GUID string and mixed into the Hash input, so two nodes
        /// with the same Url get different names.
        /// </summary>
        string _salt;

        /// <summary>
        /// Created once per node and exposed without a setter; Clone shares this instance, and
        /// DeepClone keeps the reference because MemberwiseClone copies it.
        /// </summary>
        private PageResult _pageResult = new PageResult();

        /// <summary>
        /// Starts an unlinked node with empty resource maps and an empty Url; depth stays 0 and
        /// children empty from the field initializers.
        /// </summary>
        public UrlNode()
        {
            Parent = null;
            Stylesheets = new Dictionary<string, PageResult>();
            Scripts = new Dictionary<string, PageResult>();
            Objects = new Dictionary<string, PageResult>();
            LastNode = null;
            HasForm = false;
            Url = "";
        }

        /// <summary>
        /// Same as the parameterless constructor except that Url takes the given value, stored
        /// without any check.
        /// </summary>
        public UrlNode(string url)
        {
            Parent = null;
            Stylesheets = new Dictionary<string, PageResult>();
            Scripts = new Dictionary<string, PageResult>();
            Objects = new Dictionary<string, PageResult>();
            LastNode = null;
            HasForm = false;
            Url = url;
        }


        public string Html { get; set; }
        /// <summary>
        /// Entries for embedded objects, each with its own PageResult; DeepClone sets this to null,
        /// so code reading a deep copy must check for null.
        /// </summary>
        public Dictionary<string, PageResult> Objects { get; set; }

        public Dictionary<string, PageResult> Scripts { get; set; }

        /// <summary>
        /// Like Scripts and Objects, this gets a fresh empty dictionary in each constructor, is
        /// shared by reference with Clone copies and is nulled by DeepClone.
        /// </summary>
        public Dictionary<string, PageResult> Stylesheets { get; set; }
        public string Title { get; set; }
        public UrlNode Parent { get; set; }
        /// <summary>
        /// The child added most recently; AddChild overwrites it, and adding straight to Children
        /// leaves it unchanged.
        /// </summary>
        public UrlNode LastNode { get; set; }
        /// <summary>
        /// Computes once from Url followed by Salt, passing ".meta" to the content store's naming
        /// routine, then caches the result. Reading it forces Salt to be generated if unset, so
        /// assign Salt first if a specific value is wanted.
        /// </summary>
        public string Hash
        {
            get
            {
                if (String.IsNullOrEmpty(_hash))
                {
                    _hash = WebCapture.Storage.ContentStore.GetName(Url + Salt, ".meta");
                }
                return _hash;
            }
        }

        /// <summary>
        /// The setter only changes this node; existing children keep their old depths.
        /// </summary>
        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool HasForm { get; set; }
        public object Tag { get; set; }
        public string OriginalUrl { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Has no setter; Clone copies the private field, so the original and the copy report
        /// results through the same object.
        /// </summary>
        public PageResult PageResult
        {
            get
            {
                return _pageResult;
            }
        }

        /// <summary>
        /// Attaches pageNode beneath this node: sets its Parent, records it as LastNode, sets its
        /// depth one deeper (a parent at 2 gives a child at 3) and appends it. It neither removes
        /// pageNode from an earlier parent's Children nor checks for duplicates, so adding the same
        /// node twice lists it twice.
        /// </summary>
        internal void AddChild(UrlNode pageNode)
        {
            pageNode.Parent = this;
            LastNode = pageNode;
            pageNode._level = _level + 1;
            _children.Add(pageNode);
        }

        /// <summary>
        /// Creates another node for the same Url with a new GUID salt, so its Hash differs from
        /// this node's and two clones of one page get separate store names. The copy shares this
        /// node's children list, PageResult and resource dictionaries by reference, so changes
        /// through either are seen by both. Html, Title, Tag and OriginalUrl are not carried over.
        /// </summary>
        internal UrlNode Clone()
        {
            var node = new UrlNode(Url)
            {
                _children = Children, Salt=Guid.NewGuid().ToString(), Level=Level, _pageResult = _pageResult, 
                Stylesheets = this.Stylesheets,
                Scripts = Scripts,
                Objects = Objects, 
                LastNode = LastNode, 
                HasForm = HasForm
            };
            // When there is a parent, the copy is appended to it, which makes the copy that
            // parent's LastNode and sets its depth again; the clone of a root stays without a
            // parent.
            if(Parent!=null)
            {
                Parent.AddChild(node);
            }
            return node;
        }

        /// <summary>
        /// Copies all fields with MemberwiseClone, then cuts the links: no parent, last node or
        /// resource maps, and a new empty children list. Url, Html, Title, depth, salt and any
        /// cached hash are kept, so the copy reports the same Hash, while _pageResult and Tag still
        /// point at the original's objects.
        /// </summary>
        internal UrlNode DeepClone()
        {
            UrlNode node = (UrlNode)MemberwiseClone();
            node.Stylesheets = null;
            node.Scripts = null;
            node.Parent = null;
            node._children = new List<UrlNode>();
            node.LastNode = null;
            node.Objects = null;
            return node;
        }
        /// <summary>
        /// Generated on the first read when null or empty, so assigning null or an empty string
        /// makes the next read produce a new GUID. Setting it after Hash has been read leaves Hash
        /// unchanged.
        /// </summary>
        public string Salt
        {
            get
            {
                if(String.IsNullOrEmpty(_salt))
                {
                    _salt = Guid.NewGuid().ToString();
                }
                return _salt;
            }
            set
            {
                _salt = value;
            }
        }

        /// <summary>
        /// Returns the live list; adding to it directly bypasses AddChild's updates of Parent,
        /// LastNode and depth.
        /// </summary>
        public List<UrlNode> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Turns an IIS status string such as "403.4" into a readable description.
        /// </summary>
        public static class IISErrors
        {
            /// <summary>
            /// Matches the code exactly, so an unknown code comes back unchanged: "418" returns
            /// "418". Most messages begin with a space, which is returned as is. A null code makes
            /// the dictionary lookup throw ArgumentNullException.
            /// </summary>
            public static string GetError(string code)
            {
                string message;
                if (errors.TryGetValue(code, out message))
                {
                    return message;
                }
                return code;
            }
            /// <summary>
            /// Keys include sub-status forms such as "401.1"; "404" and "404.0" are separate
            /// entries, and lookup never strips a suffix, so "404.9" falls through unchanged.
            /// </summary>
            static Dictionary<string, string> errors = new Dictionary<string, string>()
                                                           {
                                                                {"400", "Bad request."}, 
                                                                {"401", " Access denied."}, 
                                                                {"401.1", " Logon failed. The logon attempt is unsuccessful, probably because of a user name or password that is not valid."}, 
                                                                {"401.2", " Logon failed due to server configuration."}, 
                                                                {"401.3", " Unauthorized due to ACL on resource. This indicates a problem with NTFS permissions. This error may occur even if the permissions are correct for the file that you are trying to access. For example, you see this error if the IUSR account does not have access to the C:\\Winnt\\System32\\Inetsrv directory."}, 
                                                                {"401.4", " Authorization failed by filter."}, 
                                                                {"401.5", " Authorization failed by ISAPI/CGI application."}, 
                                                                {"401.7", " Access denied by URL authorization policy on the Web server. This error code is specific to IIS 6.0." }, 
                                                                {"403", " Forbidden."}, 
                                                                {"403.1", " Execute access forbidden."}, 
                                                                {"403.2", " Read access forbidden. Verify that you have Read access to the directory. Also, if you are using a default document, verify that the document exists."}, 
                                                                {"403.3", " Write access forbidden. Verify that you have Write access to the directory" }, 
                                                                {"403.4", " SSL required. Use HTTPS instead of HTTP to access the page."}, 
                                                                {"403.5", " SSL 128 required."}, 
                                                                {"403.6", " IP address rejected."}, 
                                                                {"403.7", " Client certificate required. You do not have a valid client certificate installed" }, 
                                                                {"403.8", " Site access denied."}, 
                                                                {"403.9", " Too many users. The number of users who are connected to the server exceeds the connection limit."}, 
                                                                {"403.10", " Invalid configuration."}, 
                                                                {"403.11", " Password change."}, 
                                                                {"403.12", " Mapper denied access. The page that you want to access requires a client certificate, but the user ID that is mapped to your client certificate has been denied access to the file."}, 
                                                                {"403.13", " Client certificate revoked." }, 
                                                                {"403.14", " Directory listing denied."}, 
                                                                {"403.15", " Client Access Licenses exceeded."}, 
                                                                {"403.16", " Client certificate is untrusted or invalid."}, 
                                                                {"403.17", " Client certificate has expired or is not yet valid."}, 
                                                                {"403.18", " Cannot execute requested URL in the current application pool. This error code is specific to IIS 6.0." }, 
                                                                {"403.19", " Cannot execute CGIs for the client in this application pool. This error code is specific to IIS 6.0." }, 
                                                                {"403.20", " Passport logon failed. This error code is specific to IIS 6.0." }, 
                                                                {"404", " Not found. This error may occur if the file that you are trying to access has been moved or deleted."}, 
                                                                {"404.0", " File or directory not found."}, 
                                                                {"404.1", " Web site not accessible on the requested port." }, 
                                                                {"404.2", " Web service extension lockdown policy prevents this request."}, 
                                                                {"404.3", " MIME map policy prevents this request."}, 
                                                                {"405", " HTTP verb used to access this page is not allowed (method not allowed)."}, 
                                                                {"406", " Client browser does not accept the MIME type of the requested page." }, 
                                                                {"407", " Proxy authentication required."}, 
                                                                {"412", " Precondition failed." }, 
                                                                {"413", " Request entity too large."}, 
                                                                {"414", " Request-URL too long."}, 
                                                                {"415", " Unsupported media type."}, 
                                                                {"416", " Requested range not satisfiable." }, 
                                                                {"417", " Execution failed."}, 
                                                                {"423", " Locked error."}, 
                                                                {"500", " Internal server error. You see this error message for a wide variety of server-side errors." }, 
                                                                {"500.12", " Application is busy restarting on the Web server. Indicates that you tried to load an ASP page while IIS was in the process of restarting the application. This message should disappear when you refresh the page. If you refresh the page and the message appears again, it may be caused by antivirus software that is scanning your Global.asa file."}, 
                                                                {"500.13", " Web server is too busy."}, 
                                                                {"500.15", " Direct requests for Global.asa are not allowed."}, 
                                                                {"500.16", " UNC authorization credentials incorrect. This error code is specific to IIS 6.0." }, 
                                                                {"500.18", " URL authorization store cannot be opened. This error code is specific to IIS 6.0." }, 
                                                                {"500.100", " Internal ASP error. You receive this error message when you try to load an ASP page that has errors in the code." }, 
                                                                {"501", " Header values specify a configuration that is not implemented."}, 
                                                                {"502", " Bad Gateway. Web server received an invalid response while acting as a gateway or proxy. You receive this error message when you try to run a CGI script that does not return a valid set of HTTP headers."}, 
                                                                {"502.1", " CGI application timeout."}, 
                                                                {"502.2", " Error in CGI application."}, 
                                                                {"503", " Service unavailable. This error code is specific to IIS 6.0." },
                                                                {"504", " Gateway timeout."}, 
                                                                {"505", "HTTP version not supported."}, 
                                                            };
        }
        /// <summary>
        /// Holds a URL and its error code as strings; the constructor takes the URL first, the
        /// reverse of the field order.
        /// </summary>
        public struct NavigateError
        {
            public string ErrorCode;
            public string Url;

            public NavigateError(string url, string errorCode)
            {
                Url = url;
                ErrorCode = errorCode;
            }
        }
        /// <summary>
        /// Mutable crawl progress counters; as a struct it is copied on assignment, so incrementing
        /// a copy does not change the original.
        /// </summary>
        public struct CounterStats
        {
            public int numberOflinksToGo;
            public int numberOfErrorsSoFar;
            public int numberOfSkipped;

            public int numberOfSuccessfulPages;
            public int numberOfDepth;
        }
    }
}
