/*
 * Maps rows of the msi_appsearch table to objects with four columns, and adds a whole-table
 * fingerprint and a full read. The static constructor registers the script ids that RetrieveAll
 * resolves through SqlScripts.Singleton. ObjectFactory builds an instance from a positional value
 * array. BindParams, Marshal and Unmarshal all share the column order 0 to 3, so adding or
 * reordering a column means editing all four methods together.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using DbType = System.Data.DbType;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_appsearch : Entity<msi_appsearch>
	{
		/// <summary>
		/// Each id is a key into the script registry under Namespace; RetrieveAll below reads
		/// RetrieveAllSQL, and the other ids are not read anywhere in this file.
		/// </summary>
		static msi_appsearch()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 11272449;
			RetrieveSQL = 11272705;
			RetrieveAllSQL = 11272961;
			RetrieveByValAndSQL = 11272962;
			RetrieveByValOrSQL = 11272963;
			UpdateSQL = 11273217;
			DeleteSQL = 11273473;
		}
        /// <summary>
        /// Aliases appsearch_id as the generic key, so writing key_id goes through that property
        /// and its SetProp call.
        /// </summary>
        public override int key_id
        {
            get { return appsearch_id; }
            set { appsearch_id = value; }
        }
		// contructors
		public msi_appsearch() { }

		private int m_appsearch_id;
		private int m_application_id;
		private string m_property;
		private string m_signature_;
		[SqlField]
		public int appsearch_id { get { return m_appsearch_id; } set { m_appsearch_id = value; SetProp("appsearch_id");} }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id");} }
		[SqlField]
		public string property { get { return m_property; } set { m_property = value; SetProp("property");} }
		[SqlField]
		public string signature_ { get { return m_signature_; } set { m_signature_ = value; SetProp("signature_");} }
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row's checksum is widened to BIGINT, scaled by 65536 and averaged. For example,
			// two rows with checksums 1 and 2 give (65536 + 131072) / 2 = 98304, returned as
			// "98304". An empty table averages to NULL, which comes back as the literal "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_appsearch] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result) { return "null"; }
			return (string)result;
		}
		/// <summary>
		/// Values are read by position. Indexes 0 and 1 are unboxed straight to int, so a DBNull
		/// there throws InvalidCastException, while a DBNull at 2 or 3 becomes null.
		/// </summary>
		protected static msi_appsearch ObjectFactory(object[] aValues)
		{
			return new msi_appsearch()
			{
				appsearch_id = (int)aValues[0],
				application_id = (int)aValues[1],
				property = (DBNull.Value == aValues[2]) ? default(string) : (string)aValues[2],
				signature_ = (DBNull.Value == aValues[3]) ? default(string) : (string)aValues[3]
			};
		}
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@appsearch_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@property", DbType.String, 512);
			EntityBase.BindParam(aTran, "@signature_", DbType.String, 512);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, appsearch_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, property);
			Marshal(aTran, 3, signature_);
		}
		protected override void Unmarshal(Transaction aTran)
		{
			// Writes the backing fields directly, so unlike ObjectFactory no SetProp call is made
			// for these values.
			Unmarshal(aTran, ref m_appsearch_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_property, 2);
			Unmarshal(aTran, ref m_signature_, 3);
		}
		public static msi_appsearch[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	} // public class msi_appsearch
} // namespace BriveTor.ASM.DataLayer.EntityLayer
