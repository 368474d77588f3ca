/*
 * Carries one rule module's data: name, description, product name, version, assembly name, raw
 * image bytes, active, licensed, open-query and tech-preview flags, processing history, release
 * notes, validity dates, company details and a token. SerializationFlagsEnum gives bit flags for
 * naming sets of module data, which callers combine with OR. Every property is a plain field
 * accessor with no checks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class RuleModule : DefaultEntityBase
    {
        [Flags]
        public enum SerializationFlagsEnum
        {
            /// <summary>
            /// Each value is a distinct power of two, so members combine by OR without overlap; for
            /// example RuleDefinitions | RuleModuleActions is 5, and HasFlag(RuleModuleActions) is
            /// true for it. There is no named zero member, so an empty set is
            /// (SerializationFlagsEnum)0.
            /// </summary>
            RuleDefinitions = 1,
            RuleModuleActions = 4,
            RuleModuleCustomisations = 8,
            RuleModuleCalculatorProperties = 16
        }

        private bool _openquery;
        public bool OpenQuery
        {
            get { return _openquery; }
            set { _openquery = value; }
        }

        private bool _techpreview;
        public bool TechPreview
        {
            get { return _techpreview; }
            set { _techpreview = value; }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _ProductName;

        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }

        private string _version;

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private string _assembly_name;

        public string AssemblyName
        {
            get { return _assembly_name; }
            set { _assembly_name = value; }
        }

        /// <summary>
        /// The array is returned by reference, not copied, so changing the bytes of the returned
        /// array changes the module's stored icon; the same holds for GroupIcon and Image.
        /// </summary>
        private byte[] _icon;

        public byte[] Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        private byte[] _groupIcon;

        public byte[] GroupIcon
        {
            get { return _groupIcon; }
            set { _groupIcon = value; }
        }


        private byte[] _image;

        public byte[] Image
        {
            get { return _image; }
            set { _image = value; }
        }


        private bool _active;

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        private bool _licensed;

        public bool Licensed
        {
            get { return _licensed; }
            set { _licensed = value; }
        }

        /// <summary>
        /// Non-nullable, so a module whose processing time was never set reads DateTime.MinValue
        /// instead of null.
        /// </summary>
        private DateTime _last_processing;

        public DateTime LastProcessingTime
        {
            get { return _last_processing; }
            set { _last_processing = value; }
        }

        private string _last_processing_user;

        public string LastProcessingUser
        {
            get { return _last_processing_user; }
            set { _last_processing_user = value; }
        }
        
        
        private string _release_notes;

        public string ReleaseNotes
        {
            get { return _release_notes; }
            set { _release_notes = value; }
        }

        /// <summary>
        /// Startdate and Expiry are independent; nothing here checks that Expiry falls after
        /// Startdate or compares either with the current time, and Licensed is a separate flag not
        /// derived from them.
        /// </summary>
        private DateTime _startdate;

        public DateTime Startdate
        {
            get { return _startdate; }
            set { _startdate = value; }
        }

        private DateTime _expiry;

        public DateTime Expiry
        {
            get { return _expiry; }
            set { _expiry = value; }
        }

        private string _company;

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        private string _address;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        private string _token;

        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private bool _Stack;

        public bool Stack
        {
            get { return _Stack; }
            set { _Stack = value; }
        }

        
  
    }

}
