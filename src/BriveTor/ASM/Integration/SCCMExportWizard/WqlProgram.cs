/*
 * Wraps one program of a package read from WMI. Its identifying fields and command line come back
 * as strings by calling ToString on each raw property value, so a field's text is exactly what the
 * WMI object holds.
 */
using System.Collections.Generic;
using WbemScripting;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlProgram : WqlObject
    {
        private List<string> wmiProperties = new List<string>() { 
            "ActionInProgress",
            "ApplicationHierarchy",
            "CommandLine",
            "Comment",
            "DependentProgram",
            "Description",
            "DeviceFlags",
            "DiskSpaceReq",
            "DriveLetter",
            "Duration",
            "ExtendedData[]",
            "ExtendedDataSize",
            "Icon[]",
            "IconSize",
            "ISVData[]",
            "ISVDataSize",
            "PackageID",
            "ProgramFlags",
            "ProgramName",
            "RemovalKey",
            "Requirements",
            "SupportedOperatingSystems[]",
            "WorkingDirectory"
        };

        public WqlProgram(SWbemObject obj) : base(obj)
        {
            // Nothing
        }

        /// <summary>
        /// Combines package ID and program name with a colon, e.g. package P0100012 with program
        /// Install gives P0100012:Install. Programs with the same name in different packages
        /// therefore get different IDs.
        /// </summary>
        public string ProgramID
        {
            get { return (this["PackageID"].ToString() + ":" + this["ProgramName"].ToString()); }
        }

        public string PackageID
        {
            get { return (this["PackageID"].ToString()); }
        }

        public string ProgramName
        {
            get { return (this["ProgramName"].ToString()); }
        }

        public string CommandLine
        {
            get { return (this["CommandLine"].ToString()); }
        }

        public string DriveLetter
        {
            get { return (this["DriveLetter"].ToString()); }
        }
    }
}
