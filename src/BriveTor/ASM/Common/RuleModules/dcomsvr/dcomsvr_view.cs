#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.dcomsvr
{
    using System;
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    public class dcomsvr_view : View<dcomsvr_view>
    {
        #region members

        public string _component;
        public string _type;
        public string _detail;

        public int? _application_id = null;

        #endregion
        #region constructors

        public dcomsvr_view()
        {
        }

        #endregion

        #region marshalling

        protected static dcomsvr_view ObjectFactory(object[] aValues)
        {
            dcomsvr_view obj = new dcomsvr_view();

            int idx = 0;

            // Values are read by position, so they must follow the select list of dcomsvr.sql:
            // application id, component, type, detail. DBNull becomes null.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._component = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._type = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._detail = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

            return obj;
        }

        protected static void BindParams(Transaction aTran)
        {
        }

        #endregion

        #region validation

        protected override void Marshal(Transaction aTran)
        {
        }

        protected override void Unmarshal(Transaction aTran)
        {
        }

        #endregion

        #region public methods

        // the DCOM servers the applications register
        public static dcomsvr_view[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
        {
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.dcomsvr.dcomsvr.sql");
            // The ID list is spliced into the SQL text. BindParams binds nothing.
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            // Runs the query with the caller's executing callback and poll interval.
            return dcomsvr_view.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
