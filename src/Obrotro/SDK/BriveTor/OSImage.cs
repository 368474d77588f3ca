using System;
using BriveTor.ASM.Common.WebServices;
using System.ComponentModel;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents a snapshot of Operating System.
    /// </summary>
    public class OSImage : INotifyPropertyChanged, IEquatable<OSImage>
    {
        /// <summary>
        /// Equality and hashing delegate to this instance, so separate wrappers around the same
        /// tracked image compare equal.
        /// </summary>
        private readonly TrackedOSImage trackedImage;

        /// <summary>
        /// The handlers give the tracked image a reference to this wrapper, so the wrapper stays
        /// reachable while the tracked image is.
        /// </summary>
        private OSImage(TrackedOSImage trackedImage)
        {
            this.trackedImage = trackedImage;
            trackedImage.PropertyChanged += new PropertyChangedEventHandler(trackedImage_PropertyChanged);
            trackedImage.Deleted += new EventHandler(trackedImage_Deleted);
        }

        /// <summary>
        /// Re-raised with this wrapper as sender, so listeners never see the internal tracked
        /// image.
        /// </summary>
        void trackedImage_Deleted(object sender, EventArgs e)
        {
            if (Deleted != null)
                Deleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards the same property name. A property the tracked image never reports, such as Id,
        /// raises nothing here.
        /// </summary>
        void trackedImage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Notifies listeners of property changes on this image
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Notifies the caller that the image is deleted.
        /// </summary>
        public event EventHandler Deleted;

        /// <summary>
        /// Gets the name of the operating system image.
        /// </summary>
        public string Name
        {
            get
            {
                return trackedImage.Name;
            }
        }

        /// <summary>
        /// Gets the identifier for the operating system image.
        /// </summary>
        public string Identifier
        {
            get
            {
                return trackedImage.Identifier;
            }
        }

        /// <summary>
        /// Gets the description set for the operating system image.
        /// </summary>
        public string Description
        {
            get
            {
                return trackedImage.Description;
            }
        }

        internal Int64? Id
        {
            get
            {
                return trackedImage.Id;
            }
        }

        /// <summary>
        /// Gets whether the operating system image was a system provided image.
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return trackedImage.IsSystem;
            }
        }

        /// <summary>
        /// Gets the build number of the operating system.
        /// </summary>
        public int OSBuildNumber
        {
            get
            {
                return trackedImage.OSBuildNumber;
            }          
        }

        /// <summary>
        /// Gets the end user visible version for the operating system.
        /// </summary>
        public string OSCSDVersion
        {
            get
            {
                return trackedImage.OSCSDVersion;
            }
        }

        /// <summary>
        /// Gets the major version from the operating system snapshot.
        /// </summary>
        public int OSMajorVersion
        {
            get
            {
                return trackedImage.OSMajorVersion;
            }
        }

        /// <summary>
        /// Gets the minor version from the operating system snapshot.
        /// </summary>
        public int OSMinorVersion
        {
            get
            {
                return trackedImage.OSMinorVersion;
            }
        }

        /// <summary>
        /// Gets the product name from the operating system snapshot.
        /// </summary>
        public string OSProductName
        {
            get
            {
                return trackedImage.OSProductName;
            }            
        }

        /// <summary>
        /// Every call builds a new wrapper, so one image can have several OSImage instances.
        /// Compare them with Equals, not by reference.
        /// </summary>
        internal static OSImage FromTracked(TrackedOSImage trackedImage)
        {
            return new OSImage(trackedImage);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(OSImage other)
        {
            if (other == null)
                return false;
            return this.trackedImage.Equals(other.trackedImage);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        public override bool Equals(object obj)
        {
            // Any object that is not an OSImage becomes null and yields false.
            OSImage other = obj as OSImage;
            return this.Equals(other);
        }

        /// <summary>
        /// Hash code for this object.
        /// </summary>
        public override int GetHashCode()
        {
            // Must stay in step with Equals, because both go through trackedImage.
            return trackedImage.GetHashCode();
        }

        internal void NotifyIsDeleted()
        {
            trackedImage.NotifyIsDeleted();
        }

        internal TrackedOSImage TrackedImage
        {
            get { return trackedImage; }
        }

        /// <summary>
        ///  Deletes the OSImage.
        /// </summary>
        public void Delete()
        {
            // Routed through the server's service so that NotifyIsDeleted runs and Deleted fires
            // after the server call.
            trackedImage.server.OSImage.Delete(new[] { this });
        }
    }
}
