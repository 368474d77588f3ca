/*
 * Holds one deployed package installation as a flat record. It keeps package and installation ids
 * and names, version, source details, path and drive letter, command, grouping, a rationalization
 * state, and how many users and computers it targets. Properties are plain accessors: the earlier
 * ones are backed by named fields and the later ones are auto-properties. It carries no
 * [Serializable] attribute.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class DeployedPackage
    {
        #region " Member Variables "

        /// <summary>
        /// Package and installation ids are 64-bit, unlike the int ids used in most sibling
        /// objects.
        /// </summary>
        private long _package_id;
        private long _installation_id;
        private string _package;
        private string _installation;
        private string _version;
        private string _source_type;
        private string _path;
        /// <summary>
        /// Nullable, so a package with no drive letter holds null rather than some character. Null
        /// is the default.
        /// </summary>
        private char? _drive_letter;
        private string _manufacturer;
        private string _source;
        private string _instance;
        private string _instance_version;
        private string _command;
        /// <summary>
        /// Null until set, which keeps "no sticky application" distinct from an id of 0.
        /// </summary>
        private int? _sticky_application_id;
        /// <summary>
        /// Both counts default to 0 and are not checked for negative values.
        /// </summary>
        private int _targeted_users;
        private int _targeted_computers;

        #endregion " Member Variables "

        #region " Public Properties "

        public long PackageId
        {
            get { return _package_id; }
            set { _package_id = value; }
        }

        public long InstallationId
        {
            get { return _installation_id; }
            set { _installation_id = value; }
        }

        public string Package
        {
            get { return _package; }
            set { _package = value; }
        }

        public string Installation
        {
            get { return _installation; }
            set { _installation = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string SourceType
        {
            get { return _source_type; }
            set { _source_type = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public char? DriveLetter
        {
            get { return _drive_letter; }
            set { _drive_letter = value; }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public string InstanceVersion
        {
            get { return _instance_version; }
            set { _instance_version = value; }
        }

        public string Command
        {
            get { return _command; }
            set { _command = value; }
        }

        public int? StickyApplicationId
        {
            get { return _sticky_application_id; }
            set { _sticky_application_id = value; }
        }

        /// <summary>
        /// Auto-property with no named backing field; null until set.
        /// </summary>
        public string UniqueIdentifier
        {
            get; set;
        }

        public int TargetedUsers
        {
            get { return _targeted_users; }
            set { _targeted_users = value; }
        }

        public int TargetedComputers
        {
            get { return _targeted_computers; }
            set { _targeted_computers = value; }
        }

        /// <summary>
        /// A nullable Guid, null until assigned, so the grouping can be left unset.
        /// </summary>
        public Guid? GroupingId
        {
            get;
            set;
        }

        /// <summary>
        /// A byte, so values run from 0 to 255 and start at 0.
        /// </summary>
        public byte RationalizationState
        {
            get;
            set;
        }
        #endregion " Public Properties "
    }
}
