/*
 * Maps rows of dbo.msi_msisfcbypass to objects with three columns: the row id, application_id and
 * the string file_. The static constructor sets the script ids that RetrieveAll resolves through
 * SqlScripts. ObjectFactory, BindParams, Marshal and Unmarshal all use column positions 0 to 2,
 * and Hash fingerprints the table with an inline query.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_msisfcbypass : Entity<msi_msisfcbypass>
    {
        private Int32 m_msisfcbypass_id;
        private Int32 m_application_id;
        private String m_file_;

        static msi_msisfcbypass()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 15335681;
            RetrieveSQL = 15335937;
            RetrieveAllSQL = 15336193;
            RetrieveByValAndSQL = 15336194;
            RetrieveByValOrSQL = 15336195;
            UpdateSQL = 15336449;
            DeleteSQL = 15336705;
        }

        public override int key_id
        {
            get { return this.msisfcbypass_id; }
            set { this.msisfcbypass_id = value; }
        }

        [SqlField]
        public Int32 msisfcbypass_id
        { 
            get
            {
                return this.m_msisfcbypass_id;
            }
            set
            {
                this.m_msisfcbypass_id = value;
                SetProp("msisfcbypass_id");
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
        public String file_
        { 
            get
            {
                return this.m_file_;
            }
            set
            {
                this.m_file_ = value;
                SetProp("file_");
            }
        }
        public msi_msisfcbypass(): base() 
        {
        }


		/// <summary>
		/// Uses its own inline SQL rather than a registered script: the average of every row's
		/// BINARY_CHECKSUM as BIGINT times 65536, returned as NVARCHAR(32) text.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msisfcbypass] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object aResult = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, which arrives as DBNull and is reported as
			// "null".
			if ( System.DBNull.Value == aResult )
			{
				return "null";
			}
			return (string) aResult;
		}
		protected static msi_msisfcbypass ObjectFactory( Object[] aValues )
		{
			 // The object initializer assigns through the setters in the listed order, so SetProp
			 // runs for all three columns. A DBNull file_ becomes null, while a NULL id throws on
			 // the Int32 cast.
			 return new msi_msisfcbypass() 
			{ 
			msisfcbypass_id = (System.Int32) aValues[0], 
			application_id = (System.Int32) aValues[1], 
			file_ = ( aValues[2] == System.DBNull.Value ? null : (System.String) aValues[2]  )
			};
		}


		//*************************************************
		protected static void BindParams(Transaction aTran)
		{
			// BindParam is called in the order Marshal numbers its values, 0 to 2; file_ is the
			// only string parameter and is sized 512.
			BindParam(aTran, "@msisfcbypass_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@file_", DbType.String, 512);
		}
		//*************************************************
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, this.msisfcbypass_id);
			Marshal(aTran, 1, this.application_id);
			Marshal(aTran, 2, this.file_);
		}
		//*************************************************
		protected override void Unmarshal(Transaction aTran)
		{
			// Writes straight into the backing fields by ref, so no setter runs and SetProp is not
			// called for values read back.
			Unmarshal(aTran, ref m_msisfcbypass_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_file_, 2);
		}
		public static msi_msisfcbypass[] RetrieveAll( Transaction aTran )
		{
			// Each call installs a new command from the provider factory on aTran.Cmd before
			// setting its text, so a command left there by an earlier call is replaced.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
    }
}
