/*
 * Maps the prod_product_selection table: an integer key plus name and description strings, either
 * of which may be null. It follows the same entity pattern as the other tables here. A static
 * constructor sets the script identifiers, property setters report changes through SetProp, and
 * BindParams, Marshal, Unmarshal and ObjectFactory share one positional column order. A checksum
 * Hash and a RetrieveAll query run on the caller's transaction. name is the column the lookups by
 * name filter on.
 */
using System;

using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{

    [System.SerializableAttribute()]
    public partial class prod_product_selection : Entity<prod_product_selection>
    {

        private int m_prod_product_selection_id;

        private string m_name;

        private string m_description;

        /// <summary>
        /// These identifiers differ from those of every other entity in this layer and are looked
        /// up within Namespace when a script is needed.
        /// </summary>
        static prod_product_selection()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x017A0101;
            RetrieveSQL = 0x017A0201;
            RetrieveAllSQL = 0x017A0301;
            RetrieveByValAndSQL = 0x017A0302;
            RetrieveByValOrSQL = 0x017A0303;
            UpdateSQL = 0x017A0401;
            DeleteSQL = 0x017A0501;
        }

        /// <summary>
        /// Maps the generic key onto prod_product_selection_id; assigning key_id also triggers
        /// SetProp through that property's setter.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.prod_product_selection_id;
            }
            set
            {
                this.prod_product_selection_id = value;
            }
        }

        [SqlField()]
        public int prod_product_selection_id
        {
            get
            {
                return m_prod_product_selection_id;
            }
            set
            {
                m_prod_product_selection_id = value;
                this.SetProp("prod_product_selection_id");
            }
        }

        [SqlField()]
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                // The literal passed to SetProp must stay equal to the column name.
                this.SetProp("name");
            }
        }

        [SqlField()]
        public string description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
                this.SetProp("description");
            }
        }

        public prod_product_selection()
        {
        }

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Scaling each checksum by 65536 before the integer AVG keeps the fraction of the mean
            // in the low 16 bits instead of truncating it away.
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_selection] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, reported here as the string "null".
            if (System.DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }

        protected static prod_product_selection ObjectFactory(object[] aValues)
        {
            // Unlike the integer-only entities, the text columns are checked for DBNull and stored
            // as null, so a row with no name or description still constructs. The key cast still
            // requires a value.
            return new prod_product_selection { prod_product_selection_id = (Int32)aValues[0], name = aValues[1] == System.DBNull.Value ? null : (String)aValues[1], description = aValues[2] == System.DBNull.Value ? null : (String)aValues[2] };
        }

        protected static void BindParams(Transaction aTran)
        {
            // Object Variables
            EntityBase.BindParam(aTran, "@prod_product_selection_id", DbType.Int32, 0);
            // Both string parameters are bound with size -1, while the integer key uses 0.
            EntityBase.BindParam(aTran, "@name", DbType.String, -1);
            EntityBase.BindParam(aTran, "@description", DbType.String, -1);
        }


        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.prod_product_selection_id);
            // Positions 0 to 2 follow the order of BindParams and ObjectFactory, so adding a
            // column means extending all four methods together.
            Marshal(aTran, 1, this.name);
            Marshal(aTran, 2, this.description);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, out m_prod_product_selection_id, 0);
            // Fills the fields without going through the setters, so nothing is reported to
            // SetProp.
            Unmarshal(aTran, out m_name, 1);
            Unmarshal(aTran, out m_description, 2);
        }

        // Some query functions

        public static prod_product_selection[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a new provider command before running the RetrieveAll
            // script.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return (prod_product_selection[])ExecuteAndConstructArray(aTran);
        }
    }
}
