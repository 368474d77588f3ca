using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Windows.Forms;

using System.Configuration;
using System.Reflection;

using System.Diagnostics;
using System.Xml;

using System.Text;
using System.Text.RegularExpressions;

using System.Xml.XPath;

using System.Data.Sql;

using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using DEL = BriveTor.ASM.DataLayer;
using WebConfig = BriveTor.ASM.Common.WebConfig;

namespace BriveTor.ASM.SystemCheck
{
	public static class Database
	{
        #region Fields
        /// <summary>
        /// Only Quiet suppresses logging in TestConnection. Show and Prompt share Loud's underlying
        /// value, so the equality test there treats them exactly like Loud.
        /// </summary>
        public enum TestConnectionNoise
        {
            Quiet,
            Loud,
            // the configuration wizard's names: an error is logged
            Show = Loud,
            Prompt = Loud,
        }

        /// <summary>
        /// Decides which permission rule CanProceedWithInstallation applies. Installer with no
        /// existing database needs create-database rights; any other case needs only bulk load
        /// rights or sysadmin.
        /// </summary>
        public enum UserType
        {
            Installer,
            WebService,
        }

        /// <summary>
        /// Connection objects.
        /// </summary>
        private static SqlConnection	_sqlConnection	= null;
        /// <summary>
        /// The connection and command form the single shared channel for script execution.
        /// ConnectForExecute replaces both, and DisconnectAfterExecute disposes them and sets them
        /// to null, so any method that touches _sqlCommand must run between those two calls.
        /// </summary>
        private static SqlCommand		_sqlCommand		= null;

        /// <summary>
        /// The connection builder (thinly wrapped class).
        /// </summary>
        private static SqlConnectionStringBuilder _connectionBuilder = null;

        /// <summary>
        /// The connection builder database may null so there is a
        /// backup.
        /// </summary>
        private static string _connectionBuilderDatabase = String.Empty;

        /// <summary>
        /// Build a new connection object based on current object builder.
        /// </summary>
        public static SqlConnection NewConnection
        {
            // Copies the connection string from the shared builder into a new, unopened connection
            // that the caller opens and disposes. The catalog is whatever ConnectForExecute last
            // set from _connectionBuilderDatabase. When no builder exists yet, reading it throws;
            // the exception is logged under the TestConnection label and the connection comes back
            // with no connection string, so a later Open fails.
            get 
            {
                SqlConnection cnn = new SqlConnection();
                try
                {
                     cnn.ConnectionString = _connectionBuilder.ConnectionString;
                }
                catch (Exception e)
                {
                    Logger.Exception("TestConnection", e);
                }
                return cnn;
            }
        }

        /// <summary>
        /// Use a different database when connecting.
        /// </summary>
        /// <param name="database">
        /// The name of the new database to use.
        /// </param>
        public static void UseDatabase(string database)
        {
            // Changes only a builder that already exists; with none yet the call has no effect.
            // ConnectForExecute overwrites InitialCatalog from _connectionBuilderDatabase every
            // time it runs, so this choice holds for NewConnection only until the next shared
            // execution.
            if (_connectionBuilder != null)
            {
                _connectionBuilder.InitialCatalog = database;
            }
        }
        #endregion

        #region Database Checking / Setup
        /// <summary>
        /// Database name to use when
        /// the quick install option is chosen.
        /// </summary>
        public const string QUICK_DATABASE_NAME = "BriveTor";

        /// <summary>
        /// Default user id to use when trying
        /// mixed mode authentication.
        /// </summary>
        public const string DEFAULT_SQL_USERNAME = "sa";

        /// <summary>
        /// Get the database collation for the specified database
        /// </summary>
        /// <param name="config">
        /// The database to retrieve the collation for.
        /// </param>
        /// <returns>
        /// a <see cref="System.String" />
        /// </returns>
        public static string GetCollation(DatabaseConfig config)
        {
            // Connects with the config's own builder and asks the server for the collation of
            // config.ASMDatabase by name. The name sits inside a string literal, so its quotes are
            // doubled. DATABASEPROPERTYEX yields NULL for a name the server does not know; that
            // arrives here as null, the same value returned after a logged failure.
            SqlConnectionStringBuilder builder = CreateConnectionString(config);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = String.Format("SELECT DATABASEPROPERTYEX('{0}', 'Collation')", EscapeSqlLiteral(config.ASMDatabase));
                    string result = cmd.ExecuteScalar() as String;

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the database collation for the specified database
        /// </summary>
        /// <param name="config">
        /// The database to set the collation for.
        /// </param>
        /// <param name="collation">
        /// The collation to set.
        /// </param>
        /// <returns>
        /// True if successful, otherwise False.
        /// </returns>
        public static bool SetCollation(DatabaseConfig config, string collation)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(config);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand lookup = connection.CreateCommand();
                    // The requested name is matched case-insensitively against the server's own
                    // collation list, and the server's spelling is used from then on. ALTER
                    // DATABASE ... COLLATE cannot take a parameter, so only a name found in that
                    // list ever reaches the statement text. A null collation is sent as DBNull,
                    // matches nothing, and gives false.
                    lookup.CommandText = "SELECT TOP 1 name FROM sys.fn_helpcollations() WHERE UPPER(name) = UPPER(@collation)";
                    lookup.Parameters.Add("@collation", SqlDbType.NVarChar, 128).Value = (object)collation ?? DBNull.Value;
                    string knownCollation = lookup.ExecuteScalar() as String;

                    if (String.IsNullOrEmpty(knownCollation))
                    {
                        Logger.AppendToLogFile("Unknown collation: " + collation, System.Diagnostics.TraceLevel.Info);
                        return false;
                    }

                    SqlCommand cmd = connection.CreateCommand();
                    // The database name is bracket-escaped for the identifier. The collation
                    // placed here is the looked-up value, not the caller's input.
                    cmd.CommandText = String.Format("ALTER DATABASE [{0}] COLLATE {1};", EscapeSqlIdentifier(config.ASMDatabase), knownCollation);
                    cmd.ExecuteNonQuery();

                    return true;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Get the collation of the specified database's SQL server.
        /// </summary>
        /// <param name="dbConfig">
        /// The database whose server must be queried.
        /// </param>
        /// <returns>
        /// a <see cref="System.String" />
        /// </returns>
        public static string GetSqlServerCollation(DatabaseConfig dbConfig)
        {
            /*
             * Want to get master database's collation so we don't
             * need a database connection for this. Increases the
             * chance of succeeding even if it's the actual database
             * we're querying's collation that's broken/uses a collation
             * not supported by the server. Need to override database
             * when we create the connection string to ensure we aren't
             * given a connection with the specified database.
             */
            string tmp = dbConfig.ASMDatabase;
            // The caller's config is switched to master only while the builder is made, and
            // finally restores it even if building throws. The caller's object therefore ends
            // unchanged, but it is briefly altered and must not be used by other work during this
            // call.
            dbConfig.ASMDatabase = "master";
            SqlConnectionStringBuilder builder;
            try
            {
                builder = CreateConnectionString(dbConfig);
            }
            finally
            {
                dbConfig.ASMDatabase = tmp;
            }

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = connection.CreateCommand();
                    // SERVERPROPERTY('Collation') is the instance default, which can differ from
                    // the per-database collation that GetCollation reports.
                    cmd.CommandText = "SELECT SERVERPROPERTY('Collation')";
                    string result = cmd.ExecuteScalar() as String;

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns a list of all the SQL Server instances
        /// </summary>
        public static List<DataRow> GetLocalSqlServerInstances()
        {
            var sqlInstances = new List<DataRow>();
            try
            {
                // SqlDataSourceEnumerator returns every SQL Server instance it can see. Only rows
                // are kept whose ServerName equals this machine's host name, ignoring case, and
                // whose Version is filled. An empty list means no local instance answered. Any
                // failure, including one from the enumerator, is rethrown wrapped in ASMException.
                var hostname = System.Net.Dns.GetHostName();
                sqlInstances =
                    SqlDataSourceEnumerator.Instance.GetDataSources().Rows.OfType<DataRow>()
                    .Where(r => String.Compare(r["ServerName"].ToString(), hostname, true) == 0
                                && !String.IsNullOrEmpty(r["Version"].ToString())).ToList();
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException("There was an error retrieving local sql server instances", ex);
            }
            return sqlInstances;
        }

        /// <summary>
        /// Get a dictionary of version strings with their associated descriptions
        /// for all SQL instances locally installed.
        /// </summary>
        public static Dictionary<string, string> GetVersions()
        {
            var serverVersions = new Dictionary<string, string>();
            var mappedSqlInstances = GetLocalSqlServerInstances();
            
            // Keys take the form ServerName\InstanceName, so a row with an empty InstanceName
            // gives a key ending in a bare backslash, such as HOST\. Dictionary.Add throws on a
            // repeated key, so two rows naming the same server and instance make the whole call
            // fail.
            mappedSqlInstances
                .ForEach(s => serverVersions.Add(String.Format("{0}\\{1}", s["ServerName"], s["InstanceName"]), s["Version"].ToString()));
            
            return serverVersions;
        }
        /// <summary>
        /// Get information about the specified server such as:
        /// 
        /// Product Version
        /// Product Level
        /// Edition
        /// Default Data Location
        /// Default Log Location
        /// </summary>
        /// <param name="dbConfig">
        /// The database whose server must be queried.
        /// </param>
        /// <returns>
        /// a SQLServerInfo structure containing the information
        /// </returns>
        public static SQLServerInfo GetSQLServerInfo(DatabaseConfig dbConfig)
        {
            /*
             * Want to get master database's information so we don't
             * need a database connection for this. Increases the
             * chance of succeeding even if it's the actual database's
             * implicated. Need to override database when we create the
             * connection string to ensure we aren't given a connection
             * with the specified database.
             */
            string tmp = dbConfig.ASMDatabase;
            // This uses the same temporary switch to master as GetSqlServerCollation, so every
            // query below runs in master.
            dbConfig.ASMDatabase = "master";
            SqlConnectionStringBuilder builder;
            try
            {
                builder = CreateConnectionString(dbConfig);
            }
            finally
            {
                dbConfig.ASMDatabase = tmp;
            }

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = connection.CreateCommand();

                    string productVersion;
                    // Each SERVERPROPERTY value is read with as String, so a NULL property gives
                    // null instead of an exception.
                    cmd.CommandText = "SELECT SERVERPROPERTY('productversion')";
                    productVersion = cmd.ExecuteScalar() as String;

                    string productLevel;
                    cmd.CommandText = "SELECT SERVERPROPERTY('productlevel')";
                    productLevel = cmd.ExecuteScalar() as String;

                    string edition;
                    cmd.CommandText = "SELECT SERVERPROPERTY('edition')";
                    edition = cmd.ExecuteScalar() as String;

                    string defaultDataLocation = String.Empty;
                    // sp_helpfile in master lists master's own files. Column index 2 is the
                    // physical file name, and the directory of the first row becomes the fallback
                    // location; for example C:\Data\master.mdf gives C:\Data.
                    cmd.CommandText = "EXEC sp_helpfile";
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        string dataFile = reader.GetString(2);
                        defaultDataLocation = new FileInfo(dataFile).Directory.FullName;
                        break;
                    }
                    // The reader is closed before the command is reused, because a connection
                    // without multiple active result sets cannot run another command while a
                    // reader is open.
                    reader.Close();

                    // xp_instance_regread reads the instance's DefaultData registry value. When it
                    // returns nothing or an empty string, the master directory found above is used
                    // instead.
                    cmd.CommandText =   "DECLARE @defaultDataLocation nvarchar(4000)\r\n" +
                                        "                                        EXEC master.dbo.xp_instance_regread\r\n" +
                                        "                                            N'HKEY_LOCAL_MACHINE',\r\n" +
                                        "                                            N'Software\\Microsoft\\MSSQLServer\\MSSQLServer',\r\n" +
                                        "                                            N'DefaultData', \r\n" +
                                        "                                            @defaultDataLocation OUTPUT\r\n" +
                                        "                                        SELECT @defaultDataLocation";

                    string actualDataLocation = cmd.ExecuteScalar() as String;

                    if (String.IsNullOrEmpty(actualDataLocation))
                    {
                        actualDataLocation = defaultDataLocation;
                    }

                    cmd.CommandText = "DECLARE @defaultLogLocation nvarchar(4000)\r\n" +
                                        "                                        EXEC master.dbo.xp_instance_regread\r\n" +
                                        "                                            N'HKEY_LOCAL_MACHINE',\r\n" +
                                        "                                            N'Software\\Microsoft\\MSSQLServer\\MSSQLServer',\r\n" +
                                        "                                            N'DefaultLog', \r\n" +
                                        "                                            @defaultLogLocation OUTPUT\r\n" +
                                        "                                        SELECT @defaultLogLocation";

                    string actualLogLocation = cmd.ExecuteScalar() as String;

                    // When DefaultLog is unset, the log location also falls back to the master
                    // data directory, not to a separate log directory.
                    if (String.IsNullOrEmpty(actualLogLocation))
                    {
                        actualLogLocation = defaultDataLocation;
                    }

                    SQLServerInfo info = new SQLServerInfo(productVersion, edition, productLevel, actualDataLocation, actualLogLocation);
                    return info;
                }
                catch (Exception e)
                {
                    // A failure in any of the five queries is logged and null is returned, so
                    // callers must handle null rather than a partly filled result.
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Check if the specified database file exists on the database server's
        /// filesystem.
        /// </summary>
        /// <param name="dbConfig">
        /// The database the check the files for.
        /// </param>
        /// <param name="mdfPath">
        /// The path to the MDF file.
        /// </param>
        /// <param name="ldfPath">
        /// The path to the LDF file.
        /// </param>
        /// <returns>
        /// MDF file exists || LDF file exists
        /// </returns>
        public static bool DatabaseFilesExist(DatabaseConfig dbConfig, string mdfPath, string ldfPath)
        {
            // The checks run on the SQL Server machine through xp_fileexist, so mdfPath and
            // ldfPath are paths as that server sees them, not as this process sees them. The
            // catalog is forced to master after the builder is made, so the target database does
            // not have to exist.
            String database = dbConfig.ASMDatabase;

            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);
            builder.InitialCatalog = "master";

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = String.Format(
                        @"SET NOCOUNT ON 
                        DECLARE @FileName varchar(255) 
                        DECLARE @File_Exists int
                        SELECT @FileName='{0}' 
                        EXEC Master.dbo.xp_fileexist @FileName, @File_Exists OUT 
                        IF @File_Exists = 1 
                        SELECT 'true' 
                        ELSE SELECT 'false' 
                        GO", EscapeSqlLiteral(mdfPath));
                    // The batch selects the text 'true' or 'false', which Boolean.Parse turns into
                    // a bool. A null result makes Parse throw, and the catch then returns false.
                    bool mdfExists = Boolean.Parse(cmd.ExecuteScalar() as String);

                    cmd.CommandText = String.Format(
                        @"SET NOCOUNT ON 
                        DECLARE @FileName varchar(255) 
                        DECLARE @File_Exists int
                        SELECT @FileName='{0}' 
                        EXEC Master.dbo.xp_fileexist @FileName, @File_Exists OUT 
                        IF @File_Exists = 1 
                        SELECT 'true' 
                        ELSE SELECT 'false' 
                        GO", EscapeSqlLiteral(ldfPath));
                    bool ldfExists = Boolean.Parse(cmd.ExecuteScalar() as String);

                    // One file being present is enough. An orphaned .ldf with no .mdf beside it
                    // still returns true.
                    return mdfExists | ldfExists;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }
            }
        }

        /// <devdoc>
        /// Gets the version of the upgraded database (installer)
        /// </devdoc>
        public static string GetDatabaseVersion(DatabaseConfig dbConfig)
        {
            string database = dbConfig.ASMDatabase;

            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand cmd = connection.CreateCommand();
                    // The newest row by installed_date is formatted as major.minor.build.revision;
                    // for example 6, 0, 0, 17 gives 6.0.0.17. An empty db_version table makes
                    // ExecuteScalar return null, so null means either no row or a logged failure.
                    cmd.CommandText = "SELECT TOP 1 Cast(major AS VARCHAR(4)) + '.' + Cast(minor AS VARCHAR(4)) + '.' + Cast(build AS VARCHAR(4)) + '.' + Cast(revision AS VARCHAR(4)) FROM   db_version ORDER  BY installed_date DESC";
                    string result = cmd.ExecuteScalar() as String;

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the array representation of the database version
        /// </summary>
        /// <returns>array representing the major,minor,build,revision of this database version</returns>
        public static int[] GetDatabaseVersionArray(DatabaseConfig dbConfig)
        {
            // Each segment is read by its own call, and each call opens its own connection and
            // query, so building this array costs four round trips.
            return new int[]
                {
                    GetDatabaseVersionMajor(dbConfig),
                    GetDatabaseVersionMinor(dbConfig),
                    GetDatabaseVersionBuild(dbConfig),
                    GetDatabaseVersionRevision(dbConfig)
                };
        }

        /// <summary>
        /// Gets the major segment of the database version
        /// </summary>
        /// <returns>int representing the major segment of this database version</returns>
        public static int GetDatabaseVersionMajor(DatabaseConfig dbConfig)
        {
            return GetDatabaseVersionSegment(dbConfig, DatabaseVersionSegment.Major);
        }

        /// <summary>
        /// Gets the minor segment of the database version
        /// </summary>
        /// <returns>int representing the minor segment of this database version</returns>
        public static int GetDatabaseVersionMinor(DatabaseConfig dbConfig)
        {
            return GetDatabaseVersionSegment(dbConfig, DatabaseVersionSegment.Minor);
        }

        /// <summary>
        /// Gets the revision segment of the database version
        /// </summary>
        /// <returns>int representing the revision segment of this database version</returns>
        public static int GetDatabaseVersionRevision(DatabaseConfig dbConfig)
        {
            return GetDatabaseVersionSegment(dbConfig, DatabaseVersionSegment.Revision);
        }

        /// <summary>
        /// Gets the build segment of the database version
        /// </summary>
        /// <returns>int representing the build segment of this database version</returns>
        public static int GetDatabaseVersionBuild(DatabaseConfig dbConfig)
        {
            return GetDatabaseVersionSegment(dbConfig, DatabaseVersionSegment.Build);
        }

        private enum DatabaseVersionSegment
        {
            Major, Minor, Build, Revision
        }

        private static int GetDatabaseVersionSegment(DatabaseConfig dbConfig, DatabaseVersionSegment databaseVersionSegment)
        {
            String database = dbConfig.ASMDatabase;

            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand cmd = connection.CreateCommand();
                    // The placeholder word DatabaseVersionSegment is replaced with the column the
                    // enum selects; Build, for example, gives SELECT TOP 1 build FROM db_version
                    // ORDER BY upgrade_date DESC. The scalar is unboxed straight to int, so a
                    // missing row or a non-int column throws. Unlike the checks above, that
                    // exception is logged and then rethrown rather than turned into a default.
                    cmd.CommandText = "SELECT TOP 1 DatabaseVersionSegment FROM db_version ORDER BY upgrade_date DESC";
                    switch (databaseVersionSegment)
                    {
                        case DatabaseVersionSegment.Major:
                            cmd.CommandText = cmd.CommandText.Replace("DatabaseVersionSegment", "major");
                            break;
                        case DatabaseVersionSegment.Minor:
                            cmd.CommandText = cmd.CommandText.Replace("DatabaseVersionSegment", "minor");
                            break;
                        case DatabaseVersionSegment.Build:
                            cmd.CommandText = cmd.CommandText.Replace("DatabaseVersionSegment", "build");
                            break;
                        case DatabaseVersionSegment.Revision:
                            cmd.CommandText = cmd.CommandText.Replace("DatabaseVersionSegment", "revision");
                            break;
                    }

                    int result = (int)cmd.ExecuteScalar();

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    throw e;
                }
            }

        }

