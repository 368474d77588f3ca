/*
 * Defines the abstract base for a single rule. It runs the rule's processing steps against a
 * Transaction and a ReportDataGenerator, holds the rule's text, RAG and fix settings, and offers
 * SQL helpers that turn a query into report detail tables. A run goes in this order:
 * PreProcessApplications, the caller's PreProcessApplications, the subclass's ProcessApplications,
 * the caller's and then the parent RuleGroup's IntraProcessApplications, and finally
 * PostProcessApplications. ProcessApplicationsPlumbing does all of this in one call.
 * PrepareRuleAnalysis and FinishRuleAnalysis do the steps before and after ProcessApplications
 * without calling it, and they share the _startTime field. Attribute and active-flag members
 * delegate to one IHaveAttributesImpl instance, which also feeds the rag lookup.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Xml;
using BriveTor.ASM.Common;
using System.Text;
using BriveTor.ASM.BusinessLogic.Objects;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.Tuples;

using BriveTor.MSI;
using System.Data;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
	public abstract class Rule : Child, IProcessApplications, IHaveAttributes, IHaveActiveFlag, IAmDescribable
	{
		DateTime _process_started = DateTime.MinValue;
		string _manifestation;
		string _remediation;
		RAG _rag;
		/// <summary>
		/// Set only by the constructor and returned by both is_fixable and Internalis_fixable. It
		/// is separate from the settable RuleIsFixable flag, which lives in _ruleisfixable.
		/// </summary>
		bool _is_fixable;
		RAG _fixedrag;
		bool _ruleisfixable;
		int? _action_id;
		/// <summary>
		/// Written by PrepareRuleAnalysis and read by FinishRuleAnalysis to time the rule. Until it
		/// is set it holds DateTime.MinValue, so calling Finish without Prepare logs a duration
		/// measured from that minimum.
		/// </summary>
		DateTime _startTime;
		DateTime _endTime;

		protected abstract string InternalManifestation(CultureInfo culture);
		protected abstract string InternalRemediation(CultureInfo culture);
		protected abstract string InternalTestPlan(CultureInfo culture);
		protected abstract RAG Internalrag { get; }
		public abstract void ProcessApplications(Transaction tran, ReportDataGenerator caller);
		public abstract string InternalName(CultureInfo culture);
		public abstract string InternalDescription(CultureInfo culture);

		/// <summary>
		/// Name of the microcell field that carries serialized fixes.
		/// PrepareMicroCellFieldsForFixes registers it and StoreFixes writes into it, so both rely
		/// on this one key.
		/// </summary>
		readonly string TRANSFORM_FIXES = "__TRANSFORM_FIXES__";
		IHaveAttributesImpl _attributes_impl = new IHaveAttributesImpl();
		/// <summary>
		/// Chains to the two-argument constructor with is_fixable false.
		/// </summary>
		protected Rule(RuleGroup ruleGroup)
			: this(ruleGroup, false)
		{
		}
		protected Rule(RuleGroup ruleGroup, bool is_fixable)
			: base(ruleGroup)
		{
			_is_fixable = is_fixable;
		}

		public Rule() { }

		/// <summary>
		/// The culture is not used. It returns whatever was assigned to RuleManifestation, not
		/// InternalManifestation.
		/// </summary>
		public string Manifestation(CultureInfo culture)
		{
			return RuleManifestation;
		}

		/// <summary>
		/// True when the runtime type implements IImageRule. It is virtual so that OQRule can
		/// answer for the rule it links to.
		/// </summary>
		public virtual bool IsImageRule
		{
			get
			{
				return this is IImageRule;
			}
		}

		public virtual bool IsDeltaRule
		{
			get
			{
				return this is IImageDeltaRule;
			}
		}

		/// <summary>
		/// Like Manifestation, this ignores the culture and returns the stored RuleRemediation
		/// value.
		/// </summary>
		public string Remediation(CultureInfo culture)
		{
			return RuleRemediation;
		}

		/// <summary>
		/// Always returns an empty string; InternalTestPlan is not consulted.
		/// </summary>
		public string TestPlan(CultureInfo culture)
		{
			return "";
		}

		public RAG rag
		{
			get
			{
				// The attribute key is the identifier plus ".RAG"; for a rule "R1" the lookup key
				// is "R1.RAG".
				string identifier = string.Format("{0}.RAG", Identifier);

				EntityAttribute attr;
				// With no such attribute, the subclass's Internalrag decides the colour. For
				// OQRule that is the stored RuleRag.
				if (!GetAttributes().TryGetValue(identifier, out attr))
					return Internalrag;

				try
				{
					RAG rag = (RAG)attr.Value;
					return rag;
				}
				catch (InvalidCastException)
				{
					return RAG.None;
				}
			}
		}

		// Has a fix been identified for the violation?
		public virtual bool is_fixable
		{
			get
			{
				return _is_fixable;
			}
		}

		// Each rule may implement this property to override the default behavior.
		protected virtual bool Internalis_fixable
		{
			get
			{
				return _is_fixable;
			}
		}

		protected RuleModule rule_module	// needed for engineering report
		{
			get
			{
				// Walks up two levels, rule to group to module. It yields null when the
				// grandparent is not a RuleModule, and it needs Parent to be set.
				return Parent.Parent as RuleModule;
			}
		}

		protected RuleGroup rule_group	// needed for engineering report
		{
			get
			{
				return Parent as RuleGroup;
			}
		}

		//
		// PrepareRuleAnalysis is called before processing applications, building machines, and processing applications 
		// to generate auto-mapping to image/delta rules. It gives each rule the chance to do pre-calculation, e.g. DRA's
		// dotnet framework does per-machined calculations. You may also want to save the results to the prepared_rule_results
		// table.
		public virtual void PrepareRuleAnalysis(Transaction tran, ReportDataGenerator caller)
		{
			// Runs the rule's own pre-step and then the caller's, then stamps _startTime in UTC
			// for FinishRuleAnalysis to measure against. Any failure is rethrown as a plain
			// Exception carrying the same message.
			try
			{
				Logger.In();
				PreProcessApplications(tran, caller);
				caller.PreProcessApplications(tran, this);
				string identifier = Identifier;
				_startTime = DateTime.Now.ToUniversalTime();
				Logger.Debug("processing rule {0}, starting at {1}", new object[] { identifier, _startTime.ToString("yyyyMMddHHmmss") });				
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		// 
		// This used to be ProcessApplications, but is now in charge of anything to do with ProcessApplications, IntraProcessApplications
		// and PostProcessApplications.
		//
		public virtual void FinishRuleAnalysis(Transaction tran, ReportDataGenerator caller)
		{
			// Finishing half of a split run. It logs the time elapsed since PrepareRuleAnalysis,
			// then notifies the caller, then the parent group, then runs PostProcessApplications,
			// in that order.
			try
			{
				string identifier = Identifier;
			
		        
                _endTime = DateTime.Now.ToUniversalTime();
				// The custom format groups thousands and rounds, so 1234.6 ms prints as "1,235". A
				// duration that rounds to zero prints as an empty string, because the format uses
				// only '#' placeholders.
				Logger.Debug("processing rule {0} done after {1:###,###,###} milliseconds", 
					new object[] { identifier, 
					    _endTime.Subtract(_startTime).TotalMilliseconds });

				caller.IntraProcessApplications(tran, this);

				// Parent must be a RuleGroup. Otherwise rule_group is null and the next call
				// fails, which surfaces as the wrapped Exception.
				var rule_group = Parent as RuleGroup;
				rule_group.IntraProcessApplications(tran, this, caller);

				PostProcessApplications(tran, caller);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Single-call version of the whole rule run. Unlike the split methods, it calls
		/// ProcessApplications itself and keeps going if that call fails.
		/// </summary>
		public virtual void ProcessApplicationsPlumbing(Transaction tran, ReportDataGenerator caller)
		{
			try
			{
				Logger.In();
				PreProcessApplications(tran, caller);
				caller.PreProcessApplications(tran, this);

				string identifier = Identifier;
				DateTime st = DateTime.Now.ToUniversalTime();
				Logger.Debug("processing rule {0}, starting at {1}", new object[] { identifier, st.ToString("yyyyMMddHHmmss") });

				try
				{
					// A failure here is contained. It is logged and reported through
					// caller.ProcessFailure, and the remaining notifications and the post-step
					// still run.
					ProcessApplications(tran, caller);
				}
				catch (Exception ex)
				{
					Logger.Error("RULE FAILED TO RUN : {0} - EXCEPTION: {1}", new object[] { identifier, ex.Message });
					caller.ProcessFailure(tran, ex);
					// The later steps continue on a new Transaction built from the old one and
					// begun here. The reference held by whoever called this method is not changed.
					tran = new Transaction(tran);
					tran.BeginTran(true);
				}

				DateTime et = DateTime.Now.ToUniversalTime();

				Logger.Debug("processing rule {0} done after {1:###,###,###} milliseconds", new object[] { identifier, et.Subtract(st).TotalMilliseconds });

				caller.IntraProcessApplications(tran, this);

				var rule_group = Parent as RuleGroup;
				rule_group.IntraProcessApplications(tran, this, caller);

				PostProcessApplications(tran, caller);
			}
			finally
			{
				// Balances the Logger.In above, even when an exception from the pre-steps or
				// notifications escapes.
				Logger.Out();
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

		/// <summary>
		/// Default hook that does nothing besides logging entry and exit; derived rules override it
		/// to add their own work.
		/// </summary>
		public virtual void PostProcessApplications(Transaction tran, ReportDataGenerator caller)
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
		/// Must be applied to the microcell field set before StoreFixes assigns the fixes field on
		/// a microcell built from it.
		/// </summary>
		protected void PrepareMicroCellFieldsForFixes(CellFields microcell_fields)
		{
			microcell_fields.Add(TRANSFORM_FIXES);
		}

		/// <summary>
		/// Serializes every fix under one "Modifications" root element without an XML declaration
		/// and stores the text in the fixes field. An empty sequence still stores
		/// "&lt;Modifications /&gt;".
		/// </summary>
		protected void StoreFixes(Microcell microcell, IEnumerable<Modification> fixes)
		{
			StringBuilder sb = new StringBuilder();

			XmlWriterSettings xl_settings = new XmlWriterSettings();
			xl_settings.OmitXmlDeclaration = true;
			xl_settings.Encoding = new UnicodeEncoding();

			// Disposing the writer flushes it, so sb is only read after the using block ends.
			using (XmlWriter w = XmlWriter.Create(sb, xl_settings))
			{
				w.WriteStartElement("Modifications");
				foreach (Modification modification in fixes)
				{
					modification.Serialize(w);
				}
				w.WriteEndElement();
			}

			microcell[TRANSFORM_FIXES] = sb.ToString();
		}

		// Each derived class may override this routine to provide a serialized object for
		// display in the engineering reports.
		public virtual ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int application_id, List<int> conflicting_app_ids)
		{
			// Default for rules that have no expanded details; callers get null.
			return null;
		}

        public virtual XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int application_id, List<int> conflicting_app_ids)
		{
			return null;
		}

//Common Code used accross many rules. Currently not refactored.
		protected ReportExpandedDetails GetReportExpandedDetailsObj(Transaction tran, string query, string[] columns, string identifier)
		{
			// Builds a header, a style and a row list from the query result. Every name in columns
			// must be a column of the result, or the row indexer throws.
			DataView view = Execute(tran, query);

			ReportExpandedDetails red = new ReportExpandedDetails();
			red.identifier = identifier;

			// Sets the column style from its prefix. "CurrentVersion" gives "current",
			// "ConflictingPath" gives "conflicting", and "Path" gives "shared". The match is
			// case-sensitive, so "currentX" counts as shared.
			Regex r_current = new Regex(@"^(Current|Conflicting)(.*)");
            

			for (int i = 0; i < columns.Length; i++)
			{
				red.headers.Add(columns[i].ToString());

				//Input the styling
                Match current = r_current.Match(columns[i].ToString());
				
				string styling = "";
				if(!current.Success)
				{
					styling = "shared";
				}
				else
				{
					styling = current.Groups[1].Value.ToLower();
				}
				
				red.styling.Add(styling);
			}

			foreach (DataRowView row in view)
			{
				List<string> row_list = new List<string>();
				for (int j = 0; j < columns.Length; j++)
				{
					// Values are turned to text in the order of columns, so each data row lines up
					// with headers and styling.
					row_list.Add(row[columns[j]].ToString());
				}
				red.data.Add(row_list);
			}
			return red;
		}

        protected XmlDocument GetReportExpandedDetailsXml(Transaction tran, string query, string[] columns, string identifier)
		{
			// XML counterpart of GetReportExpandedDetailsObj. It builds a "wrapper" element
			// carrying the identifier, a "headers" element with one "col" per requested column,
			// and a "data" element with one "row" per result row.
			DataView view = Execute(tran, query);

			XmlDocument doc = new XmlDocument();
			XmlElement e = doc.CreateElement("wrapper");
			XmlElement headers = doc.CreateElement("headers");
			XmlElement data = doc.CreateElement("data");

			e.Attributes.Append(doc.CreateAttribute("identifier")).Value = identifier;

			for (int i = 0; i < columns.Length; i++)
		        {
					XmlElement header_row = doc.CreateElement("col");
					header_row.Attributes.Append(doc.CreateAttribute("title")).Value = columns[i].ToString();
					header_row.Attributes.Append(doc.CreateAttribute("name")).Value = columns[i].ToString();
					headers.AppendChild(header_row);
		        }

			e.AppendChild(headers);

			foreach (DataRowView row in view)
			{
				XmlElement data_row = doc.CreateElement("row");
				// Every row reads a conflicting_application_id column, so the query must return it
				// even when it is not listed in columns.
				data_row.Attributes.Append(doc.CreateAttribute("conflicting_application_id")).Value = row["conflicting_application_id"].ToString();
				for (int i = 0; i < columns.Length; i++)
				{
					XmlElement data_col = doc.CreateElement("col");
					data_col.Attributes.Append(doc.CreateAttribute("data")).Value = row[columns[i]].ToString();
					data_col.Attributes.Append(doc.CreateAttribute("name")).Value = columns[i].ToString();
                    

					data_row.AppendChild(data_col);
				                
				}
				
				data.AppendChild(data_row);
			}
			e.AppendChild(data);
			doc.AppendChild(e);

			return doc;
		}

//For SQLOnly design
		protected System.Data.DataView Execute(Transaction tran, string query)
		{
			// Replaces the transaction's current command with one running this text query, and
			// returns a view over the first result table. The query must yield at least one result
			// set.
			System.Data.Common.DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
			tran.Cmd = tran.CreateCommand();
			tran.Cmd.CommandText = query;
			tran.Cmd.CommandType = CommandType.Text;
			ad.SelectCommand = tran.Cmd;
			System.Data.DataSet results = new DataSet();
			ad.Fill(results);

			System.Data.DataView view = new System.Data.DataView(results.Tables[0]);

			return view;
		}

		/// <summary>
		/// Plain stored text that Manifestation returns; it is not linked to InternalManifestation.
		/// </summary>
		public string RuleManifestation
		{
			get { return _manifestation; }
			set { _manifestation = value; }
		}

		public string RuleRemediation
		{
			get
			{
				return _remediation;
			}
			set
			{
				_remediation = value;
			}
		}

		/// <summary>
		/// Plain stored colour, separate from the rag property; OQRule's Internalrag returns it.
		/// </summary>
		public RAG RuleRag
		{
			get { return _rag; }
			set { _rag = value; }
		}

		public RAG RuleFixedRag
		{
			get { return _fixedrag; }
			set { _fixedrag = value; }
		}

		public bool RuleIsFixable
		{
			get { return _ruleisfixable; }
			set { _ruleisfixable = value; }
		}
         
		public int? ActionID
		{
			get { return _action_id; }
			set { _action_id = value; }
		}

		#region IHaveAttributes Members

		/// <summary>
		/// Returns the attribute dictionary kept by _attributes_impl; the rag property searches it
		/// for the "&lt;Identifier&gt;.RAG" entry.
		/// </summary>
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
		/// Stored in _attributes_impl along with the entity fields, not in a field of this class.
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

		/// <summary>
		/// Name and Description forward to the subclass's culture-aware InternalName and
		/// InternalDescription.
		/// </summary>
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
