/*
 * Holds one server-side OS image record and adds change notification and a tracking identity to
 * it. GetTracked passes a fresh wrapper to the shared Tracker instance and returns the instance
 * the tracker hands back. Refresh copies a newer record's values through the setters, so only
 * values that changed raise PropertyChanged. Setters change only the local record, and
 * CommitModifiedProperties rejects any write-back. The static Import and Get methods produce
 * images either by running an OSImporter to completion or by reading one record by id through
 * PlatformFacade.
 */
using System;
using System.ComponentModel;
using System.Threading;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Properties;
using Obrotro.SDK.BriveTor.Facades;
using TaskManager;

namespace Obrotro.SDK.BriveTor
{
    internal class TrackedOSImage : HasDatabaseId, ITrackable<HasDatabaseId, TrackedOSImage>, INotifyPropertyChanged
    {
        private readonly OSImageItem serverObject;

        /// <summary>
        /// The base receives the record's Imageid, so serverObject is dereferenced while the base
        /// call is built and must not be null.
        /// </summary>
        public TrackedOSImage(Server server_token, OSImageItem serverObject)
            : base(server_token, serverObject.Imageid)
        {
            this.serverObject = serverObject;
        }

        internal static TrackedOSImage GetTracked(Server server, OSImageItem server_app)
        {
            // The wrapper created here is only passed in; the result is whatever instance the
            // tracker returns.
            return Tracker<HasDatabaseId, TrackedOSImage>.Instance.Get(new TrackedOSImage(server, server_app));
        }

        public override void CommitModifiedProperties()
        {
            // Changes made to this wrapper cannot be saved to the server through it.
            throw new NotSupportedException();
        }

        public string Name
        {
            get { return serverObject.ImageName; }
            set
            {
                // Comparing first means that assigning an equal value raises no notification;
                // every setter below follows this pattern.
                if (Name != value)
                {
                    serverObject.ImageName = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return serverObject.ImageDescription; }
            set
            {
                if (Description != value)
                {
                    serverObject.ImageDescription = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        public bool IsSystem
        {
            get { return serverObject.IsSystem; }
            set
            {
                if (IsSystem != value)
                {
                    serverObject.IsSystem = value;
                    NotifyPropertyChanged("IsSystem");
                }
            }
        }

        public int OSBuildNumber
        {
            get { return serverObject.OSBuildNumber; }
            set
            {
                if (OSBuildNumber != value)
                {
                    serverObject.OSBuildNumber = value;
                    NotifyPropertyChanged("OSBuildNumber");
                }
            }
        }

        public string OSCSDVersion
        {
            get { return serverObject.OSCSDVersion; }
            set
            {
                if (OSCSDVersion != value)
                {
                    serverObject.OSCSDVersion = value;
                    NotifyPropertyChanged("OSCSDVersion");
                }
            }
        }

        public int OSMajorVersion
        {
            get { return serverObject.OSMajorVersion; }
            set
            {
                if (OSMajorVersion != value)
                {
                    serverObject.OSMajorVersion = value;
                    NotifyPropertyChanged("OSMajorVersion");
                }
            }
        }

        public int OSMinorVersion
        {
            get { return serverObject.OSMinorVersion; }
            set
            {
                if (OSMinorVersion != value)
                {
                    serverObject.OSMinorVersion = value;
                    NotifyPropertyChanged("OSMinorVersion");
                }
            }
        }

        public string OSProductName
        {
            get { return serverObject.OSProductName; }
            set
            {
                if (OSProductName != value)
                {
                    serverObject.OSProductName = value;
                    NotifyPropertyChanged("OSProductName");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }


        public bool Equals(TrackedOSImage other)
        {
            // Equality is decided entirely by HasDatabaseId.
            return base.Equals(other);
        }

        public event EventHandler Deleted;

        /// <summary>
        /// Called after the server delete succeeds; OSImage relays the event to its own Deleted
        /// subscribers.
        /// </summary>
        internal void NotifyIsDeleted()
        {
            var handler = Deleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }



        public HasDatabaseId TrackingKey
        {
            // The object itself serves as its tracking key.
            get { return this; }
        }

        public void Refresh(TrackedOSImage newVersion)
        {
            // A null newer version leaves every value unchanged.
            if (newVersion == null)
                return;

            // Each assignment goes through its setter, so if only Name differs, exactly one Name
            // notification is raised.
            Description = newVersion.Description;
            Identifier = newVersion.Identifier;
            Name = newVersion.Name;
            OSCSDVersion = newVersion.OSCSDVersion;
            OSProductName = newVersion.OSProductName;
            IsSystem = newVersion.IsSystem;
            OSBuildNumber = newVersion.OSBuildNumber;
            OSMajorVersion = newVersion.OSMajorVersion;
            OSMinorVersion = newVersion.OSMinorVersion;
            OSProductName = newVersion.OSProductName;
        }

        public string Identifier
        {
            get { return serverObject.Identifier; }
            set
            {
                if (Identifier != value)
                {
                    serverObject.Identifier = value;
                    NotifyPropertyChanged("Identifier");
                }
            }
        }
        
        internal static OSImage Import(Server server, string outputFolder, ImportOSSourceDetails importDetails, out string logFile, SynchronizationContext synchronizationContext)
        {
            // System images cannot be replaced, and this is checked before any task is started.
            if (importDetails.ImageToReplace != null &&
                 importDetails.ImageToReplace.IsSystem)
                throw new BriveTorException(Resources.Error_OSImage_CannotReplaceSystemImage);

            // The using block disposes the importer even when waiting or fetching the result
            // throws.
            using (OSImporter importer = new OSImporter(server, outputFolder, synchronizationContext))
            {
              
                importer.BeginImport(importDetails);

                // while processing is going on, here the dispatcher frame will block and the event loop will keep on going.
                importer.WaitForCompletion();

                // An out parameter writes straight to the caller's variable, so the log path stays
                // available to the caller even if GetOSImage throws.
                logFile = importer.LogFilePath;

                return importer.GetOSImage();
            }
        }

        internal static TrackedOSImage Get(Server server, int os_id)
        {
            var service = new PlatformFacade(server);

            // An id that is not among the loaded images throws ArgumentOutOfRangeException from
            // ReadOSImage.
            return GetTracked(server, service.ReadOSImage(os_id));
        }
    }
}
