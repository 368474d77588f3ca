/*
 * Runs the shared import_common SQL template, specialised for this view, and returns its rows as
 * import_2008r2_view objects. RetrieveCplFiles creates a command on the Transaction, substitutes
 * the caller's application IDs and a fixed function name, and returns the result of the inherited
 * AsynchExecuteAndConstructArray, to which it passes the caller's callback and poll interval.
 * Apart from that name, the query is the same as for the 2000, 2003 and 2008 views. ObjectFactory
 * assigns eleven positional values to the fields and turns DBNull into null. BindParams, Marshal
 * and Unmarshal have empty bodies.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules.Shared
{
 public class import_2008r2_view : View<import_2008r2_view>
 {
   public Nullable<Int32> _applicationId = null;
   public String _applicationfilename;
   public String _filepath;
   public String _fileversion;
   public String _usingfilename;
   public String _targetpath;
   public String _targetversion;
   public String _groupname;
   public String _productname;
   public String _manufacturer;
   public String _productversion;

   public import_2008r2_view() {}

   protected static import_2008r2_view ObjectFactory(object[] aValues)
   {
    //Create a new instance of ourselves and populate its public fields
    import_2008r2_view retView = new import_2008r2_view();
                       // Positions 0 through 10 map onto the fields in the order written, from
                       // application id to product version. Adding or reordering columns in the
                       // template requires matching changes here, otherwise values land in the
                       // wrong fields or a cast fails.
                       int i  = 0;    //value index
    // The value must be DBNull or a boxed Int32; any other type throws when unboxed.
    retView._applicationId   = ((aValues[i] == System.DBNull.Value) ? null : (Nullable<Int32>)aValues[i]);
    // Each string cast throws InvalidCastException on a non-string value that is not DBNull.
    retView._applicationfilename   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._filepath   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._fileversion   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._usingfilename   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._targetpath   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._targetversion   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._groupname   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._productname   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._manufacturer   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    retView._productversion   = ((aValues[++i] == System.DBNull.Value) ? null : (System.String)aValues[i]);
    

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
	
   public static import_2008r2_view[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
   {
    // Creates tran.Cmd; the assignments below depend on it.
    tran.CreateCommand(); 
    string sql = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.import_common.sql");
    // The caller's ID list is inserted as raw SQL text.
    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
    // Only this function name differs from the other views built on import_common.
    sql = sql.Replace("{OS_FUNC}", "snap_os_windows_server_2008R2");
    tran.Cmd.CommandText = sql;
    tran.Cmd.CommandType = System.Data.CommandType.Text;

    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null); 
   }
	
 }
}
