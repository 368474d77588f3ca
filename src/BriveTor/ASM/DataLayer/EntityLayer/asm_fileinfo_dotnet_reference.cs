/*
 * Maps one row of the asm_fileinfo_dotnet_reference table, keyed by its own id, with a fileinfo_id
 * column and a string fullname among its five fields. The static constructor registers the script
 * identifiers that the base and RetrieveAll look up through SqlScripts. Column positions 0 to 4
 * are shared by ObjectFactory, BindParams, Marshal and Unmarshal, so reordering one of them means
 * reordering all four. Hash summarises the table in a single string using an inline query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_fileinfo_dotnet_reference : Entity<asm_fileinfo_dotnet_reference>
    {
        static asm_fileinfo_dotnet_reference()
        {
            // The script ids are resolved against this namespace. RetrieveAll fetches the text for
            // RetrieveAllSQL through SqlScripts.Singleton.GetSqlScript.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2687233;
            RetrieveSQL = 2687489;
            RetrieveAllSQL = 2687745;
            RetrieveByValAndSQL = 2687746;
            RetrieveByValOrSQL = 2687747;
            UpdateSQL = 2688001;
            DeleteSQL = 2688257;
        }

        /// <summary>
        /// Forwards to fileinfo_dotnet_reference_id, so the generic key and the column property
        /// always hold the same value.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_dotnet_reference_id;
            }
            set
            {
                fileinfo_dotnet_reference_id = value;
            }
        }

        int m_fileinfo_dotnet_reference_id;
        [SqlField]
        public int fileinfo_dotnet_reference_id
        {
            get
            {
                return m_fileinfo_dotnet_reference_id;
            }
            set
            {
                m_fileinfo_dotnet_reference_id = value;
                SetProp("fileinfo_dotnet_reference_id");
            }
        }

        int m_fileinfo_id;
        [SqlField]
        public int fileinfo_id
        {
            get
            {
                return m_fileinfo_id;
            }
            set
            {
                m_fileinfo_id = value;
                SetProp("fileinfo_id");
            }
        }

        /// <summary>
        /// This is the only reference-typed field in the class. It starts as null, while the int
        /// fields start at 0.
        /// </summary>
        string m_fullname;
        [SqlField]
        public string fullname
        {
            get
            {
                return m_fullname;
            }
            set
            {
                m_fullname = value;
                // The property name is passed to SetProp after the field is stored, the same
                // pattern used by every setter here.
                SetProp("fullname");
            }
        }

        int m_version_compatibility;
        [SqlField]
        public int version_compatibility
        {
            get
            {
                return m_version_compatibility;
            }
            set
            {
                m_version_compatibility = value;
                SetProp("version_compatibility");
            }
        }

        int m_cpu_architecture;
        [SqlField]
        public int cpu_architecture
        {
            get
            {
                return m_cpu_architecture;
            }
            set
            {
                m_cpu_architecture = value;
                SetProp("cpu_architecture");
            }
        }


        // default constructor:
        public asm_fileinfo_dotnet_reference()
        {
        }

        /// <summary>
        /// Returns the average of the per-row checksums as an NVARCHAR(32) string. When the table
        /// has no rows, the method returns the text "null", because AVG gives NULL and
        /// ExecuteScalar reports it as DBNull.Value.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // The nolock hint lets this read skip shared locks, so its result can include changes
            // that other transactions have not committed.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_dotnet_reference] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            if (val == DBNull.Value) { return "null"; }
            return (string)val;
        }

        /// <summary>
        /// Reads the values in column order through property setters, so SetProp fires for each
        /// one. The cast to string accepts null, but a DBNull.Value at index 2 throws
        /// InvalidCastException. The int casts need a boxed int exactly.
        /// </summary>
        protected static asm_fileinfo_dotnet_reference ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_dotnet_reference
                   {

                        fileinfo_dotnet_reference_id = (int)aValues[0],
                        fileinfo_id = (int)aValues[1],
                        fullname = (string)aValues[2],
                        version_compatibility = (int)aValues[3],
                        cpu_architecture = (int)aValues[4],
                   };
        }
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@fileinfo_dotnet_reference_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@fileinfo_id", System.Data.DbType.Int32, 0);
            // 1000 is the only non-zero size bound in this class. Every other parameter is a
            // fixed-width Int32 and passes 0.
            BindParam(aTran, "@fullname", System.Data.DbType.String, 1000);
            BindParam(aTran, "@version_compatibility", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@cpu_architecture", System.Data.DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // The positions 0 to 4 must line up with BindParams and with the indexes used in
            // ObjectFactory and Unmarshal.
            base.Marshal(aTran, 0, fileinfo_dotnet_reference_id);
            base.Marshal(aTran, 1, fileinfo_id);
            base.Marshal(aTran, 2, fullname);
            base.Marshal(aTran, 3, version_compatibility);
            base.Marshal(aTran, 4, cpu_architecture);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the backing fields through ref, which bypasses the setters and their SetProp
            // calls.
            base.Unmarshal(aTran, ref m_fileinfo_dotnet_reference_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref m_fullname, 2);
            base.Unmarshal(aTran, ref m_version_compatibility, 3);
            base.Unmarshal(aTran, ref m_cpu_architecture, 4);
        }

        public static asm_fileinfo_dotnet_reference[] RetrieveAll(Transaction aTran)
        {
            // Creates a new command from the provider factory rather than calling
            // aTran.CreateCommand. It then loads the retrieve-all script and lets
            // ExecuteAndConstructArray run it and build the array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }


    }
}
