/*
 * Maps rows of dbo.gen_entity_source onto gen_entity_source objects: an int source_id key plus
 * name, instance and version text. The static constructor registers script ids for the base class.
 * ObjectFactory, BindParams, Marshal and Unmarshal share the column order source_id, name,
 * instance, version at positions 0 to 3. Besides RetrieveAll and Hash, DeleteOrphans runs a fixed
 * script embedded as a resource.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable()]
	public class gen_entity_source : Entity<gen_entity_source>
	{
		static gen_entity_source()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8519937;
			RetrieveSQL = 8520193;
			RetrieveAllSQL = 8520449;
			RetrieveByValAndSQL = 8520450;
			RetrieveByValOrSQL = 8520451;
			UpdateSQL = 8520705;
			DeleteSQL = 8520961;
		}
		/// <summary>
		/// The int key is source_id, so reading or setting key_id also goes through the source_id
		/// setter and its SetProp call.
		/// </summary>
		public override int key_id
		{
			get { return source_id; }
			set { source_id = value; }
		}


		private int m_source_id;
		[SqlField()]
		public int source_id
		{
			get { return m_source_id; }
			set { m_source_id = value; SetProp("source_id"); }
		}

		private string m_name;
		[SqlField()]
		public string name
		{
			get { return m_name; }
			set { m_name = value; SetProp("name"); }
		}

		private string m_instance = null;
		[SqlField()]
		public string instance
		{
			get { return m_instance; }
			set { m_instance = value; SetProp("instance"); }
		}
            
		private string m_version = null;
		[SqlField()]
		public string version
		{
			get { return m_version; }
			set { m_version = value; SetProp("version"); }
		}


		public gen_entity_source() : base() { }

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string w_SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[gen_entity_source] WITH (nolock)";

			aTran.Cmd.CommandText = w_SQL;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			if (DBNull.Value == ret)
				return "null";

			return (string)ret;
		}
		/// <summary>
		/// Unboxing needs the exact types, so an Int64 in slot 0 or a DBNull in name throws
		/// InvalidCastException; only instance and version turn DBNull into null. Values go through
		/// the setters, so SetProp runs for each one.
		/// </summary>
		protected static gen_entity_source ObjectFactory(object[] aValues)
		{
			gen_entity_source w_gen_entity_source = new gen_entity_source();

			w_gen_entity_source.source_id = (int)aValues[0];
			w_gen_entity_source.name = (string)aValues[1];
			w_gen_entity_source.instance = aValues[2] == DBNull.Value ? null : (string)aValues[2];
			w_gen_entity_source.version = aValues[3] == DBNull.Value ? null : (string)aValues[3];

			return w_gen_entity_source;
		}

		/// <summary>
		/// Parameter order must match the Marshal indexes. Version is the only text parameter given
		/// a fixed size, 50.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@source_id", DbType.Int32, 0);
			BindParam(aTran, "@name", DbType.String, -1);
			BindParam(aTran, "@instance", DbType.String, -1);
			BindParam(aTran, "@version", DbType.String, 50);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, source_id);
			base.Marshal(aTran, 1, name);
			base.Marshal(aTran, 2, instance);
			base.Marshal(aTran, 3, version);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_source_id, 0);
			base.Unmarshal(aTran, ref m_name, 1);
			base.Unmarshal(aTran, ref m_instance, 2);
			base.Unmarshal(aTran, ref m_version, 3);
		}
	
		public static gen_entity_source[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
        }
	
		/// <summary>
		/// Runs the embedded script as a non-query with no parameters and discards the affected-row
		/// count. The using block disposes the command even if the script fails.
		/// </summary>
		public static void DeleteOrphans(Transaction transaction)
		{
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_entity_source.delete_orphans.sql");
				command.ExecuteNonQuery();
			}
		}
	}
}
