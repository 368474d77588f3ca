/*
 * Loads a named XML log document through LogFile.Load, inside one short transaction opened by
 * PermissionsServiceHelper for the caller's token.
 */
using System.IO;
using System.Xml;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Service;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Log File Admin
    /// </summary>
    public class LogFileAdmin
    {
        #region Public Methods

        public static void Load(string token, string log_name, XmlDocument file_data, string server, string database)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Short);

                // If LogFile.Load throws, CommitTran is skipped, and the using block still
                // disposes the helper.
                LogFile.Load(svc.Transaction, log_name, file_data);

                svc.CommitTran();
            }
        }
        #endregion

    }
}
