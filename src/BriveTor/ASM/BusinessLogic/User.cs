/*
 * Declares two internal helpers: ApplicationLicensing.Query, which takes a path and does nothing,
 * and LimitUsage, a plain holder of a limit and a usage count exposed through read-write
 * properties.
 */
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;

using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Licensing.Server;

namespace BriveTor.ASM.BusinessLogic
{
    internal class ApplicationLicensing
    {
        internal static void Query(string path)
        {
        }
    }

    internal class LimitUsage
    {
        private int _limit;
        private int _usage;

        public int limit { get { return _limit; } set { _limit = value; } }
        public int usage { get { return _usage; } set { _usage = value; } }




    }
}
