#region Using Directives
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
#endregion

namespace BriveTor.ASM.BusinessLogic
{

    /// <summary>
    /// Provides common Attribute operations.
    /// </summary>
    public class Attribute : Entity<DataLayer.EntityLayer.att_attribute>
    {
		#region Constructors

		/// <summary>
		/// Instances the class.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
        public Attribute(Transaction transaction)
            : base(transaction)
        {
        }

		/// <summary>
		/// Instances the class.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="id">The id.</param>
        public Attribute(Transaction transaction, int id)
            : base(transaction, id)
        {
        }

		#endregion
		#region Create methods

		/// <summary>
		/// Creates the specified BOLO attribute.
		/// </summary>
		/// <param name="attrib">The attribute.</param>
		/// <returns>The ID of the attribute.</returns>
        public int Create(Objects.Attribute attrib)
        {
            int AttributeId = DataLayer.EntityLayer.att_attribute.SynchroniseAttribute(
                Transaction,
                attrib.EntityType,
                attrib.EntityId,
                attrib.Name,
                attrib.AttributeType,
                attrib.Data,
                attrib.IsSystem,
                attrib.IsActive,
                attrib.Identifier,
                attrib.Description,
                attrib.LongIdentifier);

            return AttributeId;
        }

        /// <summary>
        /// Creates the specified attribute under its parent identifier.
        /// </summary>
        /// <param name="attrib">The attribute.</param>
        /// <returns>The ID of the attribute.</returns>
        public int CreateGeneric(Objects.Attribute attrib)
        {
            int AttributeId = DataLayer.EntityLayer.att_attribute.CreateAttibute(
                Transaction,
                attrib.EntityType,
                attrib.ParentIdentifier,
                attrib.AttributeType,
                attrib.Data,
                attrib.Identifier,
                attrib.IsSystem,
                attrib.IsActive,
                attrib.Description,
                attrib.Identifier,
                attrib.Name);

            return AttributeId;
        }

        /// <summary>
        /// Creates the specified list of attributes.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        /// <returns>A list of matching IDs.</returns>
        public List<int> Create(List<Objects.Attribute> attributes)
        {
            // Only successful items get an id, so on partial failure the positions in this list no
            // longer match the input list.
            List<int> AttributeIdList = new List<int>();
            BatchExceptions batchExceptions = new BatchExceptions("Failed to create some Attributes");
            foreach (Objects.Attribute attrib in attributes)
            {
             	// An ASMException in one item is recorded and the loop goes on. Any other
             	// exception stops the batch at once.
             	try
                {
                    int AttributeId = DataLayer.EntityLayer.att_attribute.SynchroniseAttribute(
                        Transaction,
                        attrib.EntityType,
                        attrib.EntityId,
                        attrib.Name,
                        attrib.AttributeType,
                        attrib.Data,
                        attrib.IsSystem,
                        attrib.IsActive,
                        attrib.Identifier,
                        attrib.Description,
                        attrib.LongIdentifier);
                    AttributeIdList.Add(AttributeId);
                }
                catch (ASMException e)
                {
                    batchExceptions.AddException(e);
                }
            }

            // Collected failures are raised only after every item has been tried, so the
            // successful writes are already in the transaction.
            batchExceptions.ThrowOnExceptions();

            return AttributeIdList;
        }

        #endregion

		#region Read methods

		/// <summary>
		/// Converts the DEL to BOL.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <returns>Attribute.</returns>
        private Objects.Attribute ConvertDEL2BOLO(DataLayer.EntityLayer.att_attribute attribute)
        {

            string Name,
                 DATA,
                 DESCRIPTION,
                 IDENTIFIER,
                 TYPE,
                 CULTURE,
                 LONGIDENTIFIER;
            int PARENTID;
            bool IssystemB,
                isactivB;

            // Only the fields returned by GetAttributeDetails are copied. Id, EntityType and
            // EntityId are left at their defaults.
            Objects.Attribute retattrib = new Objects.Attribute();
            attribute.GetAttributeDetails(Transaction, attribute, out Name, out DATA,
                out DESCRIPTION,
                out IDENTIFIER,
                out TYPE,
                out CULTURE,
                out PARENTID,
                out IssystemB,
                out isactivB,
            out LONGIDENTIFIER);
            retattrib.Name = Name;
            retattrib.Data = DATA;
            retattrib.Description = DESCRIPTION;
            retattrib.Identifier = IDENTIFIER;
            retattrib.AttributeType = TYPE;
            retattrib.Culture = CULTURE;
            retattrib.ParentId = PARENTID;
            retattrib.IsSystem = IssystemB;
            retattrib.IsActive = isactivB;
            retattrib.LongIdentifier = LONGIDENTIFIER;
            return retattrib;
                
        }

