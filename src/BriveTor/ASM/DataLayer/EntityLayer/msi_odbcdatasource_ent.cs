/*
 * Maps rows of dbo.msi_odbcdatasource to objects with seven columns: row id, application_id, four
 * strings and the nullable registration. The static constructor records the script ids, and
 * RetrieveAll uses RetrieveAllSQL through SqlScripts. ObjectFactory builds objects from positional
 * arrays, while BindParams, Marshal and Unmarshal use the same positions 0 to 6. Hash condenses
 * the table into one string from an inline query.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_odbcdatasource : Entity<msi_odbcdatasource>
    {
        private Int32 m_odbcdatasource_id;
        private Int32 m_application_id;
        private String m_datasource;
        private String m_component_;
        private String m_description;
        private String m_driverdescription;
        /// <summary>
        /// registration is the only nullable numeric field, and it starts as null to match a
        /// database NULL.
        /// </summary>
        private Nullable<Int32> m_registration = null;

        /// <summary>
        /// Sets the static Namespace and script ids; RetrieveAll combines Namespace with
        /// RetrieveAllSQL to look up its SQL text.
        /// </summary>
        static msi_odbcdatasource()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 15466753;
            RetrieveSQL = 15467009;
            RetrieveAllSQL = 15467265;
            RetrieveByValAndSQL = 15467266;
            RetrieveByValOrSQL = 15467267;
            UpdateSQL = 15467521;
            DeleteSQL = 15467777;
        }

        public override int key_id
        {
            get { return this.odbcdatasource_id; }
            set { this.odbcdatasource_id = value; }
        }

        [SqlField]
        public Int32 odbcdatasource_id
        { 
            get
            {
                return this.m_odbcdatasource_id;
            }
            set
            {
                this.m_odbcdatasource_id = value;
                SetProp("odbcdatasource_id");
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
        public String datasource
        { 
            get
            {
                return this.m_datasource;
            }
            set
            {
                this.m_datasource = value;
                SetProp("datasource");
            }
        }
        [SqlField]
        public String component_
        { 
            get
            {
                return this.m_component_;
            }
            set
            {
                this.m_component_ = value;
                SetProp("component_");
            }
        }
        [SqlField]
        public String description
        { 
            get
            {
                return this.m_description;
            }
            set
            {
                this.m_description = value;
                SetProp("description");
            }
        }
        [SqlField]
        public String driverdescription
        { 
            get
            {
                return this.m_driverdescription;
            }
            set
            {
                this.m_driverdescription = value;
                SetProp("driverdescription");
            }
        }
        [SqlField]
        public Nullable<Int32> registration
        { 
            get
            {
                return this.m_registration;
            }
            set
            {
                this.m_registration = value;
                SetProp("registration");
            }
        }
        public msi_odbcdatasource(): base() 
        {
        }


		/// <summary>
		/// Returns AVG of BINARY_CHECKSUM(*) cast to BIGINT times 65536 as text, or "null" when the
		/// table has no rows. With a single row whose checksum is -2, the result is "-131072".
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_odbcdatasource] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object aResult = aTran.Cmd.ExecuteScalar();
			if ( System.DBNull.Value == aResult )
			{
				return "null";
			}
			return (string) aResult;
		}
		protected static msi_odbcdatasource ObjectFactory( Object[] aValues )
		{
			 // Builds one object from one row's values. For example, {9, 4, "DS", DBNull, "d",
			 // DBNull, DBNull} gives datasource "DS", description "d", and null for component_,
			 // driverdescription and registration. Each assignment runs its setter and SetProp.
			 msi_odbcdatasource anObject = new msi_odbcdatasource();
			anObject.odbcdatasource_id = (System.Int32) aValues[0];
			anObject.application_id = (System.Int32) aValues[1];
			anObject.datasource = ( aValues[2] == System.DBNull.Value ? null : (System.String) aValues[2]  );
			anObject.component_ = ( aValues[3] == System.DBNull.Value ? null : (System.String) aValues[3]  );
			anObject.description = ( aValues[4] == System.DBNull.Value ? null : (System.String) aValues[4]  );
			anObject.driverdescription = ( aValues[5] == System.DBNull.Value ? null : (System.String) aValues[5]  );
			// The Nullable<Int32> cast on the null branch makes the conditional's type int?, so
			// both a DBNull and an int value fit the property.
			anObject.registration = ( aValues[6] == System.DBNull.Value ? (Nullable<System.Int32>) null : (System.Int32) aValues[6]  );
			return anObject;
		}


		//*************************************************
		protected static void BindParams(Transaction aTran)
		{
			// Binds the seven parameters in Marshal's order. description and driverdescription are
			// sized 1024, datasource and component_ 512, and the Int32 ones 0.
			BindParam(aTran, "@odbcdatasource_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@datasource", DbType.String, 512);
			BindParam(aTran, "@component_", DbType.String, 512);
			BindParam(aTran, "@description", DbType.String, 1024);
			BindParam(aTran, "@driverdescription", DbType.String, 1024);
			BindParam(aTran, "@registration", DbType.Int32, 0);
		}
		//*************************************************
		protected override void Marshal(Transaction aTran)
		{
			// Positions 0 to 6 must stay in step with BindParams and with ObjectFactory's array
			// indices, which list the columns in the same order.
			Marshal(aTran, 0, this.odbcdatasource_id);
			Marshal(aTran, 1, this.application_id);
			Marshal(aTran, 2, this.datasource);
			Marshal(aTran, 3, this.component_);
			Marshal(aTran, 4, this.description);
			Marshal(aTran, 5, this.driverdescription);
			Marshal(aTran, 6, this.registration);
		}
		//*************************************************
		protected override void Unmarshal(Transaction aTran)
		{
			// Writes read-back values straight into the backing fields by ref, so SetProp is not
			// called for them.
			Unmarshal(aTran, ref m_odbcdatasource_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_datasource, 2);
			Unmarshal(aTran, ref m_component_, 3);
			Unmarshal(aTran, ref m_description, 4);
			Unmarshal(aTran, ref m_driverdescription, 5);
			Unmarshal(aTran, ref m_registration, 6);
		}
		public static msi_odbcdatasource[] RetrieveAll( Transaction aTran )
		{
			// Replaces aTran.Cmd with a fresh command from aTran.ProviderFactory on each call,
			// then runs the RetrieveAllSQL script through ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
    }
}
