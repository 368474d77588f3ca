/*
 * Runs the javaexe_i001 query, loaded as a named string resource, for the caller's applications
 * and returns its rows as java_exe_i001_view objects. RetrieveCplFiles creates a command, puts the
 * caller's application IDs into the text, and passes it to the inherited
 * AsynchExecuteAndConstructArray with the caller's callback and poll interval. ObjectFactory reads
 * five positional values into the five public fields and turns DBNull into null. No parameters are
 * bound and the marshal hooks do nothing.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules.Shared
{
 public class java_exe_i001_view : View<java_exe_i001_view>
 {
   public Nullable<Int32> _application_id = null;
   public String _file_name;
   public String _file_path;
   public String _file_version;
   public String _uses_import;

   public java_exe_i001_view() {}

   protected static java_exe_i001_view ObjectFactory(object[] aValues)
   {
    //Create a new instance of ourselves and populate its public fields
    java_exe_i001_view retView = new java_exe_i001_view();
                       // Values are read in order from index 0 (application id) to index 4
                       // (import), so the query's first five columns must appear in this order;
                       // any extra values are ignored, and a shorter array throws
                       // IndexOutOfRangeException.
                       int i  = 0;    //value index
    // Unboxing accepts only a boxed Int32; a boxed Int64, for example, throws
    // InvalidCastException.
    retView._application_id   = ((aValues[i] == System.DBNull.Value) ? null : (Nullable<Int32>)aValues[i]);
    retView._file_name   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._file_path   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._file_version   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._uses_import   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    

    return retView;
   }

   protected static void BindParams(Transaction aTran)
   {
   }

   protected override void Marshal(Transaction aTran)
   {
   }

   protected override void Unmarshal(Transaction aTran)
   {
   }
	
   public static java_exe_i001_view[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
   {
    // Has to run before tran.Cmd is set below.
    tran.CreateCommand(); 
    string sql = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.javaexe_i001.sql");
    // Plain replacement of {APP_IDS} with the caller's ID text; if the placeholder is absent, the
    // SQL is unchanged.
    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
    tran.Cmd.CommandText = sql;
    tran.Cmd.CommandType = System.Data.CommandType.Text;

    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null); 
   }
	
 }
}
