/*
 * Records a product as detected and an alias it may be shown as. Each side has a product name, a
 * manufacturer and a version held both as a long and as a string. File and registry-key counts and
 * a sticky application id sit alongside. All members are plain get/set pairs. Nothing derives one
 * version form from the other or falls back from alias values to real ones.
 */
using System;
using BriveTor.ASM.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Fingerprint : DefaultEntityBase
    {
        private string _source;
        private string _product_name;
        private string _manufacturer;
        /// <summary>
        /// Set independently of _version_string, so assigning RealVersionString does not update
        /// this number.
        /// </summary>
        private long _version_number;
        private string _version_string;
        /// <summary>
        /// Both counts are 0 until assigned.
        /// </summary>
        private Int32 _files;
        private Int32 _regkeys;

        private string _alias_product_name;
        private string _alias_manufacturer;
        private long _alias_version_number;
        private string _alias_version_string;
        /// <summary>
        /// Exposed as StickyApplicationID; it is 0 until set, with no separate flag to show whether
        /// an id was ever assigned.
        /// </summary>
        private Int32 _stick_application_id;

        public String Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public String RealProductName
        {
            get { return _product_name; }
            set { _product_name = value; }
        }

        public String RealManufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        public String RealVersionString
        {
            get { return _version_string; }
            set { _version_string = value; }
        }

        public long RealVersionNumber
        {
            get { return _version_number; }
            set { _version_number = value; }
        }

        public int Files
        {
            get { return _files; }
            set { _files = value; }
        }

        public int RegKeys
        {
            get { return _regkeys; }
            set { _regkeys = value; }
        }

        public int StickyApplicationID
        {
            get { return _stick_application_id; }
            set { _stick_application_id = value; }
        }

        public String AliasProductName
        {
            get { return _alias_product_name; }
            set { _alias_product_name = value; }
        }

        public String AliasManufacturer
        {
            get { return _alias_manufacturer; }
            set { _alias_manufacturer = value; }
        }

        public long AliasVersionNumber
        {
            get { return _alias_version_number; }
            set { _alias_version_number = value; }
        }

        public String AliasVersionString
        {
            get { return _alias_version_string; }
            set { _alias_version_string = value; }
        }
    }
}
