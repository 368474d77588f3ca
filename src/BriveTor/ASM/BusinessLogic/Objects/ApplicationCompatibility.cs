/*
 * Ties one application to one rule module, with a list of compatibility comments, the chosen
 * comment and the standard and customised original RAG values.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ApplicationCompatibility
	{
		private int id;
		private int _application_id;
		private int _rule_module_id;
		/// <summary>
		/// Comments and ChosenComment are null until assigned, and nothing here checks that
		/// ChosenComment is one of Comments.
		/// </summary>
		private List<ApplicationCompatibilityComment> _comments;
		private ApplicationCompatibilityComment _chosen_comment;
		public int Id { get { return id; } set { id = value; } }
		public int ApplicationId { get { return _application_id; } set { _application_id = value; } }
		public int RuleModuleId { get { return _rule_module_id; } set { _rule_module_id = value; } }
		public List<ApplicationCompatibilityComment> Comments { get { return _comments; } set { _comments = value; } }
		public ApplicationCompatibilityComment ChosenComment { get { return _chosen_comment; } set { _chosen_comment = value; } }

		/// <summary>
		/// Both start at -1 rather than the int default of 0, so an unassigned value can be told
		/// apart from 0.
		/// </summary>
		private int _std_original_rag = -1;
		private int _cst_original_rag = -1;
		public int StandardOriginalRAG { get { return _std_original_rag; } set { _std_original_rag = value; } }
		public int CustomisedOriginalRAG { get { return _cst_original_rag; } set { _cst_original_rag = value; } }
	}
}
