using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	// Table [api_process]

	/// <summary>
	/// A persistable data object of type <c>api_process</c>
	/// </summary>
	[Serializable]
	public class api_process : Entity<api_process>
	{
		/// <summary>
		/// Script keys for this type, each resolved within Namespace by SqlScripts.GetSqlScript.
		/// </summary>
		static api_process()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 1048833;
			RetrieveSQL = 1049089;
			RetrieveAllSQL = 1049345;
			RetrieveByValAndSQL = 1049346;
			RetrieveByValOrSQL = 1049347;
			UpdateSQL = 1049601;
			DeleteSQL = 1049857;
		}
		
		/// <summary>
		/// Set or get the value of any primary key for the <c>Entity</c> object
		/// This attribute is not supported for this type of object and should not be set or called
		/// </summary>
		/// 
		public override int key_id { 
			// Keyed by the 64-bit process_id, so key_id always throws and long_key_id must be used
			// instead.
			get { throw new NotSupportedException(); } 	
			set { throw new NotSupportedException(); } 
		}
		
		/// <summary>
		/// Set or get the value of a primary key for the <c>Entity</c> object
		/// </summary>
		/// 
		/// <returns>64-bit integer value</returns>
		/// 
		public override long long_key_id {
			get { return process_id; } 	
			set { process_id = value; }
		}
		
		/// <summary>
		/// Primary key for this persisted class
		/// </summary>
		/// 
		[SqlField()]
		public long process_id {
			get { return m_process_id; } 
			set { m_process_id = value; SetProp("process_id"); } 
		}
		private long m_process_id  = 0;
		
		[SqlField()]
		public int session_id {
			get { return m_session_id; } 
			set { m_session_id = value; SetProp("session_id"); } 
		}
		private int m_session_id  = 0;
		
		[SqlField()]
		public DateTime start {
			get { return m_start; } 
			set { m_start = value; SetProp("start"); } 
		}
		/// <summary>
		/// start and end default to the current UTC time at construction. Each is read separately,
		/// so they may differ by a few ticks. ObjectFactory and Unmarshal overwrite both.
		/// </summary>
		private DateTime m_start  = DateTime.Now.ToUniversalTime();
		
		[SqlField()]
		public DateTime end {
			get { return m_end; } 
			set { m_end = value; SetProp("end"); } 
		}
		private DateTime m_end  = DateTime.Now.ToUniversalTime();
		
		[SqlField()]
		public int pid {
			get { return m_pid; } 
			set { m_pid = value; SetProp("pid"); } 
		}
		private int m_pid  = 0;
		
		[SqlField()]
		public Nullable<long> parent_id {
			get { return m_parent_id; } 
			set { m_parent_id = value; SetProp("parent_id"); } 
		}
		/// <summary>
		/// parent_id is null by default, and ObjectFactory maps a DBNull column to null.
		/// </summary>
		private Nullable<long> m_parent_id  = null;

		/// <summary>
		/// Constructor for the <c>Entity</c> object
		/// </summary>
		/// 
		public api_process()
			:
		base()
		{
		}

		/// <summary>
		/// Calculate the checksum of the table
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// <returns>string of this classes checksum</returns>
		///
		static public string Hash(Transaction aTran)
		{
			// CreateCommand prepares aTran.Cmd before it is used below.
			aTran.CreateCommand();
			// Scaling each checksum by 65536 keeps 16 bits of fraction through the integer AVG.
			// The mean of 3 and 4 would truncate to 3, but scaled it is 229376 (3.5 × 65536).
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
					"FROM [dbo].[api_process] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object obj = aTran.Cmd.ExecuteScalar();

			// An empty table averages to NULL, so the result is the string "null".
			if (DBNull.Value == obj )
				return "null";

			return obj.ToString();
		}

		/// <summary>
		/// Protected factory method object constructor
		/// </summary>
		/// <remarks>This factory method re-creates the <c>SQLEntity</c> object from a known good state (database)</remarks>
		/// <param name="aValues">Ordered list of parameters returned from the database</param>
		/// <returns>A fully populated <c>[api_process]</c> entity <c>api_process</c></returns>
		protected static api_process ObjectFactory(object[] aValues)
		{
			api_process entity = new api_process ();

			// These are unboxing casts: session_id and pid must arrive as int and the ids as long.
			// Only parent_id may be DBNull.
			entity.process_id = (long)aValues[0];
			entity.session_id = (int)aValues[1];
			entity.start = (DateTime)aValues[2];
			entity.end = (DateTime)aValues[3];
			entity.pid = (int)aValues[4];
			entity.parent_id = (aValues[5] == DBNull.Value) ? null : (Nullable<long>)(long)aValues[5];
	
			return entity;
		}
		
		/// <summary>
		/// Parameterize the database abstraction and marshal the prepared statment
		/// </summary>
		/// <remarks>The SQL statement contains replaceable parameters in the form @param that map to the actual data type</remarks>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected static void BindParams (Transaction aTran)
		{
			// The names must match the @ placeholders in the scripts. start and end are bound as
			// DbType.DateTime.
			EntityBase.BindParam	(aTran, "@process_id", DbType.Int64, 0);
			EntityBase.BindParam	(aTran, "@session_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@start", DbType.DateTime, 0);
			EntityBase.BindParam	(aTran, "@end", DbType.DateTime, 0);
			EntityBase.BindParam	(aTran, "@pid", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@parent_id", DbType.Int64, 0);
		}

		/// <summary>
		/// Marshal the <c>api_process</c> object to the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		///
		protected override void Marshal (Transaction aTran)
		{
			// Same positions as BindParams and ObjectFactory.
			Marshal (aTran, 0, process_id);
			Marshal (aTran, 1, session_id);
			Marshal (aTran, 2, start);
			Marshal (aTran, 3, end);
			Marshal (aTran, 4, pid);
			Marshal (aTran, 5, parent_id);
		}

		/// <summary>
		/// Unmarshal the <c>api_process</c> object from the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected override void Unmarshal (Transaction aTran)
		{
			// ref writes bypass the property setters, so SetProp is not called.
			base.Unmarshal (aTran, ref m_process_id, 0);
			base.Unmarshal (aTran, ref m_session_id, 1);
			base.Unmarshal (aTran, ref m_start, 2);
			base.Unmarshal (aTran, ref m_end, 3);
			base.Unmarshal (aTran, ref m_pid, 4);
			base.Unmarshal (aTran, ref m_parent_id, 5);
		}

		/// <summary>
		/// Retrieve all the <c>api_process</c> objects
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		public static api_process[] RetrieveAll(Transaction aTran)
		{
			// This replaces aTran.Cmd with a new command from the provider factory.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
