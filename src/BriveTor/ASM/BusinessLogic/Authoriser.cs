/*
 * Checks a user's name and password and opens a session, or logs a named user off. Login checks
 * these conditions in order: the user exists, is not already logged on unless ForceLogOff is set,
 * has a valid password, and holds a role for the ASM product. Only then does it register the
 * session token against the current database configuration, write a session row and run the login
 * hook SQL, all on the caller's transaction.
 */
using System;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using System.Data.Common;

namespace BriveTor.ASM.BusinessLogic
{
    public class Authoriser : BriveTor.ASM.Common.BusinessLogic.HoldsTransaction
    {
        public Authoriser(BriveTor.ASM.Common.BusinessLogic.Transaction tr)
            : base(tr)
        {
        }

        //Returns the session identifier
        public string Login(string username, string password, bool ForceLogOff)
        {
            string returnvalue = null;

            User user = User.GetUser(this.Transaction, username);

            // An unknown user gets the same message as a wrong password, so the two cases cannot
            // be told apart by the message.
            if (user == null)
            {
                throw new ASMException("Invalid username or password");

            }
            else
            {
                // ForceLogOff only skips this check; the existing logon state is not changed here.
                if (user.LoggedOn && !ForceLogOff)
                {
                    throw new ASMException("USERALLREADYLOGGEDINASSERT: The user you are attempting to login is already logged in.  Please use another logon");
                }
            }

            if (user.ValidatePassword(password))
            {
                {
                    prod_product_role_user role_user = new prod_product_role_user
                    {
                        product_id = Configuration.ASM_PRODUCT_ID,
                        user_id = user.DELEntity.user_id
                    };

                    // Without a role row for ASM_PRODUCT_ID no session is created, and Login
                    // returns null rather than throwing.
                    if (role_user.Lookup(this.Transaction).Length != 0)
                    {
                        Guid session_id = Guid.NewGuid();
                        string servinst = this.Transaction.DBL_Transaction.DBConfiguration.ServerInstance;
                        string database = this.Transaction.DBL_Transaction.DBConfiguration.ASMDatabase;
                        string dbuser = this.Transaction.DBL_Transaction.DBConfiguration.SQLUser;
                        string dbpass = this.Transaction.DBL_Transaction.DBConfiguration.SQLPassword;

                        //Record the DB Config details for later use
                        TokenConfiguration config = new TokenConfiguration
                        {
                            DBIdentifier = this.Transaction.DBL_Transaction.DBConfiguration.Identifier,
                            Token = session_id.ToString()
                        };
                        // The key is the same string that Login returns, so a caller presenting
                        // that session id can be mapped back to this database configuration.
                        Singleton<TokenConfigurations>.Instance.SetConfiguration(config.Token, config);

                        prod_session sess = new prod_session();
                        sess.identifier = session_id;
                        sess.user_id = user.DELEntity.key_id;
                        sess.login_time = System.DateTime.Now.ToUniversalTime();
                        // The session expires 24 hours after login, and both times are in UTC.
                        sess.timeout_time = sess.login_time.AddHours(24);
                        sess.Create(this.Transaction);
                        returnvalue = session_id.ToString();

                        DbCommand command = this.Transaction.DBL_Transaction.CreateCommand();
                        // Runs the embedded login_hook.sql script on the same transaction, after
                        // the session row is written.
                        command.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.login_hook.sql");
                        command.ExecuteNonQuery();
                    }
                }
            }
            else
            {
                // Both branches throw, so a failed password check never reaches the return.
                if (user != null && !user.ValidatePassword(password))
                {
                    throw new ASMException("Invalid username or password");
                }
                else
                {
                    throw new ASMException("Validation Failed");
                }
            }

            return (returnvalue);
        }

        /// <summary>
        /// Throws EntityNotFound naming the user when the name is unknown; otherwise User.LogOff
        /// does the work.
        /// </summary>
        public void LogOff(string username)
        {
            User user = User.GetUser(this.Transaction, username);
            if (user == null)
            {
                throw new BriveTor.ASM.Common.Exceptions.EntityNotFound("The user does not exist: " + username);
            }
            else
            {
                user.LogOff();
            }
        }
    }
}
