using System;
using System.ComponentModel;

namespace BriveTor.MSI
{
    public partial class View
    {
        public View(Database db, String sql)
        {
            _sql = sql;
            UInt32 h;
            // The sql may contain ? markers; Execute fills them from the record it is given.
            UInt32 er = Module1.MsiDatabaseOpenViewW((UInt32)db.Handle, sql, out h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to open the view: " + sql);
            }
            _h = new SafeMsiHandle(h, true);
        }

        // the names or the types (s72, i2, ...) of the view's columns, one string field each
        public Record GetColumnInfo(ColumnInfoEnum info)
        {
            UInt32 h;
            // The info value is passed straight through: Names is 0 and Types is 1.
            UInt32 er = Module1.MsiViewGetColumnInfo((UInt32)_h, (Int32)info, out h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to get the column information of the view: " + _sql);
            }
            // The type array is only sized to the field count, so its entries keep the enum's
            // default value.
            return new Record(new SafeMsiHandle(h, true), new Record.ColumnTypesEnum[Module1.MsiRecordGetFieldCount(h)]);
        }

        // the next record of the executed view, null when there are no more
        public Record Fetch()
        {
            UInt32 h;
            UInt32 er = Module1.MsiViewFetch((UInt32)_h, out h);
            if (er == 259) // ERROR_NO_MORE_ITEMS
            {
                return null;
            }
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to fetch a record from the view: " + _sql);
            }

            SafeMsiHandle record = new SafeMsiHandle(h, true);
            UInt32 types;
            // Column types are read again for every fetched row, and that handle is released after
            // each fetch.
            er = Module1.MsiViewGetColumnInfo((UInt32)_h, (Int32)ColumnInfoEnum.Types, out types);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to get the column types of the view: " + _sql);
            }
            // Only the type record is disposed here; the fetched record's handle passes to the
            // Record that is returned.
            using (SafeMsiHandle type_record = new SafeMsiHandle(types, true))
            {
                Record.ColumnTypesEnum[] field_types = new Record.ColumnTypesEnum[Module1.MsiRecordGetFieldCount(types)];
                for (UInt32 i = 0; i < field_types.Length; i++)
                {
                    // msi column types: s/l strings, i/j integers, v binary; upper case may be null
                    char type = Char.ToLowerInvariant(Record.GetString(type_record, i)[0]);
                    // Every letter other than i, j and v, including s and l, is treated as a
                    // string column.
                    field_types[i] = type == 'i' || type == 'j' ? Record.ColumnTypesEnum.IntegerColumn
                        : type == 'v' ? Record.ColumnTypesEnum.BinaryColumn
                        : Record.ColumnTypesEnum.StringColumn;
                }
                return new Record(record, field_types);
            }
        }
    }
}
