using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over AttributeAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMAttribute : WebService
    {
        /// <summary>
        /// Create (a list in, int[] back) and CreateGenericAttribute (a single attribute in, int
        /// back) call two AttributeAdmin.Create overloads. ASMX needs a distinct operation name for
        /// each, so the web names differ from the admin names.
        /// </summary>
        [WebMethod]
        public int[] Create(string token, List<Objects.Attribute> attribute)
        {
            try
            {
                return AttributeAdmin.Create(token, attribute);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler cannot see whether wrap_and_throw returns, so this rethrow closes
                // the path. If the call does return, the original exception goes on with its stack
                // trace.
                throw;
            }
        }

        [WebMethod]
        public int CreateGenericAttribute(string token, Objects.Attribute attribute)
        {
            try
            {
                return AttributeAdmin.Create(token, attribute);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// ReadAttributeNamesForEntityType, ReadAllEntityTypes, ReadAttributesForEntityType and
        /// Read all map to AttributeAdmin.Read overloads, told apart only by their parameters.
        /// Renaming a web method changes the operation clients call, not the overload chosen.
        /// </summary>
        [WebMethod]
        public List<Objects.Attribute> ReadAttributeNamesForEntityType(string token, string EntityType)
        {
            try
            {
                return AttributeAdmin.Read(token, EntityType);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<string> ReadAllEntityTypes(string token)
        {
            try
            {
                return AttributeAdmin.Read(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// entityId selects one entity of entityType, while attributeIds in Read select attributes
        /// instead. Both are ints, so mixing them up still compiles.
        /// </summary>
        [WebMethod]
        public List<Objects.Attribute> ReadAttributesForEntityType(string token, string entityType, int entityId)
        {
            try
            {
                return AttributeAdmin.Read(token, entityType, entityId);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Attribute> Read(string token, string entityType, System.Collections.Generic.List<int> attributeIds)
        {
            try
            {
                return AttributeAdmin.Read(token, entityType, attributeIds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Update mirrors Create: a list in, an int[] back.
        /// </summary>
        [WebMethod]
        public int[] Update(string token, List<Objects.Attribute> attribute_details)
        {
            try
            {
                return AttributeAdmin.Update(token, attribute_details);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Delete, DeleteAttributeByName and DeleteAttribute are again AttributeAdmin.Delete
        /// overloads. The first two return int[], and DeleteAttribute returns bool.
        /// </summary>
        [WebMethod]
        public int[] Delete(string token, string entityType, List<int> attributeIds)
        {
            try
            {
                return AttributeAdmin.Delete(token, entityType, attributeIds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The Ex methods work on SingleAttribute and a string unique_identifier, not the int ids
        /// used by Create, Update and Delete. AddSingleAttribute passes back the string result of
        /// AddAttributeEx.
        /// </summary>
        [WebMethod]
        public string AddSingleAttribute(string token, Objects.SingleAttribute singleattribute)
        {
            try
            {
                return AttributeAdmin.AddAttributeEx(token, singleattribute);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSingleAttribute(string token, Objects.SingleAttribute singleattribute)
        {
            try
            {
                AttributeAdmin.UpdateAttributeEx(token, singleattribute);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteAttributeEx(string token, string unique_identifier)
        {
            try
            {
                AttributeAdmin.DeleteAttributeEx(token, unique_identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSingleAttributeValue(string token, Objects.AttributeValue attvalue)
        {
            try
            {
                AttributeAdmin.SetSingleAttributeValue(token, attvalue);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// SetSingleAttributeValueInBulk pairs one AttributeValue with app_ids, while
        /// SetSingleAttributeValuesInBulk takes a list of values with the same app_ids. An empty
        /// app_ids is passed on as is.
        /// </summary>
        [WebMethod]
        public void SetSingleAttributeValueInBulk(string token, Objects.AttributeValue value, List<int> app_ids)
        {
            try
            {
                AttributeAdmin.SetSingleAttributeValueInBulk(token, value, app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSingleAttributeValuesInBulk(string token, List<Objects.AttributeValue> values, List<int> app_ids)
        {
            try
            {
                AttributeAdmin.SetSingleAttributeValuesInBulk(token, values, app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSingleAttributeValue(string token, Objects.AttributeValue attvalue)
        {
            try
            {
                AttributeAdmin.DeleteSingleAttributeValue(token, attvalue);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// GetAttributesForApplication returns SingleAttribute objects and
        /// GetAttributeValuesForApplication returns AttributeValue objects. Both take a sticky
        /// application id.
        /// </summary>
        [WebMethod]
        public List<Objects.SingleAttribute> GetAttributesForApplication(string token, int sticky_app_id)
        {
            try
            {
                return AttributeAdmin.GetAttributesForApplication(token, sticky_app_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.AttributeValue> GetAttributeValuesForApplication(string token, int sticky_app_id)
        {
            try
            {
                return AttributeAdmin.GetAttributeValuesForApplication(token, sticky_app_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int[] DeleteAttributeByName(string token, string entityType, string attributeName)
        {
            try
            {
                return AttributeAdmin.Delete(token, entityType, attributeName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteAttribute(string token, string entityType, int entityId, string attributeName, string attributeIdentifier)
        {
            try
            {
                return AttributeAdmin.Delete(token, entityType, entityId, attributeName, attributeIdentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.SingleAttribute> GetAllAttributes(string token)
        {
            try
            {
                return AttributeAdmin.GetAllAttributes(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Attribute lists are addressed by picklistid and their items by pickvalueid. Both are
        /// ints, so passing one for the other compiles and reaches the admin.
        /// </summary>
        [WebMethod]
        public int CreateAttributeList(string token, string name, string description)
        {
            try
            {
                return AttributeAdmin.CreateAttributeList(token, name, description);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateAttributeList(string token, int picklistid, string newname, string newdescription)
        {
            try
            {
                AttributeAdmin.UpdateAttributeList(token, picklistid, newname, newdescription);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteAttributeList(string token, int picklistid)
        {
            try
            {
                AttributeAdmin.DeleteAttributeList(token, picklistid);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.AttributeList> GetAttributeLists(string token)
        {
            try
            {
                return AttributeAdmin.GetAttributeLists(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int AddAttributeListItem(string token, int picklistid, string value)
        {
            try
            {
                return AttributeAdmin.AddAttributeListItem(token, picklistid, value);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateAttributeListItem(string token, int pickvalueid, string newvalue)
        {
            try
            {
                AttributeAdmin.UpdateAttributeListItem(token, pickvalueid, newvalue);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteAttributeListItem(string token, int pickvalueid)
        {
            try
            {
                AttributeAdmin.DeleteAttributeListItem(token, pickvalueid);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// GetAllAttributePickLists returns AttributePickList objects, while GetAttributeLists
        /// returns AttributeList. They are separate calls to AttributeAdmin.
        /// </summary>
        [WebMethod]
        public List<Objects.AttributePickList> GetAllAttributePickLists(string token)
        {
            try
            {
                return AttributeAdmin.GetAllAttributePickLists(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.AttributeListValue> GetAttributeListValues(string token, int picklistid)
        {
            try
            {
                return AttributeAdmin.GetAttributeListValues(token, picklistid);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// pick_list_id is an int, but the attribute is named by its string unique identifier, as
        /// in the Ex methods.
        /// </summary>
        [WebMethod]
        public void AssignPickList(string token, int pick_list_id, string attribute_unique_identifier)
        {
            try
            {
                AttributeAdmin.AssignPickList(token, pick_list_id, attribute_unique_identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// new_order goes through unchecked; AttributeAdmin decides whether negative or
        /// out-of-range orders are accepted.
        /// </summary>
        [WebMethod]
        public void SetAttributeListValueOrder(string token, int value_id, int new_order)
        {
            try
            {
                AttributeAdmin.SetAttributeListValueOrder(token, value_id, new_order);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
