using System;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;
using System.Globalization;
using System.Threading;

namespace Obrotro.SDK.BriveTor
{
    using Common = global::BriveTor.ASM.Common;
    using global::BriveTor.ASM.Common.WebServices;
    using global::BriveTor.ASM.Common.WebServices.Sdk;
    using global::BriveTor.ASM.Common.Exceptions;

    /// <summary>
    /// Server Class
    /// </summary>
    public class Server : IEquatable<Server>, ICloneable, IDisposable
    {
        string _userName;
        WebServiceFactory _serviceFactory;
        
        internal WebServiceFactory ServiceFactory
        {
            get { return _serviceFactory; }
        }

        internal string ServerUrl
        {
            // This is the string form of the Uri given to Connect, taken from the factory.
            get { return _serviceFactory.ServerUrl; }
        }

        public string DatabaseIdentifier { get; set; }
        internal string LogonToken { get; set; }

        /// <summary>
        /// The event is named under the session-local "Local\" namespace, starts unsignaled and
        /// auto-resets. It is created at most once per process, and the static Lazy keeps its
        /// handle for the life of the process.
        /// </summary>
        static Lazy<EventWaitHandle> _auth_evt = new Lazy<EventWaitHandle>(() => new System.Threading.EventWaitHandle(false, EventResetMode.AutoReset, @"Local\CW_FEF765EC-0702-4ba5-BED5-84CA8D56B598"));
        bool _disposed = false;
        /// <summary>
        /// The TimeSpan is held boxed as object, and the property getter unboxes it. The default is
        /// 5 minutes.
        /// </summary>
        private object longRunningOperationTimeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceFactory"></param>
        /// <param name="userName"></param>
        private Server(WebServiceFactory serviceFactory, string userName)
        {
            this._serviceFactory = serviceFactory;
            this._userName = userName;
        }

        /// <summary>
        /// Connects to the specified machine on its default database (machineName:BriveTor).
        /// </summary>
        /// <param name="machineName">The name of the machine to connect to.</param>
        /// <param name="userName">The name of the user account to connect as.</param>
        /// <param name="password">The password to use to connect.</param>
        /// <returns>An authenticated Server object.</returns>
        public static Server Connect(string machineName, string userName, string password)
        {
            var serverUrl = new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:8199/BriveTor/", machineName));
            return Connect(serverUrl,
                           string.Format(CultureInfo.InvariantCulture, "{0}:BriveTor", machineName),
                           userName, password);
        }

        /// <summary>
        /// Connects to a specified database on the Obrotro Environment Assessor server accessed via serverUrl.
        /// </summary>
        /// <param name="serverUrl">The url for the Obrotro Environment Assessor server.  Example log in to http://mymachine:8199/BriveTor/LogIn.aspx. 
        /// http://myhost:8199/BriveTorWebServices/ should be used as the URL.</param>
        /// <param name="databaseIdentifier">The database name to connect to.  Example mymachine:BriveTor</param>
        /// <param name="userName">The name of the user account to connect as.</param>
        /// <param name="password">The password to use to connect.</param>
        /// <returns>An authenticated Server object.</returns>
        public static Server Connect(Uri serverUrl, string databaseIdentifier, string userName, string password)
        {
            // Only serverUrl is checked here. The other arguments are passed to Login as given.
            if (serverUrl == null)
                throw new ArgumentNullException("serverUrl");

            WebServiceFactory serviceFactory = new WebServiceFactory(serverUrl.ToString());

            try
            {
                // The executing assembly's version is sent to the server as four separate numbers
                // (major, minor, build, revision) at login.
                var version = Assembly.GetExecutingAssembly().GetName().Version;

                // The password is passed through PasswordHelper.Encrypt before it is sent. A login
                // failure raised as a SoapException is handled by the catch below.
                LoginResult result = serviceFactory.AuthorizerService.Login(
                                                              userName, 
                                                              Common.PasswordHelper.Encrypt(password), 
                                                              databaseIdentifier, 
                                                              false, 
                                                              version.Major, 
                                                              version.Minor, 
                                                              version.Build, 
                                                              version.Revision);

                // The Server is built only after Login returns, so every instance returned by
                // Connect carries a logon token.
                Server server = new Server(serviceFactory, userName);
                server.DatabaseIdentifier = databaseIdentifier;
                server.LogonToken = result.Token;

                // Reading Value creates the named event after the first successful login. Later
                // logins reuse the same handle. The local variable is not used otherwise.
                var auth_evt = _auth_evt.Value;
                return server;
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                // If unwrap_and_throw returns without throwing, the next line rethrows the
                // original SoapException. Other exception types from Login pass through unchanged.
                XMLExceptionWrapper.unwrap_and_throw(e);
                throw;
            }
        }

        /// <summary>
        /// Specifies whether or not references between managed SDK objects should be tracked, allowing them to be used between sessions.  This impacts performance completing operations.  To improve performance, set this to false and only use SDK objects during a single session.
        /// </summary>
        public static bool ReferenceTracking
        {
            // This flag is static, so it applies to every Server in the process, not just this
            // instance.
            get { return _enableReferenceTracking; }
            set { _enableReferenceTracking = value; }
        }

