/*
 * Describes one attribute definition. It holds a numeric id and unique identifier, a name, a data
 * type and an optional pick list. It also has system, module-dependent and locked flags, flags for
 * each view it appears in, and a sort order. Every member is a plain get/set, so nothing ties
 * PickListId to Datatype or keeps Order values unique.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class SingleAttribute
    {
        private int _attribute_id;
        private string _unique_identifier;
        private bool _isSystem;
        private string _name;
        private AttributeDataType _datatype;
        private bool _module_dependant;

        public int AttributeID
        {
            get { return _attribute_id; }
            set { _attribute_id = value; }
        }

        public string UniqueIdentifier
        {
            get
            {
                return _unique_identifier;
            }
            set
            {
                _unique_identifier = value;
            }
        }

        public bool IsSystem
        {
            get
            {
                return _isSystem;
            }
            set
            {
                _isSystem = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public AttributeDataType Datatype
        {
            get
            {
                return _datatype;
            }
            set
            {
                _datatype = value;
            }
        }

        /// <summary>
        /// Nullable; an attribute with no pick list reads null.
        /// </summary>
        public int? PickListId { get; set; }
         
        public bool ModuleDependant
        {
            get
            {
                return _module_dependant;
            }
            set
            {
                _module_dependant = value;
            }
        }

        /// <summary>
        /// Every bool member defaults to false and Order defaults to 0 until set.
        /// </summary>
        public bool Locked { get; set; }

        public bool ShowInApplist { get; set; }

        public bool ShowInIssuesActions { get; set; }

        public bool ShowInRemediation { get; set; }

        public bool ShowInOverview { get; set; }

        public int Order { get; set; }
    }
}
