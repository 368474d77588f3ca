/*
 * Maps the dbo.dep_function table, an int id plus a string bound with size 4000, onto an Entity
 * subclass. Its structure matches the other generated entities: the static constructor assigns the
 * script IDs, the columns keep fixed positions 0 and 1 across the binding, marshalling and factory
 * methods, and Hash and RetrieveAll build their command on the passed Transaction. The string
 * column is bound eight times larger than the dep_filename one, so longer values fit into its
 * parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class dep_function
		:
		Entity<dep_function>
	{
		#region Static constructor

		/// <summary>
		/// Sets the per-type statics that the generic base reads. RetrieveAll resolves Namespace
		/// and RetrieveAllSQL into SQL text through SqlScripts.
		/// </summary>
		static dep_function()
		{
			Entity<dep_function>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<dep_function>.CreateSQL         = 0x00700101; //  7340289
			Entity<dep_function>.RetrieveSQL       = 0x00700201; //  7340545
			Entity<dep_function>.RetrieveAllSQL    = 0x00700301; //  7340801
			Entity<dep_function>.RetrieveByValAndSQL = 0x00700302; //  7340802
			Entity<dep_function>.RetrieveByValOrSQL = 0x00700303; //  7340803
			Entity<dep_function>.UpdateSQL         = 0x00700401; //  7341057
			Entity<dep_function>.DeleteSQL         = 0x00700501; //  7341313
		}
		#endregion

		#region Key

		/// <summary>
		/// The generic key is simply function_id, so assigning it also triggers
		/// SetProp("function_id").
		/// </summary>
		public override int key_id
		{
			get { return this.function_id; }
			set { this.function_id = value; }
		}

		#endregion

		#region function_id
		// Primary key(s)
		
		private int m_function_id;

		[SqlField]
		public int function_id
		{
			get { return m_function_id; }
			set 
			{
				m_function_id = value;
				SetProp("function_id");
			}
		}
		#endregion

		#region function
		
		private string m_function;

		[SqlField]
		public string function
		{
			get { return m_function; }
			set 
			{
				m_function = value;
				SetProp("function");
			}
		}
		#endregion


		public dep_function()  {}

		/// <summary>
		/// Returns the table's average scaled row checksum as text. Multiplying by 65536 before AVG
		/// keeps detail that integer averaging would otherwise lose; for example, checksums 4 and 5
		/// give 294912. When there are no rows, the method returns the string "null" instead of a
		/// number.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			const string cSql =
			#region inline SQL script
			
			"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )" + " " +
			"FROM [dbo].[dep_function] WITH (nolock)";
			#endregion
			aTran.Cmd.CommandText = cSql;
			aTran.Cmd.CommandType = CommandType.Text;

			object value = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == value)
				return "null";
			return (string) value;
		}

		/// <summary>
		/// Expects the row values in column order. A non-int in slot 0, or anything other than a
		/// string or null in slot 1, makes the cast throw InvalidCastException.
		/// </summary>
		protected static dep_function ObjectFactory( Object[] aValues)
		{
			return new dep_function
			{
				function_id        = (int)aValues[0],
				function        = (string)aValues[1],
			};
		}

		protected static void BindParams( Transaction aTran )
		{
            dep_function.BindParam( aTran, "@function_id", DbType.Int32, 0 );
			dep_function.BindParam( aTran, "@function", DbType.String, 4000 );
		}

		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, function_id );
			base.Marshal( aTran, 1, function );
		}

		/// <summary>
		/// Writes m_function_id and m_function without the setters, so no SetProp call happens
		/// here.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, out m_function_id, 0 );
			base.Unmarshal( aTran, out m_function, 1 );
		}

		public static dep_function[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();;
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}
	}
}
