/*
 * Maps rows of the asm_fileinfo_property table, each tying a fileinfo_id and a property_id to a
 * value and a large_value, to objects and back. The static constructor registers the script ids.
 * BindParams, Marshal, Unmarshal and ObjectFactory share the column positions 0 to 4. RetrieveAll
 * loads every row, and Hash returns a checksum fingerprint of the table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Instances can be copied by .NET serialization; row data sits in the m_ fields behind
    /// SqlField properties.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_property : Entity<asm_fileinfo_property>
    {
        private int m_fileinfo_property_id;

        private int m_fileinfo_id;

        private int m_property_id;

        /// <summary>
        /// Bound with a size of 4000; ObjectFactory turns a DBNull in this column into null.
        /// </summary>
        private string m_value;

        /// <summary>
        /// Bound with a size of int.MaxValue, unlike value; also null when the column holds DBNull.
        /// </summary>
        private string m_large_value;

        /// <summary>
        /// These statics are scoped to Entity&lt;asm_fileinfo_property&gt;; RetrieveAll fetches its
        /// script by Namespace and RetrieveAllSQL.
        /// </summary>
        static asm_fileinfo_property()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 3145985;
            RetrieveSQL = 3146241;
            RetrieveAllSQL = 3146497;
            RetrieveByValAndSQL = 3146498;
            RetrieveByValOrSQL = 3146499;
            UpdateSQL = 3146753;
            DeleteSQL = 3147009;
        }

        /// <summary>
        /// Maps the base class's key to fileinfo_property_id; writes go through that property's
        /// setter and its SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.fileinfo_property_id;
            }
            set
            {
                this.fileinfo_property_id = value;
            }
        }

        [SqlField]
        public int fileinfo_property_id
        {
            get
            {
                return this.m_fileinfo_property_id;
            }
            set
            {
                this.m_fileinfo_property_id = value;
                // Every setter stores the value first and then calls SetProp with the property's
                // name.
                this.SetProp("fileinfo_property_id");
            }
        }

        [SqlField]
        public int fileinfo_id
        {
            get
            {
                return this.m_fileinfo_id;
            }
            set
            {
                this.m_fileinfo_id = value;
                this.SetProp("fileinfo_id");
            }
        }

        [SqlField]
        public int property_id
        {
            get
            {
                return this.m_property_id;
            }
            set
            {
                this.m_property_id = value;
                this.SetProp("property_id");
            }
        }

        [SqlField]
        public string value
        {
            get
            {
                return this.m_value;
            }
            set
            {
                this.m_value = value;
                this.SetProp("value");
            }
        }

        [SqlField]
        public string large_value
        {
            get
            {
                return this.m_large_value;
            }
            set
            {
                this.m_large_value = value;
                this.SetProp("large_value");
            }
        }

        public asm_fileinfo_property()
        {
        }

        /// <summary>
        /// Multiplies each row's BINARY_CHECKSUM by 0x10000 before the bigint AVG to keep
        /// precision. Rows with checksums 3 and 4 give 196608 and 262144, which average to
        /// "229376".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // WITH (nolock) takes no shared locks, so uncommitted rows can change the result.
            string commandText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_property] WITH (nolock)";
            aTran.Cmd.CommandText = commandText;
            aTran.Cmd.CommandType = CommandType.Text;
            object aScalar = aTran.Cmd.ExecuteScalar();
            // AVG of no rows is NULL; the text "null" is returned instead of casting DBNull.
            if (DBNull.Value == aScalar)
            {
                return "null";
            }
            string result = (string)aScalar;
            return result;
        }

        /// <summary>
        /// Builds an entity from a value array in column order 0 to 4. The two text columns are
        /// DBNull-checked and become null, while the three ids are unboxed directly and must be
        /// boxed ints. The setters run SetProp for each field.
        /// </summary>
        protected static asm_fileinfo_property ObjectFactory(object[] aValues)
        {
            asm_fileinfo_property result = new asm_fileinfo_property
            {
                fileinfo_property_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                property_id = (int)aValues[2],
                value = ((aValues[3] == DBNull.Value) ? null : ((string)aValues[3])),
                large_value = ((aValues[4] == DBNull.Value) ? null : ((string)aValues[4]))
            };
            return result;
        }

        /// <summary>
        /// Declares the five parameters; the ids take size 0 as fixed-width types.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@fileinfo_property_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fileinfo_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@property_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@value", DbType.String, 4000);
            EntityBase.BindParam(aTran, "@large_value", DbType.String, 2147483647);
        }

        /// <summary>
        /// Positions follow the declaration order in BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_property_id);
            base.Marshal(aTran, 1, this.fileinfo_id);
            base.Marshal(aTran, 2, this.property_id);
            base.Marshal(aTran, 3, this.value);
            base.Marshal(aTran, 4, this.large_value);
        }

        /// <summary>
        /// Writes into the backing fields through out arguments, skipping the setters and SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, out this.m_fileinfo_property_id, 0);
            base.Unmarshal(aTran, out this.m_fileinfo_id, 1);
            base.Unmarshal(aTran, out this.m_property_id, 2);
            base.Unmarshal(aTran, out this.m_value, 3);
            base.Unmarshal(aTran, out this.m_large_value, 4);
        }

        /// <summary>
        /// Creates a new command from the provider factory, loads the script registered under
        /// RetrieveAllSQL, and returns the array built by the base class.
        /// </summary>
        public static asm_fileinfo_property[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_fileinfo_property>.Namespace, Entity<asm_fileinfo_property>.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return Entity<asm_fileinfo_property>.ExecuteAndConstructArray(aTran);
        }
    }
}
