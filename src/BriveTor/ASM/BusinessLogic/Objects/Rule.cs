/*
 * Describes one analysis rule: module and group identifiers, its texts for description,
 * manifestation, remediation, test plan and algorithm, active and fixable flags, RAG values, an
 * open-query setting and the images it relies on. DependsOnPreImage and DependsOnPostImage are
 * computed on each read from PreImage and PostImage instead of being stored, so they follow those
 * strings as soon as they are set.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class Rule : DefaultEntityBase 
    {

        /// <summary>
        /// Values are spaced 0, 5 and 10, so numerically Green is less than Amber and Amber is less
        /// than Red.
        /// </summary>
        public enum RuleRag
        {
            Green = 0,
            Amber = 5,
            Red = 10 
        } 
    
       
        /// <summary>
        /// Defaults to Green, because Green has the value 0.
        /// </summary>
        private RuleRag _openqueryrag;

        public RuleRag OpenQueryRAG
        {
            get { return _openqueryrag; }
            set { _openqueryrag = value; }
        }

        private bool _openquery;

        public bool OpenQuery
        {
            get { return _openquery; }
            set { _openquery = value; }
        }
	              
		private string _module_identifier;

		public string ModuleIdentifier
		{
			get { return _module_identifier; }
			set { _module_identifier = value; }
		}

        /// <summary>
        /// RuleGroupID is a non-nullable int, so a rule not given a group reads 0.
        /// </summary>
        private int rule_group_id;

        public int RuleGroupID
        {
            get { return rule_group_id; }
            set { rule_group_id = value; }
        }

        /// <summary>
        /// True when PostImage is neither null nor empty: both null and "" mean no dependency,
        /// while a whitespace-only string such as " " counts as one.
        /// </summary>
        public bool DependsOnPostImage
        {
            get
            {
                return !string.IsNullOrEmpty(postImage);
            }
        }

        public bool DependsOnPreImage
        {
            get
            {
                return (!string.IsNullOrEmpty(preImage));
            }
        }

        string preImage;

        public string PreImage
        {
            get { return preImage; }
            set { preImage = value; }
        }

        string postImage;

        public string PostImage
        {
            get { return postImage; }
            set { postImage = value; }
        }

        private string _group_identifier;

        public string GroupIdentifier
        {
            get { return _group_identifier; }
            set { _group_identifier = value; }
        }

		private string _description;

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
        		
		private string _manifestation;

		public string Manifestation
		{
			get { return _manifestation; }
			set { _manifestation = value; }
		}
				
		private string _remediation;

		public string Remediation
		{
			get { return _remediation; }
			set { _remediation = value; }
		}
		
		private string _test_plan;

		public string TestPlan
		{
			get { return _test_plan; }
			set { _test_plan = value; }
		}
		
		private bool _active;
		
		public bool Active
		{
			get { return _active; }
			set { _active = value; }
		}
	
		private int _rag;
		
		/// <summary>
		/// RAG and FixedRAG are plain ints, not RuleRag, so any int is accepted; a stored 5 matches
		/// RuleRag.Amber only when a caller casts it, and a value like 3 matches no named member.
		/// </summary>
		public int RAG
		{ 
			get
			{
				return _rag;
			}
			set
			{
				_rag = value;
			}
		}
		
		private int _fixed_rag;
		
		public int FixedRAG
		{ 
			get
			{
				return _fixed_rag;
			}
			set
			{
				_fixed_rag = value;
			}
		}
		
		
		private string _linkedidentifier;

        /// <summary>
        /// If the rule is derived from a corporate rule (inclusive of those linked to vendor rules), then this property is set
        /// to corporate rule unique identifier. 
        /// 
        /// If a custom rule, it is set to system
        /// </summary>
        public string LinkedIdentifier
		{
			get { return _linkedidentifier; }
			set { _linkedidentifier = value; }
        }
		
		private string _algorithm;
		/// <summary>
        /// Description of the logic of the comparators
        /// </summary>
		public string Algorithm
		{
			get { return _algorithm; }
			set { _algorithm = value; }
		}
		
		private bool _fixable;
		/// <summary>
		/// Indicates to the analysis engine that this rule has a fix available.
		/// </summary>
		public bool Fixable
		{
			get { return _fixable; }
			set { _fixable = value; }
		}
        
    }
}
