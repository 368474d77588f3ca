/*
 * Holds one row of dbo.msi_any_table_column, which links a table_application_id to a column_id
 * with an integer index and is keyed by table_column_id. The four columns travel in a fixed order
 * through ObjectFactory's value array, BindParams' parameter list and the positional Marshal and
 * Unmarshal calls. Adding or reordering a column therefore means changing all four together, along
 * with the registered scripts. RetrieveAll loads every row via the script id stored by the static
 * constructor, and Hash summarizes the table's contents as a string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_any_table_column : Entity<msi_any_table_column>
    {
        /// <summary>
        /// These ids are looked up through SqlScripts.Singleton together with Namespace. Each
        /// entity class shown registers its own set.
        /// </summary>
        static msi_any_table_column()  
        {
            Entity<msi_any_table_column>.Namespace        = SqlScripts.BriveTorNamespace;
            Entity<msi_any_table_column>.CreateSQL        = 11075841;
            Entity<msi_any_table_column>.RetrieveSQL      = 11076097;
            Entity<msi_any_table_column>.RetrieveAllSQL   = 11076353;
            Entity<msi_any_table_column>.RetrieveByValAndSQL    = 11076354;
            Entity<msi_any_table_column>.RetrieveByValOrSQL    = 11076355;
            Entity<msi_any_table_column>.UpdateSQL        = 11076609;
            Entity<msi_any_table_column>.DeleteSQL        = 11076865;
        }

        public override int key_id
        {
            get  
            {
                return table_column_id;
            }
            set  
            {
                table_column_id = value;
            }
        }  //key_id

        private int m_table_column_id;

        [SqlField]
        public int table_column_id
        {
            get
            {
                return m_table_column_id;
            }
            set
            {
                m_table_column_id  =  value;
                SetProp("table_column_id");
            }
        } //table_column_id

        private int m_table_application_id;

        [SqlField]
        public int table_application_id
        {
            get
            {
                return m_table_application_id;
            }
            set
            {
                m_table_application_id  =  value;
                SetProp("table_application_id");
            }
        } //table_application_id

        private int m_column_id;

        [SqlField]
        public int column_id
        {
            get
            {
                return m_column_id;
            }
            set
            {
                m_column_id  =  value;
                SetProp("column_id");
            }
        } //column_id

        private int m_index;

        [SqlField]
        public int index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index  =  value;
                SetProp("index");
            }
        } //index
        public msi_any_table_column() { }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // AVG over the BIGINT products returns a BIGINT, which is then cast to NVARCHAR(32).
            // For example, checksums 10 and 11 give (655360 + 720896) / 2 = 688128, returned as
            // "688128".
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_table_column] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            // ExecuteScalar yields DBNull when AVG has no rows to average, so callers get the
            // literal "null" instead of an exception from the string cast.
            if ( DBNull.Value == o ) { return "null"; }
            return (string)o;
        }

        protected static msi_any_table_column ObjectFactory(object[] aValues)
        {
            // aValues[0..3] follow the script's column order. Because every field is an int, a
            // positional mismatch assigns the wrong ids without any cast failure.
            return new msi_any_table_column { 
                table_column_id = (int)aValues[0],table_application_id = (int)aValues[1],column_id = (int)aValues[2],index = (int)aValues[3]
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@table_column_id", DbType.Int32, 0);
            BindParam(aTran, "@table_application_id", DbType.Int32, 0);
            BindParam(aTran, "@column_id", DbType.Int32, 0);
            // The @index parameter keeps the property's name; all four parameters are Int32 and
            // passed size 0.
            BindParam(aTran, "@index", DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // Indexes 0 to 3 must match the order in which BindParams adds parameters and
            // Unmarshal reads them.
            Marshal(aTran, 0,table_column_id);
            Marshal(aTran, 1,table_application_id);
            Marshal(aTran, 2,column_id);
            Marshal(aTran, 3,index);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_table_column_id, 0);
            Unmarshal(aTran, ref m_table_application_id, 1);
            Unmarshal(aTran, ref m_column_id, 2);
            Unmarshal(aTran, ref m_index, 3);
        }

        public static msi_any_table_column[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText         = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType         = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

    }

}
