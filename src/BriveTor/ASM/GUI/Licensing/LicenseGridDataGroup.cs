/*
 * Groups a consecutive run of columns in the shared data source's band under one name. The
 * constructor records the band's column count as the first index. Each AddColumn moves the last
 * index to the new end, so enumeration covers only this group's columns while groups add theirs in
 * turn.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinDataSource;

namespace BriveTor.ASM.Gui.Licensing
{
    // Product of assessment columns
    class LicenseGridDataGroup
    {
        protected LicenseGridData _data_source;       

        protected string _group_name;

        int _first_index;
        int _last_index;

        // Name of the product
        public string Name { get { return _group_name; } }

        // Enumerator over the data columns for the product
        public IEnumerable<UltraDataColumn> GetEnumerator()
        {
            for (int i = _first_index; i <= _last_index; i++)
                yield return _data_source.Band.Columns[i];
        }

        // Constructor
        public LicenseGridDataGroup(LicenseGridData data_source, string group_name)
        {
            _data_source = data_source;
            _group_name = group_name;
            _first_index = _data_source.Band.Columns.Count;
        }

        // Add a column for the product
        public UltraDataColumn AddColumn(string column_name, Type type)
        {
            // Prefixing with the group name lets different groups reuse a column name: group Maths
            // with column Score gives Maths.Score.
            string combined_name = string.Format("{0}.{1}", _group_name, column_name);
            UltraDataColumn col = _data_source.Band.Columns.Add(combined_name, type);
            _last_index = _data_source.Band.Columns.Count - 1;
            return col;
        }
    }
}
