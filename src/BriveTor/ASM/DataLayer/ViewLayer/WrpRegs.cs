/*
 * Reads the registry entries recorded for one OS id into WrpRegs objects, each entry holding a
 * root, a key path and a value. RetrieveWrpRegs joins the link table to the root, key and value
 * tables and puts that SELECT on the transaction's command. It returns the rows from
 * ExecuteAndConstructArray as a WrpRegs array. ObjectFactory, Marshal and Unmarshal use positions
 * 0 to 3, in the same order as the selected columns.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.ViewLayer
{
    public class WrpRegs : View<WrpRegs>
    {
        #region Private Data Members 

        /// <summary>
        /// Every field starts null, and a NULL column leaves its field null.
        /// </summary>
        private int? _os_id = null;
        private string _root = null;
        private string _path = null;
        private string _value = null;

        #endregion Private Data Members

        #region Public Properties

        [SqlField]
        public int? os_id
        {
            get { return this._os_id; }
            set { this._os_id = value; this.SetProp("os_id"); }
        }

        [SqlField]
        public string root
        {
            get { return this._root; }
            set { this._root = value; this.SetProp("root"); }
        }

        [SqlField]
        public string path
        {
            get { return this._path; }
            set { this._path = value; this.SetProp("path"); }
        }

        [SqlField]
        public string value
        {
            get { return this._value; }
            set { this._value = value; this.SetProp("value"); }
        }

        #endregion Public Properties

        public WrpRegs() { }

        /// <summary>
        /// Turns DBNull into null and otherwise unboxes, so the (int?) cast on os_id needs the
        /// boxed value to be exactly an int.
        /// </summary>
        protected static WrpRegs ObjectFactory(object[] aValues)
        {
            WrpRegs anInstance = new WrpRegs();

            anInstance.os_id        = (int?)(aValues[0] == DBNull.Value ? null : aValues[0]);
            anInstance.root         = (string)(aValues[1] == DBNull.Value ? null : aValues[1]);
            anInstance.path         = (string)(aValues[2] == DBNull.Value ? null : aValues[2]);
            anInstance.value        = (string)(aValues[3] == DBNull.Value ? null : aValues[3]);

            return anInstance;
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@os_id", DbType.Int32, 0);
            BindParam(aTran, "@root", DbType.String, 512);
            BindParam(aTran, "@path", DbType.String, 512);
            BindParam(aTran, "@value", DbType.String, 512);
        }

        protected override void Marshal(Transaction aTran) 
        {
            base.Marshal(aTran, 0, this.os_id);
            base.Marshal(aTran, 1, this.root);
            base.Marshal(aTran, 2, this.path);
            base.Marshal(aTran, 3, this.value);
        }

        /// <summary>
        /// Passing the backing fields by ref skips the setters, so SetProp is not called for
        /// unmarshalled values.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref this._os_id, 0);
            base.Unmarshal(aTran, ref this._root,  1);
            base.Unmarshal(aTran, ref this._path,  2);
            base.Unmarshal(aTran, ref this._value, 3);
        }

        public static WrpRegs[] RetrieveWrpRegs(Transaction tran, int os_id)
        {
            // Replaces any earlier command on the transaction before the new text and type are
            // set.
            tran.Cmd = tran.ProviderFactory.CreateCommand();

            StringBuilder cmdText = new StringBuilder(100);
            cmdText.Append("SELECT orrr.os_id, rr.root, rk.path, rv.value FROM snap_os_regroot_regkey_regvalue as orrr ");
            cmdText.Append(" JOIN snap_regroot as rr ON orrr.regroot_id = rr.regroot_id ");
            cmdText.Append(" JOIN snap_regkey as rk ON orrr.regkey_id = rk.regkey_id ");
            cmdText.Append(" JOIN snap_regvalue as rv ON orrr.regvalue_id = rv.regvalue_id ");
            // os_id is an int, so only digits enter the text; for example, 12 gives WHERE
            // orrr.os_id = 12 AND is_protected = 1.
            cmdText.Append(" WHERE orrr.os_id = " + os_id.ToString() + " AND is_protected = 1");
            // Ordering by root, then by key path, then by value keeps all entries under one key
            // next to each other.
            cmdText.Append(" ORDER BY rr.root ASC, rk.path ASC, rv.value ASC");

            tran.Cmd.CommandText = cmdText.ToString();
            tran.Cmd.CommandType = CommandType.Text;
            return WrpRegs.ExecuteAndConstructArray(tran);
        }
    }
}
