/*
 * Holds local copies of attribute lists and attribute details for wizard code. LocalAttributeList
 * pairs a service AttributeList with its id, name, description, values and a flag, and shows its
 * Name through ToString. LocalAttributeDetails groups an attribute, its list, new items and a
 * create-new-list flag.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Settings
{
    public class LocalAttributeList
    {
        public LocalAttributeList(AttributeList list, int PickListID, string Name, string Description, bool CreatedByAttributeWizard)
        {
            this.PickListID = PickListID;
            this.Name = Name;
            this.Description = Description;
            this.List = list;
            // Values reads the field, which its initializer has already filled, so the instance
            // starts with an empty list.
            this._values = Values ?? new List<AttributeListValue>();
            this.CreatedByAttributeWizard = CreatedByAttributeWizard;
        }

        public LocalAttributeList()
        {
            
        }

        public int PickListID;
        public string Name;
        public string Description;
        public AttributeList List;
        public List<AttributeListValue> Values
        {
            get { return _values; }
            set { _values = value; }
        }
        public List<AttributeListValue> _values = new List<AttributeListValue>();
        public bool CreatedByAttributeWizard;

        public override string ToString()
        {
            return Name;
        }
    }

    public class LocalAttributeDetails
    {
        public SingleAttribute singleattribute;
        public AttributeList attributelist;
        public List<AttributeListValue> newlistitems;
        public bool createnewlist;
    }
}
