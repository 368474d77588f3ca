/*
 * Maps rows of the msi_condition table to objects holding two integer ids, a feature name, an
 * optional level and condition text. The static constructor sets the namespace and script ids that
 * RetrieveAll passes to SqlScripts to get its query text, which the base class then runs. Rows
 * come in either through ObjectFactory, from an object array via the property setters, or through
 * Unmarshal, which writes the fields directly. Marshal and BindParams cover the outbound side. All
 * four use the same column positions, 0 to 4, so a new column must be added to each.
 */
using System;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable()]
	public class msi_condition : Entity<msi_condition>
	{
		/// <summary>
		/// Each closed generic type keeps its own statics, so these values belong to
		/// Entity&lt;msi_condition&gt; only and are set once, before the type is first used.
		/// </summary>
		static msi_condition()
		{
			Entity<msi_condition>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_condition>.CreateSQL = 12058881;
			Entity<msi_condition>.RetrieveSQL = 12059137;
			Entity<msi_condition>.RetrieveAllSQL = 12059393;
			Entity<msi_condition>.RetrieveByValAndSQL = 12059394;
			Entity<msi_condition>.RetrieveByValOrSQL = 12059395;
			Entity<msi_condition>.UpdateSQL = 12059649;
			Entity<msi_condition>.DeleteSQL = 12059905;
		}

		/// <summary>
		/// The setter routes through condition_id, so SetProp is also called for that column.
		/// </summary>
		public override int key_id { get { return condition_id; } set { condition_id = value; } }

		#region Entity Properties
		private int m_condition_id;
		[SqlField] public int condition_id { get { return m_condition_id; } set { m_condition_id = value; SetProp("condition_id"); } }

		private int m_application_id;
		[SqlField] public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }

		private string m_feature_;
		[SqlField] public string feature_ { get { return m_feature_; } set { m_feature_ = value; SetProp("feature_"); } }

		private Nullable<int> m_level = null;
		[SqlField] public Nullable<int> level { get { return m_level; } set { m_level = value; SetProp("level"); } }

		private string m_condition;
		[SqlField] public string condition { get { return m_condition; } set { m_condition = value; SetProp("condition"); } }
		#endregion
		
		#region Construction
		public msi_condition()
		{
		}
		#endregion
	
		#region Table Hash
		/// <summary>
		/// Each row's BINARY_CHECKSUM is scaled by 0x10000 before the integer AVG, so part of the
		/// fraction survives: checksums 3 and 4 become 196608 and 262144, which average to 229376
		/// rather than 3. On an empty table AVG yields NULL, and the method returns the string
		/// "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_condition] WITH (nolock)";
			aTran.Cmd.CommandText = cmd;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object ret = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == ret)
				return "null";
			return (string) ret;
		}
		#endregion
	
		#region Construct Object from data row
		/// <summary>
		/// The casts on positions 0 and 1 throw InvalidCastException if those columns are DBNull;
		/// the other columns turn DBNull into null.
		/// </summary>
		protected static new msi_condition ObjectFactory(object[] aValues)
		{
			msi_condition rec = new msi_condition();
			rec.condition_id = (int) aValues[0];
			rec.application_id = (int) aValues[1];
			rec.feature_ = (aValues[2] == System.DBNull.Value) ? null : (string) aValues[2];
			rec.level = (aValues[3] != System.DBNull.Value) ? (int?) aValues[3] : new Nullable<int>();
			rec.condition = (aValues[4] == System.DBNull.Value) ? null : (string) aValues[4];
			return rec;
		}
		#endregion
	
		#region Parameter Binding
		protected static void BindParams( Transaction aTran )
		{
			BindParam(aTran, "@condition_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@feature_", System.Data.DbType.String, 512);
			BindParam(aTran, "@level", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@condition", System.Data.DbType.String, 4000);
		}
		#endregion
	
		#region Data Marshaling
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal( aTran, 0, condition_id);
			base.Marshal( aTran, 1, application_id);
			base.Marshal( aTran, 2, feature_);
			base.Marshal( aTran, 3, level);
			base.Marshal( aTran, 4, condition);
		}
		#endregion
	
		#region Data UnMarshaling
		/// <summary>
		/// Writing through out parameters skips the property setters, so unlike ObjectFactory this
		/// does not call SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal( aTran, out m_condition_id, 0);
			base.Unmarshal( aTran, out m_application_id, 1);
			base.Unmarshal( aTran, out m_feature_, 2);
			base.Unmarshal( aTran, out m_level, 3);
			base.Unmarshal( aTran, out m_condition, 4);
		}
		#endregion
	
		#region Application dependent methods
		public static msi_condition[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			
			return ExecuteAndConstructArray(aTran);
		}
		
		#endregion // Application dependent methods
	
	}
}
