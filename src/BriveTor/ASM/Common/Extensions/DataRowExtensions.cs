/*
 * Filters a table's rows to those that have a value in the application_group_id_static column.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BriveTor.ASM.Common.Extensions
{
    public static class DataRowExtensions {
        public static IEnumerable<DataRow> GetRowsWithAppGroupId(this DataRowCollection collection) {
            // Drops rows that hold DBNull. Evaluation is deferred, so a table without that column
            // makes the indexer throw only when the sequence is enumerated.
            return collection.OfType<DataRow>().Where(r => !(r["application_group_id_static"] == System.DBNull.Value));
        }
    }
}