        static bool _enableReferenceTracking = true;

        /// <summary>
        /// The user name that is used to communicate with the Obrotro Environment Assessor Server
        /// </summary>
        /// <remarks>
        /// This is the value that is passed in as userName on the static Connect method.
        /// </remarks>
        public string UserName
        {
            get
            {
                return _userName;
            }
        }

        /// <summary>
        /// Checkes to see if a server object is equal to another server object
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Server other)
        {
            if (other == null)
                return false;

            // ServerUrl and DatabaseIdentifier match ignoring case, but LogonToken must match
            // exactly. Two objects match only if they hold the same token.
            return string.Compare(this.ServerUrl, other.ServerUrl, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(this.DatabaseIdentifier, other.DatabaseIdentifier, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(this.LogonToken, other.LogonToken, StringComparison.Ordinal) == 0;
        }

        /// <summary>
        /// Gets a hash from the object
        /// </summary>
        /// <returns>A hash</returns>
        public override int GetHashCode()
        {
            return this.ServerUrl.GetHashCode();
        }

        /// <summary>
        /// Checks equality against an incoming object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Server);
        }

        /// <summary>
        /// Clones the server object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // This is a shallow copy. The clone shares the same WebServiceFactory and LogonToken
            // and copies the current _disposed flag, so disposing either object logs off the token
            // both hold.
            return MemberwiseClone();
        }

        /// <summary>
        /// Clears the cached collections stored within each of the SDK managed objects.
        /// </summary>
        public static void ClearCache()
        {
            // Clear cached data to ensure there are no references to the items we are trying to delete
            Tracker<HasDatabaseId, TrackedAlgorithm>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedAlgorithmGroup>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedApplication>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedApplicationGroup>.Instance.ClearCache();
            Tracker<Server, ApplicationGroupHierarchyRoot>.Instance.ClearCache();
            Tracker<string, TrackedApplicationAttribute>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedAttributeStringList>.Instance.ClearCache();
            Tracker<string, TrackedApplicationAttribute>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedApplicationAttributeDefinition>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedOSImage>.Instance.ClearCache();
            Tracker<HasDatabaseId, TrackedReportingConfiguration>.Instance.ClearCache();
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose implementation
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // When disposing is false, nothing is done. This class has no finalizer, so only the
            // public Dispose calls this, and it passes true.
            if (disposing)
            {
                // A second Dispose returns here. The flag is set before LogOff, so a failed logoff
                // is not retried.
                if (this._disposed) return;

                this._disposed = true;

                // Any exception from LogOff is discarded, so Dispose never throws because of a
                // failed logoff.
                try
                {
                    this.ServiceFactory.AuthorizerService.LogOff(this.UserName, this.LogonToken);
                }
                catch
                { }
            }
        }

        #endregion

        /// <summary>
        /// The time allowed for long running operations to complete
        /// </summary>
        public TimeSpan LongRunningOperationTimeout
        {
            get { return (TimeSpan)longRunningOperationTimeout; }
            set { longRunningOperationTimeout = value; }
        }

        /// <summary>
        /// Gets the OS image service
        /// </summary>
        public OSImageService OSImage
        {
            // Each access creates a new service bound to this Server. Nothing is cached between
            // calls, and the other service properties below work the same way.
            get { return new OSImageService(this); }
        }

        /// <summary>
        /// Gets the application service
        /// </summary>
        public ApplicationService Application
        {
            get { return new ApplicationService(this); }
        }

        /// <summary>
        /// Gets the application group service
        /// </summary>
        public ApplicationGroupService ApplicationGroup
        {
            get { return new ApplicationGroupService(this); }
        }

        /// <summary>
        /// Gets the application family service
        /// </summary>
        public ApplicationFamilyService ApplicationFamily
        {
            get { return new ApplicationFamilyService(this); }
        }

        /// <summary>
        /// Gets the application suite service
        /// </summary>
        public ApplicationSuiteService ApplicationSuite
        {
            get { return new ApplicationSuiteService(this); }
        }

        /// <summary>
        /// Gets the attribute string list service
        /// </summary>
        public AttributeStringListService AttributeStringList
        {
            get { return new AttributeStringListService(this); }
        }

        /// <summary>
        /// Gets the application attribute definition service
        /// </summary>
        public ApplicationAttributeDefinitionService ApplicationAttributeDefinition
        {
            get { return new ApplicationAttributeDefinitionService(this); }
        }

        /// <summary>
        /// Gets the report service
        /// </summary>
        public ReportService Report
        {
            get { return new ReportService(this); }
        }

        /// <summary>
        /// Gets the report configuration service
        /// </summary>
        public ReportConfigurationService ReportConfiguration
        {
            get { return new ReportConfigurationService(this); }
        }
    } // End Class: Server
} // End Namespace: Obrotro.SDK.BriveTor
