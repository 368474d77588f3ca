using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over UserAdmin.
    /// </summary>
    [WebService(Namespace = "http://asm-services.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMUser : WebService
    {
        [WebMethod]
        public List<Objects.User> Read(string token, List<int> user_ids)
        {
            return UserAdmin.Read(token, user_ids);
        }

        [WebMethod]
        public List<Objects.Country> ReadCountries(string token)
        {
            return UserAdmin.ReadCountries(token);
        }

        [WebMethod]
        public List<Objects.User> Create(string token, List<Objects.User> users)
        {
            return UserAdmin.Create(token, users);
        }

        [WebMethod]
        public void Delete(string token, List<int> user_ids)
        {
            UserAdmin.Delete(token, user_ids);
        }

        [WebMethod]
        public void Update(string token, List<Objects.User> user_details)
        {
            UserAdmin.Update(token, user_details);
        }

        [WebMethod]
        public void UpdateSelectedApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            UserAdmin.UpdateSelectedApplicationGroups(token, user_id, application_group_ids);
        }

        [WebMethod]
        public void AssignApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            UserAdmin.AssignApplicationGroup(token, user_id, application_group_ids);
        }

        [WebMethod]
        public void UnassignApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            UserAdmin.UnassignApplicationGroups(token, user_id, application_group_ids);
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> ReadSelectedApplicationGroups(string token, int user_id)
        {
            return UserAdmin.ReadSelectedApplicationGroups(token, user_id);
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettings(string token, List<string> settings_names)
        {
            List<Objects.Setting> settings = new List<Objects.Setting>();
            foreach (KeyValuePair<string, string> setting in UserAdmin.GetSettings(token, settings_names))
            {
                settings.Add(new Objects.Setting(setting.Key, setting.Value));
            }
            return settings;
        }

        [WebMethod]
        public void SetSettings(string token, List<Objects.Setting> settings)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Objects.Setting setting in settings)
            {
                values[setting.Name] = setting.Value;
            }
            UserAdmin.SetSettings(token, values);
        }

        [WebMethod]
        public string Hash(string token)
        {
            return UserAdmin.Hash(token);
        }

        [WebMethod]
        public int SetSelection(string token, List<int> applicationIds, Selection selection)
        {
            return UserAdmin.SetSelection(token, applicationIds, selection);
        }

        [WebMethod]
        public int SetSelectionByName(string token, List<int> applicationIds, string selectionName)
        {
            return UserAdmin.SetSelection(token, applicationIds, selectionName);
        }

        [WebMethod]
        public List<int> GetSelection(string token, Selection selection)
        {
            return UserAdmin.GetSelection(token, selection);
        }

        [WebMethod]
        public List<int> GetSelectionByName(string token, string selectionName)
        {
            return UserAdmin.GetSelection(token, selectionName);
        }

        [WebMethod]
        public bool DeleteSelection(string token, Selection selection)
        {
            return UserAdmin.DeleteSelection(token, selection);
        }

        [WebMethod]
        public bool DeleteSelectionByName(string token, string selectionName)
        {
            return UserAdmin.DeleteSelection(token, selectionName);
        }

    }
}
