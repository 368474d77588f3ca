/*
 * Checks a role's privileges by reading its facilities from the role service, using the current
 * session token, on every call.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;

namespace BriveTor.ASM.Common.WebFacades
{
    public class RoleFacade : BaseFacade
    {

        static Facility[] _cachedfacilities;

        public static bool CheckRolePermission(int roleid, string[] PrivilegeNames)
        {
            Facility[] facilities = GetRoleFacilities(roleid);
            _cachedfacilities = facilities;

            if (facilities == null)
                return false;

            // Names are compared in upper case, so case is ignored. The first facility matching
            // any requested privilege returns true, and a null facility list returns false.
            foreach (Facility f in facilities)
                foreach (string priv in PrivilegeNames)
                    if (f.Name.ToUpper() == priv.ToUpper())
                        return true;

            return false;
        }

        public static Facility[] GetRoleFacilities( int roleId )
        {
        	Facility[] ret = WebServiceFactory.ASMRole.ReadFacilities( BaseFacade.Token, roleId );
        	return ret;
        }
    }
}
