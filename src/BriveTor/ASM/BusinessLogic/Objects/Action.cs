/*
 * Describes one action with its identifier, name, description, RAG value, complexity identifier,
 * system flag and an owned list of SubAction entries. It is marked [Serializable] and is held in
 * ActionInfoPack.Actions.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class Action
	{
		private string _identifier;
		private string _name;
		private string _description;
		private int _rag;
		private string _complexity_identifier;
		private bool _is_system;
		/// <summary>
		/// The list is created at construction and SubActions has no setter, so callers add to or
		/// clear this one instance rather than replace it.
		/// </summary>
		private List<SubAction> _sub_actions = new List<SubAction>();

		public Action()
		{
			_sub_actions = new List<SubAction>();
		}
		/// <summary>
		/// Leaves ComplexityIdentifier null; set it through the property afterwards.
		/// </summary>
		public Action(string identifier, string name, string description, int rag, bool is_system)
		{
			_identifier = identifier;
			_name = name;
			_description = description;
			_rag = rag;
			_is_system = is_system;
			_sub_actions = new List<SubAction>();
		}
		
		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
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

		public int RAG
		{
			get { return _rag; }
			set { _rag = value; }
		}

		public string ComplexityIdentifier
		{
			get { return _complexity_identifier; }
			set { _complexity_identifier = value; }
		}

		public bool IsSystem
		{
			get { return _is_system; }
			set { _is_system = value; }
		}
		
		public List<SubAction> SubActions
		{
			get { return _sub_actions; }
		}
	}
}