        /// <summary>
        /// Returns true if the current user has all the specified roles.
        /// </summary>
        /// <param name="dbConfig">
        /// The database to query.
        /// </param>
        /// <param name="roles">
        /// The roles to check for.
        /// </param>
        /// <returns>
        /// Current user has all roles.
        /// </returns>
        public static bool DoesCurrentUserHaveDbRoles(DatabaseConfig dbConfig, IEnumerable<string> roles)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);
            
            // Each role becomes SELECT IS_MEMBER('role'), and the statements are joined with UNION
            // ALL, giving one row per role in one round trip; db_owner and db_datareader, for
            // example, give two rows. Any row other than 1 returns false at once. IS_MEMBER gives
            // NULL for an unknown role, and unboxing DBNull to int throws, which the catch turns
            // into false. An empty role list leaves the command text empty, which SqlCommand
            // refuses, so that also returns false.
            List<string> roleCheckStatements = roles.ToList();

            for (int i = 0; i < roleCheckStatements.Count; i++)
            {
                roleCheckStatements[i] =
                    string.Format("SELECT IS_MEMBER('{0}')", EscapeSqlLiteral(roleCheckStatements[i]));
            }
            string unionedStatements = string.Join("\r\nUNION ALL\r\n", roleCheckStatements.ToArray());
            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = unionedStatements.ToString();
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        if ((int) reader[0] != 1)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }
            }
            // True only when every returned row was 1.
            return true;
        }

        /// <summary>
        /// Returns true if the current user has all the specified server roles.
        /// </summary>
        /// <param name="dbConfig">
        /// The database configuration to use.
        /// </param>
        /// <param name="roles">
        /// The server roles to check that the user is in.
        /// </param>
        /// <returns>
        /// User has all specified serverroles
        /// </returns>
        public static bool DoesCurrentUserHaveSrvRoles(DatabaseConfig dbConfig, IEnumerable<string> roles)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);
            // Same pattern with IS_SRVROLEMEMBER for fixed server roles such as bulkadmin. NULL
            // results, empty input and connection failures all give false here too.
            List<string> roleCheckStatements = roles.ToList();

            for (int i = 0; i < roleCheckStatements.Count; i++)
            {
                roleCheckStatements[i] =
                    String.Format("SELECT IS_SRVROLEMEMBER('{0}')", EscapeSqlLiteral(roleCheckStatements[i]));
            }
            string unionedStatements = string.Join("\r\nUNION ALL\r\n", roleCheckStatements.ToArray());
            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = unionedStatements;
                    SqlDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        if ((int)reader[0] != 1)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }
            }
            return true;
        }

        /// <devdoc>
        /// Loads in a local users, machine name\<user id> to the sql server
        /// </devdoc>
        
        public static bool CreateSqlUserFromLocalWinAccount(DatabaseConfig dbConfig, out string message)
        {
            // Runs against master because logins and server role memberships are server-level
            // objects. Both statements go in one batch: CREATE LOGIN from Windows for
            // LocalAccountUsername, then bulkadmin membership for it.
            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);
            builder.InitialCatalog = "master";

            StringBuilder batchQueryBuilder = new StringBuilder();
            batchQueryBuilder.AppendLine(
                string.Format("CREATE LOGIN [{0}] FROM WINDOWS", EscapeSqlIdentifier(dbConfig.LocalAccountUsername)));
            batchQueryBuilder.AppendLine(
                string.Format("EXEC sp_addsrvrolemember '{0}', 'bulkadmin'", EscapeSqlLiteral(dbConfig.LocalAccountUsername)));

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = batchQueryBuilder.ToString();
                    command.ExecuteNonQuery();

                    message = "Login created in SQL server successfully.";
                    return true;
                }
                catch (System.Data.SqlClient.SqlException sqlException)
                {
                    // Error number 15025 is treated as the login already existing, and the method
                    // reports success with a different message.
                    if (sqlException.Number == 15025)
                    {
                        message = "Login already exists in SQL.";
                        return true;
                    }
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, sqlException);
                    message = "Create login in SQL server failed with the following exception: " + sqlException.Message;
                    return false;
                }
                catch (Exception ex)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, ex);
                    message = "Create login in SQL server failed with the following exception: " + ex.Message;
                    return false;
                }
            }
        }

        /// <devdoc>
        /// Adds the specified roles to the current user
        /// </devdoc>
        public static bool AddRolesToCurrentUser(DatabaseConfig dbConfig, IEnumerable<string> roles)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);

            var query = new StringBuilder();
            // The batch captures the connecting login with SUSER_NAME() and adds it to each
            // requested server role in turn. With no roles, only the declaration runs and true is
            // still returned. No transaction is opened, so roles added before a failing one in the
            // batch stay added.
            query.AppendLine(
                @"DECLARE @curUser nvarchar(128)
                                           SET @curUser = SUSER_NAME()");
            roles.ToList().ForEach(r => query.AppendLine(String.Format
                                                             ("EXEC sp_addsrvrolemember @loginame = @curUser, @rolename = N'{0}'"
                                                              , EscapeSqlLiteral(r))));

            SqlConnection connection = new SqlConnection(builder.ConnectionString);
            try
            {
                connection.Open();
                SqlCommand cmd = connection.CreateCommand();
                cmd.CommandText = query.ToString();
                cmd.ExecuteNonQuery();
                return true;

            }
            catch (Exception e)
            {
                Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                return false;
            }
            finally
            {
                if (connection != null) connection.Dispose();
            }
        }

        /// <devdoc>
        /// Checks that a database exists
        /// </devdoc>
        /// 
        public static bool DbExists(DatabaseConfig dbConfig)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(dbConfig);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = connection.CreateCommand();
                    // The name is looked up in sys.databases. A failure to connect is logged and
                    // reported as false, which callers cannot tell apart from a missing database.
                    cmd.CommandText = String.Format("SELECT name FROM sys.databases WHERE name = N'{0}'", EscapeSqlLiteral(dbConfig.ASMDatabase));
                    string result = cmd.ExecuteScalar() as String;

                    return !String.IsNullOrEmpty(result);
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }

            }
        }

        /// <devdoc>
        /// Tests the database server connection using the supplied database
        /// </devdoc>
        public static bool TestDatabaseServerConnection(DatabaseConfig db, out string message, TestConnectionNoise noise)
        {
            // Targets master, which exists on every SQL Server instance, so success shows that the
            // server and credentials work regardless of whether the application database exists.
            return TestConnection("master", db, out message, noise);
        }

        /// <devdoc>
        /// Tests the target database connection using the supplied database
        /// </devdoc>
        public static bool TestDatabaseConnection(string database, DatabaseConfig db, out string message, TestConnectionNoise noise)
        {
            return TestConnection(database, db, out message, noise);
        }

        /// <devdoc>
        /// Tests the connection
        /// </devdoc>
        public static bool TestConnection(string database, DatabaseConfig db, out string message, TestConnectionNoise noise)
        {
            // message stays null on success and holds the exception text on failure. The config's
            // catalog is replaced by database before opening, so the same credentials can be tried
            // against master or the application database.
            message = null;
            SqlConnectionStringBuilder builder = CreateConnectionString(db);
            builder.InitialCatalog = database;

            using (SqlConnection cnn = new SqlConnection())
            {
                try
                {
                    cnn.ConnectionString = builder.ConnectionString;
                    cnn.Open();
                    // The connection is closed at once; success only proves that a login into that
                    // catalog worked.
                    cnn.Close();
                    return true;
                }
                catch (Exception e)
                {
                    if (noise == TestConnectionNoise.Loud) Logger.Exception("TestConnection", e);
                    message = e.Message;
                    return false;
                }
            }
        }



        /// <devdoc>
        /// Checks the format of the user login name
        /// Must contain backslash (\)
        /// </devdoc>
        public static bool IsValidUsername(string username)
        {
            bool result = false;

            if (username.Length > 2)
            {
                Regex regEx = new Regex(@"((\w+)[\\/](\w+))", RegexOptions.Singleline);
                Match m = regEx.Match(username);
                result = m.Success;
            }

            return result;
        }

        /// <devdoc>
        /// Sets the user id ASPNET process will adopt.
        /// If using windows authentication will use the same identity
        /// </devdoc>
        public static void SetLoginCredentials(DatabaseConfig db)
        {
            IIS.SetWebConfigIdentity(db.WindowsUsername, db.WindowsPassword, Registry.LoadSetting(Registry.RegistrySetting.WebSitePath));
        }
        #endregion

        #region DB Configuration Access
        /// <summary>
        /// Every connection in this class starts from the config's own builder. Callers then
        /// overwrite InitialCatalog or credentials on the returned object as they need.
        /// </summary>
        private static SqlConnectionStringBuilder CreateConnectionString(DatabaseConfig db)
        {
            return db.GetSQLConnectionStringBuilder();
        }

        /// <summary>
        /// Escapes a value placed inside a quoted SQL string literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so text can sit inside '...' in T-SQL or in a DataView
            // RowFilter; for example O'Brien becomes O''Brien. Brackets are left alone. Null
            // passes through, and String.Format then renders it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Escapes a value placed inside a bracketed SQL identifier.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            // Doubles closing brackets for text placed inside [...]; for example a]b becomes a]]b.
            // Quotes are left alone.
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <devdoc>
        /// Checks whether the db.xml file exists
        /// </devdoc>
        public static bool DoesDbXmlExist(out string dbXmlPath)
        {
            bool ret_val = false;
            dbXmlPath = String.Empty;
            try
            {
                // The path comes from the DbXMLLocation app setting in the site's web.config. If
                // that file is absent, a fixed DB.xml path under the roaming application data
                // folder is tried. dbXmlPath is set only when one of the two exists and stays
                // empty otherwise. A missing setting or unreadable configuration throws inside the
                // try, is logged, and yields false.
                string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
                System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);

                // Get the section related object.
                AppSettingsSection appSettings = (AppSettingsSection)config.GetSection("appSettings");

                string path = appSettings.Settings["DbXMLLocation"].Value;
                
                if (!File.Exists(path))
                {
                    path =
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AppDNA\LanroNia\DB.xml";
                    
                    if (File.Exists(path))
                    {
                        ret_val = true;
                        dbXmlPath = path;
                    }
                }
                else
                {
                    ret_val = true;
                    dbXmlPath = path;
                }
            }
            catch (Exception e)
            {
                Logger.Exception("DoesDbXmlExist failed for path: " + dbXmlPath, e);
            }
            return ret_val;
        }

        /// <devdoc>
        /// Loads the Database Configuration From the specified db_xml_path
        /// </devdoc>
        public static void LoadDatabasesConfigurationFromDbXml(string db_xml_path)
        {
            // The configuration is loaded before the try, so failures there reach the caller
            // without the log line written below. A missing file is not an error: nothing is read
            // and nothing is saved.
            string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
            System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);
            WebConfig.LanroNiaDatabasesConfiguration configuration = WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);
            try
            {
                if (File.Exists(db_xml_path))
                {
                    System.Data.DataTable dt = new System.Data.DataTable();
                    // The schema is read from the same file before the data, so the table has its
                    // columns before rows are loaded. Each row then becomes one DBConfig, and only
                    // the columns actually present are copied over.
                    dt.ReadXmlSchema(db_xml_path);
                    dt.ReadXml(db_xml_path);

                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        DBConfig db = new DBConfig();
                        if (dt.Columns.Contains("ASMDatabase"))
                        {
                            db.ASMDatabase = (string)dr["ASMDatabase"];
                        }

                        if (dt.Columns.Contains("ServerType"))
                        {
                            // Numeric columns go through ToString and Convert.ToInt32, so a value
                            // stored as text such as "30" works as well as a typed int. An empty,
                            // DBNull or non-numeric value throws and aborts the whole import.
                            int value = Convert.ToInt32(dr["ServerType"].ToString());
                            db.ServerType = (DBConfiguration.DatabaseServerTypeEnum)value;
                        }

                        if (dt.Columns.Contains("SQLTimeout"))
                        {
                            db.SQLTimeout = Convert.ToInt32(dr["SQLTimeout"].ToString());
                        }

                        if (dt.Columns.Contains("SQLQueryTimeout"))
                        {
                            db.SQLQueryTimeout = Convert.ToInt32(dr["SQLQueryTimeout"].ToString());
                        }

                        if (dt.Columns.Contains("SQLLongRunningTimeout"))
                        {
                            db.SQLLongRunningTimeout = Convert.ToInt32(dr["SQLLongRunningTimeout"].ToString());
                        }

                        if (dt.Columns.Contains("ServerInstance"))
                        {
                            db.ServerInstance = (string)dr["ServerInstance"];
                        }

                        if (dt.Columns.Contains("BulkCopyTimeout"))
                        {
                            db.BulkCopyTimeout = Convert.ToInt32(dr["BulkCopyTimeout"].ToString());
                        }

                        if (dt.Columns.Contains("SQLUser"))
                        {
                            // A DBNull user or password becomes an empty string. An empty SQLUser
                            // is later read as integrated security by IsUsingIntegratedSecurity.
                            db.SQLUser = dr["SQLUser"] == System.DBNull.Value ? string.Empty : (string)dr["SQLUser"];
                        }

                        if (dt.Columns.Contains("SQLPassword"))
                        {
                            db.SQLPassword = dr["SQLPassword"] == System.DBNull.Value ? string.Empty : (string)dr["SQLPassword"];
                        }

                        WebConfig.DBConfigElement element = new WebConfig.DBConfigElement(db);
                        // Entries that Contains reports as already present are skipped, so
                        // importing the same file twice adds no duplicates.
                        if (!configuration.Contains(element))
                        {
                            configuration.Databases.Add(element);
                        }
                    }
                    // Saved once, after every row has been handled, writing only modified sections
                    // back to web.config.
                    config.Save(ConfigurationSaveMode.Modified);
                }
            }
            catch (Exception e)
            {
                Logger.AppendToLogFile("LoadDatabasesConfigurationFromDbXml failed: " + e.Message, System.Diagnostics.TraceLevel.Info);
                throw e;
            }
        }

        /// <devdoc>
        /// Loads the Database Configuration
        /// </devdoc>
        public static void LoadDatabasesConfiguration(DBConfig cfg)
        {
            try
            {
                string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
                System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);
                WebConfig.LanroNiaDatabasesConfiguration configuration = WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);
                WebConfig.DBConfigElement element = new WebConfig.DBConfigElement(cfg);
                // Adds the single config to the databases section unless Contains already finds
                // it, then saves. Load, lookup and save failures are all logged and rethrown.
                if (!configuration.Contains(element))
                {
                    configuration.Databases.Add(element);
                }
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception e)
            {
                Logger.AppendToLogFile("LoadDatabasesConfiguration failed: " + e.Message, System.Diagnostics.TraceLevel.Info);
                throw e;
            }
        }

        /// <devdoc>
        /// Gets the first database configuration
        /// </devdoc>
        public static DBConfig GetDatabaseSettings()
        {
            DBConfig db = new DBConfig();
            try
            {
                string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
                System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);

                // Get the section related object.
                AppSettingsSection appSettings = (AppSettingsSection)config.GetSection("appSettings");

                // These settings come from flat appSettings keys, not from the databases section,
                // and are read only when the ASMDatabase key exists; without it, a DBConfig with
                // default values comes back. A failure such as a non-numeric timeout is logged,
                // and the partly filled object is returned with the fields set before the failure.
                if (appSettings.Settings.AllKeys.Contains("ASMDatabase"))
                {
                    db.ASMDatabase = appSettings.Settings["ASMDatabase"].Value;

                    /*
                     * Following keys are optional so will not exist in configuration files from previous releases. This
                     * ensures database settings can still be loaded and values will default.
                     */

                    if (appSettings.Settings.AllKeys.Contains("ServerType"))
                    {
                        db.ServerType = (DBConfiguration.DatabaseServerTypeEnum)GetIntegerSetting(appSettings.Settings["ServerType"].Value);
                    }

                    if (appSettings.Settings.AllKeys.Contains("SQLTimeout"))
                    {
                        db.SQLTimeout = GetIntegerSetting(appSettings.Settings["SQLTimeout"].Value);
                    }

                    if (appSettings.Settings.AllKeys.Contains("SQLQueryTimeout"))
                    {
                        db.SQLQueryTimeout = GetIntegerSetting(appSettings.Settings["SQLQueryTimeout"].Value);
                    }

                    if (appSettings.Settings.AllKeys.Contains("SQLLongRunningTimeout"))
                    {
                        db.SQLLongRunningTimeout = GetIntegerSetting(appSettings.Settings["SQLLongRunningTimeout"].Value);
                    }

                    if (appSettings.Settings.AllKeys.Contains("ServerInstance"))
                    {
                        db.ServerInstance = appSettings.Settings["ServerInstance"].Value;
                    }

                    if (appSettings.Settings.AllKeys.Contains("BulkCopyTimeout"))
                    {
                        db.BulkCopyTimeout = GetIntegerSetting(appSettings.Settings["BulkCopyTimeout"].Value);
                    }

                    if (appSettings.Settings.AllKeys.Contains("SQLUser"))
                    {
                        db.SQLUser = appSettings.Settings["SQLUser"].Value;
                    }

                    if (appSettings.Settings.AllKeys.Contains("SQLPassword"))
                    {
                        db.SQLPassword = appSettings.Settings["SQLPassword"].Value;
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Exception("GetDatabaseSettings failed", e);
            }
            return db;
        }

        private static int GetIntegerSetting(string value)
        {
            // An empty or null value maps to 0 instead of throwing. Other text goes to
            // Convert.ToInt32, so "30" gives 30 and "abc" throws FormatException to the caller.
            int result = 0;
            if (!String.IsNullOrEmpty(value))
            {
                result = Convert.ToInt32(value);
            }

            return result;
        }

        /// <devdoc>
        /// Gets a list of the database configurations
        /// </devdoc>
        public static List<DBConfig> GetDatabases()
        {
            string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
            System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);
            WebConfig.LanroNiaDatabasesConfiguration configuration = WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);
            // An Init failure is logged, and whatever dbcol holds afterwards is still converted
            // and returned, possibly an empty list. The logged count comes from the web.config
            // section, not from the returned list.
            DBConfigurations dbcol = new DBConfigurations(false);
            try
            {
                dbcol.Init(configuration);
                Logger.AppendToLogFile(configuration.Databases.Count + " found", System.Diagnostics.TraceLevel.Info);
            }
            catch (Exception e)
            {
                Logger.Exception("GetDatabases", e);
            }
            return dbcol.ConvertToDBConfigs();
        }
        #endregion

        #region Database Records Validation
        /// <devdoc>
        /// Validates the database server name
        /// </devdoc>
        public static bool ValidateDatabaseServerName(DBConfig db, out string message)
        {
            message = string.Empty;

            // Anything after a comma, such as a port, is ignored. The rest is split on backslash
            // into host and optional instance, so SQLHOST\DEV,1433 gives host SQLHOST and instance
            // DEV. A null ServerInstance throws at Split, before the empty check.
            string serverName = db.ServerInstance;
            string[] arrayServerName = serverName.Split(new char[] { ',' });
            string[] arrayInstanceName = arrayServerName[0].Split(new char[] { '\\' });

            if (serverName.Length == 0)
            {
                message = "Please enter a SQL server name to connect to.";
                return false;
            }

            // More than one backslash, as in a\b\c, gives three parts and is rejected.
            if (arrayInstanceName.Length > 2)
            {
                message =
                    "The SQL server name entered is invalid.\r\nThe correct format for the name is either 'hostname' or 'hostname\\instance' (without quotes).";
                return false;
            }

            if (arrayInstanceName.Length > 0)
            {
                UriHostNameType hostnameType = UriHostNameType.Unknown;
                // Uri.CheckHostName must classify the host as a DNS name or an IPv4 address;
                // anything else, including IPv6 literals, is rejected.
                hostnameType = Uri.CheckHostName(arrayInstanceName[0]);

                if (hostnameType != UriHostNameType.Dns &&
                    hostnameType != UriHostNameType.IPv4)
                {
                    message = "The provided hostname of the SQL server is invalid.";
                    return false;
                }
            }

            if (arrayInstanceName.Length == 2)
            {
                // The 16-character limit and the checks after it apply only when an instance part
                // is present.
                if (arrayInstanceName[1].Length > 16)
                {
                    message =
                        "The instance name specified is invalid.\r\nSQL server instance names are limited to a maximum of 16 characters.";
                    return false;
                }

                // Both alternatives need at least one more character after the first one, so a
                // one-character instance name such as X fails this check.
                Regex starts = new Regex(@"^[a-zA-z].+|_.+");
                if (!starts.Match(arrayInstanceName[1]).Success)
                {
                    message =
                        "The instance name specified is invalid.\r\nSQL server instance names can only start with a letter or an underscore.";
                    return false;
                }

                // Any whitespace, or any of : ; , ' & # @, in the instance name fails it.
                Regex invalid = new Regex("[:;,'&#@\\s]");
                if (invalid.Match(arrayInstanceName[1]).Success)
                {
                    message =
                        "The instance name specified is invalid because it contains illegal characters.\r\nSQL instance names cannot contain spaces or any of the characters below:\r\n" +
                        " ,  :  ;  '  &  @";
                    return false;
                }

                // The default instance must be named by the host alone. For SQLHOST\MSSQLSERVER,
                // the message tells the user to enter SQLHOST.
                if (arrayInstanceName[1].Equals("mssqlserver", StringComparison.CurrentCultureIgnoreCase))
                {
                    message =
                        string.Format(
                            "To connect to the default (MSSQLSERVER) instance, enter the following instead of {0}:\r\n{1}",
                            serverName,
                            arrayInstanceName[0]);
                    return false;
                }
            }

            return true;
        }

        /// <devdoc>
        /// Determines whether the SQLserver is on localhost
        /// or is remote.
        /// </devdoc>
        public static bool IsRemoteSqlMachine(DBConfig db)
        {
            bool isRemote = true;

            string serverName = db.ServerInstance;

            if (serverName.Length == 0)
            {
                return false;
            }

            string[] arrayInstanceName = serverName.Split(new char[] { '\\' });

            if (arrayInstanceName.Length > 2)
            {
                return false;
            }

            if (arrayInstanceName.Length > 0)
            {
                string hostnameServer = arrayInstanceName[0];

                if (hostnameServer == "." || hostnameServer == "localhost" ||
                    hostnameServer == Machine.GetComputerName())
                {
                    return false;
                }

                UriHostNameType hostnameType = UriHostNameType.Unknown;
                hostnameType = Uri.CheckHostName(hostnameServer);

                if (hostnameType == UriHostNameType.IPv4)
                {
                    if (hostnameServer == "127.0.0.1")
                    {
                        return false;
                    }

                    // The computer's own name is resolved to its addresses, so an IPv4 literal
                    // belonging to any local adapter counts as local.
                    IPAddress[] addressesLocalHost = Dns.GetHostAddresses(Machine.GetComputerName());

                    foreach (IPAddress address in addressesLocalHost)
                    {
                        if (address.ToString() == hostnameServer)
                        {
                            return false;
                        }
                    }
                }
            }

            return isRemote;
        }

        /// <devdoc>
        /// Validates the database name
        /// </devdoc>
        public static bool ValidateDatabaseName(DBConfig db, out string message)
        {
            message = string.Empty;
            // The name must be 1 to 128 characters long. The first character must be a letter,
            // underscore, @ or #; later characters may also be digits, hyphen or $. For example
            // my-db2 passes, 2db fails on its first character, and "my db" fails because of the
            // space. A null name throws on the Length check.
            string databaseName = db.ASMDatabase;

            if (databaseName.Length == 0)
            {
                message = "Please enter a database name.";
                return false;
            }

            if (databaseName.Length > 0 && databaseName.Length <= 128)
            {
                string startOfString = databaseName.Substring(0, 1);
                var startOfStringRegEx = new Regex(@"[a-zA-Z_@#]");

                if (!startOfStringRegEx.Match(startOfString).Success)
                {
                    message = "Database name starts with incorrect character.\nPlease enter a valid name.";
                    return false;
                }

                if (databaseName.Length > 1)
                {
                    string restOfString = databaseName.Substring(1);
                    var restOfStringRegEx = new Regex(@"[^a-zA-Z_\-@#$0-9]+");

                    if (restOfStringRegEx.Match(restOfString).Success)
                    {
                        message = "Incorrect database name.\nPlease enter a valid name.";
                        return false;
                    }
                }
            }
            else
            {
                message = "The database name must not be greater than 128 characters.";
                return false;
            }

            return true;
        }

        /// <devdoc>
        /// Validates the log-on credentials
        /// </devdoc>
        public static bool IsValidIdentityDetails(DatabaseConfig db)
        {
            // Names of two characters or fewer fail at once. Accounts that
            // Machine.IsBuiltInAccount recognises pass without any password check. All others are
            // tried against the domain first and then, if the domain says no or throws, against
            // the local machine.
            if (db.WindowsUsername.Length <= 2)
            {
                return false;
            }

            if (Machine.IsBuiltInAccount(db.WindowsUsername))
            {
                return true;
            }

            Exception ex = null;

            //Validate as domain account
            try
            {
                PrincipalContext context = new PrincipalContext(ContextType.Domain);
                using (context)
                {
                    if (context.ValidateCredentials(db.WindowsUsername, db.WindowsPassword))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                // We don't care if we got an exception, because the credentials might not be domain.
            }

            //Fallback - Validate as local account
            try
            {
                // The local result is returned as it is. If the local check throws, the earlier
                // domain exception is rethrown when one was recorded, so the caller sees the first
                // failure; otherwise the local exception is rethrown.
                PrincipalContext context = new PrincipalContext(ContextType.Machine);
                using (context)
                {
                    return context.ValidateCredentials(db.WindowsUsername, db.WindowsPassword);
                }
            }
            catch
            {
                if (ex != null) throw ex;
                throw;
            }
        }

        #endregion DB Records Validation

        #region Database Creation
        /// <devdoc>
        /// Checks for the database logins and roles
        /// </devdoc>
        public static bool AreValidCredentials(DatabaseConfig db, out string message)
        {
            bool result = true;
            message = string.Empty;

            // GrantLogin runs only when SQLUser is empty. With a SQL user set, the method returns
            // true without contacting the server.
            if (IsUsingIntegratedSecurity(db.SQLUser))
            {
                try
                {
                    GrantLogin(db);
                }
                catch (Exception e)
                {
                    // An error saying the principal already exists in the database does not count
                    // as a failure, so a repeated run passes. A missing ASPNET account gets its
                    // own text, which replaces the generic message and adds an aspnet_regiis -i
                    // command built from the windir environment variable.
                    if (!e.Message.Contains("already exists in the current database"))
                    {
                        message =
                            "Failed to grant access to the database for the specified user due to error:\r\n\r\n" +
                            e.Message;
                        result = false;
                    }

                    if (e.Message.Contains("Windows NT user or group")
                        && e.Message.Contains("\\ASPNET' not found. Check the name again."))
                    {
                        StringBuilder messageBuilder = new StringBuilder();
                        messageBuilder.AppendLine(e.Message);
                        messageBuilder.AppendLine();
                        messageBuilder.AppendLine("This error can be caused by ASP.NET not being correctly configured.");
                        messageBuilder.AppendLine();
                        messageBuilder.AppendLine(
                            "Try running the following command in the command prompt and then click next to retry:");
                        messageBuilder.AppendLine(Environment.GetEnvironmentVariable("windir") +
                                                  "\\Microsoft.NET\\Framework\\v2.0.50727\\aspnet_regiis.exe -i");
                        message =
                            "Failed to grant access to the database for the specified user due to error:\r\n\r\n" +
                            messageBuilder;
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true if the supplied sql user corresponds 
        /// to a valid user meaning integrated security
        /// is to be used.
        /// </summary>
        private static bool IsUsingIntegratedSecurity(string sqlUser)
        {
            return String.IsNullOrEmpty(sqlUser);
        }

        /// <devdoc>
        /// Grants the specified login
        /// </devdoc>
        public static String GrantLogin(DatabaseConfig cfg)
        {
            Logger.In();
            // The account name comes from the config when WindowsUsername is set, and otherwise
            // from the identity configured in web.config. A failure there is swallowed and leaves
            // ok false, so login stays the word null and the SQL batch below picks the account
            // itself.
            String name = null;
            String password;
            bool ok = false;

            try
            {
                if (String.IsNullOrEmpty(cfg.WindowsUsername))
                {
                    // Get defaults from web config.
                    ok = IIS.GetWebConfigIdentity(out name, out password);
                }
                else
                {
                    // Username set by user.
                    ok = true;
                    name = cfg.WindowsUsername;
                }
            }
            catch
            {
            }

            string database = cfg.ASMDatabase;

            // login holds SQL text, not a plain name: either the bare word null or a quoted string
            // with its quotes doubled. A SQL user takes precedence over the Windows name; for
            // example SQLUser app'svc gives 'app''svc'.
            String login = "null";

            if (String.IsNullOrEmpty(cfg.SQLUser))
            {
                if (ok)
                {
                    login = String.Format("'{0}'", EscapeSqlLiteral(name));
                }
            }
            else
            {
                login = String.Format("'{0}'", EscapeSqlLiteral(cfg.SQLUser));
            }

            // Get the deny login for when the default login isn't found.
            String denyLogin;

            try
            {
                // The SID is translated to its account name on this machine. If the translation
                // fails, the fixed name below is used instead.
                string sid = "S-1-5-20";
                denyLogin = new SecurityIdentifier(sid).Translate(typeof(NTAccount)).ToString();
            }
            catch
            {
                // Fallback
                denyLogin = "NT AUTHORITY\\NETWORK SERVICE";
            }
            try
            {
                // Four steps run as separate batches in this order: create the server login, give
                // it access to the database, add it to db_owner, then add it to bulkadmin. The
                // order matters because each later procedure needs the principal that the step
                // before it created.
                string[] statements =
                    {
                        "EXEC sp_grantlogin @login",
                        "EXEC sp_grantdbaccess @login, @login",
                        "EXEC sp_addrolemember 'db_owner', @login",
                        "EXEC sp_addsrvrolemember @login, 'bulkadmin'"
                    };

                try
                {
                    for (int i = 0; i < statements.Length; ++i)
                    {
                        StringBuilder build = new StringBuilder();

                        // Each batch repeats the same preamble, so every statement sees the same
                        // @login, taken from the C# login text or, when that is NULL, derived from
                        // the server's version string and machine name.
                        build.AppendLine("DECLARE @machine NVARCHAR(128)");
                        build.AppendLine("DECLARE @dbname NVARCHAR(128)");
                        build.AppendLine("DECLARE @login NVARCHAR(256)");
                        build.AppendLine();
                        build.AppendLine("SET @machine = CAST( SERVERPROPERTY('MachineName') AS NVARCHAR )");
                        build.AppendLine("SET @dbname = DB_NAME()");
                        // The login text is inserted verbatim, so the word null sets @login to
                        // NULL and triggers the IF block below.
                        build.AppendFormat("SET @login = {0}", login);
                        build.AppendLine();
                        build.AppendLine();
                        build.AppendLine("IF ( @login IS NULL )");
                        build.AppendLine("BEGIN");
                        ///
                        /// Check what machine we're running on.
                        ///
                        build.AppendLine("    IF ( PATINDEX( '%Build 2195%', @@VERSION ) > 0 )");
                        build.AppendLine("    BEGIN");
                        build.AppendLine("       SET @login = @machine + '\\ASPNET'");
                        build.AppendLine("    END");
                        build.AppendLine("    IF ( PATINDEX( '%Build 2600%', @@VERSION ) > 0 )");
                        build.AppendLine("    BEGIN");
                        build.AppendLine("       SET @login = @machine + '\\ASPNET'");
                        build.AppendLine("    END");
                        build.AppendLine("    ELSE");
                        build.AppendLine("    BEGIN");
                        build.AppendLine(String.Format("        SET @login = '{0}'", EscapeSqlLiteral(denyLogin)));
                        build.AppendLine("    END");
                        build.AppendLine("END");
                        build.AppendLine();
                        build.AppendLine(statements[i]);

                        #region Use Master
                        // A shallow copy with SQLUser cleared is used, so the connection is built
                        // without the configured SQL user. Clearing _connectionBuilder forces
                        // ConnectForExecute to rebuild from this copy. The catalog is the config's
                        // database, so sp_grantdbaccess and sp_addrolemember act inside it.
                        DBConfig newCfg = cfg.ShallowClone();
                        newCfg.SQLUser = null;
                        _connectionBuilder = null;
                        _connectionBuilderDatabase = newCfg.ASMDatabase;
                        #endregion Use Master

                        // throw_exceptions is true, so the first failing statement stops the rest,
                        // and its exception reaches AreValidCredentials.
                        ExecuteScalarNoTran((DatabaseConfig)newCfg, build.ToString(), true);
                    }

                    // For a local service account, the database user is then given the config's
                    // default schema; the batch switches to the database with USE before ALTER
                    // USER.
                    if (cfg.CreatingLocalServiceAccount)
                    {
                        StringBuilder build = new StringBuilder();
                        build.AppendLine(String.Format("USE [{0}]", EscapeSqlIdentifier(cfg.ASMDatabase)));
                        build.AppendLine(String.Format("ALTER USER [{0}]", EscapeSqlIdentifier(cfg.WindowsUsername)));
                        build.AppendLine(String.Format("WITH DEFAULT_SCHEMA = [{0}]", EscapeSqlIdentifier(cfg.DefaultSchema)));

                        #region Use Master
                        DBConfig newCfg = cfg.ShallowClone();
                        newCfg.SQLUser = null;
                        _connectionBuilder = null;
                        _connectionBuilderDatabase = newCfg.ASMDatabase;
                        #endregion Use Master

                        ExecuteScalarNoTran((DatabaseConfig)newCfg, build.ToString(), true);
                    }
                }
                catch
                {
                    // Pass the failure on to the caller.
                    throw;
                }
            }
            finally
            {
                // Get back to default.
                _connectionBuilder = null;
                Logger.Out();
            }

            // The returned text is the quoted login including its quotes, for example 'HOST\svc',
            // or a fixed description when the batch chose the account itself.
            if (login != "null") return login;
            return "The default IIS User";
        }

        /// <devdoc>
        /// Determines the scripts path
        /// </devdoc>
        private static string GetScriptPath()
        {
            // The trailing backslash matters, because ExecuteScripts appends
            // set_current_version.sql to the root by plain string concatenation.
            return Path.Combine(Path.GetTempPath(), @"BriveTor\ZenraDex\scripts\");
        }

        /// <devdoc>
        /// Gets the current path of the current application domain
        /// </devdoc>
        public static string GetCurrentPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <devdoc>
        /// Gets the rule module path from the LanroNia settings
        /// </devdoc>
        private static string GetRuleModulePath()
        {
            return Path.Combine(Registry.LoadSetting(Registry.RegistrySetting.WebSitePath), "rulemodule");
        }

        /// <devdoc>
        /// Gets the log path (inside the temp folder)
        /// </devdoc>
        private static string GetLogPath()
        {
            // Path.GetTempFileName creates an empty temp file, and the suffix makes a different
            // name, so each call yields a new log path and ExecuteReader writes each query to its
            // own file.
            return Path.GetTempFileName() + ".lanronia_db_installer.log";
        }

        /// <summary>
        /// Create the database
        /// </summary>
        /// <param name="db"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool CreateDatabase(DatabaseConfig db, out string message)
        {
            message = string.Empty;
            try
            {
                // The script bundle is unpacked fresh first, because create_database.sql comes
                // from it. Every {{DB_NAME}} placeholder is then replaced with the configured
                // name.
                CreateScripts();
                ///
                /// Load the SQL commands.
                ///
                string documentName = Path.Combine(GetScriptPath(), @"create_database.sql");
                string createDatabaseStatement = LoadSQLFile(documentName);

                createDatabaseStatement = createDatabaseStatement.Replace("{{DB_NAME}}", db.ASMDatabase);

                // The script runs in master and without a transaction, because SQL Server does not
                // allow CREATE DATABASE inside a user transaction. Any failure becomes message and
                // a false result.
                _connectionBuilderDatabase = "master";
                SingleShotExecuteScript(db, createDatabaseStatement, documentName, false);
            }
            catch (Exception e)
            {
                message = e.Message;
                return false;
            }
            return true;
        }

        /// <devdoc>
        /// Loads the load SQL File
        /// </devdoc>
        internal static string LoadSQLFile(string aFilename)
        {
            try
            {
                // Reads the whole file as text; a missing or unreadable file propagates its IO
                // exception unchanged.
                using (StreamReader sr = File.OpenText(aFilename))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes the script within a single transaction.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="sql_script"></param>
        /// <param name="context"></param>
        public static void SingleShotExecuteScript(DatabaseConfig db, string sql_script, string context)
        {
            SingleShotExecuteScript(db, sql_script, context, true);
        }

        /// <summary>
        /// Works just like the above function except can specify whether we use a global
        /// transaction or not.
        /// </summary>
        public static void SingleShotExecuteScript(DatabaseConfig db, string sql_script, string context, bool use_tran)
        {
            try
            {
                // Opens the shared connection with _connectionBuilderDatabase as the catalog,
                // which the caller must set beforehand. The commit happens in finally: on success
                // the transaction is still attached and is committed there, while the catch rolls
                // it back and detaches it first, so finally skips the commit. The connection is
                // torn down in every case.
                ConnectForExecute(db);

                if (use_tran) _sqlCommand.Transaction = _sqlConnection.BeginTransaction();

                ExecuteScript(sql_script, context);
            }
            catch (Exception e)
            {
                if (_sqlCommand.Transaction != null)
                {
                    _sqlCommand.Transaction.Rollback();
                    _sqlCommand.Transaction = null;
                }
                throw e; // Throw to caller.
            }
            finally
            {
                if (_sqlCommand.Transaction != null) _sqlCommand.Transaction.Commit();
                DisconnectAfterExecute();
            }
        }

        /// <summary>
        /// For executing a file of SQL
        /// </summary>
        /// <param name="aSQLScript"></param>
        /// <param name="aContext"></param>
        private static void ExecuteScript(string aSQLScript, string aContext)
        {
            const string PROGRESS_UPDATE = "PROGRESS_UPDATE";

            Logger.Info("ExecuteScript starting file [{0}]", aContext);
            Logger.WriteLine(String.Format("ExecuteScript starting file [{0}]", aContext));

            // The script is pre-processed and then split into batches at lines that read exactly
            // GO, ignoring case only, because GO is a client-side separator the server does not
            // accept. Lines that begin with PROGRESS_UPDATE are dropped. Text after the last GO,
            // or a script with no GO at all, runs as the final batch.
            string preprocessed = DatabaseScript.PreProcess(aSQLScript);

            /// 
            /// Now go through and parse the script.
            /// 
            StringBuilder currentCommand = new StringBuilder();
            StringReader tr = new StringReader(preprocessed);

            int currentLine = 0;
            int lineFrom = currentLine;

            // Peek returns -1 only at the end of the text, so the last line is read even without a
            // trailing newline.
            while (tr.Peek() != -1)
            {
                string scriptLine = tr.ReadLine();
                ++currentLine;
                if (scriptLine != null)
                {
                    if (String.Compare(scriptLine, "GO", true) == 0)
                    {
                        // The line reported for a batch is the line number of the GO before it, or
                        // 0 for the first batch. For the lines A, GO, B, batch A reports 0 and
                        // batch B reports 2.
                        ExecuteScript(currentCommand.ToString(), aContext, lineFrom);
                        lineFrom = currentLine;
                        currentCommand = new StringBuilder();
                    }
                    else if (scriptLine.IndexOf(PROGRESS_UPDATE) != 0)
                    {
                        currentCommand.AppendLine(scriptLine);
                    }
                }
            }
            if (currentCommand.Length > 0)
            {
                ExecuteScript(currentCommand.ToString(), aContext, lineFrom);
            }

            Logger.Info("ExecuteScript finished file [{0}]", aContext);
        }

        /// <summary>
        /// For executing a single statement of SQL
        /// </summary>
        /// <param name="aSQLScript"></param>
        /// <param name="aContextString"></param>
        /// <param name="aContextLine"></param>
        private static void ExecuteScript(string aSQLScript, string aContextString, int aContextLine)
        {
            try
            {
                try
                {
                    Logger.AppendToLogFile(String.Format(">> {0} : Executing", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Verbose);
                    Logger.AppendToLogFile(aSQLScript, System.Diagnostics.TraceLevel.Verbose);

                    // 24 * 1000 seconds, about 6.7 hours, replaces the query timeout that
                    // ConnectForExecute set, so long schema and data batches are not cut off.
                    _sqlCommand.CommandTimeout = 24 * 1000;
                    _sqlCommand.CommandText = aSQLScript;
                    _sqlCommand.CommandType = CommandType.Text;

                    _sqlCommand.ExecuteNonQuery();
                }
                // SQL exceptions are handled separately so the failing file and line can be
                // reported to the user; other exceptions are logged only.
                catch (SqlException sqlException)
                {
                    Logger.AppendToLogFile(String.Format(">> {0} : !! Query Failed !!", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Info);
                    Logger.AppendToLogFile(String.Format(">> {0} : Reason ... ", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Info);
                    Logger.AppendToLogFile(sqlException.Message, System.Diagnostics.TraceLevel.Info);

                    #region File failed with message etc

                    Logger.AppendToLogFile(String.Format("SQL File [{0}] failed near line [{1}]", aContextString, aContextLine), System.Diagnostics.TraceLevel.Info);

                    StringBuilder contentsBuilder = new StringBuilder();
                    contentsBuilder.AppendFormat("File [{0}] failed near line [{1}]", aContextString, aContextLine);
                    contentsBuilder.AppendLine();
                    contentsBuilder.AppendLine("Exception is");
                    contentsBuilder.AppendLine("[");

                    contentsBuilder.AppendLine(sqlException.Message);

                    contentsBuilder.AppendLine("]");
                    contentsBuilder.AppendLine();
                    contentsBuilder.AppendLine("Exiting installer");

                    string contents = contentsBuilder.ToString();

                    Logger.AppendToLogFile(String.Format(contents, aContextString, aContextLine), System.Diagnostics.TraceLevel.Info);
                    Logger.AppendToLogFile(String.Format("ExecuteScript failed", sqlException), System.Diagnostics.TraceLevel.Info);

                    // A failure whose message says a database file already exists gets a tailored
                    // explanation; any other SQL error shows the file and line text. In both cases
                    // a modal message box appears, and the exception is then rethrown so the
                    // caller's transaction can roll back.
                    if (sqlException.Message.Contains("Cannot create file") && sqlException.Message.Contains(" because it already exists. Change the file path or the file name, and retry the operation."))
                    {
                        StringBuilder fileExistsMessage = new StringBuilder();
                        fileExistsMessage.AppendLine("The configuration wizard was unable to create the database because files already exist.");
                        fileExistsMessage.AppendLine();
                        fileExistsMessage.AppendLine("This can occur when a database has been renamed, as the files underneath the database will remain as the original name of the database.");
                        fileExistsMessage.AppendLine();
                        fileExistsMessage.AppendLine("To resolve this issue, close this wizard, rename the conflicting files, or move the files to another location. Once this has been done, restart the configuration wizard and try again. Alternatively, re-launch the wizard and select a different name for the database.");

                        MessageBox.Show(fileExistsMessage.ToString(), "Errors executing SQL Script", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(contents, "Errors executing SQL Script", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    #endregion File failed with message etc

                    throw sqlException;
                }
                catch (Exception e)
                {
                    // Non-SQL exceptions are only logged, so execution continues with the next
                    // batch and the caller's transaction is not rolled back because of them.
                    Logger.AppendToLogFile(String.Format(">> {0} : !! Query Failed !!", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Info);
                    Logger.AppendToLogFile(String.Format(">> {0} : Reason ... ", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Info);
                    Logger.AppendToLogFile(e.Message, System.Diagnostics.TraceLevel.Info);

                    Logger.Exception("ExecuteScript failed", e);
                }
            }
            finally
            {
                Logger.AppendToLogFile(String.Format(">> {0} : Executed Successfully", DateTime.Now.ToString("u")), System.Diagnostics.TraceLevel.Info);
            }

        }

        /// <summary>
        /// Opens the shared connection and command used to execute scripts.
        /// </summary>
        /// <param name="db"></param>
        private static void ConnectForExecute(DatabaseConfig db)
        {
            // The builder is created from db only when none exists, so credentials set earlier by
            // CanProceedWithInstallation are kept until something clears _connectionBuilder. The
            // catalog, however, is overwritten from _connectionBuilderDatabase on every call; an
            // empty value leaves Initial Catalog blank, and the server then uses the login's
            // default database.
            _sqlConnection = new SqlConnection();
            if (_connectionBuilder == null)
            {
                _connectionBuilder = CreateConnectionString(db);
            }
            _connectionBuilder.InitialCatalog = _connectionBuilderDatabase;
            _sqlConnection.ConnectionString = _connectionBuilder.ConnectionString;
            _sqlConnection.Open();
            _sqlCommand = _sqlConnection.CreateCommand();
            _sqlCommand.Connection = _sqlConnection;
            // SET ARITHABORT ON is applied to the session before any script, using the configured
            // query timeout for this one statement. The command text is then cleared for the
            // caller.
            _sqlCommand.CommandText = "SET ARITHABORT ON";
            _sqlCommand.CommandTimeout = db.SQLQueryTimeout;
            _sqlCommand.ExecuteNonQuery();
            _sqlCommand.CommandText = String.Empty;
        }

        private static void DisconnectAfterExecute()
        {
            // Each field is checked for null, so calling this twice, or with nothing open, does no
            // further work.
            if (_sqlCommand != null)
            {
                _sqlCommand.Dispose();
                _sqlCommand = null;
            }

            if (_sqlConnection != null)
            {
                if (_sqlConnection.State != ConnectionState.Closed)
                {
                    _sqlConnection.Close();
                }

                _sqlConnection.Dispose();
                _sqlConnection = null;
            }
        }

        /// <devdoc>
        /// Installs the database
        /// </devdoc>
        public static void InstallDatabase(DatabaseConfig db)
        {
            try
            {
                // Order matters here. ExecuteScripts leaves _connectionBuilder built with the
                // application database as catalog, UploadSPAConfig then uses that builder through
                // NewConnection, and the config is written to web.config only after both succeed.
                // Any failure is wrapped in ASMException.
                Logger.In();
                ///
                /// Database
                ///
                ExecuteScripts(GetScriptPath(), db);
                UploadSPAConfig();

                ///
                /// Create the configuration
                ///
                SaveDbConfiguration(db);
            }
            catch (Exception e)
            {
                throw new Common.Exceptions.ASMException("Install Database failed", e);
            }
            finally
            {
                Logger.Out();
            }
        }

        /// <devdoc>
        /// Initialises the database, creates the base data
        /// </devdoc>
        public static void InitialiseDatabase(DatabaseConfig db)
        {
            try
            {
                // Constructs the data layer against the new database, then deletes the unpacked
                // script folder, so CreateScripts must run again before any later script
                // execution.
                Logger.In();
                /// 
                /// Init DEL
                /// 
                EnsureDELInitialised(db, false);
                RemoveScripts();
            }
            catch (Exception e)
            {
                throw new Common.Exceptions.ASMException("Initialise Database failed.", e);
            }
            finally
            {
                Logger.Out();
            }
        }

        /// <devdoc>
        /// Database CreatePath
        /// </devdoc>
        private static void CreateScripts()
        {
            Logger.In();
            string path = AppDomain.CurrentDomain.BaseDirectory;
            // The bundle name is this class's namespace plus .scripts.gz, so moving the class to
            // another namespace changes the name looked up. An existing script folder has its
            // files removed, with its directories kept, before the bundle is unpacked into it;
            // otherwise the folder is created.
            string curClass = typeof(Database).FullName;
            curClass = curClass.Substring(0, curClass.LastIndexOf('.'));
            string fileName = curClass + ".scripts.gz";

            if (Directory.Exists(GetScriptPath()))
            {
                DirectoryWalker dw = new DirectoryWalker();
                dw.VisitDirs(GetScriptPath(), new DirectoryWalker.VisitDirDelegate(DeleteDir), DirectoryWalker.WalkOrder.PostOrder);
            }
            else
            {
                Directory.CreateDirectory(GetScriptPath());
            }

            Decompressor.Decompress(fileName, GetScriptPath());
            Logger.Out();
        }

        /// <devdoc>
        /// Database DeleteDir
        /// </devdoc>
        private static void DeleteDir(string dir)
        {
            // Only files are deleted; the folders themselves are reused by the next unpack.
            FileWalker fw = new FileWalker();
            fw.VisitFiles(dir, new FileWalker.VisitFileDelegate(DeleteFile));
        }

        /// <devdoc>
        /// Database DeleteFile
        /// </devdoc>
        private static void DeleteFile(string file)
        {
            File.Delete(file);
        }

        /// <summary>
        /// Executes the Scripts in order
        /// </summary>
        public static void ExecuteScripts(string script_root, DatabaseConfig db)
        {
            try
            {
                Logger.Info("Executing Scripts");

                // Every script file runs on one connection, in one transaction, against the
                // application database, followed by set_current_version.sql. A SQL error in any
                // file therefore rolls back the work of every file. On failure, Application.Exit
                // is requested and the exception is rethrown; the shared connection is released in
                // every case.
                _connectionBuilderDatabase = db.ASMDatabase;
                ConnectForExecute(db);
                _sqlCommand.Transaction = _sqlConnection.BeginTransaction();

                // ScriptOrderer walks the script root and calls ExecuteFile for each file in the
                // order it decides.
                ScriptOrderer so = new ScriptOrderer(null, true, script_root);

                so.EnumerateFiles(new ScriptOrderer.NextFileDelegate(ExecuteFile));

                ExecuteFile(script_root + @"set_current_version.sql");

                _sqlCommand.Transaction.Commit();
            }
            catch (Exception e)
            {
                Logger.Info("Execution failed: " + e.Message);

                _sqlCommand.Transaction.Rollback();
                _sqlCommand.Transaction = null;
                Application.Exit();
                throw e;
            }
            finally
            {
                DisconnectAfterExecute();
            }
        }

        /// <summary>
        /// Quick API to execute a file
        /// </summary>
        public static void ExecuteFile(string aFilePath)
        {
            // Runs on the shared command, so it works only between ConnectForExecute and
            // DisconnectAfterExecute, as inside ExecuteScripts. The file path is reported as the
            // context if the file fails.
            string statement = LoadSQLFile(aFilePath);
            ExecuteScript(statement, aFilePath);
        }

        /// <summary>
        /// Loads the initial SPA configuration.
        /// Configuration contains all the names of the spas we can
        /// see
        /// </summary>
        private static void UploadSPAConfig()
        {
            Logger.Info("Uploading SPA Config");

            // The embedded XML replaces the whole table content. The delete and the insert share
            // one transaction, so a failed insert leaves the old row in place. The parameter is
            // sized to the string length so the full text is sent. Any failure is rolled back and
            // swallowed.
            string spaConfig = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.spa_config.xml");

            using (SqlConnection connection = NewConnection)
            {
                SqlCommand command = connection.CreateCommand();

                SqlParameter param = command.CreateParameter();
                param.ParameterName = "@xml";
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                param.Size = spaConfig.Length;
                param.Value = spaConfig;
                command.Parameters.Add(param);

                command.CommandText = "DELETE FROM [dbo].[spa_config]\r\n" +
                    "INSERT INTO [dbo].[spa_config]( unused_column, config ) VALUES ( 0, @xml )";

                command.Connection = connection;

                try
                {
                    connection.Open();
                    command.Transaction = connection.BeginTransaction();
                    command.ExecuteNonQuery();
                    command.Transaction.Commit();
                }
                catch
                {
                    command.Transaction.Rollback();
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        // dep and external data have similar NeedsUpgrading functions.
        // rather than make it a bit more convoluted to make them one, just copy it.
        private static bool UpdateRequired(DatabaseConfig db, string sql_resource, string zip_resource, string xml_regex)
        {
            string compressed_file_path = null;
            string uncompressed_file_path = null;

            // The resource SQL returns the date of the last load held in the database. NULL or no
            // row means nothing was ever loaded, so an update is required. Otherwise the newest
            // date that xml_regex finds in the packaged data is compared with it, and an update is
            // needed only when the package is newer.
            string check_update_statement = Resource.GetStringResource(sql_resource);
            object last_updated = ExecuteScalar(db, check_update_statement);

            if (last_updated != null
                && last_updated != DBNull.Value)
            {
                DateTime last_update_time = ((DateTime)last_updated);

                byte[] data = Resource.GetBinaryResource(zip_resource);

                compressed_file_path = Path.GetTempFileName();
                uncompressed_file_path = Path.GetTempFileName();

                try
                {
                    File.WriteAllBytes(compressed_file_path, data);

                    Compression.Decompress(compressed_file_path, uncompressed_file_path);

                    string dep_data = File.ReadAllText(uncompressed_file_path);

                    DateTime xml_last_modified = DateTime.MinValue;

                    Regex expression = new Regex(xml_regex);

                    MatchCollection matches = expression.Matches(dep_data);

                    foreach (Match match in matches)
                    {
                        // The first group of each regex match is parsed with the invariant culture
                        // as UTC, and the latest one wins. With no matches, the packaged date
                        // stays DateTime.MinValue.
                        DateTime xml_datetime = DateTime.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);

                        xml_last_modified = new DateTime(Math.Max(xml_last_modified.Ticks, xml_datetime.Ticks));
                    }

                    // Both dates pass through the same dd/MM/yyyy hh:mm:ss text and en-GB parse
                    // before the comparison, which drops fractions of a second from each.
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
                    xml_last_modified = DateTime.Parse(xml_last_modified.ToString("dd/MM/yyyy hh:mm:ss"), ci);
                    last_update_time = DateTime.Parse(last_update_time.ToString("dd/MM/yyyy hh:mm:ss"), ci);

                    return xml_last_modified > last_update_time;
                }
                finally
                {
                    // Both temp files are deleted whether or not the comparison throws.
                    if (File.Exists(uncompressed_file_path))
                    {
                        File.Delete(uncompressed_file_path);
                    }

                    if (File.Exists(compressed_file_path))
                    {
                        File.Delete(compressed_file_path);
                    }
                }
            }
            else
            {
                /* DB has no trace of DEP data at all. */
                return true;
            }
        }

        public static void InstallDeprecatedData(DatabaseConfig db)
        {
            const string DEP_PATH = "BriveTor.ASM.SystemCheck.deprecated.";

            // Runs only when the packaged data is newer than the database's record. The loop walks
            // the table list, which holds dep_data alone, and writes each embedded .gz to a temp
            // file before unpacking it.
            if (UpdateRequired(db, DEP_PATH + "dep_delta_max_date.sql",
                                DEP_PATH + "dep_data.gz", "<dep_data modified='(.+)'>"))
            {
                string sql_remove_identity = Resource.GetStringResource("BriveTor.ASM.SystemCheck.deprecated.reset_deprecated_identities.sql");

                string[] tablenames = { "dep_data" };

                string resource = DEP_PATH;

                var tableExternalDataIdentityState = new Dictionary<int, int>();

                foreach (string tablename in tablenames)
                {
                    string resource_name = resource + tablename + @".gz";

                    byte[] file_data = Resource.GetBinaryResource(resource_name);

                    string compressed_file = Path.GetTempFileName();

                    // The embedded bytes are written to a temp file because Compression.Decompress
                    // works on file paths. The compressed copy is deleted as soon as it is
                    // unpacked.
                    using (FileStream stream = File.Create(compressed_file))
                    {
                        stream.Write(file_data, 0, file_data.Length);
                    }

                    string uncompressted_file = Path.GetTempFileName();

                    Compression.Decompress(compressed_file, uncompressted_file);

                    File.Delete(compressed_file);

                    try
                    {
                        // NewConnection relies on the _connectionBuilder left by an earlier shared
                        // execution, such as the ExecuteScalar call inside UpdateRequired, and on
                        // whatever catalog that call used.
                        using (SqlConnection connection = NewConnection)
                        {
                            connection.Open();

                            SqlCommand command = connection.CreateCommand();
                            // Existing pairs of system pre-image and post-image products are
                            // collected first; one pre product paired with two post products gives
                            // a key with a two-item list. The directory and file rows of those
                            // deltas are then deleted, and DepData.Process receives the collected
                            // pairs together with the unpacked file.
                            command.CommandText =
                                    @"SELECT     so1.product_name, so2.product_name
										FROM	   dep_delta dd
										INNER JOIN snap_image si1 ON dd.pre_image_id = si1.image_id
										INNER JOIN snap_image si2 ON dd.post_image_id = si2.image_id
										
										INNER JOIN snap_os so1 ON  si1.os_id = so1.os_id 
																		   AND so1.is_system = 1
										INNER JOIN snap_os so2 ON si2.os_id = so2.os_id
																		   AND so2.is_system = 1";
                            SqlDataReader reader = command.ExecuteReader();
                            var currentDBMappings = new Dictionary<string, List<string>>();

                            while (reader.Read())
                            {
                                string product1 = (string)reader[0];
                                string product2 = (string)reader[1];

                                if (!currentDBMappings.ContainsKey(product1))
                                {
                                    currentDBMappings.Add(product1, new List<string>());
                                }
                                currentDBMappings[product1].Add(product2);
                            }
                            reader.Close();

                            command.CommandText = @"
										DELETE FROM dep_delta_directory_filename 
										WHERE delta_id in 
										(
											SELECT     delta_id
											FROM	   dep_delta dd
											INNER JOIN snap_image si1 ON dd.pre_image_id = si1.image_id
											INNER JOIN snap_image si2 ON dd.post_image_id = si2.image_id
											
											INNER JOIN snap_os so1 ON  si1.os_id = so1.os_id 
																			   AND so1.is_system = 1
											INNER JOIN snap_os so2 ON si2.os_id = so2.os_id
																			   AND so2.is_system = 1
										);
									  ";
                            command.ExecuteNonQuery();

                            DepData.Process(connection, uncompressted_file, currentDBMappings);

                            connection.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Load failures are logged with instructions rather than thrown, so the
                        // installer carries on; the unpacked temp file is still removed.
                        Logger.Error("Failure loading deprecated data\r\nException :\r\n\r\n{0}\r\n\r\nYou will need to fix the problem and re-run the installer.\r\nAlso check the SQL Logs on the in SQL Server Management Studio for more information",
                            ex.Message);
                    }
                    finally
                    {
                        File.Delete(uncompressted_file);
                    }
                }
            }
        }

        public static void InstallExternalData(DatabaseConfig db)
        {
            const string EXTERNAL_DATA_PATH = "BriveTor.ASM.SystemCheck.external.";

            // Runs only when the packaged data source date is newer. Identities are reset by one
            // script before the per-table loads and remapped by another after them, each script in
            // its own transaction; the table loads in between are not wrapped in a shared
            // transaction.
            if (UpdateRequired(db, EXTERNAL_DATA_PATH + "data_source_max_date.sql", EXTERNAL_DATA_PATH + "data_source.gz", @"<source_date>(.+)</source_date>"))
            {
                #region Remove Identity and Slot Values
                string uncompressed_file = null;

                string sqlRemoveIdentity = Resource.GetStringResource("BriveTor.ASM.SystemCheck.external.reset_externaldata_identities.sql");
                _connectionBuilderDatabase = db.ASMDatabase;
                SingleShotExecuteScript(db, sqlRemoveIdentity, "reset_external");
                #endregion Remove Identity and Slot Values

                // The order of this list matters. prod_setting must come before
                // data_product_settings_flat, because the flat step reuses the
                // data_product_settings and data_source tables that the prod_setting step loaded
                // into the DataSet, and it reloads prod_setting to see the rows just inserted.
                var tables = new string[]{ "data_source_type", "data_column", "data_data", "data_row",  "data_match_col", "data_source_trust", "data_source", "data_column_mapping", "data_source_row_column_data", "data_source_rule_modules_mapping", "prod_setting", "data_product_settings_flat" };

                bool bDataSourceExists = false;
                bool bUpdateIdentity = false;
                var tableAdapters = new Hashtable();
                var tableCommandBuilders = new Hashtable();
                var dbDataSet = new DataSet();

                var tableExternalDataIdentityState = new Dictionary<int, int>();

                foreach (var table in tables)
                {
                    string resource_name = EXTERNAL_DATA_PATH + table + @".gz";

                    try
                    {
                        byte[] file_data = Resource.GetBinaryResource(resource_name);

                        string compressed_file = Path.GetTempFileName();

                        using (FileStream stream = File.Create(compressed_file))
                        {
                            stream.Write(file_data, 0, file_data.Length);
                        }

                        uncompressed_file = Path.GetTempFileName();

                        // prod_setting and data_product_settings_flat are merged through a DataSet
                        // and SqlCommandBuilder inserts; every other table is streamed by
                        // XmlStreamer. bUpdateIdentity is false only for
                        // data_source_row_column_data, and bDataSourceExists is true only for the
                        // streamed tables.
                        switch (table)
                        {
                            case "prod_setting":
                                using (SqlConnection datacolumnconnection = NewConnection)
                                {
                                    // The builder is copied from a NewConnection connection only
                                    // to reuse its connection string; each AddTableToDataset call
                                    // opens its own connection.
                                    var builder = new SqlConnectionStringBuilder(datacolumnconnection.ConnectionString);

                                    AddTableToDataset(builder, "prod_setting", ref dbDataSet, ref tableAdapters, ref tableCommandBuilders);
                                    AddTableToDataset(builder, "data_product_settings", ref dbDataSet, ref tableAdapters, ref tableCommandBuilders);
                                    AddTableToDataset(builder, "data_source", ref dbDataSet, ref tableAdapters, ref tableCommandBuilders);
                                }
                                Compression.Decompress(compressed_file, uncompressed_file);

                                InsertProd_Setting(ref dbDataSet, uncompressed_file);
                                bDataSourceExists = false;
                                UpdateDataset(ref dbDataSet, tableAdapters, tableCommandBuilders, true);
                                break;

                            case "data_product_settings_flat":
                                bDataSourceExists = false;
                                Compression.Decompress(compressed_file, uncompressed_file);

                                using (SqlConnection prodsettingsconnection1 = NewConnection)
                                {
                                    var builder = new SqlConnectionStringBuilder(prodsettingsconnection1.ConnectionString);
                                    AddTableToDataset(builder, "prod_setting", ref dbDataSet, ref tableAdapters, ref tableCommandBuilders);
                                }

                                CheckPrimaryKeys(ref dbDataSet, uncompressed_file);
                                UpdateDataset(ref dbDataSet, tableAdapters, tableCommandBuilders, true);
                                break;

                            case "data_match_col":
                                bUpdateIdentity = true;
                                Compression.Decompress(compressed_file, uncompressed_file);

                                File.Delete(compressed_file);

                                bDataSourceExists = true;
                                break;

                            case "data_source_row_column_data":
                                bUpdateIdentity = false;

                                Compression.Decompress(compressed_file, uncompressed_file);

                                File.Delete(compressed_file);

                                bDataSourceExists = true;
                                break;

                            default:
                                bUpdateIdentity = true;
                                Compression.Decompress(compressed_file, uncompressed_file);

                                File.Delete(compressed_file);

                                bDataSourceExists = true;
                                break;
                        }
                    }
                    catch (Exception e2)
                    {
                        // A failure to read or unpack a resource stops the whole install with the
                        // resource name and stack text. A failure while loading rows, below, is
                        // only logged, and the loop moves on.
                        throw new Exception("Error with file : " + resource_name + ".Message : " + e2.Message + " STACKTRACE : " + e2.StackTrace);
                    }

                    try
                    {
                        #region upload data
                        // XmlToTable gets its own connection from NewConnection, so its catalog is
                        // the application database left by the reset script's execution.
                        if (bDataSourceExists)
                        {
                            using (SqlConnection datacolumnconnection = NewConnection)
                            {
                                datacolumnconnection.Open();
                                DEL.Common.XmlStreamer.XmlToTable(datacolumnconnection, table, uncompressed_file, bUpdateIdentity);
                                datacolumnconnection.Close();
                            }
                        }
                        #endregion upload data
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Loading external data\r\nException :\r\n\r\n{0}\r\n\r\nYou will need to fix the problem and re-run the installer.\r\nAlso check the SQL Logs on the in SQL Server Management Studio for more information",
                            ex.Message + "STACKTRACE: " + ex.StackTrace);
                    }

                    File.Delete(uncompressed_file);
                }

                string sqlResetIdentity2 = Resource.GetStringResource("BriveTor.ASM.SystemCheck.external.post_reset_externaldata_identities.sql");
                _connectionBuilderDatabase = db.ASMDatabase;
                SingleShotExecuteScript(db, sqlResetIdentity2, "remap_external");
            }

        }


        private static void AddTableToDataset(SqlConnectionStringBuilder cnx_str, string table, ref DataSet db_data_set, ref Hashtable adapters, ref Hashtable commandbuilders)
        {
            // Loads a full copy of the table into the DataSet with an adapter and an attached
            // SqlCommandBuilder, which later generates the insert and update commands used by
            // UpdateDataset. A table already present is dropped with its adapter and builder
            // first, so a second call refreshes it; reloading prod_setting after inserts, for
            // example, brings in the ids the database stored. Any failure is swallowed and leaves
            // that table missing.
            var cnn = new SqlConnection();
            cnn.ConnectionString = cnx_str.ToString();

            try
            {
                cnn.Open();
                if (cnn.State != ConnectionState.Open) return;

                if (db_data_set == null) db_data_set = new DataSet();

                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandText = "SELECT * FROM " + table;
                cmd.CommandType = CommandType.Text;

                var da = new SqlDataAdapter();
                var cb = new SqlCommandBuilder(da);

                da.SelectCommand = cmd;

                if (db_data_set.Tables[table] != null)
                {
                    db_data_set.Tables.Remove(table);
                    commandbuilders.Remove(table);
                    adapters.Remove(table);
                }

                // Fill names the DataTable after the table, which is how later lookups by name
                // find it.
                da.Fill(db_data_set, table);

                // Hashtable.Add throws on a duplicate key, so the removal above is what allows a
                // table to be loaded a second time.
                adapters.Add(table, da);
                commandbuilders.Add(table, cb);

                cnn.Close();
            }
            catch (Exception)
            {
            }
        }

		private static void InsertProd_Setting(ref DataSet targetTables, string source)
		{
			// Reads each NewDataSet/Table element and passes its setting to CheckProd_Setting. One
			// ProdSetting object is reused across elements, so an element that lacks setting or
			// setting_id keeps the previous element's value.
			DataView prodSettingView = new DataView(targetTables.Tables["prod_setting"]);
			DataView dataSourceView = new DataView(targetTables.Tables["data_source"]);
			DataView dataProdSettingsView = new DataView(targetTables.Tables["data_product_settings"]);
			DataTable table = targetTables.Tables["data_product_settings"];

			var xmlDoc = new XmlDocument();
			xmlDoc.Load(source);
			XPathNavigator navigator = xmlDoc.CreateNavigator();
			var xPathExpression = navigator.Compile("NewDataSet/Table");

			var iterator = navigator.Select(xPathExpression);
			var data_source = new DataSource() {name = "", publisher = "", source = "", sourceId = -1, sourceTypeId = -1, trustId = -1};
			var data_prod_setting = new ProdSetting() { settingId = -1, columnMappingId = -1, setting = "", sourceTrustId = -1, description = ""};
			while (iterator.MoveNext())
			{
				XPathNodeIterator children = iterator.Current.SelectChildren(XPathNodeType.Element);

				while (children.MoveNext())
				{
					if (children.Current.Name == "setting_id")
					{
						// int.Parse throws on non-numeric text, and that exception leaves the
						// method and reaches InstallExternalData.
						data_prod_setting.settingId = int.Parse(children.Current.InnerXml);
					}
					if (children.Current.Name == "setting")
					{
						data_prod_setting.setting = children.Current.InnerXml;
					}
				}
				CheckProd_Setting(ref targetTables, data_prod_setting, data_source);
			}
		}

        private static void CheckPrimaryKeys(ref DataSet targetTables, string source)
        {
            DataView prodSettingView = new DataView(targetTables.Tables["prod_setting"]);
            DataView dataSourceView = new DataView(targetTables.Tables["data_source"]);
            DataView dataProdSettingsView = new DataView(targetTables.Tables["data_product_settings"]);
            DataTable table = targetTables.Tables["data_product_settings"];

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(source);
            XPathNavigator navigator = xmlDoc.CreateNavigator();
            // Walks every child of ext_data, filling one reused ProdSetting and one reused
            // DataSource from its child elements, then asks CheckData_Product_Settings to add a
            // row. Values missing from an element keep the previous element's values, apart from
            // the -1 and empty defaults set before the first element.
            var xPathExpression = navigator.Compile("ext_data/child::*");

            var iterator = navigator.Select(xPathExpression);
            var data_source = new DataSource() { name = "", publisher = "", source = "", sourceId = -1, sourceTypeId = -1, trustId = -1 }; ;
            var data_prod_setting = new ProdSetting() { settingId = -1, columnMappingId = -1, setting = "", sourceTrustId = -1, description = "" }; ;
            while (iterator.MoveNext())
            {
                XPathNodeIterator children = iterator.Current.SelectChildren(XPathNodeType.Element);

                while (children.MoveNext())
                {
                    if (children.Current.Name == "setting_id" )
                    {
                        data_prod_setting.settingId = int.Parse(children.Current.InnerXml);
                    }
                    if (children.Current.Name == "setting")
                    {
                        data_prod_setting.setting = children.Current.InnerXml;
                    }
                    if (children.Current.Name == "column_mapping_id")
                    {
                        data_prod_setting.columnMappingId = int.Parse(children.Current.InnerXml);
                    }
                    if (children.Current.Name == "source_id")
                    {
						data_source.sourceId = int.Parse(children.Current.InnerXml);
                    }
                    if (children.Current.Name == "name")
                    {
                        data_source.name = children.Current.InnerXml;
                    }
                    if (children.Current.Name == "source_type_id")
                    {
                        data_source.sourceTypeId = int.Parse(children.Current.InnerXml);
                    }
                    if (children.Current.Name == "source")
                    {
                        data_source.source = children.Current.InnerXml;
                    }
                    if (children.Current.Name == "publisher")
                    {
						data_source.publisher = children.Current.InnerXml;
                    }
                    if (children.Current.Name == "source_trust_id")
                    {
                        data_prod_setting.sourceTrustId =int.Parse(children.Current.InnerXml);	   
                    } 
                    if (children.Current.Name == "description")
                    {
                        data_prod_setting.description = (children.Current.InnerXml);	   
                    } 
                    
                }
                CheckData_Product_Settings(ref targetTables, data_prod_setting, data_source);
            }
        }

		private static void CheckData_Product_Settings(ref DataSet targetTables, ProdSetting prodsetting, DataSource datasource)
		{
			try
			{
				DataView prodSettingView = new DataView(targetTables.Tables["prod_setting"]);
				// The setting text is matched in the loaded prod_setting table through a
				// RowFilter, where doubled quotes escape a quote just as in T-SQL. With one match,
				// the database's setting_id replaces the XML one: XML id 7 for a setting stored as
				// 42 gives a row with 42. With no match, the XML id is used unchanged; with two or
				// more matches nothing is added. column_mapping_id stays DBNull when it is -1, and
				// errors are swallowed.
				prodSettingView.RowFilter = "setting = '" + EscapeSqlLiteral(prodsetting.setting) + "'";
				DataView dataProdSettingsView = new DataView(targetTables.Tables["data_product_settings"]);
				DataTable table;

				switch (prodSettingView.Count)
				{
					case 0:
						table = targetTables.Tables["data_product_settings"];
						DataRow row = table.NewRow();

						row["setting_id"] = prodsetting.settingId;
						row["source_id"] = datasource.sourceId;
						row["source_trust_id"] = prodsetting.sourceTrustId;
						if (prodsetting.columnMappingId != -1)
						{
							row["column_mapping_id"] = prodsetting.columnMappingId;
						}
						row["description"] = prodsetting.description;
						table.Rows.Add(row);

						break;
					case 1:
						int setting_id = int.Parse(prodSettingView[0]["setting_id"].ToString());

						table = targetTables.Tables["data_product_settings"];
						DataRow newRow = table.NewRow();

						newRow["setting_id"] = setting_id;
						newRow["source_id"] = datasource.sourceId;
						newRow["source_trust_id"] = prodsetting.sourceTrustId;
						if (prodsetting.columnMappingId != -1)
						{
							newRow["column_mapping_id"] = prodsetting.columnMappingId;
						}
						newRow["description"] = prodsetting.description;
						
						table.Rows.Add(newRow);
						break;
				}
			}
			catch (Exception e)
			{
				string err = e.Message;
			}
		}

		private static void CheckProd_Setting(ref DataSet targetTables, ProdSetting prodsetting, DataSource datasource)
		{
			try
			{
				DataView prodSettingView = new DataView(targetTables.Tables["prod_setting"]);
				// When no row has this text, a prod_setting row holding only the text is added,
				// and setting_id is not set here. An existing match, or any error, adds nothing.
				prodSettingView.RowFilter = "setting = '" + EscapeSqlLiteral(prodsetting.setting) + "'";

				switch (prodSettingView.Count)
				{
					case 0:
						var table = targetTables.Tables["prod_setting"];

						DataRow row = table.NewRow();
						row["setting"] = prodsetting.setting;
						table.Rows.Add(row);
						break;
					case 1:
						break;
				}
			}
			catch (Exception e)
			{
				string err = e.Message;
			}
		}

		private static void UpdateDataset(ref DataSet dsMasterTables, Hashtable adapters, Hashtable commandBuilders, bool update)
		{
			try
			{
				if (update)
				{
					using (SqlConnection connection = NewConnection)
					{
						// prod_setting is pushed before data_product_settings, so the settings
						// exist before the rows that refer to them. GetInsertCommand makes each
						// builder generate its insert command first. Failures are swallowed, and
						// nothing is pushed when update is false.
						var da = (SqlDataAdapter)adapters["prod_setting"];
						var cb = (SqlCommandBuilder)commandBuilders["prod_setting"];
						SqlCommand cmd = cb.GetInsertCommand();
						string s = cmd.CommandText;
						da.Update(dsMasterTables, "prod_setting");

						da = (SqlDataAdapter)adapters["data_product_settings"];
						cb = (SqlCommandBuilder)commandBuilders["data_product_settings"];
						cmd = cb.GetInsertCommand();
						s = cmd.CommandText;
						da.Update(dsMasterTables, "data_product_settings");
					}
				}
			}
			catch (Exception e)
			{
				string s = e.Message;
			}
		}

		public static void EnsureDELInitialised(DatabaseConfig db, bool snapshotmode)
		{
			try
			{
				Logger.Info("Initialising DEL");
				// Creating a ServiceHelper for this config and disposing it at once is the whole
				// effect of this method. Any failure is wrapped in ASMException.
				using (var helper = new BusinessLogic.ServiceHelper(new DBConfiguration(db), false, null))
				{
				}
			}
			catch (Exception e)
			{
				throw new Common.Exceptions.ASMException("DEL failed to initialise", e);
			}
		}

		/// <summary>
		/// Delete the temp scripts
		/// </summary>
		private static void RemoveScripts()
		{
			Logger.In();
			DirectoryWalker dw = new DirectoryWalker();
			// Post-order visiting deletes each folder's files and then the folder itself, deepest
			// first, so the root script folder is removed as well.
			dw.VisitDirs(GetScriptPath(), new DirectoryWalker.VisitDirDelegate(DirVisitor), DirectoryWalker.WalkOrder.PostOrder);
		}

		/// <summary>
		/// Removes the Script paths
		/// </summary>
		/// <param name="aDir"></param>
		private static void DirVisitor(string aDir)
		{
			FileWalker fw = new FileWalker();
			fw.VisitFiles(aDir, new FileWalker.VisitFileDelegate(FileVisitor));
			Directory.Delete(aDir);
		}
		/// <summary>
		/// Removes the Script files
		/// </summary>
		/// <param name="aFile"></param>
		private static void FileVisitor(string aFile)
		{
			File.Delete(aFile);
		}
		#endregion Database Creation

		#region Rule Module Installation/Synchronisation
		/// <summary>
		/// Installs and Synchronises the Rule Modules
		/// </summary>
		public static void InstallRuleModules(DatabaseConfig db)
		{
			Logger.In();
			try
			{
				// The two built-in file names form the default list. When install_rule_modules.xml
				// exists in the application folder, the list is replaced wholesale by its filename
				// attributes, and an empty list installs nothing. Each module is installed from
				// the rulemodule folder of the web site.
				string[] rule_modules = new string[] { "ASM_VistaModule.dll", "ASM_XPModule.dll" };
				string install_rm_file = Path.Combine(GetCurrentPath(), "install_rule_modules.xml");

				if (File.Exists(install_rm_file))
				{
					using (StreamReader rm_reader = File.OpenText(install_rm_file))
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(rm_reader);
						XmlNodeList nodes = doc.SelectNodes("child::install_rule_modules/child::rule_module/attribute::filename");

						int i = 0;
						rule_modules = new string[nodes.Count];

						foreach (XmlNode node in nodes)
						{
							rule_modules[i++] = node.Value;
						}
					}
				}
				else
				{
					Logger.Warning("Couldn't open rule module install file [{0}]", install_rm_file);
				}
				string rmpath = GetRuleModulePath();
				foreach (string rule_module in rule_modules)
				{
					BusinessLogic.RuleModuleArchitecture.Rules.RuleModule.Install(db, Path.Combine(rmpath, rule_module));
				}

			}
			catch (Exception e)
			{
				throw new Common.Exceptions.ASMException("Install Rule Modules failed.", e);
			}

			// Installation errors stop the method before this point. Synchronisation runs
			// afterwards in its own transaction, after the pre-preset script, and is rolled back
			// as a unit on failure.
			using (Transaction tran = new Transaction(new DBConfiguration(db)))
			{
				try
				{
					tran.BeginTran(true);

                    ExecuteInTran(tran, Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.pre_rule_action_presets.sql"));

					BusinessLogic.RuleModuleArchitecture.Rules.RuleModule.SynchroniseModules(tran);

					tran.CommitTran();
				}
				catch (Exception e)
				{
					tran.RollbackTran();
					throw new Common.Exceptions.ASMException("Synchronise Rule Modules failed.", e);
				}
			}
			Logger.Out();
		}

        #endregion Rule Module Installation/Synchronisation

        #region Database Backup/Restore
        public static bool IsQuickDbAvailable()
        {
            // True when the compressed stock backup that RestoreDatabaseFromStockBackup reads is
            // present in the application folder.
            return File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"BriveTor.gz");
        }

        public static void CreateQuickDb(DatabaseConfig db)
        {
            // Ensures the local default database folder exists, then restores the stock backup.
            // That restore reads create_database.sql, so the scripts must already be unpacked.
            SetDefaultDatabaseLocation(false);
            RestoreDatabaseFromStockBackup(db);
        }

        /// <summary>
        /// Ensures the default database files directory exists.
        /// </summary>
        /// <param name="isBackupDirectory"></param>
        private static void SetDefaultDatabaseLocation(bool isBackupDirectory)
        {
            // The folder is under this machine's common application data folder, with backups in a
            // child folder. Creation failures are wrapped in ASMException.
            string filesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                            @"BriveTor\lanroNia\db");

            // Use the 'backups' subfolder for backups.
            if (isBackupDirectory)
            {
                filesPath += @"\backups";
            }

            try
            {
                if (!Directory.Exists(filesPath))
                {
                    Directory.CreateDirectory(filesPath);
                }
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException("Could not create the default database directory", ex);
            }
        }

        public static bool HasRuleModules(DatabaseConfig db)
        {
            SqlDataReader reader = null;

            bool hasrulemodules = false;
            try
            {
                // The reader keeps the shared connection open. CloseReader in finally closes the
                // reader and disconnects, and it disconnects even when the reader is null after a
                // failure.
                _connectionBuilderDatabase = db.ASMDatabase;
                string sqlStatement = "SELECT * from [dbo].[asm_rule_module]";
                reader = ExecuteReaderNoTran(db, sqlStatement, true);

                hasrulemodules = reader.HasRows;
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException(GenerateErrorMessage(ex, "There has been an error reading the rule module table."));
            }
            finally
            {
                CloseReader(reader);
            }

            return hasrulemodules;
        }

        public static void SetDefaultRuleModules(DatabaseConfig db)
        {
            try
            {
                _connectionBuilderDatabase = db.ASMDatabase;

                // Four UPDATE statements run as one batch inside ExecuteScalar's transaction,
                // deactivating those four modules by identifier. A SQL error rolls back all four.
                var sqlStatement = "UPDATE [dbo].[asm_rule_module] SET [active] = 0 WHERE identifier = 'XPRuleModule'" + Environment.NewLine;
                sqlStatement += "UPDATE [dbo].[asm_rule_module] SET [active] = 0 WHERE identifier = 'Win2003RuleModule'" + Environment.NewLine;
                sqlStatement += "UPDATE [dbo].[asm_rule_module] SET [active] = 0 WHERE identifier = 'InteroperabilityRuleModule'" + Environment.NewLine;
                sqlStatement += "UPDATE [dbo].[asm_rule_module] SET [active] = 0 WHERE identifier = 'VistaRuleModule'" + Environment.NewLine;

                ExecuteScalar(db, sqlStatement);
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException(GenerateErrorMessage(ex, "There has been an error setting the default rule modules."));
            }
        }

        public static bool IsShellDatabase(DatabaseConfig db)
        {
            SqlDataReader reader = null;

            bool isShellDatabase = false;

            try
            {
                _connectionBuilderDatabase = db.ASMDatabase;
                // A database counts as a shell when it has no user table named asm_application;
                // the reader is used only to check whether any row came back.
                string sqlStatement = @"SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'asm_application') and OBJECTPROPERTY(id, N'IsUserTable') = 1";

                reader = ExecuteReaderNoTran(db, sqlStatement, true);

                isShellDatabase = !reader.HasRows;
                return isShellDatabase;
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException(GenerateErrorMessage(ex, "There has been an error reading the database system tables."));
            }
            finally
            {
                if (reader != null)
                    CloseReader(reader);
            }
        }

        public static void BackupDatabase(DatabaseConfig db)
        {
            Logger.In();

            SetDefaultDatabaseLocation(true);

            // The file name is the database name plus a timestamp, formatted in the current
            // culture with day name, day, month, year, 12-hour time and AM/PM, and a .bkp
            // extension. BACKUP runs from master with no transaction, because SQL Server refuses
            // it inside one. The path is resolved on the SQL Server machine, so the local folder
            // created above matches it only when the server is this machine.
            string filename = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BriveTor\lanroNia\db\backups\"), string.Format("{0}_{1}.bkp", db.ASMDatabase, DateTime.Now.ToString("ddd d MMM yyyy hhmmss tt")));

            string sqlStatement = string.Format("BACKUP DATABASE [{0}] TO DISK = '{1}' WITH FORMAT", EscapeSqlIdentifier(db.ASMDatabase), EscapeSqlLiteral(filename));

            _connectionBuilderDatabase = "master";

            ExecuteScalarNoTran(db, sqlStatement, true);

            Logger.Out();
        }

        public static void RestoreDatabase(DatabaseConfig db)
        {
            Logger.In();

            List<string> backups = new List<string>();

            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BriveTor\lanroNia\db\backups\");

            if (Directory.Exists(filepath))
            {
                // Runs only when the local backup folder exists, using the file named by
                // DatabaseBackupName inside it. WITH REPLACE overwrites the existing database of
                // that name. The statement runs from master because a database cannot be restored
                // while the session is using it.
                string sqlStatement = string.Format("RESTORE DATABASE [{0}] FROM DISK = '{1}' WITH REPLACE", EscapeSqlIdentifier(db.ASMDatabase), EscapeSqlLiteral(Path.Combine(filepath, db.DatabaseBackupName)));

                _connectionBuilderDatabase = "master"; 

                ExecuteScalarNoTran(db, sqlStatement, true);
            }

            Logger.Out();
        }

        public static List<string> GetDatabaseBackups()
        {
            List<string> backups = new List<string>();

            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BriveTor\lanroNia\db\backups\");

            if (Directory.Exists(filepath))
            {
                // Returns full paths of the .bkp files, or an empty list when the folder is
                // missing.
                backups = Directory.GetFiles(filepath, "*.bkp").ToList();
            }

            return backups;
        }

        public static void RestoreDatabaseFromStockBackup(DatabaseConfig db)
        {
            try
            {
                Logger.In();
               
                // Creates an empty database under QUICK_DATABASE_NAME with the normal create
                // script, only to learn where the server places data and log files. The stock
                // backup is then restored over it with its files moved to those paths, and the
                // database is renamed to the configured name. The backup is unpacked next to the
                // executable first and deleted at the end.
                string documentName = Path.Combine(GetScriptPath(), @"create_database.sql");
                string createDatabaseStatement = LoadSQLFile(documentName);
                createDatabaseStatement = createDatabaseStatement.Replace("{{DB_NAME}}", QUICK_DATABASE_NAME);

                string backupSourcePath = AppDomain.CurrentDomain.BaseDirectory + @"BriveTor.gz";
                string backupDestinationPath = AppDomain.CurrentDomain.BaseDirectory + @"BriveTor.tmp";
                string dataFileLocation = string.Empty;
                string logFileLocation = string.Empty;

                Compression.Decompress(backupSourcePath, backupDestinationPath);

                _connectionBuilderDatabase = "master";

                SingleShotExecuteScript(db, createDatabaseStatement, documentName, false);

                #region Determine the DB Data and Log paths
                // Rows are sorted by type_desc descending, so ROWS comes before LOG, and the loop
                // keeps the last path of each type; for a database with one data file and one log
                // file, this gives exactly those two paths.
                string findDBFilePathCommand = string.Format(
                @"USE [master]
                SELECT mf.type_desc, mf.name, mf.physical_name FROM sys.master_files mf
                INNER JOIN sys.databases db ON mf.database_id = db.database_id
                WHERE db.name = '{0}'
                ORDER BY type_desc DESC
                ", QUICK_DATABASE_NAME);

                var reader = ExecuteReaderNoTran(db, findDBFilePathCommand, true);

                while (reader.Read())
                {
                    if (reader[0].ToString().Contains("ROWS"))
                    {
                        dataFileLocation = reader[2].ToString();
                    }
                    if (reader[0].ToString().Contains("LOG"))
                    {
                        logFileLocation = reader[2].ToString();
                    }
                }
                #endregion Determine the DB Data and Log paths

                // The MOVE names are the logical file names inside the stock backup. REPLACE lets
                // the restore overwrite the empty database that was just created.
                string sqlStatement = string.Format(
                        @"RESTORE DATABASE [{0}]
                FROM DISK = '{1}'
                WITH MOVE N'BriveTor' TO N'{2}',
                MOVE N'BriveTor_Log' TO N'{3}',
                REPLACE
                ", QUICK_DATABASE_NAME, EscapeSqlLiteral(backupDestinationPath), EscapeSqlLiteral(dataFileLocation), EscapeSqlLiteral(logFileLocation));

                Logger.AppendToLogFile("Restoring db: " + sqlStatement + " timeout: " + db.SQLQueryTimeout, System.Diagnostics.TraceLevel.Info);

                ExecuteScalarNoTran(db, sqlStatement, true);

                // Only the database name changes; its physical files keep the paths chosen above.
                string sqlRenameStatement = string.Format(@"ALTER DATABASE {0} MODIFY NAME = [{1}]", QUICK_DATABASE_NAME, EscapeSqlIdentifier(db.ASMDatabase));
                ExecuteScalarNoTran(db, sqlRenameStatement, true);

                File.Delete(backupDestinationPath);

                Logger.Out();
            }
            catch (Exception ex)
            {
                Logger.AppendToLogFile(ex.Message, System.Diagnostics.TraceLevel.Info);
                throw new Common.Exceptions.ASMException("Restoring the Quick database failed.", ex);
            }
        }

        #endregion Database Backup/Restore

        #region Database Initialisation
        public static void UpdateDatabaseConfiguration(DatabaseConfig db)
        {
            // A fresh DBConfigurations becomes the process-wide singleton and is filled from
            // web.config. It then receives this config through StoreConfiguration, and the section
            // is synchronised from it before saving. A save failure is logged and rethrown,
            // wrapped in ASMException.
            DBConfigurations cfgs = new DBConfigurations(false);
            Singleton<DBConfigurations>.SetInstance(cfgs);

            string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
            System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);
            WebConfig.LanroNiaDatabasesConfiguration configuration = WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);

            cfgs.Init(configuration);

            DBConfiguration dbconfig = new DBConfiguration(db);
            cfgs.StoreConfiguration(dbconfig, true);

            configuration.Synchronise(cfgs.ConvertToDBConfigs());
            try
            {
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to update database configuration.", ex.Message);
                throw new Common.Exceptions.ASMException("Failed to update database configuration.", ex);
            }
        }

        public static void PrepareForDatabasePopulation(DatabaseConfig db)
        {
            try
            {
                Logger.In();
                Logger.Info("Started database population");

                // The singleton here holds only this one config. It is registered before the
                // server configuration is read and the script bundle is unpacked.
                DBConfiguration config = new DBConfiguration(db);
                DBConfigurations dbCfgs = new DBConfigurations(false);
                dbCfgs.StoreConfiguration(config, false);

                Singleton<DBConfigurations>.SetInstance(dbCfgs);

                InitialiseServerConfiguration();

                CreateScripts();
            }
            catch (Exception e)
            {
                throw new Common.Exceptions.ASMException("Preparing For Database Population failed.", e);
            }
            finally
            {
                Logger.Out();
            }
        }

        private static void InitialiseServerConfiguration()
        {
            string webConfigFilePath = Path.Combine(Registry.LoadSetting(Registry.RegistrySetting.WebSitePath), "web.config");
            InitialiseServerConfiguration(webConfigFilePath);
        }

        // Allow overriding location of web.config file so that it can be used for running integration tests
        public static void InitialiseServerConfiguration(string webConfigFilePath)
        {
            Logger.Info("Initialising Server Configuration");

            // appSettings add elements are read straight from the XML. The prefix x is bound to
            // the document element's namespace, so the path also matches a web.config that
            // declares a default namespace. A repeated key keeps its last value.
            NameValueCollection keyValuePairs = new NameValueCollection();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(webConfigFilePath);
            XmlNamespaceManager nsManager =
                new XmlNamespaceManager(xmlDocument.NameTable);
            nsManager.AddNamespace("x", xmlDocument.DocumentElement.NamespaceURI);
            foreach (XmlElement appSetting in xmlDocument.SelectNodes(
                "/x:configuration/x:appSettings/x:add", nsManager))
            {
                keyValuePairs[appSetting.GetAttribute("key")] =
                    appSetting.GetAttribute("value");
            }

            ServerConfig cfgServer = new ServerConfig(keyValuePairs);
            ServerConfiguration svrSingleton = new ServerConfiguration(cfgServer);
            Singleton<ServerConfiguration>.SetInstance(svrSingleton);
        }

        public static void SaveDbConfiguration(DatabaseConfig db)
        {
            // Unlike UpdateDatabaseConfiguration, the config is only added when it is absent and
            // never updated, and a save failure is logged without being thrown. The singleton is
            // still replaced with an empty DBConfigurations.
            DBConfigurations cfgs = new DBConfigurations(false);
            Singleton<DBConfigurations>.SetInstance(cfgs);

            string webSitePath = Registry.LoadSetting(Registry.RegistrySetting.WebSitePath);
            System.Configuration.Configuration config = WebConfig.WebConfig.LoadWebConfiguration(webSitePath);
            WebConfig.LanroNiaDatabasesConfiguration configuration = WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);

            DBConfig dbconfig = new DBConfiguration(db).ToDBConfig();

            WebConfig.DBConfigElement element = new WebConfig.DBConfigElement(dbconfig);
            if (!configuration.Contains(element))
            {
                configuration.Databases.Add(element);
            }

            try
            {
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to save database configurations in {0}\\web.config due to error:\r\n{1}", webSitePath, ex.Message);
            }
        }
        #endregion Database Initialisation

        #region Snapshot Loading

        /// <summary>
        /// Maps each snapshot version to its packaged resource name. AddSnapshot fills it and
        /// LoadSnapshot reads it, so it must be filled before any snapshot is loaded.
        /// </summary>
        private static Dictionary < DEL.Common.OsSnapshotLoader.OSSnapshotVersion, string > _snapshotlist = new Dictionary<DEL.Common.OsSnapshotLoader.OSSnapshotVersion, string>();

        /// <summary>
        /// Groups one snapshot version and its resource name with two check boxes and a help icon.
        /// </summary>
        internal struct CheckboxTuple
        {
            public DEL.Common.OsSnapshotLoader.OSSnapshotVersion _version;
            public string _resource;
            public CheckBox _current;
            public CheckBox _action;
            public PictureBox _help_icon;

            public CheckboxTuple(DEL.Common.OsSnapshotLoader.OSSnapshotVersion version,
                                    string resource,
                                    CheckBox current,
                                    CheckBox action,
                                    PictureBox help_icon)
            {
                _version = version;
                _resource = resource;
                _current = current;
                _action = action;
                _help_icon = help_icon;
            }
        }

        internal static Dictionary<DEL.Common.OsSnapshotLoader.OSSnapshotVersion, CheckboxTuple> _checkbox_map
            = new Dictionary<DEL.Common.OsSnapshotLoader.OSSnapshotVersion, CheckboxTuple>();

        private static List<string> _snapshotarglist = new List<string>();

        /// <summary>
        /// Exposes the same dictionary. Assigning a new one replaces the dictionary that
        /// AddSnapshot adds to and LoadSnapshot reads.
        /// </summary>
        public static Dictionary<DEL.Common.OsSnapshotLoader.OSSnapshotVersion, string> SnapshotList
        {
            get { return _snapshotlist; }
            set { _snapshotlist = value; }
        }
        public static void ConfigureSnapShots(DatabaseConfig db)
        {
            Logger.In();

            string statement = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.post_snapshots.sql");
            // Runs post_snapshots.sql against the application database in one transaction.
            _connectionBuilderDatabase = db.ASMDatabase;
            SingleShotExecuteScript(db, statement, "post_snapshots.sql");

            Logger.Out();
        }

        private static void MigrateSnapshotsToImages(DatabaseConfig db)
        {
            try
            {
                Transaction dal_tran;
                Common.BusinessLogic.Transaction bol_tran;

                // Runs the migration in one chained transaction; any failure is ignored.
                GetTransactions(db, out dal_tran, out bol_tran);

                bol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Chained);
                BusinessLogic.OSSnapshot.MigrateSnapshotsToImages(bol_tran);
                bol_tran.CommitTran();
            }
            catch (Exception)
            {
            }
        }

        public static void PrepareForSnapshotLoading(DatabaseConfig db)
        {
            // Ten snapshots are offered, and each is checked in turn against the database. Calling
            // this a second time without clearing SnapshotList makes Dictionary.Add throw for a
            // version already present, which AddSnapshot wraps in ASMException. Each product name
            // given here must equal the text after "Default Image for " that MakeImagename
            // produces for that snapshot.
            EnsureDELInitialised(db, true);

            CreateScripts();
            
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.CLNT_Win7, "client_win7_snap.gz", "Windows 7");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.CLNT_Vista, "client_vista_snap.gz", "Windows Vista");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.CLNT_XP, "client_xp_snap.gz", "Windows XP");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.CLNT_2000, "client_2000_snap.gz", "Microsoft Windows 2000");

            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.SVR_2008R2, "server_2008r2_snap.gz", "Windows Server 2008 R2");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.SVR_2008, "server_2008_snap.gz", "Windows Server 2008");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.SVR_2003, "server_2003_snap.gz", "Windows Server 2003");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.SVR_2000, "server_2000_snap.gz", "Windows 2000 Advanced Server");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.SVR_2012, "server_2012_snap.gz", "Windows Server 2012 R2");
            AddSnapshot(db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion.CLNT_Win8, "client_win8_snap.gz", "Windows 8.1");
        }

        private static void AddSnapshot(DatabaseConfig db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion version, string resourceName, string productName)
        {
            SqlDataReader reader = null;
            try
            {
                // The query returns product rows only when an image named "Default Image for" plus
                // productName exists with file rows; the snapshot is then queued only if
                // IsNewSnapshot reports its OS as new. With no such image, the snapshot is always
                // queued. When the IF condition is false no SELECT runs, and the reader reports no
                // rows.
                string statement = string.Format(
                                                  
                                                @"IF EXISTS
                                                (
	                                                SELECT DISTINCT si.name 
	                                                FROM		snap_os so
	                                                INNER JOIN	snap_image si					ON so.os_id = si.os_id
	                                                INNER JOIN	snap_os_directory_filename sodf ON so.os_id = sodf.os_id
	                                                WHERE si.name = 'Default Image for {0}'
                                                 ) 
                                                BEGIN
	                                                SELECT DISTINCT so.product_name, so.csd_version 
	                                                FROM		snap_os so
	                                                INNER JOIN	snap_image si					ON so.os_id = si.os_id
	                                                INNER JOIN	snap_os_directory_filename sodf ON so.os_id = sodf.os_id
	                                                WHERE si.name = 'Default Image for {0}'
                                                END
                                             ", EscapeSqlLiteral(productName));                       

                reader = ExecuteReaderNoTran(db, statement, true);
                if (reader.HasRows)
                {
                    if ( IsNewSnapshot(db,productName))
                    { 
                     _snapshotlist.Add(version, resourceName);    
                    } 
                }
                else
                {
                    _snapshotlist.Add(version,resourceName);
                }
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException(GenerateErrorMessage(ex, "There has been an error adding a snapshot for loading."));
            }
            finally
            {
                CloseReader(reader);
            }
        }

        public static bool IsNewSnapshot(DatabaseConfig db, string productName)
        {
            bool returnValue = false;
            SqlDataReader reader = null;
            try
            {
                // Takes the new flag of the first snap_os row whose product name starts with
                // productName, and returns false when no row matches. productName is placed inside
                // a PATINDEX pattern, so %, _ and [ in it act as wildcards.
                string statement = string.Format(@"select [new] FROM [dbo].[snap_os] where patindex('{0}%',product_name) = 1", EscapeSqlLiteral(productName));
                reader = ExecuteReaderNoTran(db, statement, true);
                if (reader.HasRows)
                {
                    reader.Read();
                    returnValue = reader.GetBoolean(0);
                }
            }
            catch (Exception ex)
            {
                throw new Common.Exceptions.ASMException(GenerateErrorMessage(ex, "There has been an error adding a snapshot for loading."));
            }
            finally
            {
                CloseReader(reader);
            }
            return returnValue;
        }

        public static void LoadSnapshot(DatabaseConfig db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion key)
        {
            try
            {
                // Versions that AddSnapshot did not queue are skipped silently. Errors come back
                // as an ASMException whose text includes the inner cause, and the same text is
                // logged.
                if (_snapshotlist.Keys.Contains(key))
                {
                    LoadSnapshot(db, key, _snapshotlist[key]);
                }
            }
            catch (Exception ex)
            {
                var build = new StringBuilder();
                
                build.AppendLine("There has been an error uploading an OS image.");
                build.AppendLine();
                build.AppendLine("Error Message:");
                build.AppendLine(ex.Message);
                if (ex.InnerException != null)
                {
                    build.AppendLine();
                    build.AppendLine("This error was caused by the following:");
                    build.AppendLine(ex.InnerException.Message);
                }
                build.AppendLine();

                Logger.AppendToLogFile(build.ToString(), System.Diagnostics.TraceLevel.Info);

                throw new Common.Exceptions.ASMException(build.ToString());
            }
        }

        public static bool UpdateSnapshotStatus(DatabaseConfig config, string product_name)
        {
            SqlConnectionStringBuilder builder = CreateConnectionString(config);

            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    connection.Open();

                    SqlCommand cmd = connection.CreateCommand();
                    // Clears the new flag for rows with exactly this product name. Failures are
                    // logged and return false.
                    cmd.CommandText = String.Format(
                        @"Update [dbo].[snap_os] Set [new] = 0 where product_name = '{0}'", EscapeSqlLiteral(product_name));
                    cmd.ExecuteNonQuery();

                    return true;
                }
                catch (Exception e)
                {
                    Logger.Exception(MethodInfo.GetCurrentMethod().Name, e);
                    return false;
                }
            }
        }

        public static void FinishSnapshotLoading(DatabaseConfig db)
        {
            // Refreshes only the image configuration profiles named default.
            CreateDefaultModuleImageCombinations(db);
        }

        private static void LoadSnapshot(DatabaseConfig db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion version, string resource_name)
        {
            // Uncompress.
            string resource = resource_name;
            // The resource is unpacked into the script folder under its own name plus .xml;
            // client_win7_snap.gz, for example, becomes client_win7_snap.gz.xml. CreateScripts
            // must therefore have created that folder.
            string file_name = string.Format(@"{0}.xml", resource_name);

            string tmp_file = Path.Combine(GetScriptPath(), file_name);

            BusinessLogic.OSSnapshot snap = new BusinessLogic.OSSnapshot();

           
            Transaction dal_tran;
            Common.BusinessLogic.Transaction bol_tran;

            GetTransactions(db, out dal_tran, out bol_tran);
            
            try
            {
                Decompressor.DecompressFile(resource, file_name, GetScriptPath());

                dal_tran.BeginTran(false);
                // The entity library is initialised in its own data-layer transaction, which is
                // committed before the chained business transaction starts.
                DEL.EntityLayer.Library.Initialise(dal_tran);
                dal_tran.CommitTran();

                bol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Chained);

                string image_name = MakeImagename(tmp_file);
                string productName = GetProductName(tmp_file);
                
                int image_id = 0;
                int os_id = 0;

                // DeleteOnClose removes the unpacked snapshot XML as soon as this stream closes,
                // and FileShare.None keeps other openers out while it loads.
                using (FileStream queryfs = new FileStream(tmp_file, FileMode.Open, FileAccess.Read, FileShare.None, 8, FileOptions.DeleteOnClose))
                {
                    // Three cases pick the target image. If an image with this name already
                    // exists, it is reloaded in place. If the name is a default image name and an
                    // image called "<product> Installed Image" exists, the snapshot loads into
                    // that image, which is then renamed to "Default Image for <product>".
                    // Otherwise a new image is created. For a Windows 7 snapshot, the names
                    // checked are "Default Image for Windows 7" and "Windows 7 Installed Image".
                    if (BusinessLogic.OSSnapshot.DoesImageNameExist(bol_tran, image_name, out image_id, out os_id, true))
                    {
                        snap._load_internal(bol_tran, null, queryfs, true, false, true, image_id, image_name, String.Concat("Installed Image for ", productName));
                    }
                    else if (image_name.ToUpper().Contains("DEFAULT IMAGE FOR"))
                    {
                        string default_name =  String.Concat( productName, " Installed Image");
                        if (BusinessLogic.OSSnapshot.DoesImageNameExist(bol_tran, default_name, out image_id, out os_id, true))
                        {
                            snap._load_internal(bol_tran, null, queryfs, true, false, true, image_id, image_name, String.Concat("Installed Image for ", productName));

                            bol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                            BusinessLogic.OSSnapshot.SetImageName(bol_tran, os_id, String.Concat("Default Image for ", productName));
                            bol_tran.CommitTran();
                        }
                        else
                        {
                            snap._load_internal(bol_tran, null, queryfs, true, false, false, 0, image_name, String.Concat("Installed Image for ", productName));
                        }
                    }
                    else
                    {
                        snap._load_internal(bol_tran, null, queryfs, true, false, false, 0, image_name, String.Concat("Installed Image for ", productName));
                    }
                }

                bol_tran.CommitTran();

                // The API resource name swaps _snap for _api, so client_win7_snap.gz becomes
                // client_win7_api.gz. The temp file name stays based on the snapshot resource
                // name; the earlier XML was already deleted on close, so that name is free.
                resource = resource.Replace("_snap", "_api");
                file_name = string.Format(@"{0}.xml", resource_name);

                tmp_file = Path.Combine(GetScriptPath(), file_name);


                Decompressor.DecompressFile(resource, file_name, GetScriptPath());

                using (FileStream apifs = File.OpenRead(tmp_file))
                {
                    dal_tran.BeginTran(true);

                    List<DEL.EntityLayer.asm_fileinfo> dummy = null;
                    BusinessLogic.FileAnalysis._load_file_analysis(bol_tran, apifs, -1, out dummy, out dummy);

                    dal_tran.CommitTran();
                }

                // The product's new flag is cleared only after both loads have committed.
                UpdateSnapshotStatus(db, productName);
            }
            catch (Exception e)
            {
                Logger.Exception("Loading OS Image", e);

                // Both transactions are rolled back. If a rollback throws, its message becomes a
                // new exception with the original failure as the inner exception.
                try
                {
                    if (dal_tran != null)
                        dal_tran.RollbackTran();
                }
                catch (Exception e2)
                {
                    throw new Exception(e2.Message, e);
                }

                try
                {
                    if (bol_tran != null)
                        bol_tran.RollbackTran();
                }
                catch (Exception e3)
                {
                    throw new Exception(e3.Message, e);
                }

                string message = string.Format("Failure while uploading snapshot {0}\r\nException :\r\n\r\n{1}\r\n\r\nYou will need to fix the problem and re-run the installer.\r\nAlso check the SQL Logs on the in SQL Server Management Studio for more information",
                    version.ToString(),
                    e.Message);
                // A snapshot file that is not shipped is skipped, as before; a failing upload stops the installer.
                if (!(e is FileNotFoundException))
                {
                    throw new Exception(message, e);
                }
            }
            finally
            {
                // The API XML has no DeleteOnClose, so it is removed here. The same check also
                // removes a snapshot XML left behind when loading failed before its stream was
                // opened.
                if (File.Exists(tmp_file)) File.Delete(tmp_file);
            }
        }


        private static bool TryGetSnapshotProductName(string xmlfilename, out string productname)
        {
            XmlTextReader reader = null;
            try
            {
                // Streams the XML only until the first OS-SNAPSHOT element, matched ignoring case,
                // and returns its product-name attribute. If no such element exists or reading
                // fails, the result is false with an empty name.
                reader = new XmlTextReader(xmlfilename);

                while (reader.Read())
                {
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element &&
                        reader.Name.ToUpper() == "OS-SNAPSHOT")
                    {
                        string foundProductName = reader.GetAttribute("product-name");
                        productname = foundProductName;
                        reader.Close();
                        return true;
                    }
                }

                reader.Close();
                productname = "";
                return false;
            }
            catch (Exception)
            {
                reader.Close();
                productname = "";
                return false;
            }
        }

        private static string CleanProductName(string productname)
        {
            // Maps raw product strings to the short names used in image names, using ordered
            // substring tests on the upper-cased text. Order matters: WINDOWS 8.1 is tested before
            // WINDOWS 8, which it contains, so "Microsoft Windows 8.1 Pro" becomes "Windows 8.1".
            // Server 2003 with or without R2 both map to "Windows Server 2003", and an unmatched
            // string is returned unchanged.
            if (productname.ToUpper().Contains("WINDOWS VISTA"))
                return "Windows Vista";
            if (productname.ToUpper().Contains("WINDOWS XP"))
                return "Windows XP";
            if (productname.ToUpper().Contains("WINDOWS 7"))
                return "Windows 7";
			if (productname.ToUpper().Contains("WINDOWS 8.1"))
				return "Windows 8.1";
            if (productname.ToUpper().Contains("WINDOWS 8"))
                return "Windows 8";
            
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2008") &&
                productname.ToUpper().Contains("R2"))
                return "Windows Server 2008 R2";
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2008") &&
                !productname.ToUpper().Contains("R2"))
                return "Windows Server 2008";
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2003") &&
                productname.ToUpper().Contains("R2"))
                return "Windows Server 2003";
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2003") &&
                !productname.ToUpper().Contains("R2"))
                return "Windows Server 2003";
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2012") &&
                productname.ToUpper().Contains("R2"))
                    return "Windows Server 2012 R2";
            if (productname.ToUpper().Contains("WINDOWS SERVER") &&
                productname.ToUpper().Contains("2012") &&
                !productname.ToUpper().Contains("R2"))
                return "Windows Server 2012"; 
            
            return productname;
        }

        private static string MakeImagename(string xmlfilename)
        {
            string productname = "";
            // Without a readable product name, the image gets a generic fallback name instead of
            // failing.
            if (TryGetSnapshotProductName(xmlfilename,out productname))
            {
                return "Default Image for " + CleanProductName(productname);
            }
            return "Default Image for Loaded Snapshot";
        }

        private static string GetProductName(string xmlfilename)
        {
            string productname = "";
            if (TryGetSnapshotProductName(xmlfilename, out productname))
            {
                return CleanProductName(productname);
            }
            return "Default";
        }

        public static void GetTransactions(DatabaseConfig db, out Transaction dal_tran, out Common.BusinessLogic.Transaction bol_tran)
        {
            // The business-layer transaction is built on the data-layer one created just before
            // it; neither transaction is begun here.
            dal_tran = new Transaction(new DBConfiguration(db));
            bol_tran = new Common.BusinessLogic.Transaction(dal_tran);
        }

        /// <summary>
        /// Remove the snapshot for the specified OSSnapshotVersion.
        /// </summary>
        /// <param name="version">
        /// The snapshot version to remove.
        /// </param>
        private static void RemoveSnapshot(DatabaseConfig db, DEL.Common.OsSnapshotLoader.OSSnapshotVersion version)
        {
            // The version's OS identifier from OsSnapshotLoader.os_ids replaces every
            // %PRODUCT_NAME% in the delete script, which then runs inside ExecuteScalar's
            // transaction.
            string ms_os_id = DEL.Common.OsSnapshotLoader.os_ids[version];

            string delete_snapshot_statement = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.delete_snapshot.sql");

            delete_snapshot_statement = delete_snapshot_statement.Replace("%PRODUCT_NAME%", ms_os_id);

            ExecuteScalar(db, delete_snapshot_statement);
        }

        public static object ExecuteScalar(DatabaseConfig db, string aSQLStatement)
        {
            object ret = null;

            try
            {
                // Uses the shared connection, with _connectionBuilderDatabase as the catalog, and
                // one transaction. Only a SqlException triggers a rollback before the rethrow, and
                // the connection is released in every case. The result is the first column of the
                // first row, or null when the statement returns no rows.
                ConnectForExecute(db);

				_sqlCommand.Transaction = _sqlConnection.BeginTransaction();

                _sqlCommand.CommandText = aSQLStatement;
                _sqlCommand.CommandType = CommandType.Text;

                ret = _sqlCommand.ExecuteScalar();

                _sqlCommand.Transaction.Commit();
            }
            catch (SqlException)
            {
                if (_sqlCommand.Transaction != null)
                {
                    _sqlCommand.Transaction.Rollback();
                }
                throw;
            }
            finally
            {
                DisconnectAfterExecute();
            }

            return ret;
        }

        public static object ExecuteScalarNoTran(DatabaseConfig db, string aSQLStatement, bool throw_exceptions)
        {
            object ret = null;

            try
            {
                ConnectForExecute(db);
                // The connection string is logged with its Password key removed, so a string
                // holding User ID and Password is logged with only User ID. With no transaction,
                // each statement commits on its own, which BACKUP, RESTORE and ALTER DATABASE
                // need. When throw_exceptions is false, a failure returns null.
                if (!String.IsNullOrEmpty(_sqlConnection.ConnectionString))
                {
                    SqlConnectionStringBuilder logBuilder = new SqlConnectionStringBuilder(_sqlConnection.ConnectionString);
                    logBuilder.Remove("Password");
                    Logger.AppendToLogFile("ExecuteScalarNoTran connection string: " + logBuilder.ConnectionString, System.Diagnostics.TraceLevel.Info);
                }
                _sqlCommand.CommandText = aSQLStatement;
                _sqlCommand.CommandType = CommandType.Text;

                ret = _sqlCommand.ExecuteScalar();
            }
            catch (Exception e)
            {
                if (throw_exceptions) throw e;
            }
            finally
            {
                DisconnectAfterExecute();
            }

            return ret;
        }

        public static SqlDataReader ExecuteReaderNoTran(DatabaseConfig db, string aSQLStatement, bool throw_exceptions)
        {
            SqlDataReader ret = null;

            try
            {
				ConnectForExecute(db);
				_sqlCommand.CommandText = aSQLStatement;
				_sqlCommand.CommandType = CommandType.Text;

				// The shared connection stays open for the returned reader, and the caller must
				// pass that reader to CloseReader, which also disconnects. When throw_exceptions
				// is false, a failure returns null without disconnecting; CloseReader(null) still
				// disconnects.
				ret = _sqlCommand.ExecuteReader();  
            }
            catch (Exception e)
            {
                if (throw_exceptions) throw e;
            }

            return ret;
        }
        #endregion  Snapshot Loading

		#region Fingerprints
		public static void CreateFingerprints(DatabaseConfig db)
		{
			Logger.In();
            string statement = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.create_fingerprints.sql");
			// Runs create_fingerprints.sql in one transaction against the application database.
			_connectionBuilderDatabase = db.ASMDatabase;
            SingleShotExecuteScript(db, statement, "create_fingerprints.sql");
			Logger.Out();
		}
		#endregion Fingerprints

		#region Action Presets
		public static void CreateActionPresets(DatabaseConfig db)
		{
			using (Transaction tran = new Transaction(new DBConfiguration(db)))
			{
				try
				{
					tran.BeginTran(true);

					// Everything here shares one transaction: the base presets, the per-module
					// joins, the post script and the zh-CN presets are all rolled back together if
					// any step fails. Each XML file is turned into SQL by an embedded XSLT and
					// then split into statements at GO lines.
					string[] filenames = { "action_presets.xml" };
					string[] transforms = { Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.action_presets_to_sql.xslt") };
					for (int i = 0; i < filenames.Length; i++)
					{
						string sql = TransformXmlToSql(Path.Combine(GetRuleModulePath(), filenames[i]), transforms[i]);
						tran.CreateCommand();
						tran.Cmd.CommandType = CommandType.Text;

						// The split uses the exact text CRLF GO CRLF, so GO must stand alone on a
						// line with Windows line endings. For A CRLF GO CRLF B this gives A and B,
						// and empty pieces are dropped.
						string[] statements = sql.Split(new string[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries);
						foreach (string s in statements)
						{
							tran.Cmd.CommandText = s;
							tran.Cmd.ExecuteNonQuery();
						}
					}

					string actionpresetjoins_transform = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.rule_action_presets_to_sql.xslt");

					string[] rule_module_presets = Directory.GetFiles(GetRuleModulePath(), "*.xml");

					foreach (string rule_module_preset in rule_module_presets)
					{
						// Only the second line of each XML file in the rule module folder is
						// inspected. Files whose second line holds <RuleModuleXML> get their
						// preset joins generated with the joins XSLT.
						var sr = File.OpenText(rule_module_preset);
						sr.ReadLine();
						string save_to_sql_file = sr.ReadLine();
						sr.Close();

						if (save_to_sql_file.Contains("<RuleModuleXML>"))
						{
							ExecuteInTran(tran, TransformXmlToSql(rule_module_preset,
								actionpresetjoins_transform));
						}
					}

					ExecuteInTran(tran, Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.post_rule_action_presets.sql"));

					string[] filenamesOfActionPresetsInChinese = { "action_presets_zh-CN.xml" };
					
					string[] transformsActionPresetsInChinese = { Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.action_presets_globalization_to_sql.xslt") };

						// The zh-CN presets are applied last, after the post script, using the
						// globalisation XSLT and the same GO splitting.
						for (int i = 0; i < filenamesOfActionPresetsInChinese.Length; i++)
					{
							string sql = TransformXmlToSql(Path.Combine(GetRuleModulePath(), filenamesOfActionPresetsInChinese[i]), transformsActionPresetsInChinese[i]);
						tran.CreateCommand();
						tran.Cmd.CommandType = CommandType.Text;

						string[] statements = sql.Split(new string[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries);
						foreach (string s in statements)
						{
							tran.Cmd.CommandText = s;
							tran.Cmd.ExecuteNonQuery();
						}
					}


					tran.CommitTran();
				}
				catch (Exception e)
				{
					tran.RollbackTran();
					throw e;
				}
			}


		}

		private static string TransformXmlToSql(string xml_path_file, string transform_xsl)
		{
			var doc = new XmlDocument();
			// XmlResolver is null, so external references in the input are not fetched while it
			// loads. The XSLT is compiled from the embedded text, and its output is collected in
			// memory and returned as the SQL text.
			doc.XmlResolver = null;
			doc.Load(xml_path_file);
			var transForm = new XmlDocument();
			transForm.LoadXml(transform_xsl);

			var xsl = new System.Xml.Xsl.XslCompiledTransform();
			xsl.Load(new XmlNodeReader(transForm));

			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			XmlWriter writer = new XmlTextWriter(sw);

			xsl.Transform(doc, new System.Xml.Xsl.XsltArgumentList(), writer);
			return sb.ToString();
		}

		private static void ExecuteInTran(Transaction tran, string big_sql_script)
		{
            // Runs each GO-separated statement on the transaction's command, so all of them share
            // that transaction; the command must already exist on tran.
            string[] statements = big_sql_script.Split(new string[] {"\r\nGO\r\n"}, StringSplitOptions.RemoveEmptyEntries);
		    foreach (string s in statements)
		    {
		        tran.Cmd.CommandText = s;
		        tran.Cmd.ExecuteNonQuery();
		    }
		}
		#endregion Action Presets

		#region Reporting Platform

		public static void CreateReportingRepository(DatabaseConfig db)
		{
			try
			{
				string noiseline = String.Empty;

				ConfigureReportingRepository(db);

				int[] preupgradeattributes = GetDatabaseVersionArray(db);

				int[] postupgradeattributes = {6, 0, 0, 17};

				//if databaseversion is lower than 6.0.0.17 update reporting repository
                if (BriveTor.ASM.Common.Version.IsLower(preupgradeattributes, postupgradeattributes) &&
					TestDatabaseConnection(db.ASMDatabase, db, out noiseline, TestConnectionNoise.Loud))
				{
					PopulateReportingRepository(db);
				}
				
				if (preupgradeattributes[0] < 6 && TestDatabaseConnection(db.ASMDatabase, db, out noiseline, TestConnectionNoise.Loud))
				{
					CreateDefaultModuleImageCombinations(db);
				}
			}
			catch (Exception e)
			{
				// The rethrown ASMException carries the original message, with the original's own
				// inner exception rather than the original exception itself.
				var exception = new Common.Exceptions.ASMException(e.Message.ToString(), e.InnerException);
				throw exception;
			}
		}

		public static void PrepareReportingData(DatabaseConfig db)
		{
			try
			{
				Transaction dal_tran;
				Common.BusinessLogic.Transaction bol_tran;

				GetTransactions(db, out dal_tran, out bol_tran);

				Logger.In();
				// Setting _connectionBuilderDatabase affects only later shared executions. The
				// work itself runs through the business transaction and is given the current
				// version array.
				_connectionBuilderDatabase = db.ASMDatabase;

				BusinessLogic.ReportingRepository report = new BusinessLogic.ReportingRepository();

				bol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Chained);
                report.PrepareReportingData(bol_tran, GetDatabaseVersionArray(db));
				bol_tran.CommitTran();
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				Logger.Out();
			}
		}

		private static void ConfigureReportingRepository(DatabaseConfig db)
		{
			try
			{
				Transaction dal_tran;
				Common.BusinessLogic.Transaction bol_tran;

				GetTransactions(db, out dal_tran, out bol_tran);

				Logger.In();
				_connectionBuilderDatabase = db.ASMDatabase;

				BusinessLogic.ReportingRepository report = new BusinessLogic.ReportingRepository();

				bol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Chained);

				report.ValidateRepository(bol_tran, false);

				bol_tran.CommitTran();
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				Logger.Out();
			}
		}

		private static void PopulateReportingRepository(DatabaseConfig db)
		{
			Logger.Info("Started repository population");

            BusinessLogic.ServiceHelper helper = new BusinessLogic.ServiceHelper(new DBConfiguration(db), false,
                                                                                 "DBINSTALLER");
            helper.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Chained);

			// The query yields 0 when a db_version row has major 6 and revision 2, and 1
			// otherwise. A result of 0 returns at once without populating.
			helper.Transaction.DBL_Transaction.Cmd.CommandText = "select case (select 1 from db_version where major = 6 and revision = 2) when 1 then 0 else 1 end";
			var SnapDatabase = Convert.ToBoolean(helper.Transaction.DBL_Transaction.Cmd.ExecuteScalar());

            if (!SnapDatabase) return;

            // A rule module manager is created for this transaction, every rule module and every
            // sticky application is read, and a ReportDataGenerator is built for each module the
            // manager returns; modules it returns null for are skipped. After the commit, the
            // whole reporting repository is regenerated.
            Singleton<BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManagers>.Instance.CreateRuleModuleManager(true,
                                                                                                           helper.
                                                                                                               Transaction,
                                                                                                           true,
                                                                                                           true,
                                                                                                           new
                                                                                                               BusinessLogic.
                                                                                                               LicenseClientFactory
                                                                                                               ());

            List<BusinessLogic.Objects.RuleModule> rule_modules =
                BusinessLogic.RuleModule.ReadAll(helper.Transaction, "Administrator");
            BusinessLogic.RuleModuleArchitecture.Rules.RuleModule[] runner =
                new BusinessLogic.RuleModuleArchitecture.Rules.RuleModule[rule_modules.Count];

		    DEL.EntityLayer.asm_application[] entApps = DEL.EntityLayer.asm_application.RetrieveAllStickyApps(helper.Transaction);

            var apps = new List<DEL.EntityLayer.asm_application>();
            var appids = new List<Common.BusinessLogic.ApplicationId>();

            #region creates list of all the applications
            foreach (DEL.EntityLayer.asm_application entApp in entApps)
		    {
		        BusinessLogic.Application tempApp = new BusinessLogic.Application(helper.Transaction, entApp);
		        apps.Add(tempApp.DELEntity);
                appids.Add(tempApp.ApplicationId);
		    }
            #endregion
            
			for (int i = 0; i < rule_modules.Count; ++i)
			{
                runner[i] =
                    Singleton<BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManagers>.Instance.GetRuleModuleManager(
                        helper.Transaction.DBL_Transaction.DBConfiguration.Identifier).GetRuleModule(
                        rule_modules[i].Identifier);
                if (runner[i] != null)
                {
                    BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator generator =
                        new BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator(helper.Transaction, runner[i],
                                                                                           System.Globalization.
                                                                                               CultureInfo.CurrentCulture,
                                                                                           apps,
                                                                                           null,
                                                                                           appids,
                                                                                           null,
                                                                                           null,
                                                                                           BusinessLogic.OSSnapshot.
                                                                                               RetrieveDeprecatedDeltaMappingsFromModule
                                                                                               (helper.Transaction,
                                                                                                runner[i].Identifier.
                                                                                                    ToString()));
                }			        
			}
            helper.CommitTran();
		    BusinessLogic.ReportExtractor.RegenerateReportingRepository(helper, null);

            Logger.Info("Finished repository population");
		    
		}

		private static void CreateDefaultModuleImageCombinations(DatabaseConfig db)
		{
			Transaction dal_tran;
			Common.BusinessLogic.Transaction tran;

			GetTransactions(db, out dal_tran, out tran);
			List < BriveTor.ASM.BusinessLogic.Objects.ImageConfigurationProfile > imageConfigurationProfile = new List < BriveTor.ASM.BusinessLogic.Objects.ImageConfigurationProfile > ();
			imageConfigurationProfile = BusinessLogic.Platform.GetImageConfigurationProfiles(tran);
			bool defaultProfileUpdated = false;
			
			foreach (BriveTor.ASM.BusinessLogic.Objects.ImageConfigurationProfile profile in imageConfigurationProfile)
			{
				// Only profiles named exactly default, compared case-sensitively, are updated with
				// defaults. The transactions are created but not begun here.
				if (profile.Name.Equals("default"))
				{
					BusinessLogic.Platform.UpdateProfileWithDefaults(tran, profile);
					defaultProfileUpdated = true;
				}
			}
			
			int profilecount = imageConfigurationProfile.Count;
		}

        #endregion
        public static bool CanProceedWithInstallation(DatabaseConfig db, bool sql_login, string username, string password, string db_name, ref bool db_exists, UserType user_type, out string message)
        {
            // The checks run in stages, and each problem found adds a line to builder; the result
            // is true only when builder stays empty. The shared _connectionBuilder is replaced
            // here with the chosen credentials and keeps them after the call, so later shared
            // executions reuse them until GrantLogin clears it.
            bool bOk = true;
            message = String.Empty;

            /// 
            /// Create the credentials based on the sql_login variable.
            /// 
            _connectionBuilder = CreateConnectionString(db);

            // Three credential cases follow. A SQL login with a non-empty name uses SQL
            // authentication. A non-empty name without sql_login uses integrated security while
            // impersonating that account. A null name uses the current process identity. An empty
            // name matches none of them, so the config's own credentials stay in place and login
            // remains null.
            Impersonator impersonator = null;

            string login = null;

            /// 
            /// Use Sql Login.
            ///

            if (sql_login && username != null && username.Length > 0)
            {
                _connectionBuilder.IntegratedSecurity = false;
                _connectionBuilder.UserID = username;
                _connectionBuilder.Password = password;
                login = username;
            }
            /// 
            /// Use Windows Authentication
            ///
            else if (username != null && username.Length > 0)
            {
                _connectionBuilder.IntegratedSecurity = true;
                _connectionBuilder.UserID = username;
                _connectionBuilder.Password = password;

                impersonator = new Impersonator(username, password);
                login = WindowsIdentity.GetCurrent().Name;
            }
            else if (username == null)
            {
                _connectionBuilder.IntegratedSecurity = true;
                _connectionBuilder.UserID = "";
                _connectionBuilder.Password = "";
                login = WindowsIdentity.GetCurrent().Name;
            }

            /// 
            /// Get the information for Server,Folder and Login Info
            /// 
            string SQL_INFORMATION = Resource.GetStringResource("BriveTor.ASM.SystemCheck.Files.sql_server_info.sql");

            // The resource script is filled in with the database name and login as quote-doubled
            // literals. It must return three result sets in this order: server version, the target
            // database's properties, and the login's permission flags.
            SQL_INFORMATION = SQL_INFORMATION.Replace("{DBNAME}", EscapeSqlLiteral(db_name));
            SQL_INFORMATION = SQL_INFORMATION.Replace("{LOGIN}", EscapeSqlLiteral(login));

            StringBuilder builder = null;
            SqlDataReader reader = null;

            builder = new StringBuilder();

            try
            {
                reader = ExecuteReader(db, SQL_INFORMATION, true, impersonator);

                // A null reader means ExecuteReader swallowed an error, and the method fails
                // without a message.
                if (reader == null) return false;

                if (reader.HasRows)
                {
                    /// Check our Version Number.
                    reader.Read();

                    string versionNo = reader.GetString(0);
                    // The first four numbers of the version string are taken. For example
                    // 9.00.3042.00 gives major 9, minor 0 and build 3042, which is below 4035 and
                    // adds the service pack notice, while major 10 passes both checks.
                    Regex versionNoRegEx = new Regex(@"(\d+)\.(\d+)\.(\d+)\.(\d+)");
                    Match versionNoMatch = versionNoRegEx.Match(versionNo);

                    if (versionNoMatch.Success)
                    {
                        int major = int.Parse(versionNoMatch.Groups[1].Value);
                        int minor = int.Parse(versionNoMatch.Groups[2].Value);
                        int build = int.Parse(versionNoMatch.Groups[3].Value);

                        int.Parse(versionNoMatch.Groups[4].Value);

                        if (major < 9)
                        {
                            builder.Append("BriveTor requires SQL Server 2005 and above");
                        }
                        else if (major == 9 && minor == 0 && build < 4035)
                        {
                            builder.Append("SQL Server 2005 should be on service pack 3 !");
                        }
                    }

                    // NextResult is called only when the version set had rows. If that set was
                    // empty, the database checks below read the same empty set and report the
                    // database as absent.
                    reader.NextResult();
                }

                /* 
                * DB Existance checks.
                */
                if (!reader.HasRows)
                {
                    // No rows in the properties set means the database does not exist. db_exists
                    // is passed by ref so the caller learns this.
                    db_exists = false;
                }
                else
                {
                    db_exists = true;

                    reader.Read();

                    // Columns are read by position and type: a byte compatibility level, the
                    // collation, the user access text, a read-only bit and the status text.
                    byte compatibility_level = reader.GetByte(0);
                    string collation = reader.GetString(1);
                    string access = reader.GetString(2);
                    bool read_only = reader.GetBoolean(3);
                    string status = reader.GetString(4);

                    reader.GetString(5);

                    /*
                     * Compatibility level should be 90 or above
                     */
                    if (compatibility_level < 90)
                    {
                        builder.Append("the database is compatible with SQL Server 2005 or above.");
                        builder.AppendLine();
                    }

                    /*
                     * Collation should be latin1_general_ci_as
                     */
                    if (String.Compare(collation, "Latin1_General_CI_AS", true) != 0)
                    {
                        // Collation, user access and status are compared ignoring case, so
                        // latin1_general_ci_as passes the collation check.
                        builder.AppendFormat("the database collation is set to [{0}], ideally it should be [Latin1_General_CI_AS]", collation);
                        builder.AppendLine();
                    }

                    /*
                     * Should be multi user
                     */
                    if (String.Compare(access, "MULTI_USER", true) != 0)
                    {
                        builder.AppendFormat("the database user access is set to [{0}], ideally it should be [MULTI_USER]", access);
                        builder.AppendLine();
                    }

                    /*
                     * Should be writeable
                     */
                    if (read_only)
                    {
                        builder.Append("the database needs to be writable, it is currently read only");
                        builder.AppendLine();
                    }

                    /*
                     * Status should be online
                     */
                    if (String.Compare(status, "ONLINE", true) != 0)
                    {
                        builder.AppendFormat("the database status is set to [{0}], ideally it should be [ONLINE]", status);
                        builder.AppendLine();
                    }
                }

                /* 
                * Permission Checks
                */
                bool might_be_sysadmin = false;
                bool can_create_dbs = false;
                bool can_bulkadmin = false;
                bool is_securityadmin = false;

                // Permission flags arrive as ints, where 1 means yes.
                if ((reader.NextResult()) && (reader.HasRows))
                {
                    if (reader.Read() == true)
                    {
                        string name = reader.GetString(0);

                        might_be_sysadmin = (reader.GetInt32(1) == 1);
                        can_create_dbs = (reader.GetInt32(2) == 1);
                        can_bulkadmin = (reader.GetInt32(3) == 1);
                        is_securityadmin = (reader.GetInt32(4) == 1);

                        // Installing means the Installer user type with no existing database. That
                        // case needs sysadmin, or dbcreator, bulkadmin and securityadmin together;
                        // any other case needs sysadmin or bulkadmin. For example, an installer
                        // login with dbcreator and bulkadmin but not securityadmin fails and gets
                        // the securityadmin and sysadmin lines.
                        bool is_installing = (user_type == UserType.Installer && !db_exists);

                        bool checks_ok = is_installing ?
                            (might_be_sysadmin || (can_create_dbs && can_bulkadmin && is_securityadmin)) :
                            (might_be_sysadmin || (can_bulkadmin));

                        if (checks_ok == false)
                        {
                            if (can_create_dbs == false && is_installing)
                            {
                                builder.Append("the installing login needs to be in the [dbcreator] server role");
                                builder.AppendLine();
                            }
                            if (can_bulkadmin == false)
                            {
                                builder.Append("the login needs to be in the [bulkadmin] server role");
                                builder.AppendLine();
                            }
                            if (is_securityadmin == false && is_installing)
                            {
                                builder.Append("the installing login needs to be in the [securityadmin] server role");
                                builder.AppendLine();
                            }

                            builder.Append("alternately the login can be in the [sysadmin] server role which covers the above");
                            builder.AppendLine();
                        }
                    }
                }

                /*
                 * Check can connect to the database
                 */
                CloseReader(reader); reader = null;

                // The reader and the shared connection are closed first. For an existing database,
                // a separate open against it then proves the login can reach it; a failure adds
                // its text to the report, and the catalog is set back to master.
                if (db_exists)
                {
                    try
                    {
                        #region Use Main DB
                        _connectionBuilderDatabase = db.ASMDatabase;
                        ConnectForExecute(db);
                        #endregion Use Main DB
                    }
                    catch (Exception e)
                    {
                        builder.AppendFormat("the login [{0}] has to be able to connect to database [{1}],", login, db_name);
                        builder.AppendLine();
                        builder.AppendLine();
                        builder.AppendLine("The error is ...");
                        builder.AppendLine();
                        builder.AppendLine(e.Message);
                        builder.AppendLine();
                    }
                    finally
                    {
                        DisconnectAfterExecute();

                        #region Use Master
                        _connectionBuilderDatabase = "master";
                        #endregion Use Master
                    }
                }
            }
            catch (Exception e)
            {
                // An unexpected error adds its own text only when no problem has been recorded
                // yet, so it does not get mixed in with earlier findings.
                if (builder.Length == 0)
                {
                    builder.AppendFormat("An error occurred while trying to test the permissions for Login [{0}].", login);
                    builder.AppendLine();
                    builder.AppendLine();
                    builder.AppendLine("The error is ...");
                    builder.AppendLine();
                    builder.AppendLine(e.Message);
                    builder.AppendLine();
                }
            }
            finally
            {
				if (impersonator != null) impersonator.Undo();
            }

            /// 
            /// Check whether we have a valid configuration.
            /// 
            if (builder.Length > 0)
            {
                // A heading naming the database is placed in front of the findings, and any
                // finding makes the result false.
                builder.Insert(0, String.Format("The BriveTor Configuration Wizard has found some problems that need resolving for database [{0}] ...\r\n\r\n", db_name));
                bOk = false;
            }

            /// Set back to how we started off.
            if (db_exists)
            {
                // When the database exists, later shared executions target it.
                _connectionBuilderDatabase = db.ASMDatabase;
            }

            message = builder.ToString();
            return bOk;
        }

        public static SqlDataReader ExecuteReader(DatabaseConfig db, string aSQLScript, bool hide_errors, Impersonator impersonator)
        {
            SqlDataReader ret = null;

            // Each call appends to a new log file from GetLogPath, which is closed on return while
            // the reader stays open on the shared connection. Impersonation covers only opening
            // the connection and starting the reader, and is undone before returning. Every error
            // is swallowed and gives a null reader; when hide_errors is false, a SQL error is
            // first logged and shown in a message box.
            using (StreamWriter log = File.AppendText(GetLogPath()))
            {
                log.WriteLine(">> {0} : Executing", DateTime.Now.ToString("u"));
                log.WriteLine(aSQLScript);

                try
                {
                    try
                    {
                        if (impersonator != null) impersonator.Impersonate();
                        ConnectForExecute(db);

                        _sqlCommand.CommandText = aSQLScript;
                        _sqlCommand.CommandType = CommandType.Text;

                        ret = _sqlCommand.ExecuteReader();
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        if (impersonator != null) impersonator.Undo();
                    }
                }
                catch (SqlException sqlException)
                {
                    if (!hide_errors)
                    {
                        log.WriteLine(">> {0} : !! Query Failed !!", DateTime.Now.ToString("u"));
                        log.WriteLine(">> {0} : Reason ... ", DateTime.Now.ToString("u"));
                        log.WriteLine(sqlException.Message);

                        StringBuilder messageBuilder = new StringBuilder();
                        messageBuilder.AppendLine("Recieved an exception");
                        messageBuilder.AppendLine("[");
                        messageBuilder.AppendLine(sqlException.Message);
                        messageBuilder.AppendLine("]");
                        messageBuilder.AppendLine();

                        Logger.Warning("ExecuteReader attempted SQL statement [{0}]", aSQLScript);
                        Logger.Exception("ExecuteScript failed", sqlException);

                        MessageBox.Show(messageBuilder.ToString(), "Errors executing SQL Script", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Logger.Exception("ExecuteScript failed", sqlException);
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception("ExecuteScript failed", e);
                }
                finally
                {
                    log.WriteLine(">> {0} : Executed Successfully", DateTime.Now.ToString("u"));
                }
            }

            return ret;
        }

        public static void CloseReader(SqlDataReader reader)
        {
            // Disconnects even for a null or already closed reader, so it is the single cleanup
            // call after ExecuteReader or ExecuteReaderNoTran.
            if (reader != null && !reader.IsClosed) reader.Close();
            DisconnectAfterExecute();
        }

        private static string GenerateErrorMessage(Exception ex, string messageTitle)
        {
            // Builds the title, a blank line, the exception message and, when one exists, the
            // inner exception's message under its own heading, ending with a blank line.
            var messageBuilder = new StringBuilder();

            messageBuilder.AppendLine(messageTitle);
            messageBuilder.AppendLine();
            messageBuilder.AppendLine("Error Message:");
            messageBuilder.AppendLine(ex.Message);

            if (ex.InnerException != null)
            {
                messageBuilder.AppendLine();
                messageBuilder.AppendLine("This error was caused by the following:");
                messageBuilder.AppendLine(ex.InnerException.Message);

            }
            messageBuilder.AppendLine();

            return messageBuilder.ToString();
        }

        #region Database Version / Upgrade Checks

        public static bool NeedsUpgrading(DatabaseConfig databaseConfig)
        {
            var dbVersion = GetDatabaseVersion(databaseConfig);
            if (dbVersion == null)
            {
                throw new UnableToObtainDatabaseVersion();
            }
            var expectedVersion = String.Format("{0}.{1}.{2}.{3}", 
                DEL.EntityLayer.Library.DBVersion[0], 
                DEL.EntityLayer.Library.DBVersion[1], 
                DEL.EntityLayer.Library.DBVersion[2],
                DEL.EntityLayer.Library.DBVersion[3]);

            if (!dbVersion.Equals(expectedVersion))
            {
                return true;
            }

            return false;
        }
        public static bool UpgradeNeedsReLicensing(DatabaseConfig databaseConfig)
        {
            // Returns false for every config.
            return false;
        }
        #endregion
    }
}
