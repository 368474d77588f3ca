#region Using Directives

using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data;

#endregion
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class fin_fingerprint_regkey
    {
        #region Named SQL queries
        /// <summary>
        /// Retrieves all registry keys belonging to fingerprint with id fingerprint_id.
        /// </summary>
        public static DataTable SelectMyRegKeys(Transaction tran, int fingerprint_id)
        {
            // retrieve all registry keys that belong to a fingerprint
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.fin_fingerprint_regkey.regkeys.sql");
            // The placeholder {FINGERPRINT_ID} must appear in the resource text. If it is missing,
            // the query runs without this fingerprint's id. The integer is inserted as plain
            // decimal digits.
            sql = sql.Replace("{FINGERPRINT_ID}", fingerprint_id.ToString());

            return fin_fingerprint_file.QueryTable(tran, sql);
        }
        #endregion

    }
}
