/*
 * Reads application usage rows from a SQL Server database and turns them into
 * discovered-application objects, handed out in batches. The constructor can start the query at
 * once; otherwise the first GetNextApplications call starts it. The query runs asynchronously, and
 * one reader is then kept across calls, so each batch continues from the row where the last one
 * stopped. A batch shorter than requested marks the end of the rows and releases the reader,
 * command and connection, and Dispose releases whatever is still held.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    public class LakesideConnector : IDiscoverApplications, IDisposable
    {
        /// <summary>
        /// Only the fields read below are used: the server and database name, the connection
        /// factory and SQLTimeout.
        /// </summary>
        private LakesideSettings _settings;
        private IAsyncResult _cmd_result;
        private SqlCommand _cmd;
        private SqlDataReader _reader;
        private SqlConnection _connection;
        private String _instance;

        /// <summary>
        /// With preFetchData true the query starts during construction, so it can run while the
        /// caller does other work before asking for the first batch.
        /// </summary>
        public LakesideConnector(LakesideSettings settings, bool preFetchData)
        {
            _settings = settings;
            _instance = _settings.ServerName + ":" + _settings.Database;
            _connection = _settings.GetConnection();
            if (preFetchData)
            {
                fetchData();
            }
        }

        /// <summary>
        /// Requires a closed connection. CloseConnection makes disposing the reader also close the
        /// connection.
        /// </summary>
        private void fetchData()
        {
            _connection.Open();
            _cmd = _connection.CreateCommand();
            _cmd.CommandText = GetApplicationsCommandString;
            _cmd.CommandType = CommandType.Text;
            _cmd_result = _cmd.BeginExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Only checks that the connection can be opened and leaves it closed again; any error from
        /// Open reaches the caller. An already opened connection is left alone.
        /// </summary>
        public void attemptConnect()
        {
            if (_connection.State != ConnectionState.Closed) return;
            try
            {
                _connection.Open();
            }
            finally
            {
                if (_connection.State == ConnectionState.Open) _connection.Close();
            }
        }

        /// <summary>
        /// Returns at most count applications. For example, with 120 rows and count 50, calls
        /// return 50, 50 and then 20, and that third call releases the resources.
        /// </summary>
        public IList<IDiscoveredApplication> GetNextApplications(int count)
        {
            if (_reader == null)
            {
                if (_cmd_result == null) fetchData();
                // A wait that runs past SQLTimeout cancels the command and throws instead of
                // returning a partial batch.
                if (!_cmd_result.AsyncWaitHandle.WaitOne(_settings.SQLTimeout))
                {
                    _cmd.Cancel();
                    throw new ApplicationException(string.Format("The query took too long: {0} seconds", _settings.SQLTimeout.TotalSeconds));
                }
                _reader = _cmd.EndExecuteReader(_cmd_result);
            }

            List<IDiscoveredApplication> retval = new List<IDiscoveredApplication>(count);

            while (retval.Count < count && _reader.Read())
            {
                LakesideDiscoveredApplication app = new LakesideDiscoveredApplication();
                // Column positions come from the query's column names, so renaming a column in the
                // SQL resource breaks these lookups.
                var colName_manufacturer = _reader.GetOrdinal("manufacturer");
                var colName_name = _reader.GetOrdinal("name");
                var colName_version = _reader.GetOrdinal("version");
                var colName_PackageGUID = _reader.GetOrdinal("PACKAGEGUID");
                var colName_InstallGUID = _reader.GetOrdinal("INSTALLGUID");

                var colName_discovered_machines = _reader.GetOrdinal("discovered_machines");
                var colName_installed_machines = _reader.GetOrdinal("installed_machines");
                var colName_installed_machines_percent = _reader.GetOrdinal("installed_machines_percent");
                var colName_active_machines = _reader.GetOrdinal("active_machines");
                var colName_active_machines_percent = _reader.GetOrdinal("active_machines_percent");
                var colName_discovered_users = _reader.GetOrdinal("discovered_users");
                var colName_active_users = _reader.GetOrdinal("active_users");
                var colName_active_users_percent = _reader.GetOrdinal("active_users_percent");
                var colName_total_uses = _reader.GetOrdinal("total_uses");
                var colName_uses_per_year = _reader.GetOrdinal("uses_per_year");
                var colName_uses_per_month = _reader.GetOrdinal("uses_per_month");
                var colName_uses_per_day = _reader.GetOrdinal("uses_per_day");
                var colName_first_use = _reader.GetOrdinal("first_use");
                var colName_last_use = _reader.GetOrdinal("last_use");

                app.Manufacturer = _reader.IsDBNull(colName_manufacturer) ? null : _reader.GetString(colName_manufacturer);
                app.Name = _reader.IsDBNull(colName_name) ? null : _reader.GetString(colName_name);
                app.Version = _reader.IsDBNull(colName_version) ? null : _reader.GetString(colName_version);
                app.InstallGUID = _reader.IsDBNull(colName_InstallGUID) ? null : _reader.GetGuid(colName_InstallGUID).ToString();
                app.PackageGUID = _reader.IsDBNull(colName_PackageGUID) ? null : _reader.GetGuid(colName_PackageGUID).ToString();

                // These two columns arrive as decimals and are cast to int, which drops any
                // fractional part.
                app.DiscoveredMachines = (int)_reader.GetDecimal(colName_discovered_machines);
                app.InstalledMachines = _reader.GetInt32(colName_installed_machines);
                app.InstalledMachinesPercent = _reader.GetInt32(colName_installed_machines_percent);
                app.ActiveMachines = _reader.GetInt32(colName_active_machines);
                app.ActiveMachinesPercent = _reader.GetInt32(colName_active_machines_percent);
                app.DiscoveredUsers = (int)_reader.GetDecimal(colName_discovered_users);
                app.ActiveUsers = _reader.GetInt32(colName_active_users);
                app.ActiveUsersPercent = _reader.GetInt32(colName_active_users_percent);
                app.TotalUses = _reader.GetInt32(colName_total_uses);
                app.UsesPerYear = _reader.GetInt32(colName_uses_per_year);
                app.UsesPerMonth = _reader.GetInt32(colName_uses_per_month);
                app.UsesPerDay = _reader.GetInt32(colName_uses_per_day);
                app.ActiveUsers = _reader.GetInt32(colName_active_users);
                app.FirstUse = _reader.IsDBNull(colName_first_use) ? (DateTime?)null : _reader.GetDateTime(colName_first_use);
                app.LastUse = _reader.IsDBNull(colName_last_use) ? (DateTime?)null : _reader.GetDateTime(colName_last_use);
                app.ActiveUsers = _reader.GetInt32(colName_active_users);

                // Joins the five fields with "|" before hashing; String.Join turns a null field
                // into an empty string. Changing the order or the separator changes every
                // identifier.
                app.UniqueIdentifier = Hash(new[] { app.Name, app.Manufacturer, app.Version, app.PackageGUID, app.InstallGUID });
                retval.Add(app);
            }

            // Read returned false before the batch filled, so the rows are used up.
            if (retval.Count < count)
            {
                try
                {
                    _reader.Dispose();
                    _reader = null;
                    _cmd.Dispose();
                    _cmd = null;
                    _connection.Dispose();
                    _connection = null;
                }
                catch { }
            }

            return retval;
        }
        public string SourceName { get { return "SysTrack"; } }
        public object Settings { get { return _settings; } }
        /// <summary>
        /// The null checks matter because GetNextApplications sets these fields to null once the
        /// rows are used up.
        /// </summary>
        public void Dispose()
        {
            if (_reader != null) _reader.Dispose();
            if (_cmd != null) _cmd.Dispose();
            if (_connection != null) _connection.Dispose();
        }

        /// <summary>
        /// Hashes the UTF-16 bytes of the joined string with SHA-256 and returns the 32-byte digest
        /// as a 44-character Base64 string.
        /// </summary>
        private String Hash(params String[] strings)
        {
            SHA256 hasher = SHA256.Create();
            String str = String.Join("|", strings);
            return Convert.ToBase64String(hasher.ComputeHash(Encoding.Unicode.GetBytes(str)));
        }

        /// <summary>
        /// The SQL text is loaded by resource name and must return every column that
        /// GetNextApplications reads.
        /// </summary>
        private String GetApplicationsCommandString
        {
            get { return ASM.Common.Resource.GetStringResource("BriveTor.LanroNia.Discovery.LakesideData.sql"); }
        }
    }
}
