/*
 * Maps rows of the dbo.msi_complus table to objects holding an id, an application id, a component
 * string and an optional exptype. The static constructor sets the script keys that RetrieveAll and
 * the inherited operations use. The four columns keep positions 0-3 across ObjectFactory,
 * BindParams, Marshal and Unmarshal. Hash fingerprints the table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_complus : Entity<msi_complus>
    {
        #region Constructors

        /// <summary>
        /// This runs before the type's first static call or instance, so the keys are in place
        /// before any script lookup.
        /// </summary>
        static msi_complus()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 11927809;
            RetrieveSQL = 11928065;
            RetrieveAllSQL = 11928321;
            RetrieveByValAndSQL = 11928322;
            RetrieveByValOrSQL = 11928323;
            UpdateSQL = 11928577;
            DeleteSQL = 11928833;
        }

        #endregion

        private int m_complus_id;
		private int m_application_id;
		private string m_component_;
		/// <summary>
		/// The field is nullable so that a NULL exptype reads back as null instead of 0.
		/// </summary>
		private Nullable<int> m_exptype = null; 

        /// <summary>
        /// The generic key used by the base class. It forwards to complus_id, so setting it also
        /// calls SetProp.
        /// </summary>
        public override int key_id { get { return this.complus_id; } set { this.complus_id = value; } }
		
		[SqlField]
		public int complus_id
		{ 
			get { return this.m_complus_id;} 
			set { this.m_complus_id = value; SetProp("complus_id"); } 
		}

		[SqlField]
		public int application_id
		{ 
			get { return this.m_application_id;} 
			set { this.m_application_id = value; SetProp("application_id"); } 
		}

		[SqlField]
		public string component_
		{ 
			get { return this.m_component_;} 
			set { this.m_component_ = value; SetProp("component_"); } 
		}

		[SqlField]
		public Nullable<int> exptype
		{ 
			get { return this.m_exptype;} 
			set { this.m_exptype = value; SetProp("exptype"); } 
		}

        #region Static methods

        public msi_complus()
        {
        }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Because every column type is integral, AVG truncates the result. For example,
            // checksums 1, 2 and 4 scale to 65536, 131072 and 262144, which sum to 458752, and
            // 458752 / 3 gives "152917". NOLOCK may read rows that are not committed.
            string aSql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_complus] WITH (nolock)";
            aTran.Cmd.CommandText = aSql;
            aTran.Cmd.CommandType = CommandType.Text;

            object retval = aTran.Cmd.ExecuteScalar();
            // An empty table gives a NULL average, and that is returned as "null".
            if (DBNull.Value == retval)
                return "null";

            return (string)retval;
        }

        /// <summary>
        /// Direct int casts at positions 0 and 1 throw if the value is DBNull. Positions 2 and 3
        /// accept DBNull as null. Each assignment calls SetProp through its setter.
        /// </summary>
        protected static msi_complus ObjectFactory(object[] aValues)
        {
            msi_complus aMyObject = new msi_complus();
            aMyObject.complus_id = (int)aValues[0];
            aMyObject.application_id = (int)aValues[1];
            aMyObject.component_ = aValues[2] == DBNull.Value ? null : (string)aValues[2];
            aMyObject.exptype = aValues[3] != DBNull.Value ? (int?)aValues[3] : null;
            return aMyObject;
        }

        /// <summary>
        /// Binds the four parameters in position order. component_ is limited to 512.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@complus_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@component_", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@exptype", System.Data.DbType.Int32, 0);
        }

		/// <summary>
		/// Fills parameter slots 0-3 in the same order BindParams declared them.
		/// </summary>
		protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.complus_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.component_);
            Marshal(aTran, 3, this.exptype);
        }

        /// <summary>
        /// Writes straight into the backing fields, so SetProp does not run here.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
   			Unmarshal(aTran, ref this.m_complus_id, 0);
			Unmarshal(aTran, ref this.m_application_id, 1);
			Unmarshal(aTran, ref this.m_component_, 2); 
            Unmarshal(aTran, ref this.m_exptype, 3); 
        }

        /// <summary>
        /// Creates a new command on the transaction, loads the retrieve-all script for this
        /// namespace and key, and returns whatever ExecuteAndConstructArray builds from it.
        /// </summary>
        public static msi_complus[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(msi_complus.Namespace, msi_complus.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion
    }
}
