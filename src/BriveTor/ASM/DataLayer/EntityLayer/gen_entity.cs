/*
 * Maps rows of the dbo.gen_entity table onto gen_entity objects for the Entity<gen_entity> base:
 * three numeric columns keyed by a 64-bit entity_id. The static constructor registers the script
 * ids that the base resolves through SqlScripts, and RetrieveAll shows that path: fetch the script
 * text, run it, then build an array. ObjectFactory, BindParams, Marshal and Unmarshal all depend
 * on one column order (entity_id, type_id, source_id) at positions 0 to 2. Hash returns a single
 * checksum string over the whole table.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable()]
	public class gen_entity : Entity<gen_entity>
	{
		/// <summary>
		/// Runs before the first use of the class, so RetrieveAll and the base's CRUD paths find
		/// Namespace and every script id already set.
		/// </summary>
		static gen_entity()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8323329;
			RetrieveSQL = 8323585;
			RetrieveAllSQL = 8323841;
			RetrieveByValAndSQL = 8323842;
			RetrieveByValOrSQL = 8323843;
			UpdateSQL = 8324097;
			DeleteSQL = 8324353;
		}
		/// <summary>
		/// The key is 64-bit, so the int key always throws and callers must use long_key_id, which
		/// reads and writes entity_id.
		/// </summary>
		public override int key_id
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override long long_key_id
		{
			get { return entity_id; }
			set { entity_id = value; }
		}


		private long m_entity_id;
		[SqlField()]
		public long entity_id
		{
			get { return m_entity_id; }
			set { m_entity_id = value; SetProp("entity_id"); }
		}

		private int m_type_id;
		[SqlField()]
		public int type_id
		{
			get { return m_type_id; }
			set { m_type_id = value; SetProp("type_id"); }
		}

		private int m_source_id;
		[SqlField()]
		public int source_id
		{
			get { return m_source_id; }
			set { m_source_id = value; SetProp("source_id"); }
		}


		public gen_entity() : base() { }

		/// <summary>
		/// Each row's BINARY_CHECKSUM is widened to BIGINT, multiplied by 0x10000 and averaged. For
		/// example, checksums 1 and 3 give 65536 and 196608, whose average 131072 is returned as
		/// "131072". On an empty table AVG yields NULL, which is reported as the text "null".
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string w_SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[gen_entity] WITH (nolock)";

			aTran.Cmd.CommandText = w_SQL;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			if (DBNull.Value == ret)
				return "null";

			return (string)ret;
		}
		protected static gen_entity ObjectFactory(object[] aValues)
		{
			gen_entity w_gen_entity = new gen_entity();

			w_gen_entity.entity_id = (long)aValues[0];
			w_gen_entity.type_id = (int)aValues[1];
			w_gen_entity.source_id = (int)aValues[2];

			return w_gen_entity;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@entity_id", DbType.Int64, 0);
			BindParam(aTran, "@type_id", DbType.Int32, 0);
			BindParam(aTran, "@source_id", DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, entity_id);
			base.Marshal(aTran, 1, type_id);
			base.Marshal(aTran, 2, source_id);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_entity_id, 0);
			base.Unmarshal(aTran, ref m_type_id, 1);
			base.Unmarshal(aTran, ref m_source_id, 2);
		}
		/// <summary>
		/// Read-only holder whose four values are fixed by the constructor and have no setters.
		/// </summary>
		public class EntityInfo
		{
			private long _entity_id;
			private string _source;
			private string _instance;
			private string _name;

			public EntityInfo( long entity_id, string name, string source, string instance )
			{
				_entity_id = entity_id;
				_name = name;
				_source = source;
				_instance = instance;
			}

			public long EntityId
			{
				get { return _entity_id; }
			}

			public string Source
			{
				get { return _source; }
			}

			public string Instance
			{
				get { return _instance; }
			}

			public string Name
			{
				get { return _name; }
			}
		}
	
		public static gen_entity[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
        }
	
		public static void FillStateData(Transaction transaction, DataSet dataSet)
		{
		}
	}
}
