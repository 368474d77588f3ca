using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	// Table [api_type]

	/// <summary>
	/// A persistable data object of type <c>api_type</c>
	/// </summary>
	[Serializable]
	public class api_type : Entity<api_type>
	{
		/// <summary>
		/// Script keys for this type, resolved within Namespace.
		/// </summary>
		static api_type()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 1179905;
			RetrieveSQL = 1180161;
			RetrieveAllSQL = 1180417;
			RetrieveByValAndSQL = 1180418;
			RetrieveByValOrSQL = 1180419;
			UpdateSQL = 1180673;
			DeleteSQL = 1180929;
		}
		
		/// <summary>
		/// Set or get the value of the primary key for the <c>Entity</c> object
		/// </summary>
		/// 
		public override int key_id {
			// key_id maps to the 32-bit type_id.
			get { return type_id; } 	
			set { type_id = value; }
		}
		
		/// <summary>
		/// Primary key for this persisted class
		/// </summary>
		/// 
		[SqlField()]
		public int type_id {
			get { return m_type_id; } 
			set { m_type_id = value; SetProp("type_id"); } 
		}
		private int m_type_id  = 0;
		
		[SqlField()]
		public string identifier {
			get { return m_identifier; } 
			set { m_identifier = value; SetProp("identifier"); } 
		}
		private string m_identifier  = null;

		/// <summary>
		/// Constructor for the <c>Entity</c> object
		/// </summary>
		/// 
		public api_type()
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
			// CreateCommand must run before aTran.Cmd is set.
			aTran.CreateCommand();
			// Each checksum is multiplied by 65536 so the integer AVG keeps a fraction: 7 and 8
			// give 491520 rather than 7.
			string sql =
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
					"FROM [dbo].[api_type] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object obj = aTran.Cmd.ExecuteScalar();

			// An empty table yields NULL and therefore "null".
			if (DBNull.Value == obj )
				return "null";

			return obj.ToString();
		}

		/// <summary>
		/// Protected factory method object constructor
		/// </summary>
		/// <remarks>This factory method re-creates the <c>SQLEntity</c> object from a known good state (database)</remarks>
		/// <param name="aValues">Ordered list of parameters returned from the database</param>
		/// <returns>A fully populated <c>[api_type]</c> entity <c>api_type</c></returns>
		protected static api_type ObjectFactory(object[] aValues)
		{
			// Position 0 is type_id and 1 is identifier. The key is unboxed, so it must arrive as
			// int.
			return new api_type()
			{
				type_id = (int)aValues[0],
				identifier = (string)aValues[1],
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
			// identifier is bound with size 128; the int key passes 0.
			EntityBase.BindParam	(aTran, "@type_id", DbType.Int32, 0);
			EntityBase.BindParam	(aTran, "@identifier", DbType.String, 128);
		}

		/// <summary>
		/// Marshal the <c>api_type</c> object to the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		///
		protected override void Marshal (Transaction aTran)
		{
			// Positions match BindParams and ObjectFactory.
			Marshal (aTran, 0, type_id);
			Marshal (aTran, 1, identifier);
		}

		/// <summary>
		/// Unmarshal the <c>api_type</c> object from the database
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		protected override void Unmarshal (Transaction aTran)
		{
			// Filled by ref, so SetProp is not called.
			base.Unmarshal (aTran, ref m_type_id, 0);
			base.Unmarshal (aTran, ref m_identifier, 1);
		}

		/// <summary>
		/// Retrieve all the <c>api_type</c> objects
		/// </summary>
		/// <param name="aTran">Transaction with an open context</param>
		/// 
		public static api_type[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	}
}