		/// <summary>
		/// Reads the attribute with the specified type and ID.
		/// </summary>
		/// <param name="entityType">Type of the attribute's parent entity (e.g. ApplicationGroup).</param>
		/// <param name="entityId">The ID of the attribute's parent entity (e.g. 2).</param>
		/// <returns>An Attribute object.</returns>
        public Objects.Attribute Read(string entityType, int entityId)
        {
            new AuthenticatedUser().GetUser(Transaction);
            DataLayer.EntityLayer.att_entity_attribute searchter = new DataLayer.EntityLayer.att_entity_attribute();
            var buildie = new DataLayer.BaseLayer.ClauseBuilder(searchter);


            // The lookup filters only on entity id. The entity type is matched in memory below,
            // one Retrieve per row.
            DataLayer.EntityLayer.att_entity_attribute[] results = searchter.LookupWhere(Transaction, buildie.MakeClause("system_entity_id","=",entityId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            if (results != null && results.Length > 0)
            {
                foreach (DataLayer.EntityLayer.att_entity_attribute result in results)
                {
                    DataLayer.EntityLayer.att_entity_type typ = new DataLayer.EntityLayer.att_entity_type { att_entity_type_id = result.att_entity_type_id };
                    typ.Retrieve(Transaction);
                    // The type name comparison is ordinal and case-sensitive. The first matching
                    // row wins, and null is returned when none match.
                    if (String.CompareOrdinal(typ.type_name, entityType) == 0)
                    {
                        DataLayer.EntityLayer.att_attribute attbut = new DataLayer.EntityLayer.att_attribute { att_attribute_id = result.att_attribute_id };
                        attbut.Retrieve(Transaction);

                        return ConvertDEL2BOLO(attbut);
                    }
                }

            }

            return null;
        }

		/// <summary>
		/// Queries the database for attributes matching the specified entity type.
		/// </summary>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityIds">The entity ids.</param>
		/// <returns>Returns a list of attributes, or an empty list if none are found.</returns>
        public List<Objects.Attribute> Read(string entityType, List<int> entityIds)
        {
            List<Objects.Attribute> attribList = new List<Objects.Attribute>();
            new AuthenticatedUser().GetUser(Transaction);

            DataLayer.EntityLayer.att_entity_attribute searchter = new DataLayer.EntityLayer.att_entity_attribute();
            var buildie = new DataLayer.BaseLayer.ClauseBuilder(searchter);

            // A null or empty id list returns the attributes of every entity, and entityType is
            // not applied in that branch.
            if (entityIds != null && entityIds.Count > 0)
            {
                var results = new List<DataLayer.EntityLayer.att_entity_attribute>();
                foreach (int i in entityIds)
                {
                    // One lookup runs per id, so an id repeated in the list gives repeated
                    // attributes.
                    results.AddRange(searchter.LookupWhere(Transaction, buildie.MakeClause("system_entity_id", "=", i.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                }
                foreach (DataLayer.EntityLayer.att_entity_attribute result in results)
                {
                    DataLayer.EntityLayer.att_attribute attrib = new DataLayer.EntityLayer.att_attribute();
                    DataLayer.EntityLayer.att_entity_type typ = new DataLayer.EntityLayer.att_entity_type { att_entity_type_id = result.att_entity_type_id};
                    typ.Retrieve(Transaction);
                    // The type filter is ordinal and case-sensitive, as in the single-id Read.
                    if(String.CompareOrdinal(typ.type_name, entityType) == 0)
                    {
                        attrib.att_attribute_id = result.att_attribute_id;
                        attrib.Retrieve(Transaction);
                        attribList.Add(ConvertDEL2BOLO(attrib));
                    }
                }
            }
            else
            {
                DataLayer.EntityLayer.att_entity_attribute[] results = DataLayer.EntityLayer.att_entity_attribute.RetrieveAll(Transaction);
                foreach (DataLayer.EntityLayer.att_entity_attribute result in results)
                {
                    DataLayer.EntityLayer.att_attribute attrib = new DataLayer.EntityLayer.att_attribute { att_attribute_id = result.att_attribute_id };
                    attrib.Retrieve(Transaction);
                    attribList.Add(ConvertDEL2BOLO(attrib));
                }
            }
        
            return attribList;
        }

		/// <summary>
		/// Gets all attributes associated with an entity type.
		/// </summary>
		/// <param name="EntityType">The entity type (e.g. ApplicationGroup).</param>
		/// <returns>A list of attributes.</returns>
        public List<Objects.Attribute> Read(string EntityType)
        {
            DataLayer.EntityLayer.att_attribute att = new DataLayer.EntityLayer.att_attribute();
            List<Objects.Attribute> attList = new List<Objects.Attribute>();
            DataTable dt = att.GetNamesForEntityType(Transaction, EntityType);

            foreach (DataRow dr in dt.Rows)
            {
                // Columns read with ToString give an empty string for DBNull, but attribute_name
                // and the two flags are cast directly and throw on DBNull.
                Objects.Attribute outatt = new Objects.Attribute
                {
                    Id = (int)dr["att_attribute_id"],
                    Description = dr["description"].ToString(),
                    Identifier = dr["identifier"].ToString(),
                    Name = (string)dr["attribute_name"],
                    IsActive = (bool)dr["is_active"],
                    IsSystem = (bool)dr["is_system"],
                    LongIdentifier = dr["short_identifier"].ToString()

                };
                attList.Add(outatt);
            }

            return attList;
        }

		/// <summary>
		/// Reads the attributes for the specified entity type and system id.
		/// </summary>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityId">The entity id.</param>
		/// <returns>Returns a list of attributes.</returns>
        public List<Objects.Attribute> ReadAttributesBySystemId(string entityType, int entityId)
        {
            DataLayer.EntityLayer.att_attribute att = new DataLayer.EntityLayer.att_attribute();
            List<Objects.Attribute> attList = new List<Objects.Attribute>();
            
			DataTable dt = att.GetAttributesBySystemId(Transaction, entityType, entityId);


            foreach (DataRow dr in dt.Rows)
            {
                Objects.Attribute outatt = new Objects.Attribute
                {
                    AttributeType = (string)dr["Expr1"],
                    Culture = (string)dr["culture_name"]

                };

                // An empty or DBNull datum leaves Data unset instead of storing an empty string.
                object data = dr["datum"];
                if (data != null && !string.IsNullOrEmpty(data.ToString()))
                {
                    outatt.Data = data.ToString();
                }
                outatt.IsActive = (bool)dr["is_active"];
                outatt.IsSystem = (bool)dr["is_system"];
                outatt.Name = (string)dr["attribute_name"];
                outatt.Description = dr["description"].ToString();
                attList.Add(outatt);
            }

            return attList;
        }

		/// <summary>
		/// Reads all entity types.
		/// </summary>
		/// <returns>A list of entity types.</returns>
        public List<string> ReadAllEntityTypes()
        {
            List<string> reval = new List<string>();

            DataLayer.EntityLayer.att_entity_type[] results = DataLayer.EntityLayer.att_entity_type.RetrieveAll(Transaction);
            foreach (DataLayer.EntityLayer.att_entity_type entity in results)
            {
                reval.Add(entity.type_name);

            }

            return reval;
        }

		#endregion

		#region Update methods

		/// <summary>
		/// Updates the specified BOLO attribute.
		/// </summary>
		/// <param name="attrib">The attribute to be updated.</param>
		/// <returns>The attribute ID.</returns>
        public int Update(Objects.Attribute attrib)
        {
            int AttributeId = DataLayer.EntityLayer.att_attribute.SynchroniseAttribute(
                Transaction,
                attrib.EntityType,
                attrib.EntityName,
                attrib.Name,
                attrib.AttributeType,
                attrib.Data,
                attrib.IsSystem,
                attrib.IsActive,
                attrib.Identifier,
                attrib.Description,
                attrib.LongIdentifier);

            return AttributeId;
        }

		/// <summary>
		/// Updates the specified list of attributes.
		/// </summary>
		/// <param name="attributes">The list of attributes to be updated.</param>
		/// <returns>A list of matching IDs.</returns>
        public List<int> Update(List<Objects.Attribute> attributes)
        {
            List<int> AttributeIdList = new List<int>();
            // Same collect-then-raise pattern as the batch Create.
            BatchExceptions batchExceptions = new BatchExceptions("Failed to update some Attributes");

            foreach (Objects.Attribute attrib in attributes)
            {
                // Only ASMException is collected. Other exceptions propagate right away and skip
                // the remaining items.
                try
                {
                    int AttributeId = DataLayer.EntityLayer.att_attribute.SynchroniseAttribute(
                        Transaction,
                        attrib.EntityType,
                        attrib.EntityId,
                        attrib.Name,
                        attrib.AttributeType,
                        attrib.Data,
                        attrib.IsSystem,
                        attrib.IsActive,
                        attrib.Identifier,
                        attrib.Description,
                        attrib.LongIdentifier);
                    AttributeIdList.Add(AttributeId);
                }
                catch (ASMException e)
                {
                    batchExceptions.AddException(e);
                }
            }

            batchExceptions.ThrowOnExceptions();

            return AttributeIdList;
        }

        #endregion

		#region Add methods

		/// <summary>
		/// Adds the specified attribute.
		/// </summary>
		/// <param name="attrib">The attribute to be added.</param>
		/// <exception cref="BriveTor.ASM.Common.Exceptions.ASMException"></exception>
        public void AddAttribute(Objects.Attribute attrib)
        {
            // Requires an instance whose underlying entity is loaded. The check runs before
            // anything is written.
            if (DELEntity == null)
                throw new ASMException("ASSERT - Tried to call AddApplication on an uninitialised ApplicationGroup object");


			DataLayer.EntityLayer.att_attribute.SynchroniseAttribute(
				Transaction,
				attrib.EntityType,
				attrib.EntityId,
				attrib.Name,
				attrib.AttributeType,
				attrib.Data,
				attrib.IsSystem,
				attrib.IsActive,
				attrib.Identifier,
				attrib.Description,
				attrib.LongIdentifier);

			new AuthenticatedUser().GetUser(Transaction);
        }

        #endregion

		#region Remove methods

		/// <summary>
		/// Removes all attributes of specified entity type and system ID.
		/// </summary>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityId">The entity id.</param>
        public void RemoveAttribute(string entityType, int entityId)
        {
            DataLayer.EntityLayer.att_attribute att = new DataLayer.EntityLayer.att_attribute();
            // Every attribute linked to this entity type and id is removed. A matching row that no
            // longer looks up to an attribute is skipped.
            DataTable dt = att.GetAttributesBySystemId(Transaction, entityType, entityId);

            foreach (DataRow dr in dt.Rows)
            {
                DataLayer.EntityLayer.att_attribute delattributie = new DataLayer.EntityLayer.att_attribute { att_attribute_id = (int)dr["att_attribute_id"] };
                DataLayer.EntityLayer.att_attribute[] attbutes = delattributie.Lookup(Transaction);
                if (attbutes.Length > 0)
                {
                    DataLayer.EntityLayer.att_attribute.RemoveAttribute(Transaction, attbutes[0].att_attribute_id);
                }
            }

        }

		/// <summary>
		/// Removes attribute of specified entity type, attribute ID and identifier.
		/// </summary>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityId">The entity id.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="attributeIdentifier">The attribute identifier.</param>
		/// <exception cref="BriveTor.ASM.Common.Exceptions.EntityNotFound"></exception>
        public void RemoveAttribute(string entityType, int entityId, string attributeName, string attributeIdentifier)
        {

            DataLayer.EntityLayer.att_attribute att = new DataLayer.EntityLayer.att_attribute();
            DataTable dt = att.GetAttribute(Transaction, entityType, entityId, attributeName, attributeIdentifier);

            // An empty result throws. Otherwise every matching row is removed, not just the first.
            if (dt.Rows.Count == 0)
            {
                string msg = string.Format("Entity not found. Type: {0} Id: {1} Name: {2} Identifier {3}", entityType, entityId, attributeName,attributeIdentifier);
                throw new EntityNotFound(msg);
            }

            foreach (DataRow dr in dt.Rows)
            {
                DataLayer.EntityLayer.att_attribute.RemoveAttribute(Transaction, (int)dr["att_attribute_id"]);
            }

        }

		/// <summary>
		/// Removes the attribute by specified entity type and attribute name.
		/// </summary>
		/// <param name="EntityType">Type of the entity.</param>
		/// <param name="AttributeName">Name of the attribute.</param>
		/// <exception cref="BriveTor.ASM.Common.Exceptions.EntityNotFound"></exception>
        public void RemoveAttributeByName(string EntityType, string AttributeName)
        {
            DataLayer.EntityLayer.att_attribute att = new DataLayer.EntityLayer.att_attribute();
            DataTable dt = att.GetNamesForEntityType(Transaction, EntityType);

            // This throws only when the entity type has no attributes at all. A name that matches
            // none of them removes nothing and does not throw.
            if (dt.Rows.Count == 0)
            {
                string msg = string.Format("Entity not found. Type: {0} Name: {1}", EntityType, AttributeName);
                throw new EntityNotFound(msg);
            }

            foreach (DataRow dr in dt.Rows)
            {
                // The name comparison is ordinal and case-sensitive, and every row with that name
                // is removed.
                if (string.CompareOrdinal(dr["attribute_name"].ToString(), AttributeName) == 0)
                {
                    DataLayer.EntityLayer.att_attribute.RemoveAttribute(Transaction, (int)dr["att_attribute_id"]);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns a list of all defined attributes independant of module or application
        /// </summary>
        /// <returns>List of SingleAttributes</returns>
        public List<Objects.SingleAttribute> GetAllAttributes()
        {
            var attribules = new List<Objects.SingleAttribute>();

            var dbData = DataLayer.EntityLayer.atr_attribute.RetrieveAll(Transaction);

            foreach (DataLayer.EntityLayer.atr_attribute a in dbData)
            {
                var attribute = new Objects.SingleAttribute
                    {
                        AttributeID = a.attribute_id,
                        UniqueIdentifier = a.unique_identifier,
                        IsSystem = a.is_system,
                        Name = a.name,
                        Datatype = (Objects.AttributeDataType) Enum.Parse(typeof (Objects.AttributeDataType), a.data_type, true), 
                        ModuleDependant = a.module_dependant,
                        Locked = a.locked,
                        ShowInApplist = a.show_in_applist, 
                        ShowInIssuesActions = a.show_in_issues_action, 
                        ShowInRemediation = a.show_in_remediation, 
                        ShowInOverview = a.show_in_overview, 
                        Order = a.order
                    };

                //Is the attribute a Pick List?
                if (attribute.Datatype == Objects.AttributeDataType.LIST)
                {
                    // Every pick list link is loaded again for each LIST attribute.
                    // SingleOrDefault gives the default when the attribute has no link and throws
                    // when it has more than one.
                    var publicLists = DataLayer.EntityLayer.atr_attribute_pick_list.RetrieveAll(Transaction);
                    if (publicLists.Length > 0)
                    {
                        attribute.PickListId =
                            (from o in publicLists where o.attribute_id.Equals(a.attribute_id) select o.pick_list_id).SingleOrDefault();
                    }
                    
                }
                attribules.Add(attribute);
            }
            return attribules;
        }

        /// <summary>
        /// Returns a list of of defined attributes, the returned list contains all attritbues valid for an Application.
        /// </summary>
        /// <param name="sticky_app_id"></param>
        /// <returns>List of SingleAttributes</returns>
        public List<Objects.SingleAttribute> GetAttributesForApplication(int sticky_app_id)
        {
            var dt = DataLayer.EntityLayer.atr_attribute.GetApplicationAttributes(Transaction, sticky_app_id);
            var attList = new List<Objects.SingleAttribute>();

            foreach (DataRow dr in dt.Rows)
            {
                var oa = new Objects.SingleAttribute
                         {
                             AttributeID = int.Parse(dr["attribute_id"].ToString()),
                             UniqueIdentifier = dr["unique_identifier"].ToString(),
                             IsSystem = Convert.ToBoolean(dr["is_system"]),
                             Name = dr["name"].ToString(),
                             Datatype =  (Objects.AttributeDataType)Enum.Parse(typeof(Objects.AttributeDataType), dr["data_type"].ToString(), true),
                             ModuleDependant = Convert.ToBoolean(dr["module_dependant"]),
                             Locked = Convert.ToBoolean(dr["locked"]),
                             ShowInOverview = Convert.ToBoolean(dr["show_in_overview"]),
                             ShowInApplist = Convert.ToBoolean(dr["show_in_applist"]),
                             ShowInIssuesActions = Convert.ToBoolean(dr["show_in_issues_action"]),
                             ShowInRemediation = Convert.ToBoolean(dr["show_in_remediation"]),
                             Order = Convert.ToInt32(dr["order"]),
                         };

                //Apply picklist if one if deemed needed.
                oa.PickListId = dr["pick_list_id"] != DBNull.Value ? (int?) dr["pick_list_id"] : null;


                attList.Add(oa);
            }
            return attList;
        }

        /// <summary>
        /// Adds a new SingleAttribute of any datatype
        /// </summary>
        /// <param name="att">Attribute Object</param>
        /// <exception cref="ArgumentOutOfRangeException">The att.UniqueIdentifier cannot be null or empty.</exception>
        /// <exception cref="Exception">Thrown if an attribute of the same name exists.</exception>
        /// <returns>Attribute unique identifier.</returns>
        public string AddSingleAttribute(Objects.SingleAttribute att)
        {
            // An identifier made only of whitespace is rejected, just like null or empty.
            if (string.IsNullOrWhiteSpace(att.UniqueIdentifier))
            {
                throw new ArgumentOutOfRangeException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.Error_Argument_NullOrWhiteSpace, "att.UniqueIdentifier"), innerException: null);
            }
            // Names must be unique across all attributes. Equals is ordinal and case-sensitive,
            // and a null att.Name makes no match here.
            if (DataLayer.EntityLayer.atr_attribute.RetrieveAll(Transaction).ToList().Any(has => has.name.Equals(att.Name)))
            {
                throw new Exception(string.Format("There already exists an attribute with the name \"{0}\"", att.Name));
            }
            var atr = new DataLayer.EntityLayer.atr_attribute
                      {
                          unique_identifier = att.UniqueIdentifier,
                          is_system = att.IsSystem,
                          name = att.Name,
                          data_type = att.Datatype.ToString(),
                          module_dependant = att.ModuleDependant,
                          show_in_applist = att.ShowInApplist,
                          show_in_issues_action = att.ShowInIssuesActions,
                          show_in_overview = att.ShowInOverview,
                          show_in_remediation = att.ShowInRemediation,
                          locked = att.Locked,
                          order = att.Order
        };
            atr.Create(Transaction);

            return atr.unique_identifier;
        }

        /// <summary>
        /// Updates a single attribut
        /// </summary>
        /// <param name="updatedattribute"></param>
        public void UpdateSingleAttribute(Objects.SingleAttribute updatedattribute)
        {
            var lookup = new DataLayer.EntityLayer.atr_attribute { key_id = updatedattribute.AttributeID };
            var lattr = lookup.Lookup(Transaction);

            // The module dependency of an existing attribute cannot change. If no row matches
            // AttributeID, nothing is checked and the Update below still runs.
            foreach (var attr in lattr)
            {
                if (updatedattribute.ModuleDependant != attr.module_dependant)
                {
                    throw new Exception("Changing the module dependancy of an attribute is not permitted.");
                }
            }

            //Create the new update
            var att = new DataLayer.EntityLayer.atr_attribute
                      {
                          key_id = updatedattribute.AttributeID,
                          attribute_id = updatedattribute.AttributeID,
                          unique_identifier = updatedattribute.UniqueIdentifier,
                          is_system = updatedattribute.IsSystem,
                          name = updatedattribute.Name,
                          data_type = updatedattribute.Datatype.ToString(),
                          module_dependant = updatedattribute.ModuleDependant,
                          locked = updatedattribute.Locked,
                          show_in_applist = updatedattribute.ShowInApplist,
                          show_in_issues_action = updatedattribute.ShowInIssuesActions,
                          show_in_overview = updatedattribute.ShowInOverview,
                          show_in_remediation = updatedattribute.ShowInRemediation,
                          order = updatedattribute.Order,

                      };

            att.Update(Transaction);
        }

        /// <summary>
        /// Deletes an attribute.
        /// </summary>
        /// <param name="unique_identifier">UniqueIdentifier of the attribute.</param>
        /// <exception cref="InvalidOperationException">Thrown if the attribute is a system attribute.</exception>
        public void DeleteAttribute(string unique_identifier)
        {
            DataLayer.EntityLayer.atr_attribute srch = new DataLayer.EntityLayer.atr_attribute { unique_identifier = unique_identifier };
            var att = srch.Lookup(Transaction);

            // All matches are checked before any delete, so if one is a system attribute none of
            // them are removed.
            if (att.Any(r => r.is_system))
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Properties.Resources.Error_AttributDefinition_CannotDeleteSystem, unique_identifier));
            }

            foreach (DataLayer.EntityLayer.atr_attribute satt in att)
            {
                satt.Delete(Transaction);
            }
        }

        public List<Objects.AttributeValue> GetAttributeValuesForApplication(int sticky_app_id)
        {
            var dt = DataLayer.EntityLayer.atr_attribute.GetAttributeValuesForApplication(Transaction, sticky_app_id);
            var attList = new List<Objects.AttributeValue>();
            foreach (DataRow dr in dt.Rows)
            {
                var oa = new Objects.AttributeValue
                         {
                             StickyApplicationID = Convert.ToInt32(dr["sticky_application_id"]),
                         };
                // Every column except sticky_application_id may be DBNull. A null column leaves
                // the matching property at its default instead of throwing.
                if (dr["unique_identifier"] != DBNull.Value) oa.UniqueIdentifier = dr["unique_identifier"].ToString();
                if (dr["is_system"] != DBNull.Value) oa.IsSystem = Convert.ToBoolean(dr["is_system"]);
                if (dr["name"] != DBNull.Value) oa.Name = dr["name"].ToString();
                // data_type is parsed without regard to case, as in the other readers.
                if (dr["data_type"] != DBNull.Value) oa.DataType = (Objects.AttributeDataType)Enum.Parse(typeof(Objects.AttributeDataType), dr["data_type"].ToString(), true);
                if (dr["module_dependant"] != DBNull.Value) oa.ModuleDependant = Convert.ToBoolean(dr["module_dependant"]);
                if (dr["locked"] != DBNull.Value) oa.Locked = Convert.ToBoolean(dr["locked"]);
                if (dr["show_in_applist"] != DBNull.Value) oa.ShowInApplist = Convert.ToBoolean(dr["show_in_applist"]);
                if (dr["show_in_overview"] != DBNull.Value) oa.ShowInOverview = Convert.ToBoolean(dr["show_in_overview"]);
                if (dr["show_in_issues_action"] != DBNull.Value) oa.ShowInIssuesActions = Convert.ToBoolean(dr["show_in_issues_action"]);
                if (dr["show_in_remediation"] != DBNull.Value) oa.ShowInRemediation = Convert.ToBoolean(dr["show_in_remediation"]);
                if (dr["module_id"] != DBNull.Value) oa.ModuleID = Convert.ToInt32(dr["module_id"]);
                if (dr["text_value"] != DBNull.Value) oa.TextValue = dr["text_value"].ToString();
                if (dr["float_value"] != DBNull.Value) oa.FloatValue = Convert.ToDouble(dr["float_value"]);
                if (dr["date_value"] != DBNull.Value) oa.DateValue = Convert.ToDateTime(dr["date_value"]);
                if (dr["boolean_value"] != DBNull.Value) oa.BoolValue = Convert.ToBoolean(dr["boolean_value"]);
                if (dr["pick_value_id"] != DBNull.Value) oa.PickValueId = Convert.ToInt32(dr["pick_value_id"]);
                if (dr["pick_value"] != DBNull.Value) oa.PickValue = (string)dr["pick_value"];
                if (dr["rag_value"] != DBNull.Value) oa.RagValue = Convert.ToInt32(dr["rag_value"]);

                attList.Add(oa);
            }

            return attList; 
        }

        /// <summary>
        /// Deletes an attribute value.
        /// </summary>
        /// <param name="attvalue"></param>
        /// <exception cref="Exception">Thrown if the attribute does not exist.</exception>
        public void DeleteSingleAttributeValue(Objects.AttributeValue attvalue)
        {
            //Does the attribute exist?
            DataLayer.EntityLayer.atr_attribute att = new DataLayer.EntityLayer.atr_attribute { unique_identifier = attvalue.UniqueIdentifier };
            DataLayer.EntityLayer.atr_attribute[] templist = att.Lookup(Transaction);
            int tempid = 0;
            bool isfound = false;
            // When several attributes match, the id of the last one is used.
            foreach (DataLayer.EntityLayer.atr_attribute di in templist)
            {
                tempid = di.attribute_id;
                isfound = true;
            }
            if (!isfound)
                throw new Exception("SetSingleAttributeValue was unable to find an attribute with Unique Identifier: " + attvalue.UniqueIdentifier);

            DataLayer.EntityLayer.atr_application_attribute approcord = new DataLayer.EntityLayer.atr_application_attribute { sticky_application_id = attvalue.StickyApplicationID, attribute_id = tempid };
            DataLayer.EntityLayer.atr_application_attribute[] foundapproc = approcord.Lookup(Transaction);
            // Removes every value row for this application and attribute, whatever its module_id.
            DataLayer.EntityLayer.atr_application_attribute.Delete(Transaction, foundapproc);
        }

        /// <summary>
        /// Sets a Single application attributes value, the atts Datatype selects the corresponding Value member.
        /// To Update the information, values should be read from the database first, changed and then set.
        /// </summary>
        /// <param name="attvalue">Valie of an attribute to set.</param>
        /// <exception cref="Exception">Thrown if the attribute cannot be found or the ModuleID does not suit the attribute.</exception>
        public void SetSingleAttributeValue(Objects.AttributeValue attvalue)
        {
            // Wraps the single application id in a one-element list so both paths share the same
            // checks.
            SetSingleAttributeValueInBulk(attvalue, new List<int> {attvalue.StickyApplicationID} );
        }

        /// <summary>
        /// SUpports bulk applications
        /// Sets a bulk of Single application attributes value, the attributes DataType selects the corresponding Value member.
        /// To Update the information, values should be read from the database first, changed and then set.
        /// </summary>
        /// <param name="attvalue">Valie of an attribute to set.</param>
        /// <param name="appSIDs">List of sticky application ids to amend</param>
        /// <exception cref="Exception">Thrown if the attribute cannot be found or the ModuleID does not suit the attribute.</exception>
        public void SetSingleAttributeValueInBulk(Objects.AttributeValue attvalue, List<int> appSIDs)
        {
            //Does the attribute exist?
            DataLayer.EntityLayer.atr_attribute attlookup = new DataLayer.EntityLayer.atr_attribute { unique_identifier = attvalue.UniqueIdentifier };
            // Only the first attribute with this unique identifier is used.
            DataLayer.EntityLayer.atr_attribute att = attlookup.Lookup(Transaction).FirstOrDefault();

            if (att == null)
                throw new Exception("SetSingleAttributeValue was unable to find an attribute with Unique Identifier: " + attvalue.UniqueIdentifier);



            bool IsModuleDependant = att.module_dependant;
            int attid = att.attribute_id;

            //Are the members set correctly to handle the attribute datatype?
            if (!attvalue.ModuleID.HasValue && IsModuleDependant)
            {
                throw new Exception("ModuleID must be set for module dependant attributes. " + attvalue.UniqueIdentifier + " is a module dependant attribute.");
            }
            if (attvalue.ModuleID.HasValue && !IsModuleDependant)
            {
                throw new Exception("ModuleID cannot be set for module independant attributes. " + attvalue.UniqueIdentifier + " is a module independant attribute, setting a ModuleID on this attribute is not permitted.");
            }

            var attapp = new DataLayer.EntityLayer.atr_application_attribute
                         {
                             attribute_id = attid,
                             module_id = attvalue.ModuleID,
                             text_value = attvalue.TextValue,
                             float_value = attvalue.FloatValue,
                             rag_value = attvalue.RagValue,
                             boolean_value = attvalue.BoolValue,
                             pick_value_id = attvalue.PickValueId
                         };

            // No date equates to January 1, 0001, the constant System.DateTime.MinValue.
            // This check makes sure such a date is stored in the database as null.
            if (attvalue.DateValue.Year == 1)
            {
                attapp.date_value = null;
            }
            else
            {
                attapp.date_value = attvalue.DateValue;
            }

            // One value row is written for each sticky application id in appSIDs. All of them get
            // the same attribute, module and values.
            attapp.BulkCreateOrUpdate(Transaction, appSIDs);

        }

        #region #BriveTor Attribute list handling methods

        /// <summary>
        /// Creates a new manageable shared attribute list. 
        /// </summary>
        /// <param name="name">Name of the list</param>
        /// <param name="description">Description of the list</param>
        /// <returns>Id of the new list.</returns>
        public int CreateAttributeList(string name, string description)
        {
            var attribs = new DataLayer.EntityLayer.atr_pick_list { name = name, description = description };
            attribs.Create(Transaction);
            // pick_list_id is read back after Create.
            return attribs.pick_list_id;
        }

        /// <summary>
        /// Updates an existing shared attribute list.
        /// </summary>
        /// <param name="picklistid">The picklist to amend.</param>
        /// <param name="newname">New name.</param>
        /// <param name="newdescription">New description.</param>
        public void UpdateAttributeList(int picklistid, string newname, string newdescription) 
        {
            var attribs = new DataLayer.EntityLayer.atr_pick_list();
            attribs.pick_list_id = picklistid;
            DataLayer.EntityLayer.atr_pick_list[] targetlist = attribs.Lookup(Transaction);
            // Every row with this id is renamed. An unknown id changes nothing and does not throw.
            foreach (DataLayer.EntityLayer.atr_pick_list alist in targetlist)
            {
                alist.name = newname;
                alist.description = newdescription;
                alist.Update(Transaction);
            }
        }

        /// <summary>
        /// Deletes an attribute list.
        /// </summary>
        /// <param name="picklistid">Attribute list id.</param>
        /// <exception cref="AccessDenied">Thrown if the list is attached to an attribute.</exception>
        public void DeleteAttributeList(int picklistid)
        {
            
            //Prepare the target object
            var attribs = new DataLayer.EntityLayer.atr_pick_list();
            // Only the key is set. The Lookup below matches on it, and Retrieve later fills in the
            // name for the error message.
            attribs.pick_list_id = picklistid;

            //Lookup the target object
            DataLayer.EntityLayer.atr_pick_list[] targetlist = attribs.Lookup(Transaction);

            //Check to see if the list is in use by an attribute 
            if (targetlist.Any())
            {
                var pubpicks = new DataLayer.EntityLayer.atr_attribute_pick_list { pick_list_id = picklistid };
                var foundpub = pubpicks.Lookup(Transaction);
                // A list attached to any attribute cannot be deleted. AccessDenied names the list,
                // which is why the row is loaded first.
                if (foundpub.Any())
                {
                    attribs.Retrieve(Transaction);
                    throw new AccessDenied(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Properties.Resources.Error_AttributDefinition_CannotDeletPickListInUse, attribs.name));
                }

            }
            foreach (DataLayer.EntityLayer.atr_pick_list alist in targetlist)
            {
                alist.Delete(Transaction);
            }
           
        }

        /// <summary>
        /// Get all available attribute liast available.
        /// </summary>
        /// <returns>List of available attributes.</returns>
        public List<Objects.AttributeList> GetAttributeLists()
        {
            var retrieveall = DataLayer.EntityLayer.atr_pick_list.RetrieveAll(Transaction);
            var outlist = new List<Objects.AttributeList>();
            foreach (DataLayer.EntityLayer.atr_pick_list alist in retrieveall)
            {
                var newlist = new Objects.AttributeList
                              {
                                  Name = alist.name,
                                  Description = alist.description,
                                  PicklistID = alist.pick_list_id
                              };
                outlist.Add(newlist);
            }
            return outlist;
        }

        /// <summary>
        /// Adds a value to an attribute list.
        /// </summary>
        /// <param name="picklistid">Target pick list to amend.</param>
        /// <param name="value">Value of the pick list to be added.</param>
        /// <exception cref="Exception">Thrown if the value is blank or null.</exception>
        /// <exception cref="Exception">Thrown if a value already exists with the same value.</exception>
        public int AddAttributeListItem(int picklistid, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception("Empty list items are not permitted.");
            }
            //Check no systems attributes use this
            var atrs = new DataLayer.EntityLayer.atr_attribute_pick_list {pick_list_id = picklistid};
            // Lists linked to a system attribute cannot gain items. First() throws if a linked
            // attribute_id has no attribute row.
            atrs.Lookup(Transaction).ToList().ForEach(
                apl =>
                    {
                        var atrsys = new DataLayer.EntityLayer.atr_attribute() { attribute_id = apl.attribute_id };
                        if (atrsys.Lookup(Transaction).First().is_system)
                        {
                            throw new AccessDenied(Properties.Resources.Error_AttributDefinition_CannotModifyPickListAttachedToSystem);
                        }
                    });

            // default index for new list item
            int index = 0;
            // This flag tells an empty list (index stays 0) apart from a list whose highest order
            // is 0 (index becomes 1).
            bool exists = false;

            //Check other values for same value
            DataLayer.EntityLayer.atr_pick_value values = new DataLayer.EntityLayer.atr_pick_value();
            values.pick_list_id = picklistid;

            // Used to check duplicates, and to work out index (and size of list)
            foreach (DataLayer.EntityLayer.atr_pick_value val in values.Lookup(Transaction))
            {
                // if this value is greater than our index (or we don't have one yet) set it to that of the val index.
                if (val.order >= index) {
                    index = val.order;
                    exists = true;
                }

                // The duplicate check uses string ==, which is an ordinal, case-sensitive
                // comparison. "Red" and "red" can both exist in one list.
                if (val.value == value)
                {
                    throw new Exception(string.Format("Cannot have two list items with the same value,\"{0}\"", value));
                }
            }

            // if ordering exists, add one to get our new ordering index
            if (exists) {
                index++;
            }
                
            // pick_value_id is read back from newitem after Create.
            var newitem = new DataLayer.EntityLayer.atr_pick_value { pick_list_id = picklistid, value = value, order = index };
            
            newitem.Create(Transaction);
            return newitem.pick_value_id;
        }

        /// <summary>
        /// Updates the specified attribute list item.
        /// </summary>
        /// <param name="pickvalueid">Target pick value to amend,</param>
        /// <param name="newvalue">New value.</param>
        /// <exception cref="Exception">Thrown if the new value is null or blank.</exception>
        /// <exception cref="Exception">Thrown is the new value collides with an existing value.</exception>
        public void UpdateAttributeListItem(int pickvalueid, string newvalue)
        {
            if (string.IsNullOrEmpty(newvalue))
            {
                throw new Exception("Empty list item values are not permitted.");
            }

            DataLayer.EntityLayer.atr_pick_value pick = new DataLayer.EntityLayer.atr_pick_value();
            pick.pick_value_id = pickvalueid;
            DataLayer.EntityLayer.atr_pick_value[] foundpick = pick.Lookup(Transaction);

            // The conflict lookup also matches the item itself, so setting an item to the value it
            // already has throws as well.
            foreach (DataLayer.EntityLayer.atr_pick_value pi in foundpick)
            {
                var pickconflict = new DataLayer.EntityLayer.atr_pick_value { pick_list_id = pi.pick_list_id, value = newvalue };
                if (pickconflict.Lookup(Transaction).Any())
                {
                    throw new Exception("Cannot have two items with the same value in a list");
                }
                pi.value = newvalue;
                pi.Update(Transaction);
            }
        }

        /// <summary>
        /// Deletes an attribute list item.
        /// </summary>
        /// <param name="pickvalueid">The pick value id to delete.</param>
        /// <exception cref="Exception">Thrown if the value is being used by an attribute.</exception>
        public void DeleteAttributeListItem(int pickvalueid)
        {
            DataLayer.EntityLayer.atr_pick_value pick = new DataLayer.EntityLayer.atr_pick_value();
            pick.pick_value_id = pickvalueid;
            DataLayer.EntityLayer.atr_pick_value[] loadedpick = pick.Lookup(Transaction);
            // An id with no matching row is ignored and nothing is deleted.
            if (!loadedpick.Any())
                return;

            pick = loadedpick[0];

            //Can this value be deleted.
            var apl = new DataLayer.EntityLayer.atr_attribute_pick_list {pick_list_id = pick.pick_list_id};
            // Only the first attribute linked to this list is checked, both for being a system
            // attribute and for being named in the in-use message.
            var apiclist = apl.Lookup(Transaction).FirstOrDefault();
            if (apiclist != null)
            {
                //Is this a system attribute
                var asys = new DataLayer.EntityLayer.atr_attribute() {attribute_id = apiclist.attribute_id};
                if (asys.Lookup(Transaction).First().is_system)
                {
                    throw new AccessDenied(Properties.Resources.Error_AttributDefinition_CannotModifyPickListAttachedToSystem);
                }

                // Be careful not to try and delete a list item that's in use.
                var papp = new DataLayer.EntityLayer.atr_application_attribute { pick_value_id = pick.pick_value_id };
                // An item that any application attribute value still points at cannot be deleted.
                if (papp.Lookup(Transaction).Any())
                    throw new Exception(string.Format("Cannot delete the AttributeStringList item '{0}' as it is being reference by an Application's attribute '{1}'", pick.value, asys.name));
            }

            pick.Delete(Transaction);

            //Reorder
            InternalReorderListValueItems((new DataLayer.EntityLayer.atr_pick_value {pick_list_id = pick.pick_list_id}).Lookup(Transaction).ToList());
        }

        /// <summary>
        /// Gets the attribute list values.
        /// </summary>
        /// <param name="picklistid">Target pick list id.</param>
        /// <returns>List of available items.</returns>
        public List<Objects.AttributeListValue> GetAttributeListValues(int picklistid)
        {
            var atrs = new DataLayer.EntityLayer.atr_pick_value { pick_list_id = picklistid };
            var pic_vl = atrs.Lookup(Transaction);
            // Items are returned sorted by their order value, which is the position shown to
            // callers.
            return pic_vl.OrderBy(i => i.order).Select(item => new Objects.AttributeListValue { PickvalueID = item.pick_value_id, Value = item.value, Order = item.order }).ToList();
        }

        /// <summary>
        /// Assigns a pick list to a given attribute.
        /// Replaces any existing pick lists assigned.
        /// </summary>
        /// <param name="pick_list_id">Target pick list id.</param>
        /// <param name="attribute_unique_identifier">Target attribute.</param>
        /// <exception cref="AccessDenied">Thrown if a pick list is not permitted to attach to the system attribute.</exception>
        public void AssignPickList(int pick_list_id, string attribute_unique_identifier)
        {
            //Find the nominated attribute object
            var atr = new DataLayer.EntityLayer.atr_attribute {unique_identifier = attribute_unique_identifier};
            var atlist = atr.Lookup(Transaction);

            var target = atlist.FirstOrDefault();
            if (target == null)
            {
                throw new Exception("Unable to find an attribute with unique_identifer: " + attribute_unique_identifier);
            }

            //Check to see if attributes are system
            if (target.is_system)
            {
                throw new AccessDenied (string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.Error_AttributDefinition_CannotModifySystem, attribute_unique_identifier));
            }

            int attid = target.attribute_id;

            //Check to see if the attributes has any current pick lsits and remove them
            var plist = new DataLayer.EntityLayer.atr_attribute_pick_list { attribute_id = attid };
            // Existing links are removed before the new one is created, so an attribute has at
            // most one pick list after this call.
            var foundlist = plist.Lookup(Transaction);
            foundlist.ToList().ForEach(r => r.Delete(Transaction));

            var plisted = new DataLayer.EntityLayer.atr_attribute_pick_list { pick_list_id = pick_list_id, attribute_id = attid };
            plisted.Create(Transaction);
        }

