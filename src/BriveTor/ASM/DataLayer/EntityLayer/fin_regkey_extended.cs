/*
 * Finds a registry key row by path and value, inserting it when none exists, so the caller gets a
 * fin_regkey for the pair in either case.
 */
#region Using Directives

using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.Common;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class fin_regkey
	{
        public static void CreateOrRetrieve(Transaction tran, string path, string value, out fin_regkey db_regkey)
        {
            // Starts a new command on the transaction, so only the two parameters added below are
            // sent with the resource script.
            tran.Cmd = tran.CreateCommand();
      			tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.fin_regkey.create_or_retrieve.sql");

            DbParameter dbParam_path = tran.Cmd.CreateParameter();
            dbParam_path.ParameterName = "@path";
            dbParam_path.Direction = ParameterDirection.Input;
            dbParam_path.DbType = DbType.String;
            dbParam_path.Size = 512;
            dbParam_path.Value = path;
            tran.Cmd.Parameters.Add(dbParam_path);

            DbParameter dbParam_value = tran.Cmd.CreateParameter();
            dbParam_value.ParameterName = "@value";
            dbParam_value.Direction = ParameterDirection.Input;
            dbParam_value.DbType = DbType.String;
            dbParam_value.Size = 512;
            dbParam_value.Value = value;
            tran.Cmd.Parameters.Add(dbParam_value);

            fin_regkey[] dbRegKeys = fin_regkey.ExecuteAndConstructArray(tran);
            // When several rows come back only the first is used; the out parameter is assigned on
            // both branches.
            if (dbRegKeys.Length > 0)
            {
                // retrieved existing entry
                db_regkey = dbRegKeys[0];
            }
            else
            {
                // create new
                db_regkey = new fin_regkey();
                // The new object gets only path and value through their setters, which record both
                // with SetProp, before Create is passed the same transaction used for the lookup.
                db_regkey.path = path;
                db_regkey.value = value;

                // put the new object in the database
                db_regkey.Create(tran);
            }
            

        }

    }
}
