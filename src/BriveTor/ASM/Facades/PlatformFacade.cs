/*
 * Gives the client static calls for OS image data on the ASMPlatform service: loaded images, the
 * deprecated image mapping tables and image configuration profiles. Every call sends
 * UserProfile.Session. Long operations start an asynchronous Begin call, show a modal
 * ServiceCallForm that closes through form.ServiceFinished, then collect the result with the
 * matching End call. Most methods, after a timeout, log in again through FacadeCommon and repeat
 * themselves. Other errors either go to BaseFacade.HandleError with a resource message, after
 * which reads return an empty array or null, or are rethrown as the exception
 * WebServiceFactory.unwrap_and_log_exception builds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Controls;
using System.Web.Services.Protocols;
using BriveTor.ASM.Common;
using CommonResources = BriveTor.ASM.Common.Properties.Resources;
namespace BriveTor.ASM.Facades
{
    public class PlatformFacade : BaseFacade
    {
        public static OSImageItem[] GetLoadedImages()
        {
            try
            {
                    return WebServiceFactory.ASMPlatform.ReadLoadedOSImages(
                    UserProfile.Session
                    );
            }
            catch (Exception se)
            {
                // The retry calls this same method, so a second timeout after a successful login
                // retries again.
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetLoadedImages();
                }

                PlatformFacade_ErrorHandler(
                    se,
                    CommonResources.There_was_an_error_reading_the_loaded_os_images);
            }
            // Reached only when the error handler returns, so callers get an empty array rather
            // than null after a reported failure.
            return new OSImageItem[] { };
        }


        /// <summary>
        /// Generates the deprecated tables.
        /// </summary>
        public static void GenerateDeprecatedTables()
        {
            using (ServiceCallForm form = new ServiceCallForm(CommonResources.Regenerating_OS_Image_relationships___,false))
            {
                try
                {

                    IAsyncResult result = WebServiceFactory.ASMPlatform.BeginCreateDeprecatedTables(
                    UserProfile.Session,
                    form.ServiceFinished, null);
                    // Set before ShowDialog so the progress dialog opens centred on the screen.
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog(null, result);

                    // Cancel is checked before End is called, so a cancelled call never has its
                    // result collected.
                    if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMPlatform.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }

                    WebServiceFactory.ASMPlatform.EndCreateDeprecatedTables(result);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    // Caught and rethrown on its own so the general handler below does not treat
                    // the cancel as a service error or try to log in again.
                    throw;
                }
                catch (Exception se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        GenerateDeprecatedTables();
                        return;
                    }
                    // The returned exception is thrown, so the caller sees the unwrapped and
                    // logged error instead of the raw one.
                    throw WebServiceFactory.unwrap_and_log_exception(se);
                }
            }
        }

        /// <summary>
        /// Gets the deprecated OS mappings.
        /// </summary>
        /// <returns></returns>
        public static DeprecatedMappingItem[] GetDeprecatedOSMappings()
        {
            try
            {
                return WebServiceFactory.ASMPlatform.ReadDeprecatedOSMappings(
                    UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetDeprecatedOSMappings();
                }

                PlatformFacade_ErrorHandler(
                   se,
                    CommonResources.There_was_an_error_reading_the_OS_Image_relationships);
            }
            // Reached only after the error handler returns; callers then get an empty mapping
            // array.
            return new DeprecatedMappingItem[] { };
        }

        /// <summary>
        /// Updates the deprecated OS mappings.
        /// </summary>
        /// <param name="newmappings">The newmappings.</param>
        public static void UpdateDeprecatedOSMappings(List<DeprecatedMappingItem> newmappings, bool use_gui = true)
        {
            using (ServiceCallForm form = new ServiceCallForm(CommonResources.Updating_Image_relationship_mappings___, false))
            {
                try
                {
                    IAsyncResult result = WebServiceFactory.ASMPlatform.BeginUpdateDeprecatedOSMappings(
                        UserProfile.Session,
                        newmappings.ToArray(),
                        form.ServiceFinished, null);

                    // With use_gui false no dialog is shown, so the call cannot be cancelled and
                    // EndUpdateDeprecatedOSMappings waits for the call to finish.
                    if (use_gui)
                    {
                        form.ShowDialog(null, result);

                        if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMPlatform.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }
                    }

                    WebServiceFactory.ASMPlatform.EndUpdateDeprecatedOSMappings(result);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        // The retry passes true, so it shows the progress dialog even when the
                        // first attempt ran with use_gui false.
                        UpdateDeprecatedOSMappings(newmappings, true);
                        return;
                    }
                    throw WebServiceFactory.unwrap_and_log_exception(se);
                }
            }
        }

        public static void RenameLoadedImage(int image_id, string newname, string newdescription)
        {
            try
            {
                // A blocking call with no progress dialog; failures other than a timeout go to the
                // error handler and are not rethrown here.
                WebServiceFactory.ASMPlatform.RenameLoadedImage(
                    UserProfile.Session,
                    image_id, newname, newdescription);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    RenameLoadedImage(image_id, newname, newdescription);
                    return;
                }

                PlatformFacade_ErrorHandler(
                    se,
                      CommonResources.There_was_an_error_renaming_the_loaded_image_);
            }
        }

        public static void DeleteLoadedImage(int image_id)
        {
            using (ServiceCallForm form = new ServiceCallForm(CommonResources.Deleting_Operating_System_Image, false))
            {
                try
                {
                    IAsyncResult result = WebServiceFactory.ASMPlatform.BeginDeleteLoadedImage(
                        UserProfile.Session, image_id, form.ServiceFinished, null);
                    form.ShowDialog(null, result);
                    form.StartPosition = FormStartPosition.CenterScreen;
                    // Any fault raised by the delete surfaces from this End call and goes to the
                    // handler below.
                    WebServiceFactory.ASMPlatform.EndDeleteLoadedImage(result);
                }
                catch (Exception se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        DeleteLoadedImage(image_id);
                        return;
                    }
                    throw WebServiceFactory.unwrap_and_log_exception(se);
                }
            }
        }
        public static ImageConfigurationProfile[] GetImageConfigurationProfiles(bool showGui = true)
        {
            try
            {
                // showGui chooses between the asynchronous call behind the progress dialog and a
                // plain blocking call.
                if (showGui)
                {
                    using (ServiceCallForm form = new ServiceCallForm(CommonResources.Retreiving_Image_Configurations, false))
                    {
                        IAsyncResult result = WebServiceFactory.ASMPlatform.BeginGetImageConfigurationProfiles(
                            UserProfile.Session, form.ServiceFinished, null);
                        form.ShowDialog(null, result);

                        return WebServiceFactory.ASMPlatform.EndGetImageConfigurationProfiles(result);
                    }
                }

                return WebServiceFactory.ASMPlatform.GetImageConfigurationProfiles(UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    // After a timeout and a new login the profiles are read with the blocking
                    // call, without the dialog, whatever showGui was.
                    return WebServiceFactory.ASMPlatform.GetImageConfigurationProfiles(UserProfile.Session);
                }
                throw WebServiceFactory.unwrap_and_log_exception(se);
            }
            return new ImageConfigurationProfile[] { };
        }

        public static ModuleImageConfiguration GetImageDependenciesforProfileModuleByName(string profile_name, string module_identifier)
        {
            try
            {
                // Has no timeout retry; every failure is rethrown after unwrapping and logging.
                return WebServiceFactory.ASMPlatform.GetImageConfigurationForModule(
                    UserProfile.Session,
                    profile_name,
                    module_identifier,
                    false,
                    false);
            }
            catch (Exception se)
            {
                throw WebServiceFactory.unwrap_and_log_exception(se);
            }
        }

        public static bool SaveImageConfigurationProfile(ImageConfigurationProfile changedProfile)
        {
            using (ServiceCallForm form = new ServiceCallForm(CommonResources.Saving_Image_Configurations, false))
            {
                try
                {
                    // In this call the profile comes before the session in the argument list.
                    IAsyncResult result = WebServiceFactory.ASMPlatform.BeginSaveImageConfigurationProfile(changedProfile,
                        UserProfile.Session, form.ServiceFinished, null);

                    form.ShowDialog(null, result);

                    return WebServiceFactory.ASMPlatform.EndSaveImageConfigurationProfile(result);
                }
                catch (Exception se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        return SaveImageConfigurationProfile(changedProfile);
                    }
                    throw WebServiceFactory.unwrap_and_log_exception(se);
                }
            }
        }

        /// <summary>
        /// Routes errors to BaseFacade.HandleError with a fixed source name string and the caller's
        /// message.
        /// </summary>
        private static void PlatformFacade_ErrorHandler(
         Exception se, string err_str)
        {

            BaseFacade.HandleError("BriveTor.ASM.Facades.ExternDataSourceFacade.cs", err_str, se);

        }

        public static ImageConfigurationProfile UpdateProfileWithDefaults(ImageConfigurationProfile profile)
        {
            try
            {
                // Blocking call with no timeout retry; any failure is reported through the error
                // handler.
                return WebServiceFactory.ASMPlatform.UpdateProfileWithDefaults
                    (UserProfile.Session, profile);

            }
            catch (Exception se)
            {
                PlatformFacade_ErrorHandler(
                    se,
                    CommonResources.There_was_an_error_updating_the_image_configuration_profile_);
                // Reached only after the error handler returns, so callers must handle a null
                // profile.
                return null;
            }
        }



    }
}
