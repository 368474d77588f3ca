/*
 * Maps rows of the dbo.msi_serviceinstall table to objects with fifteen column properties and
 * back. The static constructor stores script ids once, and RetrieveAll passes one of them to
 * SqlScripts to fetch its query text. Rows come in through ObjectFactory, which fills properties
 * by position, or through Unmarshal, which writes fields directly. Marshal sends values out by the
 * same positions, so indices 0 to 14 must stay aligned across ObjectFactory, Marshal and
 * Unmarshal. Hash returns a checksum of the whole table as text.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_serviceinstall : Entity<msi_serviceinstall>
    {
        /// <summary>
        /// Key column, which key_id also reads and writes.
        /// </summary>
        private int m_serviceinstall_id;
        private int m_application_id;
        private string m_serviceinstall;
        private string m_name;
        private string m_displayname;
        /// <summary>
        /// These three int? fields start as null, so an unset or NULL servicetype, starttype or
        /// errorcontrol stays distinct from a stored zero.
        /// </summary>
        private int? m_servicetype = null;
        private int? m_starttype = null;
        private int? m_errorcontrol = null;
        private string m_loadordergroup;
        private string m_dependencies;
        private string m_startname;
        private string m_password;
        private string m_arguments;
        private string m_component_;
        private string m_description;

        /// <summary>
        /// C# runs this once before any static member of the class is first used, so RetrieveAllSQL
        /// is already set when RetrieveAll reads it.
        /// </summary>
        static msi_serviceinstall()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x00FE0101; // [msi_serviceinstall_create]
            RetrieveSQL = 0x00FE0201; // [msi_serviceinstall_retrieve]
            RetrieveAllSQL = 0x00FE0301; // [msi_serviceinstall_retrieve_all]
            RetrieveByValAndSQL = 0x00FE0302; // [msi_serviceinstall_retrieve_by_val_and]
            RetrieveByValOrSQL = 0x00FE0303; // [msi_serviceinstall_retrieve_by_val_or]
            UpdateSQL = 0x00FE0401; // [msi_serviceinstall_update]
            DeleteSQL = 0x00FE0501; // [msi_serviceinstall_delete]
        }

        /// <summary>
        /// Goes through the serviceinstall_id setter rather than the field, so assigning key_id
        /// also passes "serviceinstall_id" to SetProp.
        /// </summary>
        public override int key_id { get { return this.serviceinstall_id; } set { this.serviceinstall_id = value; } }

        /// <summary>
        /// Every setter below stores the value first and then passes its own property name to
        /// SetProp.
        /// </summary>
        [SqlField]
        public int serviceinstall_id { get { return m_serviceinstall_id; } set { m_serviceinstall_id = value; SetProp("serviceinstall_id"); } }
        [SqlField]
        public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
        [SqlField]
        public string serviceinstall { get { return m_serviceinstall; } set { m_serviceinstall = value; SetProp("serviceinstall"); } }
        [SqlField]
        public string name { get { return m_name; } set { m_name = value; SetProp("name"); } }
        [SqlField]
        public string displayname { get { return m_displayname; } set { m_displayname = value; SetProp("displayname"); } }
        [SqlField]
        public int? servicetype { get { return m_servicetype; } set { m_servicetype = value; SetProp("servicetype"); } }
        [SqlField]
        public int? starttype { get { return m_starttype; } set { m_starttype = value; SetProp("starttype"); } }
        [SqlField]
        public int? errorcontrol { get { return m_errorcontrol; } set { m_errorcontrol = value; SetProp("errorcontrol"); } }
        [SqlField]
        public string loadordergroup { get { return m_loadordergroup; } set { m_loadordergroup = value; SetProp("loadordergroup"); } }
        [SqlField]
        public string dependencies { get { return m_dependencies; } set { m_dependencies = value; SetProp("dependencies"); } }
        [SqlField]
        public string startname { get { return m_startname; } set { m_startname = value; SetProp("startname"); } }
        [SqlField]
        public string password { get { return m_password; } set { m_password = value; SetProp("password"); } }
        [SqlField]
        public string arguments { get { return m_arguments; } set { m_arguments = value; SetProp("arguments"); } }
        [SqlField]
        public string component_ { get { return m_component_; } set { m_component_ = value; SetProp("component_"); } }
        [SqlField]
        public string description { get { return m_description; } set { m_description = value; SetProp("description"); } }

        public msi_serviceinstall()
        {
        }

        /// <summary>
        /// Runs a fixed text query on the transaction's command and returns one scalar as a string.
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM is cast to BIGINT and multiplied by 0x10000 (65536) before AVG,
            // because AVG over BIGINT drops the fraction. For checksums 1 and 2, a plain average
            // would give 1, but 65536 and 131072 average to 98304, which is 1.5 scaled by 65536.
            String lChecksumSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_serviceinstall] WITH (nolock)";
            aTran.Cmd.CommandText = lChecksumSql;
            aTran.Cmd.CommandType = CommandType.Text;
            object lResult = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull, so callers get the
            // text "null" rather than a null reference.
            if (DBNull.Value == lResult)
            {
                return "null";
            }

            return (String)lResult;
        }

        /// <summary>
        /// Builds an entity from one row whose values are ordered as the table columns, from
        /// serviceinstall_id at 0 to description at 14. It assigns through the setters, so SetProp
        /// is called for every field.
        /// </summary>
        protected static msi_serviceinstall ObjectFactory(object[] aValues)
        {
            msi_serviceinstall ret = new msi_serviceinstall();
            // The two int columns are unboxed with no DBNull check, so a NULL in either would
            // throw InvalidCastException.
            ret.serviceinstall_id = (int)aValues[0];
            ret.application_id = (int)aValues[1];
            ret.serviceinstall = (aValues[2] == DBNull.Value) ? null : (string)aValues[2];
            ret.name = (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
            ret.displayname = (aValues[4] == DBNull.Value) ? null : (string)aValues[4];
            // A boxed int unboxes straight to int?, and DBNull is turned into null instead.
            ret.servicetype = (aValues[5] != DBNull.Value) ? (int?)aValues[5] : null;
            ret.starttype = (aValues[6] != DBNull.Value) ? (int?)aValues[6] : null;
            ret.errorcontrol = (aValues[7] != DBNull.Value) ? (int?)aValues[7] : null;
            ret.loadordergroup = (aValues[8] == DBNull.Value) ? null : (string)aValues[8];
            ret.dependencies = (aValues[9] == DBNull.Value) ? null : (string)aValues[9];
            ret.startname = (aValues[10] == DBNull.Value) ? null : (string)aValues[10];
            ret.password = (aValues[11] == DBNull.Value) ? null : (string)aValues[11];
            ret.arguments = (aValues[12] == DBNull.Value) ? null : (string)aValues[12];
            ret.component_ = (aValues[13] == DBNull.Value) ? null : (string)aValues[13];
            ret.description = (aValues[14] == DBNull.Value) ? null : (string)aValues[14];
            return ret;
        }

        /// <summary>
        /// Declares the named parameters the scripts use. Int32 parameters pass size 0, and strings
        /// pass their length: 512 for serviceinstall and component_, 1024 for the rest.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@serviceinstall_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@serviceinstall", DbType.String, 512);
            EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@displayname", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@servicetype", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@starttype", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@errorcontrol", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@loadordergroup", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@dependencies", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@startname", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@password", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@arguments", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
            EntityBase.BindParam(aTran, "@description", DbType.String, 1024);
        }

        /// <summary>
        /// Writes each property into a parameter slot by position, using the same indices
        /// ObjectFactory reads, so a new column needs a matching index in both methods and in
        /// Unmarshal.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, serviceinstall_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, serviceinstall);
            base.Marshal(aTran, 3, name);
            base.Marshal(aTran, 4, displayname);
            base.Marshal(aTran, 5, servicetype);
            base.Marshal(aTran, 6, starttype);
            base.Marshal(aTran, 7, errorcontrol);
            base.Marshal(aTran, 8, loadordergroup);
            base.Marshal(aTran, 9, dependencies);
            base.Marshal(aTran, 10, startname);
            base.Marshal(aTran, 11, password);
            base.Marshal(aTran, 12, arguments);
            base.Marshal(aTran, 13, component_);
            base.Marshal(aTran, 14, description);
        }

        /// <summary>
        /// Reads values by position into the backing fields through ref. This skips the setters, so
        /// unlike ObjectFactory it makes no SetProp calls.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_serviceinstall_id, 0);
            base.Unmarshal(aTran, ref m_application_id, 1);
            base.Unmarshal(aTran, ref m_serviceinstall, 2);
            base.Unmarshal(aTran, ref m_name, 3);
            base.Unmarshal(aTran, ref m_displayname, 4);
            base.Unmarshal(aTran, ref m_servicetype, 5);
            base.Unmarshal(aTran, ref m_starttype, 6);
            base.Unmarshal(aTran, ref m_errorcontrol, 7);
            base.Unmarshal(aTran, ref m_loadordergroup, 8);
            base.Unmarshal(aTran, ref m_dependencies, 9);
            base.Unmarshal(aTran, ref m_startname, 10);
            base.Unmarshal(aTran, ref m_password, 11);
            base.Unmarshal(aTran, ref m_arguments, 12);
            base.Unmarshal(aTran, ref m_component_, 13);
            base.Unmarshal(aTran, ref m_description, 14);
        }

        /// <summary>
        /// Replaces the transaction's command with a new one from its provider factory and loads
        /// the retrieve-all script for this entity's namespace and id. ExecuteAndConstructArray
        /// then runs it and builds the result array.
        /// </summary>
        static public msi_serviceinstall[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
}
