/*
 * Holds the transaction id the server returns from a reservation, so it can later be committed or
 * rolled back.
 */
using BriveTor.ASM.Licensing.Server;

namespace BriveTor.ASM.Licensing.Client
{
    public class LicenseTransaction
    {
        LicenseTransactionId _id;

        public LicenseTransaction(LicenseTransactionId id)
        {
            _id = id;
        }

        public LicenseTransactionId Id
        {
            get { return _id; }
        }
    }
}
