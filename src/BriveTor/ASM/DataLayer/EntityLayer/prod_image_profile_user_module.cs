/*
 * Maps the prod_image_profile_user_module table, whose rows tie a profile id and a rule module id
 * to optional image and pre-image ids. It also adds raw-SQL helpers to create, list and delete
 * those rows. As in the other entities, a static constructor registers script ids and every setter
 * calls SetProp. ObjectFactory, BindParams, Marshal and Unmarshal share one five-column order. The
 * extended methods load an embedded template, fill its numbered placeholders with string.Format,
 * and return the rows the script selects in a new DataTable. Image ids arrive as strings and pass
 * through FormatImageIdLiteral before they reach the SQL text.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    [Serializable]
    public class prod_image_profile_user_module : Entity<prod_image_profile_user_module>
    {
        #region Member Variables and Properties
        int m_prod_image_profile_user_module_id;
        int m_prod_image_profile_id;
        /// <summary>
        /// The two image ids are the only nullable columns here. They start null, ObjectFactory
        /// maps DBNull to null for them, and Marshal and Unmarshal handle them as int?.
        /// </summary>
        int? m_image_id = null;
        int? m_pre_image_id = null;
        int m_rule_module_id;

        /// <summary>
        /// Registers this entity's script ids before first use; RetrieveAll reads RetrieveAllSQL
        /// from here.
        /// </summary>
        static prod_image_profile_user_module()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x1610101;
            RetrieveSQL = 0x1610201;
            RetrieveAllSQL = 0x1610301;
            RetrieveByValAndSQL = 0x1610302;
            RetrieveByValOrSQL = 0x1610303;
            UpdateSQL = 0x1610401;
            DeleteSQL = 0x1610501;
        }

        /// <summary>
        /// Both accessors go through prod_image_profile_user_module_id, so setting key_id also
        /// calls SetProp for that column.
        /// </summary>
        public override int key_id
        {
            get
            {
                return prod_image_profile_user_module_id;
            }

            set
            {
                prod_image_profile_user_module_id = value;
            }
        }

        [SqlField]
        public int prod_image_profile_user_module_id
        {
            get
            {
                return m_prod_image_profile_user_module_id;
            }
            set
            {
                m_prod_image_profile_user_module_id = value;
                SetProp("prod_image_profile_user_module_id");
            }
        }
        
        [SqlField]
        public int prod_image_profile_id
        {
            get
            {
                return m_prod_image_profile_id;
            }
            set
            {
                m_prod_image_profile_id = value;
                SetProp("prod_image_profile_id");
            }
        }
        
        [SqlField]
        public int? image_id
        {
            get
            {
                return m_image_id;
            }
            set
            {
                m_image_id = value;
                SetProp("image_id");
            }
        }
        
        [SqlField]
        public int? pre_image_id
        {
            get
            {
                return m_pre_image_id;
            }
            set
            {
                m_pre_image_id = value;
                SetProp("pre_image_id");
            }
        }
        
        [SqlField]
        public int rule_module_id
        {
            get
            {
                return m_rule_module_id;
            }
            set
            {
                m_rule_module_id = value;
                SetProp("rule_module_id");
            }
        }
        #endregion
        public prod_image_profile_user_module()
        {
        }
        /// <summary>
        /// Computes the same table fingerprint as the other entities, over
        /// prod_image_profile_user_module. It averages the per-row BINARY_CHECKSUM values and
        /// returns them as text. It returns the string "null" when the table has no rows, because
        /// AVG then yields NULL.
        /// </summary>
        new public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            string sqlCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) "
                + "FROM [dbo].[prod_image_profile_user_module] WITH (nolock)";

            aTran.Cmd.CommandText = sqlCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            Object val = aTran.Cmd.ExecuteScalar();

            if ((Object)System.DBNull.Value == val)
                return "null";

            return (string)val;
        }
        #region EntityFactory Methods
        /// <summary>
        /// Positions 0 to 4 are the row id, profile id, image id, pre-image id and rule module id.
        /// Slots 2 and 3 turn DBNull into null and otherwise unbox to int, so any value that is not
        /// a boxed int throws. Slots 0, 1 and 4 are unboxed directly and throw InvalidCastException
        /// on DBNull.
        /// </summary>
        protected static prod_image_profile_user_module ObjectFactory(Object[] aValues)
        {
            prod_image_profile_user_module o = new prod_image_profile_user_module
            {
                prod_image_profile_user_module_id = (int)aValues[0],
                prod_image_profile_id = (int)aValues[1],
                image_id = aValues[2] == System.DBNull.Value ? default(int?) : (int?)(int)aValues[2],
                pre_image_id = aValues[3] == System.DBNull.Value ? default(int?) : (int?)(int)aValues[3],
                rule_module_id = (int)aValues[4],
            };

            return o;
        }

        /// <summary>
        /// All five parameters are Int32 with size 0, including the two nullable image ids.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@prod_image_profile_user_module_id", DbType.Int32, 0);
            BindParam(aTran, "@prod_image_profile_id", DbType.Int32, 0);
            BindParam(aTran, "@image_id", DbType.Int32, 0);
            BindParam(aTran, "@pre_image_id", DbType.Int32, 0);
            BindParam(aTran, "@rule_module_id", DbType.Int32, 0);
        }
        #endregion

        #region Marshal and Unmarshal Methods
        /// <summary>
        /// Slot numbers 0 to 4 match the order in BindParams and ObjectFactory.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, prod_image_profile_user_module_id);
            Marshal(aTran, 1, prod_image_profile_id);
            Marshal(aTran, 2, image_id);
            Marshal(aTran, 3, pre_image_id);
            Marshal(aTran, 4, rule_module_id);
        }

        /// <summary>
        /// Fills the backing fields directly, so no SetProp calls are made.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_prod_image_profile_user_module_id, 0);
            Unmarshal(aTran, ref m_prod_image_profile_id, 1);
            Unmarshal(aTran, ref m_image_id, 2);
            Unmarshal(aTran, ref m_pre_image_id, 3);
            Unmarshal(aTran, ref m_rule_module_id, 4);
        }
        #endregion
        /// <summary>
        /// Replaces any existing command on the transaction before loading the RetrieveAll script
        /// registered in the static constructor.
        /// </summary>
        public static prod_image_profile_user_module[] RetrieveAll(Transaction aTran)
        {
            // Create and store the command object to be used in subsequent method calls
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(prod_image_profile_user_module.Namespace, prod_image_profile_user_module.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Formats the delete template with the id as {0}. Whatever statements the template holds
        /// run when Fill executes it, and any rows it selects come back in a table named
        /// DeleteResult.
        /// </summary>
        public static System.Data.DataTable DeleteModuleImageConfiguration(Transaction dal_tran, int moduleConfigurationID)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile_user_module.DeleteModuleImageConfiguration.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = string.Format(SQLString, moduleConfigurationID.ToString());

            System.Data.DataTable dt_deleteResult = new DataTable("DeleteResult");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_deleteResult);
            return dt_deleteResult;
        }

        public static System.Data.DataTable FetchModuleImageConfigurationsForProfile(Transaction dal_tran, int profileID)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile_user_module.FetchModuleImageConfigurationsForProfile.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            // The int is passed to string.Format as {0} without an explicit ToString, unlike the
            // delete method; both produce the same digits for the template.
            string sql = string.Format(SQLString, profileID);

            System.Data.DataTable dt_moduleConfigResults = new DataTable("moduleConfigResults");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_moduleConfigResults);
            return dt_moduleConfigResults;
        }

        /// <summary>
        /// The placeholders are {0} profile id, {1} pre-image id, {2} image id and {3} rule module
        /// id. Both image strings are normalised first: for example, a pre-image value of " 15"
        /// becomes 15 and an image value of "null" becomes NULL. An invalid image id throws
        /// ArgumentException before any SQL runs.
        /// </summary>
        public static System.Data.DataTable CreateModuleImageConfigurationInDatabase(Transaction dal_tran, int profile_id, string pre_image_id_string, string image_id_string, int moduleConfigRuleModuleID)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile_user_module.CreateModuleImageConfigurationInDatabase.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = string.Format(SQLString, profile_id.ToString(), FormatImageIdLiteral(pre_image_id_string, "pre_image_id_string"), FormatImageIdLiteral(image_id_string, "image_id_string"), moduleConfigRuleModuleID);

            System.Data.DataTable dt_moduleConfigResult = new DataTable("moduleConfigResult");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_moduleConfigResult);
            return dt_moduleConfigResult;
        }

        /// <summary>
        /// Turns an image id string into SQL text. An integer, with surrounding whitespace and an
        /// optional sign allowed, is rewritten in invariant form, so "+7" gives 7. The word NULL in
        /// any letter case, with surrounding spaces, gives NULL, and null input returns null.
        /// Anything else, including digits outside the int range, throws ArgumentException naming
        /// paramName.
        /// </summary>
        private static string FormatImageIdLiteral(string value, string paramName)
        {
            if (value == null)
                return null;

            int id;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                return id.ToString(CultureInfo.InvariantCulture);

            if (string.Equals(value.Trim(), "NULL", StringComparison.OrdinalIgnoreCase))
                return "NULL";

            throw new ArgumentException("Image id must be an integer or NULL.", paramName);
        }


    }
}
