using System;
using System.Data;
using System.Data.Sql;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Looks for the SQL Server instances on the network (SQL Browser) and lists them; OK returns them
    /// in SQLInstances (server name, instance name, ...).
    /// </summary>
    public class FormFindSQLInstances : FormLookupList
    {
        public FormFindSQLInstances()
            : base("Find SQL Server instances", "Looking for SQL Server instances...", "The SQL Server instances could not be listed: ")
        {
        }

        /// <summary>
        /// The instances found
        /// </summary>
        public DataTable SQLInstances { get; private set; }

        protected override object LookUp()
        {
            return SqlDataSourceEnumerator.Instance.GetDataSources();
        }

        protected override string List(object found)
        {
            SQLInstances = (DataTable)found;
            foreach (DataRow row in SQLInstances.Rows)
            {
                // Column 0 holds the server and column 1 the instance. A default instance has
                // DBNull in column 1 and is listed by server alone, e.g. "SRV1" rather than
                // "SRV1\SQLEXPRESS".
                lstItems.Items.Add(DBNull.Value == row[1] ? row[0] : row[0] + "\\" + row[1]);
            }
            // OK is enabled even when no rows came back, so confirming can return an empty table.
            btnOK.Enabled = true;
            return string.Format("{0} SQL Server instance(s) found", SQLInstances.Rows.Count);
        }
    }
}
