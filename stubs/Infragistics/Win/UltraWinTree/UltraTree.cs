// Stand-in for Infragistics.Win.UltraWinTree (NetAdvantage WinForms), written from LanroNia's
// callers: a tree of keyed nodes on a WinForms TreeView, with check states, several selected
// nodes, its events, and data binding to a DataTable (each row a node at the top, and under its
// parent row's nodes through the table's relations).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton, Synchronized }

    public enum SelectType { Default, None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }

    public enum SelectionBehavior { Default, FullRowSelect, SelectOnMouseUp, SelectedNodesAlwaysHighlighted }

    public enum CellClickAction { Default, ActivateCell, EditCell, SelectNodeOnly }

    public enum AllowCellEdit { Default, Disabled, ReadOnly, Full, AllowWhenRowIsActiveOrSelectedNoEditorOps }

    public enum NodeLayoutLabelPosition { Default, None, Top, Bottom, Left, Right, LabelOnly }

    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnDisplay, CheckOnExpand }

    public enum ViewStyle { Default, Standard, OutlookExpress, FreeForm, Grid }

    /// <summary>Settings of the tree's nodes, or of one node.</summary>
    public class Override
    {
        public Appearance NodeAppearance
        {
            get { return lazyNodeAppearance ?? (lazyNodeAppearance = new Appearance()); }
            set { lazyNodeAppearance = value; }
        }
        private Appearance lazyNodeAppearance;

        public NodeStyle NodeStyle { get; set; }

        public SelectType SelectionType { get; set; }

        public CellClickAction CellClickAction { get; set; }

        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }

        public DefaultableBoolean Sort { get; set; }

        public DefaultableBoolean LabelEdit { get; set; }

        public string Tag { get; set; }
    }

    public class UltraTree : TreeView, ISupportInitialize
    {
        private readonly TreeNodesCollection nodes;
        private Override overrideSettings = new Override();
        private readonly SelectedNodesCollection selectedNodes = new SelectedNodesCollection();
        private Appearance appearance = new Appearance();
        private object dataSource;
        private bool syncing;

        public UltraTree()
        {
            nodes = new TreeNodesCollection(base.Nodes, null);
            HideSelection = false;
        }

        public new TreeNodesCollection Nodes
        {
            get { return nodes; }
        }

        public Override Override
        {
            get { return overrideSettings; }
            set { overrideSettings = value ?? new Override(); }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); appearance.ApplyTo(this); }
        }

        public Color ImageTransparentColor { get; set; }

        public SelectedNodesCollection SelectedNodes
        {
            get { return selectedNodes; }
        }

        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set { SelectedNode = value; }
        }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public IUIElementCreationFilter CreationFilter { get; set; }

        public DefaultableBoolean DrawsFocusRect { get; set; }

        public Color NodeConnectorColor
        {
            get { return LineColor; }
            set { LineColor = value; }
        }

        public new UIElementBorderStyle BorderStyle { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public SelectionBehavior SelectionBehavior
        {
            get { return selectionBehavior; }
            set { selectionBehavior = value; FullRowSelect = value == SelectionBehavior.FullRowSelect; }
        }
        private SelectionBehavior selectionBehavior;

        public new event AfterNodeSelectEventHandler AfterSelect;

        public new event BeforeNodeSelectEventHandler BeforeSelect;

        public new event BeforeNodeChangedEventHandler BeforeExpand;

        public new event AfterNodeChangedEventHandler AfterExpand;

        public new event BeforeNodeChangedEventHandler BeforeCollapse;

        public new event AfterNodeChangedEventHandler AfterCollapse;

        public new event BeforeCheckEventHandler BeforeCheck;

        public new event AfterNodeChangedEventHandler AfterCheck;

        public event AfterNodeChangedEventHandler AfterActivate;

        public event EventHandler SelectionDragStart;

        public event UIElementEventHandler MouseEnterElement;

        public event ColumnSetGeneratedEventHandler ColumnSetGenerated;

        public event InitializeDataNodeEventHandler InitializeDataNode;

        public event CellValueChangedEventHandler CellValueChanged;

        public event BeforeCellEnterEditModeEventHandler BeforeCellEnterEditMode;

        public void BeginInit() { }

        public void EndInit() { }

        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            return GetNodeAt(point) as UltraTreeNode;
        }

        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            return GetNodeAt(x, y) as UltraTreeNode;
        }

        #region Data binding

        /// <summary>Binds the tree to a DataTable or DataView: a node per row, with child nodes through the table's relations.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; BindData(); }
        }

        public string DataMember { get; set; }

        private void BindData()
        {
            base.Nodes.Clear();
            selectedNodes.Clear();
            DataTable table = dataSource as DataTable ?? (dataSource is DataView ? ((DataView)dataSource).Table : null);
            if (table == null && dataSource is DataSet && !string.IsNullOrEmpty(DataMember)) table = ((DataSet)dataSource).Tables[DataMember];
            if (table == null) return;
            var columnSet = new UltraTreeColumnSet(table);
            if (ColumnSetGenerated != null) ColumnSetGenerated(this, new ColumnSetGeneratedEventArgs(columnSet));
            CheckBoxes = overrideSettings.NodeStyle == NodeStyle.CheckBox || overrideSettings.NodeStyle == NodeStyle.CheckBoxTriState;
            BeginUpdate();
            try
            {
                foreach (DataRow row in table.Rows)
                {
                    AddDataNode(nodes, row, columnSet, 0);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        private void AddDataNode(TreeNodesCollection parent, DataRow row, UltraTreeColumnSet columnSet, int depth)
        {
            var node = new UltraTreeNode { DataRow = row, ColumnSet = columnSet };
            parent.Add(node);
            node.RefreshFromData();
            if (depth < 32)
            {
                foreach (DataRelation relation in row.Table.ChildRelations)
                {
                    foreach (DataRow child in row.GetChildRows(relation))
                    {
                        AddDataNode(node.Nodes, child, columnSet, depth + 1);
                    }
                }
            }
            if (InitializeDataNode != null) InitializeDataNode(this, new InitializeDataNodeEventArgs(node));
        }

        internal void OnCellValueChanged(UltraTreeNode node, UltraTreeNodeCell cell, object currentValue)
        {
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(node, cell, currentValue));
        }

        #endregion

        #region TreeView overrides

        internal bool Syncing
        {
            get { return syncing; }
            set { syncing = value; }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (BeforeSelect == null || e.Node == null) return;
            var args = new BeforeSelectEventArgs(new SelectedNodesCollection { (UltraTreeNode)e.Node });
            BeforeSelect(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var node = e.Node as UltraTreeNode;
            bool extend = (ModifierKeys & Keys.Control) != 0
                && (overrideSettings.SelectionType == SelectType.Extended || overrideSettings.SelectionType == SelectType.ExtendedAutoDrag);
            if (!extend) selectedNodes.Clear();
            if (node != null && !selectedNodes.Contains(node)) selectedNodes.Add(node);
            if (node != null && AfterActivate != null) AfterActivate(this, new NodeEventArgs(node));
            if (AfterSelect != null) AfterSelect(this, new SelectEventArgs(selectedNodes));
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (BeforeExpand == null) return;
            var args = new CancelableNodeEventArgs((UltraTreeNode)e.Node);
            BeforeExpand(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (AfterExpand != null) AfterExpand(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            if (BeforeCollapse == null) return;
            var args = new CancelableNodeEventArgs((UltraTreeNode)e.Node);
            BeforeCollapse(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (AfterCollapse != null) AfterCollapse(this, new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (syncing || BeforeCheck == null) return;
            var node = (UltraTreeNode)e.Node;
            var args = new BeforeCheckEventArgs(node, node.CheckedState);
            BeforeCheck(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (syncing) return;
            var node = (UltraTreeNode)e.Node;
            node.CheckedByUser();
            if (AfterCheck != null) AfterCheck(this, new NodeEventArgs(node));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (SelectionDragStart != null) SelectionDragStart(this, EventArgs.Empty);
        }

        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e)
        {
            base.OnNodeMouseHover(e);
            if (MouseEnterElement == null) return;
            var element = new NodeTextUIElement(null, (UltraTreeNode)e.Node) { Rect = e.Node.Bounds, Control = this };
            MouseEnterElement(this, new UIElementEventArgs(element));
        }

        #endregion
    }

    /// <summary>The text of a node, as an element under the mouse.</summary>
    public class NodeTextUIElement : UIElement
    {
        public NodeTextUIElement(UIElement parent, UltraTreeNode node)
            : base(parent, node)
        {
            Node = node;
        }

        public UltraTreeNode Node { get; private set; }
    }

    public class UltraTreeNode : TreeNode
    {
        private TreeNodesCollection nodes;
        private CheckState checkedState = CheckState.Unchecked;
        private Override overrideSettings;
        private UltraTreeNodeCellsCollection cells;
        private bool visible = true;
        private bool enabled = true;
        private TreeNodesCollection hiddenFrom;
        private int hiddenIndex;

        public UltraTreeNode() { }

        public UltraTreeNode(string key)
        {
            Name = key;
        }

        public UltraTreeNode(string key, string text)
            : base(text)
        {
            Name = key;
        }

        public string Key
        {
            get { return Name; }
            set { Name = value; }
        }

        public new TreeNodesCollection Nodes
        {
            get { return nodes ?? (nodes = new TreeNodesCollection(base.Nodes, this)); }
        }

        public new UltraTreeNode Parent
        {
            get { return base.Parent as UltraTreeNode; }
        }

        public UltraTree Control
        {
            get { return TreeView as UltraTree; }
        }

        public Override Override
        {
            get { return overrideSettings ?? (overrideSettings = new Override()); }
        }

        public bool HasNodes
        {
            get { return base.Nodes.Count > 0; }
        }

        public CheckState CheckedState
        {
            get { return checkedState; }
            set
            {
                checkedState = value;
                SetCheckedSilently(value == CheckState.Checked);
            }
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set { if (value) Expand(); else Collapse(); }
        }

        public bool Selected
        {
            get { return Control != null ? Control.SelectedNodes.Contains(this) : IsSelected; }
            set
            {
                if (Control == null) return;
                if (value)
                {
                    if (!Control.SelectedNodes.Contains(this)) Control.SelectedNodes.Add(this);
                    Control.SelectedNode = this;
                }
                else
                {
                    Control.SelectedNodes.Remove(this);
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; ForeColor = value ? Color.Empty : SystemColors.GrayText; }
        }

        /// <summary>A hidden node is taken out of its parent's nodes and put back when shown.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (!value)
                {
                    hiddenFrom = base.Parent != null ? ((UltraTreeNode)base.Parent).Nodes : Control != null ? Control.Nodes : null;
                    hiddenIndex = Index;
                    Remove();
                }
                else if (hiddenFrom != null)
                {
                    hiddenFrom.Insert(Math.Min(hiddenIndex, hiddenFrom.Count), this);
                    hiddenFrom = null;
                }
            }
        }

        /// <summary>Moves the node (with its child nodes) to the end of the given nodes.</summary>
        public void Reposition(TreeNodesCollection nodes)
        {
            UltraTree tree = Control;
            Remove();
            nodes.Add(this);
            if (tree != null && tree.SelectedNodes.Contains(this)) tree.SelectedNode = this;
        }

        public void BringIntoView()
        {
            EnsureVisible();
        }

        public void Select()
        {
            Selected = true;
        }

        #region Data-bound nodes

        internal DataRow DataRow { get; set; }

        internal UltraTreeColumnSet ColumnSet { get; set; }

        /// <summary>The row's values, one cell per column of the bound table.</summary>
        public UltraTreeNodeCellsCollection Cells
        {
            get { return cells ?? (cells = new UltraTreeNodeCellsCollection(this)); }
        }

        public object ListObject
        {
            get { return DataRow; }
        }

        /// <summary>Shows the row: its visible text columns as the text and its first yes/no column as the check.</summary>
        internal void RefreshFromData()
        {
            if (DataRow == null || ColumnSet == null) return;
            var texts = new List<string>();
            foreach (UltraTreeNodeColumn column in ColumnSet.Columns)
            {
                if (!column.Visible || column.DataColumn.DataType != typeof(string)) continue;
                object value = DataRow[column.DataColumn];
                if (value != DBNull.Value && value != null) texts.Add(value.ToString());
            }
            Text = string.Join("  ", texts);
            UltraTreeNodeColumn check = ColumnSet.CheckColumn;
            if (check != null)
            {
                object value = DataRow[check.DataColumn];
                checkedState = value is bool ? ((bool)value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
                SetCheckedSilently(checkedState == CheckState.Checked);
            }
        }

        #endregion

        private void SetCheckedSilently(bool value)
        {
            if (Checked == value) return;
            UltraTree tree = Control;
            if (tree != null) tree.Syncing = true;
            try
            {
                Checked = value;
            }
            finally
            {
                if (tree != null) tree.Syncing = false;
            }
        }

        /// <summary>The user clicked the check box: a bound node reports the new value of its yes/no cell.</summary>
        internal void CheckedByUser()
        {
            checkedState = Checked ? CheckState.Checked : CheckState.Unchecked;
            if (DataRow == null || ColumnSet == null || ColumnSet.CheckColumn == null || Control == null) return;
            UltraTreeNodeCell cell = Cells[ColumnSet.CheckColumn.Index];
            if (cell.AllowEdit == AllowCellEdit.Disabled || cell.AllowEdit == AllowCellEdit.ReadOnly)
            {
                RefreshFromData();
                return;
            }
            Control.OnCellValueChanged(this, cell, Checked);
            RefreshFromData();
        }
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes, UltraTreeNode parentNode)
        {
            this.nodes = nodes;
            ParentNode = parentNode;
        }

        public UltraTreeNode ParentNode { get; private set; }

        public int Count
        {
            get { return nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return (UltraTreeNode)nodes[index]; }
        }

        public UltraTreeNode this[string key]
        {
            get { return (UltraTreeNode)nodes[key]; }
        }

        public UltraTreeNode Add()
        {
            return Add(new UltraTreeNode());
        }

        public UltraTreeNode Add(string key)
        {
            return Add(new UltraTreeNode(key, key));
        }

        public UltraTreeNode Add(string key, string text)
        {
            return Add(new UltraTreeNode(key, text));
        }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            nodes.Add(node);
            return node;
        }

        public void AddRange(UltraTreeNode[] newNodes)
        {
            nodes.AddRange(newNodes);
        }

        public void Insert(int index, UltraTreeNode node)
        {
            nodes.Insert(index, node);
        }

        public void Remove(UltraTreeNode node)
        {
            nodes.Remove(node);
        }

        public void RemoveAt(int index)
        {
            nodes.RemoveAt(index);
        }

        public void Clear()
        {
            nodes.Clear();
        }

        public bool Contains(UltraTreeNode node)
        {
            return nodes.Contains(node);
        }

        public bool Exists(string key)
        {
            return nodes.ContainsKey(key);
        }

        public int IndexOf(UltraTreeNode node)
        {
            return nodes.IndexOf(node);
        }

        public UltraTreeNode[] ToArray()
        {
            return nodes.Cast<UltraTreeNode>().ToArray();
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return nodes.Cast<UltraTreeNode>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>, ICloneable
    {
        private List<UltraTreeNode> nodes = new List<UltraTreeNode>();

        public int Count
        {
            get { return nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return nodes[index]; }
        }

        public void Add(UltraTreeNode node)
        {
            nodes.Add(node);
        }

        public void AddRange(UltraTreeNode[] newNodes)
        {
            nodes.AddRange(newNodes);
        }

        public void AddRange(UltraTreeNode[] newNodes, bool select)
        {
            AddRange(newNodes, select, false);
        }

        public void AddRange(UltraTreeNode[] newNodes, bool select, bool clearExisting)
        {
            if (clearExisting) nodes.Clear();
            nodes.AddRange(newNodes);
        }

        public void Remove(UltraTreeNode node)
        {
            nodes.Remove(node);
        }

        public void Clear()
        {
            nodes.Clear();
        }

        public bool Contains(UltraTreeNode node)
        {
            return nodes.Contains(node);
        }

        /// <summary>Orders the nodes as they stand in the tree, top to bottom.</summary>
        public void SortByPosition()
        {
            nodes = nodes.OrderBy(n => n.FullPath.Split(new[] { n.TreeView == null ? "\\" : n.TreeView.PathSeparator }, StringSplitOptions.None).Length)
                .ThenBy(n => n.Level).ThenBy(n => n.Index).ToList();
        }

        public UltraTreeNode[] All
        {
            get { return nodes.ToArray(); }
        }

        public object Clone()
        {
            var copy = new SelectedNodesCollection();
            copy.nodes.AddRange(nodes);
            return copy;
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    #region Data-bound columns and cells

    /// <summary>The columns of the table a tree is bound to.</summary>
    public class UltraTreeColumnSet
    {
        private readonly List<UltraTreeNodeColumn> columns;
        private readonly UltraTreeNodeColumnSettings columnSettings = new UltraTreeNodeColumnSettings();

        internal UltraTreeColumnSet(DataTable table)
        {
            columns = table.Columns.Cast<DataColumn>().Select(c => new UltraTreeNodeColumn(c)).ToList();
            Key = table.TableName;
        }

        public string Key { get; set; }

        public UltraTreeNodeColumnsCollection Columns
        {
            get { return new UltraTreeNodeColumnsCollection(columns); }
        }

        public UltraTreeNodeColumnSettings ColumnSettings
        {
            get { return columnSettings; }
        }

        internal UltraTreeNodeColumn CheckColumn
        {
            get { return columns.FirstOrDefault(c => c.DataColumn.DataType == typeof(bool)); }
        }
    }

    public class UltraTreeNodeColumnSettings
    {
        private readonly Appearance cellAppearance = new Appearance();

        public NodeLayoutLabelPosition LabelPosition { get; set; }

        public Appearance CellAppearance
        {
            get { return cellAppearance; }
        }

        public AllowCellEdit AllowCellEdit { get; set; }
    }

    public class UltraTreeNodeColumnsCollection : IEnumerable<UltraTreeNodeColumn>
    {
        private readonly List<UltraTreeNodeColumn> columns;

        internal UltraTreeNodeColumnsCollection(List<UltraTreeNodeColumn> columns)
        {
            this.columns = columns;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraTreeNodeColumn this[int index]
        {
            get { return columns[index]; }
        }

        public UltraTreeNodeColumn this[string key]
        {
            get { return columns.First(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<UltraTreeNodeColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraTreeNodeColumn
    {
        private readonly UltraTreeNodeColumnLayoutInfo layoutInfo = new UltraTreeNodeColumnLayoutInfo();

        internal UltraTreeNodeColumn(DataColumn column)
        {
            DataColumn = column;
            Visible = true;
        }

        internal DataColumn DataColumn { get; private set; }

        public string Key
        {
            get { return DataColumn.ColumnName; }
        }

        public int Index
        {
            get { return DataColumn.Ordinal; }
        }

        public Type DataType
        {
            get { return DataColumn.DataType; }
        }

        public bool Visible { get; set; }

        public string Text { get; set; }

        public AllowCellEdit AllowCellEdit { get; set; }

        public Appearance CellAppearance
        {
            get { return lazyCellAppearance ?? (lazyCellAppearance = new Appearance()); }
            set { lazyCellAppearance = value; }
        }
        private Appearance lazyCellAppearance;

        public UltraTreeNodeColumnLayoutInfo LayoutInfo
        {
            get { return layoutInfo; }
        }
    }

    public class UltraTreeNodeColumnLayoutInfo
    {
        public UltraTreeNodeColumnLayoutInfo()
        {
            PreferredCellSize = new Size(100, 18);
        }

        public Size PreferredCellSize { get; set; }

        public Size PreferredLabelSize { get; set; }
    }

    public class UltraTreeNodeCellsCollection
    {
        private readonly UltraTreeNode node;
        private readonly Dictionary<int, UltraTreeNodeCell> cells = new Dictionary<int, UltraTreeNodeCell>();

        internal UltraTreeNodeCellsCollection(UltraTreeNode node)
        {
            this.node = node;
        }

        public UltraTreeNodeCell this[int index]
        {
            get
            {
                UltraTreeNodeCell cell;
                if (!cells.TryGetValue(index, out cell))
                {
                    cell = new UltraTreeNodeCell(node, node.ColumnSet.Columns[index]);
                    cells[index] = cell;
                }
                return cell;
            }
        }

        public UltraTreeNodeCell this[string key]
        {
            get { return this[node.ColumnSet.Columns[key].Index]; }
        }

        public int Count
        {
            get { return node.ColumnSet == null ? 0 : node.ColumnSet.Columns.Count; }
        }
    }

    /// <summary>A bound node's value of a column: the field of its row.</summary>
    public class UltraTreeNodeCell
    {
        internal UltraTreeNodeCell(UltraTreeNode node, UltraTreeNodeColumn column)
        {
            Node = node;
            Column = column;
        }

        public UltraTreeNode Node { get; private set; }

        public UltraTreeNodeColumn Column { get; private set; }

        public object Value
        {
            get { return Node.DataRow[Column.DataColumn]; }
            set
            {
                Node.DataRow[Column.DataColumn] = value ?? DBNull.Value;
                Node.RefreshFromData();
            }
        }

        public string Text
        {
            get { return Convert.ToString(Value); }
        }

        public AllowCellEdit AllowEdit { get; set; }

        public object EditorComponent { get; set; }

        public Appearance Appearance
        {
            get { return lazyAppearance ?? (lazyAppearance = new Appearance()); }
            set { lazyAppearance = value; }
        }
        private Appearance lazyAppearance;
    }

    #endregion
}
