/*
 * Deletes install-file rows for one environment and a set of application ids, running an embedded
 * SQL script after its placeholders are filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class env_environment_install_file
    {
        public static void DeleteByEnvApplicationID(Transaction tran, int env_id, IEnumerable<int> app_ids)
        {
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.env_environment_install_file.sql");
            tran.Cmd.CommandText = env_environment_install_component.ReplaceAppIDs(sql, app_ids);
            tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{ENV_ID}", env_id.ToString());
            tran.Cmd.CommandType = CommandType.Text;
            // The affected-row count is dropped, so callers cannot tell how many rows were
            // deleted.
            tran.Cmd.ExecuteNonQuery();
        }
    }
}
