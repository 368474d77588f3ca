/*
 * Holds one attribute's value for an application: its identity, data type and module scope, one
 * typed slot per kind of value, and flags for the views that show it.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class AttributeValue
	{
		private int sticky_application_id;
		private string unique_identifier;
		private bool _isSystem;
		private string name;
		private AttributeDataType data_type;
		private bool module_dependant;
		/// <summary>
		/// ModuleID is nullable and set separately from ModuleDependant; nothing here enforces any
		/// pairing between them.
		/// </summary>
		private int? module_id;
		/// <summary>
		/// There are separate slots for text, number, date, flag, pick value and RAG. The nullable
		/// ones are null when unset, but DateValue is a plain DateTime that reads as
		/// default(DateTime) when unassigned.
		/// </summary>
		private string text_value;
		private double? float_value;
		private DateTime date_value;
		private bool? bool_value;
		private int? pick_value_id;
		private int? rag_value;
		public int StickyApplicationID { get { return sticky_application_id; } set { sticky_application_id = value; } }
		public string UniqueIdentifier { get { return unique_identifier; } set { unique_identifier = value; } }
		public bool IsSystem { get { return _isSystem; } set { _isSystem = value; } }
		public string Name { get { return name; } set { name = value; } }
		public AttributeDataType DataType { get { return data_type; } set { data_type = value; } }
		public bool ModuleDependant { get { return module_dependant; } set { module_dependant = value; } }
		public int? ModuleID { get { return module_id; } set { module_id = value; } }

		/// <summary>
		/// PickValue holds text while PickValueId holds the id; they are set independently.
		/// </summary>
		public string PickValue
		{
			get;
			set;
		}

		public string TextValue { get { return text_value; } set { text_value = value; } }
		public double? FloatValue { get { return float_value; } set { float_value = value; } }
		public DateTime DateValue { get { return date_value; } set { date_value = value; } }
		public bool? BoolValue { get { return bool_value; } set { bool_value = value; } }
		public int? PickValueId { get { return pick_value_id; } set { pick_value_id = value; } }

		public bool ShowInApplist { get; set; }

		public int? RagValue { get { return rag_value; } set { rag_value = value; } }

		/// <summary>
		/// Locked and the ShowIn flags default to false, so a new value is unlocked and hidden from
		/// each of these views.
		/// </summary>
		public bool Locked { get; set; }
		public bool ShowInOverview { get; set; }
		public bool ShowInIssuesActions { get; set; }
		public bool ShowInRemediation { get; set; }
	}
}
