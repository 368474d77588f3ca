/*
 * Names one pick list, by PicklistID, with a description; AttributePickList refers to the same
 * PicklistID.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class AttributeList
	{
		private int pick_list_id;
		private string name;
		private string description;
		public int PicklistID { get { return pick_list_id; } set { pick_list_id = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string Description { get { return description; } set { description = value; } }
	}
}
