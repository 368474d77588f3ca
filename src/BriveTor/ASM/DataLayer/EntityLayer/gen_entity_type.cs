/*
 * Maps rows of dbo.gen_entity_type onto gen_entity_type objects: an int type_id key and a name.
 * The static constructor registers script ids for the base class. ObjectFactory, BindParams,
 * Marshal and Unmarshal use type_id at position 0 and name at 1, so a new column must go in at the
 * same index in all four. RetrieveAll loads every row, Hash checksums the table, and DeleteOrphans
 * runs an embedded resource script.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable()]
	public class gen_entity_type : Entity<gen_entity_type>
	{
		static gen_entity_type()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8585473;
			RetrieveSQL = 8585729;
			RetrieveAllSQL = 8585985;
			RetrieveByValAndSQL = 8585986;
			RetrieveByValOrSQL = 8585987;
			UpdateSQL = 8586241;
			DeleteSQL = 8586497;
		}
		public override int key_id
		{
			get { return type_id; }
			set { type_id = value; }
		}


		private int m_type_id;
		[SqlField()]
		public int type_id
		{
			get { return m_type_id; }
			set { m_type_id = value; SetProp("type_id"); }
		}

		private string m_name;
		[SqlField()]
		public string name
		{
			get { return m_name; }
			set { m_name = value; SetProp("name"); }
		}


		public gen_entity_type() : base() { }

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string w_SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[gen_entity_type] WITH (nolock)";

			aTran.Cmd.CommandText = w_SQL;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			if (DBNull.Value == ret)
				return "null";

			return (string)ret;
		}
		/// <summary>
		/// Name is cast straight from the row, so a DBNull there throws InvalidCastException rather
		/// than giving null.
		/// </summary>
		protected static gen_entity_type ObjectFactory(object[] aValues)
		{
			gen_entity_type w_gen_entity_type = new gen_entity_type();

			w_gen_entity_type.type_id = (int)aValues[0];
			w_gen_entity_type.name = (string)aValues[1];

			return w_gen_entity_type;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@type_id", DbType.Int32, 0);
			BindParam(aTran, "@name", DbType.String, -1);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, type_id);
			base.Marshal(aTran, 1, name);
		}

		/// <summary>
		/// Writes the backing fields by ref, so unlike ObjectFactory it bypasses the setters and
		/// makes no SetProp calls.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_type_id, 0);
			base.Unmarshal(aTran, ref m_name, 1);
		}
	
		public static gen_entity_type[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
        }
	
		/// <summary>
		/// The resource script runs with no parameters on a command from transaction.CreateCommand,
		/// and its row count is dropped.
		/// </summary>
		public static void DeleteOrphans(Transaction transaction)
		{
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_entity_type.delete_orphans.sql");
				command.ExecuteNonQuery();
			}
		}
	}
}
