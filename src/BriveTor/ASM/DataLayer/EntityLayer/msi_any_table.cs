/*
 * Maps rows of dbo.msi_any_table, each an integer table_id and a name, to objects through the
 * generic Entity base. The static constructor registers script ids on Entity<msi_any_table>, and
 * RetrieveAll uses them to fetch its SQL text. ObjectFactory, BindParams, Marshal and Unmarshal
 * all address the same two columns by position 0 and 1, so their orders must agree. Hash queries
 * the table directly with inline SQL rather than a registered script.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_any_table : Entity<msi_any_table>
    {
        /// <summary>
        /// Entity&lt;T&gt; statics exist once per closed generic type, so these assignments affect
        /// only msi_any_table. They run before this class is first instantiated or one of its own
        /// static members, such as RetrieveAll, is called.
        /// </summary>
        static msi_any_table()  
        {
            Entity<msi_any_table>.Namespace        = SqlScripts.BriveTorNamespace;
            Entity<msi_any_table>.CreateSQL        = 10944769;
            Entity<msi_any_table>.RetrieveSQL      = 10945025;
            Entity<msi_any_table>.RetrieveAllSQL   = 10945281;
            Entity<msi_any_table>.RetrieveByValAndSQL    = 10945282;
            Entity<msi_any_table>.RetrieveByValOrSQL    = 10945283;
            Entity<msi_any_table>.UpdateSQL        = 10945537;
            Entity<msi_any_table>.DeleteSQL        = 10945793;
        }

        /// <summary>
        /// Writes go through the table_id setter, so SetProp receives "table_id", not "key_id".
        /// </summary>
        public override int key_id
        {
            get  
            {
                return table_id;
            }
            set  
            {
                table_id = value;
            }
        }  //key_id

        private int m_table_id;

        [SqlField]
        public int table_id
        {
            get
            {
                return m_table_id;
            }
            set
            {
                m_table_id  =  value;
                SetProp("table_id");
            }
        } //table_id

        private string m_name;

        [SqlField]
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name  =  value;
                SetProp("name");
            }
        } //name
        public msi_any_table() { }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is scaled by 0x10000 (65536) before the integer AVG, so
            // fractions survive: checksums 1 and 2 give 98304 rather than a truncated 1. An empty
            // table makes AVG NULL, which comes back as the string "null". WITH (nolock) reads
            // without taking shared locks.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_table] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if ( DBNull.Value == o ) { return "null"; }
            return (string)o;
        }

        protected static msi_any_table ObjectFactory(object[] aValues)
        {
            // Neither value is checked for DBNull, so a NULL name makes the string cast throw
            // instead of yielding null.
            return new msi_any_table { 
                table_id = (int)aValues[0],name = (string)aValues[1]
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            // Parameter names are the SqlField property names with an @ prefix; name is passed
            // length 128.
            BindParam(aTran, "@table_id", DbType.Int32, 0);
            BindParam(aTran, "@name", DbType.String, 128);
        }
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0,table_id);
            Marshal(aTran, 1,name);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_table_id, 0);
            Unmarshal(aTran, ref m_name, 1);
        }

        public static msi_any_table[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText         = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType         = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

    }

}
