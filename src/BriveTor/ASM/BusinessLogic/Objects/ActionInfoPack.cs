/*
 * Bundles action data in one serializable object: complexities, actions, application-to-rule
 * links, applications analysed with no rules, suggestions, chosen actions, visibility settings and
 * rule customisations. Each part is a plain list exposed through a settable property, and the
 * lists are independent of one another.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[System.Serializable]
	public class ActionInfoPack
	{
		private List<ActionComplexity> _action_complexities;
		private List<Action> _actions;
		private List<AppRule> _apps_x_rules;
		/// <summary>
		/// Holds plain ints rather than objects, and is exposed as AppsAnalysedNoRules.
		/// </summary>
		private List<int> apps_no_rules;
		private List<ActionSuggestion> _suggestions;
		private List<ActionChoice> _chosen;
		private List<ActionVisibility> _visibility;
		private List<RuleCustomisation> _rule_customisations;

		/// <summary>
		/// Creates five of the eight lists. AppsXRules, AppsAnalysedNoRules and RuleCustomisations
		/// stay null until assigned, so check them before iterating.
		/// </summary>
		public ActionInfoPack()
		{
			_action_complexities = new List<ActionComplexity>();
			_actions = new List<Action>();
			_chosen = new List<ActionChoice>();
			_suggestions = new List<ActionSuggestion>();
			_visibility = new List<ActionVisibility>();
		}

		public List<ActionComplexity> ActionComplexities
		{
			get { return _action_complexities; }
			set { _action_complexities = value; }
		}

		public List<Action> Actions
		{
			get { return _actions; }
			set { _actions = value; }
		}

		public List<AppRule> AppsXRules
		{
			get { return _apps_x_rules; }
			set { _apps_x_rules = value; }
		}

		public List<int> AppsAnalysedNoRules
		{
			get { return apps_no_rules; }
			set { apps_no_rules = value; }
		}

		public List<ActionSuggestion> Suggestions
		{
			get { return _suggestions; }
			set { _suggestions = value; }
		}

		public List<ActionChoice> Chosen
		{
			get { return _chosen; }
			set { _chosen = value; }
		}

		public List<ActionVisibility> Visibility
		{
			get { return _visibility; }
			set { _visibility = value; }
		}

		public List<RuleCustomisation> RuleCustomisations
		{
			get { return _rule_customisations; }
			set { _rule_customisations = value; }
		}
	}
}
