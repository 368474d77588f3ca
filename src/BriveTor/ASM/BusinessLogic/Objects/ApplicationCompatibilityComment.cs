/*
 * One compatibility comment on an application: its author login, creation time, text, RAG, a
 * verdict from CompatibilityCommentEnum, a description and an optional trust level. It inherits
 * Id, Identifier and Name from DefaultEntityBase.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ApplicationCompatibilityComment : BriveTor.ASM.BusinessLogic.Objects.DefaultEntityBase
	{
		/// <summary>
		/// XmlType fixes the type name XmlSerializer uses for this nested enum. The extended
		/// members sit in bands 500 apart, one per verdict (10000, 10500, 11000), with 0, 5 or 10
		/// added for green, amber or red; for example, EXT_ISSUES_AMBER is 10500 + 5.
		/// </summary>
		[System.Xml.Serialization.XmlType(TypeName = "CompatibilityCommentEnum")]
		public enum CompatibilityCommentEnum{
            UNKNOWN = 0,
            KNOWN_ISSUES = 20,
            INCOMPATIBLE = 30,
            COMPATIBLE = 40,
            EXT_COMPATIBLE_GREEN = 10000,
            EXT_COMPATIBLE_AMBER = 10005,
            EXT_COMPATIBLE_RED = 10010,
            EXT_ISSUES_GREEN = 10500,
            EXT_ISSUES_AMBER = 10505,
            EXT_ISSUES_RED = 10510,
            EXT_INCOMPATIBLE_GREEN = 11000,
            EXT_INCOMPATIBLE_AMBER = 11005,
            EXT_INCOMPATIBLE_RED = 11010
		}
		public enum TrustEnum { Low = 660000, Medium = 770000, High = 880000 }
		/// <summary>
		/// Nullable, so null means no trust level was given, which is distinct from all three
		/// members.
		/// </summary>
		private TrustEnum? _trust = null;
		private string _login;
		private DateTime _created;
		private string _comment;
		private int _rag;
		public string Login
		{
			get { return _login; }
			set { _login = value; }
		}
		public DateTime Created
		{
			get { return _created; }
			set { _created = value; }
		}
		public string Comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
		public int RAG
		{
			get { return _rag; }
			set { _rag = value; }
		}

		/// <summary>
		/// When unassigned, this defaults to UNKNOWN because that member is 0.
		/// </summary>
		private CompatibilityCommentEnum _value;
		public CompatibilityCommentEnum Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		private string _description;
		public TrustEnum? Trust
		{
			get { return _trust; }
			set { _trust = value; }
		}
	}
}
