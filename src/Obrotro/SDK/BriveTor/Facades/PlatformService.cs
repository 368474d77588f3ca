/*
 * Wraps the platform and licensing web-service calls made for OS images, passing the server's
 * logon token on each one. Any SoapException is handed to XMLExceptionWrapper.unwrap_and_throw
 * first, and the original fault is rethrown with its stack if that call returns. A lookup by id
 * fetches the whole image list and searches it locally.
 */
using System;
using System.Globalization;
using System.Linq;
using BriveTor.ASM.Common.Exceptions;
using Obrotro.SDK.BriveTor.Properties;
using TaskManager;
using BriveTor.ASM.Common.WebServices;

namespace Obrotro.SDK.BriveTor.Facades
{
    internal class PlatformFacade
    {
        /// <summary>
        /// Supplies both the service factory and the logon token used on every call.
        /// </summary>
        private Server server;
        public PlatformFacade(Server server)
        {
            this.server = server;
        }

        public OSImageItem[] ReadAllOSImages()
        {
            try
            {
                return this.server.ServiceFactory.PlatformService.ReadLoadedOSImages(this.server.LogonToken);
            }
            catch (System.Web.Services.Protocols.SoapException sx)
            {
                XMLExceptionWrapper.unwrap_and_throw(sx);
                throw;
            }
        }

        internal void Delete(TrackedOSImage image)
        {
            try
            {

                // Id.Value throws if the tracked image has no id, and the 64-bit id is narrowed to
                // int for the service call.
                server.ServiceFactory.PlatformService.DeleteLoadedImage(server.LogonToken, (int) image.Id.Value);
            }
            catch (System.Web.Services.Protocols.SoapException sx)
            {
                XMLExceptionWrapper.unwrap_and_throw(sx);
                throw;
            }
        }

        public bool IsProductionManagerEnabled
        {
            // The entitlement is queried live on every read, with nothing cached.
            get { return server.ServiceFactory.LicensingService.HasEntitlement(server.LogonToken, "Production Manager"); }
        }

        internal OSImageItem ReadOSImage(int osId)
        {
            try
            {
                var images = ReadAllOSImages();



                // Matching happens on the client side; if several items share the id, the first
                // one wins.
                var image = images.FirstOrDefault(i => i.Imageid == osId);

                // This ArgumentOutOfRangeException is not a SoapException, so it passes the catch
                // below unchanged.
                if (image == null)
                    throw new ArgumentOutOfRangeException("osId", string.Format(CultureInfo.CurrentCulture, Resources.Error_MissingById, "OSImage", osId));

                return image;


            }
            catch (System.Web.Services.Protocols.SoapException sx)
            {
                XMLExceptionWrapper.unwrap_and_throw(sx);
                throw;
            }
        }

        internal ModuleImageConfiguration GetOSImageCombinations(string moduleIdentfier)
        {
            try
            {
            
                return server.ServiceFactory.PlatformService.GetImageConfigurationForModule(server.LogonToken, "default", moduleIdentfier, false, true);
            }
            catch (System.Web.Services.Protocols.SoapException sx)
            {
                XMLExceptionWrapper.unwrap_and_throw(sx);
                throw;
            }
        }
    }
}
