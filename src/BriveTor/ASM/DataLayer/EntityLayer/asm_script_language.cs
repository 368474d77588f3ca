/*
 * Maps the two-column asm_script_language table, an id and a language name, to objects through the
 * generic Entity base, following the same pattern as the other entity classes here. The static
 * constructor registers the script ids for each CRUD operation. BindParams, Marshal, Unmarshal and
 * ObjectFactory share one column order, the id at 0 and the name at 1. RetrieveAll loads every
 * row, and Hash returns a checksum string for the whole table.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_script_language : Entity<asm_script_language>
    {
        #region Static constructor
        
        /// <summary>
        /// Each id, together with Namespace, selects a SQL script through
        /// SqlScripts.Singleton.GetSqlScript, as RetrieveAll shows for RetrieveAllSQL.
        /// </summary>
        static asm_script_language()
        {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x004E0101;
            RetrieveSQL = 0x004E0201;
            RetrieveAllSQL = 0x004E0301;
            RetrieveByValAndSQL = 0x004E0302;
            RetrieveByValOrSQL = 0x004E0303;
            UpdateSQL = 0x004E0401;
            DeleteSQL = 0x004E0501;
            
        }
		#endregion


        #region Constructor

        public asm_script_language()
        {
        }

        #endregion

        #region override


        /// <summary>
        /// key_id is how the base class reaches the primary key; it maps onto script_language_id.
        /// </summary>
        public override int key_id
        {
            get
            {
                return script_language_id;
            }

            set
            {
                script_language_id = value;
            }
        }

		#endregion

        #region Properties



        private int m_script_language_id;
        [SqlField]
        public int script_language_id
        {
            get
            {
                return m_script_language_id;
            }

            set
            {
                m_script_language_id = value;
                SetProp("script_language_id");
            }
        }

        private string m_script_language;
        [SqlField]
        public string script_language
        {
            get
            {
                return m_script_language;
            }

            set
            {
                m_script_language = value;
                SetProp("script_language");
            }
        }

		#endregion

        #region Static Methods


        public static String Hash(Transaction aTran)
        {
            //
            // Need to grab a command object from somewhere as there's no instance....
            //
            aTran.CreateCommand();
            // Averages a BIGINT BINARY_CHECKSUM of every row, scaled by 0x10000, and returns it as
            // NVARCHAR; an empty table gives NULL and so the string "null", and NOLOCK means
            // uncommitted rows can be counted.
            string cmdText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_script_language] WITH (nolock)";
            aTran.Cmd.CommandText = cmdText;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;

            object result = aTran.Cmd.ExecuteScalar();

            if (DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }


        #endregion


        #region Overrides

        protected static asm_script_language ObjectFactory(object[] aValues)
        {
            asm_script_language ent = new asm_script_language();

            // A DBNull in either position makes its cast throw InvalidCastException.
            ent.script_language_id = (Int32)aValues[0];
            ent.script_language = (System.String)aValues[1];

            return ent;
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam( aTran, "@script_language_id", DbType.Int32, 0 );
            // The name parameter is sized to 128 characters, and its position matches index 1 in
            // Marshal and Unmarshal.
            BindParam( aTran, "@script_language", DbType.String, 128 );

        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal( aTran, 0 , script_language_id );
            Marshal( aTran, 1 , script_language );
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Writes the backing fields directly, so loaded values do not pass through the
            // setters' SetProp calls.
            Unmarshal( aTran , out m_script_language_id , 0 );
            Unmarshal( aTran , out m_script_language , 1 );
        }
        #endregion

        #region More static methods
        public static asm_script_language[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                Namespace, RetrieveAllSQL);

            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion
    }
}
