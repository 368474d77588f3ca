#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The driver packages (.inf files, with their content) of the applications that a signed catalog of the
    /// same application covers; the driver rules read each package's files from the inf.
    /// </summary>
    public class SignedDriverPackage : View<SignedDriverPackage>
    {
        #region members

        public int? _application_id = null;
        public string _filename;
        public byte[] _binary;

        #endregion

        #region marshalling

        protected static SignedDriverPackage ObjectFactory(object[] aValues)
        {
            SignedDriverPackage obj = new SignedDriverPackage();

            int idx = 0;

            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._binary = aValues[++idx] == DBNull.Value ? null : (byte[])aValues[idx];

            return obj;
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

        #endregion

        #region public methods

        public static SignedDriverPackage[] RetrieveSignedDriverPackages(Transaction tran, ReportDataGenerator caller)
        {
            SignedDriverPackage[] packages;
            lock (typeof(SignedDriverPackage))
            {
                // the driver rules of a run share the packages
                string key = typeof(SignedDriverPackage[]).FullName;
                if (caller.TryGetCachedData(key, out packages))
                    return packages;

                tran.CreateCommand();

                string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.drv.SignedDriverPackage.sql");
                tran.Cmd.CommandText = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandType = CommandType.Text;

                packages = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                caller.CacheData(key, packages);
                return packages;
            }
        }

        #endregion
    }
}
