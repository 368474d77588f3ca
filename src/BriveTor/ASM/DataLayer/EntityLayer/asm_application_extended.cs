/*
 * Loads application alias rows with a single SQL query and turns each row into an application
 * object paired with a product object. ReadApplicationAliases picks one of two embedded SQL
 * scripts, depending on whether any sticky IDs were passed. It fills the ID list into the query
 * text, runs it through QueryTable, then copies each row's columns into new objects. The private
 * constructor means instances can only be built inside this class. The sticky ID is set only by
 * ReadApplicationAliases, straight on its backing field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Represents an extended version of the standard ASM application.
    /// Adds the StickyApplicationID.
    /// </summary>
    public class asm_application_extended : asm_application
    {
        // Extended fields, not actually stored in the database
        private int _sticky_application_id;

        /// <summary>
        /// Hidden constructor, to enforce use of factory methods only.
        /// </summary>
        private asm_application_extended()
        {
        }

        /// <summary>
        /// Gets the sticky application ID.
        /// </summary>
        public int sticky_application_id
        {
            // Read-only outside the class; ReadApplicationAliases writes _sticky_application_id
            // directly for each row it reads.
            get { return _sticky_application_id; }
        }

        /// <summary>
        /// Reads the application aliases.
        /// 
        /// Only returns the application, but not the ticket, properties and files.
        /// </summary>
        public static List<Pair<asm_application_extended, fin_product>> ReadApplicationAliases(Transaction tran, List<int> sticky_ids)
        {
            // Sets up the transaction's command object before CommandText and CommandType are
            // assigned below.
            tran.CreateCommand();

            string sql = null;
            // An empty list selects the script that reads all aliases, so an empty filter means
            // "no filter" rather than "no rows".
            if (sticky_ids.Count > 0)
            {
                sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.read_some_application_aliases.sql");
                // The ID list is put into the script by text replacement of the {STICKY_IDS}
                // placeholder, so whatever BuildAppIDString returns becomes part of the SQL.
                sql = sql.Replace("{STICKY_IDS}", asm_application.BuildAppIDString(sticky_ids));
            }
            
            else
            {
                sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.read_all_application_aliases.sql");
            }
            
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // The query text is passed to QueryTable as well; if it returns no rows, the method
            // returns an empty list.
            DataTable result = QueryTable(tran, sql);

            // Loop through each of the rows and make new objects out of them
            List<Pair<asm_application_extended, fin_product>> results = new List<Pair<asm_application_extended, fin_product>>();
            // One application/product pair is built per row, in the order the rows come back.
            foreach (DataRow row in result.Rows)
            {
                asm_application_extended app = new asm_application_extended();
                // These are direct casts, so a DBNull in any column not guarded like import_error
                // below throws InvalidCastException and stops the whole read.
                app._sticky_application_id = (int) row["sticky_application_id"];
                app.application_id = (int) row["application_id"];
                app.captured_by_snapshot = (bool) row["captured_by_snapshot"];
                app.date_loaded = (DateTime)row["date_loaded"];
                // import_error, loaded_by and original_src_file map DBNull to an empty string, so
                // these properties are never null after this loop.
                app.import_error = (string)(row["import_error"] != DBNull.Value ? row["import_error"] : "");     // Strange workaround to make sure we do not get nulls.
                app.loaded_by = (string)(row["loaded_by"] != DBNull.Value ? row["loaded_by"] : "");
                app.manufacturer = (string)row["manufacturer"];
                app.package_code = (string)row["package_code"];
                app.product_code = (string)row["product_code"];
                app.product_name = (string)row["product_name"];
                app.source = (string)row["source"];
                app.original_src_file = (string)(row["original_src_file"] != DBNull.Value ? row["original_src_file"] : "");
                app.source_category_id = (int) row["source_category_id"];
                app.source_is_signed = (bool)row["source_is_signed"];
                app.system_cached_msi = (bool)row["system_cached_msi"];
                app.upgrade_code = (string)row["upgrade_code"];
                app.version = (string) row["version"];
                app.version_number = (long)row["version_number"];
                fin_product product = new fin_product();
                // A null product_id leaves the product fields at their defaults, but the product
                // object is still paired with the application. Callers get a non-null product
                // either way and must check product_id to tell the cases apart.
                if (row["product_id"] != DBNull.Value)
                {
                    product.product_id = (int)row["product_id"];
                    product.name = (string)row["real_product_name"];
                    product.manufacturer = (string)row["real_manufacturer"];
                    product.version_string = (string)row["real_version_string"];
                    product.version = (long)row["real_version_number"];
                    product.language = (int)row["prod_language"];
                    product.product_code = (string)row["prod_product_code"];
                    product.package_code = (string)row["prod_package_code"];

                }
                results.Add(new Pair<asm_application_extended, fin_product>(app, product));
            }
            return results;
        }


    }
}
