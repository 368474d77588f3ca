#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    /// <summary>
    /// A driver package (.inf file, with its text) of an application that installs unsigned driver files.
    /// </summary>
    public class UnsignedDriverPackage : View<UnsignedDriverPackage>
    {
        #region members

        public int? _application_id = null;
        public string _filename;
        public byte[] _binary;
        #endregion	

        #region marshalling

        protected static UnsignedDriverPackage ObjectFactory(object[] aValues)
        {
            UnsignedDriverPackage obj = new UnsignedDriverPackage();
        
            int idx = 0;
        
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._binary = aValues[++idx] == DBNull.Value ? null : (byte[])aValues[idx];
        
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
        public static UnsignedDriverPackage[] RetrieveUnsignedDriverPackages(Transaction tran, ReportDataGenerator caller)
        {
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.driver_packages.sql");
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
            strSQL = strSQL.Replace("{SIGNED}", "0");

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            return UnsignedDriverPackage.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
