/*
 * Presents a fixed target platform for the upgrade wizard. The constructor asks SolutionPlatform
 * for the default target platform and exposes its one Xen version and one operating system family,
 * while the image list comes from OsHelper for two Windows Server 2012 products. Many setters are
 * empty, and the version and OS Enabled flags return false, so the changeable state is the image,
 * the App-V and x64 choices and their Enabled switches. Each accepted change raises
 * OnPropertyChanged with an empty name, which tells bindings that every property may have changed.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels
{
    public class XenVersionTargetPlatformViewModel : XenVersionSelectionBase
    {
        /// <summary>
        /// The App-V switch starts enabled while the x64 switch (is64Enabled) starts disabled, so
        /// x64 stays unavailable until X64Enabled is set to true.
        /// </summary>
        private bool isAppvEnabled = true;
        private bool isAppV;
        private bool isx64;
        private bool is64Enabled;
        /// <summary>
        /// These defaults of true are overwritten by the constructor and are read only when the
        /// notification text is built.
        /// </summary>
        private readonly bool isx64Licensed = true;
        private readonly bool isAppVLicensed = true;

        private readonly List<StringWraper> xenVersions = new List<StringWraper>();
        private StringWraper xenVersion;

        private readonly List<StringWraper> operatingSystems = new List<StringWraper>();
        private StringWraper operatingSystem;

        private OSImageItem image;
        private List<OSImageItem> images;

        private string userNotification;

        /// <summary>
        /// Each list holds exactly one entry taken from the default platform, so the version and OS
        /// selections cannot move away from it.
        /// </summary>
        public XenVersionTargetPlatformViewModel(bool isx64Licensed, bool isAppVLicensed, BriveTor.ASM.Common.Extensions.ISolutionTemplate solutionTemplate)
        {
            this.isx64Licensed = isx64Licensed;
            this.isAppVLicensed = isAppVLicensed;

            // The default target platform is derived from the solution template, with a data
            // retriever built on the template's AnalysisDataPovider.
            SolutionPlatform platform = SolutionPlatform.GetDefaultTargetPlatform(null, solutionTemplate, new SolutionDataRetriever(solutionTemplate.AnalysisDataPovider));
            xenVersions = new List<StringWraper>{ platform.XenVersion };
            xenVersion = xenVersions.First();

            operatingSystems = new List<StringWraper>{platform.Image.OsFamilyName};
            operatingSystem = operatingSystems.First();

            images = OsHelper.GetDefaultImagesForProducts(new List<string> { "Windows Server 2012 Standard", "Windows Server 2012 R2" });
            // FirstOrDefault leaves image null when OsHelper returns no images, and ImageId then
            // reports 0.
            image = images.FirstOrDefault();
        }

        /// <summary>
        /// Adds one message for each unlicensed module and joins them with newlines. When both
        /// modules are licensed the list is empty. Only the two Enabled setters call this, so
        /// UserNotification keeps its initial null until one of them is set.
        /// </summary>
        private void UpdateUserNotification()
        {
            List<string> notifications = new List<string>();

            if (!isAppVLicensed)
            {
                notifications.Add(Strings.AppVModuleIsNotLicensed);
            }
            if (!isx64Licensed)
            {
                notifications.Add(Strings.x64ModuleIsNotLicensed);
            }

            userNotification = notifications.IEnumerableToString(System.Environment.NewLine);
        }

        public override bool IsXenApp
        {
            get { return false; }
            set { }
        }

        public override bool XenAppEnabled
        {
            get { return false; }
            set { }
        }

        public override bool IsXenDesktop
        {
            get { return true; }
            set { }
        }

        public override bool IsXenDesktopEnabled
        {
            get { return true; }
            set { }
        }

        public override List<StringWraper> XenVersions
        {
            // Each read wraps every entry in a new StringWraper, so bindings get a fresh list on
            // every access.
            get { return xenVersions.Select(x => new StringWraper(x)).ToList(); }
            set { }
        }

        public override StringWraper XenVersion
        {
            get { return new StringWraper(xenVersion); }
            set { }
        }

        public override bool XenVersionsEnabled
        {
            // hardcoded for the moment
            get { return false; }
            set { }
        }

        public override bool UseAppV
        {
            get { return isAppV; }
            set
            {
                // The equality guard keeps repeated assignments of the same value from raising
                // change notifications in a loop with the bindings.
                if(isAppV != value)
                {
                    isAppV = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool UseAppVEnabled
        {
            get { return isAppvEnabled; }
            set
            {
                isAppvEnabled = value;
                // Switching App-V off also clears UseAppV, because value is false in that case.
                // Switching it on keeps the current choice. Unlike UseAppV, this setter always
                // notifies, even when the value is unchanged.
                if (!isAppvEnabled) {isAppV = value;}
                UpdateUserNotification();
                OnPropertyChanged(string.Empty);
            }
        }

        public override bool X64
        {
            get { return isx64; }
            set
            {
                if (isx64 != value)
                {
                    isx64 = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool X64Enabled
        {
            get { return is64Enabled; }
            set
            {
                is64Enabled = value;
                // As with App-V, disabling x64 also forces the X64 choice to false.
                if (!is64Enabled) {isx64 = value;}
                UpdateUserNotification();
                OnPropertyChanged(string.Empty);
            }
        }

        public override List<StringWraper> OperatingSystems
        {
            get { return operatingSystems.Select(s => new StringWraper(s)).ToList(); }
            set { }
        }

        public override StringWraper OperatingSystem
        {
            // hardcoded for the moment
            get { return operatingSystem; }
            set { }
        }

        public override bool OperatingSystemsEnabled
        {
            // hardcoded for the moment
            get { return false; }
            set { }
        }

        public override List<OSImageItem> Images
        {
            get { return images; }
            set { }
        }

        public override OSImageItem Image
        {
            get { return image; }
            set
            {
                if (image != value)
                {
                    image = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool ImagesEnabled
        {
            get { return true; }
            set { }
        }

        public override int XenVersionId
        {
            get { return xenVersion.Id; }
            set
            {
                // First throws InvalidOperationException when no version has this id; the list
                // holds only the default version.
                XenVersion = xenVersions.First(x => x.Id == value);

                OnPropertyChanged(string.Empty);
            }
        }

        public override int OperatingSystemId
        {
            get { return operatingSystem.Id; }
            set { }
        }

        public override int ImageId
        {
            // Reports 0 when there is no selected image.
            get { return Image != null ? Image.Imageid : 0; }
            set
            {
                // An id that matches no image falls back to the first image. For example, with
                // images whose ids are 4 and 7, setting 9 selects the image with id 4. Two images
                // sharing an id make SingleOrDefault throw. Image raises its own notification on
                // change, and this setter raises one more regardless.
                Image = Images.SingleOrDefault(i => i.Imageid == value) ?? Images.FirstOrDefault();
                OnPropertyChanged(string.Empty);
            }
        }

        public override string UserNotification
        {
            get { return userNotification; }
        }

    }
}
