using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.Objects; 

using Transaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
	/// <summary>
	/// Abstract RuleModule class.
	/// </summary>
	public abstract class RuleModule : Parent, IProcessApplications, IApplicationsProcessor, IHaveAttributes, IHaveActiveFlag, IAmDescribable, IHaveIcons
	{
		// enforce these via the constructors
		protected string _product_name; public string ProductName { get { if (_product_name == null) throw new ASMLicensing("Module has no product name !");  return _product_name; } set { _product_name = value; } }
		protected bool _openquery; public bool OpenQuery { get { return _openquery; } set { _openquery = value; } }
        protected bool _stack; public bool Stack { get { return _stack; } set { _stack = value; } }

        /// <summary>
        /// Keeps this default unless LoadData reads a friendly name, which happens only for
        /// OpenQuery modules.
        /// </summary>
        protected string _friendlyname = "RuleModule"; public string FriendlyName { get { return _friendlyname; } set { _friendlyname = value; } }

		/// <summary>
		/// Static, so it is shared by every module in the process. It is filled by the first
		/// LoadData, and OSFamilies dereferences it without a null check.
		/// </summary>
		private static Dictionary<string, List<string>> targetOsFamiliesForModules;
		
		protected string _xmlFileName;
		
		public abstract Guid GUID { get; }

		// whether this RuleModule is licensed or not.
		protected string _product_identifier; public string ProductIdentifier { get { if (_product_identifier == null) throw new ASMLicensing("Module has no product identifier !");  return _product_identifier; } private set { _product_identifier = value; } }

		// database identifier for this RuleModule, useful for increasing speed of database access with a form of session caching.
		private int _rule_module_id; public int Id { get { return _rule_module_id; } }

		/// <summary>
		/// Taken from the assembly of the concrete derived type, not from this base class.
		/// </summary>
		public System.Version Version { get { return this.GetType().Assembly.GetName().Version; } }

		// IHaveAttributes interface implementation.
		private IHaveAttributesImpl _attributes_impl = new IHaveAttributesImpl();

		/// <summary>
		/// Set only for OpenQuery modules by LoadData. While it is null, Description falls back to
		/// InternalDescription.
		/// </summary>
		private string _description;

		/// <summary>
		/// Finds OpenQuery Stub Rule
		/// </summary>
		/// <returns></returns>
		private asm_rule GetOpenQueryStubRule(Transaction tran)
		{
			// Reads every rule and matches "STUB_001" ignoring case. Returns the first match, or
			// null.
			foreach(asm_rule iRule in asm_rule.RetrieveAll(tran))
			{
				if (iRule.identifier.ToUpper() == "STUB_001")
				{
					return iRule;
				}
			}

			return null;
		}

		/// <summary>
		/// Abstract constructor for a RuleModule.
		/// </summary>
		/// <param name="rule_module_manager">Parent of this RuleModule.</param>
		public RuleModule(RuleModuleManager rule_module_manager, string product_identifier, string product_name)
			:
			base(rule_module_manager)
		{
			// Both getters throw ASMLicensing when their value is null. Modules built with the
			// parameterless constructor throw on read until these are set.
			ProductIdentifier = product_identifier;
			ProductName       = product_name;
		}

		public RuleModule()
		{
		}

		/// <summary>
		/// Loads this RuleModule.
		/// </summary>
		/// <param name="tran">Transaction to perform these actions under.</param>
		public void LoadData(Transaction tran)
		{
			// Loads the OS families only once per process, before the module's own data.
			if(targetOsFamiliesForModules == null)
				LoadTargetOsFamiliesForModules(tran);

			LoadData(tran, GUID, Identifier);
		}

		/// <summary>
		/// Load the data from the DB for the RuleModule with the specified GUID.
		/// </summary>
		/// <param name="tran">Ongoing transaction.</param>
		/// <param name="guid_to_load">RuleModule GUID to load the data for.</param>
		public void LoadData(Transaction tran, Guid guid_to_load, string rule_module_identifier)
		{
			DataTable rule_module_data = asm_rule_module.SelectTable(tran);
			// Doubling single quotes escapes them inside the DataTable.Select filter. A null
			// identifier is filtered as an empty string.
			DataRow[] rule_module_rows = rule_module_data.Select(String.Format("identifier='{0}'", (rule_module_identifier ?? "").Replace("'", "''")));

			// now you know you have a match for this RuleModule
			if(rule_module_rows.Length == 1)
			{
				// Only an exact single match loads. Zero or several rows fall to the else branch
				// and deactivate the module.
				DataRow rule_module_row = rule_module_rows[0];

				// Column 0 is read as the module id, while columns 15 and 16 below are also read
				// by position. Changing the column order of asm_rule_module breaks these reads.
				_rule_module_id = (Int32)rule_module_row[0];
				Stack = (bool)rule_module_row["stack"];


				Active          = (bool)rule_module_row["active"];
				EntityTypeString = "module";
				
				// OpenQuery has to be set before LoadData, or the database name and description
				// are not read.
				if(OpenQuery)
				{
					FriendlyName = rule_module_row[16].ToString();
					_description = rule_module_row[15].ToString();
				}

				// now find all the RuleGroups and load those
				DataTable rule_group_data = asm_rule_group.SelectTable(tran, guid_to_load);
				foreach(DataRow rule_group_row in rule_group_data.Rows)
				{
					// grok the RuleGroup
					// see if the RuleGroup already exists
					RuleGroup rule_group = GetRuleGroup((string)rule_group_row["identifier"]);

					// if not, create a new RuleGroup
					if(rule_group == null)
						rule_group = CreateRuleGroup((string)rule_group_row["identifier"], this);

					// grok the details
					rule_group.EntityId = (Int32)rule_group_row["rule_group_id"];
					rule_group.EntityIdentifier = (string)rule_group_row["identifier"];
					rule_group.EntityName = rule_group_row["name"].ToString();
					rule_group.EntityDescription = rule_group_row["description"].ToString();
					rule_group.Active = (bool)rule_group_row["active"];
					rule_group.EntityTypeString = "group";

					bool isrulegrouponquery = false;
					// DBNull means false. Other values go through ToString and Convert.ToBoolean,
					// which accepts only "True" or "False" in any case and throws FormatException
					// otherwise.
					if(rule_group_row["openquery"] != System.DBNull.Value)
						isrulegrouponquery = Convert.ToBoolean(rule_group_row["openquery"].ToString());;
					
					// find all the Rules		
					DataTable rule_data = asm_rule.SelectTable(tran, (string)rule_group_row["identifier"], BriveTor.ASM.Common.BusinessLogic.Globalization.LocaleID);
					// Rule rows come back in the current LocaleID, unlike RemoveRules, which
					// always uses 1033.
					foreach(DataRow rule_row in rule_data.Rows)					
					{
						bool isruleonquery = false;
						if(rule_row["openquery"] != System.DBNull.Value)
							isruleonquery = Convert.ToBoolean(rule_row["openquery"].ToString());;

						// Non-OpenQuery rows only update rule instances the group already holds. A
						// row with no matching child is ignored.
						if(!isruleonquery)
						{
							// get the Rule from the RuleGroup by Identifier
							Rule rule = rule_group.GetRule((string)rule_row["identifier"]);
							// grok the details
							if(rule != null)
							{
								rule.EntityId = (Int32)rule_row["rule_id"];
								rule.EntityIdentifier = (string)rule_row["identifier"];
								rule.Active = (bool)rule_row["active"];
								rule.EntityTypeString = "rule";
								// custom modules : the no longer nullable from here on.
								rule.EntityName = rule_row["name"] == System.DBNull.Value ? "" : (string)rule_row["name"];
								rule.EntityDescription = rule_row["description"] == System.DBNull.Value ? "" : (string)rule_row["description"];
								rule.RuleManifestation = rule_row["manifestation"] == System.DBNull.Value ? "" : (string)rule_row["manifestation"];
								rule.RuleRemediation = rule_row["remediation"] == System.DBNull.Value ? "" : (string)rule_row["remediation"];
								rule.RuleRag = rule_row["rag"] == System.DBNull.Value ? RAG.None : (RAG)rule_row["rag"];
								rule.RuleFixedRag = rule_row["fixed_rag"] == System.DBNull.Value ? RAG.None : (RAG)rule_row["fixed_rag"];
							}
						}

						// Every OpenQuery row creates a new OQRule and adds it to the group.
						if(isruleonquery)
						{
							OQRule iDatabaseRule = GetDatabaseRule((string)rule_row["identifier"], rule_group);
							iDatabaseRule.EntityId = (Int32)rule_row["rule_id"];
							iDatabaseRule.EntityIdentifier = (string)rule_row["identifier"];
							iDatabaseRule.Active = (bool)rule_row["active"];
							iDatabaseRule.EntityTypeString = "rule";
							// custom modules : the no longer nullable from here on.
							iDatabaseRule.EntityName = rule_row["name"] == System.DBNull.Value ? "" : (string)rule_row["name"];
							iDatabaseRule.EntityDescription = rule_row["description"] == System.DBNull.Value?"": (string)rule_row["description"];
							iDatabaseRule.RuleManifestation = rule_row["manifestation"] == System.DBNull.Value ? "" : (string)rule_row["manifestation"];
							iDatabaseRule.RuleRemediation = rule_row["remediation"] == System.DBNull.Value ? "" : (string)rule_row["remediation"];
							iDatabaseRule.RuleRag = rule_row["rag"] == System.DBNull.Value ? RAG.None : (RAG)rule_row["rag"];
							iDatabaseRule.RuleFixedRag = rule_row["fixed_rag"] == System.DBNull.Value ? RAG.None : (RAG)rule_row["fixed_rag"];
							// Unlike the text columns above, these two stay null when missing.
							iDatabaseRule.LinkedIdentifier = rule_row["linked_identifier"] == System.DBNull.Value?null: (string)rule_row["linked_identifier"];
							iDatabaseRule.OpenQueryAlgorithmSQL = rule_row["algorithm"] == DBNull.Value ? null : (string)rule_row["algorithm"];
							rule_group.Add(iDatabaseRule);
						}
					}

					// Only groups flagged openquery are added here. Groups that were already
					// children stay where they are either way.
					if(isrulegrouponquery)
						// add the RuleGroup to ourself
						Add(rule_group);
				}
			}
			else
			{
				Active = false;
			}
		}

	    /// <summary>
	    /// A DBNull value gives an empty string through ToString.
	    /// </summary>
	    private static string GetStringFromDB(DataRow row, string column)
	    {
	        string ret = "";
            if (row[column] != null) ret = row[column].ToString();
	        return ret;
	    }

		private static void LoadTargetOsFamiliesForModules(Transaction tran)
		{
			// Blocks the calling thread for five seconds before the query, once per process.
			System.Threading.Thread.Sleep(5 * 1000);
			DataTable osFamiliesForModules = asm_rule_os_family.GetModuleOSFamilies(tran);
			
			// Drops pre_os rows, groups by module identifier and removes duplicate family names
			// ignoring case. For example, (M, Windows), (M, windows) and (M, Linux with pre_os)
			// give M → [Windows]. Keys keep their exact case.
			targetOsFamiliesForModules =                        osFamiliesForModules
			                            .AsEnumerable()
			                            .Where(r => !r.Field<bool>("pre_os"))
			                            .GroupBy(r => r.Field<string>("identifier"))
			                            .Select(g => new { Identifier   = g.Key
			                                             , Families    = g.Select(r => r.Field<string>("family_name"))
			                                                               .Distinct(StringComparer.OrdinalIgnoreCase)
			                                                               .ToList()})
			                            .ToDictionary(mf => mf.Identifier, mf => mf.Families);
		}
		
		/// <summary>
		/// Static method for synchronising the RuleModules in the RuleModuleManager container..
		/// </summary>
		/// <param name="tran">Transaction to perform these actions under.</param>
		public static void SynchroniseModules(Transaction tran)
		{
			// Every *.xml file in RuleModuleDir is synchronised under the same transaction, in
			// Directory.GetFiles order. UpdateFixedRag runs only after all files are done.
			string xmlmodulepath = Singleton<ServerConfiguration>.Instance.RuleModuleDir;
			
			var xmlProcessor = new XmlDatasynchroniser();
			foreach (string xmlfull in Directory.GetFiles(xmlmodulepath, "*.xml"))
				xmlProcessor.Synchronise(tran, xmlfull);

			asm_rule.UpdateFixedRag(tran);			
		}

		/// <summary>
		/// Installs the rule module of the DLL at assembly_path into the database (asm_rule_module).
		/// </summary>
		/// <param name="db">Database to install the module into.</param>
		/// <param name="assembly_path">Path of the rule module's DLL.</param>
		public static void Install(DatabaseConfig db, string assembly_path)
		{
			// Uses its own transaction. It commits only if the install returns normally. Any
			// exception rolls back and is rethrown with its original stack.
			using (Transaction tran = new Transaction(new DBConfiguration(db)))
			{
				tran.BeginTran(true);
				try
				{
					ASM.Common.BusinessLogic.Transaction bol_tran = new ASM.Common.BusinessLogic.Transaction(tran);
					new RuleModuleManager(null, bol_tran, false).InstallRuleModule(bol_tran, assembly_path, null);
					tran.CommitTran();
				}
				catch
				{
					tran.RollbackTran();
					throw;
				}
			}
		}

		/// <summary>
		/// Child identifiers are checked against the database list case-sensitively. Removal uses
		/// the lower-cased identifier as the key.
		/// </summary>
		private void RemoveRules(Transaction tran, Parent group)
		{
			DataTable rule_data = asm_rule.SelectTable(tran, group.Identifier, 1033);
			List<string> existingRuleChildrenIdentifiers = new List<string>();
			List<string> childrenIdentifiersToRemove = new List<string>();

			foreach (DataRow rule_row in rule_data.Rows)
			{
				string rule_identifier = (string)rule_row["identifier"];
				existingRuleChildrenIdentifiers.Add(rule_identifier);

			}
			//Removing children (rules) from group if it doesn't exist in DB
			foreach (Child child in group.GetChildEnumerator())
			{
				if (!existingRuleChildrenIdentifiers.Contains(child.Identifier))
				{
					childrenIdentifiersToRemove.Add(child.Identifier.ToLower());
				}
			}
			// Removal waits until enumeration ends, because changing the children during the loop
			// would invalidate the enumerator.
			foreach (string ChilToRemove in childrenIdentifiersToRemove)
			{
				group.RemoveChild(ChilToRemove);
			}
		}
		

		/// <summary>
		/// Synchronises this RuleModule with the database, so database dictates our data (and not the reverse).
		/// </summary>
		/// <param name="tran">Transaction to perform these actions under.</param>
		public void Synchronise(Transaction tran)
		{
			// OpenQuery modules are never pruned here.
			if(OpenQuery == false)
			{
				// iterate all the RuleGroup data for this module, remove any extraneous ones (ones which don't exist in the database)

				DataTable rule_group_data = asm_rule_group.SelectTable(tran, GUID);
				List<string> existingChildrenIdentifiers = new List<string>();
				foreach (DataRow rule_group_row in rule_group_data.Rows)
				{
					string rule_group_identifier = (string)rule_group_row["identifier"];
					existingChildrenIdentifiers.Add(rule_group_identifier);
				
				}

				List<string> childrenIdentifiersToRemove = new List<string>();
				// now find the extraneous ones
				foreach (Child child in Children.Values)
				{
					if (!existingChildrenIdentifiers.Contains(child.Identifier))
					{
						childrenIdentifiersToRemove.Add(child.Identifier.ToLower());
						// Every child must be a Parent. Its rules are pruned before the group
						// itself is removed.
						RemoveRules(tran, (Parent)child);
					}
				}
				// Deferred for the same reason as in RemoveRules: Children cannot change while it
				// is being enumerated.
				foreach (string ChilToRemove in childrenIdentifiersToRemove)
				{
					this.Children.Remove(ChilToRemove);
				}
			}
		}

		/// <summary>
		/// Yields null for any child that is not a RuleGroup.
		/// </summary>
		private IEnumerable<RuleGroup> GetRuleGroupEnumerator()
		{
			foreach(KeyValuePair<string, Child> child in Children)
				yield return child.Value as RuleGroup;
		}

		/// <summary>
		/// The visitor receives null for a child that is not a RuleGroup.
		/// </summary>
		public void EnumerateGroups(RuleGroupVisitor group_visitor, Object state)
		{
			foreach(KeyValuePair<string, Child> child in Children)
			{
				group_visitor(child.Value as RuleGroup, state);
			}
		}

		private static void group_enumerator(RuleGroup rule_group, Object state)
		{
			List<RuleGroup> groups = (List<RuleGroup>)state;
			groups.Add(rule_group);
		}

		public List<RuleGroup> GetRuleGroups()
		{
			List<RuleGroup> iGroups = new List<RuleGroup>();

			this.EnumerateGroups(new RuleGroupVisitor(group_enumerator), iGroups);

			return iGroups;
		}

		/// <summary>
		/// Builds the full group list on each call and matches ignoring case. Returns null when
		/// nothing matches.
		/// </summary>
		public RuleGroup GetRuleGroup(string identifier)
		{
			RuleGroup iGroup = null;

			List<RuleGroup> iGroups = this.GetRuleGroups();

			foreach(RuleGroup iDatabaseGroup in iGroups)
			{
				if (string.Compare(iDatabaseGroup.Identifier, identifier, true) == 0)
				{
					iGroup =  iDatabaseGroup;
					break;
				}

			}

			return iGroup;
		}

		/// <summary>
		/// Always creates an OQRuleGroup, whatever the type of this module.
		/// </summary>
		public RuleGroup CreateRuleGroup(string identifier, RuleModule rule_module)
		{
			OQRuleGroup rule_group = new OQRuleGroup();
			rule_group.CreateGroup(identifier, rule_module);

			return rule_group;

		}

		/// <summary>
		/// Always returns a new OQRule. Nothing is looked up.
		/// </summary>
		public OQRule GetDatabaseRule(string identifier, RuleGroup rule_group)
		{
			return new OQRule(identifier, rule_group);
		}

		/// <summary>
		/// Exact, case-sensitive match, unlike GetRuleGroup. The first hit in group order wins.
		/// </summary>
		public Rule GetRule(string identifier)
		{
			List<RuleGroup> groups = this.GetRuleGroups();

			foreach(RuleGroup group in groups)
			{
				List<Rule> rules = group.GetRules();

				foreach(Rule rule in rules)
				{
					if (rule.Identifier == identifier)
					{
						return rule;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the expanded report details for this RuleModule. The bare details are read from the report
		/// database and annotated by this RuleModule and then returned via an XmlDocument.
		/// </summary>
		/// <param name="appliction_id"></param>
		/// <param name="conflicting_app_ids"></param>
		/// <returns></returns>
		public ReportExpandedDetails GetRulesReportExpandedDetailsObj(Transaction tran, List<string> rule_identifiers, int appliction_id, List<int> conflicting_app_ids)
		{
			ReportExpandedDetails report_expanded_details = new ReportExpandedDetails();

			// Each found rule replaces the result, so only the details of the last matching
			// identifier are returned. If none match, the result is an empty
			// ReportExpandedDetails.
			foreach(string iRuleIdentifier in rule_identifiers)
			{
				Rule rule = GetRule(iRuleIdentifier);
				if(rule != null)
					report_expanded_details = rule.GetRuleReportExpandedDetailsObj(tran, appliction_id, conflicting_app_ids);
			}

			return report_expanded_details;
		}


		/// <summary>
		/// Gets the expanded report details for this RuleModule. The bare details are read from the report
		/// database and annotated by this RuleModule and then returned via an XmlDocument.
		/// </summary>
		/// <param name="appliction_id"></param>
		/// <param name="conflicting_app_ids"></param>
		/// <returns></returns>
		public List<XmlDocument> GetRulesReportExpandedDetailsXml(Transaction tran, List<string> rule_identifiers, int appliction_id, List<int> conflicting_app_ids)
		{
			// create the root node and header
			new ReportExpandedDetails();

			List<XmlDocument> rules_report_expanded_details = new List<XmlDocument>();

			// Returns one document per identifier found, in input order. Unknown identifiers are
			// skipped.
			foreach(string iRuleIdentifier in rule_identifiers)
			{
				Rule rule = GetRule(iRuleIdentifier);

				if(rule != null)
				{
					rules_report_expanded_details.Add(rule.GetRuleReportExpandedDetailsXml(tran, appliction_id, conflicting_app_ids));
				}
			}

			return rules_report_expanded_details;
		}

		/// <summary>
		/// Clears all entries for this module from the report.
		/// </summary>
		/// <param name="tran">Ongoing transaction.</param>
		public void ClearReport(Transaction tran)
		{
			// 'new' the base-report record as a template for the query
			rep_report rrepbase = new rep_report();

			// populate with the module guid as our way of assigning records to modules
			rrepbase.identifier = Identifier;

			// retrieve the complete 'hit' list, all of which belonging to ourself
			rep_report[] rrephit = rrepbase.Lookup(tran);

			// iterate over the hit list and delete the report records
			foreach(rep_report rrep in rrephit)
			{
				// Records are deleted one at a time, all within tran.
				rrep.Delete(tran);
			}
		}

		public void EnumerateRules(RuleVisitor rule_visitor, Object state)
		{
			// The Pair carries the rule visitor and its state through the group visitor, which
			// unpacks them for each group.
			Pair s = new Pair(rule_visitor, state);
			this.EnumerateGroups(new RuleGroupVisitor(this.EnumerateRulesGroupVisitor), s);
		}

		private void EnumerateRulesGroupVisitor(RuleGroup rule_group, Object o)
		{
			Pair s = o as Pair;
			rule_group.EnumerateRules(s.first as RuleVisitor, s.second);
		}
		
		private void ProcessApplicationsRuleGroupVisitor(RuleGroup rule_group, Object state)
		{
			Ntuple s = state as Ntuple;

			Transaction tran           = s.RefItem<Transaction>(0);
			ReportDataGenerator caller = s.RefItem<ReportDataGenerator>(1);

			// Inactive groups are skipped. For example, 1234567.8 ms prints as "1,234,568".
			if (rule_group.Active)
			{
				string identifier = rule_group.Identifier;
				DateTime started = DateTime.Now.ToUniversalTime();
				ASM.Common.Logger.Debug("processing rule_group {0}, starting at {1}", identifier, started.ToString("yyyyMMddHHmmss"));
				DateTime finished = DateTime.Now.ToUniversalTime();
				ASM.Common.Logger.Debug("processing rule_group {0} done after {1:###,###,###} milliseconds", identifier, finished.Subtract(started).TotalMilliseconds);
			}
		}

		public virtual void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			try
			{
				ASM.Common.Logger.In();
			}
			finally
			{
				ASM.Common.Logger.Out();
			}
		}

		/// <summary>
		/// Writes one module cell per application, then passes the per-application RAGs to the
		/// external data source.
		/// </summary>
		public virtual void PostProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			try
			{
				ASM.Common.Logger.In();

				// External Data Handling
				Dictionary<ApplicationId, int> ragsPerApp = new Dictionary<ApplicationId, int>();

				CellFields cf = new CellFields();

				// add custom value counters to the cells of the table
				cf.Add(_microcell_count_field, ValueTypeEnum.Int32);
				cf.Add(_group_count_field    , ValueTypeEnum.Int32);

				// populate all the module RAG cells
				fin_fingerprint ff = new fin_fingerprint();

				foreach (asm_application app in caller.Applications)
				{
					Cell tcc = new Cell(cf);
					// Module summaries are read twice per application, once for the RAG and once
					// for the group count.
					tcc.RAG = caller.GetSummariesForParent(this)[app.identifier].RAG;
					tcc[_group_count_field] = caller.GetSummariesForParent(this)[app.identifier].GroupTriggerCount;

					caller.Report.SetCell(tran, app.application_id, app.identifier.ToString(), null, null, tcc, caller);

					// population of ext data call structure
					ff.application_id = app.application_id;
					fin_fingerprint[] lff = ff.FindByApplicationID(tran);

					// Only applications with a fingerprint are passed on, using the first
					// fingerprint's sticky id. Two applications with the same sticky id make Add
					// throw, outside the inner try.
					if (lff.Length > 0)
						ragsPerApp.Add(new ApplicationId((StickyApplicationId)lff[0].sticky_application_id.Value), (int)tcc.RAG);
				}

				// Invoke external data
				try
				{
					ExternalDataSource.CheckExtDataSource(new ASM.Common.BusinessLogic.Transaction(tran), caller.RuleModuleID, ragsPerApp);
				}
				catch (Exception e)
				{
					Logger.Error(e.Message); // just log the error.
				}
			}
			finally
			{
				ASM.Common.Logger.Out();
			}
		}

		/// <summary>
		/// Called to analyse the fingerprint data against a specific analysis module.
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="caller"></param>
		public virtual void IntraProcessApplications(Transaction tran, Child child, ReportDataGenerator caller)
		{
			try
			{
				ASM.Common.Logger.In();
			}
			finally
			{
				ASM.Common.Logger.Out();
			}
		}

		public virtual void IntraProcessApplication(Transaction tran, Child child, asm_application app)
		{
			try
			{
				ASM.Common.Logger.In();
			}
			finally
			{
				ASM.Common.Logger.Out();
			}
		}
				
		/// <summary>
		/// Used to determine if this individual RuleModule supports a specific filter resolution.
		/// </summary>
		/// <param name="filter_identifier"></param>
		/// <param name="report_type"></param>
		/// <returns></returns>
		public virtual bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution report_type)
		{
			// if the filter isn't overriden at any level then block it.
			return false;
		}

		/// <summary>
		/// Whether this individual RuleModule requires application relationships post->post processing.
		/// </summary>
		public virtual bool RequiresApplicationRelationships
		{
			get { return false; }
		}
		
		/// <summary>
		/// Whether this RuleModule requires conflicting application data.
		/// </summary>
		public virtual bool RequiresConflictChecking
		{
			get { return false; }
		}

		protected RuleModuleManager ModuleManager
		{
			get { return this.Parent as RuleModuleManager; }
		}

		public XmlElement GetModuleDefinition(XmlDocument xml_doc, CultureInfo culture)
		{
			XmlElement result_element = xml_doc.CreateElement("module-definition");
			BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo> s = new BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo>(result_element, culture);
			this.EnumerateGroups(new RuleGroupVisitor(this.GetGroupDefinition), s);
			return result_element;
		}

		private void GetGroupDefinition(RuleGroup group, Object o)
		{
			BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo> s = o as BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo>;

			XmlElement module_definition_element = s.first;
			XmlDocument xml_doc                   = module_definition_element.OwnerDocument;

			XmlElement group_definition_element = xml_doc.CreateElement("group");
			CultureInfo culture = s.second; 
			group_definition_element.Attributes.Append(xml_doc.CreateAttribute("id")).Value   = group.Identifier;
			group_definition_element.Attributes.Append(xml_doc.CreateAttribute("name")).Value  = group.EntityName;
			group_definition_element.Attributes.Append(xml_doc.CreateAttribute("desc")).Value  = group.EntityDescription;
			
			//store the group definition element in the state object so 
			//that it may be used when navigating all of the rules inside
			//of a particular rule group.
			s.first = group_definition_element;
			group.EnumerateRules(new RuleVisitor(this.GetRuleDefinition), s);

			// The group element is attached only after its rule elements have been filled in.
			module_definition_element.AppendChild(group_definition_element);

			//restore the group definition element in the state object to
			//the original module definition element so that we may proceed
			//to the next rule group under the module definition element
			//in the event that there exist any rules for which we have
			//access privileges and belong to this module.
			s.first = module_definition_element;
		}

		private void GetRuleDefinition(RuleGroup group, Rule rule, Object o)
		{
			BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo> s = o as BriveTor.ASM.Common.Tuples.Generic.Pair<XmlElement, CultureInfo>;

			XmlElement group_definition_element = s.first;
			XmlDocument xml_doc                 = group_definition_element.OwnerDocument;

			XmlElement rule_definition_element = xml_doc.CreateElement("rule");
			CultureInfo culture = s.second;

			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("id")).Value            = rule.Identifier;
			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("name")).Value          = rule.EntityName;
			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("desc")).Value          = rule.EntityDescription;

			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("manifestation")).Value = rule.Manifestation(culture);
			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("remediation")).Value  = rule.Remediation(culture);
			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("test-plan")).Value     = rule.TestPlan(culture);

			// Written as the integer value of the RAG enum.
			rule_definition_element.Attributes.Append(xml_doc.CreateAttribute("std_rule_rag")).Value          = ((int)rule.rag).ToString();


			group_definition_element.AppendChild(rule_definition_element);
		}

        /// <summary>
        /// Gets the RAG values for the applications
        /// </summary>
        /// <param name="cbol_tran"></param>
        /// <param name="apps"></param>
        /// <returns></returns>
        public BriveTor.ASM.Common.Tuples.Generic.Pair<List<int>, List<int>> GetRAGforApps(BriveTor.ASM.Common.BusinessLogic.Transaction cbol_tran, asm_application[] apps, out bool customised)
        {
            return Report.GetRAGforApps(cbol_tran, apps, this.Identifier, out customised, false);
        }
        
        /// <summary>
        /// Gets the RAG values for the applications
        /// </summary>
        /// <param name="cbol_tran"></param>
        /// <param name="apps"></param>
        /// <returns></returns>
        public static ApplicationReportRAGS GetRAGforAllApps(BriveTor.ASM.Common.BusinessLogic.Transaction cbol_tran, asm_application[] apps, List<int> moduleId, out bool customised)
        {
            return Report.GetRAGforAllApps(cbol_tran, apps, moduleId, out customised);
        }
        
        /// <summary>
        /// Calculate the RAG
        /// </summary>
        /// <param name="rule_rags"></param>
        /// <returns></returns>
        public int CalculateAppRag(List<int> rule_rags)
        {
            // The result depends on how AccumulatingRAGValue handles repeated assignment. An empty
            // list returns its initial RAG.
            var contributors = new AccumulatingRAGValue();

            foreach (int rag in rule_rags)
            {
                contributors.RAG = (RAG)rag;
            }
            
            return (int)contributors.RAG;
        }

        /// <summary>
        /// Required for removing groups under a module for an OQ application which has been deleted
        /// </summary>
        public virtual void HandleApplicationDeletion(BriveTor.ASM.Common.BusinessLogic.Transaction tr, ApplicationId app_id)
        {
            // The deletion is keyed by this module's identifier and the application's transient
            // id.
            rep_report.PreApplicationDeletion(tr.DBL_Transaction, Identifier, (int)app_id.GetTransient(tr));
        }

        /// <summary>
        /// Returns a dictionary of key/value pairs representing the attributes of this IHaveAttributes.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, EntityAttribute> GetAttributes()
        {
            return _attributes_impl.GetAttributes();
        }

        public EntityAttribute GetAttribute(string attribute_identifier)
        {
            return _attributes_impl.GetAttribute(attribute_identifier);
        }

        /// <summary>
        /// Looks for attribute value by identifier.
        /// </summary>
        /// <param name="attribute_identifier"></param>
        /// <param name="value"></param>
        /// <returns></returns>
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

		public int EntityId { get { return _attributes_impl.GetEntityId(); } set { _attributes_impl.SetEntityId(value); } }
		public string EntityName { get { return _attributes_impl.GetEntityName(); } set { _attributes_impl.SetEntityName(value); } }
		public string EntityDescription { get { return _attributes_impl.GetEntityDescription(); } set { _attributes_impl.SetEntityDescription(value); } }
		public string EntityTypeString { get { return _attributes_impl.GetEntityTypeString(); } set { _attributes_impl.SetEntityTypeString(value); } }
		public string EntityIdentifier { get { return _attributes_impl.GetEntityIdentifier(); } set { _attributes_impl.SetEntityIdentifier(value); } }
		public bool Active { get { return _attributes_impl.GetActive(); } set { _attributes_impl.SetActive(value); } }

		public string Name(CultureInfo culture)
		{
			return InternalName(culture);
		}

		public abstract IEnumerable<string> RequiredEnvironments { get; }

		public string Description(CultureInfo culture)
		{
			
			// A description loaded from the database takes precedence, and the culture is then
			// ignored.
			if(_description == null)
				return InternalDescription(culture);
			return _description;
		}

		public List<string> OSFamilies
		{
			get
			{
				// A known identifier returns the shared cached list, so changing it affects every
				// caller. An unknown one gets a new empty list each time.
				return
					targetOsFamiliesForModules.ContainsKey(this.Identifier)
					?	targetOsFamiliesForModules[this.Identifier]
					:	new List<string>();
			}
		}

		public abstract string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture);
		public abstract string InternalName(CultureInfo culture);
		public abstract string InternalDescription(CultureInfo culture);
		public abstract byte[] MicroIcon(CultureInfo culture);
		public abstract byte[] LargeIcon(CultureInfo culture);
		public abstract byte[] GroupMicroIcon(CultureInfo culture);

        public abstract void Initialise();

        /// <summary>
        /// Same key as the RuleGroup field of the same name.
        /// </summary>
        private static string _microcell_count_field = String.Format("{0}_count", Microcell.ElementName);
        private static string _group_count_field = "groups_triggered";

        public virtual PrepResult PrepareRuleModuleAnalysis(Transaction tran, ReportDataGenerator caller)
        {
            PrepResult result = default(PrepResult);
            result.allapplicationsfiltered = false;


            try
            {
                ASM.Common.Logger.In();

                // When ApplicationIDs is empty, nothing is prepared and allapplicationsfiltered is
                // set to true.
                if (!caller.ApplicationIDs.Equals(string.Empty))
                {
                    result.allapplicationsfiltered = false;
                    caller.GetSummariesForParent(this, true);
                    this.PreProcessApplications(tran, caller);
                    caller.PreProcessApplications(tran, this);
                    // Pruning runs after both pre-process hooks.
                    this.Synchronise(tran);

                    Ntuple tp = new Ntuple(tran, caller);
                }
                else result.allapplicationsfiltered = true;
            }
            catch (Exception e)
            {
                // Rethrows only the message, so the original type and stack trace are lost.
                throw new Exception(e.Message);
            }
            return result;
        }

        public virtual void FinishRuleModuleAnalysis(Transaction tran, ReportDataGenerator caller)
        {
            // Uses the same empty check as PrepareRuleModuleAnalysis. The manager's intra step
            // runs before this module's post step.
            if (!caller.ApplicationIDs.Equals(string.Empty))
            {
                this.ModuleManager.IntraProcessApplications(tran, this, caller);
                this.PostProcessApplications(tran, caller);
            }
        }
    }
}