        /// <summary>
        /// Gets all attribute pick lists.
        /// </summary>
        /// <returns>List of available pick lsits.</returns>
        public List<Objects.AttributePickList> GetAllAttributePickLists()
        {
            var outputlist = new List<Objects.AttributePickList>();

            var dbData = DataLayer.EntityLayer.atr_attribute_pick_list.RetrieveAll(Transaction);
            foreach (DataLayer.EntityLayer.atr_attribute_pick_list dbpick in dbData)
            {
                var tempApl = new Objects.AttributePickList();
                // One Retrieve runs per link to turn its attribute_id into the attribute's unique
                // identifier.
                var tempdel = new DataLayer.EntityLayer.atr_attribute { attribute_id = dbpick.attribute_id };
                tempdel.Retrieve(Transaction);
                tempApl.AttributeUniqueIdentifier = tempdel.unique_identifier;
                tempApl.PicklistID = dbpick.pick_list_id;
                outputlist.Add(tempApl);
            }
            return outputlist;
        }

        /// <summary>
        /// Moves one pick value to the zero-based position new_order and renumbers the whole list.
        /// For example, orders 0,1,2,3 with the item at 3 moved to 1 give: remove it to get
        /// [0,1,2], insert it at index 1 to get [0,moved,1,2], then renumber to 0,1,2,3.
        /// </summary>
        public void SetAttributeListValueOrder(int value_id, int new_order) {
            // get the pick vaue of given value_id
            DataLayer.EntityLayer.atr_pick_value old_item = new DataLayer.EntityLayer.atr_pick_value();
            // Both key_id and pick_value_id are set so that Retrieve loads this row and the later
            // Update writes to it.
            old_item.key_id = old_item.pick_value_id = value_id;

            old_item.Retrieve(Transaction);

            // ignore changes that result in no change
            if (new_order == old_item.order)
                return;

            //Get a list of items from the database
            var pdl = new DataLayer.EntityLayer.atr_pick_value {pick_list_id = old_item.pick_list_id};
            // The list must be sorted by order so that list index and position match before the
            // element is removed and inserted again.
            var dbdata = pdl.Lookup(Transaction).OrderBy(o => o.order).ToList();

            // recreate a list with the element removed
            int i;
            for (i = 0; i < dbdata.Count; i++) {
                // The row is found by its order value, not its id. Only the first row with that
                // order is removed.
                if (dbdata[i].order == old_item.order) {
                    dbdata.RemoveAt(i);
                    break;
                }
            }

            // update the changed order
            old_item.order = new_order;

            // re-add the elemnt in its new order
            dbdata.Insert(new_order, old_item);

            // update database
            InternalReorderListValueItems(dbdata);
        }

