/*
 * Holds server and database settings: database and SQL server instance names, the SQL user,
 * license server, rule module and SQL script directories, an instance identifier and several
 * timeouts. Every field starts at null or 0 and is filled through its setter.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class Config
	{
		public Config()
		{ }

		private string _asmdatabase;
		public string ASMDatabase
		{
			get { return _asmdatabase; }
			set { _asmdatabase = value; }
		}

		/// <summary>
		/// The timeouts are plain ints with no unit or range check here, and an unassigned one
		/// reads as 0.
		/// </summary>
		private int _bulkcopytimeout;
		public int BulkCopyTimeout
		{
			get { return _bulkcopytimeout; }
			set { _bulkcopytimeout = value; }
		}

		private string _instanceidentifier;
		public string InstanceIdentifier
		{
			get { return _instanceidentifier; }
			set { _instanceidentifier = value; }
		}

		private string _licenseserver;
		public string LicenseServer
		{
			get { return _licenseserver; }
			set { _licenseserver = value; }
		}

		private string _rulemoduledir;
		public string RuleModuleDir
		{
			get { return _rulemoduledir; }
			set { _rulemoduledir = value; }
		}

		private string _serverinstance;
		public string ServerInstance
		{
			get { return _serverinstance; }
			set { _serverinstance = value; }
		}

		private int _sqllongrunningtimeout;
		public int SQLLongRunningTimeout
		{
			get { return _sqllongrunningtimeout; }
			set { _sqllongrunningtimeout = value; }
		}

		private int _sqlquerytimeout;
		public int SQLQueryTimeout
		{
			get { return _sqlquerytimeout; }
			set { _sqlquerytimeout = value; }
		}

		private string _sqlscriptsdir;
		public string SQLScriptsDir
		{
			get { return _sqlscriptsdir; }
			set { _sqlscriptsdir = value; }
		}

		/// <summary>
		/// SQLTimeout, SQLQueryTimeout and SQLLongRunningTimeout are three separate values; nothing
		/// here derives one from another.
		/// </summary>
		private int _sqltimeout;
		public int SQLTimeout
		{
			get { return _sqltimeout; }
			set { _sqltimeout = value; }
		}

		private string _sqluser;
		public string SQLUser
		{
			get { return _sqluser; }
			set { _sqluser = value; }
		}
	}
}
