/*
 * Plain value holder for a rule's RAG rating, identifier, descriptive texts and active flag.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Common.RuleModules
{
	public struct RuleDetails
	{
		public RAG rag;
		public string identifier, description, name, manifestation, remediation, test_plan;
		public bool active;

		/// <summary>
		/// Shorter overload that delegates to the full constructor with active set to true.
		/// </summary>
		public RuleDetails(RAG p_rag,
			string p_identifier, string p_description, string p_name,
			string p_manifestation, string p_remediation, string p_test_plan)
			: this (p_rag, 
			p_identifier, p_description, p_name,
			p_manifestation, p_remediation, p_test_plan, true)
		{
		}

		/// <summary>
		/// Copies each argument into the matching public field without checks; null strings are
		/// kept as null.
		/// </summary>
		public RuleDetails(RAG p_rag,
			string p_identifier, string p_description, string p_name,
			string p_manifestation, string p_remediation, string p_test_plan, bool p_active)
		{
			this.rag = p_rag;
			this.identifier = p_identifier;
			this.description = p_description;
			this.name = p_name;
			this.manifestation = p_manifestation;
			this.remediation = p_remediation;
			this.test_plan = p_test_plan;
			this.active = p_active;
		}
	}
}
