using System;
using BriveTor.ASM.Common;
using System.Reflection;
using BriveTor.ASM.BusinessLogic.Objects;
using Version = System.Version;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Service entry point for logging a user on and off against a configured database.
    /// </summary>
    public static class AuthoriserAdmin
    {
        /// <summary>
        /// The static constructor runs once, before the first use of any member, so the logger is
        /// always initialised before Login or LogOff does any work.
        /// </summary>
        static AuthoriserAdmin()
        {
            Logger.Initialise("LanroNia Server");
        }

        static object lockobject = new object();

        /// <summary>
        /// Authenticates a user
        /// </summary>
        /// <param name="username">Username of the user to authenticate</param>
        /// <param name="password">Password of the user</param>
        /// <param name="db_identifier">Database Identifier</param>
        /// <param name="ForceLogOff">If user is already logged in then they will be logged off if this is true.</param>
        /// <param name="required_server_version">
        /// WorkBench must specify the assembly version of the Assembly containing this class.
        /// If the server assembly is not the same version, an exception will be thrown
        /// </param>
        /// <returns>The login result holding the token and the authenticated user</returns>
        public static LoginResult Login(string username, string password, string db_identifier, bool ForceLogOff, Version required_server_version)
        {
            Version serverVersion = Assembly.GetExecutingAssembly().GetName().Version;
            serverVersion = new Version(serverVersion.Major, serverVersion.Minor); // exclude build and revision

            required_server_version = new Version(required_server_version.Major, required_server_version.Minor); // exclude build and revision
            if (serverVersion != required_server_version)
                throw new BriveTor.ASM.Common.Exceptions.IncompatibleClientAndServer(string.Format("The caller requires a server version of {0} but the server is version {1}", required_server_version, serverVersion));

            BriveTor.ASM.Common.DBConfiguration conf;
            // An unknown identifier throws here, before any connection or transaction is opened.
            if(!BriveTor.ASM.Common.Singleton<BriveTor.ASM.Common.DBConfigurations>.Instance.TryGetConfiguration(db_identifier, out conf))
                throw new BriveTor.ASM.Common.Exceptions.ASMConfigEntry("No database configuration was defined for identifier: " + db_identifier);
          
            LoginResult lr = new LoginResult();

            // The login is committed in its own transaction. The user is then read through a
            // second helper opened with the issued token, so this order must be kept.
            using (ServiceHelper sh = new ServiceHelper(conf))
            {
                sh.BeginTran();

                BusinessLogic.Authoriser bll = new BusinessLogic.Authoriser(sh.Transaction);

                lr.Token = bll.Login(username, password, ForceLogOff);

                sh.CommitTran();
            }

            using (TokenServiceHelper sh = new TokenServiceHelper(lr.Token))
            {
                sh.BeginTran();

                lr.AuthenticatedUser = (Objects.User)new AuthenticatedUser().GetUser(sh.Transaction);

                sh.CommitTran();
            }
            return lr;
        }

        /// <summary>
        /// Logs off a user
        /// </summary>
        /// <param name="Username">Username of the user to log off</param>
        /// <param name="Token">A valid PermissionsToken</param>
        public static void LogOff(string Username, string Token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(Token))
            {
                sh.Transaction.BeginTran();

                BusinessLogic.Authoriser bll = new BusinessLogic.Authoriser(sh.Transaction);

                bll.LogOff(Username);

                sh.Transaction.CommitTran();
            }
        }

    }
}
