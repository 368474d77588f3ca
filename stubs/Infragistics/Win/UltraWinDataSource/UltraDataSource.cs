// Stand-in for Infragistics.Win.UltraWinDataSource (NetAdvantage WinForms), written from
// LanroNia's callers: a data source that holds bands, columns and rows in memory and serves
// them to a grid as a bindable list (each band's child bands are list fields of its rows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        private readonly UltraDataBand band;
        private readonly UltraDataRowsCollection rows;

        public UltraDataSource()
        {
            band = new UltraDataBand("Band 0", null);
            rows = new UltraDataRowsCollection(band, null);
        }

        public UltraDataSource(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The top band: its key, columns and child bands.</summary>
        public UltraDataBand Band
        {
            get { return band; }
        }

        /// <summary>The top band's rows.</summary>
        public UltraDataRowsCollection Rows
        {
            get { return rows; }
        }

        /// <summary>True when the grid may not change the rows' values.</summary>
        public bool ReadOnly
        {
            get { return band.Columns.All(c => c.ReadOnly); }
            set { band.ReadOnly = value; }
        }

        public void BeginInit() { }

        public void EndInit() { }

        public bool ContainsListCollection
        {
            get { return false; }
        }

        public IList GetList()
        {
            return rows;
        }
    }

    /// <summary>A level of rows: its columns and the bands of its rows' child rows.</summary>
    public class UltraDataBand
    {
        private readonly UltraDataColumnsCollection columns;
        private readonly UltraDataBandsCollection childBands;

        public UltraDataBand(string key)
            : this(key, null)
        {
        }

        internal UltraDataBand(string key, UltraDataBand parentBand)
        {
            Key = key;
            ParentBand = parentBand;
            columns = new UltraDataColumnsCollection(this);
            childBands = new UltraDataBandsCollection(this);
        }

        public string Key { get; set; }

        public UltraDataBand ParentBand { get; internal set; }

        /// <summary>Makes every column of the band (and its child bands) read-only or not.</summary>
        internal bool ReadOnly
        {
            set
            {
                foreach (UltraDataColumn column in columns) column.ReadOnly = value;
                foreach (UltraDataBand child in childBands) child.ReadOnly = value;
            }
        }

        public UltraDataColumnsCollection Columns
        {
            get { return columns; }
        }

        public UltraDataBandsCollection ChildBands
        {
            get { return childBands; }
        }

        public object Tag { get; set; }

        public int Index
        {
            get { return ParentBand == null ? 0 : ParentBand.ChildBands.IndexOf(this); }
        }

        /// <summary>The fields of this band's rows: one per column, and one list field per child band.</summary>
        internal PropertyDescriptorCollection GetProperties()
        {
            var properties = new List<PropertyDescriptor>();
            properties.AddRange(columns.Select(c => (PropertyDescriptor)new ColumnPropertyDescriptor(c)));
            properties.AddRange(childBands.Select(b => (PropertyDescriptor)new ChildBandPropertyDescriptor(b)));
            return new PropertyDescriptorCollection(properties.ToArray());
        }
    }

    public class UltraDataBandsCollection : IEnumerable<UltraDataBand>
    {
        private readonly UltraDataBand parent;
        private readonly List<UltraDataBand> bands = new List<UltraDataBand>();

        internal UltraDataBandsCollection(UltraDataBand parent)
        {
            this.parent = parent;
        }

        public int Count
        {
            get { return bands.Count; }
        }

        public UltraDataBand this[int index]
        {
            get { return bands[index]; }
        }

        public UltraDataBand this[string key]
        {
            get { return bands.First(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        public UltraDataBand Add(string key)
        {
            var band = new UltraDataBand(key, parent);
            bands.Add(band);
            return band;
        }

        public bool Exists(string key)
        {
            return bands.Any(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public void AddRange(object[] newBands)
        {
            foreach (UltraDataBand band in newBands)
            {
                band.ParentBand = parent;
                bands.Add(band);
            }
        }

        public int IndexOf(string key)
        {
            return bands.FindIndex(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(UltraDataBand band)
        {
            return bands.IndexOf(band);
        }

        public IEnumerator<UltraDataBand> GetEnumerator()
        {
            return bands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraDataColumn
    {
        public UltraDataColumn(string key)
            : this(key, typeof(string), null)
        {
        }

        internal UltraDataColumn(string key, Type dataType, UltraDataBand band)
        {
            Key = key;
            DataType = dataType ?? typeof(string);
            Band = band;
        }

        public string Key { get; set; }

        public Type DataType { get; set; }

        public UltraDataBand Band { get; internal set; }

        public object DefaultValue { get; set; }

        public bool ReadOnly { get; set; }

        public object Tag { get; set; }

        public int Index
        {
            get { return Band.Columns.IndexOf(this); }
        }

        public override string ToString()
        {
            return Key;
        }
    }

    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        private readonly UltraDataBand band;
        private readonly List<UltraDataColumn> columns = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(UltraDataBand band)
        {
            this.band = band;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraDataColumn this[int index]
        {
            get { return columns[index]; }
        }

        public UltraDataColumn this[string key]
        {
            get
            {
                UltraDataColumn column = columns.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null) throw new ArgumentException("No column with key " + key, "key");
                return column;
            }
        }

        public UltraDataColumn Add(string key)
        {
            return Add(key, typeof(string));
        }

        public void AddRange(object[] newColumns)
        {
            foreach (UltraDataColumn column in newColumns)
            {
                column.Band = band;
                columns.Add(column);
            }
        }

        public UltraDataColumn Add(string key, Type dataType)
        {
            var column = new UltraDataColumn(key, dataType, band);
            columns.Add(column);
            return column;
        }

        public bool Exists(string key)
        {
            return IndexOf(key) >= 0;
        }

        public int IndexOf(string key)
        {
            return columns.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(UltraDataColumn column)
        {
            return columns.IndexOf(column);
        }

        public void Remove(UltraDataColumn column)
        {
            columns.Remove(column);
        }

        public void Clear()
        {
            columns.Clear();
        }

        public IEnumerator<UltraDataColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A row: a value per column of its band, and its child rows per child band.</summary>
    public class UltraDataRow
    {
        private readonly Dictionary<UltraDataColumn, object> values = new Dictionary<UltraDataColumn, object>();
        private readonly Dictionary<UltraDataBand, UltraDataRowsCollection> childRows = new Dictionary<UltraDataBand, UltraDataRowsCollection>();

        internal UltraDataRow(UltraDataBand band, UltraDataRowsCollection parentCollection)
        {
            Band = band;
            ParentCollection = parentCollection;
        }

        public UltraDataBand Band { get; private set; }

        public UltraDataRowsCollection ParentCollection { get; internal set; }

        public UltraDataRow ParentRow
        {
            get { return ParentCollection == null ? null : ParentCollection.ParentRow; }
        }

        public int Index
        {
            get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); }
        }

        public object Tag { get; set; }

        public object this[string key]
        {
            get { return GetCellValue(Band.Columns[key]); }
            set { SetCellValue(Band.Columns[key], value); }
        }

        public object this[int index]
        {
            get { return GetCellValue(Band.Columns[index]); }
            set { SetCellValue(Band.Columns[index], value); }
        }

        public object this[UltraDataColumn column]
        {
            get { return GetCellValue(column); }
            set { SetCellValue(column, value); }
        }

        public object GetCellValue(UltraDataColumn column)
        {
            object value;
            return values.TryGetValue(column, out value) ? value : column.DefaultValue;
        }

        public object GetCellValue(int index)
        {
            return GetCellValue(Band.Columns[index]);
        }

        public object GetCellValue(string key)
        {
            return GetCellValue(Band.Columns[key]);
        }

        public void SetCellValue(UltraDataColumn column, object value)
        {
            values[column] = value;
            if (ParentCollection != null) ParentCollection.RowChanged(this);
        }

        public void SetCellValue(string key, object value)
        {
            SetCellValue(Band.Columns[key], value);
        }

        public void SetCellValue(string key, object value, bool suppressSyncWithCurrencyManager)
        {
            if (suppressSyncWithCurrencyManager) values[Band.Columns[key]] = value;
            else SetCellValue(Band.Columns[key], value);
        }

        public UltraDataRowsCollection GetChildRows(string bandKey)
        {
            return GetChildRows(Band.ChildBands[bandKey]);
        }

        public UltraDataRowsCollection GetChildRows(int bandIndex)
        {
            return GetChildRows(Band.ChildBands[bandIndex]);
        }

        public UltraDataRowsCollection GetChildRows(UltraDataBand band)
        {
            UltraDataRowsCollection rows;
            if (!childRows.TryGetValue(band, out rows))
            {
                rows = new UltraDataRowsCollection(band, this);
                childRows[band] = rows;
            }
            return rows;
        }
    }

    /// <summary>The rows of a band under one parent row; a bindable list whose items have the band's fields.</summary>
    public class UltraDataRowsCollection : BindingList<UltraDataRow>, ITypedList
    {
        internal UltraDataRowsCollection(UltraDataBand band, UltraDataRow parentRow)
        {
            Band = band;
            ParentRow = parentRow;
            AllowNew = true;
        }

        public UltraDataBand Band { get; private set; }

        public UltraDataRow ParentRow { get; private set; }

        public UltraDataRow Add()
        {
            var row = new UltraDataRow(Band, this);
            base.Add(row);
            return row;
        }

        /// <summary>Adds a row with the values given in the band's column order.</summary>
        public UltraDataRow Add(object[] cellValues)
        {
            var row = new UltraDataRow(Band, this);
            RaiseListChangedEvents = false;
            try
            {
                base.Add(row);
                for (int i = 0; i < cellValues.Length && i < Band.Columns.Count; i++)
                {
                    row.SetCellValue(Band.Columns[i], cellValues[i]);
                }
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));
            return row;
        }

        public UltraDataRow Insert(int index)
        {
            var row = new UltraDataRow(Band, this);
            base.Insert(index, row);
            return row;
        }

        /// <summary>Sets the number of rows, adding empty rows or removing the last ones.</summary>
        public void SetCount(int count)
        {
            RaiseListChangedEvents = false;
            try
            {
                while (Count < count) base.Add(new UltraDataRow(Band, this));
                while (Count > count) RemoveAt(Count - 1);
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
            ResetBindings();
        }

        protected override object AddNewCore()
        {
            return Add();
        }

        internal void RowChanged(UltraDataRow row)
        {
            int index = IndexOf(row);
            if (index >= 0 && RaiseListChangedEvents) ResetItem(index);
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            UltraDataBand band = Band;
            if (listAccessors != null)
            {
                foreach (PropertyDescriptor accessor in listAccessors)
                {
                    var child = accessor as ChildBandPropertyDescriptor;
                    if (child != null) band = child.Band;
                }
            }
            return band.GetProperties();
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return Band.Key;
        }
    }

    /// <summary>A column as a field of its band's rows.</summary>
    internal class ColumnPropertyDescriptor : PropertyDescriptor
    {
        private readonly UltraDataColumn column;

        public ColumnPropertyDescriptor(UltraDataColumn column)
            : base(column.Key, null)
        {
            this.column = column;
        }

        public override Type ComponentType
        {
            get { return typeof(UltraDataRow); }
        }

        public override bool IsReadOnly
        {
            get { return column.ReadOnly; }
        }

        public override Type PropertyType
        {
            get { return column.DataType; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return ((UltraDataRow)component)[column];
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            ((UltraDataRow)component)[column] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    /// <summary>A child band as a list field of its parent band's rows.</summary>
    internal class ChildBandPropertyDescriptor : PropertyDescriptor
    {
        public ChildBandPropertyDescriptor(UltraDataBand band)
            : base(band.Key, null)
        {
            Band = band;
        }

        public UltraDataBand Band { get; private set; }

        public override Type ComponentType
        {
            get { return typeof(UltraDataRow); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(UltraDataRowsCollection); }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return ((UltraDataRow)component).GetChildRows(Band);
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
