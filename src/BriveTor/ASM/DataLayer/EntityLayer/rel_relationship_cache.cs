/*
 * Maps rows of the rel_relationship_cache table, keyed by a 64-bit id, and prepares or runs the
 * SQL resources that maintain that table. ObjectFactory, Marshal, Unmarshal and BindParams share
 * one ten-column order, in which the four provider application and entity ids are nullable. The
 * two Initialise methods only place a prepared command in tran.Cmd: one fills in a list of
 * application ids, the other swaps a brace-marked span for an IS NULL test. The caller must
 * therefore execute that command before anything else replaces Cmd. HandleRelationshipDeletion
 * fills in relationship ids and runs its command at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class rel_relationship_cache : Entity<rel_relationship_cache>
	{
		private long m_relationship_cache_id;
		/// <summary>
		/// The nullable id fields start as null, while the long fields start at 0.
		/// </summary>
		private System.Nullable<Int32> m_prov_app_id_l = null;
		private System.Nullable<Int32> m_prov_entity_id_l = null;
		private long m_prov_rel_id_l;
		private long m_res_actor_id_l;
		private long m_res_rel_id;
		private long m_res_actor_id_r;
		private System.Nullable<Int32> m_prov_app_id_r = null;
		private System.Nullable<Int32> m_prov_entity_id_r = null;
		private long m_prov_rel_id_r;
		static rel_relationship_cache()
		{
			// Registers the SQL ids for this entity; RetrieveAll uses Namespace and RetrieveAllSQL
			// to look up its statement.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x013C0001;
			RetrieveSQL = 0x013C0101;
			RetrieveAllSQL = 0x013C0201;
			RetrieveByValAndSQL = 0x013C0202;
			RetrieveByValOrSQL = 0x013C0203;
			UpdateSQL = 0x013C0301;
			DeleteSQL = 0x013C0401;
		}
		/// <summary>
		/// This entity has no integer key: reading or writing key_id throws NotSupportedException,
		/// and code must use long_key_id instead.
		/// </summary>
		public override int  key_id
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#region Constructors

		public rel_relationship_cache () 
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Maps the base class's 64-bit key to relationship_cache_id, going through its setter so
		/// that SetProp records the change.
		/// </summary>
		public override long long_key_id
		{
			get { return this.relationship_cache_id; }
			set { this.relationship_cache_id = value; }
		}
		[SqlField]
		public long relationship_cache_id
		{
			get
			{
				return this.m_relationship_cache_id;
			}
			set
			{
				this.m_relationship_cache_id = value;
				this.SetProp("relationship_cache_id");
			}
		}

		/// <summary>
		/// Null here stands for a DBNull column, as converted in ObjectFactory.
		/// </summary>
		[SqlField]
		public System.Nullable<Int32> prov_app_id_l
		{
			get
			{
				return this.m_prov_app_id_l;
			}
			set
			{
				this.m_prov_app_id_l = value;
				this.SetProp("prov_app_id_l");
			}
		}

		[SqlField]
		public System.Nullable<Int32> prov_entity_id_l
		{
			get
			{
				return this.m_prov_entity_id_l;
			}
			set
			{
				this.m_prov_entity_id_l = value;
				this.SetProp("prov_entity_id_l");
			}
		}

		[SqlField]
		public long prov_rel_id_l
		{
			get
			{
				return this.m_prov_rel_id_l;
			}
			set
			{
				this.m_prov_rel_id_l = value;
				this.SetProp("prov_rel_id_l");
			}
		}

		[SqlField]
		public long res_actor_id_l
		{
			get
			{
				return this.m_res_actor_id_l;
			}
			set
			{
				this.m_res_actor_id_l = value;
				this.SetProp("res_actor_id_l");
			}
		}

		[SqlField]
		public long res_rel_id
		{
			get
			{
				return this.m_res_rel_id;
			}
			set
			{
				this.m_res_rel_id = value;
				this.SetProp("res_rel_id");
			}
		}

		[SqlField]
		public long res_actor_id_r
		{
			get
			{
				return this.m_res_actor_id_r;
			}
			set
			{
				this.m_res_actor_id_r = value;
				this.SetProp("res_actor_id_r");
			}
		}

		[SqlField]
		public System.Nullable<Int32> prov_app_id_r
		{
			get
			{
				return this.m_prov_app_id_r;
			}
			set
			{
				this.m_prov_app_id_r = value;
				this.SetProp("prov_app_id_r");
			}
		}

		[SqlField]
		public System.Nullable<Int32> prov_entity_id_r
		{
			get
			{
				return this.m_prov_entity_id_r;
			}
			set
			{
				this.m_prov_entity_id_r = value;
				this.SetProp("prov_entity_id_r");
			}
		}

		[SqlField]
		public long prov_rel_id_r
		{
			get
			{
				return this.m_prov_rel_id_r;
			}
			set
			{
				this.m_prov_rel_id_r = value;
				this.SetProp("prov_rel_id_r");
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Reduces the table to one string from averaged row checksums, as in the other entities;
		/// an empty table gives the text "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rel_relationship_cache] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object Res = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == Res) return "null";
			return (string) Res;
		}// static  Hash

		/// <summary>
		/// Reads values by position 0 to 9. Positions 1, 2, 7 and 8 accept DBNull and become null,
		/// while a DBNull anywhere else throws InvalidCastException. The long columns must arrive
		/// as boxed long: unboxing a boxed int with (long) also throws.
		/// </summary>
		protected static rel_relationship_cache ObjectFactory(object[] aValues)
		{
			rel_relationship_cache oRes = new rel_relationship_cache();
			oRes.relationship_cache_id = (long) aValues[0];
			oRes.prov_app_id_l = aValues[1] != DBNull.Value ? (Int32?) aValues[1] : null;
			oRes.prov_entity_id_l = aValues[2] != DBNull.Value ? (Int32?) aValues[2] : null;
			oRes.prov_rel_id_l = (long) aValues[3];
			oRes.res_actor_id_l = (long) aValues[4];
			oRes.res_rel_id = (long) aValues[5];
			oRes.res_actor_id_r = (long) aValues[6];
			oRes.prov_app_id_r = aValues[7] != DBNull.Value ? (Int32?) aValues[7] : null;
			oRes.prov_entity_id_r = aValues[8] != DBNull.Value ? (Int32?) aValues[8] : null;
			oRes.prov_rel_id_r = (long) aValues[9];
			return oRes;
		}// ObjectFactory

		protected static void BindParams(Transaction aTran)
		{
			// Binds ten parameters in the Marshal order, Int64 for the long properties and Int32
			// for the nullable ones, all with size 0.
			EntityBase.BindParam(aTran, "@relationship_cache_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@prov_app_id_l", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@prov_entity_id_l", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@prov_rel_id_l", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@res_actor_id_l", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@res_rel_id", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@res_actor_id_r", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@prov_app_id_r", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@prov_entity_id_r", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@prov_rel_id_r", DbType.Int64, 0);
		}// BindParams

		#endregion

		#region Marshalling methods

		protected override void Marshal(Transaction aTran)
		{
			// Uses the same positions as ObjectFactory and Unmarshal; the nullable values are
			// passed as Int32?.
			Marshal(aTran, 0, this.relationship_cache_id);
			Marshal(aTran, 1, this.prov_app_id_l);
			Marshal(aTran, 2, this.prov_entity_id_l);
			Marshal(aTran, 3, this.prov_rel_id_l);
			Marshal(aTran, 4, this.res_actor_id_l);
			Marshal(aTran, 5, this.res_rel_id);
			Marshal(aTran, 6, this.res_actor_id_r);
			Marshal(aTran, 7, this.prov_app_id_r);
			Marshal(aTran, 8, this.prov_entity_id_r);
			Marshal(aTran, 9, this.prov_rel_id_r);
		}// Marshal

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes straight into the backing fields, so no SetProp call is made.
			Unmarshal(aTran, ref this.m_relationship_cache_id, 0);
			Unmarshal(aTran, ref this.m_prov_app_id_l, 1);
			Unmarshal(aTran, ref this.m_prov_entity_id_l, 2);
			Unmarshal(aTran, ref this.m_prov_rel_id_l, 3);
			Unmarshal(aTran, ref this.m_res_actor_id_l, 4);
			Unmarshal(aTran, ref this.m_res_rel_id, 5);
			Unmarshal(aTran, ref this.m_res_actor_id_r, 6);
			Unmarshal(aTran, ref this.m_prov_app_id_r, 7);
			Unmarshal(aTran, ref this.m_prov_entity_id_r, 8);
			Unmarshal(aTran, ref this.m_prov_rel_id_r, 9);
		}// Unmarshal

		#endregion

		#region Retrieve operations

		public static rel_relationship_cache [] RetrieveAll(Transaction aTran)
		{
			// Replaces tran.Cmd with a new provider command, loads the registered script, and lets
			// ExecuteAndConstructArray build the array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (rel_relationship_cache.Namespace, rel_relationship_cache.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray (aTran);
		}// RetrieveAll

		#endregion

		#region Update operations
		#endregion

		#region Public extensions

		/// <summary>
		/// The Sql command is built up here to help with the bizarre, per-relation processing in this solution
		/// </summary>
		/// <param name="tran"></param>
		public static void InitialiseUpdateCacheCommand (Transaction tran, ICollection<int> sticky_app_ids)
		{
			// build the query we are going to use for updating the relationship cache, one of 2 ways
			tran.Cmd = tran.CreateCommand();
			// sticky_app_ids is turned into text by asm_application.BuildAppIDString and placed
			// into the script at the {APP_IDS} marker.
			string str_sticky_ids = asm_application.BuildAppIDString(sticky_app_ids);
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rel_relationship_cache_update.sql");
			tran.Cmd.CommandText = sql.Replace("{APP_IDS}", str_sticky_ids);
			// The marker substitution has to come first, because once the braces are stripped no
			// {APP_IDS} would remain to find; after it, any other {x} is left as plain x.
			tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{", ""); // We have dynamically generated the cache update statement, which now needs change (hopefully just to substitute a bit of text)
			tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("}", ""); // Which is where the constructs of the form {x} have came from.
			// The command is only prepared here; the caller runs it.
			tran.Cmd.CommandType = CommandType.Text;
		}

		/// <summary>
		/// Loads the same script as InitialiseUpdateCacheCommand, but instead of filling in ids it
		/// replaces one brace-delimited span with a test that the left provider actor has no
		/// application id. Like that method, it leaves the command unexecuted in tran.Cmd.
		/// </summary>
		public static void InitialiseUpdateCacheCommandForOS (Transaction tran)
		{
			// build the query we are going to use for updating the relationship cache, one of 2 ways
			tran.Cmd = tran.CreateCommand();
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rel_relationship_cache_update.sql");
			tran.Cmd.CommandText = sql;
			// The span runs from the first '{' to the last '}', so "A {B} C {D} E" becomes "A
			// prov_actor_l.application_id IS NULL E", and the text " C " between the two brace
			// groups is dropped as well. The script must contain a '{' before a '}', or Substring
			// throws ArgumentOutOfRangeException.
			int idx = tran.Cmd.CommandText.IndexOf("{");
			int last_idx = tran.Cmd.CommandText.LastIndexOf("}"); // This is just a special case wildcard for search for environmental / OS stuff.
			tran.Cmd.CommandText = tran.Cmd.CommandText.Substring(0, idx) + "prov_actor_l.application_id IS NULL" + tran.Cmd.CommandText.Substring(last_idx + 1);
			tran.Cmd.CommandType = CommandType.Text;
		}

		/// <summary>
		/// Unlike the two Initialise methods, this runs its command at once with ExecuteNonQuery.
		/// rel_ids is turned into text by the same asm_application.BuildAppIDString helper and
		/// placed at the {RELATIONSHIP_IDS} marker; any other braces in the script are left as they
		/// are.
		/// </summary>
		public static void HandleRelationshipDeletion(Transaction tran, ICollection<long> rel_ids)
		{
			tran.Cmd = tran.CreateCommand();
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rel_relationship_cache_delete.sql");
			tran.Cmd.CommandText = sql.Replace("{RELATIONSHIP_IDS}", asm_application.BuildAppIDString(rel_ids));
			tran.Cmd.CommandType = CommandType.Text;
			tran.Cmd.ExecuteNonQuery();
		}// HandleRelationshipDeletion

		#endregion

	}// rel_relationship_cache
}// BriveTor.ASM.DataLayer.EntityLayer
