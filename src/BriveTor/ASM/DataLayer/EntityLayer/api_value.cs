using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	// Table [api_value]

	/// <summary>
	/// A persistable data object of type <c>api_value</c>
	/// </summary>
	[Serializable]
	public class api_value : Entity<api_value>
	{
		/// <summary>
		/// Script keys for this type, resolved within Namespace.
		/// </summary>
		static api_value()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 1245441;
			RetrieveSQL = 1245697;
			RetrieveAllSQL = 1245953;
			RetrieveByValAndSQL = 1245954;
			RetrieveByValOrSQL = 1245955;
			UpdateSQL = 1246209;
			DeleteSQL = 1246465;
		}
		
		/// <summary>
		/// Set or get the value of any primary key for the <c>Entity</c> object
		/// This attribute is not supported for this type of object and should not be set or called
		/// </summary>
		/// 
		public override int key_id { 
			// Keyed by the 64-bit value_id, so key_id always throws and long_key_id applies.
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
			get { return value_id; } 	
			set { value_id = value; }
		}
		
		/// <summary>
		/// Primary key for this persisted class
		/// </summary>
		/// 
		[SqlField()]
		public long value_id {
			get { return m_value_id; } 
			set { m_value_id = value; SetProp("value_id"); } 
		}
		private long m_value_id  = 0;
		
		[SqlField()]
		public byte[] value {
			// The getter hands out the stored array itself, so changing its contents does not pass
			// through SetProp.
			get { return m_value; } 
			set { m_value = value; SetProp("value"); } 
		}
		private byte[] m_value  = null;
		
		[SqlField()]
		public byte[] long_value {
			get { return m_long_value; } 
			set { m_long_value = value; SetProp("long_value"); } 
		}
		private byte[] m_long_value  = null;

		/// <summary>
		/// Constructor for the <c>Entity</c> object
		/// </summary>
		/// 
		public api_value()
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
			// CreateCommand must run before aTran.Cmd is used.
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) covers both binary columns. Scaling by 65536 before AVG keeps a
			// fraction: checksums 1 and 2 give 98304 rather than 1.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
					"FROM [dbo].[api_value] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object obj = aTran.Cmd.ExecuteScalar();

			// An empty table yields NULL, reported as "null".
			if (DBNull.Value == obj )
				return "null";

			return obj.ToString();
		}

		/// <summary>
		/// Protected factory method object constructor
		/// </summary>
		/// <remarks>This factory method re-creates the <c>SQLEntity</c> object from a known good state (database)</remarks>
		/// <param name="aValues">Ordered list of parameters returned from the database</param>
		/// <returns>A fully populated <c>[api_value]</c> entity <c>api_value</c></returns>
		protected static api_value ObjectFactory(object[] aValues)
		{
			// Both binary columns may be DBNull and map to null. value_id must unbox as long.
			return new api_value()
			{
				value_id = (long)aValues[0],
				value = (aValues[1] == DBNull.Value) ? null : (byte[])aValues[1],
				long_value = (aValues[2] == DBNull.Value) ? null : (byte[])aValues[2],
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
			// value is bound with size 4000 and long_value with int.MaxValue, the largest size an
			// int parameter can express.
			EntityBase.BindParam	(aTran, "@value_id", DbType.Int64, 0);
			EntityBase.BindParam	(aTran, "@value", DbType.Binary, 4000);
			EntityBase.BindParam	(aTran, "@long_value", DbType.Binary, int.MaxValue);
		}

		/// <summary>
		/// Marshal the <c>api_value</c> object to the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		///
		protected override void Marshal (Transaction aTran)
		{
			// Positions match BindParams and ObjectFactory.
			Marshal (aTran, 0, value_id);
			Marshal (aTran, 1, value);
			Marshal (aTran, 2, long_value);
		}

		/// <summary>
		/// Unmarshal the <c>api_value</c> object from the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected override void Unmarshal (Transaction aTran)
		{
			// Filled by ref, so no SetProp call is made.
			base.Unmarshal (aTran, ref m_value_id, 0);
			base.Unmarshal (aTran, ref m_value, 1);
			base.Unmarshal (aTran, ref m_long_value, 2);
		}

		/// <summary>
		/// Retrieve all the <c>api_value</c> objects
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		public static api_value[] RetrieveAll(Transaction aTran)
		{
			// A new command replaces any previous aTran.Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
