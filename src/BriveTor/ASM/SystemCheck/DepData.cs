using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Loads the deprecated-API data (the deltas between the system OS images) into the database
    /// </summary>
    public static class DepData
    {
        /// <summary>
        /// The file is the data set of the dep_ tables (dep_directory, dep_delta, dep_delta_directory_filename,
        /// dep_delta_directory_filename_function, ...) as XML, under the root element dep_data. Each of its
        /// tables is copied into the table of the same name, keeping the ids, in the file's order.
        /// </summary>
        /// <param name="connection">An open connection to the database</param>
        /// <param name="file">The uncompressed data file</param>
        /// <param name="currentDBMappings">The system deltas the database holds (pre-image product to post-image products)</param>
        public static void Process(SqlConnection connection, string file, Dictionary<string, List<string>> currentDBMappings)
        {
            // The mappings are only counted for the log here.
            Logger.AppendToLogFile(string.Format("Loading deprecated data over {0} existing system delta(s)", currentDBMappings.Count), TraceLevel.Info);
            DataSet data = new DataSet();
            // The DataSet starts with no schema, so its tables and columns come from the file
            // alone: an inline schema if it has one, otherwise inferred from the elements.
            data.ReadXml(file);
            foreach (DataTable table in data.Tables)
            {
                // KeepIdentity writes the ids from the file instead of letting the database
                // generate them, so references between the tables still match. No transaction is
                // passed, so tables already copied stay if a later one fails.
                using (SqlBulkCopy copy = new SqlBulkCopy(connection, SqlBulkCopyOptions.KeepIdentity, null))
                {
                    copy.DestinationTableName = "[dbo].[" + table.TableName + "]";
                    foreach (DataColumn column in table.Columns)
                    {
                        // Columns are mapped by name, so their order in the file does not matter,
                        // but each column in the file must exist in the target table.
                        copy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                    }
                    copy.WriteToServer(table);
                }
            }
        }
    }
}
