// Stand-in for Infragistics.Win (NetAdvantage WinForms), written from LanroNia's callers:
// value lists, the value/text pairs a combo or a grid column offers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win
{
    /// <summary>A value and the text shown for it.</summary>
    public class ValueListItem
    {
        private string displayText;

        public ValueListItem() { }

        public ValueListItem(object dataValue)
        {
            DataValue = dataValue;
        }

        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            this.displayText = displayText;
        }

        public object DataValue { get; set; }

        public string DisplayText
        {
            get { return displayText ?? (DataValue == null ? string.Empty : DataValue.ToString()); }
            set { displayText = value; }
        }

        public object Tag { get; set; }

        public Appearance Appearance
        {
            get { return lazyAppearance ?? (lazyAppearance = new Appearance()); }
            set { lazyAppearance = value; }
        }
        private Appearance lazyAppearance;

        public int Index { get; internal set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class ValueListItemsCollection : List<ValueListItem>
    {
        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            Add(item);
            return item;
        }

        public ValueListItem Add(object dataValue)
        {
            var item = new ValueListItem(dataValue);
            Add(item);
            return item;
        }

        public new void Add(ValueListItem item)
        {
            item.Index = Count;
            base.Add(item);
        }

        public ValueListItem[] All
        {
            get { return ToArray(); }
        }
    }

    /// <summary>A list of values and their texts, found by key in a layout's value lists.</summary>
    public class ValueList
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();

        public ValueList() { }

        public ValueList(int id) { }

        public string Key { get; set; }

        public ValueListItemsCollection ValueListItems
        {
            get { return items; }
        }

        /// <summary>
        /// SortStyle is only stored: items stay in the order they were added here, whereas the
        /// Infragistics list sorts its items by it.
        /// </summary>
        public ValueListSortStyle SortStyle { get; set; }

        public ValueListDisplayStyle DisplayStyle { get; set; }

        public object Tag { get; set; }

        /// <summary>The text shown for a value, or null when the list has no such value.</summary>
        public string GetText(object dataValue)
        {
            ValueListItem item = items.FirstOrDefault(i => Equals(i.DataValue, dataValue));
            return item == null ? null : item.DisplayText;
        }
    }

    public class ValueListsCollection : List<ValueList>
    {
        public ValueList this[string key]
        {
            get { return this.FirstOrDefault(v => v.Key == key); }
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }

        public ValueList Add(string key)
        {
            var list = new ValueList { Key = key };
            Add(list);
            return list;
        }
    }
}
