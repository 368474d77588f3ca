/*
 * A per-rule override within a report customisation: the rule's identifier, a description,
 * original and current RAG values, and whether the rule is hidden.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class RuleCustomisation
    {
	    private string _rule_id;
	    private string _description;
	    /// <summary>
	    /// Both RAG values are nullable, so null means unset rather than 0.
	    /// </summary>
	    private int? _orig_rag;
	    private int? _rag;
	    private bool _hidden;

        public String RuleIdentifier
        {
            get { return _rule_id; }
            set { _rule_id = value; }
        }

        public String Description 
        {
            get { return _description; }
            set { _description = value; }
        }

        public int? Orig_rag
        {
            get { return _orig_rag; }
            set { _orig_rag = value; }
        }

        public int? RAG
        {
            get { return _rag; }
            set { _rag = value; }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }
    }
}
