/*
 * Represents one row of dbo.msi_any_table_application, pairing a table_id with an application_id
 * under its own table_application_id key. A static constructor registers script ids for
 * Entity<msi_any_table_application>, and RetrieveAll turns the RetrieveAll script into an array
 * through the base class. ObjectFactory, BindParams, Marshal and Unmarshal share one column order:
 * 0 is the key, 1 is table_id and 2 is application_id. Hash checksums the whole table with inline
 * SQL.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_any_table_application : Entity<msi_any_table_application>
    {
        static msi_any_table_application()  
        {
            Entity<msi_any_table_application>.Namespace        = SqlScripts.BriveTorNamespace;
            Entity<msi_any_table_application>.CreateSQL        = 11010305;
            Entity<msi_any_table_application>.RetrieveSQL      = 11010561;
            Entity<msi_any_table_application>.RetrieveAllSQL   = 11010817;
            Entity<msi_any_table_application>.RetrieveByValAndSQL    = 11010818;
            Entity<msi_any_table_application>.RetrieveByValOrSQL    = 11010819;
            Entity<msi_any_table_application>.UpdateSQL        = 11011073;
            Entity<msi_any_table_application>.DeleteSQL        = 11011329;
        }

        /// <summary>
        /// key_id is the base class's generic identifier and here forwards to table_application_id.
        /// It does not forward to table_id, which is a separate id stored in the row.
        /// </summary>
        public override int key_id
        {
            get  
            {
                return table_application_id;
            }
            set  
            {
                table_application_id = value;
            }
        }  //key_id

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

        private int m_application_id;

        [SqlField]
        public int application_id
        {
            get
            {
                return m_application_id;
            }
            set
            {
                m_application_id  =  value;
                SetProp("application_id");
            }
        } //application_id
        public msi_any_table_application() { }

        public static string Hash(Transaction aTran)
        {
            // Text and type are set on aTran.Cmd after CreateCommand(), so any earlier text on
            // that command is overwritten before ExecuteScalar runs.
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_table_application] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if ( DBNull.Value == o ) { return "null"; }
            return (string)o;
        }

        protected static msi_any_table_application ObjectFactory(object[] aValues)
        {
            // Values arrive by position, and all three are unboxed with (int), so a NULL in any
            // column throws InvalidCastException. Assigning through the initializer runs each
            // setter and so calls SetProp for every property, unlike Unmarshal.
            return new msi_any_table_application { 
                table_application_id = (int)aValues[0],table_id = (int)aValues[1],application_id = (int)aValues[2]
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@table_application_id", DbType.Int32, 0);
            BindParam(aTran, "@table_id", DbType.Int32, 0);
            BindParam(aTran, "@application_id", DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0,table_application_id);
            Marshal(aTran, 1,table_id);
            Marshal(aTran, 2,application_id);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Unmarshal writes the backing fields by ref, bypassing the setters, so no SetProp
            // call happens for values read this way.
            Unmarshal(aTran, ref m_table_application_id, 0);
            Unmarshal(aTran, ref m_table_id, 1);
            Unmarshal(aTran, ref m_application_id, 2);
        }

        public static msi_any_table_application[] RetrieveAll(Transaction aTran)
        {
            // A fresh provider command replaces aTran.Cmd. Namespace and RetrieveAllSQL are the
            // statics set in the static constructor.
            aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText         = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType         = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

    }

}
