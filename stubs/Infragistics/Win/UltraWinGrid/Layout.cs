// Stand-in for Infragistics.Win.UltraWinGrid (NetAdvantage WinForms), written from LanroNia's
// callers: a grid's layout, its bands (one per list level of the data source), their columns,
// headers, groups and column filters. The grid shows these through a WinForms DataGridView;
// settings no DataGridView can show are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A grid's settings, its bands and value lists.</summary>
    public class UltraGridLayout
    {
        private readonly BandsCollection bands;
        private readonly UltraGridOverride overrideSettings = new UltraGridOverride();
        private readonly GroupByBox groupByBox = new GroupByBox();
        private readonly ValueListsCollection valueLists = new ValueListsCollection();
        private Appearance appearance = new Appearance();
        private UIElement uiElement;

        public UltraGridLayout()
        {
            bands = new BandsCollection(this);
        }

        internal UltraGridLayout(UltraGridBase grid)
            : this()
        {
            Grid = grid;
        }

        public UltraGridBase Grid { get; internal set; }

        public string Key { get; set; }

        public BandsCollection Bands
        {
            get { return bands; }
        }

        public UltraGridOverride Override
        {
            get { return overrideSettings; }
        }

        public GroupByBox GroupByBox
        {
            get { return groupByBox; }
        }

        public ValueListsCollection ValueLists
        {
            get { return valueLists; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); if (Grid != null) Grid.ApplyLayout(); }
        }

        public Appearance CaptionAppearance
        {
            get { return lazyCaptionAppearance ?? (lazyCaptionAppearance = new Appearance()); }
            set { lazyCaptionAppearance = value; }
        }
        private Appearance lazyCaptionAppearance;

        public DefaultableBoolean CaptionVisible { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementBorderStyle BorderStyleCaption { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public ScrollBounds ScrollBounds { get; set; }

        public Scrollbars Scrollbars { get; set; }

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public ViewStyleBand ViewStyleBand { get; set; }

        public AutoFitStyle AutoFitStyle
        {
            get { return autoFitStyle; }
            set { autoFitStyle = value; if (Grid != null) Grid.ApplyLayout(); }
        }
        private AutoFitStyle autoFitStyle;

        public bool UseFixedHeaders { get; set; }

        public RowConnectorStyle RowConnectorStyle { get; set; }

        public Color RowConnectorColor { get; set; }

        public int InterBandSpacing { get; set; }

        public LoadStyle LoadStyle { get; set; }

        /// <summary>The top band's rows.</summary>
        public RowsCollection Rows
        {
            get { return Grid == null ? null : Grid.Rows; }
        }

        public UltraGridRow ActiveRow
        {
            get { return Grid == null ? null : Grid.ActiveRow; }
            set { if (Grid != null) Grid.ActiveRow = value; }
        }

        /// <summary>The element of the whole grid; its ElementFromPoint finds the cell under a point.</summary>
        public UIElement UIElement
        {
            get { return uiElement ?? (uiElement = new GridUIElement(this)); }
        }

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType, bool spanAllBands)
        {
            foreach (UltraGridBand band in spanAllBands ? bands.ToList() : bands.Take(1).ToList())
            {
                band.PerformAutoResizeColumns(sizeHiddenColumns, autoSizeType);
            }
        }

        /// <summary>Saves the bands' column widths, order, visibility and captions.</summary>
        public void SaveAsXml(System.IO.Stream stream)
        {
            var doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("Layout");
            doc.AppendChild(root);
            foreach (UltraGridBand band in bands)
            {
                System.Xml.XmlElement bandElement = doc.CreateElement("Band");
                bandElement.SetAttribute("Key", band.Key);
                root.AppendChild(bandElement);
                foreach (UltraGridColumn column in band.Columns)
                {
                    System.Xml.XmlElement columnElement = doc.CreateElement("Column");
                    columnElement.SetAttribute("Key", column.Key);
                    columnElement.SetAttribute("Width", column.Width.ToString());
                    columnElement.SetAttribute("Hidden", column.Hidden.ToString());
                    columnElement.SetAttribute("VisiblePosition", column.Header.VisiblePosition.ToString());
                    columnElement.SetAttribute("Caption", column.Header.Caption);
                    bandElement.AppendChild(columnElement);
                }
            }
            doc.Save(stream);
        }

        public void SaveAsXml(string fileName)
        {
            using (var stream = System.IO.File.Create(fileName))
            {
                SaveAsXml(stream);
            }
        }

        /// <summary>Loads what SaveAsXml saved into the bands and columns of the same keys.</summary>
        public void LoadFromXml(System.IO.Stream stream)
        {
            var doc = new System.Xml.XmlDocument();
            doc.Load(stream);
            foreach (System.Xml.XmlElement bandElement in doc.DocumentElement.GetElementsByTagName("Band"))
            {
                UltraGridBand band = bands.FirstOrDefault(b => b.Key == bandElement.GetAttribute("Key"));
                if (band == null) continue;
                foreach (System.Xml.XmlElement columnElement in bandElement.GetElementsByTagName("Column"))
                {
                    string key = columnElement.GetAttribute("Key");
                    if (!band.Columns.Exists(key)) continue;
                    UltraGridColumn column = band.Columns[key];
                    column.Width = int.Parse(columnElement.GetAttribute("Width"));
                    column.Hidden = bool.Parse(columnElement.GetAttribute("Hidden"));
                    column.Header.VisiblePosition = int.Parse(columnElement.GetAttribute("VisiblePosition"));
                    column.Header.Caption = columnElement.GetAttribute("Caption");
                }
            }
            if (Grid != null) Grid.ApplyLayout();
        }

        public void LoadFromXml(string fileName)
        {
            using (var stream = System.IO.File.OpenRead(fileName))
            {
                LoadFromXml(stream);
            }
        }
    }

    public enum LoadStyle { PreloadRows, LoadOnDemand }

    /// <summary>Settings that a band may override; unset ones come from the layout's.</summary>
    public class UltraGridOverride
    {
        public UltraGridOverride()
        {
            CellPadding = -1;
            CellSpacing = -1;
            DefaultRowHeight = -1;
            RowSelectorWidth = -1;
        }

        public CellClickAction CellClickAction { get; set; }

        public HeaderClickAction HeaderClickAction { get; set; }

        public int CellPadding { get; set; }

        public int CellSpacing { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public DefaultableBoolean RowSelectors { get; set; }

        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }

        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }

        public int RowSelectorWidth { get; set; }

        public Appearance RowAppearance
        {
            get { return lazyRowAppearance ?? (lazyRowAppearance = new Appearance()); }
            set { lazyRowAppearance = value; }
        }
        private Appearance lazyRowAppearance;

        public Appearance RowAlternateAppearance
        {
            get { return lazyRowAlternateAppearance ?? (lazyRowAlternateAppearance = new Appearance()); }
            set { lazyRowAlternateAppearance = value; }
        }
        private Appearance lazyRowAlternateAppearance;

        public Appearance CellAppearance
        {
            get { return lazyCellAppearance ?? (lazyCellAppearance = new Appearance()); }
            set { lazyCellAppearance = value; }
        }
        private Appearance lazyCellAppearance;

        public Appearance CardAreaAppearance
        {
            get { return lazyCardAreaAppearance ?? (lazyCardAreaAppearance = new Appearance()); }
            set { lazyCardAreaAppearance = value; }
        }
        private Appearance lazyCardAreaAppearance;

        public Appearance ActiveCellAppearance
        {
            get { return lazyActiveCellAppearance ?? (lazyActiveCellAppearance = new Appearance()); }
            set { lazyActiveCellAppearance = value; }
        }
        private Appearance lazyActiveCellAppearance;

        public Appearance ActiveRowAppearance
        {
            get { return lazyActiveRowAppearance ?? (lazyActiveRowAppearance = new Appearance()); }
            set { lazyActiveRowAppearance = value; }
        }
        private Appearance lazyActiveRowAppearance;

        public Appearance SelectedRowAppearance
        {
            get { return lazySelectedRowAppearance ?? (lazySelectedRowAppearance = new Appearance()); }
            set { lazySelectedRowAppearance = value; }
        }
        private Appearance lazySelectedRowAppearance;

        public Appearance SelectedCellAppearance
        {
            get { return lazySelectedCellAppearance ?? (lazySelectedCellAppearance = new Appearance()); }
            set { lazySelectedCellAppearance = value; }
        }
        private Appearance lazySelectedCellAppearance;

        public Appearance TemplateAddRowAppearance
        {
            get { return lazyTemplateAddRowAppearance ?? (lazyTemplateAddRowAppearance = new Appearance()); }
            set { lazyTemplateAddRowAppearance = value; }
        }
        private Appearance lazyTemplateAddRowAppearance;

        public Appearance GroupByRowAppearance
        {
            get { return lazyGroupByRowAppearance ?? (lazyGroupByRowAppearance = new Appearance()); }
            set { lazyGroupByRowAppearance = value; }
        }
        private Appearance lazyGroupByRowAppearance;

        public Appearance HeaderAppearance
        {
            get { return lazyHeaderAppearance ?? (lazyHeaderAppearance = new Appearance()); }
            set { lazyHeaderAppearance = value; }
        }
        private Appearance lazyHeaderAppearance;

        public Appearance RowSelectorAppearance
        {
            get { return lazyRowSelectorAppearance ?? (lazyRowSelectorAppearance = new Appearance()); }
            set { lazyRowSelectorAppearance = value; }
        }
        private Appearance lazyRowSelectorAppearance;

        public DefaultableBoolean ActiveAppearancesEnabled { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        public HeaderPlacement HeaderPlacement { get; set; }

        public FilterUIType FilterUIType { get; set; }

        public FilterOperandStyle FilterOperandStyle { get; set; }

        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }

        public DefaultableBoolean AllowRowFiltering { get; set; }

        public DefaultableBoolean AllowUpdate { get; set; }

        public DefaultableBoolean AllowDelete { get; set; }

        public AllowAddNew AllowAddNew { get; set; }

        public AllowColSwapping AllowColSwapping { get; set; }

        public AllowColSizing AllowColSizing { get; set; }

        public AllowGroupBy AllowGroupBy { get; set; }

        public SelectType SelectTypeRow { get; set; }

        public SelectType SelectTypeCol { get; set; }

        public SelectType SelectTypeCell { get; set; }

        public RowSizing RowSizing { get; set; }

        public int DefaultRowHeight { get; set; }

        public int RowSpacingBefore { get; set; }

        public int RowSpacingAfter { get; set; }

        public HeaderCheckBoxVisibility HeaderCheckBoxVisibility { get; set; }

        public HeaderCheckBoxAlignment HeaderCheckBoxAlignment { get; set; }

        public HeaderCheckBoxSynchronization HeaderCheckBoxSynchronization { get; set; }

        public FixedHeaderIndicator FixedHeaderIndicator { get; set; }

        public ShowExpansionIndicator ExpansionIndicator { get; set; }
    }

    /// <summary>The box above the grid where columns are dragged to group rows (kept, not shown).</summary>
    public class GroupByBox
    {
        public GroupByBox()
        {
            Hidden = true;
        }

        public bool Hidden { get; set; }

        public Appearance Appearance
        {
            get { return lazyAppearance ?? (lazyAppearance = new Appearance()); }
            set { lazyAppearance = value; }
        }
        private Appearance lazyAppearance;

        public Appearance PromptAppearance
        {
            get { return lazyPromptAppearance ?? (lazyPromptAppearance = new Appearance()); }
            set { lazyPromptAppearance = value; }
        }
        private Appearance lazyPromptAppearance;

        public Appearance BandLabelAppearance
        {
            get { return lazyBandLabelAppearance ?? (lazyBandLabelAppearance = new Appearance()); }
            set { lazyBandLabelAppearance = value; }
        }
        private Appearance lazyBandLabelAppearance;

        public UIElementBorderStyle BorderStyle { get; set; }

        public string Prompt { get; set; }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();

        internal BandsCollection(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; private set; }

        public int Count
        {
            get { return bands.Count; }
        }

        /// <summary>The band at the index; an unbound grid has its root band (0), with no columns.</summary>
        public UltraGridBand this[int index]
        {
            get
            {
                if (index == 0 && bands.Count == 0) Add(new UltraGridBand(string.Empty, null) { Layout = Layout });
                return bands[index];
            }
        }

        public UltraGridBand this[string key]
        {
            get
            {
                UltraGridBand band = bands.FirstOrDefault(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
                if (band == null) throw new ArgumentException("No band with key " + key, "key");
                return band;
            }
        }

        public bool Exists(string key)
        {
            return bands.Any(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        internal void Clear()
        {
            bands.Clear();
        }

        internal void Add(UltraGridBand band)
        {
            band.Index = bands.Count;
            bands.Add(band);
        }

        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            return bands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One level of the data source's lists: its columns and settings.</summary>
    public class UltraGridBand
    {
        private readonly ColumnsCollection columns;
        private readonly UltraGridOverride overrideSettings = new UltraGridOverride();
        private readonly ColumnFiltersCollection columnFilters;
        private readonly SortedColumnsCollection sortedColumns;
        private readonly GroupsCollection groups;

        public UltraGridBand(string key, UltraGridBand parentBand)
        {
            Key = key;
            ParentBand = parentBand;
            columns = new ColumnsCollection(this);
            columnFilters = new ColumnFiltersCollection(this);
            sortedColumns = new SortedColumnsCollection(this);
            groups = new GroupsCollection(this);
            ColHeadersVisible = true;
        }

        public string Key { get; set; }

        public int Index { get; internal set; }

        public UltraGridBand ParentBand { get; private set; }

        /// <summary>The column of the parent band that holds this band's lists.</summary>
        public UltraGridColumn ParentColumn { get; internal set; }

        public UltraGridLayout Layout { get; internal set; }

        public ColumnsCollection Columns
        {
            get { return columns; }
        }

        public UltraGridOverride Override
        {
            get { return overrideSettings; }
        }

        public ColumnFiltersCollection ColumnFilters
        {
            get { return columnFilters; }
        }

        public SortedColumnsCollection SortedColumns
        {
            get { return sortedColumns; }
        }

        public GroupsCollection Groups
        {
            get { return groups; }
        }

        public bool Hidden { get; set; }

        public bool ColHeadersVisible { get; set; }

        public string Header { get; set; }

        public RowLayoutStyle RowLayoutStyle { get; set; }

        public int GroupHeaderLines { get; set; }

        public int LevelCount { get; set; }

        public bool HeaderVisible { get; set; }

        public object Tag { get; set; }

        internal UltraGridBase Grid
        {
            get { return Layout == null ? null : Layout.Grid; }
        }

        /// <summary>The override setting of this band, or else the layout's.</summary>
        internal T Resolve<T>(Func<UltraGridOverride, T> setting)
        {
            T value = setting(overrideSettings);
            if (Layout != null && EqualityComparer<T>.Default.Equals(value, default(T)))
            {
                value = setting(Layout.Override);
            }
            return value;
        }

        /// <summary>Fits the columns' widths to their contents.</summary>
        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType)
        {
            foreach (UltraGridColumn column in columns)
            {
                if (sizeHiddenColumns || !column.Hidden) column.PerformAutoResize();
            }
        }

        /// <summary>The band's rows across the grid (there are no group-by rows).</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowType)
        {
            if (rowType == GridRowType.GroupByRow || Grid == null) return new UltraGridRow[0];
            return AllRows(Grid.Rows).Where(r => r.Band == this).ToList();
        }

        private static IEnumerable<UltraGridRow> AllRows(RowsCollection rows)
        {
            foreach (UltraGridRow row in rows)
            {
                yield return row;
                if (row.ChildBands == null) continue;
                foreach (UltraGridChildBand child in row.ChildBands)
                {
                    foreach (UltraGridRow descendant in AllRows(child.Rows)) yield return descendant;
                }
            }
        }

        /// <summary>Shows the rows of this band again after filters or sorting changed.</summary>
        internal void Refresh()
        {
            if (Grid != null) Grid.RefreshRows();
        }
    }

    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = Find(key);
                if (column == null) throw new ArgumentException("No column with key " + key, "key");
                return column;
            }
        }

        public UltraGridColumn this[UltraGridColumn column]
        {
            get { return this[column.Key]; }
        }

        internal UltraGridColumn Find(string key)
        {
            return columns.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public bool Exists(string key)
        {
            return Find(key) != null;
        }

        /// <summary>Adds an unbound column: its values are held by the rows.</summary>
        public UltraGridColumn Add(string key)
        {
            return Add(key, key);
        }

        public UltraGridColumn Add(string key, string caption)
        {
            UltraGridColumn column = Find(key);
            if (column == null)
            {
                column = new UltraGridColumn(key, typeof(string), null);
                Insert(column);
            }
            column.Header.Caption = caption;
            if (Band.Grid != null) Band.Grid.ApplyLayout();
            return column;
        }

        /// <summary>Adds an unbound column shown at the given position.</summary>
        public UltraGridColumn Insert(int index, string key)
        {
            UltraGridColumn column = Add(key);
            column.Header.VisiblePosition = index;
            foreach (UltraGridColumn other in columns)
            {
                if (other != column && other.Header.VisiblePosition >= index) other.Header.VisiblePosition++;
            }
            return column;
        }

        public int IndexOf(string key)
        {
            UltraGridColumn column = Find(key);
            return column == null ? -1 : column.Index;
        }

        public int IndexOf(UltraGridColumn column)
        {
            return columns.IndexOf(column);
        }

        public void Remove(UltraGridColumn column)
        {
            columns.Remove(column);
            Renumber();
            if (Band.Grid != null) Band.Grid.ApplyLayout();
        }

        public void Remove(string key)
        {
            UltraGridColumn column = Find(key);
            if (column != null) Remove(column);
        }

        internal void Insert(UltraGridColumn column)
        {
            column.Band = Band;
            column.Header.VisiblePosition = columns.Count;
            columns.Add(column);
            Renumber();
        }

        internal void Clear()
        {
            columns.Clear();
        }

        private void Renumber()
        {
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].Index = i;
            }
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A field of a band's list items (bound), or a field the grid holds (unbound).</summary>
    public class UltraGridColumn
    {
        private readonly ColumnHeader header;
        private readonly PropertyDescriptor property;
        private bool hidden;
        private int width = 100;
        private Type dataType;

        internal UltraGridColumn(string key, Type dataType, PropertyDescriptor property)
        {
            Key = key;
            this.dataType = dataType;
            this.property = property;
            header = new ColumnHeader(this);
            header.Caption = property != null ? property.DisplayName : key;
            AutoSizeMode = ColumnAutoSizeMode.Default;
        }

        public string Key { get; set; }

        public int Index { get; internal set; }

        public UltraGridBand Band { get; internal set; }

        public ColumnHeader Header
        {
            get { return header; }
        }

        internal PropertyDescriptor Property
        {
            get { return property; }
        }

        internal bool IsBound
        {
            get { return property != null; }
        }

        public Type DataType
        {
            get { return dataType; }
            set { dataType = value; Changed(); }
        }

        public bool IsReadOnly
        {
            get { return property != null && property.IsReadOnly; }
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Changed(); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; Changed(); }
        }

        public int MinWidth { get; set; }

        public int MaxWidth { get; set; }

        public Activation CellActivation { get; set; }

        public CellClickAction CellClickAction { get; set; }

        public ColumnStyle Style
        {
            get { return style; }
            set { style = value; Changed(); }
        }
        private ColumnStyle style;

        public object ValueList
        {
            get { return valueList; }
            set { valueList = value; Changed(); }
        }
        private object valueList;

        public string Format { get; set; }

        public Appearance CellAppearance
        {
            get { return lazyCellAppearance ?? (lazyCellAppearance = new Appearance()); }
            set { lazyCellAppearance = value; }
        }
        private Appearance lazyCellAppearance;

        public DefaultableBoolean AllowRowFiltering { get; set; }

        public DefaultableBoolean AllowGroupBy { get; set; }

        public DefaultableBoolean FilterClearButtonVisible { get; set; }

        public FilterOperandStyle FilterOperandStyle { get; set; }

        public SortIndicator SortIndicator { get; set; }

        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        public bool Nullable { get; set; }

        public int MaxLength { get; set; }

        public DefaultableBoolean CellMultiLine { get; set; }

        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }

        /// <summary>Compares two cells of the column when rows are sorted by it.</summary>
        public IComparer SortComparer { get; set; }

        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }

        /// <summary>True for a column holding child lists (shown as a child band).</summary>
        public bool IsChaptered
        {
            get { return false; }
        }

        public bool IsVisibleInLayout
        {
            get { return !Hidden && (Band == null || !Band.Hidden); }
        }

        public UltraGridLayout Layout
        {
            get { return Band == null ? null : Band.Layout; }
        }

        public object Tag { get; set; }

        public object Editor { get; set; }

        public object EditorComponent { get; set; }

        public UltraGridGroup Group { get; set; }

        public int Level { get; set; }

        public int ColSpan { get; set; }

        public RowLayoutColumnInfo RowLayoutColumnInfo
        {
            get { return rowLayoutColumnInfo ?? (rowLayoutColumnInfo = new RowLayoutColumnInfo()); }
        }
        private RowLayoutColumnInfo rowLayoutColumnInfo;

        public HeaderCheckBoxVisibility HeaderCheckBoxVisibility
        {
            get { return header.CheckBoxVisibility; }
            set { header.CheckBoxVisibility = value; }
        }

        /// <summary>Fits the width to the header and the values shown.</summary>
        public void PerformAutoResize()
        {
            if (Band != null && Band.Grid != null) Band.Grid.AutoResizeColumn(this);
        }

        public void PerformAutoResize(PerformAutoSizeType autoSizeType)
        {
            PerformAutoResize();
        }

        /// <summary>Checked when every row of the rows has this column true, unchecked when none has, else indeterminate.</summary>
        public CheckState GetHeaderCheckedState(RowsCollection rows)
        {
            int count = 0, checkedCount = 0;
            foreach (UltraGridRow row in rows)
            {
                if (row.Band != Band) continue;
                count++;
                object value = row.Cells[this].Value;
                if (value is bool && (bool)value || value is CheckState && (CheckState)value == CheckState.Checked) checkedCount++;
            }
            return checkedCount == 0 ? CheckState.Unchecked : checkedCount == count ? CheckState.Checked : CheckState.Indeterminate;
        }

        internal void SetHeaderCheckedState(RowsCollection rows, bool isChecked)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.Band == Band) row.Cells[this].Value = isChecked;
            }
        }

        internal void Changed()
        {
            if (Band != null && Band.Grid != null) Band.Grid.ApplyLayout();
        }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>Position of a column or group in a row layout (kept, the grid shows plain columns).</summary>
    public class RowLayoutColumnInfo
    {
        public int OriginX { get; set; }

        public int OriginY { get; set; }

        public int SpanX { get; set; }

        public int SpanY { get; set; }

        public int LabelSpan { get; set; }

        public LabelPosition LabelPosition { get; set; }

        public Size PreferredCellSize { get; set; }

        public Size MinimumCellSize { get; set; }

        public Size PreferredLabelSize { get; set; }

        public Size MinimumLabelSize { get; set; }
    }

    /// <summary>A header: a column's or a group's caption and its settings.</summary>
    public class HeaderBase
    {
        private string caption;

        public string Caption
        {
            get { return caption; }
            set { caption = value; OnChanged(); }
        }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; OnChanged(); }
        }
        private Appearance appearance;

        public string ToolTipText { get; set; }

        public object Tag { get; set; }

        public int VisiblePosition
        {
            get { return visiblePosition; }
            set { visiblePosition = value; OnChanged(); }
        }
        private int visiblePosition;

        public bool Fixed { get; set; }

        public TextOrientationInfo TextOrientation { get; set; }

        public HeaderCheckBoxVisibility CheckBoxVisibility
        {
            get { return checkBoxVisibility; }
            set { checkBoxVisibility = value; OnChanged(); }
        }
        private HeaderCheckBoxVisibility checkBoxVisibility;

        public HeaderCheckBoxAlignment CheckBoxAlignment { get; set; }

        public HeaderCheckBoxSynchronization CheckBoxSynchronization { get; set; }

        /// <summary>The column of a column header; null for a group header.</summary>
        public virtual UltraGridColumn Column
        {
            get { return null; }
        }

        public virtual UltraGridBand Band
        {
            get { return null; }
        }

        protected virtual void OnChanged() { }
    }

    public class ColumnHeader : HeaderBase
    {
        private readonly UltraGridColumn column;

        internal ColumnHeader(UltraGridColumn column)
        {
            this.column = column;
        }

        public override UltraGridColumn Column
        {
            get { return column; }
        }

        public override UltraGridBand Band
        {
            get { return column.Band; }
        }

        protected override void OnChanged()
        {
            column.Changed();
        }
    }

    public class GroupHeader : HeaderBase
    {
        private readonly UltraGridGroup group;

        internal GroupHeader(UltraGridGroup group)
        {
            this.group = group;
        }

        public override UltraGridBand Band
        {
            get { return group.Band; }
        }
    }

    /// <summary>A group of a band's columns under one header.</summary>
    public class UltraGridGroup
    {
        private readonly GroupHeader header;
        private readonly RowLayoutColumnInfo rowLayoutGroupInfo = new RowLayoutColumnInfo();

        public UltraGridGroup(string key, int visiblePosition)
        {
            Key = key;
            header = new GroupHeader(this);
            header.Caption = key;
            header.VisiblePosition = visiblePosition;
        }

        public string Key { get; set; }

        public UltraGridBand Band { get; internal set; }

        public GroupHeader Header
        {
            get { return header; }
        }

        public RowLayoutColumnInfo RowLayoutGroupInfo
        {
            get { return rowLayoutGroupInfo; }
        }

        /// <summary>The columns under this group's header.</summary>
        public GroupColumnsCollection Columns
        {
            get { return columns; }
        }
        private readonly GroupColumnsCollection columns = new GroupColumnsCollection();

        public bool Hidden { get; set; }

        public int Width { get; set; }
    }

    public class GroupColumnsCollection : List<UltraGridColumn>
    {
        public new void Add(UltraGridColumn column)
        {
            Add(column, Count);
        }

        public void Add(UltraGridColumn column, int visiblePosition)
        {
            base.Insert(Math.Min(visiblePosition, Count), column);
        }
    }

    public class GroupsCollection : List<UltraGridGroup>
    {
        private readonly UltraGridBand band;

        internal GroupsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public new UltraGridGroup Add(UltraGridGroup group)
        {
            group.Band = band;
            base.Add(group);
            return group;
        }

        public UltraGridGroup Add(string key)
        {
            return Add(new UltraGridGroup(key, Count));
        }

        public UltraGridGroup Add(string key, string caption)
        {
            UltraGridGroup group = Add(key);
            group.Header.Caption = caption;
            return group;
        }

        public UltraGridGroup this[string key]
        {
            get { return this.First(g => g.Key == key); }
        }

        public bool Exists(string key)
        {
            return this.Any(g => g.Key == key);
        }
    }

    /// <summary>The columns a band's rows are sorted by, first one first.</summary>
    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        public void Add(string key, bool descending)
        {
            Add(band.Columns[key], descending);
        }

        public void Add(string key, bool descending, bool groupBy)
        {
            Add(band.Columns[key], descending, groupBy);
        }

        /// <summary>Sorts the rows again (after their values changed).</summary>
        public void RefreshSort(bool regroup)
        {
            band.Refresh();
        }

        public void Add(UltraGridColumn column, bool descending)
        {
            Add(column, descending, false);
        }

        public void Add(UltraGridColumn column, bool descending, bool groupBy)
        {
            columns.Remove(column);
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            columns.Add(column);
            band.Refresh();
        }

        public void Clear()
        {
            foreach (UltraGridColumn column in columns) column.SortIndicator = SortIndicator.None;
            columns.Clear();
            band.Refresh();
        }

        public void Remove(UltraGridColumn column)
        {
            column.SortIndicator = SortIndicator.None;
            columns.Remove(column);
            band.Refresh();
        }

        public bool Exists(string key)
        {
            return columns.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Orders rows by the sorted columns.</summary>
        internal int Compare(UltraGridRow x, UltraGridRow y)
        {
            foreach (UltraGridColumn column in columns)
            {
                int result = column.SortComparer != null ? column.SortComparer.Compare(x.Cells[column], y.Cells[column])
                    : CompareValues(x.Cells[column].Value, y.Cells[column].Value);
                if (result != 0) return column.SortIndicator == SortIndicator.Descending ? -result : result;
            }
            return 0;
        }

        internal static int CompareValues(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The filters of a band's columns; a row not passing them all is filtered out.</summary>
    public class ColumnFiltersCollection : IEnumerable<ColumnFilter>
    {
        private readonly UltraGridBand band;
        private readonly List<ColumnFilter> filters = new List<ColumnFilter>();

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public ColumnFilter this[string key]
        {
            get { return this[band.Columns[key]]; }
        }

        public ColumnFilter this[int index]
        {
            get { return this[band.Columns[index]]; }
        }

        public ColumnFilter this[UltraGridColumn column]
        {
            get
            {
                ColumnFilter filter = filters.FirstOrDefault(f => f.Column == column);
                if (filter == null)
                {
                    filter = new ColumnFilter(column);
                    filters.Add(filter);
                }
                return filter;
            }
        }

        public int Count
        {
            get { return filters.Count; }
        }

        public FilterLogicalOperator LogicalOperator { get; set; }

        internal bool Passes(UltraGridRow row)
        {
            return filters.All(f => f.Passes(row));
        }

        public IEnumerator<ColumnFilter> GetEnumerator()
        {
            return filters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ColumnFilter
    {
        private readonly FilterConditionsCollection conditions;

        internal ColumnFilter(UltraGridColumn column)
        {
            Column = column;
            conditions = new FilterConditionsCollection(this);
        }

        public UltraGridColumn Column { get; private set; }

        public FilterConditionsCollection FilterConditions
        {
            get { return conditions; }
        }

        public FilterLogicalOperator LogicalOperator { get; set; }

        public void ClearFilterConditions()
        {
            conditions.Clear();
        }

        internal void Changed()
        {
            if (Column.Band != null && Column.Band.Grid != null) Column.Band.Grid.FilterChanged(this);
        }

        internal bool Passes(UltraGridRow row)
        {
            if (conditions.Count == 0) return true;
            return LogicalOperator == FilterLogicalOperator.And
                ? conditions.All(c => c.MeetsCriteria(row))
                : conditions.Any(c => c.MeetsCriteria(row));
        }
    }

    public class FilterConditionsCollection : IEnumerable<FilterCondition>
    {
        private readonly ColumnFilter filter;
        private readonly List<FilterCondition> conditions = new List<FilterCondition>();

        internal FilterConditionsCollection(ColumnFilter filter)
        {
            this.filter = filter;
        }

        public int Count
        {
            get { return conditions.Count; }
        }

        public FilterCondition this[int index]
        {
            get { return conditions[index]; }
        }

        public FilterCondition Add(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            var condition = new FilterCondition(filter.Column, comparisionOperator, compareValue);
            conditions.Add(condition);
            filter.Changed();
            return condition;
        }

        public void Remove(FilterCondition condition)
        {
            conditions.Remove(condition);
            filter.Changed();
        }

        public void Add(FilterCondition condition)
        {
            conditions.Add(condition);
            filter.Changed();
        }

        public void Clear()
        {
            conditions.Clear();
            filter.Changed();
        }

        public IEnumerator<FilterCondition> GetEnumerator()
        {
            return conditions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A comparison a cell value must pass.</summary>
    public class FilterCondition
    {
        /// <summary>Stands for an empty cell as a compare value.</summary>
        public static readonly object BlankCellValue = DBNull.Value;

        public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
            : this(null, comparisionOperator, compareValue)
        {
        }

        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
        {
            Column = column;
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public UltraGridColumn Column { get; private set; }

        /// <summary>True when the row's value of the column passes the comparison.</summary>
        public virtual bool MeetsCriteria(UltraGridRow row)
        {
            return Passes(Column == null ? null : row.Cells[Column].Value);
        }

        public FilterComparisionOperator ComparisionOperator { get; set; }

        public object CompareValue { get; set; }

        internal bool Passes(object value)
        {
            if (CompareValue == BlankCellValue)
            {
                bool blank = value == null || value == DBNull.Value || value.ToString().Length == 0;
                return ComparisionOperator == FilterComparisionOperator.NotEquals ? !blank : blank;
            }
            string text = value == null || value == DBNull.Value ? string.Empty : value.ToString();
            string compareText = CompareValue == null ? string.Empty : CompareValue.ToString();
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: return Compare(value) == 0;
                case FilterComparisionOperator.NotEquals: return Compare(value) != 0;
                case FilterComparisionOperator.LessThan: return Compare(value) < 0;
                case FilterComparisionOperator.LessThanOrEqualTo: return Compare(value) <= 0;
                case FilterComparisionOperator.GreaterThan: return Compare(value) > 0;
                case FilterComparisionOperator.GreaterThanOrEqualTo: return Compare(value) >= 0;
                case FilterComparisionOperator.Match: return Regex.IsMatch(text, compareText, RegexOptions.IgnoreCase);
                case FilterComparisionOperator.DoesNotMatch: return !Regex.IsMatch(text, compareText, RegexOptions.IgnoreCase);
                case FilterComparisionOperator.Like: return Regex.IsMatch(text, LikePattern(compareText), RegexOptions.IgnoreCase);
                case FilterComparisionOperator.NotLike: return !Regex.IsMatch(text, LikePattern(compareText), RegexOptions.IgnoreCase);
                case FilterComparisionOperator.StartsWith: return text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.DoesNotStartWith: return !text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.EndsWith: return text.EndsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.DoesNotEndWith: return !text.EndsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.Contains: return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case FilterComparisionOperator.DoesNotContain: return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) < 0;
                default: return true;
            }
        }

        /// <summary>Compares the value with CompareValue, as numbers when both are numbers.</summary>
        private int Compare(object value)
        {
            double a, b;
            if (value != null && CompareValue != null
                && double.TryParse(Convert.ToString(value), out a) && double.TryParse(Convert.ToString(CompareValue), out b))
            {
                return a.CompareTo(b);
            }
            return SortedColumnsCollection.CompareValues(value, CompareValue);
        }

        private static string LikePattern(string like)
        {
            return "^" + Regex.Escape(like).Replace("\\*", ".*").Replace("\\?", ".") + "$";
        }
    }
}
