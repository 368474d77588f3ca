/*
 * Holds SQL Server connection settings that are saved as XML. The plain password is kept out of
 * the XML and travels as EncryptedPassword through TokenStore instead. The time spans are stored
 * as whole numbers through the Serialized properties, and GetConnection builds a connection that
 * uses either integrated or SQL authentication.
 */
using System;
using System.Xml.Serialization;

using System.Data.SqlClient;

namespace BriveTor.LanroNia.Discovery.Models
{
	[Serializable]
	public class LakesideSettings
	{
		public string ServerName { get; set; }
		public string Database { get; set; }
		public bool UseSQLAuthentication { get; set; }
		public string Username { get; set; }
		[XmlIgnore]
		public string Password { get; set; }

		static readonly TimeSpan _default_sqltimeout = TimeSpan.FromMilliseconds(300000); // 5 minutes
		TimeSpan _recent_period = TimeSpan.FromDays(30);
		[XmlIgnore]
		public TimeSpan RecentPeriod
		{
			get
			{
				// A zero period reads back as 30 days, but the field stays zero, so
				// SerializedRecentPeriod still writes 0.
				if( _recent_period.TotalDays == 0)
				{
					return TimeSpan.FromDays(30);
				}

				return _recent_period;
			}
			set
			{
				_recent_period = value;
			}
		}

		public int SerializedRecentPeriod
		{
			// The cast truncates, so 1.5 days is saved as 1.
			get { return (int)_recent_period.TotalDays; }
			set { _recent_period = TimeSpan.FromDays(value); }
		}

		public string EncryptedPassword
		{
			get { return Password == null?null:BriveTor.ASM.Common.TokenStore.Encrypt(Password); }
			set { Password = value == null?null:BriveTor.ASM.Common.TokenStore.Decrypt(value); }
		}

		public System.Data.SqlClient.SqlConnection GetConnection()
		{
			var css = new System.Data.SqlClient.SqlConnectionStringBuilder();

			css.DataSource = ServerName;
			css.InitialCatalog = Database;
			css.IntegratedSecurity = !UseSQLAuthentication;
			css.AsynchronousProcessing = true;

			// The user name and password are only added for SQL authentication.
			if (!css.IntegratedSecurity)
			{
				css.Password = Password;
				css.UserID = Username;
			}

			return new System.Data.SqlClient.SqlConnection(css.ToString());
		}

		private TimeSpan _sqltimeout = _default_sqltimeout;
		[XmlIgnore]
		public TimeSpan SQLTimeout
		{
			get
			{
				// Unlike RecentPeriod, a zero timeout is written back to the field as the default.
				if( _sqltimeout.TotalMilliseconds == 0)
				{
					_sqltimeout = _default_sqltimeout;
				}

				return _sqltimeout;
			}
			set
			{
				_sqltimeout = value;
			}
		}

		public int SerializedSQLTimeout
		{
			get { return (int)_sqltimeout.TotalMilliseconds; }
			set { _sqltimeout = TimeSpan.FromMilliseconds(value); }
		}
	}
}
