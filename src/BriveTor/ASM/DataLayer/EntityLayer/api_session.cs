using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	// Table [api_session]

	/// <summary>
	/// A persistable data object of type <c>api_session</c>
	/// </summary>
	[Serializable]
	public class api_session : Entity<api_session>
	{
		/// <summary>
		/// Script keys for this type, resolved within Namespace.
		/// </summary>
		static api_session()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 1114369;
			RetrieveSQL = 1114625;
			RetrieveAllSQL = 1114881;
			RetrieveByValAndSQL = 1114882;
			RetrieveByValOrSQL = 1114883;
			UpdateSQL = 1115137;
			DeleteSQL = 1115393;
		}
		
		/// <summary>
		/// Set or get the value of the primary key for the <c>Entity</c> object
		/// </summary>
		/// 
		public override int key_id {
			// key_id maps straight to the 32-bit session_id, so here it is usable, unlike on the
			// long-keyed entities.
			get { return session_id; } 	
			set { session_id = value; }
		}
		
		/// <summary>
		/// Primary key for this persisted class
		/// </summary>
		/// 
		[SqlField()]
		public int session_id {
			get { return m_session_id; } 
			set { m_session_id = value; SetProp("session_id"); } 
		}
		private int m_session_id  = 0;
		
		[SqlField()]
		public int sticky_application_id {
			get { return m_sticky_application_id; } 
			set { m_sticky_application_id = value; SetProp("sticky_application_id"); } 
		}
		private int m_sticky_application_id  = 0;
		
		[SqlField()]
		public string description {
			get { return m_description; } 
			set { m_description = value; SetProp("description"); } 
		}
		/// <summary>
		/// description starts null and is bound as a string parameter of size 512.
		/// </summary>
		private string m_description  = null;
		
		[SqlField()]
		public DateTime start {
			get { return m_start; } 
			set { m_start = value; SetProp("start"); } 
		}
		/// <summary>
		/// Both times default to the current UTC time, each read separately at construction.
		/// </summary>
		private DateTime m_start  = DateTime.Now.ToUniversalTime();
		
		[SqlField()]
		public DateTime end {
			get { return m_end; } 
			set { m_end = value; SetProp("end"); } 
		}
		private DateTime m_end  = DateTime.Now.ToUniversalTime();

		/// <summary>
		/// Constructor for the <c>Entity</c> object
		/// </summary>
		/// 
		public api_session()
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
			// CreateCommand must precede the use of aTran.Cmd.
			aTran.CreateCommand();
			// The 0x10000 scale keeps the fraction that AVG over BIGINT would drop: checksums 5
			// and 6 give 360448 (5.5 × 65536) rather than 5.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
					"FROM [dbo].[api_session] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object obj = aTran.Cmd.ExecuteScalar();

			// An empty table yields NULL and is reported as "null".
			if (DBNull.Value == obj )
				return "null";

			return obj.ToString();
		}

		/// <summary>
		/// Protected factory method object constructor
		/// </summary>
		/// <remarks>This factory method re-creates the <c>SQLEntity</c> object from a known good state (database)</remarks>
		/// <param name="aValues">Ordered list of parameters returned from the database</param>
		/// <returns>A fully populated <c>[api_session]</c> entity <c>api_session</c></returns>
		protected static api_session ObjectFactory(object[] aValues)
		{
			// Columns are read by position. The initializer goes through the setters, so SetProp
			// runs for each property.
			return new api_session()
			{
				session_id = (int)aValues[0],
				sticky_application_id = (int)aValues[1],
				description = (string)aValues[2],
				start = (DateTime)aValues[3],
				end = (DateTime)aValues[4],
			};
		}
		
		/// <summary>
		/// Parameterize the database abstraction and marshal the prepared statment
		/// </summary>
		/// <remarks>The SQL statement contains replaceable parameters in the form @param that map to the actual data type</remarks>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected static void BindParams (Transaction aTran)
		{
			// Only description carries a size (512); the fixed-width types pass 0.
			EntityBase.BindParam	(aTran, "@session_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@sticky_application_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@description", DbType.String, 512);
			EntityBase.BindParam	(aTran, "@start", DbType.DateTime, 0);
			EntityBase.BindParam	(aTran, "@end", DbType.DateTime, 0);
		}

		/// <summary>
		/// Marshal the <c>api_session</c> object to the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		///
		protected override void Marshal (Transaction aTran)
		{
			// Positions match BindParams and ObjectFactory.
			Marshal (aTran, 0, session_id);
			Marshal (aTran, 1, sticky_application_id);
			Marshal (aTran, 2, description);
			Marshal (aTran, 3, start);
			Marshal (aTran, 4, end);
		}

		/// <summary>
		/// Unmarshal the <c>api_session</c> object from the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected override void Unmarshal (Transaction aTran)
		{
			// Fields are filled by ref, so no SetProp call is made.
			base.Unmarshal (aTran, ref m_session_id, 0);
			base.Unmarshal (aTran, ref m_sticky_application_id, 1);
			base.Unmarshal (aTran, ref m_description, 2);
			base.Unmarshal (aTran, ref m_start, 3);
			base.Unmarshal (aTran, ref m_end, 4);
		}

		/// <summary>
		/// Retrieve all the <c>api_session</c> objects
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		public static api_session[] RetrieveAll(Transaction aTran)
		{
			// A new command replaces any previous aTran.Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
