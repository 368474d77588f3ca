using System;

namespace BriveTor.LanroNia.Scripting
{
    /// <summary>
    /// The application an action script runs on (handed to the script's AppDomain with the ScriptParams)
    /// </summary>
    [Serializable]
    public class ApplicationDetails
    {
        /// <summary>
        /// Passed as app_sid when a report is saved.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string Version { get; set; }
        public string SourcePath { get; set; }
        public string InstallCommand { get; set; }
        public string InstallWrkDir { get; set; }
        /// <summary>
        /// When set, written as the InstallDriveLetter attribute of the FileCommand. When null, the
        /// attribute is left out.
        /// </summary>
        public char? MapUNCPath { get; set; }
    }
}
