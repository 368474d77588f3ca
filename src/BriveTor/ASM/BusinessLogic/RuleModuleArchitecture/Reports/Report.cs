/*
 * Persists and renders report data for one rule module. The constructor walks the module's rule
 * groups and rules into in-memory axes. CreateFixedAxes, SyncAxisOne, SyncAxisFour and GetAxes
 * reconcile those axes with rep_axis_* rows that hang off one rep_report row. The SetCell
 * overloads map axis identifiers to ids and store each cell's RAG, datums and microcells. The
 * remaining methods build XML strings and DataSets for summary, quick start, estate view, action
 * and detail reports, by running stored procedures or by handing this Report to query classes. Any
 * method that reads _rep_report needs one of the loading methods to have run first.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.Exceptions;
using System.Data.Common;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using DataTransaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;


namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    /// <summary>
    /// The report identifier is the rule module's identifier, passed to Identity by the
    /// constructor. So GetReport(tran, this.Identifier) finds the rep_report row that belongs to
    /// this module.
    /// </summary>
    public class Report : Identity
	{
		#region Members...

		/// <summary>
		/// The module whose groups and rules define axes two and three. Its Active flag, product
		/// name and localised strings also feed the generated XML.
		/// </summary>
		private RuleModule _rule_module = null;

        /// <summary>
        /// The database report row. It is null after construction and is filled by CreateFixedAxes,
        /// GetAxes, SyncAxisOne, SyncAxisFour or GetEstateViewDataTable. ReportID, SetCell, Recycle
        /// and the query helpers dereference it, so one of those must run first.
        /// </summary>
        private rep_report _rep_report = null;

		/// <summary>
		/// Holds the group currently being visited while the constructor enumerates groups. The
		/// constructor clears it once enumeration ends.
		/// </summary>
		private RuleGroup _rule_group = null;

		/// <summary>
		/// Replaced with a new list for each visited group. Duplicate rules are therefore filtered
		/// only within one group, and the same rule identifier in two groups yields a point under
		/// each.
		/// </summary>
		private List<Rules.Rule> _rule_reference_list = null; // Used in counting the unique usage of rules

		private Dictionary<int, bool> _encrypt_applications = new Dictionary<int, bool>();

		/// <summary>
		/// The attribute name given to rule-group cells in GetAppGroupSummary. It is the microcell
		/// element name with "_count" appended.
		/// </summary>
		static private string _microcell_count_field = String.Format("{0}_count", Microcell.ElementName);

		/// <summary>
		/// A process-wide cache of the embedded summary stylesheet text. DefaultSummaryXSL fills it
		/// on first use.
		/// </summary>
		static private string _summary_xsl = null;

		/// <summary>
		/// The application axis. The constructor never loads it; SyncAxisOne rebuilds its points
		/// from every application in the database.
		/// </summary>
		private Axis _axis_one = new Axis("axis.applications");

		/// <summary>
		/// The rule-group axis, filled once by the constructor with one point per group the module
		/// enumerates.
		/// </summary>
		private Axis _axis_two = new Axis("axis.rulegroups");

		/// <summary>
		/// The rule axis, filled by the constructor with one point per distinct rule identifier
		/// within each group.
		/// </summary>
		private Axis _axis_three = new Axis("axis.rules");

		/// <summary>
		/// The image axis. The constructor opens and closes its load but adds no points;
		/// SyncAxisFour writes image rows to the database only.
		/// </summary>
		private Axis _axis_four = new Axis("axis.images");

		#endregion

		#region Column enumerations...

		/// <summary>
		/// Ordinal positions of the columns in the first result table of the export stored
		/// procedure. GetAppGroupSummary reads rows by these numbers and also uses the member names
		/// as XML attribute names and as sort keys in RemapSortQuery. Renumbering or reordering
		/// members changes which column is read.
		/// </summary>
		internal enum app_group_summary_columns
		{
			app_tid = 0,
			app_sid = 1,
			name = 2,
			manufacturer = 3,
			version = 4,
			original_src_file = 5,
			file_name = 6,
			source = 7,
			package_type = 8,
			fixable = 9,
			app_state = 10,
			/// <summary>
			/// Position 11 is where GetAppGroupSummary splits the result columns. Column 11 is
			/// treated as the module RAG, and from column 12 on each column name is looked up as a
			/// rule-group identifier.
			/// </summary>
			module_rag = 11,
			/// <summary>
			/// Not read from the result row. GetAppGroupSummary computes this attribute from
			/// module_rag and the remediation uses dictionary.
			/// </summary>
			hidden_rag = 12,
			remediation_link = 13,
			is_customized = 14,
		}

		private enum unlock_assessment_columns
		{
			app_sid = 0,
			app_tid = 1,
			name = 2,
			manufacturer = 3,
			version = 4,
			source = 5,
			module_rag = 6,
		}

		#endregion

		#region Constructors...

		/// <summary>
		/// The constructor must run all three BeginPointsLoad calls before enumeration and all
		/// EndPointsLoad calls after it, so every AddPoint made by the visitors falls inside an
		/// open load. fixed_report_index is boxed as the visitor state, so each visit unboxes its
		/// own copy.
		/// </summary>
		public Report(RuleModule rule_module)
			: base(rule_module.Identifier)
		{
			int fixed_report_index = 0;

			_rule_module = rule_module; 

			// Run once on distinct groups
			axis_two.BeginPointsLoad();

			axis_three.BeginPointsLoad();

			axis_four.BeginPointsLoad();

			rule_module.EnumerateGroups(new RuleGroupVisitor(RuleGroupVisitor), fixed_report_index);

			axis_two.EndPointsLoad();

			axis_three.EndPointsLoad(); 

			axis_four.EndPointsLoad();

			// _rule_group only means something during enumeration. Clearing it leaves no stale
			// group on the finished object.
			_rule_group = null;
		}
		#endregion

		/// <summary>
		/// Throws if _rep_report has not been loaded yet. Call GetAxes, CreateFixedAxes or one of
		/// the Sync methods first.
		/// </summary>
		public int ReportID
		{
			get { return _rep_report.report_id; }
		}

		public RuleModule RuleModule
		{
			get { return _rule_module; }
		}

		public bool Active
		{
			get { return _rule_module.Active; }
		}

		/// <summary>
		/// Called by EnumerateGroups for each group. index is a local copy of the unboxed state, so
		/// the increments never reach later groups. With state 0 the group point gets order 0 and
		/// EnumerateRules receives 1, so every rule visit in the group sees state 1.
		/// </summary>
		private void RuleGroupVisitor(RuleGroup rule_group, object state)
		{
			int index = (int)state;

			axis_two.AddPoint(rule_group, index++);

			_rule_group = rule_group;

			// Resetting here scopes DoesRuleExist to the current group. It is reset before
			// EnumerateRules runs so the rule visitor finds an empty list for the new group.
			_rule_reference_list = new List<Rules.Rule>();

			rule_group.EnumerateRules(new RuleVisitor(RuleVisitor), index++);
		}

		/// <summary>
		/// A linear, case-insensitive scan of the rules already kept for this group. For example,
		/// "Rule1" and "RULE1" count as the same rule.
		/// </summary>
		private bool DoesRuleExist(string identifier)
		{
			foreach (var rule in _rule_reference_list)
			{
				if (rule.Identifier.ToUpper() == identifier.ToUpper())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Adds a point to axis three only for the first occurrence of an identifier in the group.
		/// A later duplicate is skipped entirely, including its order value.
		/// </summary>
		private void RuleVisitor(RuleGroup rule_group, Rules.Rule rule, object state)
		{
			int index = (int)state;

			if (!DoesRuleExist(rule.Identifier))
			{
				_rule_reference_list.Add(rule);

				axis_three.AddPoint(rule_group, rule, index++);
			}
		}
        #region axis...

        /// <summary>
        /// Setters are protected, so only this class and subclasses can swap an axis. Outside
        /// callers can still change the points of the Axis object they get back.
        /// </summary>
        public Axis axis_one
        {
			get { return _axis_one; }
			protected set { _axis_one = value; }
        }

		public Axis axis_two
		{
			get { return _axis_two; }
			protected set { _axis_two = value; }
		}

        public Axis axis_three
        {
			get { return _axis_three; }
			protected set { _axis_three = value; }
        }

		public Axis axis_four
		{
			get { return _axis_four; }
			protected set { _axis_four = value; }
		}
        #endregion

        #region Fixed axes...

        /// <summary>
        /// Coordinate the fixed axes with the database
        /// </summary>
        /// <param name="tran"></param>
        public void CreateFixedAxes(DataTransaction tran)
        {
			// Creates the report row only when none is loaded, copying the identifiers of all four
			// axes into it. Each axis is then handled in turn: existing rows are read, their
			// database ids are stamped onto matching in-memory points, and a ChangePoints pass
			// creates rows for the rest. Stamping must come before ChangePoints, because the
			// visitors create a row only for points whose axis_id is still null.
			if (_rep_report == null)
			{
				// Create the report record 
				_rep_report = new rep_report();

				_rep_report.identifier = this.Identifier;
				_rep_report.axis_one_identifier = this.axis_one.Identifier;
				_rep_report.axis_two_identifier = this.axis_two.Identifier;
				_rep_report.axis_three_identifier = this.axis_three.Identifier;
				_rep_report.axis_four_identifier = this.axis_four.Identifier;
				_rep_report.Create(tran);
			}

			// Read axis 2 db records

			rep_axis_two axis_two = new rep_axis_two();
			// Lookup filters on the fields set on this template object, here only report_id. It
			// therefore returns every axis-two row stored for this report.
			axis_two.report_id = _rep_report.report_id;

			rep_axis_two[] two_records = axis_two.Lookup(tran);

			// Create axis two points in the axis 

			foreach(rep_axis_two axis_two_point in two_records)
			{
				// A null result means the stored identifier matches no current point, for example
				// a group no longer in the module. Such rows are left in the database untouched.
				DataRow dr = this.axis_two.FindPointByIdentifier(axis_two_point.identifier);

				if (dr != null)
				{
					// Column 5 of the point row receives the database id of the stored record with
					// the same identifier.
					dr[5] = axis_two_point.axis_two_id;
				}
			}

			// Create new axis two points in the database for those that have not been customised 

			Pair<DataTransaction, object> two_state = new Pair<DataTransaction, object>(tran, 0);

			// two_state carries the transaction and a counter starting at 0. AxisTwoPointVisitor
			// advances the counter each time it creates a row, so new records get orders 0, 1, 2
			// in visiting order.
			this.axis_two.ChangePoints(new Axis.PointChanger(AxisTwoPointVisitor), two_state);

			rep_axis_three axis_three = new rep_axis_three();
			axis_three.report_id = _rep_report.report_id;

			rep_axis_three[] three_records = axis_three.Lookup(tran);

			// Create axis three points in the axis 

			foreach (rep_axis_three axis_three_point in three_records)
			{
				DataRow dr = this.axis_three.FindPointByIdentifier(axis_three_point.identifier);

				if (dr != null)
				{
					dr[5] = axis_three_point.axis_three_id;
				}
			}

			// Create new axis three points in the database for those that have not been customised 

			Pair<DataTransaction, object> three_state = new Pair<DataTransaction, object>(tran, 0);

			// Same pattern as axis two, with a counter of its own starting at 0.
			// AxisThreePointVisitor also saves each point's group identifier.
			this.axis_three.ChangePoints(new Axis.PointChanger(AxisThreePointVisitor), three_state);

			rep_axis_four axis_four = new rep_axis_four();
			axis_four.report_id = _rep_report.report_id;


			rep_axis_four[] four_records = axis_four.Lookup(tran);

			// Create axis four points in the axis 

			foreach (rep_axis_four axis_four_point in four_records)
			{
				DataRow dr = this.axis_four.FindPointByIdentifier(axis_four_point.identifier);

				if (dr != null)
				{
					dr[5] = axis_four_point.axis_four_id;
				}
			}

			// Create new axis four points in the database for those that have not been customised 

			Pair<DataTransaction, object> four_state = new Pair<DataTransaction, object>(tran, 0);

			// Axis four is reconciled the same way. Because the constructor adds no points to it,
			// it only changes if points were added to the axis some other way.
			this.axis_four.ChangePoints(new Axis.PointChanger(AxisFourPointVisitor), four_state);
		}

		/// <summary>
		/// Unlike the other visitors, this one uses the order parameter it is given rather than a
		/// counter. It expects the state to be the Transaction itself.
		/// </summary>
		private void AxisOnePointVisitor(string identifier, string name, string description, int order, string group_id, ref int? axis_id, object state)
		{
			// Commit the point if it has no database record yet

			if (axis_id == null)
			{
				// The as cast yields null when the state is not a Transaction, and Create then
				// receives that null.
				Transaction tran = state as Transaction;

				rep_axis_one r1 = new rep_axis_one();
				r1.report_id = _rep_report.report_id;
				r1.identifier = identifier;
				r1.name = name;
				r1.description = description;
				r1.order = order;

				r1.Create(tran);

				// Writing back through ref hands the new id to the caller's point, so the point
				// counts as committed from then on.
				axis_id = r1.axis_one_id;
			}
		}

		/// <summary>
		/// Ignores the incoming order and numbers only the new rows. Points that already have an id
		/// consume no number. Example: with points A (stored), B (new) and C (new), B gets order 0
		/// and C gets order 1.
		/// </summary>
		private void AxisTwoPointVisitor(string identifier, string name, string description, int order, string group_id, ref int ?axis_id, object state)
		{
			// Commit the point if it has no database record yet

			if (axis_id == null)
			{
				Pair<DataTransaction, object> two_state = state as Pair<DataTransaction, object>;
				
				DataTransaction tran = two_state.first;
				
				// Reading and storing back on the shared Pair is what makes the counter survive
				// from one visit to the next. The Pair is a reference object, while the unboxed
				// int would not survive.
				int next_order = (int)two_state.second; two_state.second = next_order + 1;

                rep_axis_two r2 = new rep_axis_two();
				r2.report_id = _rep_report.report_id;
				r2.identifier = identifier;
				r2.name = name;
				r2.description = description;
				r2.order = next_order;

				r2.Create(tran);

				axis_id = r2.axis_two_id;
			}
		}

		/// <summary>
		/// Same numbering as the axis-two visitor. It also persists group_id so that a rule row
		/// records the group it was found under.
		/// </summary>
		private void AxisThreePointVisitor(string identifier, string name, string description, int order, string group_id, ref int? axis_id, object state)
		{
			// Commit the point if it has no database record yet

			if (axis_id == null)
			{
				Pair<DataTransaction, object> three_state = state as Pair<DataTransaction, object>;

				DataTransaction tran = three_state.first;

				int next_order = (int)three_state.second; three_state.second = next_order + 1;

				rep_axis_three r3 = new rep_axis_three();
				r3.report_id = _rep_report.report_id;
				r3.identifier = identifier;
				r3.name = name;
				r3.description = description;
				r3.order = next_order;
				r3.group_identifier = group_id; // better than looking up when we need it for axis_three!!!

				r3.Create(tran);

				axis_id = r3.axis_three_id;
			}
		}
		#endregion

		#region Variable axes...
		// Independant variable axes...

		internal static rep_report GetReport(DataTransaction tran, string identifier)
		{
			// Looks up report rows by identifier only. When several match, the first one returned
			// wins; with no match the result is null, and callers then call CreateFixedAxes.
			rep_report r = new rep_report();
			r.identifier = identifier;

			rep_report[] rs = r.Lookup(tran);

			if (rs.Length > 0)
			{
				return rs[0];
			}

			return null;
		}

		public void SyncAxisOne(DataTransaction tran)
		{
			// The report row is re-read on every call, replacing any row already held.
			// CreateFixedAxes runs only when the database has none, so ReportID is safe to use
			// below.
			_rep_report = GetReport(tran, this.Identifier);

			if (_rep_report == null)
			{
				CreateFixedAxes(tran);
			}

			// RemovePoints inside the load bracket means axis one is rebuilt from scratch on every
			// sync, instead of being merged with earlier points.
			this.axis_one.BeginPointsLoad();

			this.axis_one.RemovePoints();

			asm_application[] application_list = asm_application.RetrieveAll(tran);

			// The whole rep_axis_one table is read once and filtered in memory per application.
			// This avoids one query per application.
			DataTable rep_axis_one_table = rep_axis_one.SelectTable(tran);

			foreach (asm_application app in application_list)
			{
				// Matches on both identifier and report id, so rows that belong to other reports'
				// axis one are ignored.
				DataRow[] rep_axis_one_rows = rep_axis_one_table.Select(String.Format("identifier='{0}' and report_id={1}", app.identifier, this.ReportID));

				// An application with no row gets a new record: product name as the name,
				// manufacturer as the description, and order 0. The point uses the new id.
				if (rep_axis_one_rows.Length == 0)
				{
					rep_axis_one axis_one = new rep_axis_one();

					axis_one.report_id = _rep_report.report_id;
					axis_one.identifier = app.identifier;
					axis_one.name = app.product_name;
					axis_one.description = app.manufacturer;
					axis_one.order = 0;

					axis_one.Create(tran);

					this.axis_one.AddPoint(axis_one.axis_one_id, app.identifier, app.product_name, app.manufacturer, 0);
				}
				else
				{
					// For an existing row, the stored name and description are used, not the
					// application's current product name and manufacturer.
					this.axis_one.AddPoint((int)rep_axis_one_rows[0]["axis_one_id"], (string)rep_axis_one_rows[0]["identifier"], (string)rep_axis_one_rows[0]["name"], (string)rep_axis_one_rows[0]["description"], 0);
				}
			}

			this.axis_one.EndPointsLoad();
		}

		public void SyncAxisFour(DataTransaction tran, List<Objects.DeprecatedMappingItem> deltaMappings)
		{
			// Like SyncAxisOne, it makes sure the report row exists. It only inserts rep_axis_four
			// records and never touches the in-memory axis_four points.
			_rep_report = GetReport(tran, this.Identifier);

			if (_rep_report == null)
			{
				CreateFixedAxes(tran);
			}

			snap_image[] image_list = snap_image.RetrieveAll(tran);

			DataTable rep_axis_four_table = rep_axis_four.SelectTable(tran);

			// Pending new rows are keyed by report id concatenated with the identifier as a
			// string. For example, report 7 and image "img1" give "7img1". This drops duplicates
			// across both the image loop and the mapping loop.
			Dictionary<string, rep_axis_four> images = new Dictionary<string, rep_axis_four>();

			foreach (var image in image_list)
			{
				DataRow[] rep_axis_four_rows = rep_axis_four_table.Select(String.Format("identifier='{0}' and report_id={1}", image.identifier, this.ReportID));

				rep_axis_four axis_four = new rep_axis_four();

				// A row is created for an image only when none exists for this report. The entity
				// built for an existing image is thrown away.
				if (rep_axis_four_rows.Length == 0)
				{
					axis_four.report_id = _rep_report.report_id;
					axis_four.identifier = image.identifier;
					axis_four.name = image.name;
					axis_four.description = image.description;
					axis_four.order = 0;

					if (!images.ContainsKey(_rep_report.report_id + image.identifier))
					{
						images.Add(_rep_report.report_id + image.identifier, axis_four);
					}
				}				
			}

			foreach (Objects.DeprecatedMappingItem mapping in deltaMappings)
			{
				// A delta mapping becomes one axis-four point whose identifier joins the pre and
				// post image identifiers with a colon, for example "a:b". Its name and description
				// use an arrow, for example "X -> Y".
				string identifierName = string.Format("{0}:{1}", mapping.PreImageIdentifier, mapping.PostImageIdentifier);
				string name = string.Format("{0} -> {1}", mapping.PreImageName, mapping.PostImageName);
				string description = string.Format("{0} -> {1}", mapping.PreOSName, mapping.PostOSName);

				DataRow[] rep_axis_four_rows = rep_axis_four_table.Select(String.Format("identifier='{0}' and report_id={1}", identifierName, this.ReportID));

				rep_axis_four axis_four = new rep_axis_four();

				if (rep_axis_four_rows.Length == 0)
				{
					axis_four.report_id = _rep_report.report_id;
					axis_four.identifier = identifierName;
					axis_four.name = name;
					axis_four.description = description;
					axis_four.order = 0;

					if (!images.ContainsKey(_rep_report.report_id + identifierName))
					{
						images.Add(_rep_report.report_id + identifierName, axis_four);
					}
				}
			}

			// All inserts happen after both scans, so a mapping whose identifier equals an image
			// identifier is created only once.
			foreach (rep_axis_four axis_four in images.Values)
			{
				axis_four.Create(tran);
			}
		}

		/// <summary>
		/// Same counter scheme as the axis-two visitor. Orders restart at 0 on every
		/// CreateFixedAxes call and count only rows created in that call.
		/// </summary>
		private void AxisFourPointVisitor(string identifier, string name, string description, int order, string group_id, ref int? axis_id, object state)
		{
			// Commit the point if it has no database record yet
            if (axis_id == null)
            {
                Pair<DataTransaction, object> four_state = state as Pair<DataTransaction, object>;

                DataTransaction tran = four_state.first;

                int next_order = (int)four_state.second; four_state.second = next_order + 1;

                rep_axis_four r4 = new rep_axis_four();
                r4.report_id = _rep_report.report_id;
                r4.identifier = identifier;
                r4.name = name;
                r4.description = description;
                r4.order = next_order;

                r4.Create(tran);

                axis_id = r4.axis_four_id;
            }
		}

        public void GetAxes(BriveTor.ASM.Common.BusinessLogic.Transaction tran, System.Globalization.CultureInfo culture)
		{
            // Retrieve the report record
            rep_report r = new rep_report();
			// Unlike the Sync methods, this one never creates a report. A module with no stored
			// report raises ReportException.
			r.identifier = this.Identifier;

            rep_report[] rs = r.Lookup(tran);

			if (rs.Length == 0)
			{
                throw new ReportException(String.Format("No report generated for module {0}", _rule_module.Identifier));
            }

			if (rs.Length > 0)
			{
				_rep_report = rs[0];
			}

			// Retrieve axis two records

			rep_axis_two rep2 = new rep_axis_two();
			rep2.report_id = _rep_report.report_id;
			
			rep_axis_two[] two_records = rep2.Lookup(tran);
			
			// Ids are stamped only onto axes that already have points. Stored records whose
			// identifier matches no point are handled by SyncPoint, whose behaviour is not shown
			// here.
			if (axis_two.HasPoints())
			{
				foreach (rep_axis_two r2 in two_records)
				{
					axis_two.SyncPoint(r2.identifier, r2.axis_two_id);
				}
			}

			// Retrieve axis three records

			rep_axis_three rep3 = new rep_axis_three();
			rep3.report_id = _rep_report.report_id;
			
			rep_axis_three[] three_records = rep3.Lookup(tran);

			if (axis_three.HasPoints())
			{
				foreach (rep_axis_three r3 in three_records)
				{
					axis_three.SyncPoint(r3.identifier, r3.axis_three_id);
				}
			}

			// Retrieve axis four records

			rep_axis_four rep4 = new rep_axis_four();
			rep4.report_id = _rep_report.report_id;
			
			rep_axis_four[] four_records = rep4.Lookup(tran);

			if (axis_four.HasPoints())
			{
				foreach (rep_axis_four r4 in four_records)
				{
					axis_four.SyncPoint(r4.identifier, r4.axis_four_id);
				}
			}
        }
        #endregion

		#region Submit changed objects to report information structures...
		/// <summary>
		/// An application-level cell: the group and rule identifiers are passed as null, so Map
		/// gets no group or rule axis.
		/// </summary>
		public void SetAppCell(Transaction tran, int app_tid, string axis_one_identifier, Cell cell, ReportDataGenerator caller)
		{
			SetCell(tran, app_tid, axis_one_identifier, null, null, cell, caller);
		}

		/// <summary>
		/// An application-by-group cell. A non-null axis-two id (with no axis-three id) makes
		/// SetCell feed the module summary.
		/// </summary>
		public void SetAppGroupCell(DataTransaction tran, int app_tid, string axis_one_identifier, string axis_two_identifier, Cell cell, ReportDataGenerator caller)
		{
			SetCell(tran, app_tid, axis_one_identifier, axis_two_identifier, null, cell, caller);
		}

		/// <summary>
		/// An application-by-rule cell. A non-null axis-three id makes SetCell feed the summary of
		/// the rule's group.
		/// </summary>
		public void SetAppGroupRuleCell(Transaction tran, int app_tid, string axis_one_identifier, string axis_two_identifier, string axis_three_identifier, Cell cell, ReportDataGenerator caller)
		{
			SetCell(tran, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, cell, caller);
		}

		/// <summary>
		/// Resolves the axis-one identifier from the transient application id through the caller.
		/// When the caller returns null, the cell is silently dropped.
		/// </summary>
		public void SetCell(DataTransaction tran, int app_tid, string axis_two_identifier, string axis_three_identifier, Cell cell, ReportDataGenerator caller)
		{
			if (cell == null)
			{
				return;	// exit on nodata
			}

			string axis_one_identifier = caller.AppTIDToAppplicationIdentifier(app_tid); // This is the id used in the reports!!

			if (axis_one_identifier != null)
			{
				SetCell(tran, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, cell, caller);
			}		
		}

		/// <summary>
		/// Chooses the axis-four identifier. With no current image it is null. With an image, a
		/// non-empty delta identifier takes priority over the image's own identifier, which matches
		/// the "pre:post" points that SyncAxisFour writes.
		/// </summary>
		public void SetCell(DataTransaction tran, int app_tid, string axis_one_identifier, string axis_two_identifier, string axis_three_identifier, Cell cell, ReportDataGenerator caller)
		{
			if (cell == null)
			{
				return;	// exit on nodata
			}

			if( caller.CurrentImage == null )
			{
				SetCell( tran, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, cell, caller, null );
			}
			else
			{
				if( !string.IsNullOrEmpty( caller.deltaIdentifier ) )
				{
					SetCell( tran, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, cell, caller, caller.deltaIdentifier );
				}
				else
				{
					SetCell( tran, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, cell, caller, caller.CurrentImage.Identifier );
				}
			}
		}

		/// <summary>
		/// Maps the identifiers to axis ids and eta, theta and iota through caller.Map, folds the
		/// cell into the right summary, then replaces the stored cell and writes its datums and
		/// microcells. The return after a summary lookup happens before any database write, so a
		/// cell whose summary lookup gives null is not stored at all.
		/// </summary>
		public void SetCell(DataTransaction tran, int app_tid, string axis_one_identifier, string axis_two_identifier, string axis_three_identifier, Cell cell, ReportDataGenerator caller, string axis_four_identifier)
		{
			if (cell == null)
			{
				return;	// exit on nodata
			}

			rep_cell r = new rep_cell();

			r.report_id = _rep_report.report_id;

			int? axis_one_id, axis_two_id, axis_three_id, axis_four_id, eta, theta, iota;

			caller.Map(_rep_report.identifier, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier, axis_four_identifier, out axis_one_id, out axis_two_id, out axis_three_id, out axis_four_id, out eta, out theta, out iota);

			r.axis_one_id = axis_one_id;
			r.axis_two_id = axis_two_id;
			r.axis_three_id = axis_three_id;
			r.axis_four_id = axis_four_id;

			r.eta = eta;
			r.theta = theta;
			r.iota = iota;

            #region Summaries...
            // Rule-level cells (axis three set) are added to the summary for the parent rule
            // group. Group-level cells (only axis two set) are added to the module summary.
            // Application-level cells update no summary.
            CellSummary summary = null;

			if (r.axis_three_id != null)
			{
				summary = caller.GetSummariesForParent(_rule_module.GetRuleGroup(axis_two_identifier))[axis_one_identifier];
				
				if (summary == null)
				{
					return;
				}

				summary.AppGroupSummary(cell);
			}
			else if (r.axis_two_id != null)
			{
				summary = caller.GetSummariesForParent(_rule_module)[axis_one_identifier];

				if (summary == null)
				{
					return;
				}

				summary.AppSummary(cell);
			}
            #endregion

			// Looks for a cell stored with the same key fields. If one exists, its id is copied
			// over so Delete removes that row, and Create writes the new values in its place.
			rep_cell[] existing = r.Lookup(tran);

			if (existing.Length > 0)
			{
				r.cell_id = existing[0].cell_id;
				r.Delete(tran);
				r.Create(tran);
			}
			else
			{
				r.Create(tran);
			}

			// Passed to every AddMicroDatum call below and never changed within this method.
			bool reverse = false;

			// The datum position counter shared by the RAG and the cell's values. The RAG always
			// takes position 0. A cell with two datums stores them at 1 and 2. The counter is a
			// byte, so positions run from 0 to 255.
			byte rag_index = 0;

			// Set the rag first for speedy extraction by the client when rendering the grid.

			rep_cell.AddCellDatum(tran, r.cell_id, "rag", MapBOLTypeToDBTypeID(tran, ValueTypeEnum.Int32), (int)cell.RAG, rag_index++);

			// Add additional data...

			foreach (ValueTypeDatum value in cell)
			{
				// Each value keeps its name, its database type id and its enumeration order
				// through rag_index.
				rep_cell.AddCellDatum(tran, r.cell_id, value.value, MapBOLTypeToDBTypeID(tran, value.type), value.datum, rag_index++);
			}

			// Now micros...

			foreach (Microcell micro in cell.Microcells)
			{
				// Each microcell gets its own row, which must be created first so its
				// micro_cell_id exists before its datums are added.
				rep_micro_cell c = new rep_micro_cell();
				c.cell_id = r.cell_id;
				c.Create(tran);

				byte idx = 0;

				foreach (ValueTypeDatum datum in micro)
				{
					if (!datum.IsNull())
					{
						rep_micro_cell.AddMicroDatum(tran, reverse, c.micro_cell_id, datum.value, MapBOLTypeToDBTypeID(tran, datum.type), datum.datum, idx);
					}

					// idx advances even for null datums, so stored positions stay aligned with the
					// microcell's datum order. For example, datums [x, null, y] are stored at 0
					// and 2.
					idx++;
				}
			}
		}

		/// <summary>
		/// Each enum value is translated to the id of a rep_type row through a lookup that takes
		/// the transaction. Any type not listed falls into the shared default branch and is stored
		/// with the string type id.
		/// </summary>
		private int MapBOLTypeToDBTypeID(DataTransaction tran, ValueTypeEnum datum_type)
		{
			switch( datum_type )
			{
				case ValueTypeEnum.Int32:
				return rep_type.int32_type(tran);

				case ValueTypeEnum.Int64:
				return rep_type.int64_type(tran);

				default:
				case ValueTypeEnum.String:
				return rep_type.string_type(tran);

				case ValueTypeEnum.DateTime:
				return rep_type.datetime_type(tran);

				case ValueTypeEnum.Version:
				return rep_type.version_type(tran);

				case ValueTypeEnum.XML:
				return rep_type.xml_type(tran);
			}
		}

		public void Recycle(Transaction tran)
		{
			// Deletes every stored cell of this report by report id. The axis rows and the report
			// row stay.
			rep_cell.Delete(tran, _rep_report.report_id);
		}
		#endregion

		#region Import / Export and Transfer of data...

		#region Production of XML...


		public XmlElement GetReportElement(Transaction tran, XmlDocument document, RuleModuleManager.Resolution resolution, global::System.DateTime start_time, string sort, string filter, CultureInfo culture)
		{
			// Forwards to the static builder with this report.
			return GetReportElement(tran, this, document, resolution, start_time, sort, filter, culture);
		}

		/// <summary>
		/// Builds a detached "report" element; the caller must append it. The start attribute is
		/// sortable, for example 2020-01-31T09:05:00, while time is for display, for example 31 Jan
		/// 2020, 09:05. source_id is always written as 0 and app_group as an empty string.
		/// </summary>
		public static XmlElement GetReportElement(Transaction tran, Report report, XmlDocument document, RuleModuleManager.Resolution resolution, global::System.DateTime start_time, string sort, string filter, CultureInfo culture)
		{
			int source_id = 0;

			XmlElement report_element = document.CreateElement("report");
			report_element.Attributes.Append(document.CreateAttribute("start")).Value = start_time.ToString("yyyy-MM-ddTHH:mm:ss");
			report_element.Attributes.Append(document.CreateAttribute("time")).Value = start_time.ToString("dd MMM yyyy, HH:mm");
			report_element.Attributes.Append(document.CreateAttribute("rule_module")).Value = report.RuleModule.Identifier.ToLower();
			report_element.Attributes.Append(document.CreateAttribute("openquery")).Value = report.RuleModule.OpenQuery.ToString().ToLower();
			report_element.Attributes.Append(document.CreateAttribute("resolution")).Value = resolution.ToString().ToLower();
			report_element.Attributes.Append(document.CreateAttribute("version")).Value = report.RuleModule.Version.ToString();
			report_element.Attributes.Append(document.CreateAttribute("group_name")).Value = report.RuleModule.ProductName;
			report_element.Attributes.Append(document.CreateAttribute("name")).Value = report.RuleModule.Name(culture);
			report_element.Attributes.Append(document.CreateAttribute("description")).Value = report.RuleModule.Description(culture);
			report_element.Attributes.Append(document.CreateAttribute("sort")).Value = sort;
			report_element.Attributes.Append(document.CreateAttribute("filter")).Value = filter;		// feed out filter state
			report_element.Attributes.Append(document.CreateAttribute("source_id")).Value = source_id.ToString();	// add the source id
			report_element.Attributes.Append(document.CreateAttribute("app_group")).Value = "";

			return report_element;
		}

		/// <summary>
		/// Follows a chain from module id to module record, module to data-source mapping, mapping
		/// to source, and source to trust record. It returns the trust name, or an empty string as
		/// soon as any link is missing. source_id stays 0 unless the source itself is found, and it
		/// keeps the source id even if the trust lookup fails.
		/// </summary>
		private string GetModulesExternalDataTrustLevel(Transaction tran, int rule_module_id, out int source_id)
		{
			string result = string.Empty;
			source_id = 0;

			asm_rule_module foundRuleModule = new asm_rule_module();
			foundRuleModule.rule_module_id = rule_module_id;

			asm_rule_module[] modules = foundRuleModule.FindByRuleModuleID(tran);

			if (modules.Length > 0)
			{
				foundRuleModule = modules[0];
			}
			else
			{
				return result;
			}

			data_source_rule_modules_mapping foundMapping = new data_source_rule_modules_mapping();
			foundMapping.identifier = foundRuleModule.identifier;

			data_source_rule_modules_mapping[] mappings = foundMapping.FindByRMIdentifier(tran);

			if (mappings.Length > 0)
			{
				foundMapping = mappings[0];
			}
			else
			{
				return result;
			}

			data_source foundSource = new data_source();
			foundSource.source_id = foundMapping.source_id;
            
			data_source[] sources = foundSource.FindBySourceID(tran);

			if (sources.Length > 0)
			{
				foundSource = sources[0];
			}
			else
			{
				return result;
			}

			source_id = foundSource.source_id;

			data_source_trust mt = new data_source_trust();
			mt.source_trust_id = foundSource.source_trust_id;

			data_source_trust[] mt_results = mt.FindByID(tran);

			if (mt_results.Length > 0)
			{
				result = mt_results[0].name;
			}

			return result;
		}
		#endregion

		#region Class server code...
		private DataSet GetAppGroupSummaryDataTable(Transaction tran, List<ApplicationId> app_ids, string filter, string sort, CultureInfo culture, RuleModule rule_module)
		{
			// Filters the requested applications for reporting, then runs the summary query only
			// when any survive. With none, the returned data set comes from a query object that
			// was never executed.
			asm_application[] apps = asm_application.FilterForReporting(tran, ApplicationId.ApplicationIdsToIntList(tran, app_ids, false), filter);

			AppGroupSummary results = new AppGroupSummary();

			if (apps.Length > 0)
			{
				// Builds the id list as "3,8," and then removes the trailing comma to get "3,8".
				// The capacity is only a starting size.
				StringBuilder internal_app_ids = new StringBuilder(apps.Length * 14);

				if (apps.Length > 0)
				{
					foreach (asm_application app_id in apps)
					{
						internal_app_ids.Append(app_id.application_id.ToString());
						internal_app_ids.Append(",");

						app_id.RetrieveByStaticAppID(tran);
					}

					internal_app_ids.Remove(internal_app_ids.Length - 1, 1);
				}

				results.Execute(tran, this._rep_report.report_id, internal_app_ids.ToString(), filter, sort, rule_module);
			}

			return results.data_set;
		}

		public DataSet GetSiteMapDataSet(Transaction tran, int sticky_id)
		{
			prod_setting p = new prod_setting();
            ClauseBuilder clauses = new ClauseBuilder(p);

			// Commits whatever the caller's transaction has done and opens a long-running one
			// before building the site map.
			tran.CommitTran();
            tran.BeginTran(Transaction.TransactionLengthEnum.Long);

			SiteMap sitemap = new SiteMap();

			return sitemap.GetDataSet(tran, sticky_id);
		}

		public DataSet GetAppGroupSummaryDataSet(Transaction tran, string filter, string sort, CultureInfo culture, RuleModule rule_module, int userId)
		{
			// Commits the caller's work first, then reads the user's selected applications under a
			// new long transaction. Their sticky ids are joined as, for example, "12,15".
			tran.CommitTran();
			tran.BeginTran(Transaction.TransactionLengthEnum.Long);
            string stickyids = string.Join(",", UserSelectedApplicationsHelper.GetSelection(tran, userId, Selection.SelectedRecords).Select(a => (int)a.GetSticky(tran)).ToArray());

			AppGroupSummary results = new AppGroupSummary();

            // The report row is found by the given module's identifier, not by this.Identifier. A
            // missing row throws before any data is returned.
            rep_report reportrow = GetReport(tran, rule_module.Identifier);

            if (reportrow != null)
            {
                results.ExcuteDataSet(tran, reportrow.report_id, stickyids, rule_module);

                tran.CommitTran();
            }
            else
            {
                throw new Exception("No report data for the selected report");
            }

			return results.data_set;
		}

		/// <summary>
		/// Commits and restarts the transaction, then makes sure a prod_setting row exists for the
		/// name, creating one if not. It returns the user's value, or an empty string when the user
		/// has none.
		/// </summary>
		private static string GetUserSetting(string settingName, Transaction transaction, int userId)
		{
			prod_setting setting = new prod_setting();
			ClauseBuilder clauses = new ClauseBuilder(setting);

			transaction.CommitTran();
			transaction.BeginTran(Transaction.TransactionLengthEnum.Long);

			prod_setting[] objects = setting.LookupWhere(transaction, clauses.MakeClause("setting", "=", settingName));
			if (objects.Length == 0)
			{
				prod_setting newSetting = new prod_setting();
				newSetting.setting = settingName;
				newSetting.Create(transaction);

				objects = new prod_setting[] { newSetting };
			}

			prod_product_user_setting userSetting = new prod_product_user_setting();
			userSetting.setting_id = objects[0].setting_id;
			userSetting.user_id = userId;

			prod_product_user_setting[] ret = userSetting.Lookup(transaction);
			if (ret != null && ret.Length > 0)
			{
				return ret[0].value;
			}
			else
			{
				return string.Empty;
			}
		}

        //Filter parameter characters for A through Z as well as for other catergories
        private char GetFilterChar(string field)
        {
            // Classifies the first character of a field into a filter-bar bucket: an uppercase
            // letter A to Z, '@' for a digit, '?' for anything else or for null or empty input.
            // Examples: "apple" gives 'A', "7zip" gives '@', "_x" gives '?'.
            string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            if (field != null && field.Length > 0)
            {
                char c = char.ToUpper(field[0]);
                if (alphabet.Contains(c.ToString()))
                {
                    return c;
                }
                else if (char.IsDigit(c))
                {
                    return '@';
                }
            }

            return '?';
        }

		//This function just grabs all the attribute's meta data 
		private DataTable GetApplicationAttributes(Transaction tran)
		{
			// One row per attribute value of each application, with the pick-list text joined in
			// when the attribute uses one. GetAppGroupSummary reads it once and filters it per
			// application by sticky_application_id.
			string query = @"SELECT aa.*, pv.[value] AS pick_value 
                                FROM [dbo].[vw_application_attributes] aa
                                LEFT OUTER JOIN [dbo].[atr_pick_value] pv ON aa.[pick_value_id] = pv.[pick_value_id]";

			DbDataAdapter reportAdapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
			reportAdapter.SelectCommand = tran.DBL_Transaction.CreateCommand();
			reportAdapter.SelectCommand.CommandText = query;

			DataTable appAttributes = new DataTable();
			reportAdapter.Fill(appAttributes);
			return appAttributes;
		}

		/// <summary>
		/// Builds the application-by-module summary XML. It remaps sort and filter, runs the export
		/// stored procedure, writes report attributes and column headers, then one row element per
		/// application with its attributes and RAG cells, and finally the module definition. Any
		/// exception inside the try gives a document holding only an "error" element instead.
		/// </summary>
		internal string GetAppGroupSummary(Transaction tran, List<ApplicationId> app_ids, Dictionary<ApplicationId, string> app_states, string sort, string filter, CultureInfo culture,
            RuleModule rule_module, bool bRemediation, int user_id, int? report_customization_id, int? pre_image_id, int? post_image_id, int? selectionId, string startTime)
		{
			// ********************   Start timestamp   *******************
			Logger.Timestamp("Starting GetAppGroupSummary");

			// remap the sort parameters to those the procs accept
			sort = RemapSortQuery(sort);

			// remap the filter parameter to one that is accepted by the procs
			filter = RemapFilterParameter(filter);

			// We need an XML document to hold the report...
			XmlDocument document = CreateReportDocument();

			// Everything from here to the end of the try block is covered by the catch below. The
			// inactive-module exception thrown further down therefore ends up as the error
			// document, not as an exception to the caller.
			try
			{
				// Obtain main report element
				DateTime start_time;
				// A missing or unparsable start time falls back to the current UTC time. Because
				// "seconds" is measured from this value, a supplied earlier time counts the wait
				// since then as well.
				if (string.IsNullOrWhiteSpace(startTime) || !DateTime.TryParse(startTime, out start_time))
				{
					start_time = DateTime.UtcNow;
				}

				// Current report generation time (UTC format)
				DateTime generation_time = start_time;
				// The sort and filter written into the report element are the remapped versions,
				// not what the caller passed in.
				XmlElement report = GetReportElement(tran, document, RuleModuleManager.Resolution.app_group_summary, generation_time, sort, filter, culture);

				// Use the default if the report customization was not set
				if (report_customization_id == null)
				{
					// Customization 1 is used whenever the caller gives none; GetActionSummary
					// applies the same default.
					report_customization_id = 1;
				}

				// Selection was not set so use the default
				if (selectionId == null)
				{
					// The default selection is the user selection whose name is the
					// SelectedRecords enum name.
					prod_product_user_selection prodUserSelection = new prod_product_user_selection();
					selectionId = prodUserSelection.GetSelectionByName(tran, Selection.SelectedRecords.ToString()).prod_product_user_selection_id;
				}

				DataSet dataSet = new DataSet();

				// Retrieve app attributes
				DataTable appAttributes = GetApplicationAttributes(tran);

				// Every value goes in as a parameter. A null module identifier and missing image
				// ids are sent as DBNull, while customization and selection must already have
				// values.
				string commandText = "EXEC dbo.get_assessment_application_for_export @identifier, @customization_id, @user_id, @pre_image_id, @post_image_id, @selection_id";

				// Retrieve the data
				using (SqlDataAdapter adapter = new SqlDataAdapter(commandText, tran.DBL_Transaction.SqlTransaction.Connection))
				{
					// The adapter shares the caller's open connection and transaction, so it sees
					// uncommitted work from earlier in the same transaction.
					adapter.SelectCommand.Transaction = tran.DBL_Transaction.SqlTransaction;
					adapter.SelectCommand.Parameters.AddWithValue("@identifier", (object)rule_module.Identifier ?? DBNull.Value);
					adapter.SelectCommand.Parameters.AddWithValue("@customization_id", report_customization_id.Value);
					adapter.SelectCommand.Parameters.AddWithValue("@user_id", user_id);
					adapter.SelectCommand.Parameters.AddWithValue("@pre_image_id", pre_image_id.HasValue ? (object)pre_image_id.Value : DBNull.Value);
					adapter.SelectCommand.Parameters.AddWithValue("@post_image_id", post_image_id.HasValue ? (object)post_image_id.Value : DBNull.Value);
					adapter.SelectCommand.Parameters.AddWithValue("@selection_id", selectionId.Value);
					adapter.Fill(dataSet);
				}

				if (dataSet == null)
				{
					return null;
				}

				// Only the first result table is used. The layout of its columns is what
				// app_group_summary_columns and the index checks below rely on.
				DataTable results = dataSet.Tables[0];

				// Do not examine results if this RM is not active or if no applications are selected
				if (!_rule_module.Active || results.Rows.Count == 0)
				{
					// An inactive module and an empty result give the same message. The exception
					// is logged here and then caught below, so the caller receives the error
					// document.
					string error = "Report.GetAppGroupSummary - The rule module is not active or no application are selected";
					Logger.Error(error);
					throw new Exception(error);
				}

				Logger.Timestamp("building AppGroupSummary xml");

				// Build this report
				app_ids = new List<ApplicationId>();

				// The caller's app_ids is thrown away and rebuilt from the application_id column
				// of the result rows.
				foreach (DataRow row in results.Rows)
				{
					TransientApplicationId transientAppId = (TransientApplicationId)row["application_id"];
					app_ids.Add(new ApplicationId(transientAppId));
				}

				// Column and row captions come from localised module strings. Axis two supplies
				// the column captions and axis one the row captions.
				report.Attributes.Append(document.CreateAttribute("user_id")).Value = user_id.ToString();
				report.Attributes.Append(document.CreateAttribute("cols-name")).Value = Localiser.GetString(_rule_module, "axis_two_name", culture);
				report.Attributes.Append(document.CreateAttribute("cols-desc")).Value = Localiser.GetString(_rule_module, "axis_two_desc", culture);
				report.Attributes.Append(document.CreateAttribute("rows-name")).Value = Localiser.GetString(_rule_module, "axis_one_name", culture);
				report.Attributes.Append(document.CreateAttribute("rows-desc")).Value = Localiser.GetString(_rule_module, "axis_one_desc", culture);
				report.Attributes.Append(document.CreateAttribute("module-group")).Value = _rule_module.ProductName;
				report.Attributes.Append(document.CreateAttribute("module_name")).Value = rule_module.Name(culture);
				report.Attributes.Append(document.CreateAttribute("mode-remedation")).Value = bRemediation.ToString();
				// "1" when either image id is given, even if only one of them is.
				report.Attributes.Append(document.CreateAttribute("image-dependent")).Value = (post_image_id != null || pre_image_id != null) ? "1" : "0";

				// Retrieving the name of the post image to populate the pdf quick start
				string postImageName = "";
				// The image name is looked up by id and the first match is taken. An id with no
				// image throws, which leads to the error document.
				if (post_image_id != null)
				{
					var criteria = ClauseBuilder.MakeClause((snap_image si) => si.image_id == post_image_id.Value);
					postImageName = new snap_image().LookupWhere(tran, criteria)[0].name;
				}
				report.Attributes.Append(document.CreateAttribute("post-image")).Value = postImageName;

				// Retrieving the name of the pre image to populate the pdf quick start
				string preImageName = "";
				if (pre_image_id != null)
				{
					var criteria = ClauseBuilder.MakeClause((snap_image si) => si.image_id == pre_image_id.Value);
					preImageName = new snap_image().LookupWhere(tran, criteria)[0].name;
				}
				report.Attributes.Append(document.CreateAttribute("pre-image")).Value = preImageName;
				
				// Append filter stats
				AppendFilterBar(tran, app_states, report);

				// check if any app has had a related customisation applied

				DataRow[] modified_rows = results.Select("[module_rag] <> [cst_mod_rag]");

				// Set to 1 when any row's module_rag differs from its cst_mod_rag. This tells the
				// client that a customisation has changed at least one result.
				int has_customisations = 0;

				if (modified_rows != null && modified_rows.Length > 0)
				{
					has_customisations = 1;
				}

				report.Attributes.Append(document.CreateAttribute("has_customisations")).Value = has_customisations.ToString();

				XmlElement node = null;

				// Whether rule-group columns are emitted depends on a per-user setting. A missing,
				// empty or non-boolean value counts as false.
				string showPlanSignificantRuleGroupsAsColumnsInPdfExportValue = GetUserSetting("BriveTor.ASM.Profiles.UserProfile.ShowRuleGroupsInPdfExport", tran, user_id);
				bool showPlanSignificantRuleGroupAsColumnsInPdfExportValue;
				if (!Boolean.TryParse(showPlanSignificantRuleGroupsAsColumnsInPdfExportValue, out showPlanSignificantRuleGroupAsColumnsInPdfExportValue))
				{
					showPlanSignificantRuleGroupAsColumnsInPdfExportValue = false;
				}

				// Column headers start at the module RAG column. For example, with columns 11 to
				// 15 and the setting off, only column 11 gets a header; with it on, columns 12 to
				// 15 get one each when a rule group of that name exists.
				for (int i = 11; i < results.Columns.Count; i++)
				{
					var col = results.Columns[i];

					// define the columns
					node = document.CreateElement("col");
					// The element is created before the checks below. A skipped column's element
					// is simply never appended.
					node.Attributes.Append(document.CreateAttribute("id")).Value = col.ColumnName;

					string name = null;
					string desc = null;

					if (i == 11)
					{
						// Module RAG
						name = Localiser.GetString(Localiser.Context.Name, col.ColumnName, culture);
						// Names the module RAG column from the general localisation table, keyed
						// by the column name itself.
						desc = Localiser.GetString(Localiser.Context.Desc, col.ColumnName, culture);
					}
					else
					{
						if (!showPlanSignificantRuleGroupAsColumnsInPdfExportValue)
						{
							continue;
						}
						// Rule-Group RAG
						RuleGroup groupInfo = _rule_module.GetRuleGroup(col.ColumnName);
						// A result column with no matching rule group in this module gets no
						// header.
						if (groupInfo == null)
						{
							continue;
						}
						name = groupInfo.EntityName;
						desc = groupInfo.EntityDescription;
					}

					node.Attributes.Append(document.CreateAttribute("name")).Value = name;
					node.Attributes.Append(document.CreateAttribute("desc")).Value = desc;

					report.AppendChild(node);
				}

				// Define fixed titles
				XmlElement title_module_rag = null;
				// These elements are reused for every row and attribute below. Each one is
				// recreated before it is filled, so no attributes carry over.
				XmlElement cell = null;
				XmlElement title_attribute = null;

				XmlElement attributes = document.CreateElement("selected_applications");

				// The selected_applications list comes from the keys of app_states, not from the
				// result rows, and records each one's sticky id.
				foreach (ApplicationId app_id in app_states.Keys)
				{
					XmlElement app = document.CreateElement("selected_application");

					app.Attributes.Append(document.CreateAttribute("app-sid")).Value = app_id.GetSticky(tran).ToString();
		
					attributes.AppendChild(app);
				}

				Dictionary<int, Use> usesDictionary = Synchronisation.GetUses(tran, _rule_module.ProductIdentifier);

				report.AppendChild(attributes);
				List<string> attCols = new List<string>();

				// and the data...
				foreach (DataRow db_row in results.Rows)
				{
					// One row element is built per result row, in the order returned by the stored
					// procedure.
					title_module_rag = document.CreateElement("row");

					// The sticky application id keys the attribute lookup and the uses dictionary
					// for this row.
					int stickyApplicationId = (int)db_row[(int)app_group_summary_columns.app_sid];

					// The sticky id is an int, so the filter is numeric, for example
					// "sticky_application_id = 42".
					DataRow[] AttfoundRows = appAttributes.Select("sticky_application_id = " + stickyApplicationId);

					// Gathers distinct attribute names across all rows, compared
					// case-insensitively, keeping the first spelling seen. The flag named unique
					// is set when the name is already present, and only then is the name skipped.
					foreach (DataRow drAtt in AttfoundRows)
					{
						bool unique = false;
						foreach (string colName in attCols)
						{
							if (colName.ToUpper() == drAtt["name"].ToString().ToUpper())
							{
								// use the existing column
								unique = true;
								break;
							}
						}

						if (unique == false)
						{
							attCols.Add(drAtt["name"].ToString());
						}
					}

					// The attribute name is the enum member name with underscores turned into
					// hyphens, so app_sid is written as "app-sid".
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.app_sid.ToString().Replace('_', '-'))).Value = db_row[(int)app_group_summary_columns.app_sid].ToString();

					string name = db_row[(int)app_group_summary_columns.name].ToString();

					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.name.ToString())).Value = name;

					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.manufacturer.ToString())).Value = db_row[(int)app_group_summary_columns.manufacturer].ToString();
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.version.ToString())).Value = db_row[(int)app_group_summary_columns.version].ToString();
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.source.ToString())).Value = db_row[(int)app_group_summary_columns.source].ToString();
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.original_src_file.ToString())).Value = db_row[(int)app_group_summary_columns.original_src_file].ToString();

					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.app_state.ToString())).Value = db_row[(int)app_group_summary_columns.app_state].ToString();

					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.fixable.ToString())).Value = db_row[(int)app_group_summary_columns.fixable].ToString();
					// The conditional operator binds last, so this reads as (module RAG string is
					// "-1" or app has a uses entry) ? "0" : "1". An app with RAG 2 and no uses
					// entry gets hidden_rag "1".
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.hidden_rag.ToString())).Value = db_row[(int)app_group_summary_columns.module_rag].ToString() == "-1" || usesDictionary.ContainsKey(stickyApplicationId) ? "0" : "1";
					// "1" exactly when the uses dictionary has an entry for the sticky application
					// id.
					title_module_rag.Attributes.Append(document.CreateAttribute(app_group_summary_columns.remediation_link.ToString())).Value = usesDictionary.ContainsKey(stickyApplicationId) ? "1" : "0";				

					// Each attribute becomes an XML attribute named by its unique_identifier. The
					// value column is chosen by data_type, compared case-insensitively; any other
					// data type adds nothing.
					foreach (DataRow dr in AttfoundRows)
					{
						if (dr["data_type"].ToString().ToUpper() == "DATE")
						{
							title_module_rag.Attributes.Append(document.CreateAttribute(dr["unique_identifier"].ToString())).Value = dr["date_value"].ToString();
						}

						if (dr["data_type"].ToString().ToUpper() == "STRING")
						{
							title_module_rag.Attributes.Append(document.CreateAttribute(dr["unique_identifier"].ToString())).Value = dr["text_value"].ToString();
						}

						if (dr["data_type"].ToString().ToUpper() == "FLOAT")
						{
							title_module_rag.Attributes.Append(document.CreateAttribute(dr["unique_identifier"].ToString())).Value = dr["float_value"].ToString();
						}
						if (dr["data_type"].ToString().ToUpper() == "BOOLEAN")
						{
							title_module_rag.Attributes.Append(document.CreateAttribute(dr["unique_identifier"].ToString())).Value = dr["boolean_value"].ToString();
						}
					}

					// Each attribute is also written as a child element. For a data type other
					// than the four handled, the element has a name but no value.
					foreach (DataRow dr in AttfoundRows)
					{
						title_attribute = document.CreateElement("attribute");
						title_attribute.Attributes.Append(document.CreateAttribute("name")).Value = dr["unique_identifier"].ToString();

						if (dr["data_type"].ToString().ToUpper() == "DATE")
						{
							title_attribute.Attributes.Append(document.CreateAttribute("value")).Value = dr["date_value"].ToString();
						}

						if (dr["data_type"].ToString().ToUpper() == "STRING")
						{
							title_attribute.Attributes.Append(document.CreateAttribute("value")).Value = dr["text_value"].ToString();
						}

						if (dr["data_type"].ToString().ToUpper() == "FLOAT")
						{
							title_attribute.Attributes.Append(document.CreateAttribute("value")).Value = dr["float_value"].ToString();
						}
						if (dr["data_type"].ToString().ToUpper() == "BOOLEAN")
						{
							title_attribute.Attributes.Append(document.CreateAttribute("value")).Value = dr["boolean_value"].ToString();
						}

						title_module_rag.AppendChild(title_attribute);
					}

					// The module RAG cell carries the standard RAG from column 11. Journal,
					// external, customised and after-action RAGs are added only when not DBNull;
					// ext_rag is written only together with ext_trust.
					cell = document.CreateElement("cell");
					cell.Attributes.Append(document.CreateAttribute("col-ref")).Value = app_group_summary_columns.module_rag.ToString();

					object journal_rag = db_row["user_journal_rag"];

					if (journal_rag != DBNull.Value)
					{
						cell.Attributes.Append(document.CreateAttribute("user_journal_rag")).Value = journal_rag.ToString();
					}

					object ext_trust = db_row["ext_trust"];

					if (ext_trust != DBNull.Value) // test for dbnulls
					{
						cell.Attributes.Append(document.CreateAttribute("ext_trust")).Value = ext_trust.ToString();
						cell.Attributes.Append(document.CreateAttribute("ext_rag")).Value = db_row["ext_rag"].ToString();
					}

					object cst_mod_rag = db_row["cst_mod_rag"];

					if (cst_mod_rag != DBNull.Value)
					{
						cell.Attributes.Append(document.CreateAttribute("cst_mod_rag")).Value = cst_mod_rag.ToString();
					}

					object after_action_rag = db_row["after_action_rag"];

					if (after_action_rag != DBNull.Value)
					{
						cell.Attributes.Append(document.CreateAttribute("after_action_rag")).Value = after_action_rag.ToString();
					}

					cell.Attributes.Append(document.CreateAttribute("std_mod_rag")).Value = db_row[11].ToString();
		
					title_module_rag.AppendChild(cell);

					// Only iterate through rule-group columns if we are required to.
					if (showPlanSignificantRuleGroupAsColumnsInPdfExportValue)
					{
						// Rule-group cells cover column 12 up to, but not including, the last four
						// columns. For example, with 20 columns, n runs from 12 to 15.
						for (int n = 12; n < results.Columns.Count - 4; n++)
						{
							// micro count field
							cell = document.CreateElement("cell");
							// The cell value is written under the microcell count attribute name.
							// col-ref ties it to the header element of the same column name.
							cell.Attributes.Append(document.CreateAttribute(_microcell_count_field)).Value = db_row[n].ToString();
							cell.Attributes.Append(document.CreateAttribute("col-ref")).Value = results.Columns[n].ColumnName;
							title_module_rag.AppendChild(cell);
						}
					}
					report.AppendChild(title_module_rag);
				}

				// *****************   Append any application attributes   ****************
				foreach (string attName in attCols)
				{
					// Attribute headers are added after all rows, one per distinct name that the
					// loop over rows collected.
					title_attribute = document.CreateElement("attheader");
					title_attribute.Attributes.Append(document.CreateAttribute("name")).Value = attName;

					report.AppendChild(title_attribute);
				}

				XmlAttribute seconds_to_generate = document.CreateAttribute("seconds");
				// Elapsed time since start_time with two decimals, for example "1.25".
				seconds_to_generate.Value = String.Format("{0:0.00}", DateTime.UtcNow.Subtract(start_time).TotalSeconds);
				report.Attributes.Append(seconds_to_generate);

				// Append definition...
				report.AppendChild(_rule_module.GetModuleDefinition(document, culture));                

				// The report becomes the document element only here, after the declaration that
				// CreateReportDocument added.
				document.AppendChild(report);

				XmlNodeList ri = report.SelectNodes("//row/cell/rule");
			}
			catch (Exception)
			{
				// Any failure while building replaces the whole document with a single "error"
				// element, and that is what the method returns.
				document = new XmlDocument();
				document.AppendChild(document.CreateElement("error"));
			}

			// ******************   End timestamp   ************************
			Logger.Timestamp("built AppGroupSummary xml");
			Logger.Timestamp("exiting GetAppGroupSummary");
			// **********************************************************
			return document.OuterXml;
		}

        /// <summary>
        /// Remaps the filter parameter to one that is accepted by the store procs
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
		private string RemapFilterParameter(string filter)
		{
			// Handles only two-character filters: character 0 picks the field ('a' for product
			// name, 'm' for manufacturer) and character 1 picks the letter. Null and filters of
			// any other length are returned unchanged.
			if ( filter != null)
			{
				if (filter.Length == 2)
				{
					char first = filter[1];
					char second = filter[0];

					// A '?' in the letter position means no filter, so null is returned.
					if (first == '?')
					{
						filter = null;
					}
					else
					{
						// The collation is case-insensitive and accent-insensitive, so "aB"
						// selects products starting with b, B, or an accented b.
						string alphabet = "abcdefghijklmnopqrstuvwxyz";
							
						StringBuilder retParam = new StringBuilder();

                        // CHARINDEX to check for any characters that are not in alphabet
						if (first == '@')	
						{ 
							// For '@', the first character is looked up in a-z with CHARINDEX, and
							// a result of 0 keeps only values not starting with a letter. For
							// example, "m@" gives CHARINDEX( LEFT( manufacturer ... , 1 ) ,
							// N'abc...z' ) = 0.
							retParam.AppendFormat("CHARINDEX( "); 
						}

						if (second == 'a')
						{
							retParam.Append("LEFT( product_name COLLATE Latin1_General_CI_AI, 1 )");
						}
                        else if (second == 'm')
						{
							retParam.Append("LEFT( manufacturer COLLATE Latin1_General_CI_AI, 1 )");
						}

						if (first == '@')
						{
                            // For filter parameter '@' return values for which start letter is not in alphabet
							retParam.AppendFormat(" , N'{0}' ) = 0", alphabet);	
						}
						else
						{
                            // If parameter is other than '@' return all values that start with that character
							retParam.AppendFormat(" = N'{0}' ", first);
						}
						// The result is a SQL expression fragment for the procedures. For example,
						// "aB" becomes LEFT( product_name COLLATE Latin1_General_CI_AI, 1 ) =
						// N'B'.
						filter = retParam.ToString();
					}
				}
			}

			return filter;
		}
		
        /// <summary>
        /// remap the sort parameter for data fields where possible.
        /// </summary>		
        /// <returns></returns>
		private string RemapSortQuery(string sort)
		{
			// Maps client column names, which are the enum member names, to the column names the
			// procedures accept. Names not in the map pass through unchanged.
			Dictionary<string, string> reMapDictioary = new Dictionary<string, string>();

			reMapDictioary.Add(app_group_summary_columns.app_tid.ToString(), "application_id");
			reMapDictioary.Add(app_group_summary_columns.app_sid.ToString(), "sticky_app_id");
			reMapDictioary.Add(app_group_summary_columns.name.ToString(), "product_name");
			reMapDictioary.Add(app_group_summary_columns.manufacturer.ToString(), "manufacturer");
			reMapDictioary.Add(app_group_summary_columns.version.ToString(), "version");
			reMapDictioary.Add(app_group_summary_columns.original_src_file.ToString(), "original_src_file"); 
			reMapDictioary.Add(app_group_summary_columns.app_state.ToString(), "app_state");
			reMapDictioary.Add(app_group_summary_columns.fixable.ToString(), "fixable");
			reMapDictioary.Add(app_group_summary_columns.module_rag.ToString(), "module_rag");

			if (sort != null && sort.Length > 0)
			{
				// Each match is a "field direction" pair separated by a single space, with an
				// optional trailing comma. Text that fits no pair is dropped from the rebuilt
				// sort.
				Regex regex = new Regex(@"((\w+) (\w+),?)");

				MatchCollection matches = regex.Matches(sort);

				StringBuilder retParam = new StringBuilder();

				bool first = true;

				foreach (Match matchItem in matches)
				{
					if (matchItem.Groups.Count == 4)
					{
						if (!first)
						{
							retParam.Append(", ");
						}
						
						// Group 2 is the field and group 3 the direction. For example, "name
						// asc,version desc" becomes "product_name asc, version desc".
						string key = matchItem.Groups[2].Value;

						if (reMapDictioary.ContainsKey(key))
						{
							retParam.Append(reMapDictioary[key]);
							retParam.Append(" ");
							retParam.Append(matchItem.Groups[3].Value);
						}
						else
						{
							// An unmapped pair is copied whole, including any trailing comma it
							// matched.
							retParam.Append(matchItem.ToString());
						}
						first = false;
					}
				}

				sort = retParam.ToString();
			}

			return sort;
		}

		/// <summary>
		/// Adds Application and Manufacturer filter elements with counts for all, digits, and each
		/// letter A to Z. Counts are for the applications keyed in app_states.
		/// </summary>
		private void AppendFilterBar(Transaction tran, Dictionary<ApplicationId, string> app_states, XmlElement xml_parent)
		{
			// We need the summary state to obtain a complete filter set

			XmlElement app_filters = xml_parent.OwnerDocument.CreateElement("filter");
			app_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("type")).Value = "Application";
			xml_parent.AppendChild(app_filters);

			XmlElement man_filters = xml_parent.OwnerDocument.CreateElement("filter");
			man_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("type")).Value = "Manufacturer";
			xml_parent.AppendChild(man_filters);

			// Indexed as [bucket][field]. Bucket 0 is the total, 1 is digits, and 2 to 27 are the
			// letters. Field 0 counts applications and field 1 counts manufacturers, so at least
			// 28 buckets must come back.
			int[][] filterbar = asm_application.GetSummaryFilterBar(tran, ApplicationId.ApplicationIdsToIntList(tran, app_states.Keys, true));

			app_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("all")).Value = filterbar[0][0].ToString();
			man_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("all")).Value = filterbar[0][1].ToString();

			app_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("digits")).Value = filterbar[1][0].ToString();
			man_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute("digits")).Value = filterbar[1][1].ToString();

			for (int n = 2; n < (26 + 2); n++)
			{
				// Buckets map to letters from character 0x41. For example, n = 2 gives 'A' and n =
				// 27 gives 'Z'.
				char c = (char)((0x40 + 0x00 + 1) + (n - 2));
				app_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute(c.ToString())).Value = filterbar[n][0].ToString();
				man_filters.Attributes.Append(xml_parent.OwnerDocument.CreateAttribute(c.ToString())).Value = filterbar[n][1].ToString();
			}
		}

		internal static XmlDocument CreateReportDocument()
		{
			XmlDocument document = new XmlDocument();

			// The declaration says utf-16, which fits the OuterXml strings that callers return.
			XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-16", null);
			// The document has no element yet, so DocumentElement is null and InsertBefore adds
			// the declaration as the first node. Callers append their report element after it.
			document.InsertBefore(declaration, document.DocumentElement);

			return document;
		}

		/// <summary>
		/// Appends one "col" element with the axis id, name and description to the element in slot
		/// 0 of the Ntuple state. Slot 1 must hold the transaction.
		/// </summary>
		private void DetailColumnVisitor(string identifier, string name, string description, int order, string group_id, int axis_id, object state)
		{
            Ntuple t = state as Ntuple;

            XmlElement section_names = t.RefItem<XmlElement>(0);
			
            Transaction tran = t.RefItem<Transaction>(1);

			XmlDocument document = section_names.OwnerDocument;

			XmlElement node = document.CreateElement("col");
			node.Attributes.Append(document.CreateAttribute("id")).Value = axis_id.ToString();
			node.Attributes.Append(document.CreateAttribute("name")).Value = name;
			node.Attributes.Append(document.CreateAttribute("desc")).Value = description;

			section_names.AppendChild(node);
		}
		#endregion

		#region Detail file...

		static private string DefaultSummaryXSL
		{
			get
			{
				// The lock is on the RuleModuleManager type, so this load is serialised with any
				// other code that locks the same type object.
				lock(typeof(RuleModuleManager))
				{
					// Checked inside the lock, so the resource is read at most once per process.
					// Every later call returns the cached text.
					if (_summary_xsl == null)
					{
						global::System.Reflection.Assembly my_assembly = global::System.Reflection.Assembly.GetExecutingAssembly();

						// Reads the summary stylesheet embedded in this assembly by its manifest
						// resource name.
						StreamReader assembly_stream_reader = new StreamReader(my_assembly.GetManifestResourceStream("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.summary.xslt"));

						_summary_xsl = assembly_stream_reader.ReadToEnd();
					}
				}

				return _summary_xsl;
			}
		}

		/// <summary>
		/// Virtual so that a subclass can supply its own stylesheet instead of the embedded
		/// default.
		/// </summary>
		public virtual string SummaryXSL
		{
			get { return DefaultSummaryXSL; }
		}
		#endregion

        /// <summary>
        /// Delegates to an AppDetail query built around this report, so that query can read this
        /// report's axes and report row.
        /// </summary>
        public string GetAppDetail(Transaction tran, ApplicationId app_id, string sort_expression, CultureInfo culture, List<ApplicationId> selected_app_ids, RuleModule rule_module, List<Objects.RuleModule> module_names, int user_id, int? image_id
            , int? pre_image_id, string[] merged_report_identifiers)
        {
			AppDetail app_detail = new AppDetail(this);
            return app_detail.GetReport(tran, app_id, sort_expression, culture, selected_app_ids, rule_module, module_names, user_id, image_id, pre_image_id, merged_report_identifiers);
        }

		/// <summary>
		/// The resource name is built from the resolution's enum name. For example,
		/// app_group_summary loads the app_group_summary.xslt resource under the Reports namespace.
		/// </summary>
		public static string GetXSLT(RuleModuleManager.Resolution resolution)
		{
			return Resource.GetStringResource(String.Format("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.{0}.xslt", resolution.ToString()));
		}
		#endregion
		#region Application by error...
		
		internal string GetErrSummary(Transaction tran, List<ApplicationId> app_sids, string sort, string filter, CultureInfo culture, List<ApplicationId> selected_app_sids, RuleModule rule_module, bool is_estateview)
		{
			// We have to create this Query instance, it retains state associating instances with their local persisted identifiers
			// due to the fact generation can be expensive...
			AppByError app_error = new AppByError(this);
			// The query object is built per call and dropped afterwards, so the state it keeps
			// lasts only for this report.
			return app_error.GetErrSummary(tran, app_sids, sort, filter, culture, selected_app_sids, rule_module, is_estateview);
		}

		/// <summary>
		/// Returns two lists aligned with the order of apps: standard RAGs and customised RAGs. The
		/// customised value falls back to the standard one when DBNull, and both lists hold -1 for
		/// an app with no RAG row. With no apps or no report row, both lists come back empty and
		/// customised stays false.
		/// </summary>
		internal static Pair<List<int>, List<int>> GetRAGforApps(Transaction bol_tran, asm_application[] apps, string identifier, out bool customised, bool is_estateview)
		{
			// There are some customizations applied on the app, we can find it out using cst_mod_rag
			customised = false;

			Pair<List<int>, List<int>> ret = new Pair<List<int>, List<int>>(new List<int>(), new List<int>());

			if (apps.Length == 0)
			{
				return ret;
			}

			string ids = asm_application.BuildAppIDString(apps);

			AppModuleRAG query = new AppModuleRAG();

			rep_report r = new rep_report();
			ClauseBuilder cb = new ClauseBuilder(r);

			// Finds the report by module identifier, since the static method has no Report
			// instance to read _rep_report from.
			rep_report[] rs = r.LookupWhere(bol_tran.DBL_Transaction, cb.MakeClause("identifier", "=", identifier));

			if (rs.Length == 0)
			{
				return ret;
			}

			query.Execute(bol_tran, rs[0].report_id, ids, is_estateview);

			customised = false;
            // customised is true when the first cell of the first table's first row is not DBNull.
            if (query.data_set.Tables[0].Rows.Count > 0 && query.data_set.Tables[0].Rows[0].ItemArray.Length > 0)
            {
				if (query.data_set.Tables[0].Rows[0][0] is DBNull)
				{
					customised = false;
				}
				else
				{
					customised = true;
				}
            }

			foreach (asm_application app in apps)
			{
				// Matches on the app_tid column. Column 1 is read as the standard RAG and column 2
				// as the customised RAG.
				DataRow[] matches = query.data_set.Tables[1].Select(String.Format("app_tid = {0}", app.application_id));

				if (matches != null && matches.Length > 0)
				{
					ret.first.Add((int)matches[0][1]);
					// For example, standard 2 with a DBNull customised value gives 2 in both
					// lists; standard 2 with customised 1 gives 2 and 1.
					ret.second.Add(matches[0][2] is DBNull ? (int)matches[0][1] : (int)matches[0][2]);
				}
				else
				{
					// -1 keeps both lists the same length as apps when an application has no
					// result row.
					ret.first.Add(-1);
					ret.second.Add(-1);
				}
			}

			return ret;
		}

        internal static Objects.ApplicationReportRAGS GetRAGforAllApps(Transaction bol_tran, asm_application[] apps, List<int> moduleId, out bool customised)
        {
            // There are some customizations applied on the app, we can find it out using cst_mod_rag
            customised = false;

            Objects.ApplicationReportRAGS ret = new Objects.ApplicationReportRAGS();
                      
            if (apps.Length == 0)
            {
                return ret;
            }

            string ids = asm_application.BuildAppIDString(apps); 

            AppAllModuleRAG query = new AppAllModuleRAG();

            // A return value of -1 makes this method return an empty result with customised false.
            int reportCount = query.Execute(bol_tran, ids, moduleId);

            customised = false;

            if (reportCount != -1)
            {
                // Here customised only needs the first table to have a row with at least one
                // column. The value itself is not checked.
                if (query.data_set.Tables[0].Rows.Count > 0 && query.data_set.Tables[0].Rows[0].ItemArray.Length > 0)
                {
                    customised = true;
                }
                else
                {
                    customised = false;
                }

                Dictionary<string, int> appIdentifiers = new Dictionary<string, int>();

                foreach (var val in query.data_set.Tables[1].Rows.OfType<DataRow>())
                {

                    // The moduleId is null for the update multiple applications (satellite service stand alone process)
                    if (moduleId == null || moduleId.Contains((int)val[9]))
                    { 
                        // Columns are read by position: 0 transient id, 3 sticky id, 9 module id,
                        // 1 standard RAG, and 2 customised RAG, which falls back to standard when
                        // DBNull. The nullable fields (journal, trust, external, product name and
                        // product RAG) are null when DBNull.
                        ret.app_rags.Add(new Objects.ReportAppRAGS
                        {
                            application_id = (int)val[0],
                            sticky_application_id = (int)val[3],

                            module_id = (int)val[9],

                            standard = (int)val[1],
                            customised = (val[2] is DBNull) ? (int)val[1] : (int)val[2],

                            journal_rag = (val[4] is DBNull) ? null : (int?)val[4],
                            ext_trust = (val[5] is DBNull) ? null : (string)val[5],

                            ext_rag = (val[6] is DBNull) ? null : (int?)val[6],

                            product_name = (val[10] is DBNull) ? null : (string)val[10],

                            product_rag = (val[11] is DBNull) ? null : (string)val[11],
                        });
                    }
                }

            }

            return ret;
        }

        internal string GetAllIssueDetails(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, RuleModule rule_module)                                            
		{
			// We plonk this Query instance on the heap, it retains state associating instances with their local persisted identifiers
			// due to the fact generation can be expensive...
            AllAppIssueDetails report_generator = new AllAppIssueDetails(this);
            // Delegates to a per-call report generator that receives this Report.
            return report_generator.GetReport(tran, app_ids, culture, rule_module);

		}

        internal string GetAllActionDetails(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, RuleModule rule_module)
        {
            // We plonk this Query instance on the heap, it retains state associating instances with their local persisted identifiers
            // due to the fact generation can be expensive...
            AllAppActionDetails report_generator = new AllAppActionDetails(this);
            return report_generator.GetReport(tran, app_ids, culture, rule_module);
        }
        #endregion
		#region Quickstart...

        /// <summary>
        /// Converts each id to its transient integer id, then joins them in list order through
        /// asm_application.BuildAppIDString.
        /// </summary>
        private string BuildAppTIDString(Transaction tran, IList<ApplicationId> list)
        {
            List<int> tids = new List<int>(list.Count);

            foreach (ApplicationId appId in list)
            {
                tids.Add((int)appId.GetTransient(tran));
            }

            return asm_application.BuildAppIDString(tids);
        }

        /// <summary>
        /// Same as BuildAppTIDString, but with sticky ids.
        /// </summary>
        private string BuildAppSIDString(Transaction tran, IList<ApplicationId> list)
        {
            List<int> sids = new List<int>(list.Count);

            foreach (ApplicationId appId in list)
            {
                sids.Add((int)appId.GetSticky(tran));
            }

            return asm_application.BuildAppIDString(sids);
        }

        /// <summary>
        /// Builds the estate-view DataSet: rule metadata, the app-by-rule rows, unique apps, module
        /// RAGs and assessment-only messages. It makes sure the report row exists first. Null or
        /// unresolvable application ids give an empty DataSet.
        /// </summary>
        public DataSet GetEstateViewDataTable(Transaction tran, List<int> app_ids, CultureInfo culture, RuleModule rule_module, bool bAssessment, bool bRemediation, bool bPivotAction, bool is_estateview)
        {
            int assessed_count = 0;
            List<ApplicationId> app_sids = null;

            if (app_ids != null)
            {
                // The boolean argument controls how SyncAppIDs resolves the ids. If none resolve,
                // the method returns an empty DataSet below.
                app_sids = ApplicationId.SyncAppIDs(tran, app_ids, true);
            }

            if (app_sids == null || app_sids.Count == 0)
            {
                return new DataSet();
            }

            // Retrieve the report record
            this._rep_report = GetReport(tran, this.Identifier);

            if (_rep_report == null)
            {
                CreateFixedAxes(tran);
            }

            AppByError app_error = new AppByError(this);
            DataTable rule_table = app_error.GetErrSummaryRulesTable(tran, "", culture);
            rule_table.TableName = "rule_table";
            DataSet app_rule_data = app_error.GetErrSummaryRuleAppTable(tran, app_sids, rule_module, is_estateview);
            DataTable app_rule_table = app_rule_data.Tables[0];
            DataTable app_table = app_rule_data.Tables[2];

            DataTable unique_apps = app_error.GetSummaryRuleUniqueAppsInGroupTable(tran, app_sids, rule_module);
            unique_apps.TableName = "unique_apps";

            string ids = "";

            if (app_sids != null)
            {
                ids = ApplicationId.BuildIntString(tran, app_sids, true);
            }

            AppModuleRAG app_module_rag = new AppModuleRAG();

            // Module RAG rows for the same sticky-id list. Table 1 is renamed and later added to
            // the result.
            app_module_rag.Execute(tran, _rep_report.report_id, ids, is_estateview);

            DataTable app_rags_table = app_module_rag.data_set.Tables[1];
            app_rags_table.TableName = "app_rags";

            string current_id = null;

            // current_id starts as the rule id in column 1 of the first app-rule row. If any of
            // the three source tables is empty it starts as "", so no rule row matches while
            // counting.
            if (app_rule_table.Rows.Count == 0 || app_table.Rows.Count == 0 || rule_table.Rows.Count == 0)
            {
                current_id = "";
            }
            else
            {
                current_id = app_rule_table.Rows[0][1].ToString();
            }

            DataTable assessment_app_count = new DataTable("additional_assessment_apps");
            assessment_app_count.Columns.Add("rule_identifier", typeof(string));
            assessment_app_count.Columns.Add("assessment_msg", typeof(string));
            // Rows with no application are collected here and removed after the loop, because
            // removing rows while the foreach walks the same collection would throw.
            List<DataRow> remove = new List<DataRow>();
            int assess = 0;
            int apps_count = app_sids.Count;

            // Assumes the rows come grouped by rule id in column 1. assessed_count counts the rows
            // of the current rule, and assess counts its rows that have an application_id. When
            // the rule changes, the totals go into rule_table columns 11 and 12.
            foreach (DataRow sqlRow in app_rule_table.Rows)
            {
                string rule_id = sqlRow[1].ToString();

                if (rule_id == current_id)
                {
                    assessed_count++;
                }

                // Flushes totals when the rule changes or the last row is reached. For example,
                // with rows R1, R1, R2 and 4 apps, reaching the R2 row writes R1's count 2 and
                // percentage 50 before switching to R2.
                if (rule_id != current_id || sqlRow == app_rule_table.Rows[app_rule_table.Rows.Count - 1])
                {
                    DataRow[] rule_row = rule_table.Select(String.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier.ToString(), current_id));

                    if (rule_row != null && rule_row.Length > 0)
                    {
                        rule_row[0][11] = assessed_count;
                        rule_row[0][12] = BriveTor.ASM.Common.Formatting.Percentage(((100.0 * assessed_count) / apps_count));
                    }

                    // A message row is added only for a rule with rows that have an
                    // application_id.
                    if (assess > 0)
                    {
                        DataRow add_row = assessment_app_count.NewRow();
                        add_row[0] = current_id;
                        add_row[1] = DescribeAssessmentOnlyApps(assessed_count, assess);

                        assessment_app_count.Rows.Add(add_row);
                    }

                    // Covers a final row that starts a new rule, so that rule also gets its count
                    // (1) and a message row before the loop ends.
                    if (rule_id != current_id && sqlRow == app_rule_table.Rows[app_rule_table.Rows.Count - 1])
                    {
                        assessed_count = 1;
                        DataRow[] r = rule_table.Select(String.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier.ToString(), rule_id));

                        if (r != null && r.Length > 0)
                        {
                            r[0][11] = assessed_count;
                            r[0][12] = BriveTor.ASM.Common.Formatting.Percentage(((100.0 * assessed_count) / apps_count));
                        }

                        DataRow row = assessment_app_count.NewRow();
                        row[0] = rule_id;
                        row[1] = DescribeAssessmentOnlyApps(assessed_count, assess);

                        assessment_app_count.Rows.Add(row);
                    }

                    // The row that triggered the flush already belongs to the new rule, so
                    // counting restarts at 1 for it.
                    assessed_count = 1;
                    assess = 0;
                    current_id = rule_id;
                }

                assess++;

                // The row was counted in assess just above, so the decrement leaves assess
                // counting only rows that have an application.
                if (sqlRow["application_id"] == DBNull.Value)
                {
                    remove.Add(sqlRow);
                    assess--;
                }
            }

            foreach (DataRow fr in remove)
            {
                app_rule_table.Rows.Remove(fr);
            }

            // Copies are added, because a DataTable can belong to only one DataSet and these
            // tables belong to other sets. assessment_app_count is new and added directly.
            app_rule_data.Tables.Add(rule_table.Copy());
            app_rule_data.Tables.Add(app_rags_table.Copy());
            app_rule_data.Tables.Add(unique_apps.Copy());
            app_rule_data.Tables.Add(assessment_app_count);

            // Read by position after the additions above, then removed at the end. The tables that
            // move into positions 4 to 6 afterwards are renamed.
            DataTable summary_action_table = app_rule_data.Tables[4];

            if (bPivotAction)
            {
                // The pivot-by-action extras come from a separate query, which supplies a
                // unique-apps-per-action table.
                DataSet unique_action_apps = app_error.GetSummaryRuleUniqueAppsInActionSet(tran, app_sids, rule_module);

                DataTable aset = unique_action_apps.Tables[0];
                aset.TableName = "unique_action_apps";

                app_rule_data.Tables.Add(aset.Copy());

                DataTable actionMessages = new DataTable("action_assessment_msg");

                DataColumn idColumn = summary_action_table.Columns["action_subaction_id"];
                DataColumn totalColumn = summary_action_table.Columns["total_apps"];
                DataColumn assessmentColumn = summary_action_table.Columns["assessment_count"];

                DataColumn idColumn2 = new DataColumn(idColumn.ColumnName, idColumn.DataType);
                actionMessages.Columns.Add(idColumn2);
                DataColumn messageColumn = new DataColumn("assessment_msg", typeof(string));
                actionMessages.Columns.Add(messageColumn);

                // Builds one message per action row whose total_apps and assessment_count are both
                // above zero, keyed by action_subaction_id.
                foreach (DataRow row in summary_action_table.Rows)
                {
                    string id = (string)row[idColumn];
                    int total = (int)row[totalColumn];

                    if (total > 0)
                    {
                        int assess3 = (int)row[assessmentColumn];

                        if (assess3 > 0)
                        {
                            DataRow newrow = actionMessages.NewRow();
                            newrow[idColumn2] = id;
                            newrow[messageColumn] = DescribeAssessmentOnlyApps(total, assess3);
                            actionMessages.Rows.Add(newrow);
                        }
                    }
                }

                app_rule_data.Tables.Add(actionMessages);
            }

            app_rule_data.Tables.Remove(summary_action_table);
            app_rule_data.Tables[4].TableName = "summary_custom";
            app_rule_data.Tables[5].TableName = "summary_standard";
            app_rule_data.Tables[6].TableName = "app_count";


            return app_rule_data;
        }

        private DataTable RemoveActiveFalseRules(DataTable rule_table, DataTable rule_app_table)
        {
            // Clone copies only the schema. Rows are imported one by one, and only for rules that
            // have at least one matching row in rule_app_table.
            DataTable activ_rule_table = rule_table.Clone();

            foreach (DataRow dr in rule_table.Rows)
            {
                // Builds a DataTable filter expression such as rule_identifier = 'R1', using the
                // rule identifier as it is stored.
                string appFilter = "rule_identifier = '" + dr["rule_identifier"].ToString() + "'";
                
                DataRow[] filteredRows = rule_app_table.Select(appFilter);

                if (filteredRows.Length > 0)
                {
                    DataRow drRow = dr;
                    activ_rule_table.ImportRow(drRow);
                }
            }

            activ_rule_table.AcceptChanges();

            return activ_rule_table;
        }

        /// <summary>
        /// app_count picks the wording and ass_count the number. A single application gives a
        /// "There is/are" sentence; any other count gives "Plus ...". For example, (3, 1) gives
        /// "Plus one additional application...", and (1, 4) gives "There are 4 applications...".
        /// </summary>
        private string DescribeAssessmentOnlyApps(int app_count, int ass_count)
        {
            string toRet = "";

            if (app_count == 1)
            {
                if (ass_count == 1)
                {
                    toRet = "There is one application, but it is not shown because it is only licensed to assessment level.";
                }
                else
                {
                    toRet = String.Format("There are {0} applications, but they are not shown because they are only licensed to assessment level.", ass_count);
                }
            }
            else
            {
                if (ass_count == 1)
                {
                    toRet = "Plus one additional application, but it is not shown because it is only licensed to assessment level.";
                }
                else
                {
                    toRet = String.Format("Plus {0} additional applications, but they are not shown because they are only licensed to assessment level.", ass_count);
                }
            }

            return toRet;
        }

		/// <summary>
		/// Builds the error-summary quick start XML: one element per selected application with its
		/// RAGs, then groups and rules with counts and percentages, and the apps affected by each
		/// rule. It reads _rep_report directly, so the report row must already be loaded.
		/// </summary>
		internal string GetQuickStart(Transaction tran, List<ApplicationId> app_ids, string sort, string filter, CultureInfo culture, List<ApplicationId> selected_app_ids, RuleModule rule_module, bool bAssessment, bool bRemediation)
		{
			// We need an XML document to hold the report...
			XmlDocument document = CreateReportDocument();

			// Obtain main report element
			DateTime generation_time = DateTime.UtcNow;

			// Empty sort and filter are written into the report element here. The caller's filter
			// and sort are applied later to rule_table instead.
			XmlElement report = GetReportElement(tran, document, RuleModuleManager.Resolution.err_summary, generation_time, "", "", culture);

			// We need to query the Profiler to calculate which rules are...

			AppByError app_error = new AppByError(this);

            // Retrieving unassessed record details
			DataTable rule_table = app_error.GetErrSummaryRulesTable(tran, filter, culture);
			// Table 0 holds the app-by-rule rows and table 2 the application details used for
			// names and the percentage base.
			DataSet app_rule_data = app_error.GetErrSummaryRuleAppTable(tran, app_ids, rule_module, true);
			DataTable app_rule_table = app_rule_data.Tables[0];
			DataTable app_table = app_rule_data.Tables[2];

			bool customised = false;

			// The rule-level customised RAG is emitted below only when at least one row carries a
			// non-null cst_rule_rag.
			if (app_rule_table.Select("cst_rule_rag IS NOT NULL").Length > 0)
			{
				customised = true;
			}

			string current_id = null;

			if (app_rule_table.Rows.Count == 0 || app_table.Rows.Count == 0 || rule_table.Rows.Count == 0)
			{
				current_id = "";
			}
			else
			{
				current_id = app_rule_table.Rows[0][0].ToString();
			}

			XmlElement all_apps = null;
			XmlElement app = null;

			all_apps = document.CreateElement("selected_applications");

			string ids = BuildAppTIDString(tran, app_ids);

			AppModuleRAG app_module_rag = new AppModuleRAG();

			// Module RAGs for the selected transient ids feed the selected_application elements.
			app_module_rag.Execute(tran, _rep_report.report_id, ids, true);

			DataTable app_rags_table = app_module_rag.data_set.Tables[1];

			// Columns are read by position: 0 transient id, 3 sticky id, 1 standard RAG, 2
			// customised, 4 journal, 5 trust, 6 external and 8 max post-action RAG. Optional
			// values are written only when not DBNull.
			foreach (DataRow sqlRow in app_rags_table.Rows)
			{
				app = document.CreateElement("selected_application");

				app.Attributes.Append(document.CreateAttribute("app-tid")).Value = ((int)sqlRow[0]).ToString();
				app.Attributes.Append(document.CreateAttribute("app-sid")).Value = ((int)sqlRow[3]).ToString();
				app.Attributes.Append(document.CreateAttribute("std_mod_rag")).Value = ((int)sqlRow[1]).ToString();

				object customisedRag = sqlRow[2];
				if (customisedRag != DBNull.Value)
				{
					app.Attributes.Append(document.CreateAttribute("cst_mod_rag")).Value = ((int)customisedRag).ToString();
				}

				object journalRag = sqlRow[4];
				if (journalRag != DBNull.Value)
				{
					app.Attributes.Append(document.CreateAttribute("user_journal_rag")).Value = ((int)journalRag).ToString();
				}

				object ext_rag = sqlRow[6];
				if (ext_rag != DBNull.Value) // test for dbnulls
				{
					app.Attributes.Append(document.CreateAttribute("ext_trust")).Value = sqlRow[5].ToString();
					app.Attributes.Append(document.CreateAttribute("ext_rag")).Value = ((int)ext_rag).ToString();
				}

				app.Attributes.Append(document.CreateAttribute("max_post_action_rag")).Value = ((int)sqlRow[8]).ToString();
				all_apps.AppendChild(app);
			}

			report.AppendChild(all_apps);
			report.Attributes.Append(document.CreateAttribute("seconds")).Value = String.Format("{0:0.00}", DateTime.UtcNow.Subtract(generation_time).TotalSeconds);
			report.Attributes.Append(document.CreateAttribute("selected-analysed-apps-count")).Value = app_ids.Count.ToString();
			// Counts all analysed applications in the database, whereas the attribute above counts
			// only the selection.
			report.Attributes.Append(document.CreateAttribute("analysed-apps-count")).Value = asm_sticky_application.RetrieveTotalAnalysed(tran).ToString();
			report.Attributes.Append(document.CreateAttribute("module-group")).Value = _rule_module.ProductName;
			report.Attributes.Append(document.CreateAttribute("module_name")).Value = rule_module.Name(culture);
			report.Attributes.Append(document.CreateAttribute("mode-assessment")).Value = bAssessment.ToString();
			report.Attributes.Append(document.CreateAttribute("mode-remedation")).Value = bRemediation.ToString();

			int apps_count = 0;

			// Counts consecutive rows per rule id in column 1. A change of rule writes the
			// finished count into column 11 and the percentage of app_table rows into column 12.
			// For example, 2 rows with 4 apps gives 2 and 50.0.
			foreach (DataRow sqlRow in app_rule_table.Rows)
			{
				string rule_id = sqlRow[1].ToString();

				// if the rule id is unchanged then increment count
				if (  rule_id == current_id )
				{
					apps_count++;
				}
				else
				{
					DataRow[] r = rule_table.Select(String.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier.ToString(), current_id));

					if (r != null && r.Length > 0)
					{
						r[0][11] = apps_count;
						r[0][12] = ((100.0 * apps_count) / app_table.Rows.Count);
					}

					// then start counting against the new rule (next row)
					apps_count = 1;
					// The row that starts a new rule is counted as 1 before counting continues.
					current_id = rule_id;
				}
			}

			// Deal with the last rule update
			DataRow[] ru = rule_table.Select(String.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier.ToString(), current_id));

			// After the loop, the last run of rows has not been written yet, so it is written
			// here.
			if (ru != null && ru.Length > 0)
			{
				ru[0][11] = apps_count;
				ru[0][12] = ((100.0 * apps_count) / app_table.Rows.Count);
			}

			// Now that we have all the details in the row structure we can write the output nodes from this structure

			DataRow[] filteredRuleRows = rule_table.Select(filter, sort);

            // The filter and sort given by the caller are applied here to rule_table as a
            // DataTable expression and sort order.
            XmlElement group = null;

			XmlElement rule = null;
			XmlElement app_error_element = null;

			string group_id = "";

			foreach (DataRow rule_table_row in filteredRuleRows)
			{
				string id = (string)rule_table_row[3];

                // Fetches every app-by-rule row for this rule. They become the rule's app children
                // and supply the rule-level cst_rule_rag.
                DataRow[] app_error_rows = app_rule_table.Select(String.Format("rule_identifier='{0}'", id));

				string rule_group_id = (string)rule_table_row[0];

                // Rules of inactive groups are skipped before group_id is updated, so they never
                // start a group element.
                if (_rule_module.GetRuleGroup( rule_group_id ).Active == false) // inactive rule groups are not displayed
                {
                    continue;
                }

				// A new group element starts whenever the group id differs from the previous
				// emitted rule's. If the sort order splits a group, it appears as more than one
				// element.
				if (group_id != rule_group_id)
				{
					group = document.CreateElement("group");
					report.AppendChild(group);

					group.Attributes.Append(document.CreateAttribute("id")).Value = rule_group_id;
					group.Attributes.Append(document.CreateAttribute("name")).Value = (string)rule_table_row[1];
					group.Attributes.Append(document.CreateAttribute("desc")).Value = (string)rule_table_row[2];

					group_id = rule_group_id;
				}

				rule = document.CreateElement("rule");
				group.AppendChild(rule);

				rule.Attributes.Append(document.CreateAttribute("id")).Value = (string)rule_table_row[3];
				rule.Attributes.Append(document.CreateAttribute("name")).Value = (string)rule_table_row[4];
				rule.Attributes.Append(document.CreateAttribute("desc")).Value = (string)rule_table_row[5];
				rule.Attributes.Append(document.CreateAttribute("mani")).Value = (string)rule_table_row[6];
				rule.Attributes.Append(document.CreateAttribute("reme")).Value = (string)rule_table_row[7];
				rule.Attributes.Append(document.CreateAttribute("fixable")).Value = ((bool)rule_table_row[8]).ToString();
				rule.Attributes.Append(document.CreateAttribute("test")).Value = (string)rule_table_row[9];
				rule.Attributes.Append(document.CreateAttribute("rag")).Value = rule_table_row[10].ToString();
				rule.Attributes.Append(document.CreateAttribute("count")).Value = rule_table_row[11].ToString();
				// Formatted with at least two integer digits and one decimal. For example, 5
				// becomes "05.0", 50 becomes "50.0" and 100 becomes "100.0".
				rule.Attributes.Append(document.CreateAttribute("percent")).Value = Convert.ToDouble(rule_table_row[12]).ToString("00.0");

				// The customised rule RAG is taken from the first app row of the rule only.
				if (app_error_rows.Length > 0)
				{
					object cst_rag = app_error_rows[0]["cst_rule_rag"];

					if (customised && cst_rag != DBNull.Value)
					{
						rule.Attributes.Append(document.CreateAttribute("cst_rule_rag")).Value = cst_rag.ToString();
					}
				}

				foreach (DataRow db_row in app_error_rows)
				{
					app_error_element = document.CreateElement("app");
					rule.AppendChild(app_error_element);

					app_error_element.Attributes.Append(document.CreateAttribute("id")).Value = db_row[3].ToString();

                    // Determine fixability estimate for this app/rule combo
                    DataRow[] rule_app_rows = app_table.Select(String.Format("application_id={0}", db_row[2].ToString()));

                    // Name, manufacturer and version are added only when exactly one application
                    // row matches the id in column 2.
                    if (rule_app_rows.Length == 1)
                    {
                        app_error_element.Attributes.Append(document.CreateAttribute("name")).Value = (string)rule_app_rows[0][1];
                        app_error_element.Attributes.Append(document.CreateAttribute("manu")).Value = (string)rule_app_rows[0][2];
                        app_error_element.Attributes.Append(document.CreateAttribute("version")).Value = (string)rule_app_rows[0][3];
                    }

				}
			}

			document.AppendChild(report);

			return document.OuterXml;
		}

		#endregion

		#region action report
        
		/// <summary>
		/// Delegates to an AssessmentByAction query for this report.
		/// </summary>
		public DataSet GetActionSummaryData(Transaction tran, CultureInfo culture, List<ApplicationId> selected_app_ids, RuleModule rule_module, List<Objects.RuleModule> modules, string[] merged_report_identifiers, bool mode_remediation)
		{
			// Create a query object ready to produce a report...
			AssessmentByAction query = new AssessmentByAction(this);

            return query.GetReportData(tran, selected_app_ids, culture, rule_module);
		}

		internal string GetActionSummary(Transaction tran, List<ApplicationId> app_ids, Dictionary<ApplicationId, string> app_states, string sort, string filter, CultureInfo culture, RuleModule rule_module, bool bRemediation, int user_id, int? report_customization_id, int? pre_image_id, int? post_image_id, bool mode_remediation)
		{
			// Create a query object ready to produce a report...
			AssessmentByAction query = new AssessmentByAction(this);

            // The same parameter scheme as the application export, without a selection id.
            string commandText = "EXEC dbo.get_assessment_action_for_export @identifier, @customization_id, @user_id, @pre_image_id, @post_image_id";

			DataSet dataSet = new DataSet();

            // Retrieve the data
            using (SqlDataAdapter adapter = new SqlDataAdapter(commandText, tran.DBL_Transaction.SqlTransaction.Connection))
            {
                adapter.SelectCommand.Transaction = tran.DBL_Transaction.SqlTransaction;
                adapter.SelectCommand.Parameters.AddWithValue("@identifier", (object)rule_module.Identifier ?? DBNull.Value);
                // Falls back to customization 1 when none is given, matching GetAppGroupSummary.
                adapter.SelectCommand.Parameters.AddWithValue("@customization_id", report_customization_id ?? 1);
                adapter.SelectCommand.Parameters.AddWithValue("@user_id", user_id);
                adapter.SelectCommand.Parameters.AddWithValue("@pre_image_id", pre_image_id.HasValue ? (object)pre_image_id.Value : DBNull.Value);
                adapter.SelectCommand.Parameters.AddWithValue("@post_image_id", post_image_id.HasValue ? (object)post_image_id.Value : DBNull.Value);
                adapter.Fill(dataSet);
            }

			// Produce report from supplied data...
            return query.GetReport(tran, app_ids, culture, rule_module, mode_remediation, dataSet);
        }

        public DataSet GetApplicationDetailDataSet(Transaction tran, ICollection<ApplicationId> app_sids, List<ApplicationId> selected_ids, CultureInfo culture, RuleModule rule_module, List<Objects.RuleModule> modules, int user_id, int? image_id
            , int? pre_image_id, string[] merged_report_identifiers)
        {
			AppDetail app_detail = new AppDetail(this);

			// Loads the report row and stamps axis ids only when this instance has none yet.
			// GetAxes throws if the module has no stored report.
			if ( this._rep_report == null)
			{
				GetAxes(tran, culture);
			}

			return app_detail.GetAppDetailReportData(tran, app_sids, selected_ids, culture, rule_module, modules, user_id, image_id, pre_image_id, merged_report_identifiers);
        }

        public DataSet GetActionDetailData(Transaction tran, ApplicationId app_id, CultureInfo culture, RuleModule rule_module, int user_id, int? image_id
            , int? pre_image_id, string[] merged_report_identifiers, string Token)
        {
            // The remediation query is built around this report and one application.
            RemediationByAction report = new RemediationByAction(this, app_id);

			return report.GetReportDataSet(tran, app_id, culture, rule_module, user_id, image_id, pre_image_id, merged_report_identifiers,Token);
        }

        internal string GetActionDetail(Transaction tran, ApplicationId applicationId, CultureInfo culture, List<ApplicationId> selected_app_ids, RuleModule rule_module, List<Objects.RuleModule> rule_modules, int user_id, int? image_id
            , int? pre_image_id, string[] merged_report_identifiers, bool actionsOnly)
        {
            // The application id goes to the generator's constructor. The selected ids and module
            // list are passed to GetReport.
            RemediationByAction report_generator = new RemediationByAction(this, applicationId);
			return report_generator.GetReport(tran, selected_app_ids, culture, rule_module, rule_modules, user_id, image_id, pre_image_id, merged_report_identifiers, actionsOnly);
        }

        internal string GetActionCSV(Transaction tran, ApplicationId applicationId,  string app, CultureInfo culture, List<ApplicationId> selected_app_ids, RuleModule rule_module, List<Objects.RuleModule> modules, string[] merged_report_identifiers)
        {
            // Create a query object ready to produce a report...
            AssessmentByAction query = new AssessmentByAction(this);
			// Builds the CSV from the selected applications for the given module, through a query
			// built around this report.
			return query.GetCSVReport(tran, selected_app_ids, culture, rule_module);
        }

		#endregion
	}
}
