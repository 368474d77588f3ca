/*
 * Maps rows of the asm_office_filecode table to objects and back. The static constructor registers
 * the script keys the base Entity class looks up. Each property setter stores its value and
 * reports the column name to SetProp. ObjectFactory, BindParams, Marshal and Unmarshal all address
 * the six columns by the same positions 0 to 5. RetrieveAll loads a SQL script by key and lets
 * ExecuteAndConstructArray build the array, while Hash runs its own inline query to summarize the
 * whole table as one string.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// asm_office_filecode entity class
    /// </summary>
    [Serializable()]
    public class asm_office_filecode : Entity<asm_office_filecode>
    {
        #region Class factories

        /// <summary>
        /// Class constructor
        /// </summary>
        static asm_office_filecode()
        {
            // Namespace and the script keys below are static state the base class reads.
            // RetrieveAll passes Namespace and RetrieveAllSQL to SqlScripts to get its query text,
            // so each key must match a script registered under this namespace.
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x00390101;
            RetrieveSQL = 0x00390201;
            RetrieveAllSQL = 0x00390301;
            RetrieveByValAndSQL = 0x00390302;
            RetrieveByValOrSQL = 0x00390303;
            UpdateSQL = 0x00390401;
            DeleteSQL = 0x00390501;
        }
        #endregion

        #region Fields
        /// <summary>
        /// These are the backing fields. Unmarshal writes them directly through ref, so values
        /// loaded that way skip SetProp.
        /// </summary>
        private int m_office_filecode_id;
        private int m_fileinfo_id;
        private int m_script_language_id;
        private string m_component_name;
        private int m_component_type_id;
        private string m_code_text;


        #endregion

        #region Properties
        /// <summary>
        /// Entity key identifier
        /// </summary>
        public override int key_id
        {
            // key_id forwards to office_filecode_id, so base code that sets the key still goes
            // through that setter and its SetProp call.
            get { return office_filecode_id; }
            set { office_filecode_id = value; }
        }
        
        [SqlField]
        public int office_filecode_id
        {
            get { return m_office_filecode_id; }
            set
            {
                // The value is stored before SetProp runs. The string passed must be the column
                // name without the "@" that BindParams adds.
                m_office_filecode_id = value;
                SetProp("office_filecode_id");
            }
        }
        [SqlField]
        public int fileinfo_id
        {
            get { return m_fileinfo_id; }
            set
            {
                m_fileinfo_id = value;
                SetProp("fileinfo_id");
            }
        }
        [SqlField]
        public int script_language_id
        {
            get { return m_script_language_id; }
            set
            {
                m_script_language_id = value;
                SetProp("script_language_id");
            }
        }
        [SqlField]
        public string component_name
        {
            get { return m_component_name; }
            set
            {
                m_component_name = value;
                SetProp("component_name");
            }
        }
        [SqlField]
        public int component_type_id
        {
            get { return m_component_type_id; }
            set
            {
                m_component_type_id = value;
                SetProp("component_type_id");
            }
        }
        [SqlField]
        public string code_text
        {
            get { return m_code_text; }
            set
            {
                m_code_text = value;
                SetProp("code_text");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default class constructor
        /// </summary>
        public asm_office_filecode()
            : base()
        {
        }

        #endregion
        #region Hash

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            // Each row's BINARY_CHECKSUM is widened to BIGINT and multiplied by 0x10000 before
            // AVG, so the integer average keeps part of the fraction: checksums 1 and 2 give 65536
            // and 131072, which average to 98304 rather than 1. NOLOCK reads without taking shared
            // locks, so the figure can include uncommitted rows.
            String query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[asm_office_filecode] WITH (nolock)";

            aTran.Cmd.CommandText = query;
            aTran.Cmd.CommandType = CommandType.Text;

            Object aResult = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields NULL, which ExecuteScalar returns as DBNull, so an
            // empty table gives the literal text "null".
            if (DBNull.Value == aResult)
            {
                return "null";
            }
            else
            {
                return (String)aResult;
            }
        }
        #endregion

        #region Internal methods
        protected static asm_office_filecode ObjectFactory(Object[] aValues)
        {
            // aValues holds one row in column order, and every cast here unboxes, so each column
            // must arrive as exactly int or string. Only code_text turns DBNull into null; a
            // DBNull in any other position fails its cast.
            return new asm_office_filecode() {
                office_filecode_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                script_language_id = (int)aValues[2],
                component_name = (string)aValues[3],
                component_type_id = (int)aValues[4],
                code_text = aValues[5] == DBNull.Value ? null : (string)aValues[5],
            };
        }


        /// <summary>
        /// Bind all fields needed for this object
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            // Parameters are bound in the same order as the indices used by Marshal and Unmarshal.
            // Size 0 is passed for fixed-width types, and the string columns get 128 and 3900.
            EntityBase.BindParam(aTran, "@" + "office_filecode_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "fileinfo_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "script_language_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "component_name", DbType.String, 128);
            EntityBase.BindParam(aTran, "@" + "component_type_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "code_text", DbType.String, 3900);
        }

        /// <summary>
        /// Marshal
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            // Index n here must match index n in Unmarshal and ObjectFactory, since all three
            // address columns by position.
            base.Marshal(aTran, 0, office_filecode_id);
            base.Marshal(aTran, 1, fileinfo_id);
            base.Marshal(aTran, 2, script_language_id);
            base.Marshal(aTran, 3, component_name);
            base.Marshal(aTran, 4, component_type_id);
            base.Marshal(aTran, 5, code_text);
        }
        /// <summary>
        /// UnMarshal
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_office_filecode_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref m_script_language_id, 2);
            base.Unmarshal(aTran, ref m_component_name, 3);
            base.Unmarshal(aTran, ref m_component_type_id, 4);
            base.Unmarshal(aTran, ref m_code_text, 5);
        }
        #endregion

        #region Public methods

        public static asm_office_filecode[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            // The new command replaces whatever aTran.Cmd held, and its text comes from the script
            // registered under Namespace and RetrieveAllSQL.
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }



        #endregion

    }


}
