using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
        [WebMethod]
        public int[] Create(string token, List<Objects.Attribute> attribute)
        {
            return AttributeAdmin.Create(token, attribute);
        }

        [WebMethod]
        public int CreateGenericAttribute(string token, Objects.Attribute attribute)
        {
            return AttributeAdmin.Create(token, attribute);
        }

        [WebMethod]
        public List<Objects.Attribute> ReadAttributeNamesForEntityType(string token, string EntityType)
        {
            return AttributeAdmin.Read(token, EntityType);
        }

        [WebMethod]
        public List<string> ReadAllEntityTypes(string token)
        {
            return AttributeAdmin.Read(token);
        }

        [WebMethod]
        public List<Objects.Attribute> ReadAttributesForEntityType(string token, string entityType, int entityId)
        {
            return AttributeAdmin.Read(token, entityType, entityId);
        }

        [WebMethod]
        public List<Objects.Attribute> Read(string token, string entityType, System.Collections.Generic.List<int> attributeIds)
        {
            return AttributeAdmin.Read(token, entityType, attributeIds);
        }

        [WebMethod]
        public int[] Update(string token, List<Objects.Attribute> attribute_details)
        {
            return AttributeAdmin.Update(token, attribute_details);
        }

        [WebMethod]
        public int[] Delete(string token, string entityType, List<int> attributeIds)
        {
            return AttributeAdmin.Delete(token, entityType, attributeIds);
        }

        [WebMethod]
        public string AddSingleAttribute(string token, Objects.SingleAttribute singleattribute)
        {
            return AttributeAdmin.AddAttributeEx(token, singleattribute);
        }

        [WebMethod]
        public void UpdateSingleAttribute(string token, Objects.SingleAttribute singleattribute)
        {
            AttributeAdmin.UpdateAttributeEx(token, singleattribute);
        }

        [WebMethod]
        public void DeleteAttributeEx(string token, string unique_identifier)
        {
            AttributeAdmin.DeleteAttributeEx(token, unique_identifier);
        }

        [WebMethod]
        public void SetSingleAttributeValue(string token, Objects.AttributeValue attvalue)
        {
            AttributeAdmin.SetSingleAttributeValue(token, attvalue);
        }

        [WebMethod]
        public void SetSingleAttributeValueInBulk(string token, Objects.AttributeValue value, List<int> app_ids)
        {
            AttributeAdmin.SetSingleAttributeValueInBulk(token, value, app_ids);
        }

        [WebMethod]
        public void SetSingleAttributeValuesInBulk(string token, List<Objects.AttributeValue> values, List<int> app_ids)
        {
            AttributeAdmin.SetSingleAttributeValuesInBulk(token, values, app_ids);
        }

        [WebMethod]
        public void DeleteSingleAttributeValue(string token, Objects.AttributeValue attvalue)
        {
            AttributeAdmin.DeleteSingleAttributeValue(token, attvalue);
        }

        [WebMethod]
        public List<Objects.SingleAttribute> GetAttributesForApplication(string token, int sticky_app_id)
        {
            return AttributeAdmin.GetAttributesForApplication(token, sticky_app_id);
        }

        [WebMethod]
        public List<Objects.AttributeValue> GetAttributeValuesForApplication(string token, int sticky_app_id)
        {
            return AttributeAdmin.GetAttributeValuesForApplication(token, sticky_app_id);
        }

        [WebMethod]
        public int[] DeleteAttributeByName(string token, string entityType, string attributeName)
        {
            return AttributeAdmin.Delete(token, entityType, attributeName);
        }

        [WebMethod]
        public bool DeleteAttribute(string token, string entityType, int entityId, string attributeName, string attributeIdentifier)
        {
            return AttributeAdmin.Delete(token, entityType, entityId, attributeName, attributeIdentifier);
        }

        [WebMethod]
        public List<Objects.SingleAttribute> GetAllAttributes(string token)
        {
            return AttributeAdmin.GetAllAttributes(token);
        }

        [WebMethod]
        public int CreateAttributeList(string token, string name, string description)
        {
            return AttributeAdmin.CreateAttributeList(token, name, description);
        }

        [WebMethod]
        public void UpdateAttributeList(string token, int picklistid, string newname, string newdescription)
        {
            AttributeAdmin.UpdateAttributeList(token, picklistid, newname, newdescription);
        }

        [WebMethod]
        public void DeleteAttributeList(string token, int picklistid)
        {
            AttributeAdmin.DeleteAttributeList(token, picklistid);
        }

        [WebMethod]
        public List<Objects.AttributeList> GetAttributeLists(string token)
        {
            return AttributeAdmin.GetAttributeLists(token);
        }

        [WebMethod]
        public int AddAttributeListItem(string token, int picklistid, string value)
        {
            return AttributeAdmin.AddAttributeListItem(token, picklistid, value);
        }

        [WebMethod]
        public void UpdateAttributeListItem(string token, int pickvalueid, string newvalue)
        {
            AttributeAdmin.UpdateAttributeListItem(token, pickvalueid, newvalue);
        }

        [WebMethod]
        public void DeleteAttributeListItem(string token, int pickvalueid)
        {
            AttributeAdmin.DeleteAttributeListItem(token, pickvalueid);
        }

        [WebMethod]
        public List<Objects.AttributePickList> GetAllAttributePickLists(string token)
        {
            return AttributeAdmin.GetAllAttributePickLists(token);
        }

        [WebMethod]
        public List<Objects.AttributeListValue> GetAttributeListValues(string token, int picklistid)
        {
            return AttributeAdmin.GetAttributeListValues(token, picklistid);
        }

        [WebMethod]
        public void AssignPickList(string token, int pick_list_id, string attribute_unique_identifier)
        {
            AttributeAdmin.AssignPickList(token, pick_list_id, attribute_unique_identifier);
        }

        [WebMethod]
        public void SetAttributeListValueOrder(string token, int value_id, int new_order)
        {
            AttributeAdmin.SetAttributeListValueOrder(token, value_id, new_order);
        }
    }
}
