/*
 * Maps one row of the rel_actor table to an object and back. The static constructor registers a
 * namespace and script ids, and RetrieveAll passes them to SqlScripts to fetch SQL text.
 * ObjectFactory, BindParams, Marshal and Unmarshal share one column order, from actor_id at 0 to
 * creation_time at 5, so a new column has to be added to all four at the same position. The other
 * static methods run raw SQL on the caller's Transaction: a table checksum, and a delete read from
 * an embedded resource.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Business entity class (layer) over data access code for table rel_actor.
	/// </summary>
	[Serializable()]
	public class rel_actor : Entity<rel_actor>
	{
		/// <summary>
		/// Runs once, before any static member is used, so every script id is set before a method
		/// fetches SQL by Namespace and id.
		/// </summary>
		static rel_actor()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20447489;
			RetrieveSQL = 20447745;
			RetrieveAllSQL = 20448001;
			RetrieveByValAndSQL = 20448002;
			RetrieveByValOrSQL = 20448003;
			UpdateSQL = 20448257;
			DeleteSQL = 20448513;
		}

		/// <summary>
		/// The table's key is a long, so the int key cannot be used here. Callers must use
		/// long_key_id, which reads and writes actor_id.
		/// </summary>
		public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override long long_key_id { get { return actor_id; } set { actor_id = value; } }

		private long m_actor_id;
		[SqlField]
		public long actor_id { get { return m_actor_id; } set { m_actor_id = value; SetProp("actor_id"); } }
		private int m_actor_type_id;
		[SqlField]
		public int actor_type_id { get { return m_actor_type_id; } set { m_actor_type_id = value; SetProp("actor_type_id"); } }
		private int? m_application_id = null;
		[SqlField]
		public int? application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
		private int? m_entity_id = null;
		[SqlField]
		public int? entity_id { get { return m_entity_id; } set { m_entity_id = value; SetProp("entity_id"); } }
		private string m_name;
		[SqlField]
		public string name { get { return m_name; } set { m_name = value; SetProp("name"); } }
		/// <summary>
		/// A new instance defaults to the current UTC time. ObjectFactory and Unmarshal overwrite
		/// it with the stored value.
		/// </summary>
		private DateTime m_creation_time = DateTime.Now.ToUniversalTime();
		[SqlField]
		public DateTime creation_time { get { return m_creation_time; } set { m_creation_time = value; SetProp("creation_time"); } }
		/// <summary>
		/// Widens each row's BINARY_CHECKSUM to BIGINT, scales it by 0x10000, averages the scaled
		/// values and returns the average as text, as a cheap fingerprint of the table. NOLOCK lets
		/// it read uncommitted rows. On an empty table AVG gives NULL, which comes back as the
		/// string "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
		   aTran.CreateCommand();
		   string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rel_actor] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}
		/// <summary>
		/// aValues holds one row in column order 0 to 5. Nullable columns are tested for DBNull and
		/// become null. actor_id, actor_type_id and creation_time are cast directly, so a DBNull in
		/// any of them throws InvalidCastException. Each value goes through its property setter, so
		/// SetProp is also called.
		/// </summary>
		protected static rel_actor ObjectFactory(object[] aValues)
		{
			rel_actor ent = new rel_actor();
			ent.actor_id = (long)aValues[0];
			ent.actor_type_id = (int)aValues[1];
			ent.application_id = (aValues[2]!=DBNull.Value)?(int?)aValues[2]:null;
			ent.entity_id = (aValues[3]!=DBNull.Value)?(int?)aValues[3]:null;
			ent.name = (aValues[4]!=DBNull.Value)?(string)aValues[4]:null;
			ent.creation_time = (DateTime)aValues[5];
			return ent;
		}
		/// <summary>
		/// Declares the parameters in the same order as the Marshal indexes. Fixed-width types get
		/// size 0, and name is bound with size 256.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@actor_id", DbType.Int64,0);
			BindParam(aTran, "@actor_type_id", DbType.Int32,0);
			BindParam(aTran, "@application_id", DbType.Int32,0);
			BindParam(aTran, "@entity_id", DbType.Int32,0);
			BindParam(aTran, "@name", DbType.String,256);
			BindParam(aTran, "@creation_time", DbType.DateTime,0);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran,0, actor_id);
			Marshal(aTran,1, actor_type_id);
			Marshal(aTran,2, application_id);
			Marshal(aTran,3, entity_id);
			Marshal(aTran,4, name);
			Marshal(aTran,5, creation_time);
		}
		/// <summary>
		/// Writes by reference straight into the backing fields, so unlike the setters it never
		/// calls SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_actor_id, 0);
			Unmarshal(aTran, ref m_actor_type_id, 1);
			Unmarshal(aTran, ref m_application_id, 2);
			Unmarshal(aTran, ref m_entity_id, 3);
			Unmarshal(aTran, ref m_name, 4);
			Unmarshal(aTran, ref m_creation_time, 5);
		}
		/// <summary>
		/// Builds a fresh command from the provider factory and fetches the RetrieveAllSQL text
		/// registered in the static constructor. ExecuteAndConstructArray turns the result into
		/// entities.
		/// </summary>
		public static rel_actor[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(rel_actor.Namespace, rel_actor.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		/// <summary>
		/// Loads the statement from an embedded resource and puts the decimal text of key_id in
		/// place of every {ACTOR_ID} placeholder. Because key_id is a long, the text is only digits
		/// with an optional minus sign. The affected row count is discarded.
		/// </summary>
		static public void DeleteIfOrphaned(Transaction tran, long key_id)
		{
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rel_actor.delete_if_orphaned.sql");
			tran.Cmd = tran.CreateCommand();
			tran.Cmd.CommandText = sql.Replace("{ACTOR_ID}", key_id.ToString());
			tran.Cmd.CommandType = System.Data.CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}
	}
}
