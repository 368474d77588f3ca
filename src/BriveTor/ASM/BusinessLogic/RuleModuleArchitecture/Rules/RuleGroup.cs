/*
 * Defines the abstract rule group: a Parent whose children are Rule objects, keyed by lower-cased
 * identifier through Parent.Add. It offers lookups and enumerations over those rules and runs the
 * group's analysis in two phases. PrepareRuleGroupAnalysis asks the caller for summaries and runs
 * the pre-processing hooks. FinishRuleGroupAnalysis notifies the owning RuleModule and the caller,
 * then PostProcessApplications writes one summary cell per application into the report. Each rule
 * calls back into IntraProcessApplications after its own run. Attribute, active-flag and naming
 * members delegate to an IHaveAttributesImpl instance or to abstract methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.Tuples;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;
using System.Globalization;
using Transaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
	// a rule group is the parent that holds rules
	public abstract class RuleGroup : Parent, IProcessApplications, IApplicationsProcessor, IHaveAttributes, IHaveActiveFlag, IAmDescribable
	{
		/// <summary>
		/// Cell field name built from the microcell element name with "_count" appended; it holds
		/// the number of microcells per application.
		/// </summary>
		internal static string _microcell_count_field = string.Format("{0}_count", Microcell.ElementName);
		internal static string _rule_count_field = "rules_triggered";

		public abstract string InternalName(CultureInfo culture);
		public abstract string InternalDescription(CultureInfo culture);


		IHaveAttributesImpl _attributes_impl = new IHaveAttributesImpl();
        
		public RuleGroup(RuleModule rule_module)
			: base(rule_module)
		{
		}
        
        //For JSON Prototyping
        public RuleGroup() { }

		/// <summary>
		/// Null when the parent is not a RuleModule. FinishRuleGroupAnalysis calls through it, so
		/// it needs a RuleModule parent.
		/// </summary>
		private RuleModule RuleModule
		{
			get
			{
				return Parent as RuleModule;
			}
		}

		/// <summary>
		/// Visits children in dictionary order. Each child is cast with "as", so a child that is
		/// not a Rule yields null and the first log line throws.
		/// </summary>
		public void EnumerateRules(RuleVisitor rule_visitor, object state)
		{
			foreach (KeyValuePair<string, Child> child in Children)
			{
				Rule rule = child.Value as Rule;
				Logger.Info("About to enumerate rule [{0}] ...", new object[] { rule.Identifier });
				rule_visitor(this, rule, state);
				Logger.Info("... just returned from enumerate of rule [{0}]", new object[] { rule.Identifier });
			}
		}

		/// <summary>
		/// Linear scan that compares identifiers in upper case, so "Abc" and "ABC" count as the
		/// same rule.
		/// </summary>
		static bool DoesRuleExist(string ruleidentifier, List<Rule> list)
		{
			foreach (Rule rule in list)
			{
				if (rule.Identifier.ToUpper() == ruleidentifier.ToUpper())
				{
				    return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Visitor callback for GetRules; state must be the List&lt;Rule&gt; being filled.
		/// </summary>
		static void rule_enumerator(RuleGroup rule_group, Rule rule, object state)
		{
			List<Rule> list = (List<Rule>)state;
			if (!DoesRuleExist(rule.Identifier, list))
			{
				list.Add(rule);
			}
		}

		/// <summary>
		/// Collects each rule once. If two children had identifiers differing only in case, the
		/// first one visited is kept and the second skipped.
		/// </summary>
		public List<Rule> GetRules()
		{
			List<Rule> result = new List<Rule>();
			EnumerateRules(rule_enumerator, result);
			return result;
		}

		// Each derived class provides an implementation of this routine to do its work.
		public virtual void PrepareRuleGroupAnalysis(Transaction tran, ReportDataGenerator caller)
		{
			VerboseLogging.AppendToLogFile("ProcessApplications() called in RuleGroup");
			// An inactive group does nothing here, not even its hooks or the caller's pre-step.
			if (this.Active)
			{
				try
				{
					Logger.In();
					VerboseLogging.AppendToLogFile("Calling GetSummariesForParent...");
					// Summaries are requested before either pre-step runs.
					caller.GetSummariesForParent(this, true);

					VerboseLogging.AppendToLogFile("Calling PreProcessApplications");
					PreProcessApplications(tran, caller);

					VerboseLogging.AppendToLogFile("Calling caller.PreProcessApplications");
					caller.PreProcessApplications(tran, this);
					VerboseLogging.AppendToLogFile("Visiting Rules...");

					var arguments = new Ntuple(new object[] { tran, caller });
				}
				catch (Exception ex)
				{
					// Rethrows as a plain Exception with the same message.
					throw new Exception(ex.Message);
				}
			}
		}

		public virtual void FinishRuleGroupAnalysis(Transaction tran, ReportDataGenerator caller)
		{
			if (this.Active)
			{
				try
				{
					VerboseLogging.AppendToLogFile("Calling RuleModule.IntraProcessApplications - RuleModuleID: " + caller.RuleModuleID);
					// Order: the owning module is notified first, then the caller, then the
					// group's own post-step writes the cells.
					this.RuleModule.IntraProcessApplications(tran, this, caller);

					VerboseLogging.AppendToLogFile("Calling caller.RuleModule.IntraProcessApplications - RuleModuleID: " + caller.RuleModuleID);
					caller.IntraProcessApplications(tran, this);

					VerboseLogging.AppendToLogFile("Calling PostProcessApplications");
					PostProcessApplications(tran, caller);

					VerboseLogging.AppendToLogFile("Calling caller.PostProcessApplications");
				}
				catch (Exception ex)
				{
					throw new Exception(ex.Message);
				}
			}
		}

		//Is called before all machines have been processed for the rule regardless of applications.
		public virtual void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
		{	
			try
			{
				Logger.In();
			}
			finally
			{
				Logger.Out();
			}
		}

		public virtual void PostProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			try
			{
				Logger.In();
				Logger.Info("BEGIN WRITING CELLS FOR {0} ...", new object[] { caller.RuleModuleID });
				CellFields cell_fields = new CellFields();
				// Two Int32 columns per cell: the microcell count and the count of rules that
				// triggered.
				cell_fields.Add(_microcell_count_field, ValueTypeEnum.Int32);
				cell_fields.Add(_rule_count_field, ValueTypeEnum.Int32);	//i.e. the number of rules that trigger, not the number of microcells they generate!!
					

				foreach (asm_application app in caller.Applications)
				{
					Cell cell = new Cell(cell_fields);
                    // Summaries are fetched again for each application and indexed by the
                    // application's identifier. For an application with RAG Red, 5 microcells and
                    // 2 triggered rules, the cell gets Red, 5 and 2.
                    CellSummaries csum = caller.GetSummariesForParent(this, false);
					cell.RAG = csum[app.identifier].RAG;
					cell[_microcell_count_field] = csum[app.identifier].MicrocellCount;
					cell[_rule_count_field] = csum[app.identifier].RuleTriggerCount;
					// Each cell is stored by application id, application identifier and this
					// group's identifier.
					caller.Report.SetAppGroupCell(tran, app.application_id, app.identifier, this.Identifier, cell, caller);
				}

				Logger.Info("END WRITING CELLS FOR {0} ...", new object[] { caller.RuleModuleID });
			}
			finally
			{
				Logger.Out();
			}
		}

		/// <summary>
		/// Called by each rule after it runs. The default only logs entry and exit.
		/// </summary>
		public virtual void IntraProcessApplications(Transaction tran, Child child, ReportDataGenerator caller)
		{
			try
			{
				Logger.In();
			}
			finally
			{
				Logger.Out();
			}
		}

		public virtual void IntraProcessApplication(Transaction tran, Child child, asm_application app)
		{
			try
			{
				Logger.In();
			}
			finally
			{
				Logger.Out();
			}
		}

		/// <summary>
		/// Case-insensitive match on the dictionary key; returns null when nothing matches. A
		/// matching child that is not a Rule makes the cast throw.
		/// </summary>
		internal virtual Rule GetRule(string rule)
		{
			foreach (KeyValuePair<string, Child> child in Children)
			{
				if (String.Compare(child.Key, rule, true) == 0)
					return (Rule)child.Value;
			}
			return null;
		} 

		/// <summary>
		/// Yields children lazily through "as", so a child that is not a Rule comes out as null
		/// instead of throwing.
		/// </summary>
		public IEnumerable<Rule> GetRuleEnumerator()
		{
			foreach (KeyValuePair<string, Child> child in Children)
			{
				Rule r = child.Value as Rule;
				yield return r;
			}
		}

		#region IHaveAttributes Members

		public Dictionary<string, EntityAttribute> GetAttributes()
		{
			return _attributes_impl.GetAttributes();
		}

		public EntityAttribute GetAttribute(string attribute_identifier)
		{
			return _attributes_impl.GetAttribute(attribute_identifier);
		}

		public bool TryGetAttributeValue(string attribute_identifier, out string value)
		{
			return _attributes_impl.TryGetAttributeValue(attribute_identifier, out value);
		}

		public void AddAttribute(EntityAttribute attribute)
		{
			_attributes_impl.AddAttribute(attribute);
		}

		public bool RemoveAttribute(EntityAttribute attribute)
		{
			return _attributes_impl.RemoveAttribute(attribute);
		}

		public int EntityId
		{
			get
			{
				return _attributes_impl.GetEntityId();
			}
			set
			{
				_attributes_impl.SetEntityId(value);
			}
		}

		public string EntityName
		{
			get
			{
				return _attributes_impl.GetEntityName();
			}
			set
			{
				_attributes_impl.SetEntityName(value);
			}
		}

		public string EntityDescription
		{
			get
			{
				return _attributes_impl.GetEntityDescription();
			}
			set
			{
				_attributes_impl.SetEntityDescription(value);
			}
		}

		public string EntityTypeString
		{
			get
			{
				return _attributes_impl.GetEntityTypeString();
			}
			set
			{
				_attributes_impl.SetEntityTypeString(value);
			}
		}

		public string EntityIdentifier
		{
			get
			{
				return _attributes_impl.GetEntityIdentifier();
			}
			set
			{
				_attributes_impl.SetEntityIdentifier(value);
			}
		}
		#endregion

		#region IHaveActiveFlag Members

		/// <summary>
		/// Gates both PrepareRuleGroupAnalysis and FinishRuleGroupAnalysis.
		/// </summary>
		public bool Active
		{
			get
			{
				return _attributes_impl.GetActive();
			}
			set
			{
				_attributes_impl.SetActive(value);
			}
		}

		#endregion

		#region IAmDescribable Members

		public string Name(CultureInfo culture)
		{
			return InternalName(culture);
		}

		public string Description(CultureInfo culture)
		{
			return InternalDescription(culture);
		}

		#endregion
	}
}
