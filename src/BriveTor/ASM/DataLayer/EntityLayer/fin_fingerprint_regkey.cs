/*
 * Maps one row of fin_fingerprint_regkey, pairing a fingerprint id with a registry key id, onto an
 * Entity object with an integer primary key. The three int columns are read and written by
 * positions 0 to 2 in ObjectFactory, Marshal and Unmarshal, and bound by name in BindParams, so
 * adding a column means extending all four in the same order. The static constructor supplies the
 * script ids that RetrieveAll looks up, and Hash summarises the table in a single query.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class fin_fingerprint_regkey : Entity<fin_fingerprint_regkey> 
	{
		public override int key_id { 
				get{return fingerprint_regkey_id;} set{this.fingerprint_regkey_id=value;}
		}
        #region Primary Key
        private int m_fingerprint_regkey_id;
	    [SqlField]
		public int fingerprint_regkey_id { set{m_fingerprint_regkey_id=value; SetProp("fingerprint_regkey_id");} get{return m_fingerprint_regkey_id;}}
	    #endregion
        #region Data Fields
        private int m_fingerprint_id;
	    [SqlField]
		public int fingerprint_id { set{m_fingerprint_id=value; SetProp("fingerprint_id");} get{return m_fingerprint_id;}}
        private int m_regkey_id;
	    [SqlField]
		public int regkey_id { set{m_regkey_id=value; SetProp("regkey_id");} get{return m_regkey_id;}}
		#endregion

        #region Predefined SQL
        /// <summary>
        /// RetrieveAll reads Namespace and RetrieveAllSQL set here to look up its SQL text, so
        /// changing an id here makes it load a different script.
        /// </summary>
        static fin_fingerprint_regkey() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8126721;
			RetrieveSQL = 8126977;
			RetrieveAllSQL = 8127233;
			RetrieveByValAndSQL = 8127234;
			RetrieveByValOrSQL = 8127235;
			UpdateSQL = 8127489;
			DeleteSQL = 8127745;
		}
        public fin_fingerprint_regkey() {}
        #endregion Paramerterless Constructor
        #region Hash
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[fin_fingerprint_regkey] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            // ExecuteScalar gives DBNull when AVG has no rows to average, which is turned into the
            // string "null"; otherwise the value is the NVARCHAR text produced by the CAST.
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
            {
                return "null";
            }
            return (string)o;
        }
        #endregion
        
        protected static fin_fingerprint_regkey ObjectFactory(object[] aValues)
		{
            return new fin_fingerprint_regkey(){fingerprint_regkey_id = (int)aValues[0],fingerprint_id = (int)aValues[1],regkey_id = (int)aValues[2]};
		}
		
		protected static void BindParams(Transaction aTran)
		{
            EntityBase.BindParam(aTran, "@fingerprint_regkey_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fingerprint_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@regkey_id", DbType.Int32, 0);
		}

        protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, fingerprint_regkey_id);
			base.Marshal(aTran, 1, fingerprint_id);
			base.Marshal(aTran, 2, regkey_id);
        }
		
		/// <summary>
		/// Writes the backing fields directly rather than through the properties, so reading a row
		/// does not call SetProp for these columns.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
            base.Unmarshal(aTran, ref m_fingerprint_regkey_id, 0);
            base.Unmarshal(aTran, ref m_fingerprint_id, 1);
            base.Unmarshal(aTran, ref m_regkey_id, 2);
        }

        public static fin_fingerprint_regkey[] RetrieveAll(Transaction aTran)
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
        }
    }
}
