/*
 * Maps prod_facility rows onto an entity: an id, a name bound at size 128 and a description bound
 * at size 512. ObjectFactory, Marshal, Unmarshal and BindParams share the column order
 * facility_id, name, description. Besides the generic RetrieveAll, Retrieve turns a list of ids
 * into a single IN clause and runs it through LookupWhere.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_facility : Entity<prod_facility>
    {

        #region Schema Definition

        private Int32 m_facility_id;

        private String m_name;

        private String m_description;

        /// <summary>
        /// Script ids resolved through SqlScripts under Namespace, as RetrieveAll shows for
        /// RetrieveAllSQL.
        /// </summary>
        static prod_facility()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 18088193;
            
            RetrieveSQL = 18088449;
            
            RetrieveAllSQL = 18088705;
            
            RetrieveByValAndSQL = 18088706;
            
            RetrieveByValOrSQL = 18088707;
            
            UpdateSQL = 18088961;
            
            DeleteSQL = 18089217;
            
        }
        
        /// <summary>
        /// Goes through facility_id so SetProp runs for the key.
        /// </summary>
        public override int key_id
        {
            get
	    {
                return facility_id;
            }
            set
            {
                facility_id = value;
            }
        }
        
        [SqlField()]
        public int facility_id
        {
            get
            {
                return m_facility_id;
            }
            set
            {
                m_facility_id = value;
                SetProp("facility_id");
            }
        }
        
        [SqlField()]
        public String name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                SetProp("name");
            }
        }
        
        [SqlField()]
        public String description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
                SetProp("description");
            }
        }
        #endregion
        
        #region Constructors
        public prod_facility()
        {
        }
        #endregion
        #region Public and overridden methods
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is scaled by 0x10000 before AVG so the integer average
            // keeps fractional parts. WITH (nolock) reads without shared locks.
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_facility] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG NULL, which is returned as "null".
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        /// <summary>
        /// The three indices must match Marshal, Unmarshal and BindParams, and a slot of the wrong
        /// type makes its cast throw InvalidCastException.
        /// </summary>
        protected static prod_facility ObjectFactory(object[] aValues)
        {
            return new prod_facility
            {
                            facility_id = (Int32)(aValues[0]),
            name = (String)(aValues[1]),
            description = (String)(aValues[2]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@facility_id", DbType.Int32);
            BindParam(aTran, "@name", DbType.String, 128);
            BindParam(aTran, "@description", DbType.String, 512);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, facility_id);
            Marshal(aTran, 1, name);
            Marshal(aTran, 2, description);
        }
        
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills fields by ref, bypassing the property setters.
            Unmarshal(aTran, ref m_facility_id, 0);
            Unmarshal(aTran, ref m_name, 1);
            Unmarshal(aTran, ref m_description, 2);
        }
        
        public static prod_facility[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion

        #region Client-Side Queries
        /// <summary>
        /// Fetches every facility whose id is in ids with one query. The list must not be null,
        /// because Count is read first.
        /// </summary>
        public static prod_facility[] Retrieve(Transaction tran, List<int> ids)
        {
            // An empty list returns an empty array without querying, since an IN list with no
            // values is not valid SQL.
            if (ids.Count == 0)
            {
                return new prod_facility[0];
            }
            ClauseBuilder clause = new ClauseBuilder(new prod_facility());

            // The ints are formatted with ToString, so the clause text holds only digits, commas
            // and minus signs. Example: ids 3, 5, 9 become "(3,5,9)", passed as
            // MakeClause("facility_id", "in", "(3,5,9)"). Duplicate ids such as 3, 3 give "(3,3)",
            // and IN still matches row 3 once.
            return new prod_facility().LookupWhere(tran,
                clause.MakeClause("facility_id", "in", String.Format("({0})", String.Join(",", (from id in ids select id.ToString()).ToArray()))));
        }
        #endregion

    }
}
