/*
 * Maps one row of the asm_fileinfo_dotnet_import table to an object with five SQL-backed fields,
 * and supplies the per-type pieces that the generic Entity base works with. The static constructor
 * registers script identifiers under SqlScripts.BriveTorNamespace. RetrieveAll looks up one of
 * those scripts and hands execution to ExecuteAndConstructArray. ObjectFactory, BindParams,
 * Marshal and Unmarshal all address the columns by the same positions, 0 to 4, so they must change
 * together. Hash runs its own inline query that reduces the whole table to one string.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_fileinfo_dotnet_import : Entity<asm_fileinfo_dotnet_import>
    {
        static asm_fileinfo_dotnet_import()
        {
            // Each identifier below is a key that is paired with this Namespace. RetrieveAll
            // passes RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript, so changing a value
            // changes which script text runs. Calling RetrieveAll triggers this constructor first.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2621697;
            RetrieveSQL = 2621953;
            RetrieveAllSQL = 2622209;
            RetrieveByValAndSQL = 2622210;
            RetrieveByValOrSQL = 2622211;
            UpdateSQL = 2622465;
            DeleteSQL = 2622721;
        }

        /// <summary>
        /// Aliases the table's own id column. Reads and writes go through the
        /// fileinfo_dotnet_import_id property, so setting key_id also reaches that property's
        /// SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_dotnet_import_id;
            }
            set
            {
                fileinfo_dotnet_import_id = value;
            }
        }

        int m_fileinfo_dotnet_import_id;
        [SqlField]
        public int fileinfo_dotnet_import_id
        {
            get
            {
                return m_fileinfo_dotnet_import_id;
            }
            set
            {
                m_fileinfo_dotnet_import_id = value;
                // SetProp receives the property's own name after the store, so it runs with the
                // new value already in the field. Every setter in this class follows this pattern.
                SetProp("fileinfo_dotnet_import_id");
            }
        }

        int m_fileinfo_import_function_id;
        [SqlField]
        public int fileinfo_import_function_id
        {
            get
            {
                return m_fileinfo_import_function_id;
            }
            set
            {
                m_fileinfo_import_function_id = value;
                SetProp("fileinfo_import_function_id");
            }
        }

        bool m_exact_spelling;
        [SqlField]
        public bool exact_spelling
        {
            get
            {
                return m_exact_spelling;
            }
            set
            {
                m_exact_spelling = value;
                SetProp("exact_spelling");
            }
        }

        /// <summary>
        /// The value is held as a plain int. The class applies no range check, and neither does
        /// BindParam's Int32 binding in this file.
        /// </summary>
        int m_char_set;
        [SqlField]
        public int char_set
        {
            get
            {
                return m_char_set;
            }
            set
            {
                m_char_set = value;
                SetProp("char_set");
            }
        }

        bool m_best_fit_mapping;
        [SqlField]
        public bool best_fit_mapping
        {
            get
            {
                return m_best_fit_mapping;
            }
            set
            {
                m_best_fit_mapping = value;
                SetProp("best_fit_mapping");
            }
        }


        // default constructor:
        public asm_fileinfo_dotnet_import()
        {
        }

        /// <summary>
        /// Averages the per-row BINARY_CHECKSUM values and returns the average as text. On an empty
        /// table AVG yields NULL, ExecuteScalar then returns DBNull.Value, and the method returns
        /// the literal string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            // The command text and type are set on whatever command aTran.Cmd holds after this
            // call. RetrieveAll instead assigns a fresh provider command itself.
            aTran.CreateCommand();
            // WITH (nolock) reads without taking shared locks, so rows in the middle of other
            // transactions can be included in the checksum.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_dotnet_import] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            if (val == DBNull.Value) { return "null"; }
            // The outer CAST to NVARCHAR(32) makes any non-null result arrive as a string, so this
            // cast holds.
            return (string)val;
        }

        /// <summary>
        /// Builds an entity from one row's values in column order. Each cast unboxes to the exact
        /// type, so a boxed value of another type, or DBNull.Value, throws InvalidCastException.
        /// The object initializer runs every property setter, so SetProp is called once for each
        /// field.
        /// </summary>
        protected static asm_fileinfo_dotnet_import ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_dotnet_import
                   {

                        fileinfo_dotnet_import_id = (int)aValues[0],
                        fileinfo_import_function_id = (int)aValues[1],
                        exact_spelling = (bool)aValues[2],
                        char_set = (int)aValues[3],
                        best_fit_mapping = (bool)aValues[4],
                   };
        }
        protected static void BindParams(Transaction aTran)
        {
            // The five parameters are declared in field order, and every type here is fixed-width,
            // so each passes 0 as its size.
            BindParam(aTran, "@fileinfo_dotnet_import_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@fileinfo_import_function_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@exact_spelling", System.Data.DbType.Boolean, 0);
            BindParam(aTran, "@char_set", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@best_fit_mapping", System.Data.DbType.Boolean, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // Pushes the property values by the positions 0 to 4. These positions match the order
            // in BindParams and the indexes read in ObjectFactory.
            base.Marshal(aTran, 0, fileinfo_dotnet_import_id);
            base.Marshal(aTran, 1, fileinfo_import_function_id);
            base.Marshal(aTran, 2, exact_spelling);
            base.Marshal(aTran, 3, char_set);
            base.Marshal(aTran, 4, best_fit_mapping);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            // Writes straight into the backing fields through ref. Unlike the property setters,
            // this path does not call SetProp.
            base.Unmarshal(aTran, ref m_fileinfo_dotnet_import_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_import_function_id, 1);
            base.Unmarshal(aTran, ref m_exact_spelling, 2);
            base.Unmarshal(aTran, ref m_char_set, 3);
            base.Unmarshal(aTran, ref m_best_fit_mapping, 4);
        }

        public static asm_fileinfo_dotnet_import[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a new command from the provider factory. It loads the
            // retrieve-all script by the id set in the static constructor, and
            // ExecuteAndConstructArray runs that command and builds the result array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }


    }
}
