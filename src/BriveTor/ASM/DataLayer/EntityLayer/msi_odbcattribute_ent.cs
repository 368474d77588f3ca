/*
 * Maps rows of dbo.msi_odbcattribute to objects holding a row id, application_id and three
 * strings: driver_, attribute and value. RetrieveAll reads all rows using the script id registered
 * in the static constructor, and ObjectFactory turns each positional value array into an object.
 * BindParams, Marshal and Unmarshal share column positions 0 to 4, and Hash sums up the table's
 * contents as one string.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_odbcattribute : Entity<msi_odbcattribute>
    {
        private Int32 m_odbcattribute_id;
        private Int32 m_application_id;
        private String m_driver_;
        private String m_attribute;
        private String m_value;

        static msi_odbcattribute()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 15401217;
            RetrieveSQL = 15401473;
            RetrieveAllSQL = 15401729;
            RetrieveByValAndSQL = 15401730;
            RetrieveByValOrSQL = 15401731;
            UpdateSQL = 15401985;
            DeleteSQL = 15402241;
        }

        /// <summary>
        /// Maps key_id onto odbcattribute_id, so writes go through that setter and its SetProp
        /// call.
        /// </summary>
        public override int key_id
        {
            get { return this.odbcattribute_id; }
            set { this.odbcattribute_id = value; }
        }

        [SqlField]
        public Int32 odbcattribute_id
        { 
            get
            {
                return this.m_odbcattribute_id;
            }
            set
            {
                this.m_odbcattribute_id = value;
                SetProp("odbcattribute_id");
            }
        }
        [SqlField]
        public Int32 application_id
        { 
            get
            {
                return this.m_application_id;
            }
            set
            {
                this.m_application_id = value;
                SetProp("application_id");
            }
        }
        [SqlField]
        public String driver_
        { 
            get
            {
                return this.m_driver_;
            }
            set
            {
                this.m_driver_ = value;
                SetProp("driver_");
            }
        }
        [SqlField]
        public String attribute
        { 
            get
            {
                return this.m_attribute;
            }
            set
            {
                this.m_attribute = value;
                SetProp("attribute");
            }
        }
        [SqlField]
        public String value
        { 
            get
            {
                return this.m_value;
            }
            set
            {
                this.m_value = value;
                SetProp("value");
            }
        }
        public msi_odbcattribute(): base() 
        {
        }


		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			// WITH (nolock) lets the checksum read run without shared locks, so it may count rows
			// that other transactions have not yet committed.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_odbcattribute] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object aResult = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table is NULL, and that case returns the text "null"; any other
			// result is cast to string, since the query returns NVARCHAR.
			if ( System.DBNull.Value == aResult )
			{
				return "null";
			}
			return (string) aResult;
		}
		/// <summary>
		/// Reads the array by position. For {5, 2, "D", DBNull, "1"} it yields odbcattribute_id 5,
		/// application_id 2, driver_ "D", attribute null and value "1"; the two Int32 slots have no
		/// DBNull check.
		/// </summary>
		protected static msi_odbcattribute ObjectFactory( Object[] aValues )
		{
			 return new msi_odbcattribute() 
			{ 
			odbcattribute_id = (System.Int32) aValues[0], 
			application_id = (System.Int32) aValues[1], 
			driver_ = ( aValues[2] == System.DBNull.Value ? null : (System.String) aValues[2]  ), 
			attribute = ( aValues[3] == System.DBNull.Value ? null : (System.String) aValues[3]  ), 
			value = ( aValues[4] == System.DBNull.Value ? null : (System.String) aValues[4]  )
			};
		}


		//*************************************************
		protected static void BindParams(Transaction aTran)
		{
			// Parameter names mirror the property names with an @ prefix; value is sized 1024,
			// while driver_ and attribute get 512.
			BindParam(aTran, "@odbcattribute_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@driver_", DbType.String, 512);
			BindParam(aTran, "@attribute", DbType.String, 512);
			BindParam(aTran, "@value", DbType.String, 1024);
		}
		//*************************************************
		protected override void Marshal(Transaction aTran)
		{
			// Passes properties at positions 0 to 4, the same order as BindParams and
			// ObjectFactory's array.
			Marshal(aTran, 0, this.odbcattribute_id);
			Marshal(aTran, 1, this.application_id);
			Marshal(aTran, 2, this.driver_);
			Marshal(aTran, 3, this.attribute);
			Marshal(aTran, 4, this.value);
		}
		//*************************************************
		protected override void Unmarshal(Transaction aTran)
		{
			// Fills the backing fields by ref, bypassing the setters, so reading values back does
			// not call SetProp.
			Unmarshal(aTran, ref m_odbcattribute_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_driver_, 2);
			Unmarshal(aTran, ref m_attribute, 3);
			Unmarshal(aTran, ref m_value, 4);
		}
		public static msi_odbcattribute[] RetrieveAll( Transaction aTran )
		{
			// Takes the SQL text from SqlScripts by Namespace and RetrieveAllSQL, instead of the
			// inline string that Hash uses.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
    }
}
