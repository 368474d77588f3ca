/*
 * Maps rows of the dbo.msi_component table to objects with eleven columns: two required ints,
 * several strings and two optional ints. The static constructor sets the script keys that
 * RetrieveAll and the base-class create, retrieve, update and delete paths read. ObjectFactory,
 * BindParams, Marshal and Unmarshal each walk the columns by the same positions 0-10, so a change
 * to any one column must be made in all four places at the same index. Hash returns a fingerprint
 * of the table's rows that can be compared.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_component : Entity<msi_component>
    {
        #region Constructors

        /// <summary>
        /// This executes before RetrieveAll or the first instance, so every key field holds its
        /// value before GetSqlScript is called with it.
        /// </summary>
        static msi_component()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 11993345;
            RetrieveSQL = 11993601;
            RetrieveAllSQL = 11993857;
            RetrieveByValAndSQL = 11993858;
            RetrieveByValOrSQL = 11993859;
            UpdateSQL = 11994113;
            DeleteSQL = 11994369;
        }

        #endregion

        private int m_component_id;
		private int m_application_id;
		private string m_component;
		private string m_componentid;
		private string m_directory_;
		/// <summary>
		/// The field is nullable so that a NULL attributes column is kept apart from 0.
		/// </summary>
		private Nullable<int> m_attributes = null; 
		private string m_condition;
		private string m_keypath;
		private string m_target_path;
		private string m_key_path;
		/// <summary>
		/// The field is nullable for the same reason, so a NULL key_path_type_id survives the round
		/// trip as null.
		/// </summary>
		private Nullable<int> m_key_path_type_id = null; 

        /// <summary>
        /// The base class uses this key. Reads and writes go through component_id, so SetProp runs
        /// as it would for a direct set.
        /// </summary>
        public override int key_id { get { return this.component_id; } set { this.component_id = value; } }
		
		[SqlField]
		public int component_id
		{ 
			get { return this.m_component_id;} 
			set { this.m_component_id = value; SetProp("component_id"); } 
		}

		[SqlField]
		public int application_id
		{ 
			get { return this.m_application_id;} 
			set { this.m_application_id = value; SetProp("application_id"); } 
		}

		[SqlField]
		public string component
		{ 
			get { return this.m_component;} 
			set { this.m_component = value; SetProp("component"); } 
		}

		[SqlField]
		public string componentid
		{ 
			get { return this.m_componentid;} 
			set { this.m_componentid = value; SetProp("componentid"); } 
		}

		[SqlField]
		public string directory_
		{ 
			get { return this.m_directory_;} 
			set { this.m_directory_ = value; SetProp("directory_"); } 
		}

		[SqlField]
		public Nullable<int> attributes
		{ 
			get { return this.m_attributes;} 
			set { this.m_attributes = value; SetProp("attributes"); } 
		}

		[SqlField]
		public string condition
		{ 
			get { return this.m_condition;} 
			set { this.m_condition = value; SetProp("condition"); } 
		}

		[SqlField]
		public string keypath
		{ 
			get { return this.m_keypath;} 
			set { this.m_keypath = value; SetProp("keypath"); } 
		}

		[SqlField]
		public string target_path
		{ 
			get { return this.m_target_path;} 
			set { this.m_target_path = value; SetProp("target_path"); } 
		}

		[SqlField]
		public string key_path
		{ 
			get { return this.m_key_path;} 
			set { this.m_key_path = value; SetProp("key_path"); } 
		}

		[SqlField]
		public Nullable<int> key_path_type_id
		{ 
			get { return this.m_key_path_type_id;} 
			set { this.m_key_path_type_id = value; SetProp("key_path_type_id"); } 
		}

        #region Static methods

        public msi_component()
        {
        }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // The scaled checksums are averaged as BIGINT, so fractions are dropped. For example,
            // checksums 3 and 4 become 196608 and 262144, and their average 229376 is returned as
            // "229376". With NOLOCK, rows that are not committed can affect the result.
            string aSql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_component] WITH (nolock)";
            aTran.Cmd.CommandText = aSql;
            aTran.Cmd.CommandType = CommandType.Text;

            object retval = aTran.Cmd.ExecuteScalar();
            // With no rows AVG is NULL, and the method returns the string "null" instead of
            // casting DBNull.
            if (DBNull.Value == retval)
                return "null";

            return (string)retval;
        }

        /// <summary>
        /// Builds an object from a row in position order 0-10. Positions 0 and 1 are cast directly,
        /// so DBNull there throws InvalidCastException. Positions 5 and 10 become int? and turn
        /// DBNull into null, and the string positions turn DBNull into null as well. Every value
        /// goes through its setter, so SetProp is called for all eleven columns.
        /// </summary>
        protected static msi_component ObjectFactory(object[] aValues)
        {
            msi_component aMyObject = new msi_component();
            aMyObject.component_id = (int)aValues[0];
            aMyObject.application_id = (int)aValues[1];
            aMyObject.component = aValues[2] == DBNull.Value ? null : (string)aValues[2];
            aMyObject.componentid = aValues[3] == DBNull.Value ? null : (string)aValues[3];
            aMyObject.directory_ = aValues[4] == DBNull.Value ? null : (string)aValues[4];
            aMyObject.attributes = aValues[5] != DBNull.Value ? (int?)aValues[5] : null;
            aMyObject.condition = aValues[6] == DBNull.Value ? null : (string)aValues[6];
            aMyObject.keypath = aValues[7] == DBNull.Value ? null : (string)aValues[7];
            aMyObject.target_path = aValues[8] == DBNull.Value ? null : (string)aValues[8];
            aMyObject.key_path = aValues[9] == DBNull.Value ? null : (string)aValues[9];
            aMyObject.key_path_type_id = aValues[10] != DBNull.Value ? (int?)aValues[10] : null;
            return aMyObject;
        }

        /// <summary>
        /// Declares the eleven parameters in column order. condition is the one string sized 4000,
        /// every other string is sized 512, and the ints are declared with size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@component_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@component", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@componentid", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@directory_", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@attributes", System.Data.DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@condition", System.Data.DbType.String, 4000);
            EntityBase.BindParam(aTran, "@keypath", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@target_path", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@key_path", System.Data.DbType.String, 512);
            EntityBase.BindParam(aTran, "@key_path_type_id", System.Data.DbType.Int32, 0);
        }

		/// <summary>
		/// Copies the fields into slots 0-10 by position. An index that drifts from the BindParams
		/// order would send a value to the wrong parameter.
		/// </summary>
		protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.component_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.component);
            Marshal(aTran, 3, this.componentid);
            Marshal(aTran, 4, this.directory_);
            Marshal(aTran, 5, this.attributes);
            Marshal(aTran, 6, this.condition);
            Marshal(aTran, 7, this.keypath);
            Marshal(aTran, 8, this.target_path);
            Marshal(aTran, 9, this.key_path);
            Marshal(aTran, 10, this.key_path_type_id);
        }

        /// <summary>
        /// Restores each backing field through ref at the same indices. This does not pass through
        /// the setters, so SetProp is not called, unlike in ObjectFactory.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
   			Unmarshal(aTran, ref this.m_component_id, 0);
			Unmarshal(aTran, ref this.m_application_id, 1);
			Unmarshal(aTran, ref this.m_component, 2);
			Unmarshal(aTran, ref this.m_componentid, 3);
			Unmarshal(aTran, ref this.m_directory_, 4);
			Unmarshal(aTran, ref this.m_attributes, 5);
			Unmarshal(aTran, ref this.m_condition, 6);
			Unmarshal(aTran, ref this.m_keypath, 7);
			Unmarshal(aTran, ref this.m_target_path, 8);
			Unmarshal(aTran, ref this.m_key_path, 9);
            Unmarshal(aTran, ref this.m_key_path_type_id, 10);
        }

        /// <summary>
        /// Swaps in a new command from the provider factory, loads the retrieve-all script by
        /// namespace and key, and returns the array built by ExecuteAndConstructArray.
        /// </summary>
        public static msi_component[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(msi_component.Namespace, msi_component.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion
    }
}
