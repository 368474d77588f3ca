/*
 * Maps rows of the att_attribute table to objects and back, and adds the queries and workflows
 * that attributes need. The static constructor registers the table's script codes with the
 * Entity<att_attribute> base class. ObjectFactory, BindParams, Marshal and Unmarshal share one
 * column order, numbered 0 to 11. The query helpers fill DataTables by joining attributes to their
 * name, type, culture, datum, description and entity-link tables. SynchroniseAttribute finds an
 * existing attribute under a parent, then routes to CreateAttibute when none matches or to
 * UpdateAttribute when one does. RemoveAttribute and DeleteAttributes remove attributes, entity
 * links and child attributes in an order that clears dependent rows first.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// The persistence class for the att_attribute entity.
    /// </summary>
    [Serializable()]
    public class att_attribute : Entity<att_attribute>
    {
        # region Static constructor
        /// <summary>
        /// Sets the base class's shared static settings before any member of att_attribute is used.
        /// The hex values are script codes, and RetrieveAll below resolves RetrieveAllSQL together
        /// with Namespace through SqlScripts.Singleton.GetSqlScript.
        /// </summary>
        static att_attribute()
        {
            Entity<att_attribute>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<att_attribute>.CreateSQL = 0x520101;
            Entity<att_attribute>.RetrieveSQL = 0x520201;
            Entity<att_attribute>.RetrieveAllSQL = 0x520301;
            Entity<att_attribute>.RetrieveByValAndSQL = 0x520302;
            Entity<att_attribute>.RetrieveByValOrSQL = 0x520303;
            Entity<att_attribute>.UpdateSQL = 0x520401;
            Entity<att_attribute>.DeleteSQL = 0x520501;
        }
        # endregion

        # region Primary Key
        /// <summary>
        /// The value of the primary key.
        /// </summary>
        public override int key_id
        {
            // Routes the base class's generic key to att_attribute_id, so reading or writing
            // key_id goes through the att_attribute_id setter and its SetProp call.
            get { return this.att_attribute_id; }
            set { this.att_attribute_id = value; }
        }
        #endregion

        #region Declarations

        /// <summary>
        /// The backing fields below follow the same order as the SQL ordinals 0 to 11 that
        /// ObjectFactory, BindParams, Marshal and Unmarshal use.
        /// </summary>
        private int m_att_attribute_id;
        private int m_att_type_id;
        private int m_att_name_id;
        private int m_att_datum_id;
        private int m_att_culture_id;
        /// <summary>
        /// Null when the attribute has no parent attribute, matching a database NULL in ordinal 5.
        /// </summary>
        private int? m_att_parent_attribute_id = null;
        private bool m_is_system;
        private bool m_is_active;
        private string m_identifier;
        /// <summary>
        /// Null when no description row is linked, matching a database NULL in ordinal 9.
        /// </summary>
        private int? m_description_id = null;
        private string m_short_identifier;
        private bool m_is_modified;

        # endregion

        #region Public Properties

        [SqlField()]
        public int att_attribute_id
        {
            get { return m_att_attribute_id; }
            // Each setter stores the value and then passes the column name to SetProp. Code in
            // this class that writes an m_ field directly skips that call.
            set { m_att_attribute_id = value; SetProp("att_attribute_id"); }
        }

        [SqlField()]
        public int att_type_id
        {
            get { return m_att_type_id; }
            set { m_att_type_id = value; SetProp("att_type_id"); }
        }

        [SqlField()]
        public int att_name_id
        {
            get { return m_att_name_id; }
            set { m_att_name_id = value; SetProp("att_name_id"); }
        }

        [SqlField()]
        public int att_datum_id
        {
            get { return m_att_datum_id; }
            set { m_att_datum_id = value; SetProp("att_datum_id"); }
        }

        [SqlField()]
        public int att_culture_id
        {
            get { return m_att_culture_id; }
            set { m_att_culture_id = value; SetProp("att_culture_id"); }
        }

        [SqlField()]
        public int? att_parent_attribute_id
        {
            get { return m_att_parent_attribute_id; }
            set { m_att_parent_attribute_id = value; SetProp("att_parent_attribute_id"); }
        }

        [SqlField()]
        public bool is_system
        {
            get { return m_is_system; }
            set { m_is_system = value; SetProp("is_system"); }
        }

        [SqlField()]
        public bool is_active
        {
            get { return m_is_active; }
            set { m_is_active = value; SetProp("is_active"); }
        }

        [SqlField()]
        public string identifier
        {
            get { return m_identifier; }
            set { m_identifier = value; SetProp("identifier"); }
        }

        [SqlField()]
        public int? description_id
        {
            get { return m_description_id; }
            set { m_description_id = value; SetProp("description_id"); }
        }

        [SqlField()]
        public string short_identifier
        {
            get { return m_short_identifier; }
            set { m_short_identifier = value; SetProp("short_identifier"); }
        }

        [SqlField()]
        public bool is_modified
        {
            get { return m_is_modified; }
            set { m_is_modified = value; SetProp("is_modified"); }
        }
        # endregion

        #region Construction

        /// <summary>
        /// Initialises a new instance of the att_attribute class.
        /// </summary>
        public att_attribute()
        { }


        # endregion

        # region Methods
        
        /// <summary>
        /// Return a checksum hash for the att_attribute table.
        /// </summary>
        /// <param name="aTran">The transaction to execute against</param>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            // BINARY_CHECKSUM(*) gives one value per row, and each is widened to BIGINT and
            // multiplied by 0x10000 before averaging. For example, two rows with checksums 1 and 3
            // give 65536 and 196608, which average to 131072 and come back as the text "131072".
            String md5sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[att_attribute] WITH (nolock)";


            aTran.Cmd.CommandText = md5sql;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields NULL, so an empty table returns the literal text
            // "null" instead of failing the string cast.
            if (DBNull.Value == result)
                return @"null";

            return (string)result;
        }

        /// <summary>
        /// Gets an instance of the att_attribute class from values contained in
        /// the row.
        /// </summary> 
        /// <param name="aValues">The array containing the row data.</param>
        /// <returns>An initialised instance of the att_attribute class.</returns>
        protected static att_attribute ObjectFactory(object[] aValues)
        {
            // The positions in aValues must follow the declared column order. Only positions 5 and
            // 9 are checked for DBNull. A DBNull in any other position makes its cast throw an
            // InvalidCastException.
            att_attribute lTemp = new att_attribute();
            lTemp.att_attribute_id = (int)aValues[0];
            lTemp.att_type_id = (int)aValues[1];
            lTemp.att_name_id = (int)aValues[2];
            lTemp.att_datum_id = (int)aValues[3];
            lTemp.att_culture_id = (int)aValues[4];
            lTemp.att_parent_attribute_id = (aValues[5] != DBNull.Value) ? (int?)aValues[5] : null;
            lTemp.is_system = (bool)aValues[6];
            lTemp.is_active = (bool)aValues[7];
            lTemp.identifier = (string)aValues[8];
            lTemp.description_id = (aValues[9] != DBNull.Value) ? (int?)aValues[9] : null;
            lTemp.short_identifier = (string)aValues[10];
            lTemp.is_modified = (bool)aValues[11];
            return lTemp;
        }

        /// <summary>
        /// Binds the command parameters for the sql fields.
        /// </summary> 
        /// <param name="aTran">The transaction in which these commands will execute.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Parameter names and order must match the @ placeholders in the registered scripts.
            // Integer and boolean parameters are given size 0, and the two string columns are
            // given 128.
            BindParam(aTran, "@att_attribute_id", DbType.Int32, 0);
            BindParam(aTran, "@att_type_id", DbType.Int32, 0);
            BindParam(aTran, "@att_name_id", DbType.Int32, 0);
            BindParam(aTran, "@att_datum_id", DbType.Int32, 0);
            BindParam(aTran, "@att_culture_id", DbType.Int32, 0);
            BindParam(aTran, "@att_parent_attribute_id", DbType.Int32, 0);
            BindParam(aTran, "@is_system", DbType.Boolean, 0);
            BindParam(aTran, "@is_active", DbType.Boolean, 0);
            BindParam(aTran, "@identifier", DbType.String, 128);
            BindParam(aTran, "@description_id", DbType.Int32, 0);
            BindParam(aTran, "@short_identifier", DbType.String, 128);
            BindParam(aTran, "@is_modified", DbType.Boolean, 0);
        }

        /// <summary>
        /// Marshals data from the instance to the persistent store.
        /// </summary> 
        /// <param name="aTran">The transaction in which these commands will execute.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Each ordinal is the position of the parameter bound in BindParams, so the two lists
            // must stay in the same order.
            Marshal(aTran, 0, this.att_attribute_id);
            Marshal(aTran, 1, this.att_type_id);
            Marshal(aTran, 2, this.att_name_id);
            Marshal(aTran, 3, this.att_datum_id);
            Marshal(aTran, 4, this.att_culture_id);
            Marshal(aTran, 5, this.att_parent_attribute_id);
            Marshal(aTran, 6, this.is_system);
            Marshal(aTran, 7, this.is_active);
            Marshal(aTran, 8, this.identifier);
            Marshal(aTran, 9, this.description_id);
            Marshal(aTran, 10, this.short_identifier);
            Marshal(aTran, 11, this.is_modified);
        }

        /// <summary>
        /// Unmarshals entity data from the persistent store to the instance.
        /// </summary>
        /// <param name="aTran">The transaction in which these commands will execute.</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Reads into the backing fields by reference and does not call the property setters,
            // so SetProp is not invoked while loading.
            Unmarshal(aTran, ref m_att_attribute_id, 0);
            Unmarshal(aTran, ref m_att_type_id, 1);
            Unmarshal(aTran, ref m_att_name_id, 2);
            Unmarshal(aTran, ref m_att_datum_id, 3);
            Unmarshal(aTran, ref m_att_culture_id, 4);
            Unmarshal(aTran, ref m_att_parent_attribute_id, 5);
            Unmarshal(aTran, ref m_is_system, 6);
            Unmarshal(aTran, ref m_is_active, 7);
            Unmarshal(aTran, ref m_identifier, 8);
            Unmarshal(aTran, ref m_description_id, 9);
            Unmarshal(aTran, ref m_short_identifier, 10);
            Unmarshal(aTran, ref m_is_modified, 11);
        }

        /// <summary>
        /// Retrieves all instances of the current type.
        /// </summary>
        /// <param name="aTran">The transaction in which these commands will execute.</param>
        /// <returns>An array all instances of the current type, if any.</returns>
        public static new att_attribute[] RetrieveAll(Transaction aTran)
        {
            // Get the command from the transaction:
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();

            // Finish building command with the sql command:
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                  Entity<att_attribute>.Namespace, Entity<att_attribute>.RetrieveAllSQL
                );

            // The type of the operation to be performed at the provider:

            aTran.Cmd.CommandType = CommandType.Text;

            // Execute the call and bind the result
            return Entity<att_attribute>.ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Lists attributes with their display values joined in. The inner joins to culture, name
        /// and type drop any attribute whose ids match no row there. The outer joins keep
        /// attributes that have no entity link, datum or description, and leave those columns null.
        /// An attribute linked to several entities appears once per link.
        /// </summary>
        public static DataTable SelectTable(Transaction tran, string type, int entityId)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = "SELECT aa.att_attribute_id as id, aet.type_name AS entity_type, ad.hash, cast(ad.datum as nvarchar(4000)) as 'datum', ac.culture_name, an.attribute_name as 'name', at.type_name AS attribute_type, ads.description, aa.is_system, aa.is_active, aa.identifier , aa.short_identifier, aa.is_modified FROM [dbo].[att_attribute] aa INNER JOIN [dbo].[att_culture] ac ON aa.att_culture_id = ac.att_culture_id " +
                                             " INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id " +
                                             " INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id " +
                                             " left outer JOIN [dbo].[att_entity_attribute] aea ON aa.att_attribute_id = aea.att_attribute_id " +
                                             " left outer JOIN [dbo].[att_entity_type] aet ON aea.att_entity_type_id = aet.att_entity_type_id " +
                                             " left outer JOIN [dbo].[att_datum] ad ON aa.att_datum_id = ad.att_datum_id " +
                                             " left outer join [dbo].[att_description] ads on aa.description_id = ads.description_id " +
                                             " ";
            // An empty type returns every attribute, unfiltered. A null type throws when Length is
            // read. With a filter, the WHERE on aet and aea drops rows that have no entity link,
            // so the outer joins then behave like inner ones.
            if (type.Length > 0)
            {
                // The CommandText above ends with a space, so the appended WHERE joins onto it
                // with no extra separator.
                da.SelectCommand.CommandText += "where aet.type_name=@type and aea.system_entity_id=@system_entity_id";
                DbParameter param = da.SelectCommand.CreateParameter();
                param.ParameterName = "@type";
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.AnsiString;
                param.Value = type;
                da.SelectCommand.Parameters.Add(param);

                DbParameter param2 = da.SelectCommand.CreateParameter();
                param2.ParameterName = "@system_entity_id";
                param2.Direction = ParameterDirection.Input;
                param2.DbType = DbType.Int32;
                param2.Value = entityId;
                da.SelectCommand.Parameters.Add(param2);
            }

            DataTable attributeExplorerAttributesTable = new DataTable();
            da.Fill(attributeExplorerAttributesTable);
            return attributeExplorerAttributesTable;
        }

        /// <summary>
        /// Like the previous overload, except that culture is not joined and each row also carries
        /// system_entity_id and the parent attribute id.
        /// </summary>
        public static DataTable SelectTable(Transaction tran, string systemType, string attributeType)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = "SELECT aa.att_attribute_id as id, aet.type_name AS entity_type,  cast(ad.datum as nvarchar(4000)) as 'datum',  an.attribute_name as 'name',  at.type_name AS attribute_type,  ads.description,  aa.is_system,  aa.is_active,  aa.identifier ,  aa.short_identifier as 'short_identifier',  aa.is_modified,  aea.system_entity_id as 'system_entity_id', aa.att_parent_attribute_id FROM [dbo].[att_attribute] aa " +
                                             "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id " +
                                             " INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id " +
                                             " left outer JOIN [dbo].[att_entity_attribute] aea ON aa.att_attribute_id = aea.att_attribute_id " +
                                             " left outer JOIN [dbo].[att_entity_type] aet ON aea.att_entity_type_id = aet.att_entity_type_id " +
                                             " left outer JOIN [dbo].[att_datum] ad ON aa.att_datum_id = ad.att_datum_id " +
                                             " left outer join [dbo].[att_description] ads on aa.description_id = ads.description_id ";
            // attributeType is used only when systemType is non-empty. The OR keeps a row whose
            // entity type matches systemType or whose attribute type matches attributeType, for
            // example every attribute of one type across all entity types.
            if (systemType.Length > 0)
            {
                da.SelectCommand.CommandText += "where aet.type_name=@systemtype or at.type_name=@attributetype";
                DbParameter param = da.SelectCommand.CreateParameter();
                param.ParameterName = "@systemtype";
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.AnsiString;
                param.Value = systemType;
                da.SelectCommand.Parameters.Add(param);

                DbParameter param2 = da.SelectCommand.CreateParameter();
                param2.ParameterName = "@attributetype";
                param2.Direction = ParameterDirection.Input;
                param2.DbType = DbType.AnsiString;
                param2.Value = attributeType;
                da.SelectCommand.Parameters.Add(param2);
            }

            DataTable attributeExplorerAttributesTable = new DataTable();
            da.Fill(attributeExplorerAttributesTable);
            return attributeExplorerAttributesTable;
        }

        /// <summary>
        /// entityId is used as the parent attribute id, so the result holds the direct children of
        /// that attribute only. The inner joins drop children whose culture, name or type has no
        /// match.
        /// </summary>
        public static DataTable SelectChildData(Transaction tran, string type, int entityId)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = "SELECT aa.att_attribute_id as id, cast(ad.datum as nvarchar(4000)) as 'datum', ac.culture_name, an.attribute_name as 'name', at.type_name AS attribute_type, ads.description, aa.is_system, aa.is_active, aa.identifier, aa.short_identifier, aa.is_modified FROM [dbo].[att_attribute] aa INNER JOIN [dbo].[att_culture] ac ON aa.att_culture_id = ac.att_culture_id " +
                                            "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id " +
                                            "INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id " +
                                            "left outer JOIN [dbo].[att_datum] ad ON aa.att_datum_id = ad.att_datum_id " +
                                            "left outer join [dbo].[att_description] ads on aa.description_id = ads.description_id " +
                                            "where aa.att_parent_attribute_id=@parent_id";
            {
                // This block only scopes the parameter variable. The @parent_id parameter is
                // always added because the WHERE clause is always present.
                DbParameter param = da.SelectCommand.CreateParameter();
                param.ParameterName = "@parent_id";
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                param.Value = entityId;
                da.SelectCommand.Parameters.Add(param);
            }

            DataTable attributeExplorerAttributesTable = new DataTable();
            da.Fill(attributeExplorerAttributesTable);
            return attributeExplorerAttributesTable;
        }

        /// <summary>
        /// Loads the att_name row by its key with Retrieve and returns its attribute_name. Unlike
        /// the helpers below it takes a non-nullable id and has no empty-value branch.
        /// </summary>
        private string GetName(Transaction tran, int att_name_id)
        {
            att_name name = new att_name();
            name.long_key_id = att_name_id;
            name.Retrieve(tran);
            return name.attribute_name;
        }

        /// <summary>
        /// Returns null without querying when no datum id is given. Otherwise it loads the
        /// att_datum row and returns its datum.
        /// </summary>
        private object GetDatum(Transaction tran, int? att_datum_id)
        {
            att_datum datum = new att_datum();
            if (att_datum_id.HasValue)
            {
                datum.long_key_id = att_datum_id.Value;
                datum.Retrieve(tran);
                return datum.datum;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string, not null, when there is no description id.
        /// </summary>
        private string GetDescription(Transaction tran, int? description_id)
        {
            att_description description = new att_description();
            if (description_id.HasValue)
            {
                description.long_key_id = description_id.Value;
                description.Retrieve(tran);
                return description.description;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string when there is no culture id, the same convention as
        /// GetDescription.
        /// </summary>
        private string GetCulture(Transaction tran, int? att_culture_id)
        {
            att_culture culture = new att_culture();
            if (att_culture_id.HasValue)
            {
                culture.long_key_id = att_culture_id.Value;
                culture.Retrieve(tran);
                return culture.culture_name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string when there is no type id. Otherwise it loads the att_type row
        /// and returns its type_name.
        /// </summary>
        private string GetAttributeType(Transaction tran, int? att_type_id)
        {
            att_type type = new att_type();
            if (att_type_id.HasValue)
            {
                type.long_key_id = att_type_id.Value;
                type.Retrieve(tran);
                return type.type_name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds an input parameter of DbType.String, which is Unicode, whereas the SelectTable
        /// overloads use AnsiString. A null value is sent as DBNull.Value so that the provider
        /// receives a SQL NULL.
        /// </summary>
        private static void AddStringParameter(DbCommand command, string name, string value)
        {
            DbParameter param = command.CreateParameter();
            param.ParameterName = name;
            param.Direction = ParameterDirection.Input;
            param.DbType = DbType.String;
            param.Value = (object)value ?? DBNull.Value;
            command.Parameters.Add(param);
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a quoted SQL literal. For
        /// example, it's becomes it''s. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns one row per entity link between an attribute and the entity whose id is entityId
        /// and whose entity type name is entityType. The datum is inner-joined, so attributes
        /// without a matching datum row are left out. The method does not read instance state.
        /// </summary>
        public DataTable GetAttributesBySystemId(Transaction tran, string entityType, int entityId)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            // entityId is an int, so its text is digits and an optional minus sign. For example,
            // 42 produces "WHERE aea.system_entity_id = 42 AND aet.type_name = @entityType".
            string sqlClause = "WHERE aea.system_entity_id = " + entityId.ToString() + " AND aet.type_name = @entityType";
            da.SelectCommand.CommandText = "SELECT     aea.system_entity_id, aea.att_entity_attribute_id, aea.att_attribute_id, aea.att_entity_type_id, aa.identifier,aa.att_parent_attribute_id, aet.type_name, aa.att_type_id, aa.att_name_id, aa.att_datum_id,aa.att_culture_id, aa.is_system, aa.is_active, at.type_name AS Expr1, an.attribute_name, ad.datum,ac.culture_name,adesc.description,aa.att_attribute_id FROM      [dbo].[att_entity_attribute]  aea INNER JOIN [dbo].[att_attribute] aa ON aea.att_attribute_id = aa.att_attribute_id " +
                                            "INNER JOIN [dbo].[att_entity_type] aet ON aea.att_entity_type_id = aet.att_entity_type_id " +
                                            "INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id INNER JOIN [dbo].[att_culture] ac ON aa.att_culture_id = ac.att_culture_id " +
                                            "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id INNER JOIN [dbo].[att_datum] ad ON aa.att_datum_id = ad.att_datum_id" +
                                            " LEFT JOIN  [dbo].[att_description] adesc ON aa.description_id = adesc.description_id " + sqlClause;
            AddStringParameter(da.SelectCommand, "@entityType", entityType);


            DataTable attributesTable = new DataTable();
            da.Fill(attributesTable);
            return attributesTable;
        }



        /// <summary>
        /// Filters only by identifier and attribute name. The result can hold several rows, one for
        /// each entity link of a matching attribute.
        /// </summary>
        public DataTable GetAttribute(Transaction tran, string entityType, int entityId, string attributeName, string attributeIdentifier)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            string sqlClause = "WHERE aa.identifier = @attributeIdentifier AND an.attribute_name = @attributeName";
            da.SelectCommand.CommandText = "SELECT     aea.system_entity_id, aea.att_attribute_id, aea.att_entity_type_id, aa.identifier,aa.att_parent_attribute_id, aet.type_name, aa.att_type_id, aa.att_name_id, aa.att_datum_id,aa.att_culture_id, aa.is_system, aa.is_active, at.type_name AS Expr1, an.attribute_name, ad.datum,ac.culture_name,adesc.description,aa.att_attribute_id FROM      [dbo].[att_entity_attribute]  aea INNER JOIN [dbo].[att_attribute] aa ON aea.att_attribute_id = aa.att_attribute_id " +
                                            "INNER JOIN [dbo].[att_entity_type] aet ON aea.att_entity_type_id = aet.att_entity_type_id " +
                                            "INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id INNER JOIN [dbo].[att_culture] ac ON aa.att_culture_id = ac.att_culture_id " +
                                            "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id INNER JOIN [dbo].[att_datum] ad ON aa.att_datum_id = ad.att_datum_id" +
                                            " LEFT JOIN  [dbo].[att_description] adesc ON aa.description_id = adesc.description_id " + sqlClause;
            // A null identifier or name is sent as SQL NULL, and NULL never compares equal under
            // =, so such a call returns no rows.
            AddStringParameter(da.SelectCommand, "@attributeIdentifier", attributeIdentifier);
            AddStringParameter(da.SelectCommand, "@attributeName", attributeName);


            DataTable attributesTable = new DataTable();
            da.Fill(attributesTable);
            return attributesTable;
        }

        /// <summary>
        /// Returns the ids of the attributes attached to the given entity type.
        /// </summary>
        public int[] GetAttributesIDsForEntityType(Transaction tran, string EntityType)
        {
            // Collects the ids from the detail table built by att_entity_attribute. The
            // att_attribute_id column must be present and non-null in every row, or the int cast
            // throws.
            List<int> attIds = new List<int>();
            att_entity_attribute attEntityAtt = new att_entity_attribute();
            
            DataTable attEntAtts = att_entity_attribute.GetEntityAttributeDetailsForEntityType(tran, EntityType);

            foreach (DataRow row in attEntAtts.Rows)
            {
                attIds.Add((int)row["att_attribute_id"]);
            }
            return attIds.ToArray();
        }

        /// <summary>
        /// Returns the detail table from att_entity_attribute as it is, with no filtering or
        /// reshaping.
        /// </summary>
        public DataTable GetNamesForEntityType(Transaction tran, string EntityType)
        {
            att_entity_attribute attEntityAtt = new att_entity_attribute();
            DataTable attEntAtts = att_entity_attribute.GetEntityAttributeDetailsForEntityType(tran, EntityType);

            return attEntAtts;
        }


        /// <summary>
        /// Loads the attribute by its key with Retrieve and then hands the loaded object to the
        /// overload below, which assigns every out value.
        /// </summary>
        public void GetAttributeDetails(Transaction tran, int attribute_id, out string name, out string datum, out string description, out string identifier, out string type, out string culture, out int parent, out bool IsSystem, out bool IsActive, out string shortIdentifier)
        {
            name = "";
            datum = null;
            description = "";
            identifier = "";
            type = "";
            culture = "";
            parent = 0;
            IsSystem = false;
            IsActive = false;
            shortIdentifier = "";

            att_attribute att = new att_attribute();
            att.long_key_id = attribute_id;
            att.Retrieve(tran);
            GetAttributeDetails(tran, att, out name, out datum, out description, out identifier, out type, out culture, out parent, out IsSystem, out IsActive, out shortIdentifier);

        }

        /// <summary>
        /// The out values start at defaults and stay there when attribute is null, in which case no
        /// query runs.
        /// </summary>
        public void GetAttributeDetails(Transaction tran, att_attribute attribute, out string name, out string datum, out string description, out string identifier, out string type, out string culture, out int parent, out bool IsSystem, out bool IsActive, out string shortIdentifier)
        {
            name = "";
            datum = null;
            description = "";
            identifier = "";
            type = "";
            culture = "";
            parent = 0;
            IsSystem = false;
            IsActive = false;
            shortIdentifier = "";

            if (attribute != null)
            {
                DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
                da.SelectCommand = tran.CreateCommand();

                // att_attribute_id is an int, so it is added to the clause as a plain number.
                string sqlClause = "WHERE aa.att_attribute_id = " + attribute.att_attribute_id;
                // Datum, culture, name and type are inner-joined, so an attribute missing any of
                // these is not found and the method throws. The description is left-joined and may
                // be null.
                da.SelectCommand.CommandText =
                        "SELECT    aa.att_parent_attribute_id, aa.is_system, aa.is_active, aa.identifier,an.attribute_name, adat.datum,at.type_name, ac.culture_name, adesc.description, aa.short_identifier " +
                            "FROM      [dbo].[att_attribute] aa INNER JOIN [dbo].[att_culture] ac ON aa.att_culture_id = ac.att_culture_id " +
                            "INNER JOIN [dbo].[att_datum] adat ON aa.att_datum_id = adat.att_datum_id " +
                                "LEFT JOIN [dbo].[att_description] adesc ON aa.description_id = adesc.description_id " +
                            "INNER JOIN [dbo].[att_name] an ON aa.att_name_id = an.att_name_id " +
                                "INNER JOIN [dbo].[att_type] at ON aa.att_type_id = at.att_type_id " + sqlClause;


                DataTable attributesTable = new DataTable();
                da.Fill(attributesTable);
                if (attributesTable.Rows.Count > 0)
                {
                    name = (string)attributesTable.Rows[0]["attribute_name"];
                    object datum2 = attributesTable.Rows[0]["datum"];
                    // A DBNull datum becomes an empty string when ToString is called, so an empty
                    // or missing datum leaves datum as null rather than "".
                    if (datum2 != null && !string.IsNullOrEmpty(datum2.ToString()))
                    {
                        datum = datum2.ToString();
                    }

                    // ToString turns a DBNull description or identifier into an empty string.
                    description = attributesTable.Rows[0]["description"].ToString();
                    identifier = attributesTable.Rows[0]["identifier"].ToString();
                    type =  (string)attributesTable.Rows[0]["type_name"];
                    culture =  (string)attributesTable.Rows[0]["culture_name"];

                    string parentStr = attributesTable.Rows[0]["att_parent_attribute_id"].ToString();
                    // When there is no parent, the attribute's own id is reported as its parent.
                    // For example, attribute 7 with no parent gives parent 7, and with parent 3 it
                    // gives 3.
                    if (string.IsNullOrEmpty(parentStr))
                    {
                        parent = attribute.att_attribute_id;
                    }
                    else
                    {
                        parent = Convert.ToInt32(parentStr);
                    }
                    
                    
                    IsSystem = (bool)attributesTable.Rows[0]["is_system"];
                    IsActive = (bool)attributesTable.Rows[0]["is_active"];
                    shortIdentifier = attributesTable.Rows[0]["short_identifier"].ToString();
                }
                else
                {
                    // Reached when the attribute has no row that passes every inner join above.
                    throw new Exception("Attribute not found");
                }
            }
        }

        /// <summary>
        /// Finds the asm_rule whose identifier equals entityID and returns the first match's id. It
        /// throws when there is no match.
        /// </summary>
        private static int GetRuleID(Transaction tran, string entityID)
        {
            asm_rule ruleEntity = new asm_rule();
            ClauseBuilder builder = new ClauseBuilder(ruleEntity);
            Clause clause = builder.MakeClause("identifier", "=", entityID);
            asm_rule[] ruleEntities = ruleEntity.LookupWhere(tran, clause);
            if (ruleEntities.Length > 0)
            {
                return ruleEntities[0].rule_id;
            }
            else
            {
                throw new Exception("Parent rule not found");
            }
        }

        /// <summary>
        /// Looks up an asm_rule_group by identifier and returns the first match's id.
        /// </summary>
        private static int GetGroupID(Transaction tran, string entityID)
        {
            asm_rule_group groupEntity = new asm_rule_group();
            ClauseBuilder builder = new ClauseBuilder(groupEntity);
            Clause clause = builder.MakeClause("identifier", "=", entityID);
            asm_rule_group[] groupEntities = groupEntity.LookupWhere(tran, clause);
            if (groupEntities.Length > 0)
            {
                return groupEntities[0].rule_group_id;
            }
            else
            {
                throw new Exception("Parent module not found");
            }
        }

        /// <summary>
        /// Looks up an asm_rule_module by identifier and returns the first match's id.
        /// </summary>
        private static int GetModuleID(Transaction tran, string entityID)
        {
            asm_rule_module moduleEntity = new asm_rule_module();
            ClauseBuilder builder = new ClauseBuilder(moduleEntity);
            Clause clause = builder.MakeClause("identifier", "=", entityID);
            asm_rule_module[] moduleEntities = moduleEntity.LookupWhere(tran, clause);
            if (moduleEntities.Length > 0)
            {
                return moduleEntities[0].rule_module_id;
            }
            else
            {
                throw new Exception("Parent module not found");
            }
        }

        /// <summary>
        /// Upper-cases the identifier before the lookup, because CreateAttibute stores identifiers
        /// in upper case.
        /// </summary>
        private static int GetAttributeID(Transaction tran, string entityID)
        {
            att_attribute attEntity = new att_attribute();
            ClauseBuilder builder = new ClauseBuilder(attEntity);
            Clause clause = builder.MakeClause("identifier", "=", entityID.ToUpper());
            att_attribute[] attEntities = attEntity.LookupWhere(tran, clause);
            if (attEntities.Length > 0)
            {
                return attEntities[0].att_attribute_id;
            }
            else
            {
                throw new Exception("Parent attribute not found");
            }
        }

        /// <summary>
        /// Matches application groups by their name column, not by an identifier.
        /// </summary>
        private static int GetApplicationGroupID(Transaction tran, string entityID)
        {
            asm_application_group appGroup = new asm_application_group();
            ClauseBuilder builder = new ClauseBuilder(appGroup);
            Clause clause = builder.MakeClause("name", "=", entityID);
            asm_application_group[] appEntities = appGroup.LookupWhere(tran, clause);
            if (appEntities.Length > 0)
            {
                return appEntities[0].application_group_id;
            }
            else
            {
                throw new Exception("Application Group not found");
            }
        }

        /// <summary>
        /// Matches applications by product_name.
        /// </summary>
        private static int GetApplicationID(Transaction tran, string entityID)
        {
            asm_application app = new asm_application();
            ClauseBuilder builder = new ClauseBuilder(app);
            Clause clause = builder.MakeClause("product_name", "=", entityID);
            asm_application[] appEntities = app.LookupWhere(tran, clause);
            if (appEntities.Length > 0)
            {
                return appEntities[0].application_id;
            }
            else
            {
                throw new Exception("Application not found");
            }
        }

        /// <summary>
        /// Converts a parent type and its textual identifier into the numeric id of the parent row.
        /// The type strings are matched exactly and are case-sensitive, so "Rule" matches no case.
        /// </summary>
        public static int GetEntityAttributeID(Transaction tran, string entityType, string entityIdentifier)
        {
            att_entity_attribute entityAttribute = new att_entity_attribute();
            // int.MaxValue marks "no case matched". Each lookup either returns an id or throws, so
            // the value survives only when the type is not one of the six listed.
            int entityId = int.MaxValue;
            switch (entityType)
            {
                case "rule":
                    entityId = GetRuleID(tran, entityIdentifier);
                    break;
                case "group":
                    entityId = GetGroupID(tran, entityIdentifier);
                    break;
                case "module":
                    entityId = GetModuleID(tran, entityIdentifier);
                    break;
                case "attribute":
                    entityId = GetAttributeID(tran, entityIdentifier);
                    break;
                case "applicationgroup":
                    entityId = GetApplicationGroupID(tran, entityIdentifier);
                    break;
                case "application":
                    entityId = GetApplicationID(tran, entityIdentifier);
                    break;
                default: break;
            }
            if (entityId == int.MaxValue)
            {
                throw new Exception("Faulty implementation");
            }
            return entityId;
        }

        /// <summary>
        /// Resolves the parent's identifier to its id with GetEntityAttributeID, then calls the
        /// full overload. Note that description moves to follow identifier in that call.
        /// </summary>
        public static int CreateAttibute(Transaction tran, string parentType, string parentIdentifier, string attType, object value, string identifier, bool isSystem, bool isActive, string description, string id, string name)
        {
            int entityId = GetEntityAttributeID(tran, parentType, parentIdentifier);
            return CreateAttibute(tran, parentType, entityId, attType, value, identifier, description, isSystem, isActive, id, name);
        }

        /// <summary>
        /// Differs from the overload it calls only in where description sits among the parameters.
        /// The string and bool types keep the two signatures distinct.
        /// </summary>
        public static int CreateAttibute(Transaction tran, string parentType, int parentId, string attType, object value, string identifier, bool isSystem, bool isActive, string description, string id, string name)
        {
            return CreateAttibute(tran, parentType, parentId, attType, value, identifier, description, isSystem, isActive, id, name);
        }

        public static int CreateAttibute(Transaction tran, string parentType, int parentId, string attType, object value, string identifier, string description, bool isSystem, bool isActive, string id, string name)
        {
            
            // Resolves the ids for the name, the parent entity type, the attribute type and the
            // fixed culture "EN-GB" before anything is written.
            int nameId = att_name.GetAttributeNameID(tran, name);
            int parentEntityId = att_entity_type.GetEntityTypeID(tran, parentType);
            int typeId = att_type.GetAttributeTypeID(tran, attType);
            int cultureId = att_culture.GetCultureID(tran, "EN-GB"); //gb english by default

            att_attribute attribute;
            attribute = new att_attribute();
            attribute.att_name_id = nameId;
            attribute.att_type_id = typeId;
            attribute.att_culture_id = cultureId;
            // Identifiers are stored in upper case, which GetAttributeID and SynchroniseAttribute
            // rely on for matching. A null identifier throws here.
            attribute.identifier = identifier.ToUpper();
            // Writes the backing fields directly, so SetProp is not called for is_system and
            // is_active.
            attribute.m_is_system = isSystem;
            attribute.m_is_active = isActive;
            attribute.short_identifier = id;
            attribute.is_modified = false;

            // A non-null value is stored as text through its ToString. A null value uses the datum
            // id that GetAttributeDatumID returns for an empty string.
            if (value != null)
            {
                attribute.att_datum_id = att_datum.GetAttributeDatumID(tran, value.ToString());
            }
            else
            {
                //get the id corresponding to a null value in both the content and datum tables
                attribute.att_datum_id = att_datum.GetAttributeDatumID(tran, "");
            }

            // A description row is added only for a non-empty description. Otherwise
            // description_id stays null.
            if (!string.IsNullOrEmpty(description))
            {
                att_description descriptionEntity = att_description.AddDescription(tran, description);
                attribute.description_id = descriptionEntity.description_id;
            }

            // A child of another attribute is tied to its parent through att_parent_attribute_id
            // and gets no entity link.
            if (parentType == "attribute") //put this in for savepoint child attributes
            {
                attribute.m_att_parent_attribute_id = parentId;
            }

            // Create must run before the entity link is made, because the link reads
            // att_attribute_id from the object once Create has returned.
            attribute.Create(tran);

            if (parentType != "attribute")
            {
                // Links the new attribute to its parent entity. parentEntityId is the entity
                // type's id and parentId is the parent row's id.
                att_entity_attribute.CreateEntityAttribute(tran, parentEntityId, parentId, attribute.att_attribute_id);
            }

            return attribute.att_attribute_id;
        }

        /// <summary>
        /// A DBNull value becomes "" through ToString. A column name missing from the row makes the
        /// DataRow indexer throw.
        /// </summary>
        private static string GetStringFromDB(DataRow row, string column)
        {
            string res = "";
            if (row[column] != null)
            {
                res = row[column].ToString();
            }
            return res;
        }

        /// <summary>
        /// Passes isUserModified as false and takes the attribute type from the row's own
        /// attribute_type column, so this overload never changes the type.
        /// </summary>
        public static int UpdateAttribute(Transaction tran, DataRow row, object value, bool isSystem, bool isActive, string descriptionText, string id)
        {
            return UpdateAttribute(tran, row, value, isSystem, isActive, descriptionText, id, false, GetStringFromDB(row, "attribute_type"));
        }

        /// <summary>
        /// Rebuilds the entity from the row, so the row must carry every column read below,
        /// including description_id, att_datum_id, datum and attribute_type. anyChanges records
        /// whether the attribute row itself needs an Update.
        /// </summary>
        public static int UpdateAttribute(Transaction tran, DataRow row, object value, bool isSystem, bool isActive, string descriptionText, string id, bool isUserModified, string attributeType)
        {
            att_attribute attEntity = new att_attribute();
            attEntity.att_attribute_id = (int)row["att_attribute_id"];
            attEntity.att_type_id = (int)row["att_type_id"];
            attEntity.att_name_id = (int)row["att_name_id"];
            attEntity.att_culture_id = (int)row["att_culture_id"];
            attEntity.m_is_system = (bool)row["is_system"];
            attEntity.m_is_active = (bool)row["is_active"];
            attEntity.is_modified = (bool)row["is_modified"];
            attEntity.short_identifier = GetStringFromDB(row, "short_identifier");
            attEntity.identifier = GetStringFromDB(row, "identifier");
            if (row["att_parent_attribute_id"] != DBNull.Value)
            {
                attEntity.att_parent_attribute_id = (int?)row["att_parent_attribute_id"];
            }
            object description_id = row["description_id"];
            object att_datum_id = row["att_datum_id"];

            object datum = row["datum"];

            string prevType = GetStringFromDB(row, "attribute_type");

            bool anyChanges = false;

            // Any difference in the flags, the short identifier, the modified marker or the type
            // name applies all four values. The type id is looked up again only when the name
            // differs.
            if (attEntity.m_is_system != isSystem || attEntity.m_is_active != isActive || attEntity.short_identifier != id || attEntity.is_modified != isUserModified || prevType != attributeType)
            {
                attEntity.m_is_system = isSystem;
                attEntity.m_is_active = isActive;
                attEntity.is_modified = isUserModified;
                attEntity.short_identifier = id;

                if (prevType != attributeType)
                {
                    attEntity.att_type_id = att_type.GetAttributeTypeID(tran, attributeType);
                }
                anyChanges = true;
            }

            // The datum is compared by id. For example, when the row's att_datum_id is 12 and the
            // new value's text resolves to 12, no change is marked. When it resolves to 15, the id
            // becomes 15 and Update runs.
            if (value != null)
            {
                int datumId = att_datum.GetAttributeDatumID(tran, value.ToString());

                if (att_datum_id != null && att_datum_id != DBNull.Value)
                {
                    if (datumId != (int)att_datum_id)
                    {
                        attEntity.att_datum_id = datumId;
                        anyChanges = true;
                    }
                    else
                    {
                        attEntity.att_datum_id = (int)att_datum_id;
                    }
                }
                else
                {
                    attEntity.att_datum_id = datumId;
                    anyChanges = true;
                }
            }

            // An existing description row is updated in place, which leaves the attribute row
            // unchanged. A new description row is created, and its id is linked to the attribute,
            // which does need an Update.
            if (!string.IsNullOrEmpty(descriptionText))
            {
                att_description descEntity = new att_description();
                descEntity.description = descriptionText;

                if (description_id != null && description_id != DBNull.Value)
                {
                    descEntity.description_id = (int)description_id;
                    descEntity.Update(tran);
                }
                else
                {
                    descEntity.Create(tran);
                    attEntity.description_id = descEntity.description_id;
                    anyChanges = true;
                }
            }

            // The attribute row is written only when something on it changed, which avoids an
            // Update when only the description text changed.
            if (anyChanges)
            {
                attEntity.Update(tran);
            }

            return attEntity.att_attribute_id;
        }

        /// <summary>
        /// Forwards with identifier and description set to null. The next overload then treats the
        /// identifier as an empty string.
        /// </summary>
        public static int SynchroniseAttribute(Transaction tran, string parentType, string parentIdentifier, string attributeName, string attributeType, object value, bool isSystem, bool isActive, string shortId)
        {
            return SynchroniseAttribute(tran, parentType, parentIdentifier, attributeName, attributeType, value, isSystem, isActive, null, null, shortId);
        }

        /// <summary>
        /// Resolves the parent identifier to its row id, which throws for unknown types or missing
        /// parents, then synchronises against that id.
        /// </summary>
        public static int SynchroniseAttribute(Transaction tran, string parentType, string parentIdentifier, string name, string attributeType, object value, bool isSystem, bool isActive, string identifier, string description, string shortID)
        {
            int parentEntityId = GetEntityAttributeID(tran, parentType, parentIdentifier);
            return SynchroniseAttribute(tran, parentType, parentEntityId, name, attributeType, value, isSystem, isActive, identifier, description, shortID);
        }

        /// <summary>
        /// Upserts one attribute under a parent: a resource query looks for a match, then the
        /// method either creates the attribute or updates the first row returned.
        /// </summary>
        public static int SynchroniseAttribute(Transaction tran, string parentType, int parentId, string name, string attributeType, object value, bool isSystem, bool isActive, string identifier, string description, string shortID)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            // Upper-casing here matches how CreateAttibute stores identifiers, so the search and
            // any new row use the same form.
            identifier = (identifier ?? string.Empty).ToUpper();

            string sqlClause = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.att_attribute.synchronise_attribute.sql");
            // The placeholders are replaced by plain text substitution. String values have their
            // single quotes doubled first, and the parent id is inserted as a number.
            sqlClause = sqlClause.Replace("{ATTRIBUTE_TYPE_NAME}", EscapeSqlLiteral(attributeType));
            sqlClause = sqlClause.Replace("{ATTRIBUTE_IDENTIFIER}", EscapeSqlLiteral(identifier));
            sqlClause = sqlClause.Replace("{PARENT_TYPE_NAME}", EscapeSqlLiteral(parentType));
            sqlClause = sqlClause.Replace("{PARENT_ENTITY_ID}", parentId.ToString());
            da.SelectCommand.CommandText = sqlClause;

            DataTable attributeTable = new DataTable();
            da.Fill(attributeTable);

            // When no row matches, a new attribute is created. Otherwise only the first row is
            // updated, with isUserModified passed as false.
            if (attributeTable.Rows.Count == 0)
            {
                return CreateAttibute(tran, parentType, parentId, attributeType, value, identifier, description, isSystem, isActive, shortID, name);
            }
            else
            {
                return UpdateAttribute(tran, attributeTable.Rows[0], value, isSystem, isActive, description, shortID, false, attributeType);
            }
        }

        /// <summary>
        /// Returns whatever the embedded get_current_attributes script selects, with no parameters.
        /// </summary>
        public static DataTable GetCurrentAttributes(Transaction tran)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            da.SelectCommand.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.att_attribute.get_current_attributes.sql");

            DataTable attributeTable = new DataTable();
            da.Fill(attributeTable);
            return attributeTable;
        }

        public static DataTable GetCurrentAttributes(Transaction tran, Guid module_guid)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            string sqlClause = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.att_attribute.get_current_attributes_in_module.sql");
            // Guid.ToString() gives the hyphenated 36-character form, for example
            // 00000000-0000-0000-0000-000000000000, and that text replaces every {GUID}
            // placeholder in the script.
            da.SelectCommand.CommandText = sqlClause.Replace("{GUID}", module_guid.ToString());

            DataTable attributeTable = new DataTable();
            da.Fill(attributeTable);
            return attributeTable;
        }

        /// <summary>
        /// Looks the attribute up by key. Non-system attributes are deleted. System attributes are
        /// kept and only set inactive. When no row matches, reading attributes[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static void RemoveAttribute(Transaction tran, int id)
        {
            att_attribute currentAttribute = new att_attribute();
            currentAttribute.key_id = id;
            att_attribute[] attributes = currentAttribute.Lookup(tran);
            if (!attributes[0].is_system)
            {
                currentAttribute.Delete(tran);
            }
            else
            {
                currentAttribute.is_active = false;
                currentAttribute.Update(tran);
            }
        }

        /// <summary>
        /// For each attribute, deletes its entity links and then its direct children, and only
        /// after that deletes the attributes themselves, so rows that refer to an attribute are
        /// gone before it is removed. Grandchildren are not looked up.
        /// </summary>
        public static void DeleteAttributes(Transaction tran, att_attribute[] attributes)
        {
            foreach (att_attribute attribute in attributes)
            {
                att_entity_attribute[] entAtt = att_entity_attribute.GetEntityAttributesForAttribute(tran, attribute.att_attribute_id);
                Entity<att_entity_attribute>.Delete(tran, entAtt);
                Entity<att_attribute>.Delete(tran, GetChildAttributes(tran, attribute.att_attribute_id));
            }

            Entity<att_attribute>.Delete(tran, attributes);
        }
        /// <summary>
        /// Selects the ids of the direct children of attribute_id, the attribute's integer id,
        /// which goes into the SQL text as digits. The returned objects have only att_attribute_id
        /// filled in.
        /// </summary>
        private static att_attribute[] GetChildAttributes(Transaction tran, int attribute_id)
        {
          
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            string sqlClause = "SELECT  att_attribute_id " +
                                "FROM [dbo].[att_attribute] WHERE att_parent_attribute_id = " + attribute_id;
            da.SelectCommand.CommandText = sqlClause;

            DataTable dt = new DataTable();
            da.Fill(dt);

            List<att_attribute> attributes = new List<att_attribute>();

            foreach (DataRow row in dt.Rows)
            {
                att_attribute atts = new att_attribute();
                atts.att_attribute_id = (int)row["att_attribute_id"];
                attributes.Add(atts);
            }
            return attributes.ToArray();
        }
        # endregion
    }
}
