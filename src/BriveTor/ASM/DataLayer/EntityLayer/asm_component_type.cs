using System;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Base Entity Layer Object BriveTor.ASM.asm_component_type
	/// </summary>
	[Serializable]
	public class asm_component_type : Entity<asm_component_type>
	{

		private int m_component_type_id = default(int);
		private string m_component_type = default(string);

		/// <summary>
		/// Generic key accessor for the base class. It maps to component_type_id and goes through
		/// that setter, so SetProp still runs.
		/// </summary>
		public override int key_id
		{
			get { return component_type_id; }
			set { component_type_id = value; }
		}

		///<summary>
		///Component Type ID Column
		///component_type_id int
		///</summary>
		[SqlField]
		public int component_type_id
		{
			get { return this.m_component_type_id; }
			set { this.m_component_type_id = value; SetProp("component_type_id"); }
		}

		///<summary>
		///Component Type Name Column
		///component_type nvarchar(128)
		///</summary>
		[SqlField]
		public string component_type
		{
			get { return this.m_component_type; }
			set { this.m_component_type = value; SetProp("component_type"); }
		}

		/// <summary>
		/// Static members of a generic base are separate per type argument, so these script keys
		/// belong to asm_component_type alone.
		/// </summary>
		static asm_component_type()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 2228481;
			RetrieveSQL = 2228737;
			RetrieveAllSQL = 2228993;
			RetrieveByValAndSQL = 2228994;
			RetrieveByValOrSQL = 2228995;
			UpdateSQL = 2229249;
			DeleteSQL = 2229505;
		}

		#region Construction

		/// <summary>
		/// Creates new instance and manages database  BriveTor.ASM.asm_component_type Columns by name.
		/// </summary>
		public asm_component_type()
		{
		}

		#endregion Construction

		/// <summary>
		/// This is a computing intensive function that will give a non-unique SQL server
		/// checksum looking aggregate of the entire data set.
		/// 
		/// Use within tests.
		/// </summary>
		/// <param name="aTran">Transaction</param>
		/// <returns>String that should be unique among other tables</returns>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();

			// Each row's BINARY_CHECKSUM is widened to BIGINT and scaled by 65536 before AVG. This
			// keeps detail that integer averaging would drop: checksums 1 and 2 give 98304 rather
			// than 1. NOLOCK lets uncommitted rows count.
			string	aHashableScript	= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_component_type] WITH (nolock)";
			aTran.Cmd.CommandText	= aHashableScript;
			aTran.Cmd.CommandType	= CommandType.Text;

			Object aResult			= aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, and the caller gets the string "null".
			if( System.DBNull.Value == aResult )
			{
				// Empty table... weird... but ok.
				return "null";
			}

			return (string)aResult;
		}

		/// <summary>
		/// Creates and populates the a new asm_component_type based on the passed-in array
		/// </summary>
		/// <param name="aValues">Value array indexed by:
		/// 	[0] : component_type_id
		/// 	[1] : component_type
		/// </param>
		/// <returns>Retrieved Value Object</returns>
		protected static asm_component_type ObjectFactory(Object[] aValues)
		{
			// Neither slot is checked for DBNull, so a NULL in either column makes its cast throw
			// InvalidCastException.
			return new asm_component_type()
			{
				component_type_id = (int)aValues[0],
				component_type = (string)aValues[1]
			};
		}

		/// <summary>
		/// Bind the fields in the SqlCommand with their respective types/value
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@component_type_id", DbType.Int32, 0 );
			// 128 matches the nvarchar(128) width, and 0 is used for the fixed-size int.
			BindParam( aTran, "@component_type", DbType.String, 128 );
		}

		/// <summary>
		/// Coerces types within the Marshal process
		/// </summary>
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, component_type_id );
			base.Marshal( aTran, 1, component_type );
		}

		/// <summary>
		/// Coerces types within the Unmarshal process
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref this.m_component_type_id, 0 );
			base.Unmarshal( aTran, ref this.m_component_type, 1 );
		}

		#region Extended Custom Queries

		/// <summary>
		/// Retrieves all the asm_component_type rows as a strongly typed array.
		/// </summary>
		/// <param name="aTran">The transaction to execute under</param>
		/// <returns>asm_component_type[]</returns>
		public static asm_component_type[] RetrieveAll( Transaction aTran )
		{
			// Always replaces the transaction's command with a fresh one.
			aTran.Cmd					= aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText		= SqlScripts.Singleton.GetSqlScript( asm_component_type.Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType		= CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}

		#endregion Extended Custom Queries
	}
}
