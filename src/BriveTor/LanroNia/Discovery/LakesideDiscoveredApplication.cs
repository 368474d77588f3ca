/*
 * Holds the figures gathered for one discovered application and fetches per-user and per-device
 * last-use lists for it from SQL Server. The properties are plain data. GetDetailsControl wraps
 * this object and the settings in a view model and returns the control that displays them.
 * UserNames and DeviceNames each open their own connection from LakesideSettings and run SQL text
 * looked up by resource name, with PackageGUID as a parameter. They map each row's name and
 * last_use columns into LastUsage items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    public class LakesideDiscoveredApplication : IDiscoveredApplication
    {
        #region Properties

        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public Int32 DiscoveredMachines { get; set; }
        public Int32 InstalledMachines { get; set; }
        public Int32 InstalledMachinesPercent { get; set; }
        public Int32 ActiveMachines { get; set; }
        public Int32 ActiveMachinesPercent { get; set; }
        public Int32 DiscoveredUsers { get; set; }
        public Int32 ActiveUsers { get; set; }
        public Int32 ActiveUsersPercent { get; set; }
        public Nullable<DateTime> FirstUse { get; set; }
        public Nullable<DateTime> LastUse { get; set; }
        public Int32 TotalUses { get; set; }
        public Int32 UsesPerYear { get; set; }
        public Int32 UsesPerMonth { get; set; }
        public Int32 UsesPerDay { get; set; }
        public String UniqueIdentifier { get; set; }
        public String Source { get; set; }

        /// <summary>
        /// settings must be a LakesideSettings, and any other type makes the cast throw
        /// InvalidCastException. parent_control is not used.
        /// </summary>
        public Control GetDetailsControl(Control parent_control, Object settings)
        {
            LakesideDiscoveredApplicationViewModel viewmodel = new LakesideDiscoveredApplicationViewModel(this, (LakesideSettings)settings);
            return new LakesideDiscoveredApplicationControl(viewmodel);
        }

        public String InstallGUID { get; set; }
        public String PackageGUID { get; set; }
        #endregion

        /// <summary>
        /// One row of a usage list; Name and LastUse hold null when the database value is NULL.
        /// </summary>
        public class LastUsage
        {
            public String Name {get; set; }
            public DateTime? LastUse { get; set; }
        }

        public List<LastUsage> UserNames(LakesideSettings settings)
        {
            List<LastUsage> list = new List<LastUsage>();
            using (SqlConnection connection = settings.GetConnection())
            {
                connection.Open();
                using (SqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = RecentUsersSQL;
                    cmd.Parameters.AddWithValue("@package_guid", this.PackageGUID);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var str = reader.GetOrdinal("name");
                            var dt = reader.GetOrdinal("last_use");
                            // A NULL last_use becomes an empty DateTime? rather than
                            // DateTime.MinValue.
                            LastUsage x = new LastUsage()
                                {
                                    Name = reader.IsDBNull(0) ? null : reader.GetString(str),
                                    LastUse = reader.IsDBNull(dt) ? new DateTime?() : reader.GetDateTime(dt)
                                };
                            list.Add(x);
                        }
                    }
                }
            }
            return list;
        }

        public List<LastUsage> DeviceNames(LakesideSettings settings)
        {
            List<LastUsage> list = new List<LastUsage>();
            using (SqlConnection connection = settings.GetConnection())
            {
                connection.Open();
                using (SqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = RecentDevicesSQL;
                    cmd.Parameters.AddWithValue("@recent_period", DateTime.UtcNow - settings.RecentPeriod);
                    cmd.Parameters.AddWithValue("@package_guid", this.PackageGUID);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var str = reader.GetOrdinal("name");
                            var dt = reader.GetOrdinal("last_use");
                            LastUsage x = new LastUsage()
                            {
                                Name = reader.IsDBNull(0) ? null : reader.GetString(str),
                                LastUse = reader.IsDBNull(1) ? new DateTime?() : reader.GetDateTime(dt)
                            };
                            list.Add(x);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The SQL text is fetched by resource name through Resource.GetStringResource on every
        /// access, not cached in a field.
        /// </summary>
        private String RecentUsersSQL
        {
            get
            {
                return Resource.GetStringResource("BriveTor.LanroNia.Discovery.LakesideApplicationUserData.sql");
            }
        }

        /// <summary>
        /// Same lookup as RecentUsersSQL, for the machine query used by DeviceNames.
        /// </summary>
        private String RecentDevicesSQL
        {
            get
            {
                return Resource.GetStringResource("BriveTor.LanroNia.Discovery.LakesideApplicationMachineInstallData.sql");
            }
        }
    }
}
