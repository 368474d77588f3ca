/*
 * Enforces a lockdown that refuses to run a license server on a virtualised machine.
 * GetLockdownErrors returns null when VMI's IV check is false and an error message otherwise. The
 * install-id check applies that lockdown first and only then defers to
 * VirtualizableServerLockdown.
 */
using System;
using BriveTor.ASM.Licensing.Server;
using ASM_SS;

namespace BriveTor.ASM.Licensing.Server
{
    class PhysicalOnlyServerLockdown : IServerLockdown
    {
        public string GetLockdownErrors
        {
            get
            {
                VMI virt_driver = new VMI();
                if (!virt_driver.IV())
                {
                    return null;
                }
                return @"The License is only valid for use by a License Server that is running on a physical (non-virtualised) machine.";
            }
        }



        public string GetInstallIDErrors(string install_id)
        {
            // On a virtualised host the lockdown message is returned and the install id is never
            // examined.
            string error = this.GetLockdownErrors;
            if (!String.IsNullOrEmpty(error))
            {
                return error;
            }
            return VirtualizableServerLockdown.InternalIsValidInstallId(install_id);
        }

        public string GetMachineId()
        {
            return VirtualizableServerLockdown.InternalGetMachineId();
        }



    }
}
