/*
 * Runs the SiteMap SQL resource for one sticky application id, substituting the id into the
 * {app_id} placeholder, and returns every result set as a table of a DataSet.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using System.Data;
using System.Data.Common;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    public class SiteMap
    {
        public DataSet GetDataSet(Transaction tran, int sticky_app_id)
        {
            #region Build query
            string query = GetQuery(sticky_app_id);
            #endregion

            #region Perform query
            DbDataAdapter getRecursiveAssetDependenciesDA = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();

            // The command is stored on the transaction's shared Cmd property, replacing any
            // command it held, and is then used as the adapter's select command.
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;

            getRecursiveAssetDependenciesDA.SelectCommand = tran.DBL_Transaction.Cmd;

            DataSet siteMap = new DataSet();

            getRecursiveAssetDependenciesDA.Fill(siteMap);
            #endregion

            return siteMap;
        }

        private string GetQuery(int app_sid)
        {
            string parameterisedGetAssetRecursiveDependsSQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.SiteMap.sql");

            // The integer id is inserted as its decimal text through plain text replacement.
            parameterisedGetAssetRecursiveDependsSQL = parameterisedGetAssetRecursiveDependsSQL.Replace("{app_id}", app_sid.ToString());

            return parameterisedGetAssetRecursiveDependsSQL;
        }
    }
}
