/*
 * Maps rows of the msi_billboard table to objects with six columns, including a nullable ordering,
 * and adds a table fingerprint and a full read. Script ids set in the static constructor are
 * resolved through SqlScripts.Singleton when RetrieveAll runs. ObjectFactory, BindParams, Marshal
 * and Unmarshal share the column order 0 to 5, which must stay aligned when columns change.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using DbType = System.Data.DbType;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_billboard : Entity<msi_billboard>
	{
		/// <summary>
		/// Each id is a key into the script registry under Namespace; RetrieveAll is the only
		/// reader in this file, using RetrieveAllSQL.
		/// </summary>
		static msi_billboard()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 11403521;
			RetrieveSQL = 11403777;
			RetrieveAllSQL = 11404033;
			RetrieveByValAndSQL = 11404034;
			RetrieveByValOrSQL = 11404035;
			UpdateSQL = 11404289;
			DeleteSQL = 11404545;
		}
        /// <summary>
        /// Aliases billboard_id as the generic key, routing writes through the property and
        /// SetProp.
        /// </summary>
        public override int key_id
        {
            get { return billboard_id; }
            set { billboard_id = value; }
        }
		// contructors
		public msi_billboard() { }

		private int m_billboard_id;
		private int m_application_id;
		private string m_billboard;
		private string m_feature_;
		private string m_action;
		/// <summary>
		/// Ordering starts as null rather than 0, so an unset ordering is distinguishable from an
		/// explicit zero.
		/// </summary>
		private int? m_ordering = default(int?);
		[SqlField]
		public int billboard_id { get { return m_billboard_id; } set { m_billboard_id = value; SetProp("billboard_id");} }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id");} }
		[SqlField]
		public string billboard { get { return m_billboard; } set { m_billboard = value; SetProp("billboard");} }
		[SqlField]
		public string feature_ { get { return m_feature_; } set { m_feature_ = value; SetProp("feature_");} }
		[SqlField]
		public string action { get { return m_action; } set { m_action = value; SetProp("action");} }
		[SqlField]
		public int? ordering { get { return m_ordering; } set { m_ordering = value; SetProp("ordering");} }
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Averages the row checksums after scaling each by 65536; a table with one row of
			// checksum 3 gives 196608, returned as "196608", and an empty table gives "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_billboard] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result) { return "null"; }
			return (string)result;
		}
		/// <summary>
		/// Positions 0 and 1 are unboxed to int unchecked, so DBNull there throws
		/// InvalidCastException. DBNull at 2 to 4 becomes a null string, and DBNull at 5 becomes a
		/// null ordering.
		/// </summary>
		protected static msi_billboard ObjectFactory(object[] aValues)
		{
            msi_billboard obj = new msi_billboard();
            obj.billboard_id = (int)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.billboard =(DBNull.Value == aValues[2])?default(string):(string)aValues[2];
            obj.feature_ =(DBNull.Value == aValues[3])?default(string):(string)aValues[3];
            obj.action =(DBNull.Value == aValues[4])?default(string):(string)aValues[4];
            obj.ordering =(DBNull.Value == aValues[5])?default(int?):(int)aValues[5];
			return obj;
		}
		/// <summary>
		/// Declares six parameters in the same order Marshal fills them by index 0 to 5; the three
		/// strings are sized 512.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@billboard_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@billboard", DbType.String, 512);
			EntityBase.BindParam(aTran, "@feature_", DbType.String, 512);
			EntityBase.BindParam(aTran, "@action", DbType.String, 512);
			EntityBase.BindParam(aTran, "@ordering", DbType.Int32, 0);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, billboard_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, billboard);
			Marshal(aTran, 3, feature_);
			Marshal(aTran, 4, action);
			Marshal(aTran, 5, ordering);
		}
		/// <summary>
		/// Assigns the fields directly, so none of the loaded values calls SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_billboard_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_billboard, 2);
			Unmarshal(aTran, ref m_feature_, 3);
			Unmarshal(aTran, ref m_action, 4);
			Unmarshal(aTran, ref m_ordering, 5);
		}
		public static msi_billboard[] RetrieveAll(Transaction aTran)
		{
			// Builds a new command on the transaction rather than reusing one, sets the registered
			// script text, and returns every row as an array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	} // public class msi_billboard
} // namespace BriveTor.ASM.DataLayer.EntityLayer
