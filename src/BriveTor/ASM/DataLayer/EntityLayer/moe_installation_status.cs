/*
 * Maps rows of the moe_installation_status table, a 64-bit id and a text status, to entities on
 * top of Entity<T>. The static constructor picks the SQL script ids the base runs. ObjectFactory,
 * BindParams, Marshal and Unmarshal all move the same two columns in one shared order. RetrieveAll
 * loads every row through a script, while Hash runs inline SQL for a table-wide checksum string.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using System.Data.Common;
	
	/// <summary>
	/// Entity class for moe_installation_status
	/// </summary>
	[Serializable]
	public class moe_installation_status : Entity<moe_installation_status>
	{
		#region Internal Storage of Properties
		
		private long m_status_id;
		private string m_status;
		#endregion

		#region Static Part
		static moe_installation_status()
		{
			Namespace					= SqlScripts.BriveTorNamespace;
			// Each id is a high word plus a low word, e.g. 0x0098 * 0x10000 + 0x0101 = 0x00980101.
			// The high word is shared by every script of this class, and the low word varies per
			// operation.
			CreateSQL					= 0x0098 * 0x10000 + 0x0101;
			RetrieveSQL					= 0x0098 * 0x10000 + 0x0201;
			RetrieveAllSQL				= 0x0098 * 0x10000 + 0x0301;
			RetrieveByValAndSQL			= 0x0098 * 0x10000 + 0x0302;
			RetrieveByValOrSQL			= 0x0098 * 0x10000 + 0x0303;
			UpdateSQL					= 0x0098 * 0x10000 + 0x0401;
			DeleteSQL					= 0x0098 * 0x10000 + 0x0501;
		}
		#endregion
		
		#region Public Properties
		public override int key_id 
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		
		public override long long_key_id 
		{
			get { return status_id; }
			set { status_id = value;  }
		}
		
		[SqlField]
		public  long  status_id 
		{
			get { return m_status_id; }
			set { m_status_id = value;  SetProp("status_id"); }
		}
		
		[SqlField]
		public  string  status 
		{
			get { return m_status; }
			set { m_status = value;  SetProp("status"); }
		}
		#endregion

		public moe_installation_status () : base ()	{			}
		
		/// <summary>
		/// Each row's BINARY_CHECKSUM is widened to BIGINT and multiplied by 0x10000, then averaged
		/// and returned as text, read WITH (nolock). On an empty table AVG gives NULL, which comes
		/// back as the string "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_installation_status] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object lRet = aTran.Cmd.ExecuteScalar();
			if ( System.DBNull.Value == lRet )
				return "null";
			return (string)lRet;
		}
		
		// ---------------------
		// Private Methods
		// ---------------------
		#region Private Methods
		
		new protected static moe_installation_status ObjectFactory ( object [] aValues )
        {
			// Slots 0 and 1 follow the column order of BindParams, Marshal and Unmarshal. Both are
			// cast directly, so a DBNull in either slot throws InvalidCastException.
			return new moe_installation_status 
			{
				status_id					= (long)aValues[0] , 
				status					= (string)aValues[1] 
			};
		}
		
		new protected static void BindParams( Transaction aTran )
		{
			BindParam(aTran, "@status_id", DbType.Int64, 0 );
			BindParam(aTran, "@status", DbType.String, -1 );
		}
		
		protected override void Marshal ( Transaction aTran )
		{
			Marshal( aTran, 0, status_id );
			Marshal( aTran, 1, status );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
			// Writes the backing fields through out parameters, so, unlike the property setters,
			// SetProp is not called for values read back here.
			Unmarshal( aTran, out m_status_id, 0 );
			Unmarshal( aTran, out m_status, 1 );
		}
		#endregion
		
		// ---------------------
		// Public Methods
		// ---------------------
		#region Public Methods
			
		public static moe_installation_status [] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
		    return ExecuteAndConstructArray(aTran);
		}
		#endregion
		
	}
}
#pragma warning restore 1591
