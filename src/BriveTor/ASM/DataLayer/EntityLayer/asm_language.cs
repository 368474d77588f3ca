using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Class <code>asm_language</code> represents the entity for the table asm_language
	/// </summary>
	[Serializable()]
	public class asm_language: Entity<asm_language>
	{
		private int m_language_id;
		private int m_language_code;
		private int m_code_page;
		/// <summary>
		/// Static constructor for the Entity, to set up the generic constants
		/// </summary>
		static asm_language()
		{
			Namespace = SqlScripts.BriveTorNamespace; 
			// These ids are looked up with Namespace in SqlScripts. Since the namespace is shared,
			// each id must stay distinct from the other entities' ids.
			CreateSQL = 0x360101;
			RetrieveSQL = 0x360201;
			RetrieveAllSQL = 0x360301;
			RetrieveByValAndSQL = 0x360302;
			RetrieveByValOrSQL = 0x360303;
			UpdateSQL = 0x360401;
			DeleteSQL = 0x360501;
		}
		#region properties
		/// <summary>
		/// Property that represents the key by the object. Required to implement this way for the base class
		/// </summary>
		public override int key_id
		{
			get { return language_id;}
			set { language_id = value;}
		}
		/// <summary>
		/// Property for language_id [Primary Key][Type int]
		/// </summary>
		[SqlField()]
		public int language_id {
			get { return m_language_id; }
			set { m_language_id = value; SetProp("language_id");}
		}
		/// <summary>
		/// Property for language_code [Type int]
		/// </summary>
		[SqlField()]
		public int language_code {
			get { return m_language_code; }
			set { m_language_code = value; SetProp("language_code");}
		}
		/// <summary>
		/// Property for code_page [Type int]
		/// </summary>
		[SqlField()]
		public int code_page {
			get { return m_code_page; }
			set { m_code_page = value; SetProp("code_page");}
		}
		#endregion
		#region contructors and initialisers
		/// <summary>
		/// Default constructor to enforce use of factory methods
		/// </summary>
		public asm_language()
		{
		}

		#endregion
		#region Generated Methods
		/// <summary>
		/// Method enabling checking that the database schema is equal to entity model.
		/// </summary>
		/// <returns>An nvarchar(32) representing the hash of the values <code>BINARY_CHECKSUM</code>.</returns>
		public static String Hash(
			Transaction aTran)
		{
			aTran.CreateCommand();

			// The BIGINT cast stops the 0x10000 scaling from overflowing int, and the scaling
			// preserves the fraction AVG would truncate. Uncommitted rows are included because of
			// nolock.
			String sqlCommand =  
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[asm_language] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;

			aTran.Cmd.CommandType = CommandType.Text;
			Object val = aTran.Cmd.ExecuteScalar();
			// An empty table gives NULL from AVG, which is returned as "null".
			if( DBNull.Value == val )
				return "null";
			return (string) val;
		}
		/// <summary>
		/// Method <code>ObjectFactory</code> builds a new asm_language from an array of values
		/// </summary>
		/// <returns>a reference to the object created</returns>
		protected static asm_language ObjectFactory(object[] aValues) 
		{
			// All three values are unboxed as int, so a DBNull or a boxed long in any position
			// throws rather than converting.
			return 
				new asm_language
				{
					language_id = (int) aValues[ 0 ], // int
					language_code = (int) aValues[ 1 ], // int
					code_page = (int) aValues[ 2 ], // int
				};
		}
		/// <summary>
		/// Method <code>BindParams</code> binds all of the formal parameters for the SQL statements to the fields in the entity
		/// </summary>
		protected static void BindParams(
			Transaction aTran) 
		{
			// Size 0 is passed because Int32 is fixed-length. The names must match the script
			// parameters.
			BindParam(aTran, "@language_id", DbType.Int32, 0);
			BindParam(aTran, "@language_code", DbType.Int32, 0);
			BindParam(aTran, "@code_page", DbType.Int32, 0);
		}
		/// <summary>
		/// Method <code>Marshal</code> marshals the paramters for the script
		/// </summary>
		protected override void Marshal(
			Transaction aTran)
		{
			// Indexes 0 to 2 must follow the same order as ObjectFactory and Unmarshal.
			base.Marshal(aTran, 0, language_id);
			base.Marshal(aTran, 1, language_code);
			base.Marshal(aTran, 2, code_page);
		}

		/// <summary>
		/// Method <code>Unmarshal</code> unmarshals the paramters for the script
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_language_id, 0);
			base.Unmarshal(aTran, ref m_language_code, 1);
			base.Unmarshal(aTran, ref m_code_page, 2);
		}
		/// <summary>
		/// Method <code>RetrieveAll</code> gets a reference to all asm_languages defined in the table
		/// </summary>
		/// <returns>asm_language[]</returns>
		public static asm_language[] RetrieveAll(
			Transaction aTran) 
		{
			// This replaces any command previously held in aTran.Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion // Generated Methods
	}
}
