/*
 * Maps a fin_regkey row, a registry path together with a value string, onto an Entity object keyed
 * by regkey_id. Setters track changes with SetProp, Unmarshal fills the backing fields by
 * position, and ObjectFactory, Marshal and BindParams use the same order of regkey_id, path and
 * value. Script ids set in the static constructor feed RetrieveAll, and Hash reduces the table to
 * one checksum string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class fin_regkey : Entity<fin_regkey> 
	{
		public override int key_id { 
				get{return regkey_id;} set{this.regkey_id=value;}
		}
        #region Primary Key
        private int m_regkey_id;
	    [SqlField]
		public int regkey_id { set{m_regkey_id=value; SetProp("regkey_id");} get{return m_regkey_id;}}
	    #endregion
        #region Data Fields
        private string m_path;
	    [SqlField]
		public string path { set{m_path=value; SetProp("path");} get{return m_path;}}
        /// <summary>
        /// Inside the setter of this property named value, the bare word value means the assigned
        /// argument, so m_value=value stores the incoming string; elsewhere the property is reached
        /// as this.value.
        /// </summary>
        private string m_value;
	    [SqlField]
		public string value { set{m_value=value; SetProp("value");} get{return m_value;}}
		#endregion

        #region Predefined SQL
        static fin_regkey() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8257793;
			RetrieveSQL = 8258049;
			RetrieveAllSQL = 8258305;
			RetrieveByValAndSQL = 8258306;
			RetrieveByValOrSQL = 8258307;
			UpdateSQL = 8258561;
			DeleteSQL = 8258817;
		}
        public fin_regkey() {}
        #endregion Paramerterless Constructor
        #region Hash
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[fin_regkey] WITH (nolock)";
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
        
        protected static fin_regkey ObjectFactory(object[] aValues)
		{
            // path and value are cast without a DBNull check, so both columns must be non-null in
            // the row for this to succeed.
            return new fin_regkey(){regkey_id = (int)aValues[0],path = (string)aValues[1],value = (string)aValues[2]};
		}
		
		protected static void BindParams(Transaction aTran)
		{
            EntityBase.BindParam(aTran, "@regkey_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@path", DbType.String, 512);
            EntityBase.BindParam(aTran, "@value", DbType.String, 512);
		}

        protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, regkey_id);
			base.Marshal(aTran, 1, path);
			base.Marshal(aTran, 2, value);
        }
		
		protected override void Unmarshal(Transaction aTran)
		{
            base.Unmarshal(aTran, ref m_regkey_id, 0);
            base.Unmarshal(aTran, ref m_path, 1);
            base.Unmarshal(aTran, ref m_value, 2);
        }

        /// <summary>
        /// Returns one fin_regkey per row of the RetrieveAll script, in whatever order that script
        /// yields them.
        /// </summary>
        public static fin_regkey[] RetrieveAll(Transaction aTran)
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
        }
    }
}
