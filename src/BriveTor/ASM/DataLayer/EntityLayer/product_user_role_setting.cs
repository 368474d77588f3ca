/*
 * Maps the prod_product_role_user_setting table, where each row stores one string value for a
 * combination of product_id, role_id, user_id and setting_id, under its own integer key. Like the
 * other entities here, the static constructor sets the script identifiers and the properties
 * report changes to SetProp by column name. The six columns pass through BindParams, Marshal,
 * Unmarshal and ObjectFactory in one fixed order: key, product_id, role_id, user_id, setting_id,
 * value. Hash returns a checksum fingerprint of the table, and RetrieveAll loads all rows through
 * the RetrieveAllSQL script.
 */
using System;

using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{

    [System.SerializableAttribute()]
    public partial class prod_product_role_user_setting : Entity<prod_product_role_user_setting>
    {

        private int m_product_role_user_setting_id;

        private int m_product_id;

        private int m_role_id;

        private int m_user_id;

        private int m_setting_id;

        private string m_value;

        /// <summary>
        /// These identifiers belong to this class only and are resolved within
        /// SqlScripts.BriveTorNamespace. The static constructor runs once before the type is first
        /// used.
        /// </summary>
        static prod_product_role_user_setting()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x01230101;
            RetrieveSQL = 0x01230201;
            RetrieveAllSQL = 0x01230301;
            RetrieveByValAndSQL = 0x01230302;
            RetrieveByValOrSQL = 0x01230303;
            UpdateSQL = 0x01230401;
            DeleteSQL = 0x01230501;
        }

        /// <summary>
        /// Lets the base class read and write the key as key_id. A write is routed through
        /// product_role_user_setting_id, so SetProp records it.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.product_role_user_setting_id;
            }
            set
            {
                this.product_role_user_setting_id = value;
            }
        }

        /// <summary>
        /// Each property pairs a private field with a setter that calls SetProp using the exact
        /// column name, so the literal must be renamed along with the column.
        /// </summary>
        [SqlField()]
        public int product_role_user_setting_id
        {
            get
            {
                return m_product_role_user_setting_id;
            }
            set
            {
                m_product_role_user_setting_id = value;
                this.SetProp("product_role_user_setting_id");
            }
        }

        [SqlField()]
        public int product_id
        {
            get
            {
                return m_product_id;
            }
            set
            {
                m_product_id = value;
                this.SetProp("product_id");
            }
        }

        [SqlField()]
        public int role_id
        {
            get
            {
                return m_role_id;
            }
            set
            {
                m_role_id = value;
                this.SetProp("role_id");
            }
        }

        [SqlField()]
        public int user_id
        {
            get
            {
                return m_user_id;
            }
            set
            {
                m_user_id = value;
                this.SetProp("user_id");
            }
        }

        [SqlField()]
        public int setting_id
        {
            get
            {
                return m_setting_id;
            }
            set
            {
                m_setting_id = value;
                this.SetProp("setting_id");
            }
        }

        /// <summary>
        /// In the setter below, value means the assigned argument, not this property, because C#
        /// gives setters an implicit parameter of that name.
        /// </summary>
        [SqlField()]
        public string value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                this.SetProp("value");
            }
        }

        public prod_product_role_user_setting()
        {
        }

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // The multiplication by 0x10000 happens before AVG, which returns an integer for
            // BIGINT input. Two rows with checksums 1 and 2 give 98304 rather than 1. NOLOCK lets
            // uncommitted changes affect the result.
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_role_user_setting] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // AVG returns NULL only for an empty table, which this method reports as "null".
            if (System.DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }

        protected static prod_product_role_user_setting ObjectFactory(object[] aValues)
        {
            // Reads six positions in column order and casts each directly, so every column, value
            // included, must be non-null or the cast throws InvalidCastException.
            return new prod_product_role_user_setting { product_role_user_setting_id = (Int32)aValues[0], product_id = (Int32)aValues[1], role_id = (Int32)aValues[2], user_id = (Int32)aValues[3], setting_id = (Int32)aValues[4], value = (String)aValues[5] };
        }

        protected static void BindParams(Transaction aTran)
        {
            // Object Variables
            EntityBase.BindParam(aTran, "@product_role_user_setting_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@product_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@role_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@user_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@setting_id", DbType.Int32, 0);
            // value is bound as a String of size Int32.MaxValue, and the five integer parameters
            // use size 0.
            EntityBase.BindParam(aTran, "@value", DbType.String, Int32.MaxValue);
        }


        protected override void Marshal(Transaction aTran)
        {
            // Indexes 0 to 5 must match the order of BindParams and ObjectFactory. Inserting a
            // column anywhere but the end shifts every later index in all four methods.
            Marshal(aTran, 0, this.product_role_user_setting_id);
            Marshal(aTran, 1, this.product_id);
            Marshal(aTran, 2, this.role_id);
            Marshal(aTran, 3, this.user_id);
            Marshal(aTran, 4, this.setting_id);
            Marshal(aTran, 5, this.value);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Reads the six columns back by index straight into the fields, bypassing the setters
            // and their SetProp calls.
            Unmarshal(aTran, out m_product_role_user_setting_id, 0);
            Unmarshal(aTran, out m_product_id, 1);
            Unmarshal(aTran, out m_role_id, 2);
            Unmarshal(aTran, out m_user_id, 3);
            Unmarshal(aTran, out m_setting_id, 4);
            Unmarshal(aTran, out m_value, 5);
        }

        // Some query functions

        public static prod_product_role_user_setting[] RetrieveAll(Transaction aTran)
        {
            // Creates a new command on aTran.Cmd, replacing any previous one, so the transaction's
            // current command becomes the RetrieveAll query.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return (prod_product_role_user_setting[])ExecuteAndConstructArray(aTran);
        }
    }
}
