/*
 * Maps rows of the asm_pe_header table, eleven columns holding ints, a long and a bool, to
 * asm_pe_header objects and back. The static constructor sets the Namespace and script keys the
 * base Entity class uses, and each property setter stores its value and then names the column to
 * SetProp. ObjectFactory, BindParams, Marshal and Unmarshal all walk the columns in the same fixed
 * order, 0 to 10. RetrieveAll reads every row through a registered script, and Hash computes a
 * single checksum-based summary of the table with an inline query.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// asm_pe_header entity class
    /// </summary>
    [Serializable()]
    public class asm_pe_header : Entity<asm_pe_header>
    {
        #region Class factories

        /// <summary>
        /// Class constructor
        /// </summary>
        static asm_pe_header()
        {
            // These statics are read when scripts are looked up. RetrieveAll passes Namespace with
            // RetrieveAllSQL to SqlScripts, so each key must match a script registered under this
            // namespace.
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x003b0101;
            RetrieveSQL = 0x003b0201;
            RetrieveAllSQL = 0x003b0301;
            RetrieveByValAndSQL = 0x003b0302;
            RetrieveByValOrSQL = 0x003b0303;
            UpdateSQL = 0x003b0401;
            DeleteSQL = 0x003b0501;
        }
        #endregion

        #region Fields
        /// <summary>
        /// These back the SqlField properties. Unmarshal fills them by ref, bypassing the setters
        /// and SetProp.
        /// </summary>
        private int m_pe_header_id;
        private int m_fileinfo_id;
        private int m_machine;
        private int m_characteristics;
        /// <summary>
        /// timestamp is the only 64-bit field. ObjectFactory, BindParams and Marshal all treat it
        /// as long and Int64, and those three must stay in step if its type changes.
        /// </summary>
        private long m_timestamp;
        /// <summary>
        /// is64 is bound as DbType.Boolean and unboxed as bool, so its column must come back as a
        /// boolean value, not an integer.
        /// </summary>
        private bool m_is64;
        private int m_subsystem;
        private int m_dllcharacteristics;
        private int m_major_operating;
        private int m_minor_operating;
        private int m_managed;


        #endregion

        #region Properties
        /// <summary>
        /// Entity key identifier
        /// </summary>
        public override int key_id
        {
            // Setting key_id goes through pe_header_id, so the key change is reported to SetProp
            // like any other column.
            get { return pe_header_id; }
            set { pe_header_id = value; }
        }
        
        [SqlField]
        public int pe_header_id
        {
            get { return m_pe_header_id; }
            set
            {
                m_pe_header_id = value;
                SetProp("pe_header_id");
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
        public int machine
        {
            get { return m_machine; }
            set
            {
                m_machine = value;
                SetProp("machine");
            }
        }
        [SqlField]
        public int characteristics
        {
            get { return m_characteristics; }
            set
            {
                m_characteristics = value;
                SetProp("characteristics");
            }
        }
        [SqlField]
        public long timestamp
        {
            get { return m_timestamp; }
            set
            {
                // As in every setter here, the field is assigned first and SetProp then gets the
                // column name, which is the parameter name in BindParams without its "@".
                m_timestamp = value;
                SetProp("timestamp");
            }
        }
        [SqlField]
        public bool is64
        {
            get { return m_is64; }
            set
            {
                m_is64 = value;
                SetProp("is64");
            }
        }
        [SqlField]
        public int subsystem
        {
            get { return m_subsystem; }
            set
            {
                m_subsystem = value;
                SetProp("subsystem");
            }
        }
        [SqlField]
        public int dllcharacteristics
        {
            get { return m_dllcharacteristics; }
            set
            {
                m_dllcharacteristics = value;
                SetProp("dllcharacteristics");
            }
        }
        [SqlField]
        public int major_operating
        {
            get { return m_major_operating; }
            set
            {
                m_major_operating = value;
                SetProp("major_operating");
            }
        }
        [SqlField]
        public int minor_operating
        {
            get { return m_minor_operating; }
            set
            {
                m_minor_operating = value;
                SetProp("minor_operating");
            }
        }
        [SqlField]
        public int @managed
        {
            get { return m_managed; }
            set
            {
                m_managed = value;
                SetProp("managed");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default class constructor
        /// </summary>
        public asm_pe_header()
            : base()
        {
        }

        #endregion
        #region Hash

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            // Each row's BINARY_CHECKSUM is cast to BIGINT and multiplied by 0x10000 before AVG,
            // so the integer average keeps part of the fraction: checksums 5 and 6 become 327680
            // and 393216 and average to 360448. NOLOCK means uncommitted rows can be counted. The
            // result is cast to NVARCHAR(32), so ExecuteScalar returns a string.
            String query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[asm_pe_header] WITH (nolock)";

            aTran.Cmd.CommandText = query;
            aTran.Cmd.CommandType = CommandType.Text;

            Object aResult = aTran.Cmd.ExecuteScalar();

            // With no rows, AVG returns NULL, which arrives here as DBNull, and the method answers
            // with the text "null".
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
        protected static asm_pe_header ObjectFactory(Object[] aValues)
        {
            // aValues holds one row in column order, and each entry is unboxed to its exact type,
            // so timestamp must arrive as long and is64 as bool. A boxed int in either slot, or a
            // DBNull in any slot, throws InvalidCastException.
            return new asm_pe_header() {
                pe_header_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                machine = (int)aValues[2],
                characteristics = (int)aValues[3],
                timestamp = (long)aValues[4],
                is64 = (bool)aValues[5],
                subsystem = (int)aValues[6],
                dllcharacteristics = (int)aValues[7],
                major_operating = (int)aValues[8],
                minor_operating = (int)aValues[9],
                @managed = (int)aValues[10],
            };
        }


        /// <summary>
        /// Bind all fields needed for this object
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            // These are bound in position order 0 to 10, matching Marshal and Unmarshal. Every
            // column is fixed-width, so each size is 0.
            EntityBase.BindParam(aTran, "@" + "pe_header_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "fileinfo_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "machine", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "characteristics", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "timestamp", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@" + "is64", DbType.Boolean, 0);
            EntityBase.BindParam(aTran, "@" + "subsystem", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "dllcharacteristics", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "major_operating", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "minor_operating", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "managed", DbType.Int32, 0);
        }

        /// <summary>
        /// Marshal
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            // Position n here is the same column as position n in Unmarshal and ObjectFactory, so
            // reordering one list means reordering all of them.
            base.Marshal(aTran, 0, pe_header_id);
            base.Marshal(aTran, 1, fileinfo_id);
            base.Marshal(aTran, 2, machine);
            base.Marshal(aTran, 3, characteristics);
            base.Marshal(aTran, 4, timestamp);
            base.Marshal(aTran, 5, is64);
            base.Marshal(aTran, 6, subsystem);
            base.Marshal(aTran, 7, dllcharacteristics);
            base.Marshal(aTran, 8, major_operating);
            base.Marshal(aTran, 9, minor_operating);
            base.Marshal(aTran, 10, @managed);
        }
        /// <summary>
        /// UnMarshal
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_pe_header_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref m_machine, 2);
            base.Unmarshal(aTran, ref m_characteristics, 3);
            base.Unmarshal(aTran, ref m_timestamp, 4);
            base.Unmarshal(aTran, ref m_is64, 5);
            base.Unmarshal(aTran, ref m_subsystem, 6);
            base.Unmarshal(aTran, ref m_dllcharacteristics, 7);
            base.Unmarshal(aTran, ref m_major_operating, 8);
            base.Unmarshal(aTran, ref m_minor_operating, 9);
            base.Unmarshal(aTran, ref m_managed, 10);
        }
        #endregion

        #region Public methods

        public static asm_pe_header[] RetrieveAll(Transaction aTran)
        {
            // Assigning a fresh command replaces anything left in aTran.Cmd.
            // ExecuteAndConstructArray then produces the returned array from that command in the
            // caller's transaction.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }



        #endregion

    }


}
