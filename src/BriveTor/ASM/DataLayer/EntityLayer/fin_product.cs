/*
 * Maps a fin_product row, a product described by name, manufacturer, language, a numeric and a
 * text version, and two code strings, onto an Entity object keyed by product_id. Each setter
 * stores its value and records the column through SetProp, which the lookup methods in the partial
 * class test with PropSet. ObjectFactory builds an instance from a positional value array, Marshal
 * and Unmarshal move the eight columns by the same positions 0 to 7, and BindParams declares the
 * matching named parameters. Script ids from the static constructor drive RetrieveAll, and Hash
 * checksums the whole table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class fin_product : Entity<fin_product> 
	{
		/// <summary>
		/// Maps the generic key onto product_id; assigning it goes through the product_id setter,
		/// so SetProp records the change.
		/// </summary>
		public override int key_id { 
				get{return product_id;} set{this.product_id=value;}
		}
        #region Primary Key
        private int m_product_id;
	    [SqlField]
		public int product_id { set{m_product_id=value; SetProp("product_id");} get{return m_product_id;}}
	    #endregion
        #region Data Fields
        private string m_name;
	    [SqlField]
		public string name { set{m_name=value; SetProp("name");} get{return m_name;}}
        private string m_manufacturer;
	    [SqlField]
		public string manufacturer { set{m_manufacturer=value; SetProp("manufacturer");} get{return m_manufacturer;}}
        private int m_language;
	    [SqlField]
		public int language { set{m_language=value; SetProp("language");} get{return m_language;}}
        /// <summary>
        /// Held as a 64-bit number and bound as DbType.Int64, separate from the free-text
        /// version_string.
        /// </summary>
        private long m_version;
	    [SqlField]
		public long version { set{m_version=value; SetProp("version");} get{return m_version;}}
        private string m_product_code;
	    [SqlField]
		public string product_code { set{m_product_code=value; SetProp("product_code");} get{return m_product_code;}}
        private string m_package_code;
	    [SqlField]
		public string package_code { set{m_package_code=value; SetProp("package_code");} get{return m_package_code;}}
        private string m_version_string;
	    [SqlField]
		public string version_string { set{m_version_string=value; SetProp("version_string");} get{return m_version_string;}}
		#endregion

        #region Predefined SQL
        static fin_product() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8192257;
			RetrieveSQL = 8192513;
			RetrieveAllSQL = 8192769;
			RetrieveByValAndSQL = 8192770;
			RetrieveByValOrSQL = 8192771;
			UpdateSQL = 8193025;
			DeleteSQL = 8193281;
		}
        public fin_product() {}
        #endregion Paramerterless Constructor
        #region Hash
        /// <summary>
        /// WITH (nolock) lets the scan read without taking shared locks, so the figure can include
        /// rows from transactions not yet committed; row order does not affect it because only the
        /// average is kept.
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[fin_product] WITH (nolock)";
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
        
        protected static fin_product ObjectFactory(object[] aValues)
		{
            // Casts are direct, so a DBNull at any position other than 7 throws
            // InvalidCastException; only version_string may come back as NULL, and it becomes a
            // null string.
            return new fin_product(){product_id = (int)aValues[0],name = (string)aValues[1],manufacturer = (string)aValues[2],language = (int)aValues[3],version = (long)aValues[4],product_code = (string)aValues[5],package_code = (string)aValues[6],version_string = aValues[7] == DBNull.Value ? null : (string)aValues[7]};
		}
		
		/// <summary>
		/// Declares one named parameter per column, strings with size 512 and numbers with size 0,
		/// listed in the same order as the positions used by Marshal.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
            EntityBase.BindParam(aTran, "@product_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@name", DbType.String, 512);
            EntityBase.BindParam(aTran, "@manufacturer", DbType.String, 512);
            EntityBase.BindParam(aTran, "@language", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@version", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@product_code", DbType.String, 512);
            EntityBase.BindParam(aTran, "@package_code", DbType.String, 512);
            EntityBase.BindParam(aTran, "@version_string", DbType.String, 512);
		}

        protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, product_id);
			base.Marshal(aTran, 1, name);
			base.Marshal(aTran, 2, manufacturer);
			base.Marshal(aTran, 3, language);
			base.Marshal(aTran, 4, version);
			base.Marshal(aTran, 5, product_code);
			base.Marshal(aTran, 6, package_code);
			base.Marshal(aTran, 7, version_string);
        }
		
		protected override void Unmarshal(Transaction aTran)
		{
            base.Unmarshal(aTran, ref m_product_id, 0);
            base.Unmarshal(aTran, ref m_name, 1);
            base.Unmarshal(aTran, ref m_manufacturer, 2);
            base.Unmarshal(aTran, ref m_language, 3);
            base.Unmarshal(aTran, ref m_version, 4);
            base.Unmarshal(aTran, ref m_product_code, 5);
            base.Unmarshal(aTran, ref m_package_code, 6);
            base.Unmarshal(aTran, ref m_version_string, 7);
        }

        /// <summary>
        /// Replaces any earlier command on the transaction with a fresh one, so no parameters left
        /// from a previous call are sent with the RetrieveAll script.
        /// </summary>
        public static fin_product[] RetrieveAll(Transaction aTran)
		{
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
        }
    }
}
