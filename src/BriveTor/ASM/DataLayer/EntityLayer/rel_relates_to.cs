/*
 * Maps rows of rel_relates_to to objects. Each row has its own long id, a left and a right actor
 * id, a relation definition id, an optional parent_id and optional details text. The static
 * constructor registers the script ids that RetrieveAll uses. ObjectFactory, BindParams, Marshal
 * and Unmarshal share one column order, from relates_to_id at 0 to details at 5, so a column added
 * to one has to be added to all of them at the same position.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Business entity class (layer) over data access code for table rel_relates_to.
	/// </summary>
	[Serializable()]
	public class rel_relates_to : Entity<rel_relates_to>
	{
		/// <summary>
		/// Sets the namespace and script ids before any static member runs. RetrieveAll depends on
		/// RetrieveAllSQL being set here.
		/// </summary>
		static rel_relates_to()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20578561;
			RetrieveSQL = 20578817;
			RetrieveAllSQL = 20579073;
			RetrieveByValAndSQL = 20579074;
			RetrieveByValOrSQL = 20579075;
			UpdateSQL = 20579329;
			DeleteSQL = 20579585;
		}

		/// <summary>
		/// The key is a long, so the int key throws NotSupportedException. long_key_id reads and
		/// writes relates_to_id.
		/// </summary>
		public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override long long_key_id { get { return relates_to_id; } set { relates_to_id = value; } }

		private long m_relates_to_id;
		[SqlField]
		public long relates_to_id { get { return m_relates_to_id; } set { m_relates_to_id = value; SetProp("relates_to_id"); } }
		private long m_left_actor_id;
		[SqlField]
		public long left_actor_id { get { return m_left_actor_id; } set { m_left_actor_id = value; SetProp("left_actor_id"); } }
		private long m_right_actor_id;
		[SqlField]
		public long right_actor_id { get { return m_right_actor_id; } set { m_right_actor_id = value; SetProp("right_actor_id"); } }
		private int m_relation_definition_id;
		[SqlField]
		public int relation_definition_id { get { return m_relation_definition_id; } set { m_relation_definition_id = value; SetProp("relation_definition_id"); } }
		private long? m_parent_id = null;
		[SqlField]
		public long? parent_id { get { return m_parent_id; } set { m_parent_id = value; SetProp("parent_id"); } }
		private string m_details;
		[SqlField]
		public string details { get { return m_details; } set { m_details = value; SetProp("details"); } }
		/// <summary>
		/// Averages each row's checksum, widened to BIGINT and scaled by 0x10000, and returns the
		/// result as text. It reads with NOLOCK, and returns "null" when the table is empty.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
		   aTran.CreateCommand();
		   string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rel_relates_to] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}
		/// <summary>
		/// Only parent_id and details are checked for DBNull. A NULL in any of the four id columns
		/// makes its cast throw InvalidCastException. A non-null parent_id must arrive boxed as a
		/// long, because unboxing a boxed int to long? also throws.
		/// </summary>
		protected static rel_relates_to ObjectFactory(object[] aValues)
		{
			rel_relates_to ent = new rel_relates_to();
			ent.relates_to_id = (long)aValues[0];
			ent.left_actor_id = (long)aValues[1];
			ent.right_actor_id = (long)aValues[2];
			ent.relation_definition_id = (int)aValues[3];
			ent.parent_id = (aValues[4]!=DBNull.Value)?(long?)aValues[4]:null;
			ent.details = (aValues[5]!=DBNull.Value)?(string)aValues[5]:null;
			return ent;
		}
		/// <summary>
		/// details is bound with size 4000. parent_id is declared Int64 like the other id columns,
		/// even though its value may be null.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@relates_to_id", DbType.Int64,0);
			BindParam(aTran, "@left_actor_id", DbType.Int64,0);
			BindParam(aTran, "@right_actor_id", DbType.Int64,0);
			BindParam(aTran, "@relation_definition_id", DbType.Int32,0);
			BindParam(aTran, "@parent_id", DbType.Int64,0);
			BindParam(aTran, "@details", DbType.String,4000);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran,0, relates_to_id);
			Marshal(aTran,1, left_actor_id);
			Marshal(aTran,2, right_actor_id);
			Marshal(aTran,3, relation_definition_id);
			Marshal(aTran,4, parent_id);
			Marshal(aTran,5, details);
		}
		/// <summary>
		/// Fills the backing fields by reference, so SetProp is not called for values read this
		/// way.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_relates_to_id, 0);
			Unmarshal(aTran, ref m_left_actor_id, 1);
			Unmarshal(aTran, ref m_right_actor_id, 2);
			Unmarshal(aTran, ref m_relation_definition_id, 3);
			Unmarshal(aTran, ref m_parent_id, 4);
			Unmarshal(aTran, ref m_details, 5);
		}
		/// <summary>
		/// Creates a fresh command and fetches the script registered as RetrieveAllSQL. Each
		/// returned row becomes one entity in the array.
		/// </summary>
		public static rel_relates_to[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(rel_relates_to.Namespace, rel_relates_to.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	}
}
