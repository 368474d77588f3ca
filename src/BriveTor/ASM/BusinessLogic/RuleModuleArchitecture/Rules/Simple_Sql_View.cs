/*
 * Runs caller-supplied SQL text on a transaction through View's asynchronous execute, and
 * ObjectFactory wraps an array of values in the DataObjects of a new SimpleSqlView. Marshal and
 * Unmarshal do nothing, so no columns are mapped to fields.
 */
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
  /// <summary>
  /// View class for a simple Sql query
  /// </summary>
  public class SimpleSqlView : View<SimpleSqlView>
  {
    public object[] DataObjects;

    public SimpleSqlView()
    {
    }
    
    protected static SimpleSqlView ObjectFactory(object[] aValues)
    {
      return new SimpleSqlView() { DataObjects = aValues };
    }

    protected static void BindParams(Transaction aTran)
    {
    }

    protected override void Marshal(Transaction aTran)
    {
      // Nothing to do
      return;
    }

    protected override void Unmarshal(Transaction aTran)
    {
      // Nothing to do
      return;
    }

    /// <summary>
    /// A new command is created on tran before its text is set, and the caller's callback and poll
    /// interval are handed to the asynchronous execute.
    /// </summary>
    public static SimpleSqlView[] PerformQuery(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, IReportDataGenerator caller, string sql_query)
    {
      tran.CreateCommand();
      tran.Cmd.CommandText = sql_query;
      tran.Cmd.CommandType = CommandType.Text;

      return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
    }
  }
}
