/*
 * Maps the prod_product_selected_application table, which links an application_id to a
 * selection_id under its own integer key. The static constructor sets the script identifiers that
 * are resolved through SqlScripts.Singleton.GetSqlScript(Namespace, ...), as RetrieveAll does.
 * BindParams, Marshal, Unmarshal and ObjectFactory all use the same column order: key,
 * application_id, selection_id. Hash and RetrieveAll are standalone queries on the caller's
 * transaction.
 */
using System;

using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{

    [System.SerializableAttribute()]
    public partial class prod_product_selected_application : Entity<prod_product_selected_application>
    {

        private int m_prod_product_selected_application_id;

        private int m_application_id;

        private int m_selection_id;

        /// <summary>
        /// Runs once before the type is first used. Each entity class in this layer sets its own
        /// identifiers within SqlScripts.BriveTorNamespace.
        /// </summary>
        static prod_product_selected_application()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x01790101;
            RetrieveSQL = 0x01790201;
            RetrieveAllSQL = 0x01790301;
            RetrieveByValAndSQL = 0x01790302;
            RetrieveByValOrSQL = 0x01790303;
            UpdateSQL = 0x01790401;
            DeleteSQL = 0x01790501;
        }

        /// <summary>
        /// key_id exposes the table key to the base class under a common name. Setting it goes
        /// through the id property, so SetProp is called as well.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.prod_product_selected_application_id;
            }
            set
            {
                this.prod_product_selected_application_id = value;
            }
        }

        [SqlField()]
        public int prod_product_selected_application_id
        {
            get
            {
                return m_prod_product_selected_application_id;
            }
            set
            {
                m_prod_product_selected_application_id = value;
                // Each setter passes its column name to SetProp as a string literal, so renaming a
                // property means changing that literal too.
                this.SetProp("prod_product_selected_application_id");
            }
        }

        [SqlField()]
        public int application_id
        {
            get
            {
                return m_application_id;
            }
            set
            {
                m_application_id = value;
                this.SetProp("application_id");
            }
        }

        [SqlField()]
        public int selection_id
        {
            get
            {
                return m_selection_id;
            }
            set
            {
                m_selection_id = value;
                this.SetProp("selection_id");
            }
        }

        public prod_product_selected_application()
        {
        }

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) is taken per row and multiplied by 0x10000 (65536) before AVG,
            // which truncates on BIGINT. Checksums 1 and 2 average to 1 unscaled but to 98304 (1.5
            // × 65536) scaled. NOLOCK lets uncommitted rows count.
            string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_selected_application] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull and is returned as the
            // text "null".
            if (System.DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }

        protected static prod_product_selected_application ObjectFactory(object[] aValues)
        {
            // aValues is read by position, and each cast expects a non-null integer. The property
            // setters used here also call SetProp.
            return new prod_product_selected_application { prod_product_selected_application_id = (Int32)aValues[0], application_id = (Int32)aValues[1], selection_id = (Int32)aValues[2] };
        }

        protected static void BindParams(Transaction aTran)
        {
            // Object Variables
            EntityBase.BindParam(aTran, "@prod_product_selected_application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@selection_id", DbType.Int32, 0);
        }


        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.prod_product_selected_application_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.selection_id);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Writes the backing fields directly, so, unlike ObjectFactory, no SetProp calls are
            // made.
            Unmarshal(aTran, out m_prod_product_selected_application_id, 0);
            Unmarshal(aTran, out m_application_id, 1);
            Unmarshal(aTran, out m_selection_id, 2);
        }

        // Some query functions

        public static prod_product_selected_application[] RetrieveAll(Transaction aTran)
        {
            // A fresh command replaces whatever aTran.Cmd held before ExecuteAndConstructArray
            // runs it.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return (prod_product_selected_application[])ExecuteAndConstructArray(aTran);
        }
    }
}
