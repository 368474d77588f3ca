/*
 * Represents a row of dbo.msi_any_value: a value_id key plus two text columns, value and
 * huge_value. Unlike the integer-only entities, ObjectFactory maps database NULL to a null string
 * for both text columns, so rows with either column empty load without a cast failure. The
 * remaining members follow the shared pattern of positional binding, marshaling and a whole-table
 * Hash.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_any_value : Entity<msi_any_value>
    {
        static msi_any_value()  
        {
            Entity<msi_any_value>.Namespace        = SqlScripts.BriveTorNamespace;
            Entity<msi_any_value>.CreateSQL        = 11141377;
            Entity<msi_any_value>.RetrieveSQL      = 11141633;
            Entity<msi_any_value>.RetrieveAllSQL   = 11141889;
            Entity<msi_any_value>.RetrieveByValAndSQL    = 11141890;
            Entity<msi_any_value>.RetrieveByValOrSQL    = 11141891;
            Entity<msi_any_value>.UpdateSQL        = 11142145;
            Entity<msi_any_value>.DeleteSQL        = 11142401;
        }

        public override int key_id
        {
            get  
            {
                return value_id;
            }
            set  
            {
                value_id = value;
            }
        }  //key_id

        private int m_value_id;

        [SqlField]
        public int value_id
        {
            get
            {
                return m_value_id;
            }
            set
            {
                m_value_id  =  value;
                SetProp("value_id");
            }
        } //value_id

        private string m_value;

        /// <summary>
        /// The property is named value, so inside its setter the contextual keyword value (the
        /// assigned string) shadows it. m_value = value therefore stores the incoming string, not
        /// the current property.
        /// </summary>
        [SqlField]
        public string value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value  =  value;
                SetProp("value");
            }
        } //value

        private string m_huge_value;

        [SqlField]
        public string huge_value
        {
            get
            {
                return m_huge_value;
            }
            set
            {
                m_huge_value  =  value;
                SetProp("huge_value");
            }
        } //huge_value
        public msi_any_value() { }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_any_value] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if ( DBNull.Value == o ) { return "null"; }
            return (string)o;
        }

        protected static msi_any_value ObjectFactory(object[] aValues)
        {
            // The DBNull tests compare against DBNull.Value by reference. value_id has no such
            // test, so a NULL there makes the int cast throw.
            return new msi_any_value { 
                value_id = (int)aValues[0],value = (aValues[1] == DBNull.Value) ? null : (string)aValues[1],huge_value = (aValues[2] == DBNull.Value) ? null : (string)aValues[2]
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@value_id", DbType.Int32, 0);
            // Lengths passed to BindParam are 4000 for value and Int32.MaxValue for huge_value;
            // keep them in step with the column definitions when changing either.
            BindParam(aTran, "@value", DbType.String, 4000);
            BindParam(aTran, "@huge_value", DbType.String, Int32.MaxValue);
        }
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0,value_id);
            Marshal(aTran, 1,value);
            Marshal(aTran, 2,huge_value);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_value_id, 0);
            // Positions 1 and 2 are the text columns, and the string overload of Unmarshal is
            // chosen by the ref field's type.
            Unmarshal(aTran, ref m_value, 1);
            Unmarshal(aTran, ref m_huge_value, 2);
        }

        public static msi_any_value[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText         = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType         = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

    }

}
