#region Using Directives

using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data;

#endregion
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class fin_fingerprint_file
    {
        #region Named SQL queries
        /// <summary>
        /// Retrieves all files belonging to fingerprint with id fingerprint_id.
        /// </summary>
        public static DataTable SelectMyFiles(Transaction tran, int fingerprint_id)
        {
            // retrieve all files that belong to a fingerprint
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint_file.files.sql");
            // The resource must contain {FINGERPRINT_ID}. Without it, Replace leaves the text
            // unchanged and the query is not narrowed to this fingerprint. The id goes in as
            // decimal text.
            sql = sql.Replace("{FINGERPRINT_ID}", fingerprint_id.ToString());

            return fin_fingerprint_file.QueryTable(tran, sql);
        }
        #endregion

    }
}
