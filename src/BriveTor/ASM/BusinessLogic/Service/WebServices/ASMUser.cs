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
    /// The web service over UserAdmin.
    /// </summary>
    [WebService(Namespace = "http://asm-services.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMUser : WebService
    {
        /// <summary>
        /// Every method in this service only forwards to UserAdmin and sends any exception through
        /// XMLExceptionWrapper. The trailing throw in each catch is needed for it to compile, and
        /// it rethrows err if the wrapper returns.
        /// </summary>
        [WebMethod]
        public List<Objects.User> Read(string token, List<int> user_ids)
        {
            try
            {
                return UserAdmin.Read(token, user_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Country> ReadCountries(string token)
        {
            try
            {
                return UserAdmin.ReadCountries(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.User> Create(string token, List<Objects.User> users)
        {
            try
            {
                return UserAdmin.Create(token, users);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Delete(string token, List<int> user_ids)
        {
            try
            {
                UserAdmin.Delete(token, user_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Update(string token, List<Objects.User> user_details)
        {
            try
            {
                UserAdmin.Update(token, user_details);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateSelectedApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            try
            {
                UserAdmin.UpdateSelectedApplicationGroups(token, user_id, application_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void AssignApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            try
            {
                UserAdmin.AssignApplicationGroup(token, user_id, application_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UnassignApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            try
            {
                UserAdmin.UnassignApplicationGroups(token, user_id, application_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationGroup> ReadSelectedApplicationGroups(string token, int user_id)
        {
            try
            {
                return UserAdmin.ReadSelectedApplicationGroups(token, user_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettings(string token, List<string> settings_names)
        {
            try
            {
                // Copies each key/value pair from UserAdmin.GetSettings into a Setting. The
                // resulting list keeps the order in which that result enumerates. A name that
                // GetSettings does not return simply does not appear in the list.
                List<Objects.Setting> settings = new List<Objects.Setting>();
                foreach (KeyValuePair<string, string> setting in UserAdmin.GetSettings(token, settings_names))
                {
                    settings.Add(new Objects.Setting(setting.Key, setting.Value));
                }
                return settings;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSettings(string token, List<Objects.Setting> settings)
        {
            try
            {
                // Folded into a dictionary keyed by name before the single SetSettings call. A
                // duplicate name does not throw; the later entry overwrites the earlier one. For
                // example, [("a","1"), ("a","2")] sends a=2. A null Name or a null list throws
                // before UserAdmin is called, so no setting is stored.
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (Objects.Setting setting in settings)
                {
                    values[setting.Name] = setting.Value;
                }
                UserAdmin.SetSettings(token, values);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string Hash(string token)
        {
            try
            {
                return UserAdmin.Hash(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The selection is identified by a Selection value here. SetSelectionByName identifies it
        /// by name through the string overload of UserAdmin.SetSelection.
        /// </summary>
        [WebMethod]
        public int SetSelection(string token, List<int> applicationIds, Selection selection)
        {
            try
            {
                return UserAdmin.SetSelection(token, applicationIds, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Named with a ByName suffix because web methods need distinct names. The same applies to
        /// GetSelectionByName and DeleteSelectionByName below.
        /// </summary>
        [WebMethod]
        public int SetSelectionByName(string token, List<int> applicationIds, string selectionName)
        {
            try
            {
                return UserAdmin.SetSelection(token, applicationIds, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<int> GetSelection(string token, Selection selection)
        {
            try
            {
                return UserAdmin.GetSelection(token, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<int> GetSelectionByName(string token, string selectionName)
        {
            try
            {
                return UserAdmin.GetSelection(token, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Returns the bool from UserAdmin.DeleteSelection unchanged.
        /// </summary>
        [WebMethod]
        public bool DeleteSelection(string token, Selection selection)
        {
            try
            {
                return UserAdmin.DeleteSelection(token, selection);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteSelectionByName(string token, string selectionName)
        {
            try
            {
                return UserAdmin.DeleteSelection(token, selectionName);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

    }
}
