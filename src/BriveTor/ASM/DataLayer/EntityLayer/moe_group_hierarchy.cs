/*
 * Maps dbo.moe_group_hierarchy rows onto the Entity<T> base; each row pairs a group id with a
 * member group id and carries a direct flag and an entity id. The class also adds a hierarchy
 * report query. Standard access goes through the script ids set in the static constructor, while
 * ObjectFactory, BindParams, Marshal and Unmarshal share the column order row id, group id, member
 * group id, direct, entity id. GetHierarchy works outside that machinery: it runs an embedded SQL
 * resource on its own command and reads four named text columns into HierarchyInfo objects.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class moe_group_hierarchy : Entity<moe_group_hierarchy>
    {
        #region Private Member Variables
        private long m_group_hierarchy_id;
        private long m_group_id;
        private long m_member_group_id;
        private bool m_direct;
        private long m_entity_id;
        #endregion

        #region Constructor
        /// <summary>
        /// Gives the base class the script namespace and lookup ids for create, retrieve, update
        /// and delete; the numbers are keys only and must match entries SqlScripts can resolve.
        /// </summary>
        static moe_group_hierarchy() 
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 9699585; RetrieveSQL = 9699841; RetrieveAllSQL = 9700097; RetrieveByValAndSQL = 9700098; RetrieveByValOrSQL = 9700099; UpdateSQL = 9700353; DeleteSQL = 9700609;
        }
        #endregion

        #region Virtual/Override Properties
        /// <summary>
        /// The row key is a long, so the int key throws both ways; long_key_id aliases
        /// group_hierarchy_id instead.
        /// </summary>
        public override int key_id
        {
            get{ throw new NotSupportedException(); }
            set{ throw new NotSupportedException(); }
        }

        public override long long_key_id
        {
            get { return group_hierarchy_id; }
            set { group_hierarchy_id = value; }
        }
        #endregion

        #region Public Properties
        [SqlField] 
        public long group_hierarchy_id
        {
            get { return m_group_hierarchy_id; }
            set { m_group_hierarchy_id = value; SetProp("group_hierarchy_id"); }
        }

        [SqlField] 
        public long group_id
        {
            get { return m_group_id; }
            set { m_group_id = value; SetProp("group_id"); }
        }

        [SqlField] 
        public long member_group_id
        {
            get { return m_member_group_id; }
            set { m_member_group_id = value; SetProp("member_group_id"); }
        }

        [SqlField] 
        public bool direct
        {
            get { return m_direct; }
            set { m_direct = value; SetProp("direct"); }
        }

        [SqlField] 
        public long entity_id
        {
            get { return m_entity_id; }
            set { m_entity_id = value; SetProp("entity_id"); }
        }
        #endregion

        #region Constructors And Factory Method
        public moe_group_hierarchy()
        {
        }
        #endregion
        #region Hashing
        /// <summary>
        /// Uses the same checksum fingerprint as the other entity tables: the average of the
        /// per-row BINARY_CHECKSUM values as BIGINT times 0x10000, returned as text and read with
        /// nolock.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            const string cmdtxt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_group_hierarchy] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtxt;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();

            // An empty table makes AVG return NULL, which is reported as the string "null" rather
            // than as a null reference.
            if (System.DBNull.Value == result)
                return "null";

            return (string)result;
        }
        #endregion
        
        #region Helpers
        /// <summary>
        /// Reads positions 0 to 4 as long, long, long, bool, long. For example, {4L, 10L, 11L,
        /// false, 2L} gives row 4 with member group 11 under group 10, not direct, for entity 2.
        /// Any element boxed as another type throws InvalidCastException.
        /// </summary>
        protected static moe_group_hierarchy ObjectFactory(object[] aValues)
        {
            return new moe_group_hierarchy
            {
                group_hierarchy_id = (long)aValues[0],
                group_id = (long)aValues[1],
                member_group_id = (long)aValues[2],
                direct = (bool)aValues[3],
                entity_id = (long)aValues[4],
            };
        }
        
        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@group_hierarchy_id", DbType.Int64, 0 );
            BindParam( aTran, "@group_id", DbType.Int64, 0 );
            BindParam( aTran, "@member_group_id", DbType.Int64, 0 );
            BindParam( aTran, "@direct", DbType.Boolean, 0 );
            BindParam( aTran, "@entity_id", DbType.Int64, 0 );
        }

        /// <summary>
        /// Ordinals 0 to 4 must line up with the parameter order declared in BindParams.
        /// </summary>
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, group_hierarchy_id );
            Marshal( aTran, 1, group_id );
            Marshal( aTran, 2, member_group_id );
            Marshal( aTran, 3, direct );
            Marshal( aTran, 4, entity_id );
        }
        
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, out m_group_hierarchy_id, 0 );
            Unmarshal( aTran, out m_group_id, 1 );
            Unmarshal( aTran, out m_member_group_id, 2 );
            Unmarshal( aTran, out m_direct, 3 );
            Unmarshal( aTran, out m_entity_id, 4 );
        }
	
        
        /// <summary>
        /// Builds a new command from the provider factory and leaves row construction to the base
        /// ExecuteAndConstructArray.
        /// </summary>
        public static moe_group_hierarchy[] RetrieveAll( Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// One result row of GetHierarchy; any property is null when its column was NULL.
        /// </summary>
        public class HierarchyInfo
        {
            public string ParentType { get; set; }

            public string ParentName { get; set; }

            public string ChildType { get; set; }

            public string ChildName { get; set; }
        }

        /// <summary>
        /// Returns a new list on every call, which is empty when the query yields no rows. Both the
        /// command and the reader are disposed by their using blocks, even if reading throws.
        /// </summary>
        public static List<HierarchyInfo> GetHierarchy(Transaction transaction, string type)
        {
            List<HierarchyInfo> hierarchyInfoList = new List<HierarchyInfo>();

            using (DbCommand cmd = transaction.CreateCommand())
            {
                // The query text comes from an embedded resource rather than from SqlScripts.
                // CommandType is left at its default, Text.
                cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group_hierarchy.get_hierarchy.sql");
                {
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@group_type";
                    parameter.DbType = System.Data.DbType.String;

                    // A null or empty type is sent as DBNull, so both cases reach the script as
                    // the same SQL NULL.
                    if (!string.IsNullOrEmpty(type))
                    {
                        parameter.Value = type;
                    }
                    else
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Looks up the column ordinals once before the loop; a result set missing any
                    // of the four columns fails here, before any row is read.
                    int parentTypeOrdinal = reader.GetOrdinal("parent_type");
                    int parentNameOrdinal = reader.GetOrdinal("parent_name");
                    int childTypeOrdinal = reader.GetOrdinal("child_type");
                    int childNameOrdinal = reader.GetOrdinal("child_name");

                    while (reader.Read())
                    {
                        HierarchyInfo hierarchyInfo = new HierarchyInfo();
                        // Each column is checked for NULL before GetString, which would otherwise
                        // throw on a NULL value.
                        hierarchyInfo.ParentType = reader.IsDBNull(parentTypeOrdinal) ? null : reader.GetString(parentTypeOrdinal);
                        hierarchyInfo.ParentName = reader.IsDBNull(parentNameOrdinal) ? null : reader.GetString(parentNameOrdinal);
                        hierarchyInfo.ChildType = reader.IsDBNull(childTypeOrdinal) ? null : reader.GetString(childTypeOrdinal);
                        hierarchyInfo.ChildName = reader.IsDBNull(childNameOrdinal) ? null : reader.GetString(childNameOrdinal);

                        hierarchyInfoList.Add(hierarchyInfo);
                    }
                }
            }

            return hierarchyInfoList;
        }

        #endregion
    }
}
