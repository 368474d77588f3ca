/*
 * Maps rows describing the files recorded for one OS id onto WrpFiles objects: size, version, file
 * name, directory, SHA-1 and MD5 strings, and a version number. RetrieveWrpFiles builds a SELECT
 * over the OS/directory/filename link table and joins in the file name and directory path. It sets
 * that query on the transaction's command and returns the rows from ExecuteAndConstructArray as a
 * WrpFiles array. ObjectFactory, Marshal and Unmarshal all address columns by positions 0 to 7, so
 * those indexes and the SELECT column order must stay in step.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.ViewLayer
{
    public class WrpFiles : View<WrpFiles>
    {
        #region Private Data Members 

        /// <summary>
        /// Every backing field starts null, so a column that is never set, or is read as NULL,
        /// stays null instead of becoming 0 or an empty string.
        /// </summary>
        private int? _os_id = null;
        private long? _size = null;
        private string _version = null;
        private string _filename = null;
        private string _directory = null;
        private string _sha1 = null;
        private string _md5 = null;
        private long? _version_number = null;

        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// Each setter stores the value and then calls SetProp with the property's own name, and a
        /// new property should follow the same pattern with a matching name string.
        /// </summary>
        [SqlField]
        public int? os_id
        {
            get { return this._os_id; }
            set { this._os_id = value; this.SetProp("os_id"); }
        }

        [SqlField]
        public long? size
        {
            get { return this._size; }
            set { this._size = value; this.SetProp("size"); }
        }

        [SqlField]
        public string version
        {
            get { return this._version; }
            set { this._version = value; this.SetProp("version"); }
        }

        [SqlField]
        public string filename
        {
            get { return this._filename; }
            set { this._filename = value; this.SetProp("filename"); }
        }

        [SqlField]
        public string directory
        {
            get { return this._directory; }
            set { this._directory = value; this.SetProp("directory"); }
        }

        [SqlField]
        public string sha1
        {
            get { return this._sha1; }
            set { this._sha1 = value; this.SetProp("sha1"); }
        }

        [SqlField]
        public string md5
        {
            get { return this._md5; }
            set { this._md5 = value; this.SetProp("md5"); }
        }

        [SqlField]
        public long? version_number
        {
            get { return this._version_number; }
            set { this._version_number = value; this.SetProp("version_number"); }
        }

        #endregion Public Properties

        public WrpFiles() { }

        /// <summary>
        /// Builds one instance from a row's values, where position i matches the i-th column of the
        /// SELECT in RetrieveWrpFiles, so column 4 carries sd.path and lands in directory. DBNull
        /// becomes null. Any other value is unboxed, and unboxing does not convert, so a size
        /// column delivered as a boxed int rather than a long would throw InvalidCastException.
        /// </summary>
        protected static WrpFiles ObjectFactory(object[] aValues)
        {
            WrpFiles anInstance = new WrpFiles();

            anInstance.os_id        = (aValues[0] == DBNull.Value ? (int?)(null) : (int?)aValues[0]);
            anInstance.size         = (aValues[1] == DBNull.Value ? (long?)(null) : (long?)aValues[1]);
            anInstance.version      = (string)(aValues[2] == DBNull.Value ? null : aValues[2]);
            anInstance.filename     = (string)(aValues[3] == DBNull.Value ? null : aValues[3]);
            anInstance.directory    = (string)(aValues[4] == DBNull.Value ? null : aValues[4]);
            anInstance.sha1         = (string)(aValues[5] == DBNull.Value ? null : aValues[5]);
            anInstance.md5          = (string)(aValues[6] == DBNull.Value ? null : aValues[6]);
            // This position holds the version_num column of the query.
            anInstance.version_number  = (long?)(aValues[7] == DBNull.Value ? null : aValues[7]);

            return anInstance;
        }

        /// <summary>
        /// Declares the named parameters with their database types and sizes: 512 characters for
        /// the text columns, 64 for the two hash strings and 0 for the numeric ones.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@os_id", DbType.Int32, 0);
            BindParam(aTran, "@size", DbType.Int64, 0);
            BindParam(aTran, "@version", DbType.String, 512);
            BindParam(aTran, "@filename", DbType.String, 512);
            BindParam(aTran, "@directory", DbType.String, 512);
            BindParam(aTran, "@sha1", DbType.String, 64);
            BindParam(aTran, "@md5", DbType.String, 64);
        }

        /// <summary>
        /// Writes the properties by positions 0 to 7, the same indexes that ObjectFactory reads and
        /// Unmarshal fills.
        /// </summary>
        protected override void Marshal(Transaction aTran) 
        {
            base.Marshal(aTran, 0, this.os_id);
            base.Marshal(aTran, 1, this.size);
            base.Marshal(aTran, 2, this.version);
            base.Marshal(aTran, 3, this.filename);
            base.Marshal(aTran, 4, this.directory);
            base.Marshal(aTran, 5, this.sha1);
            base.Marshal(aTran, 6, this.md5);
            base.Marshal(aTran, 7, this.version_number);
        }

        /// <summary>
        /// The backing fields are passed by ref, so values read back are stored directly and
        /// neither the setters nor SetProp run for them.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref this._os_id, 0);
            base.Unmarshal(aTran, ref this._size,  1);
            base.Unmarshal(aTran, ref this._version, 2);
            base.Unmarshal(aTran, ref this._filename, 3);
            base.Unmarshal(aTran, ref this._directory, 4);
            base.Unmarshal(aTran, ref this._sha1, 5);
            base.Unmarshal(aTran, ref this._md5, 6);
            base.Unmarshal(aTran, ref this._version_number, 7);
        }

        public static WrpFiles[] RetrieveWrpFiles(Transaction tran, int os_id)
        {
            // A fresh command replaces whatever tran.Cmd held, so the text and command type set
            // below apply to this query alone.
            tran.Cmd = tran.ProviderFactory.CreateCommand();

            StringBuilder cmdText = new StringBuilder(100);
            cmdText.Append("SELECT sdf.os_id, sdf.size, sdf.version, sf.filename, sd.path, sdf.sha1, sdf.md5, sdf.version_num");
            cmdText.Append(" FROM snap_os_directory_filename as sdf ");
            cmdText.Append(" JOIN snap_filename as sf ON sdf.filename_id = sf.filename_id ");
            cmdText.Append(" JOIN snap_directory as sd ON sdf.directory_id = sd.directory_id ");
            // os_id is an int, so only digits enter the SQL text; for example, 7 gives WHERE
            // sdf.os_id = 7 AND is_protected = 1.
            cmdText.Append(" WHERE sdf.os_id = " + os_id.ToString() + " AND is_protected = 1");
            // Sorting by directory path and then by file name places all files of one directory
            // together, in name order, before the next path.
            cmdText.Append(" ORDER BY sd.path ASC, sf.filename ASC");

            tran.Cmd.CommandText = cmdText.ToString();
            tran.Cmd.CommandType = CommandType.Text;
            return WrpFiles.ExecuteAndConstructArray(tran);
        }
    }
}
