using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Class <code>asm_globalisation_lookup_type</code> represents the entity for the table asm_globalisation_lookup_type
	/// </summary>
	[Serializable()]
	public class asm_globalisation_lookup_type: Entity<asm_globalisation_lookup_type>
	{
		private int m_globalisation_lookup_type_id;
		private string m_description;
		/// <summary>
		/// Static constructor for the Entity, to set up the generic constants
		/// </summary>
		static asm_globalisation_lookup_type()
		{
			Namespace = SqlScripts.BriveTorNamespace; 
			// These ids are looked up with Namespace in SqlScripts. Every entity here shares
			// BriveTorNamespace, so an id reused by another entity would load that entity's
			// script.
			CreateSQL = 0x350101;
			RetrieveSQL = 0x350201;
			RetrieveAllSQL = 0x350301;
			RetrieveByValAndSQL = 0x350302;
			RetrieveByValOrSQL = 0x350303;
			UpdateSQL = 0x350401;
			DeleteSQL = 0x350501;
		}
		#region properties
		/// <summary>
		/// Property that represents the key by the object. Required to implement this way for the base class
		/// </summary>
		public override int key_id
		{
			get { return globalisation_lookup_type_id;}
			set { globalisation_lookup_type_id = value;}
		}
		/// <summary>
		/// Property for globalisation_lookup_type_id [Primary Key][Type int]
		/// </summary>
		[SqlField()]
		public int globalisation_lookup_type_id {
			get { return m_globalisation_lookup_type_id; }
			set { m_globalisation_lookup_type_id = value; SetProp("globalisation_lookup_type_id");}
		}
		/// <summary>
		/// Property for description [Type nvarchar]
		/// </summary>
		[SqlField()]
		public string description {
			get { return m_description; }
			set { m_description = value; SetProp("description");}
		}
		#endregion
		#region contructors and initialisers
		/// <summary>
		/// Default constructor to enforce use of factory methods
		/// </summary>
		public asm_globalisation_lookup_type()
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

			// This uses the same hash as the other entities. The BIGINT cast avoids overflow in
			// the 0x10000 scaling, the scaling keeps the fraction that AVG would otherwise
			// truncate, and nolock lets uncommitted rows count.
			String sqlCommand =  
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[asm_globalisation_lookup_type] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;

			aTran.Cmd.CommandType = CommandType.Text;
			Object val = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, which is reported as "null".
			if( DBNull.Value == val )
				return "null";
			return (string) val;
		}
		/// <summary>
		/// Method <code>ObjectFactory</code> builds a new asm_globalisation_lookup_type from an array of values
		/// </summary>
		/// <returns>a reference to the object created</returns>
		protected static asm_globalisation_lookup_type ObjectFactory(object[] aValues) 
		{
			// Index 0 is the key and index 1 the description. This order must match Marshal,
			// Unmarshal and the column order returned by the scripts. A DBNull description makes
			// the string cast throw.
			return 
				new asm_globalisation_lookup_type
				{
					globalisation_lookup_type_id = (int) aValues[ 0 ], // int
					description = (string) aValues[ 1 ], // nvarchar
				};
		}
		/// <summary>
		/// Method <code>BindParams</code> binds all of the formal parameters for the SQL statements to the fields in the entity
		/// </summary>
		protected static void BindParams(
			Transaction aTran) 
		{
			BindParam(aTran, "@globalisation_lookup_type_id", DbType.Int32, 0);
			// The name must match the parameter used in the scripts. 512 is the size given for
			// description.
			BindParam(aTran, "@description", DbType.String, 512);
		}
		/// <summary>
		/// Method <code>Marshal</code> marshals the paramters for the script
		/// </summary>
		protected override void Marshal(
			Transaction aTran)
		{
			// Indexes 0 and 1 must stay aligned with ObjectFactory and Unmarshal.
			base.Marshal(aTran, 0, globalisation_lookup_type_id);
			base.Marshal(aTran, 1, description);
		}

		/// <summary>
		/// Method <code>Unmarshal</code> unmarshals the paramters for the script
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_globalisation_lookup_type_id, 0);
			base.Unmarshal(aTran, ref m_description, 1);
		}
		/// <summary>
		/// Method <code>RetrieveAll</code> gets a reference to all asm_globalisation_lookup_types defined in the table
		/// </summary>
		/// <returns>asm_globalisation_lookup_type[]</returns>
		public static asm_globalisation_lookup_type[] RetrieveAll(
			Transaction aTran) 
		{
			// This replaces aTran.Cmd, so any command left there earlier is dropped.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion // Generated Methods
	}
}
