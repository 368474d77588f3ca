using System;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Base Entity Layer Object BriveTor.ASM.asm_condition
	/// </summary>
	[Serializable]
	public class asm_condition : Entity<asm_condition>
	{

		private int m_condition_id = default(int);
		private string m_condition = default(string);

		/// <summary>
		/// Generic key accessor for the base class. It maps to condition_id and goes through that
		/// setter, so SetProp still runs.
		/// </summary>
		public override int key_id
		{
			get { return condition_id; }
			set { condition_id = value; }
		}

		///<summary>
		///Condition ID Column
		///condition_id int
		///</summary>
		[SqlField]
		public int condition_id
		{
			get { return this.m_condition_id; }
			set { this.m_condition_id = value; SetProp("condition_id"); }
		}

		///<summary>
		///Condition Name Column
		///condition nvarchar(4000)
		///</summary>
		[SqlField]
		public string condition
		{
			get { return this.m_condition; }
			set { this.m_condition = value; SetProp("condition"); }
		}

		/// <summary>
		/// Static members of a generic base are separate per type argument, so these script keys
		/// belong to asm_condition alone.
		/// </summary>
		static asm_condition()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 2294017;
			RetrieveSQL = 2294273;
			RetrieveAllSQL = 2294529;
			RetrieveByValAndSQL = 2294530;
			RetrieveByValOrSQL = 2294531;
			UpdateSQL = 2294785;
			DeleteSQL = 2295041;
		}

		#region Construction

		/// <summary>
		/// Creates new instance and manages database  BriveTor.ASM.asm_condition Columns by name.
		/// </summary>
		public asm_condition()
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

			// Each row's BINARY_CHECKSUM is widened to BIGINT and scaled by 65536 before AVG, so
			// integer averaging keeps detail. Checksums 1 and 2 give 98304 rather than 1. NOLOCK
			// lets uncommitted rows count.
			string	aHashableScript	= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_condition] WITH (nolock)";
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
		/// Creates and populates the a new asm_condition based on the passed-in array
		/// </summary>
		/// <param name="aValues">Value array indexed by:
		/// 	[0] : condition_id
		/// 	[1] : condition
		/// </param>
		/// <returns>Retrieved Value Object</returns>
		protected static asm_condition ObjectFactory(Object[] aValues)
		{
			// condition maps DBNull to null. condition_id is cast directly, so a NULL id throws
			// InvalidCastException.
			return new asm_condition()
			{
				condition_id = (int)aValues[0],
				condition = ( System.DBNull.Value == aValues[1] ? null : (string)aValues[1] )
			};
		}

		/// <summary>
		/// Bind the fields in the SqlCommand with their respective types/value
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@condition_id", DbType.Int32, 0 );
			// 4000 matches nvarchar(4000), the widest fixed-length nvarchar SQL Server allows.
			BindParam( aTran, "@condition", DbType.String, 4000 );
		}

		/// <summary>
		/// Coerces types within the Marshal process
		/// </summary>
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, condition_id );
			base.Marshal( aTran, 1, condition );
		}

		/// <summary>
		/// Coerces types within the Unmarshal process
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref this.m_condition_id, 0 );
			base.Unmarshal( aTran, ref this.m_condition, 1 );
		}

		#region Extended Custom Queries

		/// <summary>
		/// Retrieves all the asm_condition rows as a strongly typed array.
		/// </summary>
		/// <param name="aTran">The transaction to execute under</param>
		/// <returns>asm_condition[]</returns>
		public static asm_condition[] RetrieveAll( Transaction aTran )
		{
			// Always replaces the transaction's command with a fresh one.
			aTran.Cmd					= aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText		= SqlScripts.Singleton.GetSqlScript( asm_condition.Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType		= CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}

		#endregion Extended Custom Queries
	}
}
