/*
 * Defines OQRule, which works in one of two modes. If LinkedIdentifier is set, it stands in for
 * another rule in its OQRuleGroup: it reports that rule's image and delta flags and runs that
 * rule's ProcessApplications under its own ids. Otherwise it checks the shape of a user-supplied
 * SQL query and hands the rows to SQLOnlyRule to become microcells. Its text members return empty
 * strings, and its colour comes from RuleRag.
 */
using System;
using System.Linq;
using System.Data.Common;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.DataLayer.EntityLayer;


namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
	public class OQRule : Rule 
	{
		/// <summary>
		/// Cache for the linkedRule getter; filled on first use and not refreshed afterwards.
		/// </summary>
		private Rule _linkedRule;
		public string LinkedIdentifier { get; set; }
		public string OpenQueryAlgorithmSQL { get; set; }

		public OQRule(string identifier, RuleGroup rule_group)
			: base(rule_group)
		{
			Identifier = identifier;
		}

		//For json Prototyping
		public OQRule() { }

		/// <summary>
		/// Returns null when LinkedIdentifier is null. Otherwise it looks the rule up once through
		/// the parent, which must be an OQRuleGroup, and throws if the lookup finds nothing.
		/// </summary>
		private Rule linkedRule
		{
			get
			{
				if(!(LinkedIdentifier == null))
				{
					if (this._linkedRule == null)
				    {
					    OQRuleGroup rule_group = (OQRuleGroup)this.Parent;
					    _linkedRule = rule_group.FindRule(this.LinkedIdentifier);
					    if (_linkedRule == null)
						    throw new Exception("IsImageRule in OQRule failed to run because FindRule could not the rule: " + this.LinkedIdentifier);
				    }
				    return this._linkedRule;
				}
				else
				{
					return (Rule)null;
				}
			}
		}

		public override bool IsImageRule
		{
			get 
			{
				// An unlinked rule is never an image rule; a linked one answers as the linked rule
				// does.
				return linkedRule != null && linkedRule.IsImageRule;
			}
		}

		public override bool IsDeltaRule
		{
			get
			{
		        OQRuleGroup rule_group = (OQRuleGroup)this.Parent;
				return linkedRule != null && linkedRule.IsDeltaRule;
			}
		}
 
		/// <summary>
		/// Sets the identifier and always returns false; db_rule is not read.
		/// </summary>
		public bool CreateRule(string identifier, DataRow db_rule)
		{
			bool result = false;
			Identifier = identifier;
			return result;
		}

		public override string InternalName(System.Globalization.CultureInfo culture)
		{
			return "";
	
		}

		public override string InternalDescription(System.Globalization.CultureInfo culture)
		{
			return "";
		}

		protected override string  InternalManifestation(System.Globalization.CultureInfo culture)
		{
			return "";
		}

		protected override string  InternalRemediation(System.Globalization.CultureInfo culture)
		{
			return "";
		}

		protected override string  InternalTestPlan(System.Globalization.CultureInfo culture)
		{
			return "";
		}

		/// <summary>
		/// Feeds Rule.rag when no "&lt;Identifier&gt;.RAG" attribute exists.
		/// </summary>
		protected override RAG  Internalrag
		{
			get 
			{
				return this.RuleRag;
			}
		}

		/// <summary>
		/// Empty override, so this rule skips even the base class's entry and exit logging.
		/// </summary>
		public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			OQRuleGroup rule_group = (OQRuleGroup)this.Parent;
			if (this.LinkedIdentifier != null)
			{
				// Looked up afresh on each run rather than through the cached linkedRule.
				Rule rule = rule_group.FindRule(this.LinkedIdentifier);
				if (rule == null)
					throw new Exception("ProcessApplicationsin OQRule failed to run because FindRule could not the rule: " + this.LinkedIdentifier);

				// The linked rule and its group take this rule's and this group's EntityId and
				// Identifier for the duration of the call, so its work runs under these ids. The
				// saved values are put back afterwards.
				int saveRuleEntityId = rule.EntityId;
				string saveRuleIdentifier = rule.Identifier;
				int saveRuleGroupEntityId = rule.Parent.EntityId;
				string saveRuleGroupIdentifier = rule.Parent.Identifier;
				rule.EntityId = this.EntityId;
				rule.Identifier = this.Identifier;
				rule.Parent.EntityId = this.Parent.EntityId;
				rule.Parent.Identifier = this.Parent.Identifier;

				// The originals are restored on both the success and the failure path before the
				// exception is rethrown.
				try
				{
					rule.ProcessApplications(tran, caller);
					rule.EntityId = saveRuleEntityId;
					rule.Identifier = saveRuleIdentifier;
					rule.Parent.EntityId = saveRuleGroupEntityId;
					rule.Parent.Identifier = saveRuleGroupIdentifier;
				}
				catch (Exception ex)
				{
					rule.EntityId = saveRuleEntityId;
					rule.Identifier = saveRuleIdentifier;
					rule.Parent.EntityId = saveRuleGroupEntityId;
					rule.Parent.Identifier = saveRuleGroupIdentifier;
					throw ex;
				}
			}
			else
			{
				if (this.OpenQueryAlgorithmSQL != null)
				{
					string query = "";
					if (TokenStore.IsEncrypted(OpenQueryAlgorithmSQL))
					{
						// Query text marked as encrypted by TokenStore is decrypted before use;
						// otherwise the stored text is used as is.
						query = TokenStore.Decrypt(this.OpenQueryAlgorithmSQL);
					}
					else
					{
						query = this.OpenQueryAlgorithmSQL;
					}

					//Check that the SQL contains {APP_IDS}
					if (!query.Contains("{APP_IDS}"))
					{
						// The literal "{APP_IDS}" placeholder is required and is replaced with
						// caller.ApplicationIDs. If that string were "1,2", the text "in
						// ({APP_IDS})" would become "in (1,2)".
						throw new Exception("The SQL used for this algorithm does not contain the {APP_IDS} replaceable tag. This tag is needed so that BriveTor can insert the actual Applications before running the SQL. Please correct the SQL used for this Algorithm.");
					}

					//Replace the {APP_IDS}
					string query_with_apps = query.Replace("{APP_IDS}",caller.ApplicationIDs);

					// The query is run here to check the columns it returns.
					DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
					ad.SelectCommand = tran.CreateCommand();
					ad.SelectCommand.CommandText = query_with_apps;
					DataTable results = new DataTable();
				    ad.Fill(results);
    
					if (results.Columns.Count == 0)
					{
						throw new Exception("The custom algorithm SQL did not return any columns. Please correct the SQL used for this Algorithm.");
					}

					// application_id must be the first column, matched without regard to case,
					// which lets later column positions be counted from 1.
					if (results.Columns[0].ColumnName.ToUpper() != "APPLICATION_ID")
					{
						throw new Exception("The SQL used for this algorithm must return the application_id, as the first column.");
					}

					// One format for each column other than application_id. For columns
					// application_id, path and version, the formats are (1, path) and (2,
					// version), and each number equals the column's position.
					SQLOnlyRule.MicrocellFormat[] microcell_formats = new SQLOnlyRule.MicrocellFormat[results.Columns.Count - 1];
					int j = 0;
					foreach (DataColumn col in results.Columns)
					{
						if (col.ColumnName.Contains(" "))
						{
							throw new Exception("The SQL used for Custom Algorithms must not return columns with spaces. The column: "+col.ColumnName+" contains a space. Please correct the SQL used for this Algorithm");
						}

						if (col.ColumnName.ToUpper() != "APPLICATION_ID")
						{
							microcell_formats[j] = new SQLOnlyRule.MicrocellFormat(j + 1, col.DataType, col.ColumnName);
							j++;
						}
					}
					// Passes the same substituted query text on to SQLOnlyRule, along with the
					// formats and this rule.
					SQLOnlyRule.ProcessApplications(tran, caller, query.Replace("{APP_IDS}", caller.ApplicationIDs), microcell_formats, this);

					return;
				}
				else
				{
					throw new Exception ("This algorithm is set as a SQL Only algorithm, but does not have any SQL specified.");
				}
			}
		}
	}
}
