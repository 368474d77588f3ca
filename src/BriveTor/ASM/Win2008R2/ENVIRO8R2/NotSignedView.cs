/*
 * Row type and query for the unsigned files among a given set of DLL names, which
 * W2K8R2_APPINIT_001 calls once for each non-empty AppInit value.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer; 

namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    internal class NotSignedView : View<NotSignedView>
    {
        public int? _application_id = null;
        public String _long_filename;
        public String _target_path;
        public String _version;
        public long? _version_number = null;

        public NotSignedView()
            : base()
        { }

        #region ISchemaBinding Members
        /// <summary>
        /// Positional reads: the SQL resource must return application id, long file name, target
        /// path, version and a 64-bit version number in that order, with DBNull read as null.
        /// </summary>
        protected static NotSignedView ObjectFactory(Object[] aValues)
        {
            NotSignedView view_instance = new NotSignedView();

            view_instance._application_id = (aValues[0] == DBNull.Value) ? (int?)null : (int?)((int)aValues[0]);
            view_instance._long_filename = (aValues[1] == DBNull.Value) ? (String)null : (String)aValues[1];
            view_instance._target_path = (aValues[2] == DBNull.Value) ? (String)null : (String)aValues[2];
            view_instance._version = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
            view_instance._version_number = (long?)((aValues[4] == DBNull.Value) ? (long?)null : (long?)((long)aValues[4]));

            return view_instance;
        }

        protected static void BindParams(Transaction aTran)
        {}

        protected override void Marshal(Transaction aTran)
        { }
        protected override void Unmarshal(Transaction aTran)
        { }
		#endregion
		/// <summary>
		/// dlls is inserted as-is for {DLLS}, so it must already be SQL text such as
		/// 'a.dll','b.dll'; {APP_IDS} limits the result to the run's applications.
		/// </summary>
		public static NotSignedView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String dlls)
		{
            // Reset command object
            tran.CreateCommand();

			// Retrieve the unsigned files among the specified DLLs
			String sub_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.APPINIT_001_1.sql");
			sub_sql = sub_sql.Replace("{APP_IDS}", caller.ApplicationIDs);
			sub_sql = sub_sql.Replace("{DLLS}", dlls);
            tran.Cmd.CommandText = sub_sql;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            // Execute
			return NotSignedView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval); 
		}
    }
}
