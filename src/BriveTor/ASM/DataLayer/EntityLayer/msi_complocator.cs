/*
 * Maps rows of the dbo.msi_complocator table to objects holding an id, an application id, two
 * strings and an optional type. The static constructor sets the script keys for RetrieveAll and
 * the base-class operations. ObjectFactory, BindParams, Marshal and Unmarshal all address the five
 * columns by the same positions 0-4, and these must stay in step. Hash gives a fingerprint of the
 * table's content that can be compared.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_complocator : Entity<msi_complocator>
    {
        #region Constructors

        /// <summary>
        /// This runs before the first static call or instantiation, so RetrieveAll always sees
        /// RetrieveAllSQL already set. The numbers are keys resolved together with Namespace.
        /// </summary>
        static msi_complocator()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 11862273;
            RetrieveSQL = 11862529;
            RetrieveAllSQL = 11862785;
            RetrieveByValAndSQL = 11862786;
            RetrieveByValOrSQL = 11862787;
            UpdateSQL = 11863041;
            DeleteSQL = 11863297;
        }

        #endregion

        private int m_complocator_id;
		private int m_application_id;
		private string m_signature_;
		private string m_componentid;
		/// <summary>
		/// The field is nullable so that a NULL type column stays distinguishable from 0.
		/// </summary>
		private Nullable<int> m_type = null; 

        /// <summary>
        /// The base class addresses the record through this key. It forwards to complocator_id, so
        /// SetProp also runs for that column.
        /// </summary>
        public override int key_id { get { return this.complocator_id; } set { this.complocator_id = value; } }
		
		[SqlField]
		public int complocator_id
		{ 
			get { return this.m_complocator_id;} 
			set { this.m_complocator_id = value; SetProp("complocator_id"); } 
		}

		[SqlField]
		public int application_id
		{ 
			get { return this.m_application_id;} 
			set { this.m_application_id = value; SetProp("application_id"); } 
		}

		[SqlField]
		public string signature_
		{ 
			get { return this.m_signature_;} 
			set { this.m_signature_ = value; SetProp("signature_"); } 
		}

		[SqlField]
		public string componentid
		{ 
			get { return this.m_componentid;} 
			set { this.m_componentid = value; SetProp("componentid"); } 
		}

		[SqlField]
		public Nullable<int> type
		{ 
			get { return this.m_type;} 
			set { this.m_type = value; SetProp("type"); } 
		}

        #region Static methods

        public msi_complocator()
        {
        }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each checksum is widened to BIGINT before it is multiplied by 65536. A single row
            // with checksum -3 gives "-196608", so negative results are possible. NOLOCK can
            // include rows that are not yet committed.
            string aSql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_complocator] WITH (nolock)";
            aTran.Cmd.CommandText = aSql;
            aTran.Cmd.CommandType = CommandType.Text;

            object retval = aTran.Cmd.ExecuteScalar();
            // AVG over zero rows is NULL. That case is reported as the string "null" rather than
            // being cast.
            if (DBNull.Value == retval)
                return "null";

            return (string)retval;
        }

        /// <summary>
        /// Positions 0 and 1 must be non-null ints, because the direct casts throw on DBNull.
        /// Positions 2-4 map DBNull to null. Every assignment goes through a property and so calls
        /// SetProp.
        /// </summary>
        protected static msi_complocator ObjectFactory(object[] aValues)
        {
            msi_complocator aMyObject = new msi_complocator();
            aMyObject.complocator_id = (int)aValues[0];
            aMyObject.application_id = (int)aValues[1];
            aMyObject.signature_ = aValues[2] == DBNull.Value ? null : (string)aValues[2];
            aMyObject.componentid = aValues[3] == DBNull.Value ? null : (string)aValues[3];
            aMyObject.type = aValues[4] != DBNull.Value ? (int?)aValues[4] : null;
            return aMyObject;
        }

        /// <summary>
        /// Binds the five named parameters in column order. The two strings are limited to 512, and
        /// the ints use size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@complocator_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@signature_", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@componentid", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@type", System.Data.DbType.Int32, 0);
        }

		/// <summary>
		/// Writes values by position 0-4, which must line up with the BindParams order.
		/// </summary>
		protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.complocator_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.signature_);
            Marshal(aTran, 3, this.componentid);
            Marshal(aTran, 4, this.type);
        }

        /// <summary>
        /// Fills the backing fields directly through ref, bypassing the property setters and
        /// therefore SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
   			Unmarshal(aTran, ref this.m_complocator_id, 0);
			Unmarshal(aTran, ref this.m_application_id, 1);
			Unmarshal(aTran, ref this.m_signature_, 2); 
            Unmarshal(aTran, ref this.m_componentid, 3);
            Unmarshal(aTran, ref this.m_type, 4); 
        }

        /// <summary>
        /// Replaces the transaction's command with a new one, sets the retrieve-all script text and
        /// lets ExecuteAndConstructArray run it into an array.
        /// </summary>
        public static msi_complocator[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(msi_complocator.Namespace, msi_complocator.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion
    }
}
