/*
 * Provides a fixed placeholder string, named for when no SQL instances exist.
 */
namespace BriveTor.ASM.DataLayer.Common
{
    public class Globals
    {
        public static string NO_SQL_INSTANCES
        {
            get
            {
                return "... none found ...";
            }
        }
    }
}
