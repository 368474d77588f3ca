using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace BriveTor.MSI
{
    public partial class Record
    {
        private static String _get_string(SafeMsiHandle record, UInt32 field)
        {
            // The first call passes size 0 to learn the length. A 5-character value returns 234
            // with size 5, so the retry uses a buffer of 6.
            UInt32 size = 0;
            StringBuilder value = new StringBuilder("");
            UInt32 er = Module1.MsiRecordGetStringW((UInt32)record, field, value, ref size);
            if (er == 234) // ERROR_MORE_DATA: size is now the length without the terminating null
            {
                size++;
                value = new StringBuilder((Int32)size);
                er = Module1.MsiRecordGetStringW((UInt32)record, field, value, ref size);
            }
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to get a string value from an msi record");
            }
            return value.ToString();
        }

        private static byte[] _read_stream(SafeMsiHandle record, UInt32 field)
        {
            // The buffer is sized from the field's data size. An empty stream gives size 0 and an
            // empty array.
            UInt32 size = Module1.MsiRecordDataSize((UInt32)record, field);
            byte[] data = new byte[size];
            UInt32 er = Module1.MsiRecordReadStream((UInt32)record, field, data, ref size);
            if (er != 0)
            {
                throw new Win32Exception((Int32)er, "Failed to read a stream from an msi record");
            }
            return data;
        }

        private partial class RecordString
        {
            public virtual void set_record_value(SafeMsiHandle record, UInt32 field)
            {
                UInt32 er = Module1.MsiRecordSetStringW((UInt32)record, field, _value);
                if (er != 0)
                {
                    throw new Win32Exception((Int32)er, "Failed to set a string value in an msi record");
                }
            }
        }

        private partial class RecordBinary
        {
            // msi takes a stream from a file: the value goes through a temporary one
            public virtual void set_record_value(SafeMsiHandle record, UInt32 field)
            {
                String path = Path.GetTempFileName();
                try
                {
                    // A null value is stored as an empty stream.
                    File.WriteAllBytes(path, _value ?? new byte[0]);
                    UInt32 er = Module1.MsiRecordSetStreamW((UInt32)record, field, path);
                    if (er != 0)
                    {
                        throw new Win32Exception((Int32)er, "Failed to set a stream value in an msi record");
                    }
                }
                finally
                {
                    // The temporary file is deleted whether or not the stream was set.
                    File.Delete(path);
                }
            }
        }
    }
}
