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
            // A null database path makes the call read the summary information from the open
            // database handle rather than from a file.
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
            // The probe starts with size 0 and an empty buffer. String properties then report
            // ERROR_MORE_DATA, while integer and filetime properties succeed on this first call.
            UInt32 size = 0;
            StringBuilder value = new StringBuilder("");
            UInt32 er = Module1.MsiSummaryInfoGetPropertyW((UInt32)_h, (UInt32)which, out type, out int_value, out time_value, value, ref size);
            if (er == 234) // ERROR_MORE_DATA: size is now the length without the terminating null
            {
                // Room is added for the terminating null. A 10-character title reports 10, so the
                // buffer is made 11.
                size++;
                value = new StringBuilder((Int32)size);
                // The second call fills type, int_value and time_value again, so the switch below
                // reads the values from this call.
                er = Module1.MsiSummaryInfoGetPropertyW((UInt32)_h, (UInt32)which, out type, out int_value, out time_value, value, ref size);
            }
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to get a property of the summary information");
            }
            switch (type)
            {
                // VT_I2 comes back in the same Int32 as VT_I4, so callers only ever see one
                // integer type.
                case VT_I2:
                case VT_I4:
                    return int_value;
                case VT_LPSTR:
                    return value.ToString();
                case VT_FILETIME:
                    return DateTime.FromFileTime(time_value);
                // Any other type, such as VT_EMPTY for a property that was never set, gives null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sets the property to a String, Int32 or DateTime; Persist writes the changes into the database
        /// </summary>
        public void SetProperty(PropertyID which, Object value)
        {
            // Only a DateTime gives a non-zero filetime; for every other value the 0 is passed and
            // the type tells the API to ignore it.
            Int64 time_value = value is DateTime ? ((DateTime)value).ToFileTime() : 0;
            // The type follows the value: String gives VT_LPSTR and DateTime gives VT_FILETIME.
            // Anything else is an integer, 2-byte for Codepage and 4-byte otherwise.
            UInt32 type = value is String ? VT_LPSTR : value is DateTime ? VT_FILETIME : which == PropertyID.Codepage ? VT_I2 : VT_I4;
            // A value that is not an Int32 sends 0 as the integer, and the string argument is null
            // unless the value is a String.
            UInt32 er = Module1.MsiSummaryInfoSetPropertyW((UInt32)_h, (UInt32)which, type, value is Int32 ? (Int32)value : 0, ref time_value, value as String);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to set a property of the summary information");
            }
        }

        /// <summary>
        /// Writes the properties set into the database, which saves them when it is committed
        /// </summary>
        public void Persist()
        {
            // Until this runs, SetProperty changes live only in the summary information handle.
            UInt32 er = Module1.MsiSummaryInfoPersist((UInt32)_h);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to write the summary information of the msi database");
            }
        }
    }
}
