/*
 * Declares two ways to get a LicenseClient: from a string token or from an open Transaction.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Licensing.Client;

namespace BriveTor.ASM.Common.BusinessLogic
{
    public interface IProvideLicenseClients
    {
        LicenseClient GetLicenseClient(string token);

        LicenseClient GetLicenseClient(Transaction tr);
    }
}
