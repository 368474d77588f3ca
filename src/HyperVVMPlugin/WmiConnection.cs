using System;
using System.Collections.Generic;
using System.Management;
using BriveTor.ASM.Common;

namespace HyperVVMPlugin
{
    internal sealed class WmiConnection
    {
        private readonly string _hostName;
        private readonly ConnectionOptions _connectionOptions;

        /// <summary>
        /// Requires the hostname, username and password keys; the username and password pass
        /// through TokenStore.Decrypt before use.
        /// </summary>
        public WmiConnection(IDictionary<string, string> config)
            : this(config["hostname"], TokenStore.Decrypt(config["username"]), TokenStore.Decrypt(config["password"]))
        {
        }

        public WmiConnection(string hostName, string userName, string password)
        {
            _connectionOptions = new ConnectionOptions();
            _hostName = hostName;

            // Splits at the first backslash only, so "DOM\a\b" gives domain "DOM" and user "a\b".
            // A null user name becomes empty and leads to no credentials being set.
            var nameParts = (userName ?? string.Empty).Split(new[] { '\\' }, 2);
            if (nameParts.Length > 1)
            {
                var domain = nameParts[0];
                userName = nameParts[1];
                if (!domain.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    _connectionOptions.Authority = "ntlmdomain:" + domain;
                }
            }

            if (!string.IsNullOrEmpty(userName))
            {
                _connectionOptions.Username = userName;
                _connectionOptions.Password = password;
            }
        }

        public ManagementScope GetManagementScope(string path)
        {
            // With no host name the path stays local, such as root\virtualization. With host "hv1"
            // it becomes \\hv1\root\virtualization.
            if (!string.IsNullOrEmpty(_hostName))
            {
                path = @"\\" + _hostName + @"\" + path;
            }

            return new ManagementScope(path, _connectionOptions);
        }

        public bool NamespaceExists(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Namespace path cannot be null or empty.", "path");
            }

            // For root\virtualization\v2, the parent root\virtualization is checked first,
            // recursing down to "root", which returns true without any query.
            path = path.Trim(new char[] { '\\' });
            int seperatorIndex = path.LastIndexOf('\\');
            if (seperatorIndex == -1) // When there's no separator, path is a root namespace (e.g. root or HostedSolution).
            {
                return (path.Equals("root", StringComparison.OrdinalIgnoreCase));
            }

            string parent = path.Substring(0, seperatorIndex);
            bool parentExists = NamespaceExists(parent);
            if (!parentExists)
            {
                return false;
            }

            var parentScope = GetManagementScope(parent);
            // Single quotes are escaped so the name stays inside the WQL string literal.
            string myName = path.Substring(seperatorIndex + 1).Replace("'", "\\'");
            var query = new ObjectQuery("SELECT Name FROM __Namespace WHERE Name = '" + myName + "'");
            using (var searcher = new ManagementObjectSearcher(parentScope, query))
            {
                return searcher.Get().Count > 0;
            }
        }
    }
}
