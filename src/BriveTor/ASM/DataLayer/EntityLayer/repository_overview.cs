/*
 * Runs repository overview queries whose SQL text is held in embedded resources. GetDynamicColumns
 * runs its query on the caller's transaction and returns a typed table. AssessmentTableUnionStub
 * returns the stub's SQL text without running it.
 */
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public class repository_overview
    {
        public static RepositoryOverviewDataSet.DynamicColumnDataTable GetDynamicColumns(Transaction tran)
        {
            RepositoryOverviewDataSet.DynamicColumnDataTable result_table = new RepositoryOverviewDataSet.DynamicColumnDataTable();
            DbDataAdapter result_adapter = new SqlDataAdapter();

            DbCommand cmd = tran.CreateCommand();
            cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.repository_overview_get_dynamic_columns.sql");
            result_adapter.SelectCommand = cmd;

            // Fill opens and closes the connection itself if it is closed; a query with no rows
            // gives an empty table.
            result_adapter.Fill(result_table);
            return result_table;
        }

        public static string AssessmentTableUnionStub()
        {
            return Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.repository_overview_table_union_stub.sql");
        }
    }
}
