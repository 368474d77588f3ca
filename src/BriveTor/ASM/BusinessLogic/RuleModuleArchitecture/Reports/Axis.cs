using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

    /// <summary>
    /// Axis is for organising access and presentation of the data that will be created by the rules.
    /// Axis can pivot on who is responsible or interested in a particular readiness issue.
    /// Axis can pivot on different ways of grouping issues by readiness impact.
    /// Axis can pivot on the application being examined.
    /// Axis can pivot on all rules examined for all applications for executive summaries.
    /// Axis is fundamental to the architecture and is a widely used mechanism to build
    /// easy to understand and accurate reports.
    /// </summary>
    /// 
    /// Data for this unit is stored in a DataTable
    /// [i][n][d][o][g][a][r]
    /// indexed on a row number.
    public class Axis : Identity
    {
        /// <summary>
        /// reference for database syncronization<br/>
        /// [i][n][d][o][g][a][r]
        /// </summary>
        private DataTable _points;

        #region Constructors
        public Axis(string identifier)
            : base(identifier)
        { }
        #endregion

        /// <summary>
        /// Developers must use this function prior to adding points intensively
        /// for performance reasons.<br/>
        /// They must then call EndPointsLoad after they have finished added pounts.
        /// Only add points between calls to this and EndPointsLoad.
        /// </summary>
        public void BeginPointsLoad()
        {
            // While loading, the unique check on "i" is deferred, so a repeated identifier
            // surfaces as a ConstraintException from EndPointsLoad rather than from AddPoint.
            InitPoints();
            _points.BeginLoadData();            
        }

        public void EndPointsLoad()
        {
            // Creates the table if needed, so this works even without a prior BeginPointsLoad.
            InitPoints();
            _points.EndLoadData();            
        }

        /// <summary>
        /// [Primary method for adding a point to the axis.]
        /// Adds points for the axis.
        /// There are a number of overloaded versions of this function that are for conveniemce.
        /// </summary>
        public void AddPoint(RuleGroup rule_group, int order)
        {
            AddPoint(null, rule_group.Identifier, null, null, order, null, rule_group);
        }
        public void AddPoint(RuleGroup rule_group, Rule rule, int order)
        {
            // The group's identifier is stored in "g", so VisitPoints with that group identifier
            // yields this rule's point.
            AddPoint(null, rule.Identifier, null, null, order, rule_group.Identifier, rule);
        }
        public void AddPoint(string identifier, int order)
        {
            AddPoint(null, identifier, null, null, order, null, null);
        }
        public void AddPoint(string identifier, string name, string description, int order)
        {
            AddPoint(null, identifier, name, description, order, null, null);
        }
        public void AddPoint(string identifier, string name, string description, int order, string group_id)
        {
            AddPoint(null, identifier, name, description, order, group_id, null);
        }
        public void AddPoint(int axis_id, string identifier, string name, string description, int order)
        {
            AddPoint(axis_id, identifier, name, description, order, null, null);
        }
        public void AddPoint(int? axis_id, string identifier, string name, string description, int order, string group_id)
        {
            AddPoint(axis_id, identifier, name, description, order, group_id, null);
        }

        /// <summary>
        /// Columns are added in the order of the Column enum, and rows are addressed by position (0
        /// = i up to 6 = r), so both must change together.
        /// </summary>
        private void InitPoints()
        {
            lock (this)
            {
                if (_points == null)
                {
                    _points = new DataTable();

                    DataColumn dc = null;

                    // The identifier is required and unique; a null or repeated identifier makes
                    // Rows.Add fail.
                    dc = new DataColumn("i", typeof(string));
                    dc.AllowDBNull = false;
                    dc.Unique = true;
                    _points.Columns.Add(dc);

                    dc = new DataColumn("n", typeof(string));
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                    _points.Columns.Add(dc);

                    dc = new DataColumn("d", typeof(string));
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                    _points.Columns.Add(dc);

                    dc = new DataColumn("o", typeof(int));
                    dc.AllowDBNull = false;
                    dc.Unique = false;
                    _points.Columns.Add(dc);

                    dc = new DataColumn("g", typeof(string));
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                    _points.Columns.Add(dc);

                    // Holds the database id, null until ChangePoints or SyncPoint stores one.
                    dc = new DataColumn("a", typeof(int));
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                    _points.Columns.Add(dc);

                    // Holds the Rule or RuleGroup passed to the overloads that take them,
                    // otherwise null.
                    dc = new DataColumn("r", typeof(object));
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                    _points.Columns.Add(dc);
                }
            }
        }

        /// <summary>
        /// Always use this, it is the core function for adding anything to the axis.
        /// Multiple overloads exist for convenience, as does a subtly different set of AddPoint-like
        /// functions for subclasses of axis.
        /// </summary>
        public void AddPoint(int? axis_id, string identifier, string name, string description, int order, string group_id, object reference)
        {
            InitPoints();

            DataRow row;

            // A failed Rows.Add, such as a duplicate or null identifier, is only logged: the point
            // is not added and the caller gets no error.
            lock (this)
                try
                {
                    row = _points.NewRow();

                    row[0] = identifier;
                    row[1] = name;
                    row[2] = description;
                    row[3] = order;
                    row[4] = group_id;
                    row[5] = (axis_id.HasValue) ? axis_id.Value : (object)DBNull.Value;
                    row[6] = reference;
                    _points.Rows.Add(row);
                }
                catch (Exception e)
                {
                    Logger.Exception("64021027", e);
                }
        }

        public enum Column { identifier, name, description, order, group_id, axis_id, reference }

        /// <summary>
        /// Call this function to find out if you have put any axis points into the 
        /// axis.  Or to ensure that a recently created and constructed axis has
        /// anything in it.
        /// </summary>
        public bool HasPoints()
        {
            // Also false before any point was added, while the table does not yet exist.
            return (_points != null && _points.Rows.Count > 0);
        }

        /// <summary>
        /// Finds the DataRow for a point based on the database id (axis_id in database layer)
        /// If no point is found null is returned; if more than one point is found (bad) an exception is thrown.
        /// Consider creating a function in subtypes that can type the datarow.
        /// </summary>
        public DataRow FindPointByAxisID(int axis_id)
        {
            if (_points != null && _points.Rows.Count > 0)
            {
                lock (this)
                {
                    // axis_id is an int, so it needs no quoting; points with no stored id have a
                    // null "a" and never match.
                    DataRow[] rows = _points.Select(string.Format("a={0}", axis_id));
                    switch (rows.Length)
                    {
                        case 0: return null;    // not in axis
                        case 1: return rows[0];
                        default: throw new NotSupportedException("axis_id not unique");
                    }
                }
            }

            return null;
        }

        /// <summary>
        ///  Finds the DataRow for a point based on the unique idenifier.
        /// If no point is found null is returned; if more than one point is found (bad) an exception is thrown.
        /// Consider creating a function in subtypes that can type the datarow.
        /// </summary>
        public DataRow FindPointByIdentifier(string identifier)
        {
            if (_points != null && _points.Rows.Count > 0)
            {
                lock (this)
                {
                    DataRow[] rows = _points.Select(string.Format("i='{0}'", EscapeFilterValue(identifier)));
                    switch (rows.Length)
                    {
                        case 0: return null;    // not in axis
                        case 1: return rows[0];
                        default: throw new NotSupportedException("identifier not unique (how) ?");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted DataTable filter literal;
        /// null is searched as the empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        public delegate void PointChanger(
           string identifier, string name, string description, int order, string group_id,
            ref int? axis_id, object state );

        /// <summary>
        /// Visits each point in the axis to changer values.
        /// Its basically a data updating/updater.  It really is a direct visitor replacement.
        /// There are overloaded variants for sub-axis functionality.
        /// The point changer exposes axis_id des of null, or the valid database id.
        /// </summary>
        public void ChangePoints(PointChanger point_changer, object state)
        {
            ChangePoints(Column.order, point_changer, state);
        }

        public void ChangePoints(Column order_by, PointChanger point_changer, object state)
        {
            // Any Column other than identifier, name or order leaves sort_order null, and rows
            // come back in the table's own order.
            string sort_order = null;

            switch (order_by)
            {
                case Column.identifier:
                    sort_order = "i asc";
                    break;
                case Column.name:
                    sort_order = "n asc";
                    break;
                case Column.order:
                    sort_order = "o asc";
                    break;
            }

            lock (this)
            {
                // A point must have been added, or BeginPointsLoad called, before this runs. The
                // rows are copied into an array first, so writing "a" inside the loop does not
                // disturb the iteration.
                DataRow[] rows = _points.Select(null, sort_order);

                foreach (DataRow row in rows)
                {
                    int? axis_id = null;
                    object id = row[5];
                    if (id == DBNull.Value)
                    {
                        axis_id = null;
                    }
                    else
                    {
                        axis_id = (int)id;
                    }

                    object o = row[1];
                    string name = (o is DBNull) ? null : o as string;
                    o = row[2];
                    string description = (o is DBNull) ? null : o as string;
                    o = row[4];
                    string group_id = (o is DBNull) ? null : o as string;

                    point_changer((string)row[0], name, description, (int)row[3], group_id, ref axis_id, state);

                    // A changer that sets axis_id to null leaves any stored id in place; it cannot
                    // clear it.
                    if (axis_id != null)
                    {
                        // we need to store the database axis_id back against the point
                        row[5] = axis_id.Value;
                    }
                }
            }
        }

        public delegate void PointVisitor(
            string identifier, string name, string description, int order, string group_id,
            int axis_id, object state);

        public void VisitPoints(PointVisitor point_visitor, object state)
        {
            VisitPoints(Column.order, point_visitor, null, state);
        }

        public void VisitPoints(PointVisitor point_visitor, string group_identifier, object state)
        {
            VisitPoints(Column.order, point_visitor, group_identifier, state);
        }

        public void VisitPoints(Column order_by, PointVisitor point_visitor, string group_id, object state)
        {
            // Only identifier and order are sorted here; any other Column leaves the table's own
            // order.
            string sort_order = null;
            switch (order_by)
            {
                case Column.identifier:
                    sort_order = "i asc";
                    break;
                case Column.order:
                    sort_order = "o asc";
                    break;
            }

            lock (this)
            {
                    // identifier and order are not nullable
                    //
                    string group_filter = (group_id != null)
                        ? string.Format("g = '{0}'", EscapeFilterValue(group_id))
                        : null;

                    // A null group_id applies no filter and visits every point, not just the
                    // ungrouped ones.
                    DataRow[] rows = _points.Select(group_filter, sort_order);

                    foreach (DataRow r in rows)
                    {
                        string id       = (string)r[0];
                        string name     = r[1] as string;
                        string desc     = r[2] as string;
                        int order       = (int)r[3];
                        // A point with no stored id is passed as 0, which the visitor cannot tell
                        // from a real id of 0.
                        int axis_id     = (r[5] != DBNull.Value) ? (int)r[5] : default(int);

                        // this one might be null
                        // 
                        string group    = (r[4] != DBNull.Value) ? (string)r[4] : null;

                        point_visitor(id, name, desc, order, group, axis_id, state);
                    }
            }
        }

        /// <summary>
        /// stores the database axis_id against the point with the specified identifier
        /// </summary>
        internal void SyncPoint(string identifier, int axis_id)
        {
            if (_points != null && _points.Rows.Count > 0)
                lock (this)
                {
                    DataRow[] rows = _points.Select(string.Format("i='{0}'", EscapeFilterValue(identifier)));
                    // An identifier not in the axis is silently ignored.
                    if (rows.Length == 1)
                    {
                        rows[0][5] = axis_id;
                    }
                }
        }

        /// <summary>
        /// Clears all points from the axis.
        /// </summary>
        internal void RemovePoints()
        {
            if (_points != null)
            {
                // Clear keeps the columns, so points can be added again without rebuilding the
                // table.
                _points.Clear();
            }
        }
        
        /// <summary>
        /// Creates columns for the data table with the identfiers.
        /// These will correspond (excepting system fields) to the microcells and 
        /// and rule trigger columns of the cell.
        /// </summary>
        internal void AppendDataTableColumns(DataTable data_table)
        {
            foreach (DataRow dr in _points.Rows)
            {
                // Each point becomes an int column named by its lowercased identifier, in row
                // order. A name already in data_table makes Add throw. A point must have been
                // added first, since the table is created lazily.
                data_table.Columns.Add(dr[0].ToString().ToLower(), typeof(int));
            }
        }
    }
}
