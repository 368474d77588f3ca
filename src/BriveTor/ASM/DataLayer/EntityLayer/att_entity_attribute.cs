/*
 * Maps rows of the att_entity_attribute table, each linking an entity id, an attribute id and an
 * entity type id with active and system flags, onto objects handled by the generic Entity base.
 * Each property setter stores its backing field and then reports the column name through SetProp.
 * The static constructor gives the base class the script namespace and the script ids that
 * RetrieveAll and the base CRUD calls resolve through SqlScripts. BindParams, Marshal, Unmarshal
 * and ObjectFactory all rely on the same column positions 0 to 5, so a column added or reordered
 * must change in all four together. The custom methods create links, find a link id by entity type
 * name, remove a link by id and list the link ids that use one attribute.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity layer for Table att_entity_attribute
	/// </summary>
	[Serializable]
	public class att_entity_attribute : Entity<att_entity_attribute>
	{
		#region Fields

		/// <summary>
		/// Unmarshal writes these backing fields directly by ref, so values read back from the
		/// database skip SetProp; values assigned through the properties go through it.
		/// </summary>
		private	int	m_att_entity_attribute_id;
		private int      m_system_entity_id;
		private int      m_att_attribute_id;
		private int      m_att_entity_type_id;
		private bool    m_is_active;
		private bool    m_is_system;

		#endregion

		#region Constructors

		/// <summary>
		/// Static type constructor
		/// </summary>
		static att_entity_attribute()
		{
			// These ids are only keys handed to SqlScripts.GetSqlScript together with Namespace,
			// as RetrieveAll does with RetrieveAllSQL.
			att_entity_attribute.Namespace	= SqlScripts.BriveTorNamespace;
			att_entity_attribute.CreateSQL = 0x560101;
			att_entity_attribute.RetrieveSQL = 0x560201;
			att_entity_attribute.RetrieveAllSQL	= 0x560301;
			att_entity_attribute.RetrieveByValAndSQL = 0x560302;
			att_entity_attribute.RetrieveByValOrSQL = 0x560303;
			att_entity_attribute.UpdateSQL= 0x560401;
			att_entity_attribute.DeleteSQL= 0x560501;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Exposes the primary key to the generic base under one name; assigning key_id goes
		/// through the att_entity_attribute_id setter, so SetProp runs as well.
		/// </summary>
		public override int key_id
		{
			get{return att_entity_attribute_id;}
			set{att_entity_attribute_id = value;}
		}

		[SqlField]
		public int att_entity_attribute_id
		{
			get{return m_att_entity_attribute_id;}
			set
			{
				m_att_entity_attribute_id = value;
				SetProp("att_entity_attribute_id");
			}
		}

		[SqlField]
		public int system_entity_id
		{
			get{return m_system_entity_id;}
			set
			{
				m_system_entity_id = value;
				SetProp("system_entity_id");
			}
		}

		[SqlField]
		public int att_attribute_id
		{
			get{return m_att_attribute_id;}
			set
			{
				m_att_attribute_id = value;
				SetProp("att_attribute_id");
			}
		}

        [SqlField]
        public int att_entity_type_id
        {
            get { return m_att_entity_type_id; }
            set
            {
                m_att_entity_type_id = value;
                SetProp("att_entity_type_id");
            }
        }

		[SqlField]
		public bool is_active
		{
            get { return m_is_active; }
            set
            {
                m_is_active = value;
                SetProp("is_active");
            }
		}

		[SqlField]
		public bool is_system
		{
            get { return m_is_system; }
            set
            {
                m_is_system = value;
                SetProp("is_system");
            }
		}

		#endregion

		#region Construction

		public att_entity_attribute()
		{
		}

		#endregion

		#region CRUD

        /// <summary>
        /// Fingerprints the whole table: each row's BINARY_CHECKSUM is cast to BIGINT, multiplied
        /// by 0x10000, averaged and returned as NVARCHAR(32). WITH (nolock) lets the read include
        /// uncommitted rows. On an empty table AVG yields NULL, which comes back as DBNull and is
        /// turned into the literal string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[att_entity_attribute] WITH (nolock)";

			aTran.Cmd.CommandText = sCommand;
			aTran.Cmd.CommandType = CommandType.Text;
			object oHash = aTran.Cmd.ExecuteScalar();

			if( DBNull.Value == oHash )
				return "null";

			return (string)oHash;
		}


		/// <summary>
		/// Creates an instance of Entity from an array of object values
		/// </summary>
		/// <param name="aValues">Object values of this Entity</param>
		protected static att_entity_attribute ObjectFactory(object[] aValues)
		{
			// Reads the values strictly by position 0 to 5 with direct casts, so a DBNull or a
			// value of another type in any slot throws InvalidCastException. Because the
			// properties are used, SetProp runs for every column.
			return new att_entity_attribute
			{
			    att_entity_attribute_id = (int)aValues[0],
			    system_entity_id = (int)aValues[1],
			    att_attribute_id = (int)aValues[2],
			    att_entity_type_id = (int)aValues[3],
			    is_active = (bool)aValues[4],
			    is_system = (bool)aValues[5]
			};
		}

		/// <summary>
		/// Binds member fields to stored procedure params
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			//Bind Params must be called with parameters in the same order
			//as defined by the stored procedure.
			EntityBase.BindParam(aTran, "@att_entity_attribute_id", DbType.Int32, 0);
			// Size 0 is passed for every parameter here, as all six are fixed-width Int32 or
			// Boolean.
			EntityBase.BindParam(aTran, "@system_entity_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@att_attribute_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@att_entity_type_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@is_active", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@is_system", DbType.Boolean, 0);
		}

		/// <summary>
		/// Marshals Member fields to stored procedure parameters
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Marshal(Transaction aTran)
		{
			//Marshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Marshal(aTran, 0, att_entity_attribute_id);
			// The index given to Marshal is the parameter position created by BindParams, e.g.
			// index 1 is @system_entity_id.
			base.Marshal(aTran, 1, system_entity_id);
			base.Marshal(aTran, 2, att_attribute_id);
            base.Marshal(aTran, 3, att_entity_type_id);
			base.Marshal(aTran, 4, is_active);
			base.Marshal(aTran, 5, is_system);
		}

		/// <summary>
		/// Unmarshals stored procedure parameters to member fields
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Unmarshal(Transaction aTran)
		{
			//Unmarshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Unmarshal(aTran, ref m_att_entity_attribute_id, 0);
			base.Unmarshal(aTran, ref m_system_entity_id, 1);
			base.Unmarshal(aTran, ref m_att_attribute_id, 2);
            base.Unmarshal(aTran, ref m_att_entity_type_id, 3);
			base.Unmarshal(aTran, ref m_is_active, 4);
			base.Unmarshal(aTran, ref m_is_system, 5);
		}

		/// <summary>
		/// Retrieves all att_entity_attribute records
		/// </summary>
		/// <param name="aTran">Transaction</param>
		public static att_entity_attribute[] RetrieveAll(Transaction aTran)
		{
			// A new command replaces whatever aTran.Cmd held before, so any earlier command on
			// this transaction is no longer reachable through Cmd.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<att_entity_attribute>.Namespace, Entity<att_entity_attribute>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion

		#region Custom CRUD

        public static int CreateEntityAttribute(Transaction tran, int entityTypeId, int entityId, int attributeId)
        {
            // Forwards with true for both isDefault and isActive.
            return CreateEntityAttribute(tran, entityTypeId, entityId, attributeId, true, true);

        }

        
        public static int CreateEntityAttribute(Transaction tran, int entityTypeId, int entityId, int attributeId, bool isDefault, bool isActive)
        {
            att_entity_attribute entity = new att_entity_attribute();

            entity.system_entity_id = entityId;
            entity.att_attribute_id = attributeId;
            entity.att_entity_type_id = entityTypeId;
            entity.is_active = isActive;
            // The id returned below is whatever att_entity_attribute_id holds after Create;
            // is_system is never set here, so it stays false.
            entity.Create(tran);

            return entity.att_entity_attribute_id;
        }

        public static int CreateEntityAttribute(Transaction tran, int entityTypeId, int? entityId, int attributeId, bool isActive)
        {
            // A null entityId throws before any object is built or any database call is made.
            if (!entityId.HasValue)
                throw new ArgumentNullException();
            att_entity_attribute currentEntity = new att_entity_attribute();

            currentEntity.system_entity_id = entityId.Value;
            currentEntity.att_attribute_id = attributeId;
            currentEntity.att_entity_type_id = entityTypeId;
            currentEntity.is_active = isActive;
            currentEntity.Create(tran);

            return currentEntity.att_entity_attribute_id;
        }

        /// <summary>
        /// Lists the attributes linked to one entity type with their name, description and flags.
        /// The LEFT JOIN keeps attributes that have no description row, giving a null description;
        /// the INNER JOINs drop rows missing a type or a name. A null entityType is sent as an
        /// empty string, so it matches only a type whose name is empty.
        /// </summary>
        public static DataTable GetEntityAttributeDetailsForEntityType(Transaction tran, string entityType)
        {

            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            string whereClause = "WHERE aet.type_name = @entityType";
            
            da.SelectCommand.CommandText = "SELECT     an.attribute_name, aa.att_attribute_id, aa.identifier, adesc.description,aa.is_system, aa.is_active, aa.short_identifier " +
                "FROM       [dbo].[att_attribute] aa INNER JOIN [dbo].[att_entity_attribute] aea ON aa.att_attribute_id = aea.att_attribute_id " +
                "INNER JOIN [dbo].[att_entity_type] aet ON aea.att_entity_type_id = aet.att_entity_type_id " +
                "LEFT JOIN [dbo].[att_description] adesc ON aa.description_id = adesc.description_id " +
                "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id" + " " + whereClause;
            DbParameter typeParam = da.SelectCommand.CreateParameter();
            typeParam.ParameterName = "@entityType";
            typeParam.Value = entityType ?? string.Empty;
            da.SelectCommand.Parameters.Add(typeParam);
               
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
            
        }

        public static int GetEntityAttributeID(Transaction tran, string entityType, int entityId, int attributeId)
        {
            att_entity_attribute entAttribute = new att_entity_attribute();
            ClauseBuilder clauseBuilder = new ClauseBuilder(entAttribute);
            Clause[] condition = new Clause[3];
            // entityId and attributeId are ints, so formatting them into the clause text needs no
            // quoting.
            condition[0].Data = string.Format("system_entity_id={0}",entityId);
            condition[1].Data = string.Format("att_attribute_id={0}",attributeId);
            // Single quotes are doubled so the type name stays inside the N'...' literal, e.g.
            // O'Neil becomes N'O''Neil'; a null name becomes an empty string.
            condition[2].Data = string.Format("att_entity_type_id IN (SELECT att_entity_type_id FROM [dbo].[att_entity_type] WHERE type_name = N'{0}')", (entityType ?? string.Empty).Replace("'", "''"));
            Clause clause = ClauseOperator.AND(condition);
            att_entity_attribute[] attributes = entAttribute.LookupWhere(tran, clause);
            // Takes the first match; if no row matches, indexing the empty array throws
            // IndexOutOfRangeException.
            return attributes[0].att_entity_attribute_id;

        }

        /// <summary>
        /// Runs Lookup on an object whose key_id is set to id and calls Delete only when at least
        /// one row came back, so an unknown id does nothing.
        /// </summary>
        public static void RemoveEntityAttribute(Transaction tran, int id)
        {
            att_entity_attribute att = new att_entity_attribute();
            att.key_id = id;
            att_entity_attribute[] entities = att.Lookup(tran);
            if (entities.Length > 0)
                att.Delete(tran);
        }

        /// <summary>
        /// Returns objects carrying only att_entity_attribute_id; every other field keeps its
        /// default, 0 or false. No matching rows give an empty array.
        /// </summary>
        public static att_entity_attribute[] GetEntityAttributesForAttribute(Transaction tran, int attributeId)
        {
            List<att_entity_attribute> result = new List<att_entity_attribute>();
            DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            // The table is named without the [dbo] schema prefix used elsewhere here, so it
            // resolves through the connection's default schema.
            adapter.SelectCommand.CommandText = string.Format("SELECT att_entity_attribute_id from att_entity_attribute where att_attribute_id = {0}", attributeId);
            DataTable resultTable = new DataTable();
            adapter.Fill(resultTable);
            foreach (DataRow row in resultTable.Rows)
            {
                att_entity_attribute attribute = new att_entity_attribute();
                attribute.att_entity_attribute_id = (int)row["att_entity_attribute_id"];
                result.Add(attribute);
            }
            return result.ToArray();
        }

		#endregion
	}
}
