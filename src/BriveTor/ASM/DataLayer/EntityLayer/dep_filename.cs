/*
 * Maps the dbo.dep_filename table, an int id plus a string bound with size 512, onto an Entity
 * subclass. The static constructor records which script IDs the base class uses for each
 * operation. BindParams, Marshal, Unmarshal and ObjectFactory all address the columns by the same
 * positions, id at 0 and filename at 1, so a new column has to be added to every one of them in
 * the same slot. Hash and RetrieveAll each place a fresh command on the caller's Transaction and
 * run it there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class dep_filename
		:
		Entity<dep_filename>
	{
		#region Static constructor

		/// <summary>
		/// Runs once before the type is first used. RetrieveAll later passes Namespace together
		/// with RetrieveAllSQL to SqlScripts.GetSqlScript to fetch its query text.
		/// </summary>
		static dep_filename()
		{
			Entity<dep_filename>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<dep_filename>.CreateSQL         = 0x006F0101; //  7274753
			Entity<dep_filename>.RetrieveSQL       = 0x006F0201; //  7275009
			Entity<dep_filename>.RetrieveAllSQL    = 0x006F0301; //  7275265
			Entity<dep_filename>.RetrieveByValAndSQL = 0x006F0302; //  7275266
			Entity<dep_filename>.RetrieveByValOrSQL = 0x006F0303; //  7275267
			Entity<dep_filename>.UpdateSQL         = 0x006F0401; //  7275521
			Entity<dep_filename>.DeleteSQL         = 0x006F0501; //  7275777
		}
		#endregion

		#region Key

		/// <summary>
		/// Routes the generic key through filename_id, so writing key_id goes through that setter
		/// and its SetProp call.
		/// </summary>
		public override int key_id
		{
			get { return this.filename_id; }
			set { this.filename_id = value; }
		}

		#endregion

		#region filename_id
		// Primary key(s)
		
		private int m_filename_id;

		[SqlField]
		public int filename_id
		{
			get { return m_filename_id; }
			set 
			{
				m_filename_id = value;
				SetProp("filename_id");
			}
		}
		#endregion

		#region filename
		
		private string m_filename;

		[SqlField]
		public string filename
		{
			get { return m_filename; }
			set 
			{
				m_filename = value;
				SetProp("filename");
			}
		}
		#endregion


		public dep_filename()  {}

		/// <summary>
		/// Builds a text fingerprint of the whole table. Each row's BINARY_CHECKSUM is widened to
		/// BIGINT and multiplied by 0x10000 before AVG. AVG on BIGINT drops fractions, so checksums
		/// 1 and 2 average to 98304 rather than 65536. An empty table makes AVG return NULL, and
		/// the method then returns the literal "null". The nolock hint lets the read include
		/// uncommitted rows.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			const string cSql =
			#region inline SQL script
			
			"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )" + " " +
			"FROM [dbo].[dep_filename] WITH (nolock)";
			#endregion
			aTran.Cmd.CommandText = cSql;
			aTran.Cmd.CommandType = CommandType.Text;

			object value = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == value)
				return "null";
			return (string) value;
		}

		/// <summary>
		/// Builds an instance from one positional row. The casts throw unless slot 0 holds a boxed
		/// int and slot 1 holds a string or null. The initializer goes through the property
		/// setters, so SetProp fires for both fields.
		/// </summary>
		protected static dep_filename ObjectFactory( Object[] aValues)
		{
			return new dep_filename
			{
				filename_id        = (int)aValues[0],
				filename        = (string)aValues[1],
			};
		}

		protected static void BindParams( Transaction aTran )
		{
            dep_filename.BindParam( aTran, "@filename_id", DbType.Int32, 0 );
			dep_filename.BindParam( aTran, "@filename", DbType.String, 512 );
		}

		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, filename_id );
			base.Marshal( aTran, 1, filename );
		}

		/// <summary>
		/// Fills the backing fields directly. Unlike ObjectFactory, it makes no SetProp calls.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, out m_filename_id, 0 );
			base.Unmarshal( aTran, out m_filename, 1 );
		}

		public static dep_filename[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();;
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}
	}
}
