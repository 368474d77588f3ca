/*
 * Maps the prod_image_profile table to an entity and adds profile queries that run as raw SQL. The
 * static constructor stores script ids in static members that RetrieveAll later reads to look up
 * its SQL. Every property setter calls SetProp with its own column name. ObjectFactory,
 * BindParams, Marshal and Unmarshal all use one column order: id, name, description. Each extended
 * method loads an embedded SQL template, splices in quote-escaped text by string.Format or token
 * replacement, and fills a new DataTable from a command created on the caller's transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;

    [Serializable]
    public class prod_image_profile : Entity<prod_image_profile>
    {
        #region Member Variables and Properties
        int m_prod_image_profile_id;
        string m_name;
        string m_description;

        /// <summary>
        /// Runs once before the type is first used, so the ids are in place before RetrieveAll
        /// passes Namespace and RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript. The values are
        /// opaque script ids and are used only as lookup keys.
        /// </summary>
        static prod_image_profile()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x1600101;
            RetrieveSQL = 0x1600201;
            RetrieveAllSQL = 0x1600301;
            RetrieveByValAndSQL = 0x1600302;
            RetrieveByValOrSQL = 0x1600303;
            UpdateSQL = 0x1600401;
            DeleteSQL = 0x1600501;
        }

        /// <summary>
        /// Both accessors go through prod_image_profile_id, so setting key_id also reaches SetProp
        /// for that column.
        /// </summary>
        public override int key_id
        {
            get
            {
                return prod_image_profile_id;
            }

            set
            {
                prod_image_profile_id = value;
            }
        }

        /// <summary>
        /// Every setter in this class stores the value first and then calls SetProp with the
        /// property's own name.
        /// </summary>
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
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                SetProp("name");
            }
        }
        
        [SqlField]
        public string description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
                SetProp("description");
            }
        }
        #endregion
        public prod_image_profile()
        {
        }
        /// <summary>
        /// Returns a fingerprint of the whole table as text. Each row gets a SQL Server
        /// BINARY_CHECKSUM, cast to bigint before the multiplication so the product is not computed
        /// in int; the rows are averaged and the result is cast to nvarchar(32). On an empty table
        /// AVG yields NULL, which arrives as DBNull and is returned as the string "null". NOLOCK
        /// reads uncommitted rows, so the value can include changes still in progress.
        /// </summary>
        new public static string Hash(Transaction aTran)
        {
            // The return value is ignored; the following lines depend on this call leaving a
            // command in aTran.Cmd.
            aTran.CreateCommand();

            string sqlCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) "
                + "FROM [dbo].[prod_image_profile] WITH (nolock)";

            aTran.Cmd.CommandText = sqlCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            Object val = aTran.Cmd.ExecuteScalar();

            if ((Object)System.DBNull.Value == val)
                return "null";

            return (string)val;
        }
        #region EntityFactory Methods
        /// <summary>
        /// Builds an entity from one row by position: index 0 is the id, 1 the name and 2 the
        /// description, the same order Marshal and Unmarshal use. Values are cast directly, so a
        /// DBNull in any slot raises InvalidCastException. Because assignment goes through the
        /// setters, each field also triggers SetProp.
        /// </summary>
        protected static prod_image_profile ObjectFactory(Object[] aValues)
        {
            prod_image_profile o = new prod_image_profile
            {
                prod_image_profile_id = (int)aValues[0],
                name = (string)aValues[1],
                description = (string)aValues[2],
            };

            return o;
        }

        /// <summary>
        /// Declares the three parameters in column order; the two strings are declared with size -1
        /// and the int id with 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@prod_image_profile_id", DbType.Int32, 0);
            BindParam(aTran, "@name", DbType.String, -1);
            BindParam(aTran, "@description", DbType.String, -1);
        }
        #endregion

        #region Marshal and Unmarshal Methods
        /// <summary>
        /// Writes the properties into parameter slots 0 to 2, in the order BindParams declared
        /// them.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, prod_image_profile_id);
            Marshal(aTran, 1, name);
            Marshal(aTran, 2, description);
        }

        /// <summary>
        /// Reads slots 0 to 2 straight into the backing fields, so unlike ObjectFactory it makes no
        /// SetProp calls.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_prod_image_profile_id, 0);
            Unmarshal(aTran, ref m_name, 1);
            Unmarshal(aTran, ref m_description, 2);
        }
        #endregion
        public static prod_image_profile[] RetrieveAll(Transaction aTran)
        {
            // Create and store the command object to be used in subsequent method calls
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            // Replaces any command already on the transaction, then fetches the script by
            // Namespace and the id set in the static constructor; ExecuteAndConstructArray runs it
            // and builds the array.
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(prod_image_profile.Namespace, prod_image_profile.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. A null value returns null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Formats the embedded template with the escaped name as {0} and the escaped description
        /// as {1}; string.Format renders a null argument as empty text. Fill then executes the
        /// script and returns its selected rows in a table named profileId.
        /// </summary>
        public static System.Data.DataTable CreateProfileInDatabase(Transaction dal_tran, string profileName, string profileDescription)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile.CreateProfileInDatabase.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = string.Format(SQLString, (object)EscapeSqlLiteral(profileName), (object)EscapeSqlLiteral(profileDescription));

            System.Data.DataTable dt_profileId = new DataTable("profileId");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            // dal_tran.CreateCommand returns the command used here, and the adapter's Fill
            // executes it as its SelectCommand.
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_profileId);
            return dt_profileId;
        }


        /// <summary>
        /// Runs the embedded FetchProfiles script unchanged, with no values inserted, and returns
        /// its rows in a table named profileResults.
        /// </summary>
        public static System.Data.DataTable FetchProfiles(Transaction dal_tran)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile.FetchProfiles.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = SQLString;

            System.Data.DataTable dt_profileResults = new DataTable("profileResults");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_profileResults);
            return dt_profileResults;
        }


        public static System.Data.DataTable FetchProfileForUserModule(Transaction dal_tran, string profile, string mod_identifier)
        {
            // Loads the FetchProfileForModule template; its name differs from the method's.
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_image_profile.FetchProfileForModule.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = SQLString;
            // String.Replace swaps every occurrence of the token. A null replacement removes the
            // token entirely, so a null profile or module identifier leaves an empty spot in the
            // SQL.
            sql = sql.Replace("{PROFILE_NAME}", EscapeSqlLiteral(profile));
            sql = sql.Replace("{MODULE_IDENTIFIER}", EscapeSqlLiteral(mod_identifier));


            System.Data.DataTable dt_profileResults = new DataTable("profileResults");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_profileResults);
            return dt_profileResults;
        }


        /// <summary>
        /// Lists analysed image combinations for one module. It fills {MODULE_IDENTIFIER} with the
        /// escaped identifier and replaces {WHERE_CLAUSE} with either a filter or nothing.
        /// </summary>
        public static System.Data.DataTable FetchAnalysedImageCombosForModule(Transaction dal_tran, string mod_identifier, bool only_show_loaded)
        {
            string stringResourceName = "BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_list_all_analysed_image_combos.sql";
            string SQLString = Resource.GetStringResource(stringResourceName);
            string sql = SQLString.Replace("{MODULE_IDENTIFIER}", EscapeSqlLiteral(mod_identifier));

            // Keeps a row only when the post_image os_id appears in snap_os_directory_filename.
            // The pre_image os_id must also appear there or be NULL, so a combination with no pre
            // image still passes.
            if (only_show_loaded)
            {
                sql = sql.Replace("{WHERE_CLAUSE}", "WHERE  post_image.os_id IN (SELECT DISTINCT os_id FROM snap_os_directory_filename)\r\n"
                    + "AND   (pre_image.os_id IN (SELECT DISTINCT os_id FROM snap_os_directory_filename) OR (pre_image.os_id IS NULL))");
            }
            else
            {
                // Removing the token leaves the query with no filter, so every combination for the
                // module is returned.
                sql = sql.Replace("{WHERE_CLAUSE}", "");
            }

            System.Data.DataTable dt_profileResults = new DataTable("profileResults");
            DbDataAdapter dbda = dal_tran.ProviderFactory.CreateDataAdapter();
            dbda.SelectCommand = dal_tran.CreateCommand();
            dbda.SelectCommand.CommandText = sql;
            dbda.Fill(dt_profileResults);
            return dt_profileResults;
        }

    }
}
