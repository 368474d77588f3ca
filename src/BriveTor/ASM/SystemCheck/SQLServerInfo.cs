/*
 * Holds a fixed snapshot of a SQL Server instance's version string, edition, product level, and
 * default data and log folders, and decides whether that instance is supported. Each read of the
 * major or minor number parses it again from the dotted version string. IsVersionSupported
 * combines those numbers with the edition and product level.
 */
namespace BriveTor.ASM.SystemCheck
{
    using System.Collections.Generic;
    using System.Linq;

    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common;

    public class SQLServerInfo
    {
        private string version;
        private string productLevel;
        private string edition;
        private string defaultdatadirectory;
        private string defaultlogdirectory;

        public int MajorVersion
        {
            get { return GetVersion(this.version, 0); }
        }

        public int MinorVersion
        {
            get { return GetVersion(this.version, 1); }
        }

        public string Version
        {
            get { return this.version; }
        }

        public string ProductLevel
        {
            get { return this.productLevel; }
        }

        public string Edition
        {
            get { return this.edition; }
        }

        public string DefaultDataDirectory
        {
            get { return this.defaultdatadirectory; }
        }

        public string DefaultLogDirectory
        {
            get { return this.defaultlogdirectory; }
        }

        public SQLServerInfo(string version, string edition, string productLevel, string defaultdatadirectory, string defaultlogdirectory)
        {
            this.version = version;
            this.productLevel = productLevel;
            this.edition = edition;
            this.defaultdatadirectory = defaultdatadirectory;
            this.defaultlogdirectory = defaultlogdirectory;
        }

        /// <summary>
        /// Returns the dotted part at index skip. For "10.50.1600.1", skip 0 gives 10 and skip 1
        /// gives 50. A null or empty version gives 0, and a part that is not an integer makes
        /// int.Parse throw.
        /// </summary>
        private static int GetVersion(string version, int skip)
        {
            int resultingVersion = 0;
            if (!string.IsNullOrEmpty(version))
                resultingVersion = int.Parse(version.Split('.').Skip(skip).First());
            
            return resultingVersion;
        }

        /// <summary>
        /// Traced cases: 9.x at a level other than SP1 or SP2 is supported unless the edition
        /// contains "Express", and 10.0 also needs a non-Express edition. 10.50 and any major above
        /// 10 are supported whatever the edition. A 9.x at SP1 or SP2 skips the first branch, fails
        /// every later test and returns false, as does anything below 9.
        /// </summary>
        public static bool IsVersionSupported(SQLServerInfo info)
        {
            if (info.MajorVersion == 9 && !info.ProductLevel.IsIn(new List<string> { "SP1", "SP2" }))
            {
                if(!info.Edition.Contains("Express"))
                    return true;                
            }
            else if (info.MajorVersion == 10 && info.MinorVersion == 0)
            {
                if(!info.Edition.Contains("Express"))
                    return true;
            }
            else if (info.MajorVersion == 10 && info.MinorVersion == 50)
                return true;
            else if (info.MajorVersion > 10)
                return true;

            return false;
        }
    }
}
