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
    /// The web service over PlatformAdmin.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMPlatform : WebService
    {
        /// <summary>
        /// The SOAP operation name is ReadLicenseInfo, but it calls PlatformAdmin.Read. Operation
        /// names are part of the contract, so they stay fixed even where the admin method is named
        /// differently.
        /// </summary>
        [WebMethod]
        public Objects.Platform ReadLicenseInfo(string token)
        {
            try
            {
                return PlatformAdmin.Read(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CreateDeprecatedTables(string token)
        {
            try
            {
                PlatformAdmin.CreateDeprecatedTables(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow satisfies the compiler and keeps the original exception if
                // wrap_and_throw returns.
                throw;
            }
        }

        [WebMethod]
        public List<Objects.OSSnapshot> ReadLoadedSnapshots(string token)
        {
            try
            {
                return PlatformAdmin.ReadLoadedSnapshots(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The operation name ReadLoadedOSImages maps to PlatformAdmin.ReadLoadedImages. Search by
        /// the admin name when tracing this call.
        /// </summary>
        [WebMethod]
        public List<Objects.OSImageItem> ReadLoadedOSImages(string token)
        {
            try
            {
                return PlatformAdmin.ReadLoadedImages(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.DeprecatedMappingItem> ReadDeprecatedOSMappings(string token)
        {
            try
            {
                return PlatformAdmin.ReadDeprecatedOSMappings(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The operation name UpdateDeprecatedOSMappings maps to
        /// PlatformAdmin.UpdateDeprecatedMappings. newmappings is passed as received.
        /// </summary>
        [WebMethod]
        public void UpdateDeprecatedOSMappings(string token, List<Objects.DeprecatedMappingItem> newmappings)
        {
            try
            {
                PlatformAdmin.UpdateDeprecatedMappings(token, newmappings);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string ReadDatabaseName(string token)
        {
            try
            {
                return PlatformAdmin.ReadDatabaseName(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int PerformMaintenance(string token)
        {
            try
            {
                return PlatformAdmin.PerformMaintenance(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The attribute below declares the return element nillable, so a null result is written as
        /// an element marked xsi:nil. Clients generated from the contract rely on that declaration.
        /// </summary>
        [WebMethod]
        [return: XmlElement(IsNullable=true)]
        public int? PerformMaintenanceFromQueue(string token, int queued_item_id)
        {
            try
            {
                return PlatformAdmin.PerformMaintenanceFromQueue(token, queued_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteLoadedImage(string token, int image_id)
        {
            try
            {
                PlatformAdmin.DeleteLoadedImage(token, image_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// newname and newdescription are forwarded unchecked. Null or empty values reach
        /// PlatformAdmin.RenameLoadedImage as sent.
        /// </summary>
        [WebMethod]
        public void RenameLoadedImage(string token, int image_id, string newname, string newdescription)
        {
            try
            {
                PlatformAdmin.RenameLoadedImage(token, image_id, newname, newdescription);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ImageConfigurationProfile> GetImageConfigurationProfiles(string token)
        {
            try
            {
                return PlatformAdmin.GetImageConfigurationProfiles(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The two flags are passed straight through in the same order. Swapping get_images and
        /// use_loaded_snapshots here would compile, because both are bool.
        /// </summary>
        [WebMethod]
        public Objects.ModuleImageConfiguration GetImageConfigurationForModule(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots)
        {
            try
            {
                return PlatformAdmin.GetImageConfigurationForModule(token, profile, mod_identifier, get_images, use_loaded_snapshots);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ImageConfigurationProfile UpdateProfileWithDefaults(string token, Objects.ImageConfigurationProfile profileToUpdate)
        {
            try
            {
                return PlatformAdmin.UpdateProfileWithDefaults(token, profileToUpdate);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Unlike every other method here, the token comes second. Generated client proxies follow
        /// this parameter order, so reordering it changes their signature.
        /// </summary>
        [WebMethod]
        public Boolean SaveImageConfigurationProfile(Objects.ImageConfigurationProfile changedProfile, string token)
        {
            try
            {
                return PlatformAdmin.SaveImageConfigurationProfile(changedProfile, token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
