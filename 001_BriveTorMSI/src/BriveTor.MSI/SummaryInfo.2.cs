using System;
using System.ComponentModel;
using System.Text;

namespace BriveTor.MSI
{
    public partial class SummaryInfo
    {
        // the types (wtypes.h VT_*) a summary information property comes back as
        private const UInt32 VT_I2 = 2;
        private const UInt32 VT_I4 = 3;
        private const UInt32 VT_LPSTR = 30;
        private const UInt32 VT_FILETIME = 64;

        /// <summary>
        /// Opens the summary information of the database; update_count is how many properties may be changed
        /// </summary>
        internal SummaryInfo(Database db, UInt32 update_count)
        {
            UInt32 h;
            UInt32 er = Module1.MsiGetSummaryInformationW((UInt32)db.Handle, null, update_count, out h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to open the summary information of the msi database");
            }
            _h = new SafeMsiHandle(h, true);
        }

        /// <summary>
        /// The property's value as a String, Int32 or DateTime; null when the property isn't set
        /// </summary>
        private Object GetProperty(PropertyID which)
        {
            UInt32 type;
            Int32 int_value;
            Int64 time_value;
            UInt32 size = 0;
            StringBuilder value = new StringBuilder("");
            UInt32 er = Module1.MsiSummaryInfoGetPropertyW((UInt32)_h, (UInt32)which, out type, out int_value, out time_value, value, ref size);
            if (er == 234) // ERROR_MORE_DATA: size is now the length without the terminating null
            {
                size++;
                value = new StringBuilder((Int32)size);
                er = Module1.MsiSummaryInfoGetPropertyW((UInt32)_h, (UInt32)which, out type, out int_value, out time_value, value, ref size);
            }
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to get a property of the summary information");
            }
            switch (type)
            {
                case VT_I2:
                case VT_I4:
                    return int_value;
                case VT_LPSTR:
                    return value.ToString();
                case VT_FILETIME:
                    return DateTime.FromFileTime(time_value);
                default:
                    return null;
            }
        }
    }
}
