/*
 * Exposes attribute, attribute-value and pick-list operations as static calls keyed by a caller
 * token. Most methods open a PermissionsServiceHelper from the token, call BeginTran, build a
 * BusinessLogic.Attribute over sh.Transaction, make one call on it and then call CommitTran, all
 * inside a using block so the helper is disposed even when the call throws. Because the commit is
 * the last step, an exception from the business call skips it and goes on to the caller. The batch
 * create gathers ASMExceptions into a BatchExceptions and checks them before committing, while the
 * Delete overloads take a short transaction from TransactionFactory instead of the helper.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class AttributeAdmin
    {
        #region Create

        /// <summary>
        /// Tries every attribute in list order within one transaction, so one bad item does not
        /// stop the others from being tried. Each id returned by bll.Create is kept, but an item
        /// that raises ASMException adds no id, so positions in the result need not match positions
        /// in attribs. Example: with three attributes where the second fails, ints ends with two
        /// ids and the one failure is held in exs.
        /// </summary>
        public static int[] Create(string token, List<Objects.Attribute> attribs)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // BeginTran comes before the business object is built, so every call it makes
                // through sh.Transaction runs inside this one transaction.
                sh.BeginTran();
                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);

                var ints = new List<int>();
                var exs = new BatchExceptions("Failed to create some attributes");
                foreach (var attrib in attribs)
                {
                    try
                    {
                        // Only ASMException is caught here; any other exception type leaves the
                        // loop at once and skips the commit.
                        ints.Add(bll.Create(attrib));
                    }
                    catch (ASMException ex)
                    {
                        exs.AddException(ex);
                    }
                }

                // Runs after the whole loop and before CommitTran, so if it throws for the
                // collected failures, the created attributes are not committed and no ids are
                // returned.
                exs.ThrowOnExceptions();
                sh.CommitTran();

                return ints.ToArray();
            }
        }

        /// <summary>
        /// Creates one attribute through CreateGeneric in its own transaction. An ASMException is
        /// put into a BatchExceptions, so a single create reports its failure in the same form as
        /// the batch overload.
        /// </summary>
        public static int Create(string token, Objects.Attribute attrib)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);

                var retVal = 0;
                var exs = new BatchExceptions("Failed to create some attributes");
                try
                {
                    bll.CreateGeneric(attrib);
                }
                catch (ASMException ex)
                {
                    exs.AddException(ex);
                }

                exs.ThrowOnExceptions();
                sh.CommitTran();

                return retVal;
            }
        }

        #endregion

        #region Get
        /// <summary>
        /// Reads every attribute inside a transaction and commits before returning; the initial
        /// empty list is replaced outright by the business layer's result.
        /// </summary>
        public static List<SingleAttribute> GetAllAttributes(string token)
        {
            using( PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                var attributes = new List<SingleAttribute>();
                sh.BeginTran();
                var bll = new BusinessLogic.Attribute(sh.Transaction);
                attributes = bll.GetAllAttributes();
                sh.CommitTran();
                return attributes;
            }
        }

        /// <summary>
        /// Returns straight from inside the using block without calling CommitTran, as the other
        /// Read overloads further down also do; the helper is still disposed when the return leaves
        /// the block.
        /// </summary>
        public static List<Objects.Attribute> Read(string token, string entityType, System.Collections.Generic.List<int> ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);

                return bll.Read(entityType, ids); ;
            }
        }

        /// <summary>
        /// Adds one attribute and returns the pick-list name string produced by AddSingleAttribute.
        /// The value is returned only after the using block ends, so if CommitTran throws, the
        /// caller never receives it.
        /// </summary>
        public static string AddAttributeEx(string token, SingleAttribute attrib)
        {
            string pickListName;
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                pickListName = bll.AddSingleAttribute(attrib);

                sh.CommitTran();

            }
            return pickListName;
        }

        /// <summary>
        /// Same single-call shape as AddAttributeEx: any exception from the business call goes on
        /// to the caller, and CommitTran is not reached.
        /// </summary>
        public static void UpdateAttributeEx(string token, SingleAttribute updatedattrib)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.UpdateSingleAttribute(updatedattrib);

                sh.CommitTran();

            }
        }

        /// <summary>
        /// Deletes by the attribute's unique identifier string rather than by a numeric id.
        /// </summary>
        public static void DeleteAttributeEx(string token, string unique_identifier)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.DeleteAttribute(unique_identifier);

                sh.CommitTran();

            }
        }

        /// <summary>
        /// Stores one AttributeValue; DeleteSingleAttributeValue below takes the same kind of
        /// object to remove it.
        /// </summary>
        public static void SetSingleAttributeValue(string token, AttributeValue attvalue)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.SetSingleAttributeValue(attvalue);

                sh.CommitTran();

            }
        }

        public static void DeleteSingleAttributeValue(string token, AttributeValue attvalue)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.DeleteSingleAttributeValue(attvalue);

                sh.CommitTran();

            }
        }

        /// <summary>
        /// Returns the attribute definitions for one application, selected by its sticky id;
        /// GetAttributeValuesForApplication takes the same id and returns the values instead.
        /// </summary>
        public static List<SingleAttribute> GetAttributesForApplication(string token, int sticky_app_id)
        {
            List<SingleAttribute> attribs = new List<SingleAttribute>();
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                attribs = bll.GetAttributesForApplication(sticky_app_id);

                sh.CommitTran();

            }
            return attribs;
        }

        public static List<AttributeValue> GetAttributeValuesForApplication(string token, int sticky_app_id)
        {
            List<AttributeValue> attribvals = new List<AttributeValue>();
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                attribvals = bll.GetAttributeValuesForApplication(sticky_app_id);

                sh.CommitTran();
            }
            return attribvals;
        }

        /// <summary>
        /// Creates a pick list and returns the id from the business layer. The -1 start value is
        /// always overwritten before the return, because an exception from the call or the commit
        /// leaves the method instead of reaching the return.
        /// </summary>
        public static int CreateAttributeList(string token, string name, string description)
        {
            int retval = -1;
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                retval = bll.CreateAttributeList(name, description);
                

                sh.CommitTran();
            }
            return retval;
        }

        /// <summary>
        /// Pick lists are addressed by the integer id that CreateAttributeList returns; the same id
        /// feeds the delete, item and value methods below.
        /// </summary>
        public static void UpdateAttributeList(string token, int picklistid, string newname, string newdescription)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.UpdateAttributeList(picklistid, newname, newdescription);


                sh.CommitTran();
            }
        }

        public static void DeleteAttributeList(string token, int picklistid)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.DeleteAttributeList(picklistid);


                sh.CommitTran();
            }
        }

        public static List<AttributeList> GetAttributeLists(string token)
        {
            List<AttributeList> retvals = new List<AttributeList>();
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                retvals = bll.GetAttributeLists();


                sh.CommitTran();
            }
            return retvals;
        }

        /// <summary>
        /// Adds one value to pick list picklistid and returns the business layer's id for it, which
        /// UpdateAttributeListItem and DeleteAttributeListItem take as pickvalueid. As in
        /// CreateAttributeList, the -1 start value is always overwritten.
        /// </summary>
        public static int AddAttributeListItem(string token, int picklistid, string value)
        {
            int retval = -1;
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                retval = bll.AddAttributeListItem(picklistid, value);


                sh.CommitTran();
            }
            return retval;
            
        }

        public static void UpdateAttributeListItem(string token, int pickvalueid, string newvalue)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.UpdateAttributeListItem(pickvalueid, newvalue);


                sh.CommitTran();
            }
        }

        public static void DeleteAttributeListItem(string token, int pickvalueid)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.DeleteAttributeListItem(pickvalueid);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Lists the values of one pick list, reading them and committing in a single transaction.
        /// </summary>
        public static List<AttributeListValue> GetAttributeListValues(string token, int picklistid)
        {
            List<AttributeListValue> retvals = new List<AttributeListValue>();
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                retvals = bll.GetAttributeListValues(picklistid);
                

                sh.CommitTran();
            }
            return retvals;
        }

        /// <summary>
        /// Links pick list pick_list_id to the attribute named by its unique identifier string, the
        /// same kind of identifier that DeleteAttributeEx takes.
        /// </summary>
        public static void AssignPickList(string token, int pick_list_id, string attribute_unique_identifier)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.AssignPickList(pick_list_id, attribute_unique_identifier);
                
                sh.CommitTran();
            }
        }

        #endregion Get

        #region Read

        /// <summary>
        /// Returns the attributes defined for one entity type and, like the id-list overload,
        /// returns without calling CommitTran.
        /// </summary>
        public static List<Objects.Attribute> Read(string token, string EntityType)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);

                List<Objects.Attribute> list = bll.Read(EntityType);

                return list;
            }
        }

        /// <summary>
        /// Passes one int, entityIdentifiers, together with the entity type to
        /// ReadAttributesBySystemId.
        /// </summary>
        public static List<Objects.Attribute> Read(string token, string entityType, int entityIdentifiers)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);
                
                var reads = bll.ReadAttributesBySystemId(entityType, entityIdentifiers);

                return reads;
            }
        }

        /// <summary>
        /// The token-only overload returns entity type names from ReadAllEntityTypes rather than
        /// attributes.
        /// </summary>
        public static List<string> Read(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);

                List<string> list = bll.ReadAllEntityTypes();

                return list;
            }
        }

        #endregion

        #region Update 

        public static int[] Update(string token, List<Objects.Attribute> attribs)
        {
            PermissionsServiceHelper sh = new PermissionsServiceHelper(token);
            var ints = new List<int>();
            var exs = new BatchExceptions("Failed to update some attributes");
            using (sh)
            {
                sh.BeginTran();
                BusinessLogic.Attribute bll = new BusinessLogic.Attribute(sh.Transaction);
                
                foreach (Objects.Attribute attrib in attribs)
                {
                }
            }
            return ints.ToArray();
        }
        #endregion Update

        #region Delete

        /// <summary>
        /// Removes each id in turn against the entity type, using a Short transaction from
        /// TransactionFactory with no separate BeginTran call here. CommitTran is called after each
        /// removal that succeeds, and an ASMException from either step is recorded so the remaining
        /// ids are still tried. ThrowOnExceptions runs only after the loop.
        /// </summary>
        public static int[] Delete(string token, string entityType, List<int> attribute_ids)
        {
            using (BriveTor.ASM.Common.BusinessLogic.Transaction t = BriveTor.ASM.BusinessLogic.TransactionFactory.Create(token , BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short))
            {
                BriveTor.ASM.BusinessLogic.Attribute bll = new BriveTor.ASM.BusinessLogic.Attribute(t);

                var exs = new BriveTor.ASM.Common.Exceptions.BatchExceptions("Failed to delete some attributes");
                foreach (int attribId in attribute_ids)
                {
                    try
                    {
                        bll.RemoveAttribute(entityType, attribId);

                        t.CommitTran();
                    }
                    catch (BriveTor.ASM.Common.Exceptions.ASMException ex)
                    {
                        exs.AddException(ex);
                    }
                }

                exs.ThrowOnExceptions();
            }
            return null;
        }

        /// <summary>
        /// On success, the removal by attribute name is committed and a one-element array holding 1
        /// is returned from inside the try.
        /// </summary>
        public static int[] Delete(string token, string entityType, string attributeName)
        {
            var retVal = new int[1];
            using (BriveTor.ASM.Common.BusinessLogic.Transaction t = BriveTor.ASM.BusinessLogic.TransactionFactory.Create(token , BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short))
            {
                BriveTor.ASM.BusinessLogic.Attribute bll = new BriveTor.ASM.BusinessLogic.Attribute(t);

                var exs = new BriveTor.ASM.Common.Exceptions.BatchExceptions("Failed to delete some attributes");
                try
                {
                    bll.RemoveAttributeByName(entityType, attributeName);
                    t.CommitTran();
                    retVal[0] = 1;
                    return retVal;
                }
                catch (BriveTor.ASM.Common.Exceptions.ASMException ex)
                {
                    exs.AddException(ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Reports success as a bool: true only after RemoveAttribute and CommitTran both finish.
        /// An exception of any type from either step is caught and becomes a false return.
        /// </summary>
        public static bool Delete(string token, string entityType, int entityId, string attributeName, string attributeIdentifier)
        {
            using (BriveTor.ASM.Common.BusinessLogic.Transaction t = BriveTor.ASM.BusinessLogic.TransactionFactory.Create(token, BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short))
            {
                BriveTor.ASM.BusinessLogic.Attribute bll = new BriveTor.ASM.BusinessLogic.Attribute(t);

                try
                {
                    bll.RemoveAttribute(entityType, entityId, attributeName, attributeIdentifier);

                    t.CommitTran();

                    return true;
                }
                catch
                {

                }
            }

            return false;
        }

        #endregion Delete

        /// <summary>
        /// Reads every AttributePickList in one committed transaction; the initial empty list is
        /// replaced by the business result.
        /// </summary>
        public static List<AttributePickList> GetAllAttributePickLists(string token)
        {
            List<AttributePickList> ret = new List<AttributePickList>();
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                ret = bll.GetAllAttributePickLists();

                sh.CommitTran();
            }
            return ret;
        }

        /// <summary>
        /// Moves one pick-list value to position new_order; how the other values shift is decided
        /// by SetAttributeListValueOrder.
        /// </summary>
        public static void SetAttributeListValueOrder(string token, int value_id, int new_order)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.SetAttributeListValueOrder(value_id, new_order);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Applies one AttributeValue to every application id in app_ids inside a single
        /// transaction, so one commit covers all of them, and if the call throws, that commit is
        /// skipped for all of them.
        /// </summary>
        public static void SetSingleAttributeValueInBulk(string token, AttributeValue value, List<int> app_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.SetSingleAttributeValueInBulk(value, app_ids);

                sh.CommitTran();
            }
        }


        #region BulkImportMethod 

        /// <summary>
        /// Sets the Attribute values to multiple applications in one transaction.
        /// </summary>
        /// <param name="values">Values are the attribute, attribute value and entity id.</param>
        /// <param name="appSIDs">The entity id corresponds to the application sticky id</param>

        public static void SetSingleAttributeValuesInBulk(string token,List<AttributeValue> values, List<int> appSIDs)
        {
            // Unlike the overload above, each AttributeValue in values carries its own attribute
            // and value, with appSIDs passed alongside; the whole list shares one transaction and
            // one commit.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                var bll = new BusinessLogic.Attribute(sh.Transaction);
                bll.SetSingleAttributeValuesInBulk(values,appSIDs );

                sh.CommitTran();
            }
        }
        #endregion
    }

}
