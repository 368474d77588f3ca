/*
 * Maps rows of the asm_fileinfo_manifest table, each pairing a fileinfo_id and a manifest_type_id
 * with manifest text and an is_external flag, to objects and back. The static constructor
 * registers the script ids. BindParams declares the parameters, Marshal and Unmarshal move values
 * by positions 0 to 4, and ObjectFactory builds an entity from a value array. RetrieveAll loads
 * all rows, and Hash fingerprints the table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Instances can be copied by .NET serialization; SqlField properties expose the m_ fields
    /// below.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_manifest : Entity<asm_fileinfo_manifest>
    {
        private int m_fileinfo_manifest_id;

        private int m_fileinfo_id;

        private int m_manifest_type_id;

        /// <summary>
        /// Can be null; ObjectFactory maps a DBNull column value to null here.
        /// </summary>
        private string m_manifest;

        /// <summary>
        /// Bound as DbType.Boolean and unboxed as bool, so the row value must be a boxed bool.
        /// </summary>
        private bool m_is_external;

        /// <summary>
        /// The statics are per closed generic type, so these ids apply only to this entity;
        /// RetrieveAll uses Namespace with RetrieveAllSQL.
        /// </summary>
        static asm_fileinfo_manifest()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 3080449;
            RetrieveSQL = 3080705;
            RetrieveAllSQL = 3080961;
            RetrieveByValAndSQL = 3080962;
            RetrieveByValOrSQL = 3080963;
            UpdateSQL = 3081217;
            DeleteSQL = 3081473;
        }

        /// <summary>
        /// Exposes fileinfo_manifest_id as the base class's key; the setter goes through that
        /// property and so calls SetProp.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.fileinfo_manifest_id;
            }
            set
            {
                this.fileinfo_manifest_id = value;
            }
        }

        [SqlField]
        public int fileinfo_manifest_id
        {
            get
            {
                return this.m_fileinfo_manifest_id;
            }
            set
            {
                this.m_fileinfo_manifest_id = value;
                // Each setter stores the value and then reports the property name to SetProp.
                this.SetProp("fileinfo_manifest_id");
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
        public int manifest_type_id
        {
            get
            {
                return this.m_manifest_type_id;
            }
            set
            {
                this.m_manifest_type_id = value;
                this.SetProp("manifest_type_id");
            }
        }

        [SqlField]
        public string manifest
        {
            get
            {
                return this.m_manifest;
            }
            set
            {
                this.m_manifest = value;
                this.SetProp("manifest");
            }
        }

        [SqlField]
        public bool is_external
        {
            get
            {
                return this.m_is_external;
            }
            set
            {
                this.m_is_external = value;
                this.SetProp("is_external");
            }
        }

        public asm_fileinfo_manifest()
        {
        }

        /// <summary>
        /// Scales every row's BINARY_CHECKSUM by 0x10000 before the bigint AVG so fewer digits are
        /// lost to truncation. A single row with checksum 5 gives 327680, returned as the string
        /// "327680".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // NOLOCK reads without shared locks and can include uncommitted rows.
            string commandText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_manifest] WITH (nolock)";
            aTran.Cmd.CommandText = commandText;
            aTran.Cmd.CommandType = CommandType.Text;
            object aScalar = aTran.Cmd.ExecuteScalar();
            // No rows means AVG returns NULL (DBNull.Value), and the text "null" is returned in
            // that case.
            if (DBNull.Value == aScalar)
            {
                return "null";
            }
            string result = (string)aScalar;
            return result;
        }

        /// <summary>
        /// Builds an entity from a value array in column order 0 to 4. Only manifest is checked for
        /// DBNull and turned into null; the other slots are unboxed directly and must hold a boxed
        /// int or bool of exactly that type.
        /// </summary>
        protected static asm_fileinfo_manifest ObjectFactory(object[] aValues)
        {
            asm_fileinfo_manifest result = new asm_fileinfo_manifest
            {
                fileinfo_manifest_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                manifest_type_id = (int)aValues[2],
                manifest = ((aValues[3] == DBNull.Value) ? null : ((string)aValues[3])),
                is_external = (bool)aValues[4]
            };
            return result;
        }

        /// <summary>
        /// Declares the five parameters. manifest gets int.MaxValue as its size, the largest an int
        /// allows, while the fixed-width types get 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@fileinfo_manifest_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fileinfo_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@manifest_type_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@manifest", DbType.String, 2147483647);
            EntityBase.BindParam(aTran, "@is_external", DbType.Boolean, 0);
        }

        /// <summary>
        /// Each value's position follows the declaration order in BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_manifest_id);
            base.Marshal(aTran, 1, this.fileinfo_id);
            base.Marshal(aTran, 2, this.manifest_type_id);
            base.Marshal(aTran, 3, this.manifest);
            base.Marshal(aTran, 4, this.is_external);
        }

        /// <summary>
        /// Fills the backing fields directly through out arguments, so SetProp is not called.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, out this.m_fileinfo_manifest_id, 0);
            base.Unmarshal(aTran, out this.m_fileinfo_id, 1);
            base.Unmarshal(aTran, out this.m_manifest_type_id, 2);
            base.Unmarshal(aTran, out this.m_manifest, 3);
            base.Unmarshal(aTran, out this.m_is_external, 4);
        }

        /// <summary>
        /// Swaps in a new command from the provider factory, loads this entity's RetrieveAll
        /// script, and lets the base class run it and build the array.
        /// </summary>
        public static asm_fileinfo_manifest[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_fileinfo_manifest>.Namespace, Entity<asm_fileinfo_manifest>.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return Entity<asm_fileinfo_manifest>.ExecuteAndConstructArray(aTran);
        }
    }
}
