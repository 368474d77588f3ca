using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Facades;
using Obrotro.SDK.BriveTor.Properties;
using TaskManager;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// The service that is available from a server object that exposes all operations related to OSImage objects
    /// </summary>
    public class OSImageService
    {
        private Server _server;

        /// <summary>
        /// Constructs an instance of the OSImageService class.
        /// </summary>
        internal OSImageService(Server server)
        {
            if (server == null)
                throw new ArgumentNullException("server");
            _server = server;
        }

        /// <summary>
        /// Gets the OS Images loaded in the server
        /// </summary>
        /// <returns></returns>
        public Collection<OSImage> Get()
        {
            // A count of -1 means no limit, and an offset of 0 starts at the first image.
            return Get(filterBy: OSImageFilter.None, filterValue: null,
                       count: -1, offset: 0, orderBy: OSImageFilter.None);
        }



        private Collection<OSImage> Get(OSImageFilter filterBy, object filterValue, int count, int offset, OSImageFilter orderBy)
        {
            
            
            var service = new PlatformFacade(_server);


            // All images are read from the server on every call. Filtering, ordering and paging
            // then happen in memory.
            IEnumerable<OSImageItem> images = service.ReadAllOSImages();

            switch (filterBy)
            {
                case OSImageFilter.Name:
                    // A null filterValue keeps every image. Otherwise filterValue must be a string
                    // and is matched ordinally, ignoring case.
                    images = images.Where(
                        i => (filterValue == null) || (string.Compare(i.ImageName, (string)filterValue, StringComparison.OrdinalIgnoreCase) == 0)
                    );
                    break;
            }

            switch (orderBy)
            {
                case OSImageFilter.Name:
                    // Uses the default string comparer, which is culture-sensitive, unlike the
                    // ordinal name filter above.
                    images = images.OrderBy(i => i.ImageName);
                    break;
            }


            // Skip runs before Take. With offset 10 and count 5, the result holds images 10 to 14.
            images = images.Skip(offset);

            // Only -1 means unlimited. Take with any other negative count yields nothing.
            if (count != -1)
                images = images.Take(count);

            var result = from image in images
                         select   OSImage.FromTracked(BriveTor.TrackedOSImage.GetTracked(_server, image))
                         ;

            // ToList forces the query here, so the server read and the wrapping happen before
            // return.
            return new Collection<OSImage>(result.ToList());
        }


        /// <summary>
        /// Adds a new OS image from an existing snapshot.
        /// </summary>
        /// <param name="importDetails"></param>
        /// <param name="outputFolder"></param>
        /// <param name="logFile"></param>
        /// <returns></returns>
        public OSImage Import(ImportOSSourceDetails importDetails, string outputFolder, out string logFile)
        {
            return Import(importDetails, outputFolder, out logFile, synchronizationContext: null);
        }


        /// <summary>
        /// Adds a new OS image from an existing snapshot.
        /// </summary>
        /// <param name="importDetails"></param>
        /// <param name="outputFolder"></param>
        /// <param name="logFile"></param>
        /// <param name="synchronizationContext"></param>
        /// <returns></returns>
        public OSImage Import(ImportOSSourceDetails importDetails, string outputFolder, out string logFile, SynchronizationContext synchronizationContext)
        {
            // The calling thread's context may itself be null.
            if (synchronizationContext == null)
                synchronizationContext = SynchronizationContext.Current; // Use the context carried by the thread.

            return BriveTor.TrackedOSImage.Import(_server, outputFolder, importDetails, out logFile, synchronizationContext);
        }




        /// <summary>
        /// Deletes an existing OS image.
        /// </summary>
        /// <param name="images"></param>
        public void Delete(IEnumerable<OSImage> images)
        {
            if (images == null)
                return;

            // An empty sequence returns without creating a facade.
            if (!images.Any())
                return;

            var service = new PlatformFacade(_server);

            foreach (var image in images)
            {
                // Each server delete precedes its notification. If one throws, the images already
                // deleted stay deleted and the rest are skipped.
                service.Delete(image.TrackedImage);
                image.NotifyIsDeleted();
            }

            return;
        }
        /// <summary>
        /// Deletes an existing OS image.
        /// </summary>
        /// <param name="images"></param>
        public void Delete(params OSImage[] images)
        {
            // The cast makes the call bind to the IEnumerable overload rather than recursing into
            // this one.
            Delete((IEnumerable<OSImage>)images);
        }





        internal OSImage Get(int os_id)
        {
            return OSImage.FromTracked(BriveTor.TrackedOSImage.Get(_server, os_id));
        }

    }
}