        /// <summary>
        /// Renumbers a pick list's items to 0, 1, 2, … in the order given by their current order
        /// values. The order column is unique, so writing the final numbers directly could collide
        /// with a row that still holds that number. The first pass moves every item out of range
        /// and the second pass gives the final numbers. For example, orders 0, 2, 3 become
        /// MaxValue, MaxValue-1, MaxValue-2 and then 0, 1, 2.
        /// </summary>
        private void InternalReorderListValueItems(IEnumerable<DataLayer.EntityLayer.atr_pick_value> new_list) {
            
            // Updating the orders in place can conflict with existing orders (the column is unique),
            // so all items are first moved out of range and then given their final order.
            DataLayer.EntityLayer.atr_pick_value[] orderedlist = new_list.OrderBy(o => o.order).ToArray();
            // The values MaxValue - i are all distinct and sit above any order a list of normal
            // size uses, so no update in this pass can hit an existing order.
            for (int i = 0; i < orderedlist.Length; i++) {
                orderedlist[i].order = int.MaxValue - i;
                orderedlist[i].Update(Transaction);
            }

            // The array was sorted before the first pass, so index i is the item's final position
            // even though its order field now holds the temporary value.
            for (int i = 0; i < orderedlist.Length; i++) {
                orderedlist[i].order = i;
                orderedlist[i].Update(Transaction);
            }
        }

        #endregion

        #region #SHARED ATTRIBUTE METHODS

        /// <summary>
        /// Sets a Single application attributes value, the atts Datatype selects the corresponding Value member.
        /// To Update the information, values should be read from the database first, changed and then set.
        /// </summary>
        /// <param name="values">Value of an attribute to set.</param>
        /// <param name="appSIDs">list of sticky application ids to amend</param>
        /// <exception cref="Exception">Thrown if an attribute cannot be found or a ModuleID does not suit its attribute.</exception>
        public void SetSingleAttributeValuesInBulk(List<Objects.AttributeValue> values, List<int> appSIDs)
        {
            // Values are applied one at a time. If one throws, the values already written stay in
            // the transaction and the rest are skipped.
            foreach (Objects.AttributeValue val in values)
            {
                SetSingleAttributeValueInBulk(val, appSIDs);
            }
        }
        #endregion

    }
}
