/*
 * Adds queue maintenance queries to prod_queue_item. The two Retrieve methods load SQL text from
 * embedded resources and fill a DataTable through a data adapter from the transaction's provider
 * factory. RetrieveProcessingQueue first fills placeholders in its template. The delete and
 * status-reset methods build a command on dal_tran.Cmd and run it through
 * DbReliableExecutor.ExecuteNonQuery, while GetQueuedFromTask relies on the entity's Lookup.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlClient;
  using BriveTor.ASM.Common;
  using BriveTor.ASM.DataLayer.BaseLayer;

  public partial class prod_queue_item
  {

  /// <summary>
  /// Select all queued tasks entered for diagnostic or development purposes
  /// </summary>
  public static DataTable RetrieveTaskQueue(Transaction dal_tran)
  {
    string sql_source = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_queue_item_tasks.sql");

    DbDataAdapter da_task_queue = dal_tran.ProviderFactory.CreateDataAdapter();

    // Use the command engine to create an SQL command from the script       
    da_task_queue.SelectCommand = dal_tran.CreateCommand();
    da_task_queue.SelectCommand.CommandText = sql_source; 

    DataTable dt_task_queue = new DataTable();
    da_task_queue.Fill(dt_task_queue);
    return dt_task_queue;
  }


  /// <summary>
  /// Builds the WHERE clause by text substitution into the resource template, so queue_name and
  /// item_status end up as quoted string literals rather than command parameters.
  /// </summary>
  public static DataTable RetrieveProcessingQueue(Transaction dal_tran, string queue_name, string item_status)
  {
    string sql_source = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_queue_item.sql");
    
    const string where_for_completely_specfied_query = @"WHERE     ([dbo].[prod_queue].name = '{%QUEUE_NAME%}' AND [dbo].[prod_queue_item_status].name = '{%ITEM_STATUS%}')";
    const string where_for_datawarehouse_queries = @"WHERE     ([dbo].[prod_queue].name = '{%QUEUE_NAME%}' )";
    
    // Change the where clause dependent on the parameters
    if( item_status.ToUpper() == "ALL")
    {
      // An item_status of "all" in any letter case, such as "All", keeps only the queue-name
      // filter. A null item_status throws from ToUpper before any query runs.
      sql_source = sql_source.Replace("{%INSERT_SNIPPET_HERE%}", where_for_datawarehouse_queries);
      sql_source = sql_source.Replace("{%QUEUE_NAME%}", EscapeSqlLiteral(queue_name));
    }
    else
    {
      // The snippet is inserted before its tokens are replaced, because {%QUEUE_NAME%} and
      // {%ITEM_STATUS%} only appear in the text once it is in place.
      sql_source = sql_source.Replace("{%INSERT_SNIPPET_HERE%}", where_for_completely_specfied_query);
      sql_source = sql_source.Replace("{%QUEUE_NAME%}", EscapeSqlLiteral(queue_name));
      sql_source = sql_source.Replace("{%ITEM_STATUS%}", EscapeSqlLiteral(item_status));
    }
    
    DbDataAdapter da_processing_queue = dal_tran.ProviderFactory.CreateDataAdapter();

    // Use the command engine to create an SQL command from the script       
    da_processing_queue.SelectCommand = dal_tran.CreateCommand();
    da_processing_queue.SelectCommand.CommandText = sql_source; 

    DataTable dt_processing_queue = new DataTable();
    da_processing_queue.Fill(dt_processing_queue);
    return dt_processing_queue;
  }

  /// <summary>
  /// Doubles each single quote so the value stays inside its '...' literal; for example, night's
  /// becomes night''s. Null stays null, and Replace then removes the token.
  /// </summary>
  private static string EscapeSqlLiteral(string value)
  {
    return value == null ? null : value.Replace("'", "''");
  }

  public static void DeleteCompletedItems(Transaction dal_tran)
  {
    string sql_source = 
      Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_queue_item_cleanup.sql");
    // Each maintenance method replaces dal_tran.Cmd with a new command before running it.
    dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
    dal_tran.Cmd.CommandText = sql_source;
    dal_tran.Cmd.CommandType = CommandType.Text;
	  DbReliableExecutor.ExecuteNonQuery(dal_tran);
  }

  public static void DeleteQueuedItem(Transaction dal_tran, int queue_item_id)
  {
    // queue_item_id is an int, so the concatenation adds only digits; for example, 42 gives "...
    // WHERE queue_item_id = 42".
    string sql_source =
	    "DELETE FROM dbo.prod_queue_item WHERE queue_item_id = " + queue_item_id;
    dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
    dal_tran.Cmd.CommandText = sql_source;
    dal_tran.Cmd.CommandType = CommandType.Text;
    DbReliableExecutor.ExecuteNonQuery(dal_tran);
  }

  public static void DeleteAllQueuedItems(Transaction dal_tran)
  {
    // There is no WHERE clause, so every row of the table is removed.
    string sql_source = "DELETE FROM dbo.prod_queue_item";
    dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
    dal_tran.Cmd.CommandText = sql_source;
    dal_tran.Cmd.CommandType = CommandType.Text;
	  DbReliableExecutor.ExecuteNonQuery(dal_tran);
  }

  public static bool GetQueuedFromTask(Transaction dal_tran, int task_id, out prod_queue_item queued_task)
  {
    queued_task = null;
    // Only task_id is set on the search instance before Lookup. If anything matches, the first
    // element of the returned array is chosen and true is returned; otherwise queued_task stays
    // null.
    prod_queue_item search = new prod_queue_item();
    search.task_id = task_id;
    prod_queue_item[] ObjectList = search.Lookup(dal_tran);
    if( ObjectList.Length > 0 )
    {
      queued_task = ObjectList[0];
      return true;
    }
    return false;
  }

  public static void OrphanAbandonedItems(Transaction dal_tran)
  {
    // Moves every item whose status is named 'processing' to the status named 'completed', looking
    // both ids up by name in prod_queue_item_status.
    string sql_source =
    "UPDATE dbo.prod_queue_item SET queue_item_status_id = (SELECT queue_item_status_id FROM dbo.prod_queue_item_status WHERE prod_queue_item_status.name = 'completed') " +
    "WHERE queue_item_status_id = (SELECT queue_item_status_id FROM dbo.prod_queue_item_status WHERE prod_queue_item_status.name = 'processing')";
    dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
    dal_tran.Cmd.CommandText = sql_source;
    dal_tran.Cmd.CommandType = CommandType.Text;
    DbReliableExecutor.ExecuteNonQuery(dal_tran);
  }

  }
}
