/*
 * Maps rows of the dbo.msi_combobox table to objects holding an id, an application id, a property,
 * an optional order and value and text strings. The static constructor sets the script keys that
 * RetrieveAll and the base class look up. ObjectFactory, BindParams, Marshal and Unmarshal all use
 * one position order for the six columns, so adding or moving a column means changing all four
 * together. Hash returns a fingerprint of the table's whole content.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_combobox : Entity<msi_combobox>
    {
        #region Constructors

        /// <summary>
        /// This runs before RetrieveAll or any constructor is first used, so every key is set
        /// before a script is looked up. Each number is passed with Namespace to SqlScripts as a
        /// key.
        /// </summary>
        static msi_combobox()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 11796737;
            RetrieveSQL = 11796993;
            RetrieveAllSQL = 11797249;
            RetrieveByValAndSQL = 11797250;
            RetrieveByValOrSQL = 11797251;
            UpdateSQL = 11797505;
            DeleteSQL = 11797761;
        }

        #endregion

        private int m_combobox_id;
		private int m_application_id;
		private string m_property;
		/// <summary>
		/// The field is nullable so that a NULL order column comes back as null rather than 0.
		/// </summary>
		private Nullable<int> m_order = null; 
		private string m_value;
		private string m_text;

        /// <summary>
        /// The base class works with this generic key. It reads and writes combobox_id, so SetProp
        /// still fires for that column.
        /// </summary>
        public override int key_id { get { return this.combobox_id; } set { this.combobox_id = value; } }
		
		[SqlField]
		public int combobox_id
		{ 
			get { return this.m_combobox_id;} 
			set { this.m_combobox_id = value; SetProp("combobox_id"); } 
		}

		[SqlField]
		public int application_id
		{ 
			get { return this.m_application_id;} 
			set { this.m_application_id = value; SetProp("application_id"); } 
		}

		[SqlField]
		public string property
		{ 
			get { return this.m_property;} 
			set { this.m_property = value; SetProp("property"); } 
		}

		[SqlField]
		public Nullable<int> order
		{ 
			get { return this.m_order;} 
			set { this.m_order = value; SetProp("order"); } 
		}

		[SqlField]
		public string value
		{ 
			get { return this.m_value;} 
			set { this.m_value = value; SetProp("value"); } 
		}

		[SqlField]
		public string text
		{ 
			get { return this.m_text;} 
			set { this.m_text = value; SetProp("text"); } 
		}

        #region Static methods

        public msi_combobox()
        {
        }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is cast to BIGINT before it is multiplied by 0x10000, so
            // the product cannot overflow int. For example, checksums 10 and 20 become 655360 and
            // 1310720, which average to "983040". NOLOCK means rows that are not yet committed can
            // be counted.
            string aSql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_combobox] WITH (nolock)";
            aTran.Cmd.CommandText = aSql;
            aTran.Cmd.CommandType = CommandType.Text;

            object retval = aTran.Cmd.ExecuteScalar();
            // On an empty table AVG yields NULL, which arrives as DBNull and is returned as the
            // literal string "null".
            if (DBNull.Value == retval)
                return "null";

            return (string)retval;
        }

        /// <summary>
        /// Builds one object from a row's values in positions 0-5, and assigning through the
        /// properties calls SetProp for every column. Positions 0 and 1 are cast straight to int,
        /// so a DBNull there throws InvalidCastException. The other positions turn DBNull into
        /// null.
        /// </summary>
        protected static msi_combobox ObjectFactory(object[] aValues)
        {
            msi_combobox aMyObject = new msi_combobox();
            aMyObject.combobox_id = (int)aValues[0];
            aMyObject.application_id = (int)aValues[1];
            aMyObject.property = aValues[2] == DBNull.Value ? null : (string)aValues[2];
            aMyObject.order = aValues[3] != DBNull.Value ? (int?)aValues[3] : null;
            aMyObject.value = aValues[4] == DBNull.Value ? null : (string)aValues[4];
            aMyObject.text = aValues[5] == DBNull.Value ? null : (string)aValues[5];
            return aMyObject;
        }

        /// <summary>
        /// Declares the six parameters by name in column order. Strings are sized 512, and ints get
        /// size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@combobox_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@property", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@order", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@value", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@text", System.Data.DbType.String, 512);
        }

		/// <summary>
		/// Copies the fields into parameter slots 0-5, using the same positions as BindParams.
		/// </summary>
		protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.combobox_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.property);
            Marshal(aTran, 3, this.order);
            Marshal(aTran, 4, this.value);
            Marshal(aTran, 5, this.text);
        }

        /// <summary>
        /// Writes through ref straight into the backing fields, so unlike ObjectFactory it never
        /// calls SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
   			Unmarshal(aTran, ref this.m_combobox_id, 0);
			Unmarshal(aTran, ref this.m_application_id, 1);
			Unmarshal(aTran, ref this.m_property, 2);
			Unmarshal(aTran, ref this.m_order, 3);
			Unmarshal(aTran, ref this.m_value, 4);
			Unmarshal(aTran, ref this.m_text, 5);
		}

        /// <summary>
        /// Gives the transaction a new command from its provider factory, loads the retrieve-all
        /// script by key and passes it to ExecuteAndConstructArray to build the array.
        /// </summary>
        public static msi_combobox[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(msi_combobox.Namespace, msi_combobox.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion
    }
}
