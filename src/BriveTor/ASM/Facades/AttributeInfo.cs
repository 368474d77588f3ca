/*
 * Holds a name and a description plus active and system flags, with identity resting on the name
 * alone. Equals compares names ordinally and GetHashCode hashes the name, so two instances that
 * differ only in description or flags count as equal in hash sets and dictionaries. Row exposes
 * the name and description as a two-element array and accepts the same shape back.
 */
using System;

namespace BriveTor.ASM.Facades
{
    public class AttributeInfo
    {
        private string _name;
        private string _description;

        /// <summary>
        /// With this constructor, IsActive and IsSystem keep their default of false.
        /// </summary>
        public AttributeInfo(string name, string description)
        {
            _name = name;
            _description = description;
        }

        public AttributeInfo(string name, string description, bool isActive, bool isSystem)
        {
            _name = name;
            _description = description;
            IsActive = isActive;
            IsSystem = isSystem;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public bool IsActive { get; set; }
        public bool IsSystem { get; set; }

        public override string ToString()
        {
            return _name;
        }

        public override bool Equals(object obj)
        {
            // The comparison is ordinal and case-sensitive, so "Name" and "name" are different
            // attributes.
            if ((obj is AttributeInfo) && (String.CompareOrdinal(_name, ((AttributeInfo)obj).Name) == 0))
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        public Object[] Row
        {
            get
            {
                return new object[] { _name, _description };
            }
            set {

                Object[] tempRow = value as Object[];

                // Arrays of any other length are ignored and leave both fields unchanged; each
                // element is turned into text with ToString.
                if (tempRow.Length == 2)
                {
                    _name = tempRow[0].ToString();
                    _description = tempRow[1].ToString();
                }
            }
        }
    }
}
