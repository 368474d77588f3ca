/*
 * Maps rows of asm_rule_globalization, holding a rule's localized name, description, manifestation
 * and remediation texts for one locale id, to and from entity instances through Entity<T>. The
 * static constructor registers script ids, and ObjectFactory, BindParams, Marshal and Unmarshal
 * share one column order from 0 to 6. CreateRule inserts a new localized row, while UpdateRule
 * compares new texts against a DataRow already read and issues an update only when one of the four
 * texts differs.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_rule_globalization : BaseLayer.Entity<asm_rule_globalization>
    {
        #region SQL statements
        /// <summary>
        /// These ids are resolved together with Namespace through SqlScripts; RetrieveAll uses
        /// RetrieveAllSQL that way.
        /// </summary>
        static asm_rule_globalization()
        {
            Entity<asm_rule_globalization>.Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
            Entity<asm_rule_globalization>.CreateSQL = 23920897;
            Entity<asm_rule_globalization>.RetrieveSQL = 23921153;
            Entity<asm_rule_globalization>.RetrieveAllSQL = 23921409;
            Entity<asm_rule_globalization>.RetrieveByValAndSQL = 23921410;
            Entity<asm_rule_globalization>.RetrieveByValOrSQL = 23921411;
            Entity<asm_rule_globalization>.UpdateSQL = 23921665;
            Entity<asm_rule_globalization>.DeleteSQL = 23921921;
        }
        #endregion

        // Key Prop ID field
        public override int key_id
        {
            get { return rule_globalization_id; }
            set { rule_globalization_id = value; }
        }

        private int m_rule_globalization_id;
        private int m_rule_id;
        /// <summary>
        /// Holds the locale id that CreateRule and UpdateRule receive as LCID.
        /// </summary>
        private int m_locale;
        private string m_description;
        private string m_name;
        private string m_manifestation;
        private string m_remediation;

        #region Instance variables and properties
        [SqlField()]
        public int rule_globalization_id
        {
            get { return m_rule_globalization_id; }
            set { m_rule_globalization_id = value; SetProp("rule_globalization_id"); }
        }

        [SqlField()]
        public int rule_id
        {
            get { return m_rule_id; }
            set { m_rule_id = value; SetProp("rule_id"); }
        }

        [SqlField()]
        public int locale
        {
            get { return m_locale; }
            set { m_locale = value; SetProp("locale"); }
        }

        [SqlField()]
        public string description
        {
            get { return m_description; }
            set { m_description = value; SetProp("description"); }
        }

        [SqlField()]
        public string name
        {
            get { return m_name; }
            set { m_name = value; SetProp("name"); }
        }

        [SqlField()]
        public string manifestation
        {
            get { return m_manifestation; }
            set { m_manifestation = value; SetProp("manifestation"); }
        }

        [SqlField()]
        public string remediation
        {
            get { return m_remediation; }
            set { m_remediation = value; SetProp("remediation"); }
        }

        #endregion

        #region Construction and Finalization
        public asm_rule_globalization() { }
        #endregion

        #region Public Instance methods

        #endregion

        #region Public Class methods
        /// <summary>
        /// Same fingerprint query as the customisation entity, over this table; an empty table
        /// gives the string "null".
        /// </summary>
        public static string Hash(BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();

            string cmdText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_globalization] WITH (nolock)";

            aTran.Cmd.CommandText = cmdText;
            aTran.Cmd.CommandType = CommandType.Text;

            object returnValue = aTran.Cmd.ExecuteScalar();

            if (DBNull.Value == returnValue)
                return "null";
            else
                return (string)returnValue;
        }
        #endregion

        #region Marshaling
        /// <summary>
        /// Columns 0 to 2 are integers and must be non-null; the four texts at 3 to 6 turn DBNull
        /// into null, so a NULL text reads back as null instead of failing the cast.
        /// </summary>
        protected static new asm_rule_globalization ObjectFactory(object[] aValues)
        {
            asm_rule_globalization record = new asm_rule_globalization();

            record.rule_globalization_id = (int)aValues[0];
            record.rule_id = (int)aValues[1];
            record.locale = (int)aValues[2];
            record.description = aValues[3] == DBNull.Value ? (string)null : (string)aValues[3];
            record.name = aValues[4] == DBNull.Value ? (string)null : (string)aValues[4];
            record.manifestation = aValues[5] == DBNull.Value ? (string)null : (string)aValues[5];
            record.remediation = aValues[6] == DBNull.Value ? (string)null : (string)aValues[6];

            return record;

        }

        /// <summary>
        /// int.MaxValue is the size given for the three long texts, and 2000 for name.
        /// </summary>
        protected static void BindParams(BaseLayer.Transaction aTran)
        {
            BindParam(aTran, "@rule_globalization_id", DbType.Int32, 0);
            BindParam(aTran, "@rule_id", DbType.Int32, 0);
            BindParam(aTran, "@locale", DbType.Int32, 0);
            BindParam(aTran, "@description", DbType.String, int.MaxValue);
            BindParam(aTran, "@name", DbType.String, 2000);
            BindParam(aTran, "@manifestation", DbType.String, int.MaxValue);
            BindParam(aTran, "@remediation", DbType.String, int.MaxValue);
        }

        protected override void Marshal(BaseLayer.Transaction aTran)
        {
            base.Marshal(aTran, 0, rule_globalization_id);
            base.Marshal(aTran, 1, rule_id);
            base.Marshal(aTran, 2, locale);
            base.Marshal(aTran, 3, description);
            base.Marshal(aTran, 4, name);
            base.Marshal(aTran, 5, manifestation);
            base.Marshal(aTran, 6, remediation);
        }

        /// <summary>
        /// Fills backing fields by ref, so SetProp is not called for these columns.
        /// </summary>
        protected override void Unmarshal(BaseLayer.Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_rule_globalization_id, 0);
            base.Unmarshal(aTran, ref m_rule_id, 1);
            base.Unmarshal(aTran, ref m_locale, 2);
            base.Unmarshal(aTran, ref m_description, 3);
            base.Unmarshal(aTran, ref m_name, 4);
            base.Unmarshal(aTran, ref m_manifestation, 5);
            base.Unmarshal(aTran, ref m_remediation, 6);
        }

        public static asm_rule_globalization[] RetrieveAll(BaseLayer.Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_rule_globalization.Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }
        #endregion

        #region DbRow globalization creation and update
        /// <summary>
        /// Sets every field but the key and calls Create; the returned value is
        /// rule_globalization_id as it stands after Create, so it reflects whatever Create writes
        /// back into the entity.
        /// </summary>
        public static int CreateRule(BaseLayer.Transaction tran, int ruleID, int LCID, string desc, string name, string manifestation, string remediation)
        {
            asm_rule_globalization rg = new asm_rule_globalization();
            rg.rule_id = ruleID;
            rg.locale = LCID;
            rg.description = desc;
            rg.name = name;
            rg.manifestation = manifestation;
            rg.remediation = remediation;
            rg.Create(tran);
            return rg.rule_globalization_id;
        }

        /// <summary>
        /// Rebuilds the entity from the row's key plus the new values and writes it only if one of
        /// the four texts differs from the row; rule_id and locale are set but never compared, so a
        /// change to them alone leads to no update. The key is read with ToString and int.Parse,
        /// which throws FormatException when the row holds DBNull. The id is returned whether or
        /// not Update ran.
        /// </summary>
        public static int UpdateRule(BaseLayer.Transaction tran, DataRow row, int ruleID, int LCID, string desc, string name, string manifestation, string remediation)
        {
            bool updateRow = false;

            asm_rule_globalization rg = new asm_rule_globalization();
            rg.rule_globalization_id = int.Parse(row["rule_globalization_id"].ToString());
            rg.rule_id = ruleID;
            rg.locale = LCID;

            rg.description = UpdateStringValue(row, "description", desc, ref updateRow);
            rg.name = UpdateStringValue(row, "name", name, ref updateRow);
            rg.manifestation = UpdateStringValue(row, "manifestation", manifestation, ref updateRow);
            rg.remediation = UpdateStringValue(row, "remediation", remediation, ref updateRow);

            if (updateRow)
            {
                rg.Update(tran);
            }
            return rg.rule_globalization_id;
        }

        /// <summary>
        /// Always returns newValue and only ever sets updateRow to true, so one difference among
        /// the four calls is enough. DBNull counts as "": a NULL description with desc "" is no
        /// change, but desc null compares "" with null and flags an update.
        /// </summary>
        private static string UpdateStringValue(DataRow row, string name, string newValue, ref bool updateRow)
        {
            string currValue = (row[name] == DBNull.Value) ? "" : (string)row[name];
            if (currValue != newValue)
                updateRow = true;
            return newValue;
        }
        #endregion
    }
}
