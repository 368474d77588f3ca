/*
 * Maps rows of the prod_forwardpath_logic_type table (an int id, a name and an optional
 * description) onto an entity built on the shared Entity base. The static constructor registers
 * script identifiers that RetrieveAll and the other operations use to look up SQL through
 * SqlScripts. ObjectFactory builds records from positional row values, and BindParams, Marshal and
 * Unmarshal use the same column order of id, name and description. Hash returns a checksum over
 * the whole table.
 */
using System;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_forwardpath_logic_type : Entity<prod_forwardpath_logic_type>
    {
        /// <summary>
        /// Assigns the script identifiers for each operation once per type, before any member of
        /// the class is first used.
        /// </summary>
        static prod_forwardpath_logic_type()
        {
            Namespace       = SqlScripts.BriveTorNamespace;
            CreateSQL       =  0x01170101;
            RetrieveSQL     =  0x01170201;
            RetrieveAllSQL  =  0x01170301;
            RetrieveByValAndSQL = 0x01170302;
            RetrieveByValOrSQL =  0x01170303;
            UpdateSQL       =  0x01170401;
            DeleteSQL       =  0x01170501;
        }

        private int           m_forwardpath_logic_type_id;
        private string        m_name;
        private string        m_description;
        


        /// <summary>
        /// Routes the base class's generic key to the id, so setting key_id also runs that
        /// property's SetProp call.
        /// </summary>
        public override int key_id
        {
            get { return forwardpath_logic_type_id; }
            set { forwardpath_logic_type_id = value; }
        }
            

        [SqlField]
        public int forwardpath_logic_type_id
        {
            get { return m_forwardpath_logic_type_id; } 
            set { m_forwardpath_logic_type_id = value; SetProp("forwardpath_logic_type_id"); }
        }

        [SqlField]
        public string name
        {
            get { return m_name; } 
            set { m_name = value; SetProp("name"); }
        }

        [SqlField]
        public string description
        {
            get { return m_description; } 
            set { m_description = value; SetProp("description"); }
        }

        

        /// <summary>
        /// Uses the transaction's current command, so the caller's transaction must already be
        /// open.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            // Get command object to use.
            aTran.CreateCommand();

            // AVG over zero rows yields NULL, so an empty table reaches the DBNull branch below.
            string l_sql_stmt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_forwardpath_logic_type] WITH (nolock)";
            aTran.Cmd.CommandText = l_sql_stmt;
            aTran.Cmd.CommandType = CommandType.Text;

            object o_checksum = aTran.Cmd.ExecuteScalar();

            if( o_checksum  == DBNull.Value )
            {
                return "null";
            }
            else
            {
                // The query casts its result to NVARCHAR, so the non-null scalar comes back as a
                // string.
                return (string)o_checksum;
            }                

        }


        

        /// <summary>
        /// Reads values by position: 0 is the id, 1 the name, 2 the description. Only the
        /// description tolerates DBNull; a DBNull id or name fails its cast.
        /// </summary>
        protected static prod_forwardpath_logic_type ObjectFactory( object[] aValues )
        {
            prod_forwardpath_logic_type rec = new prod_forwardpath_logic_type();

            rec.forwardpath_logic_type_id = (int)aValues[0];
            rec.name =               (string)aValues[1];
            rec.description =        aValues[2] == DBNull.Value ? null : (string)aValues[2];
            

            return rec;
        }


        /// <summary>
        /// The sizes 128 and 2048 are the parameter lengths given for name and description; the id
        /// is an Int32 and is given size 0.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {            
            BindParam( aTran, "@forwardpath_logic_type_id" ,DbType.Int32      , 0);
            BindParam( aTran, "@name"                 ,DbType.String     , 128 );
            BindParam( aTran, "@description"          ,DbType.String     , 2048 );
        }


        /// <summary>
        /// The indexes 0 to 2 follow the order of the parameters bound in BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, forwardpath_logic_type_id);
            Marshal(aTran, 1, name);
            Marshal(aTran, 2, description);
        }

        /// <summary>
        /// Writes straight into the backing fields, so SetProp is not called while loading values.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m_forwardpath_logic_type_id, 0 );
            Unmarshal(aTran, ref m_name, 1 );
            Unmarshal(aTran, ref m_description, 2 );
        }

        /// <summary>
        /// Creates a fresh command from the provider factory and assigns it to the transaction,
        /// replacing any earlier command.
        /// </summary>
        public static prod_forwardpath_logic_type[] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd             = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }
    }
}
