using System;
using System.DirectoryServices;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// The application pool settings the BriveTor site needs under IIS 6: never idle out, no pinging and no
    /// periodic recycling. The checks read the metabase, the fixes set it through adsutil (see IIS).
    /// </summary>
    public static class IIS6
    {
        public static bool CheckIdleTimeOut(string appPoolName)
        {
            // IdleTimeout is in minutes and 0 keeps the pool from shutting down when idle.
            // Convert.ToInt32 of a null value gives 0, so an unset property also passes.
            return Convert.ToInt32(GetAppPoolProperty(appPoolName, "IdleTimeout")) == 0;
        }

        public static bool SetIdleTimeOut(string appPoolName)
        {
            return IIS.IIS6SetIdleTimeout(appPoolName);
        }

        public static bool CheckPing(string appPoolName)
        {
            // Convert.ToBoolean of a null value gives false, so an unset property counts as
            // pinging disabled.
            return !Convert.ToBoolean(GetAppPoolProperty(appPoolName, "PingingEnabled"));
        }

        public static bool SetPing(string appPoolName)
        {
            return IIS.IIS6DisableAppPoolPing(appPoolName);
        }

        public static bool CheckAppPoolRecycling(string appPoolName)
        {
            // PeriodicRestartTime is in minutes; 0 turns off time-based recycling.
            return Convert.ToInt32(GetAppPoolProperty(appPoolName, "PeriodicRestartTime")) == 0;
        }

        public static bool SetAppPoolRecycling(string appPoolName)
        {
            return IIS.IIS6DisableAppPoolRecycling(appPoolName);
        }

        private static object GetAppPoolProperty(string appPoolName, string property)
        {
            // The path is the pool's node in the IIS metabase; an unknown pool name surfaces as an
            // exception on reading Properties.
            using (DirectoryEntry pool = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/" + appPoolName))
            {
                return pool.Properties[property].Value;
            }
        }
    }
}
