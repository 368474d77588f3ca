/*
 * One value in a pick list, with its id and sort order.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class AttributeListValue
	{
		private int pick_value_id;
		private string value;
		private int order;
		public int PickvalueID { get { return pick_value_id; } set { pick_value_id = value; } }
		/// <summary>
		/// Because the field is named value, the setter needs this.value; a plain value there is
		/// the incoming parameter.
		/// </summary>
		public string Value { get { return value; } set { this.value = value; } }
		public int Order { get { return order; } set { order = value; } }
	}
}
