/*
 * Maps one row of the fin_fingerprint_file table, which links a fingerprint id to a file id, onto
 * an Entity object keyed by fingerprint_file_id. Property setters record each change through
 * SetProp, while Unmarshal writes the backing fields directly. ObjectFactory, Marshal and
 * Unmarshal all address the three columns by the same positions 0 to 2, and BindParams declares
 * the matching named parameters. The static constructor registers the script ids that RetrieveAll
 * uses to fetch SQL text from SqlScripts, and Hash runs its own inline query to summarise the
 * table's contents.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class fin_fingerprint_file : Entity<fin_fingerprint_file> 
	{
		/// <summary>
		/// Exposes the primary key under the generic name the base class works with; the setter
		/// goes through fingerprint_file_id, so the change is recorded by SetProp.
		/// </summary>
		public override int key_id { 
				get{return fingerprint_file_id;} set{this.fingerprint_file_id=value;}
		}
        #region Primary Key
        private int m_fingerprint_file_id;
	    [SqlField]
		public int fingerprint_file_id { set{m_fingerprint_file_id=value; SetProp("fingerprint_file_id");} get{return m_fingerprint_file_id;}}
	    #endregion
        #region Data Fields
        private int m_fingerprint_id;
	    [SqlField]
		public int fingerprint_id { set{m_fingerprint_id=value; SetProp("fingerprint_id");} get{return m_fingerprint_id;}}
        private int m_file_id;
	    [SqlField]
		public int file_id { set{m_file_id=value; SetProp("file_id");} get{return m_file_id;}}
		#endregion

        #region Predefined SQL
        static fin_fingerprint_file() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8061185;
			RetrieveSQL = 8061441;
			RetrieveAllSQL = 8061697;
			RetrieveByValAndSQL = 8061698;
			RetrieveByValOrSQL = 8061699;
			UpdateSQL = 8061953;
			DeleteSQL = 8062209;
		}
        public fin_fingerprint_file() {}
        #endregion Paramerterless Constructor
        #region Hash
        /// <summary>
        /// Returns a checksum of the whole table as text: each row's BINARY_CHECKSUM is widened to
        /// BIGINT, multiplied by 0x10000 and averaged, so rows with checksums 1 and 3 give 65536
        /// and 196608 and the result "131072". An empty table makes AVG yield NULL, which comes
        /// back as the literal string "null".
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[fin_fingerprint_file] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
            {
                return "null";
            }
            return (string)o;
        }
        #endregion
        
        protected static fin_fingerprint_file ObjectFactory(object[] aValues)
		{
            return new fin_fingerprint_file(){fingerprint_file_id = (int)aValues[0],fingerprint_id = (int)aValues[1],file_id = (int)aValues[2]};
		}
		
		protected static void BindParams(Transaction aTran)
		{
            EntityBase.BindParam(aTran, "@fingerprint_file_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fingerprint_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@file_id", DbType.Int32, 0);
		}

        protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, fingerprint_file_id);
			base.Marshal(aTran, 1, fingerprint_id);
			base.Marshal(aTran, 2, file_id);
        }
		
		protected override void Unmarshal(Transaction aTran)
		{
            base.Unmarshal(aTran, ref m_fingerprint_file_id, 0);
            base.Unmarshal(aTran, ref m_fingerprint_id, 1);
            base.Unmarshal(aTran, ref m_file_id, 2);
        }

        public static fin_fingerprint_file[] RetrieveAll(Transaction aTran)
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
        }
    }
}
