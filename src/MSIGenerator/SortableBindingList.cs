using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MSIGenerator
{
    /// <summary>
    /// A binding list that sorts on a property of its items, as a BindingSource's Sort asks.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private PropertyDescriptor _property;
        private ListSortDirection _direction;
        private bool _sorted;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _sorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _property; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _direction; }
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<T> items = new List<T>(Items);
            // Values compare through IComparable: null sorts before any value, and a value that is
            // not comparable throws.
            Comparison<T> compare = (a, b) => Comparer<object>.Default.Compare(property.GetValue(a), property.GetValue(b));
            // Descending swaps the arguments. List.Sort is not stable, so items with equal values
            // may change places.
            items.Sort(direction == ListSortDirection.Ascending ? compare : (a, b) => compare(b, a));
            // Writing through Items raises no event per item; the single Reset at the end makes
            // bound controls reread the list.
            Items.Clear();
            foreach (T item in items)
            {
                Items.Add(item);
            }
            _property = property;
            _direction = direction;
            _sorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items keep their sorted order; only the flag reported to a BindingSource is
            // cleared.
            _sorted = false;
        }
    }
}
