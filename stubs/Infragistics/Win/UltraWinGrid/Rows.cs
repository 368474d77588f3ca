// Stand-in for Infragistics.Win.UltraWinGrid (NetAdvantage WinForms), written from LanroNia's
// callers: a grid's rows (one per item of the band's list), their cells, child bands and the
// grid's selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>An item of a band's list and the cells that show its fields.</summary>
    public class UltraGridRow : ISelectableItem
    {
        private readonly CellsCollection cells;
        private ChildBandsCollection childBands;
        private bool hidden;

        internal UltraGridRow(UltraGridBand band, object listObject, UltraGridRow parentRow, RowsCollection parentCollection)
        {
            Band = band;
            ListObject = listObject;
            ParentRow = parentRow;
            ParentCollection = parentCollection;
            cells = new CellsCollection(this);
        }

        public UltraGridBand Band { get; private set; }

        /// <summary>The item of the data source's list that this row shows.</summary>
        public object ListObject { get; internal set; }

        public UltraGridRow ParentRow { get; private set; }

        public RowsCollection ParentCollection { get; internal set; }

        public CellsCollection Cells
        {
            get { return cells; }
        }

        public int Index
        {
            get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); }
        }

        public int ListIndex
        {
            get { return ParentCollection == null ? -1 : ParentCollection.ListIndexOf(this); }
        }

        /// <summary>The place of the row among the rows shown, or -1 when it is not shown.</summary>
        public int VisibleIndex
        {
            get { return Grid == null ? -1 : Grid.DisplayIndexOf(this); }
        }

        public UltraGridBase Grid
        {
            get { return Band == null ? null : Band.Grid; }
        }

        /// <summary>The child bands: one per list field of the row's item, each holding the rows of that list.</summary>
        public ChildBandsCollection ChildBands
        {
            get
            {
                if (childBands == null)
                {
                    List<UltraGridBand> bands = Grid == null ? new List<UltraGridBand>()
                        : Grid.DisplayLayout.Bands.Where(b => b.ParentBand == Band).ToList();
                    if (bands.Count == 0) return null;
                    childBands = new ChildBandsCollection(this, bands);
                }
                return childBands;
            }
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; if (Grid != null) Grid.RefreshRows(); }
        }

        /// <summary>True when the band's column filters leave the row out.</summary>
        public bool IsFilteredOut
        {
            get { return !Band.ColumnFilters.Passes(this); }
        }

        public bool IsGroupByRow
        {
            get { return false; }
        }

        public bool IsDataRow
        {
            get { return true; }
        }

        public bool IsDeleted { get; internal set; }

        public bool Selected
        {
            get { return Grid != null && Grid.IsRowSelected(this); }
            set { if (Grid != null) Grid.SelectRow(this, value); }
        }

        public bool Activated
        {
            get { return Grid != null && Grid.ActiveRow == this; }
            set { if (value) Activate(); }
        }

        public bool Expanded { get; set; }

        public object Tag { get; set; }

        public string Description { get; set; }

        public string ToolTipText { get; set; }

        public int Height { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; Refresh(); }
        }
        private Appearance appearance;

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        public Appearance CellAppearance
        {
            get { return lazyCellAppearance ?? (lazyCellAppearance = new Appearance()); }
            set { lazyCellAppearance = value; }
        }
        private Appearance lazyCellAppearance;

        public Appearance RowSelectorAppearance
        {
            get { return lazyRowSelectorAppearance ?? (lazyRowSelectorAppearance = new Appearance()); }
            set { lazyRowSelectorAppearance = value; }
        }
        private Appearance lazyRowSelectorAppearance;

        public Activation Activation { get; set; }

        public void Activate()
        {
            if (Grid != null) Grid.ActiveRow = this;
        }

        /// <summary>Commits the pending edit of the row's item.</summary>
        public bool Update()
        {
            var editable = ListObject as IEditableObject;
            if (editable != null) editable.EndEdit();
            return true;
        }

        /// <summary>Removes the row's item from its list.</summary>
        public bool Delete()
        {
            return Delete(true);
        }

        public bool Delete(bool displayPrompt)
        {
            if (ParentCollection == null || !ParentCollection.RemoveItem(this)) return false;
            IsDeleted = true;
            return true;
        }

        public void Refresh()
        {
            if (Grid != null) Grid.InvalidateRow(this);
        }

        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.FireInitializeRow && Grid != null) Grid.FireInitializeRow(this, true);
            Refresh();
        }

        public bool HasChild()
        {
            return GetChild(ChildRow.First) != null;
        }

        public bool HasChild(bool includeHidden)
        {
            return HasChild();
        }

        public UltraGridRow GetChild(ChildRow child)
        {
            if (ChildBands == null) return null;
            IEnumerable<UltraGridRow> rows = ChildBands.Cast<UltraGridChildBand>().SelectMany(b => b.Rows);
            return child == ChildRow.First ? rows.FirstOrDefault() : rows.LastOrDefault();
        }

        /// <summary>The rows of the given child band, or of the first one.</summary>
        public UltraGridRow[] GetChildRows(UltraGridBand band)
        {
            if (ChildBands == null) return new UltraGridRow[0];
            return ChildBands.Cast<UltraGridChildBand>().Where(b => band == null || b.Band == band).SelectMany(b => b.Rows).ToArray();
        }

        public UltraGridRow[] GetChildRows(string bandKey)
        {
            if (ChildBands == null) return new UltraGridRow[0];
            return ChildBands[bandKey].Rows.ToArray();
        }

        /// <summary>Applies the band's column filters to the row again.</summary>
        public void RefreshFilters()
        {
            if (Grid != null) Grid.RefreshRows();
        }

        public UltraGridRow GetSibling(SiblingRow sibling, bool spanBands, bool includeHidden)
        {
            UltraGridRow row = GetSibling(sibling);
            while (row != null && !includeHidden && row.Hidden)
            {
                row = sibling == SiblingRow.First ? row.GetSibling(SiblingRow.Next)
                    : sibling == SiblingRow.Last ? row.GetSibling(SiblingRow.Previous) : row.GetSibling(sibling);
            }
            return row;
        }

        public bool HasNextSibling()
        {
            return ParentCollection != null && Index < ParentCollection.Count - 1;
        }

        public bool HasPrevSibling()
        {
            return ParentCollection != null && Index > 0;
        }

        public UltraGridRow GetSibling(SiblingRow sibling)
        {
            if (ParentCollection == null || ParentCollection.Count == 0) return null;
            switch (sibling)
            {
                case SiblingRow.First: return ParentCollection[0];
                case SiblingRow.Last: return ParentCollection[ParentCollection.Count - 1];
                case SiblingRow.Next: return HasNextSibling() ? ParentCollection[Index + 1] : null;
                default: return HasPrevSibling() ? ParentCollection[Index - 1] : null;
            }
        }

        public void ExpandAll()
        {
            Expanded = true;
        }

        public void CollapseAll()
        {
            Expanded = false;
        }

        public object GetCellValue(UltraGridColumn column)
        {
            return cells[column].Value;
        }

        public object GetCellValue(string key)
        {
            return cells[key].Value;
        }

        public void SetCellValue(UltraGridColumn column, object value)
        {
            cells[column].Value = value;
        }

        public UIElement GetUIElement()
        {
            return Grid == null ? null : Grid.RowElement(this);
        }

        /// <summary>The child rows stand at the row's list field of that band.</summary>
        internal IList ChildList(UltraGridBand band)
        {
            if (band.ParentColumn == null || ListObject == null) return null;
            object value = band.ParentColumn.Property.GetValue(ListObject);
            if (value is IListSource) value = ((IListSource)value).GetList();
            return value as IList;
        }
    }

    public enum SiblingRow { First, Last, Next, Previous }

    public enum RefreshRow { RefreshDisplay, ReloadData, FireInitializeRow }

    /// <summary>The rows of a band under one parent row (or the top band's rows).</summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();
        private IList list;

        internal RowsCollection(UltraGridBand band, UltraGridRow parentRow)
        {
            Band = band;
            ParentRow = parentRow;
        }

        public UltraGridBand Band { get; private set; }

        public UltraGridRow ParentRow { get; private set; }

        public int Count
        {
            get { return rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return rows[index]; }
        }

        /// <summary>The template filter row of the band (kept: the grid shows no filter row).</summary>
        public UltraGridFilterRow FilterRow
        {
            get { return filterRow ?? (filterRow = new UltraGridFilterRow(Band, this)); }
        }
        private UltraGridFilterRow filterRow;

        public ColumnFiltersCollection ColumnFilters
        {
            get { return Band.ColumnFilters; }
        }

        public int IndexOf(UltraGridRow row)
        {
            return rows.IndexOf(row);
        }

        internal int ListIndexOf(UltraGridRow row)
        {
            if (list == null) return rows.IndexOf(row);
            object key = ItemKey(row.ListObject);
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(ItemKey(list[i]), key)) return i;
            }
            return -1;
        }

        public UltraGridRow GetRowWithListIndex(int listIndex)
        {
            if (list == null || listIndex < 0 || listIndex >= list.Count) return null;
            object key = ItemKey(list[listIndex]);
            return rows.FirstOrDefault(r => ReferenceEquals(ItemKey(r.ListObject), key));
        }

        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            return rows.Where(r => !r.IsFilteredOut).ToArray();
        }

        public UltraGridRow[] All
        {
            get { return rows.ToArray(); }
        }

        public void Refresh(RefreshRow action)
        {
            if (Band.Grid == null) return;
            if (action == RefreshRow.ReloadData) Band.Grid.Reload();
            else if (action == RefreshRow.FireInitializeRow)
            {
                foreach (UltraGridRow row in rows.ToArray()) Band.Grid.FireInitializeRow(row, true);
            }
            Band.Grid.RefreshRows();
        }

        public void ExpandAll(bool recursive)
        {
            foreach (UltraGridRow row in rows) row.ExpandAll();
        }

        public void CollapseAll(bool recursive)
        {
            foreach (UltraGridRow row in rows) row.CollapseAll();
        }

        /// <summary>Reads the list again, keeping the rows of the items still in it.</summary>
        internal List<UltraGridRow> Load(IList items)
        {
            list = items;
            var created = new List<UltraGridRow>();
            var old = rows.ToList();
            rows.Clear();
            if (items == null) return created;
            foreach (object item in items)
            {
                object key = ItemKey(item);
                UltraGridRow row = old.FirstOrDefault(r => ReferenceEquals(ItemKey(r.ListObject), key));
                if (row == null)
                {
                    row = new UltraGridRow(Band, item, ParentRow, this);
                    created.Add(row);
                }
                else
                {
                    old.Remove(row);
                    row.ListObject = item;
                }
                rows.Add(row);
            }
            return created;
        }

        /// <summary>What makes an item the same item again when the list is read anew (a view's row is its table row).</summary>
        private static object ItemKey(object item)
        {
            var view = item as System.Data.DataRowView;
            return view != null ? view.Row : item;
        }

        internal bool RemoveItem(UltraGridRow row)
        {
            if (list == null || list.IsReadOnly || list.IsFixedSize) return false;
            list.Remove(row.ListObject);
            rows.Remove(row);
            if (Band.Grid != null) Band.Grid.Reload();
            return true;
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The band's filter row; its cells are the column filters' operands.</summary>
    public class UltraGridFilterRow : UltraGridRow
    {
        internal UltraGridFilterRow(UltraGridBand band, RowsCollection rows)
            : base(band, null, null, null)
        {
        }

        public void ApplyFilters()
        {
            Band.Refresh();
        }
    }

    /// <summary>A child band under one row: the band and the rows of the row's list for it.</summary>
    public class UltraGridChildBand
    {
        private RowsCollection rows;

        internal UltraGridChildBand(UltraGridRow parentRow, UltraGridBand band)
        {
            ParentRow = parentRow;
            Band = band;
        }

        public UltraGridRow ParentRow { get; private set; }

        public UltraGridBand Band { get; private set; }

        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new RowsCollection(Band, ParentRow);
                    List<UltraGridRow> created = rows.Load(ParentRow.ChildList(Band));
                    if (Band.Grid != null)
                    {
                        foreach (UltraGridRow row in created) Band.Grid.FireInitializeRow(row, false);
                    }
                }
                return rows;
            }
        }

        public string Key
        {
            get { return Band.Key; }
        }
    }

    public class ChildBandsCollection : IEnumerable
    {
        private readonly List<UltraGridChildBand> childBands;

        internal ChildBandsCollection(UltraGridRow row, IEnumerable<UltraGridBand> bands)
        {
            childBands = bands.Select(b => new UltraGridChildBand(row, b)).ToList();
        }

        public int Count
        {
            get { return childBands.Count; }
        }

        public UltraGridChildBand this[int index]
        {
            get { return childBands[index]; }
        }

        public UltraGridChildBand this[string key]
        {
            get { return childBands.First(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        public UltraGridChildBand this[UltraGridBand band]
        {
            get { return childBands.First(b => b.Band == band); }
        }

        public bool Exists(string key)
        {
            return childBands.Any(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(string key)
        {
            return childBands.FindIndex(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public UltraGridChildBand GetItem(int index)
        {
            return childBands[index];
        }

        public UltraGridChildBand[] All
        {
            get { return childBands.ToArray(); }
        }

        public bool HasChildRows
        {
            get { return childBands.Any(b => b.Rows.Count > 0); }
        }

        public UltraGridRow FirstRow
        {
            get { return childBands.SelectMany(b => b.Rows).FirstOrDefault(); }
        }

        public IEnumerator GetEnumerator()
        {
            return childBands.GetEnumerator();
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        public int Count
        {
            get { return row.Band.Columns.Count; }
        }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!cells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(row, column);
                    cells[column] = cell;
                }
                return cell;
            }
        }

        public UltraGridCell this[string key]
        {
            get { return this[row.Band.Columns[key]]; }
        }

        public UltraGridCell this[int index]
        {
            get { return this[row.Band.Columns[index]]; }
        }

        public bool Exists(string key)
        {
            return row.Band.Columns.Exists(key);
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            return row.Band.Columns.Select(c => this[c]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A row's value of a column: the field of the row's item, or the value the cell holds for an unbound column.</summary>
    public class UltraGridCell : ISelectableItem
    {
        private object unboundValue;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }

        public UltraGridColumn Column { get; private set; }

        public UltraGridBand Band
        {
            get { return Column.Band; }
        }

        public object Value
        {
            get
            {
                if (Column.IsBound && Row.ListObject != null)
                {
                    return Column.Property.GetValue(Row.ListObject);
                }
                return unboundValue;
            }
            set
            {
                if (Column.IsBound && Row.ListObject != null)
                {
                    Column.Property.SetValue(Row.ListObject, ConvertTo(value, Column.Property.PropertyType));
                }
                else
                {
                    unboundValue = value;
                }
                Row.Refresh();
            }
        }

        /// <summary>Drops an edit not yet written to the row: this stand-in writes a value at once, so there is none to drop.</summary>
        public void CancelUpdate()
        {
        }

        /// <summary>The value as shown: through the column's value list and format.</summary>
        public string Text
        {
            get
            {
                object value = Value;
                var list = ValueListResolved as ValueList;
                if (list != null)
                {
                    string text = list.GetText(value);
                    if (text != null) return text;
                }
                if (value == null || value == DBNull.Value) return string.Empty;
                if (!string.IsNullOrEmpty(Column.Format) && value is IFormattable)
                {
                    return ((IFormattable)value).ToString(Column.Format, null);
                }
                return value.ToString();
            }
        }

        public object Tag { get; set; }

        public string ToolTipText { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; Row.Refresh(); }
        }
        private Appearance appearance;

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        public Appearance ActiveAppearance
        {
            get { return lazyActiveAppearance ?? (lazyActiveAppearance = new Appearance()); }
            set { lazyActiveAppearance = value; }
        }
        private Appearance lazyActiveAppearance;

        public Appearance SelectedAppearance
        {
            get { return lazySelectedAppearance ?? (lazySelectedAppearance = new Appearance()); }
            set { lazySelectedAppearance = value; }
        }
        private Appearance lazySelectedAppearance;

        public Activation Activation { get; set; }

        public bool Hidden { get; set; }

        public object ValueList { get; set; }

        public object ValueListResolved
        {
            get { return ValueList ?? Column.ValueList; }
        }

        public object EditorComponent { get; set; }

        public ColumnStyle Style { get; set; }

        public bool IsFilterRowCell
        {
            get { return false; }
        }

        public bool Selected
        {
            get { return Row.Grid != null && Row.Grid.IsCellSelected(this); }
            set { if (Row.Grid != null) Row.Grid.SelectCell(this, value); }
        }

        public void Activate()
        {
            if (Row.Grid != null) Row.Grid.ActiveCell = this;
        }

        public void Refresh()
        {
            Row.Refresh();
        }

        public void SetValue(object value, bool storeInUndoStatck)
        {
            Value = value;
        }

        public UIElement GetUIElement()
        {
            return Row.Grid == null ? null : Row.Grid.CellElement(this);
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? DBNull.Value : value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value) || target == typeof(object)) return value;
            if (value is CheckState && target == typeof(bool)) return (CheckState)value == CheckState.Checked;
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(value);
            if (value is IConvertible) return Convert.ChangeType(value, target);
            return value;
        }
    }

    /// <summary>A cell of a band's filter row: its value is the operand of the column's filter.</summary>
    public class UltraGridFilterCell : UltraGridCell
    {
        internal UltraGridFilterCell(UltraGridRow row, UltraGridColumn column)
            : base(row, column)
        {
        }
    }

    /// <summary>The selected rows, cells and columns of a grid.</summary>
    public class Selected
    {
        private readonly UltraGridBase grid;

        internal Selected(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public SelectedRowsCollection Rows
        {
            get { return new SelectedRowsCollection(grid); }
        }

        public SelectedCellsCollection Cells
        {
            get { return new SelectedCellsCollection(grid); }
        }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;
        private readonly List<UltraGridRow> rows;

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
            rows = grid.SelectedRowList();
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return rows[index]; }
        }

        public void Add(UltraGridRow row)
        {
            grid.SelectRow(row, true);
            rows.Add(row);
        }

        public void AddRange(UltraGridRow[] newRows)
        {
            foreach (UltraGridRow row in newRows) Add(row);
        }

        public void Remove(UltraGridRow row)
        {
            grid.SelectRow(row, false);
            rows.Remove(row);
        }

        public void Clear()
        {
            foreach (UltraGridRow row in rows) grid.SelectRow(row, false);
            rows.Clear();
        }

        public bool Contains(UltraGridRow row)
        {
            return rows.Contains(row);
        }

        public void CopyTo(UltraGridRow[] array, int index)
        {
            rows.CopyTo(array, index);
        }

        public UltraGridRow[] All
        {
            get { return rows.ToArray(); }
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SelectedCellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridBase grid;
        private readonly List<UltraGridCell> cells;

        internal SelectedCellsCollection(UltraGridBase grid)
        {
            this.grid = grid;
            cells = grid.SelectedCellList();
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public UltraGridCell this[int index]
        {
            get { return cells[index]; }
        }

        public void Clear()
        {
            foreach (UltraGridCell cell in cells) grid.SelectCell(cell, false);
            cells.Clear();
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
