/*
 * Defines one attribute attached to an entity identified by entity type, id and name. It also
 * holds the attribute's type, data, active and system flags, culture, description, long identifier
 * and an optional parent. IsModified is a plain flag that setting the other properties does not
 * change.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class Attribute : DefaultEntityBase
	{
		/// <summary>
		/// AttributeID is separate from the inherited Id, which still defaults to int.MaxValue.
		/// </summary>
		private int _attribute_id;
		private string _entityType;
		private int _entityId;
		private string _entityName;
		private string _attType;
		private string _data;
		/// <summary>
		/// ParentId is nullable and stored apart from ParentIdentifier; nothing here keeps the two
		/// consistent.
		/// </summary>
		private int? _parent_id;
		private bool _is_system;
		private bool _is_active;
		private string _description;
		private string _culture;
		private string _long_identifier;
		private string _attributeName;
		private string _parent_identifier;
		private bool _is_modified;

		#region Properties
		public int AttributeID { get { return _attribute_id; } set { _attribute_id = value; } }

		public string EntityType { get { return _entityType; } set { _entityType = value; } }

		public int EntityId { get { return _entityId; } set { _entityId = value; } }

		public string EntityName { get { return _entityName; } set { _entityName = value; } }

		public string AttributeType { get { return _attType; } set { _attType = value; } }

		public string Data { get { return _data; } set { _data = value; } }

		public int? ParentId { get { return _parent_id; } set { _parent_id = value; } }

		public bool IsSystem { get { return _is_system; } set { _is_system = value; } }

		public bool IsActive { get { return _is_active; } set { _is_active = value; } }

		public string Description { get { return _description; } set { _description = value; } }

		public string Culture { get { return _culture; } set { _culture = value; } }

		public string LongIdentifier { get { return _long_identifier; } set { _long_identifier = value; } }

		public string ParentIdentifier
		{
			get { return _parent_identifier; }
			set { _parent_identifier = value; }
		}

		public string AttributeName {
			get { return _attributeName; }
			set { _attributeName = value; } 
		}

		public bool IsModified { 
			get { return _is_modified; }
			set { _is_modified = value; } }
		#endregion
	}
}
