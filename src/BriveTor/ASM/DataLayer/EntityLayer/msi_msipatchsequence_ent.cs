/*
 * Maps rows of the dbo.msi_msipatchsequence table to objects and back, one property per column.
 * The static constructor records script ids, and RetrieveAll turns RetrieveAllSQL into SQL text
 * through SqlScripts. ObjectFactory builds an object from a positional value array, and
 * BindParams, Marshal and Unmarshal use the same six columns at positions 0 to 5, so a column that
 * is added or moved has to change in all four together. Hash fingerprints the whole table with its
 * own inline query.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_msipatchsequence : Entity<msi_msipatchsequence>
    {
        private Int32 m_msipatchsequence_id;
        private Int32 m_application_id;
        private String m_patchfamily;
        private String m_productcode;
        private String m_sequence;
        private Nullable<Int32> m_attributes = null;

        /// <summary>
        /// Sets the Namespace and script-id statics; RetrieveAll below passes Namespace and
        /// RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript, so these two values decide which
        /// SQL text it runs.
        /// </summary>
        static msi_msipatchsequence()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 15270145;
            RetrieveSQL = 15270401;
            RetrieveAllSQL = 15270657;
            RetrieveByValAndSQL = 15270658;
            RetrieveByValOrSQL = 15270659;
            UpdateSQL = 15270913;
            DeleteSQL = 15271169;
        }

        /// <summary>
        /// Exposes msipatchsequence_id under the name key_id, going through the typed property so
        /// SetProp("msipatchsequence_id") runs on every write to the key.
        /// </summary>
        public override int key_id
        {
            get { return this.msipatchsequence_id; }
            set { this.msipatchsequence_id = value; }
        }

        [SqlField]
        public Int32 msipatchsequence_id
        { 
            get
            {
                return this.m_msipatchsequence_id;
            }
            set
            {
                this.m_msipatchsequence_id = value;
                SetProp("msipatchsequence_id");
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
        public String patchfamily
        { 
            get
            {
                return this.m_patchfamily;
            }
            set
            {
                this.m_patchfamily = value;
                SetProp("patchfamily");
            }
        }
        [SqlField]
        public String productcode
        { 
            get
            {
                return this.m_productcode;
            }
            set
            {
                this.m_productcode = value;
                SetProp("productcode");
            }
        }
        [SqlField]
        public String sequence
        { 
            get
            {
                return this.m_sequence;
            }
            set
            {
                this.m_sequence = value;
                SetProp("sequence");
            }
        }
        [SqlField]
        public Nullable<Int32> attributes
        { 
            get
            {
                return this.m_attributes;
            }
            set
            {
                this.m_attributes = value;
                SetProp("attributes");
            }
        }
        public msi_msipatchsequence(): base() 
        {
        }


		/// <summary>
		/// Each row's BINARY_CHECKSUM is widened to BIGINT, multiplied by 65536 and averaged. For
		/// checksums 3 and 4, the scaled values 196608 and 262144 average to 229376, which comes
		/// back as "229376". AVG over BIGINT drops fractions, so the same rows unscaled would give
		/// 3.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msipatchsequence] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object aResult = aTran.Cmd.ExecuteScalar();
			// AVG over no rows yields NULL, so an empty table returns the literal text "null"
			// rather than reaching the string cast.
			if ( System.DBNull.Value == aResult )
			{
				return "null";
			}
			return (string) aResult;
		}
		/// <summary>
		/// Builds an object from one row's values in column order. Assigning through the properties
		/// means SetProp runs for each of the six columns, unlike Unmarshal, which writes the
		/// backing fields.
		/// </summary>
		protected static msi_msipatchsequence ObjectFactory( Object[] aValues )
		{
			 msi_msipatchsequence anObject = new msi_msipatchsequence();
			anObject.msipatchsequence_id = (System.Int32) aValues[0];
			anObject.application_id = (System.Int32) aValues[1];
			anObject.patchfamily = ( aValues[2] == System.DBNull.Value ? null : (System.String) aValues[2]  );
			anObject.productcode = ( aValues[3] == System.DBNull.Value ? null : (System.String) aValues[3]  );
			anObject.sequence = ( aValues[4] == System.DBNull.Value ? null : (System.String) aValues[4]  );
			// The cast on the null branch gives both branches of the conditional the type
			// Nullable<Int32>; a value of 7 yields attributes 7, and DBNull yields null.
			anObject.attributes = ( aValues[5] == System.DBNull.Value ? (Nullable<System.Int32>) null : (System.Int32) aValues[5]  );
			return anObject;
		}


		//*************************************************
		protected static void BindParams(Transaction aTran)
		{
			// BindParam is called once per column in the order Marshal numbers them, 0 to 5; the
			// Int32 parameters get size 0 and the three string parameters get 512.
			BindParam(aTran, "@msipatchsequence_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@patchfamily", DbType.String, 512);
			BindParam(aTran, "@productcode", DbType.String, 512);
			BindParam(aTran, "@sequence", DbType.String, 512);
			BindParam(aTran, "@attributes", DbType.Int32, 0);
		}
		//*************************************************
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, this.msipatchsequence_id);
			Marshal(aTran, 1, this.application_id);
			Marshal(aTran, 2, this.patchfamily);
			Marshal(aTran, 3, this.productcode);
			Marshal(aTran, 4, this.sequence);
			Marshal(aTran, 5, this.attributes);
		}
		//*************************************************
		protected override void Unmarshal(Transaction aTran)
		{
			// Passes the backing fields by ref, so values read back land directly in them without
			// calling the setters or SetProp.
			Unmarshal(aTran, ref m_msipatchsequence_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_patchfamily, 2);
			Unmarshal(aTran, ref m_productcode, 3);
			Unmarshal(aTran, ref m_sequence, 4);
			Unmarshal(aTran, ref m_attributes, 5);
		}
		public static msi_msipatchsequence[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
    }
}
