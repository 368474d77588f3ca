using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over PlatformAdmin.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMPlatform : WebService
    {
        [WebMethod]
        public Objects.Platform ReadLicenseInfo(string token)
        {
            return PlatformAdmin.Read(token);
        }

        [WebMethod]
        public void CreateDeprecatedTables(string token)
        {
            PlatformAdmin.CreateDeprecatedTables(token);
        }

        [WebMethod]
        public List<Objects.OSSnapshot> ReadLoadedSnapshots(string token)
        {
            return PlatformAdmin.ReadLoadedSnapshots(token);
        }

        [WebMethod]
        public List<Objects.OSImageItem> ReadLoadedOSImages(string token)
        {
            return PlatformAdmin.ReadLoadedImages(token);
        }

        [WebMethod]
        public List<Objects.DeprecatedMappingItem> ReadDeprecatedOSMappings(string token)
        {
            return PlatformAdmin.ReadDeprecatedOSMappings(token);
        }

        [WebMethod]
        public void UpdateDeprecatedOSMappings(string token, List<Objects.DeprecatedMappingItem> newmappings)
        {
            PlatformAdmin.UpdateDeprecatedMappings(token, newmappings);
        }

        [WebMethod]
        public string ReadDatabaseName(string token)
        {
            return PlatformAdmin.ReadDatabaseName(token);
        }

        [WebMethod]
        public int PerformMaintenance(string token)
        {
            return PlatformAdmin.PerformMaintenance(token);
        }

        [WebMethod]
        [return: XmlElement(IsNullable=true)]
        public int? PerformMaintenanceFromQueue(string token, int queued_item_id)
        {
            return PlatformAdmin.PerformMaintenanceFromQueue(token, queued_item_id);
        }

        [WebMethod]
        public void DeleteLoadedImage(string token, int image_id)
        {
            PlatformAdmin.DeleteLoadedImage(token, image_id);
        }

        [WebMethod]
        public void RenameLoadedImage(string token, int image_id, string newname, string newdescription)
        {
            PlatformAdmin.RenameLoadedImage(token, image_id, newname, newdescription);
        }

        [WebMethod]
        public List<Objects.ImageConfigurationProfile> GetImageConfigurationProfiles(string token)
        {
            return PlatformAdmin.GetImageConfigurationProfiles(token);
        }

        [WebMethod]
        public Objects.ModuleImageConfiguration GetImageConfigurationForModule(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots)
        {
            return PlatformAdmin.GetImageConfigurationForModule(token, profile, mod_identifier, get_images, use_loaded_snapshots);
        }

        [WebMethod]
        public Objects.ImageConfigurationProfile UpdateProfileWithDefaults(string token, Objects.ImageConfigurationProfile profileToUpdate)
        {
            return PlatformAdmin.UpdateProfileWithDefaults(token, profileToUpdate);
        }

        [WebMethod]
        public Boolean SaveImageConfigurationProfile(Objects.ImageConfigurationProfile changedProfile, string token)
        {
            return PlatformAdmin.SaveImageConfigurationProfile(changedProfile, token);
        }
    }
}
