using System;
using System.Collections.Generic;
using System.Data;

namespace BriveTor.ASM.Common.Reporting
{
    /// <summary>
    /// App detail report DataSet wrapper class
    /// </summary>
    public class AppDetailDataSetWrapper
    {
        public AppDetailDataSetWrapper(bool is_web_module, DataSet set)
        {
            this.is_web_module = is_web_module;
            this.DataSet = set;
        }

        /// <summary>
        /// Returns the main App detail reports DataSet
        /// </summary>
        public DataSet DataSet { get; set; }
        /// <summary>
        /// Returns the Module/App detail DataTable which contains the module list
        /// </summary>
        public DataTable ModulesTable { get { return DataSet.Tables["Module"]; } }
        /// <summary>
        /// Returns the Rules DataTable
        /// </summary>
        public DataTable RulesTable { get { return DataSet.Tables["Rules"]; } }
        /// <summary>
        /// Returns the Attributes table
        /// </summary>
        public DataTable AttributesTable { get { return DataSet.Tables["Attributes"]; } }
        /// <summary>
        /// Returns the Application table
        /// </summary>
        public DataTable ApplicationTable { get { return DataSet.Tables["Application"]; } }
        /// <summary>
        /// Returns the PageReference tables as a List
        /// </summary>
        public List<DataTable> PageRefTables
        {
            get
            {
                // Get the table index for the attributes
                int index = DataSet.Tables.IndexOf(AttributesTable);
                // Create the list
                List<DataTable> ref_tables = new List<DataTable>();
                // Go through the detail tables to figure out which ones we need
                for (int i = 0; i < DetailTables.Count; i++)
                {
                    // Page reference tables must sit right after the Attributes table, one per
                    // detail table. With Attributes at index 7 and three detail tables, this takes
                    // tables 8, 9 and 10.
                    ref_tables.Add(DataSet.Tables[index + 1 + i]);
                }
                return ref_tables;
            }
        }
        /// <summary>
        /// Gives the total web page count for a given StickyAppID
        /// </summary>
        /// <param name="sticky_app_id"></param>
        /// <returns></returns>
        public int GetTotalWebPageCount(int sticky_app_id)
        {
            // Find the table that shows total page counts
            DataTable target_table = DataSet.Tables[DataSet.Tables.Count - 1];
            // Look through the rows
            foreach (DataRow row in target_table.Rows)
            {
                // Column 0 must hold a boxed int, since this cast unboxes it. The first matching
                // row wins.
                if ((int)(row[0]) == sticky_app_id)
                {
                    // Column 1 is parsed from its string form.
                    return Convert.ToInt32(row[1].ToString());
                }
            }
            // An app with no row in the totals table counts as zero pages.
            return 0;
        }
        /// <summary>
        /// Returns the detail dataset tables
        /// </summary>
        public List<DataTable> DetailTables
        {
            get
            {
                int end_index = DataSet.Tables.IndexOf("Module");
                List<DataTable> detail_tables = new List<DataTable>();
                // Table 0 and the "Module" table are left out; only the tables strictly between
                // them count. If there is no "Module" table, IndexOf gives -1 and the list is
                // empty. For example, "Module" at index 4 gives tables 1, 2 and 3.
                for (int i = 1; i < end_index; i++)
                {
                    detail_tables.Add(DataSet.Tables[i]);
                }
                return detail_tables;
            }
        }
        /// <summary>
        /// Set to true if we are working with a web module  
        /// </summary>
        public bool is_web_module { get; set; }
    }
}
