/*
 * Maps rows of the db_maintenance table, each with a name, start and end times, a result text and
 * a failed flag, to objects and back. ObjectFactory and Unmarshal read, Marshal writes and
 * BindParams declares the parameters, and all four share the column order 0 to 5. RetrieveAll and
 * Hash put their queries on the transaction's Cmd. GetLatestRuns runs SQL from an embedded
 * resource on a command it creates and disposes itself, and it builds a list through the same
 * ObjectFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class db_maintenance : Entity<db_maintenance>
	{
		/// <summary>
		/// Sets the keys under which this type's create, retrieve, update and delete scripts are
		/// found in the BriveTor namespace.
		/// </summary>
		static db_maintenance()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x15F0101;
			RetrieveSQL = 0x15F0201;
			RetrieveAllSQL = 0x15F0301;
			RetrieveByValAndSQL = 0x15F0302;
			RetrieveByValOrSQL = 0x15F0303;
			UpdateSQL = 0x15F0401;
			DeleteSQL = 0x15F0501;
		}

        #region Code Factory Generated Code

        /// <summary>
        /// key_id forwards to maintenance_id, so the base class reads and writes the key through
        /// that property and its SetProp call.
        /// </summary>
        public override int key_id
        {
            set { this.maintenance_id = value; }
            get { return this.maintenance_id; }
        }
        private int m_maintenance_id;
        [SqlField]
        public int maintenance_id
        {
            set { m_maintenance_id = value; SetProp("maintenance_id"); }
            get { return m_maintenance_id; }
        }
        private string m_name;
        [SqlField]
        public string name
        {
            set { m_name = value; SetProp("name"); }
            get { return m_name; }
        }
        private DateTime m_start = DateTime.Now.ToUniversalTime();
        [SqlField]
        public DateTime start
        {
            set { m_start = value; SetProp("start"); }
            get { return m_start; }
        }
        /// <summary>
        /// end is nullable, but a new instance starts with the current UTC time rather than null.
        /// Only ObjectFactory, given a DBNull column, leaves it null.
        /// </summary>
        private DateTime? m_end = DateTime.Now.ToUniversalTime();
        [SqlField]
        public DateTime? end
        {
            set { m_end = value; SetProp("end"); }
            get { return m_end; }
        }
        private string m_result;
        [SqlField]
        public string result
        {
            set { m_result = value; SetProp("result"); }
            get { return m_result; }
        }
        private bool m_failed;
        [SqlField]
        public bool failed
        {
            set { m_failed = value; SetProp("failed"); }
            get { return m_failed; }
        }
        public db_maintenance() { }

        #region Static Helpers

        /**
        * Retrieves a hash of the database state.
        */
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // An empty table makes AVG return NULL, so the method returns the text "null". WITH
            // (nolock) lets uncommitted rows change the value.
            string lSelect = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_maintenance] WITH (nolock)";

            aTran.Cmd.CommandText = lSelect;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            Object lRes = aTran.Cmd.ExecuteScalar();

            if (lRes == System.DBNull.Value)
            {
                return "null";
            }
            else
            {
                return (string)lRes;
            }
        }

        /**
        * Creates a db_maintenance from an array of type object[] whose
        * elements correspond to the fields of the db_maintenance database 
        * table.
        *
        *	@param aValues - reference to array containing data
        * 	@return db_maintenance - reference to newly created completely 
        *		populated object
        */
        protected static db_maintenance ObjectFactory(object[] aValues)
        {
            // end and result map DBNull to null, and the other four columns must hold values or
            // their casts throw. For example, the row (7, "x", start, DBNull, DBNull, false) gives
            // end = null and result = null.
            return new db_maintenance
            {
                maintenance_id = (int)aValues[0],
                name = (string)aValues[1],
                start = (DateTime)aValues[2],
                end = (aValues[3] != System.DBNull.Value) ? (DateTime?)aValues[3] : null,
                result = (aValues[4] == System.DBNull.Value) ? null : (string)aValues[4],
                failed = (bool)aValues[5]
            };
        }

        /**
         * Binds params up for use with a query
        */
        protected static void BindParams(Transaction aTran)
        {
            // The strings are limited to 50 characters for name and 1000 for result. The int,
            // DateTime and boolean parameters take a size of 0.
            EntityBase.BindParam(aTran, "@maintenance_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@name", DbType.String, 50);
            EntityBase.BindParam(aTran, "@start", DbType.DateTime, 0);
            EntityBase.BindParam(aTran, "@end", DbType.DateTime, 0);
            EntityBase.BindParam(aTran, "@result", DbType.String, 1000);
            EntityBase.BindParam(aTran, "@failed", DbType.Boolean, 0);
        }
        #endregion

        #region Transaction and Marshal/Unmarshal Management

        /// <summary>
        /// Uses the same ordinals as ObjectFactory and BindParams; changing one order without the
        /// others sends values to the wrong columns.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            this.Marshal(aTran, 0, this.maintenance_id);
            this.Marshal(aTran, 1, this.name);
            this.Marshal(aTran, 2, this.start);
            this.Marshal(aTran, 3, this.end);
            this.Marshal(aTran, 4, this.result);
            this.Marshal(aTran, 5, this.failed);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            this.Unmarshal(aTran, ref m_maintenance_id, 0);
            this.Unmarshal(aTran, ref m_name, 1);
            this.Unmarshal(aTran, ref m_start, 2);
            this.Unmarshal(aTran, ref m_end, 3);
            this.Unmarshal(aTran, ref m_result, 4);
            this.Unmarshal(aTran, ref m_failed, 5);
        }
        #endregion

        #endregion
        #region Publicly Available Off-The-Shelf Manipulation APIs

        /**
         * Execute the RetrieveAll script and call the object factory.
        */
        public static db_maintenance[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a new command, then loads the script stored under
            // RetrieveAllSQL for this type.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion

        #region Extended Static and Class Methods
        /// <summary>
        /// Returns an empty list when the query yields no rows, and the rows come back in whatever
        /// order the resource query produces.
        /// </summary>
        public static List<db_maintenance> GetLatestRuns(Transaction tr)
        {
            List<db_maintenance> l = new List<db_maintenance>();
            // The using blocks dispose the reader and the command even if a read or ObjectFactory
            // throws partway through.
            using (DbCommand cmd = tr.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.db_maintenance.get_latest_runs.sql");
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // GetValues copies the row in reader column order. The resource query must
                        // therefore return the six columns in ObjectFactory's order 0 to 5, with
                        // no extra columns in front of them.
                        object[] args = new object[dr.FieldCount];
                        dr.GetValues(args);
                        l.Add(ObjectFactory(args));
                    }
                }
            }
            return l;
        }
        #endregion
    }

}
