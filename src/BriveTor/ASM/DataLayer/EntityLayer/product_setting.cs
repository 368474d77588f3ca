/*
 * Maps the prod_product_setting table, where each row stores one string value for a product_id and
 * setting_id pair under its own integer key. The static constructor sets the script identifiers
 * that the entity's queries resolve through SqlScripts. The properties report each change to
 * SetProp by column name. BindParams, Marshal, Unmarshal and ObjectFactory all walk the columns in
 * the order key, product_id, setting_id, value, and must be changed together. Hash fingerprints
 * the whole table and RetrieveAll loads every row.
 */
using System;

using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{

    [System.SerializableAttribute()]
    public partial class prod_product_setting : Entity<prod_product_setting>
    {

        private int m_product_setting_id;

        private int m_product_id;

        private int m_setting_id;

        private string m_value;

        /// <summary>
        /// Sets this class's script identifiers within SqlScripts.BriveTorNamespace once, before
        /// first use.
        /// </summary>
        static prod_product_setting()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x01240101;
            RetrieveSQL = 0x01240201;
            RetrieveAllSQL = 0x01240301;
            RetrieveByValAndSQL = 0x01240302;
            RetrieveByValOrSQL = 0x01240303;
            UpdateSQL = 0x01240401;
            DeleteSQL = 0x01240501;
        }

        /// <summary>
        /// Gives the base class the key through key_id; a write goes through product_setting_id and
        /// so through SetProp too.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.product_setting_id;
            }
            set
            {
                this.product_setting_id = value;
            }
        }

        [SqlField()]
        public int product_setting_id
        {
            get
            {
                return m_product_setting_id;
            }
            set
            {
                m_product_setting_id = value;
                this.SetProp("product_setting_id");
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
        /// Inside this setter, value is the C# implicit parameter, not the property, so m_value =
        /// value stores the incoming argument.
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

        public prod_product_setting()
        {
        }

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is cast to BIGINT and multiplied by 65536 before the
            // average, so that AVG's integer truncation keeps a fixed-point fraction. The result
            // is returned as NVARCHAR(32) and read without shared locks.
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_setting] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // NULL comes back only when AVG has no rows, and is turned into "null".
            if (System.DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }

        protected static prod_product_setting ObjectFactory(object[] aValues)
        {
            // Every column is cast without a DBNull check, so this expects non-null values in all
            // four positions. prod_product_selection, by contrast, maps DBNull to null for its
            // strings.
            return new prod_product_setting { product_setting_id = (Int32)aValues[0], product_id = (Int32)aValues[1], setting_id = (Int32)aValues[2], value = (String)aValues[3] };
        }

        protected static void BindParams(Transaction aTran)
        {
            // Object Variables
            EntityBase.BindParam(aTran, "@product_setting_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@product_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@setting_id", DbType.Int32, 0);
            // The string value is bound with size Int32.MaxValue, a different size from the -1
            // used for prod_product_selection's strings.
            EntityBase.BindParam(aTran, "@value", DbType.String, Int32.MaxValue);
        }


        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.product_setting_id);
            Marshal(aTran, 1, this.product_id);
            Marshal(aTran, 2, this.setting_id);
            // Index 3 carries the string value, matching its place in BindParams and
            // ObjectFactory.
            Marshal(aTran, 3, this.value);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, out m_product_setting_id, 0);
            Unmarshal(aTran, out m_product_id, 1);
            Unmarshal(aTran, out m_setting_id, 2);
            // Reads the four columns back by the same indexes into the backing fields, so no
            // SetProp calls are made.
            Unmarshal(aTran, out m_value, 3);
        }

        // Some query functions

        public static prod_product_setting[] RetrieveAll(Transaction aTran)
        {
            // Builds a new command from the provider factory and stores it on aTran.Cmd before
            // ExecuteAndConstructArray runs the RetrieveAll script.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return (prod_product_setting[])ExecuteAndConstructArray(aTran);
        }
    }
}
