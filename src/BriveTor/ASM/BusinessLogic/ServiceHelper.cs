/*
 * Prepares per-database state for service calls and wraps a data transaction for them. Each
 * ServiceHelper constructor runs Init. On first use of a database identifier, Init stores the
 * configuration and initialises Configuration and ProcessingTask in one short transaction. It may
 * also create the database's rule module manager. The constructor then opens the helper's own
 * Transaction for callers to begin, commit, roll back and dispose. TokenServiceHelper adds token
 * authorisation: it caches each token's User for an hour in a static map and sets the thread
 * principal and culture, which AuthenticatedUser reads back to find the User.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;


using BriveTor.ASM.DataLayer.StoredProcedure.Facade;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.BusinessLogic
{
    //#####################################################################
    //
    // ServiceHelper
    //   A utility object that provides the initial, frequently used
    //   processing/setup for each service host.
    //
    //#####################################################################
    public class ServiceHelper : IDisposable
    {
        private Transaction _transaction;
        private bool mDisposed = false;

        /// <summary>
        /// Holds the identifiers of databases already initialised. It is shared by every helper in
        /// the process and guarded by the LockClass type lock. It is used as a set with
        /// case-insensitive keys, so DB1 and db1 count as one database.
        /// </summary>
        private static Dictionary<string,string> _inited_dbs = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);

        private class LockClass
        {
        }

        /// <summary>
        /// The check and the setup share one lock, so concurrent constructors cannot both
        /// initialise a database. The identifier is recorded only after CommitTran, so if setup
        /// throws, the database stays unrecorded and a later constructor retries it.
        /// </summary>
        private void Init(DBConfiguration cfg, bool initialise_rule_modules, string token)
        {
            lock (typeof(LockClass))
            {
                if (!_inited_dbs.ContainsKey(cfg.Identifier))
                {
                    using (Transaction t = new Transaction(cfg, token))
                    {
                        Singleton<DBConfigurations>.Instance.StoreConfiguration(cfg, false);

                        t.BeginTran(Transaction.TransactionLengthEnum.Short);
                        BriveTor.ASM.BusinessLogic.Configuration.Initialise(t);
                        BriveTor.ASM.BusinessLogic.ProcessingTask.Initialise(t);
                        t.CommitTran();
                    }
                    _inited_dbs.Add(cfg.Identifier, cfg.Identifier);
                }
            }

            RuleModuleManager mgr;
            // Skipped when the caller passes false or when a manager already exists for this
            // identifier. The existence check runs outside the lock and the creation inside it.
            if (true == initialise_rule_modules && false == Singleton<RuleModuleManagers>.Instance.TryGetRuleModuleManager(cfg.Identifier, out mgr))
            {
                lock (typeof(LockClass))
                {
                    using (Transaction t2 = new Transaction(cfg, token))
                    {
                        t2.BeginTran(Transaction.TransactionLengthEnum.Short);
                        Singleton<RuleModuleManagers>.Instance.CreateRuleModuleManager(false, t2, true, false, new LicenseClientFactory());
                        t2.CommitTran();
                    }
                }
            }
        }


        private bool RunningInIIS()
        {
            // True when the executing assembly's full name lacks this text, false when it contains
            // it.
            return false == System.Reflection.Assembly.GetExecutingAssembly().FullName.Contains("LanroNiaWebServer");
        }

        private static bool RunningAsWebsite()
        {
            // Any exception while reading the request context is swallowed and yields false.
            bool result = false;
            try
            {
                if (System.Web.HttpContext.Current != null)
                    result = true;
            }
            catch
            {
            }
            return result;
        }

        public ServiceHelper(DBConfiguration cfg, string token)
        {
            // Init runs before the helper's Transaction is created, so the one-time database setup
            // is done first.
            Init(cfg, true, token);

            _transaction = new Transaction(cfg, token);
        }

        public ServiceHelper(DBConfiguration cfg)
        {
            Init(cfg, true, null);

            _transaction = new Transaction(cfg, null);
        }

        /// <summary>
        /// Lets the caller skip rule module creation; database initialisation still runs.
        /// </summary>
        public ServiceHelper(DBConfiguration cfg, bool initialise_rule_modules, string Token)
        {
            Init(cfg, initialise_rule_modules, Token);

            _transaction = new Transaction(cfg, Token);
        }


        #region Service related methods & properties

        public Transaction Transaction { get { return _transaction; } }

        public string Token { get { return _transaction.Token; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a caller-invoked Dispose releases the Transaction, and the flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool aUserInvoked)
        {
            if (!mDisposed)
            {
                if (aUserInvoked)
                {
                    _transaction.Dispose();      
                }
                mDisposed = true;
            }
        }

        public void BeginTran(Transaction.TransactionLengthEnum length = Transaction.TransactionLengthEnum.Short)
        {
            Transaction.BeginTran(length);
        }

        /// <summary>
        /// Returns the same Transaction the property exposes, now in a long transaction.
        /// </summary>
        public Transaction BeginLongTran()
        {
            Transaction.BeginTran(Transaction.TransactionLengthEnum.Long);
            return Transaction;
        }

        public void BeginShortTran()
        {
            Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
        }

        public void CommitTran()
        {
            Transaction.CommitTran();
        }

        public void RollbackTran()
        {
            Transaction.RollbackTran();
        }
        #endregion

    }



    //#####################################################################
    //
    // TokenServiceHelper  - A very light weight, token-based Service Helper for 
    //   JSON-based services
    //
    //#####################################################################
    public class TokenServiceHelper : ServiceHelper
    {
        /// <summary>
        /// Maps each token to its cached User and expiry, shared by all instances. An entry lives
        /// one hour after loading or refreshing, and expired entries are purged whenever one is
        /// added or refreshed.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string, UserAndExpiry> _usersByToken
                    = new System.Collections.Concurrent.ConcurrentDictionary<string, UserAndExpiry>();

        private class UserAndExpiry
        {
            public User User;
            public DateTime Expiry;
        }

        /// <summary>
        /// Authorisation runs in its own short transaction after the base constructor has resolved
        /// and initialised the token's database. On failure any rollback error is ignored, so the
        /// original exception is the one rethrown.
        /// </summary>
        public TokenServiceHelper(string token) : base(Singleton<TokenConfigurations>.Instance.GetTokenDBConfiguration(token), token)
        {
            Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);

            try
            {
                authorise_token(Transaction.DBL_Transaction, token);

                Transaction.CommitTran();
            }
            catch(Exception)
            {
                try { Transaction.RollbackTran(); } catch (Exception) { }
                throw;
            }
        }

        /// <summary>
        /// An unknown token loads and caches the user, an expired entry reloads it in place, and a
        /// fresh entry is only checked against the live session. Example: a user loaded at 10:00
        /// gets expiry 11:00; a call at 10:30 checks the session, while one at 11:05 reloads the
        /// user and moves the expiry to 12:05.
        /// </summary>
        private void authorise_token(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, string token)
        {
            UserAndExpiry uae;
            if (false == _usersByToken.TryGetValue(token, out uae))
            {
                uae = new UserAndExpiry()
                {
                    User = get_user_from_token(tran, token),
                    Expiry = DateTime.Now.AddHours(1)
                };
                _usersByToken.TryAdd(this.Token, uae);
                PurgeExpiredUsers();
            }
            else if (uae.Expiry < DateTime.Now)
            {
                uae.User = get_user_from_token(tran, token);
                uae.Expiry = DateTime.Now.AddHours(1);
                PurgeExpiredUsers();
            }
            else if (WebService.GetSessionUserID(tran, token) == 0)
            {
                // The session behind the cached token has been logged off or has timed out
                _usersByToken.TryRemove(token, out uae);
                throw new AccessDenied("The specified token is invalid");
            }

            User user = uae.User;

            if (user == null)
            {
                throw new AccessDenied("The specified token is invalid");
            }

            // The role name goes in as the authentication type, which AuthenticatedUser.Role reads
            // back, and also as the principal's only role.
            System.Security.Principal.GenericIdentity identity = new System.Security.Principal.GenericIdentity(user.DELEntity.login, get_role_for_user(user));
            System.Security.Principal.GenericPrincipal prin = new System.Security.Principal.GenericPrincipal(identity, new string[] { identity.AuthenticationType });

            System.Threading.Thread.CurrentPrincipal = prin;

            System.Threading.Thread.CurrentThread.CurrentCulture = user.Culture;
        }

        private static void PurgeExpiredUsers()
        {
            // ConcurrentDictionary allows removal while enumerating, and a just-refreshed entry
            // survives because its expiry is an hour ahead.
            foreach (var pair in _usersByToken)
            {
                if (pair.Value.Expiry < DateTime.Now)
                {
                    UserAndExpiry dead;
                    _usersByToken.TryRemove(pair.Key, out dead);
                }
            }
        }

        private User get_user_from_token(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, string token)
        {
            // Ensure the token is valid and get the user id
            int user_id = WebService.GetSessionUserID(tran, token);
            
            return new User(this.Transaction, user_id);
        }

        private String get_role_for_user(User user)
        {
            // A null user yields a null role.
            if (user != null)
            {
                return user.AssignedRole.DELEntity.name;
            }

            return null;
        }

    }

    
    /// <summary>
    /// Resolves the identity that TokenServiceHelper placed on the current thread to a User,
    /// keeping the last one to avoid repeated lookups.
    /// </summary>
    public class AuthenticatedUser
    {
        private User _user;     // pointer, cached, safe, updated only when name changes

        public String Role
        {
            get
            {
                return System.Threading.Thread.CurrentPrincipal.Identity.AuthenticationType;
            }
        }

        public String Name
        {
            get
            {
                return System.Threading.Thread.CurrentPrincipal.Identity.Name; 
            }
        }

        /// <summary>
        /// Only this overload stores the result, so the next call for the same login skips the
        /// database read.
        /// </summary>
        public User GetUser(Transaction transaction)
        {
            User user = GetUser(transaction, Name);

            if (user != _user)
                _user = user;   // optimisation so that we're not reading from the database all the time

            return user;
        }
        /// <summary>
        /// Returns the cached User when its login equals name. Otherwise it looks the login up,
        /// throws EntityNotFound when no row matches, and takes the first row when several do.
        /// </summary>
        public User GetUser(Transaction transaction, string name)
        {
            if (_user != null && _user.DELEntity.login == name)
                return _user;

            prod_user p = new prod_user { login = name };
            prod_user[] pa = p.Lookup(transaction);
            if (pa.Length == 0)
            {
                throw new EntityNotFound(String.Format("A user with a login of {0} could not be found", name));
            }
            return new User(transaction, pa[0].key_id);
        }      
    }

}
