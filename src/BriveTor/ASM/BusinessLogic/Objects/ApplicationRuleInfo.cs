/*
 * Links a rule module and rule identifier to a product name and an action name, with the action's
 * complexity, on top of the Id, Identifier and Name from DefaultEntityBase.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ApplicationRuleInfo : DefaultEntityBase
	{
		public ApplicationRuleInfo()
		{
		}

		private string _module_identifier;
		private string _product_name;
		private string _rule_identifier;
		private string _action_name;
		/// <summary>
		/// Complexity is a text label and ComplexityNum is a number. They are set independently, so
		/// keep both in step when either changes.
		/// </summary>
		private string _complexity;
		private int _complexityNum;

		public string ModuleIdentifier
		{
			get { return _module_identifier; }
			set { _module_identifier = value; }
		}

		public string ProductName
		{
			get { return _product_name; }
			set { _product_name = value; }
		}

		public string RuleIdentifier
		{
			get { return _rule_identifier; }
			set { _rule_identifier = value; }
		}

		public string ActionName
		{
			get { return _action_name; }
			set { _action_name = value; }
		}

		public string Complexity
		{
			get { return _complexity; }
			set { _complexity = value; }
		}
        
        public int ComplexityNum
        {
            get { return _complexityNum; }
            set { _complexityNum = value; }
        }
	}
	
}
