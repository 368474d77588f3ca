/*
 * Drives the selection of a current platform: the user picks XenApp or XenDesktop, then a product
 * version, a 32- or 64-bit operating system and a loaded OS image. The constructor files loaded
 * images by OS name, then runs PopulateXenVersions, PopulateOs and PopulateImages. Each setter
 * that changes an upstream choice reruns that chain from its own level down, because PopulateOs
 * reads the chosen version and bitness and PopulateImages reads the chosen OS, so the call order
 * matters. After each change an empty-name notification asks the view to re-read every property.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Facades;
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels
{
    public class XenVersionCurrentPlatformViewModel : XenVersionSelectionBase
    {
        /// <summary>
        /// Whether the user may toggle X64; PopulateOs writes this field directly, bypassing the
        /// X64Enabled setter and its notification.
        /// </summary>
        private bool is64Available;
        /// <summary>
        /// Null until a product is chosen; while null, no version list is built and PopulateOs
        /// offers a combined OS list.
        /// </summary>
        private bool? isXenApp;
        private bool isAppV;
        private bool isX64;

        private StringWraper xenVersion;
        private StringWraper operatingSystem;
        private OSImageItem image;

        private List<OSImageItem> images;
        private string userNotification;

        /// <summary>
        /// Returns this same instance, so anything reading Model sees the live properties.
        /// </summary>
        public XenVersionCurrentPlatformViewModel Model { get { return this; } }

        //very raw, ignores a lot of constraints like service packs
        Dictionary<string, List<string>> desktopOsCombinations = new Dictionary<string, List<string>>
        {
            {"XenDesktop 2.0",  new List<string> {"Windows 2000", "Windows XP", "Windows Vista"}},
            {"XenDesktop 2.1",  new List<string> {"Windows 2000", "Windows XP", "Windows Vista"}},
            {"XenDesktop 3.0",  new List<string> {"Windows 2000", "Windows XP", "Windows Vista"}},
            {"XenDesktop 4.0",  new List<string> {"Windows 2000", "Windows XP", "Windows XP 64-bit", "Windows Vista", "Windows Vista 64-bit", 
                                                    "Windows 7", "Windows 7 64-bit"}},
            {"XenDesktop 5.0",  new List<string> {"Windows 2000", "Windows XP", "Windows XP 64-bit", "Windows Vista", "Windows Vista 64-bit", 
                                                    "Windows 7", "Windows 7 64-bit"}},
             {"XenDesktop 5.5",  new List<string> {"Windows 2000", "Windows XP", "Windows XP 64-bit", "Windows Vista", "Windows Vista 64-bit", 
                                                    "Windows 7", "Windows 7 64-bit"}},
            {"XenDesktop 5.6",  new List<string> {"Windows XP", "Windows XP 64-bit", "Windows Vista", "Windows Vista 64-bit", 
                                                    "Windows 7", "Windows 7 64-bit"}},
            {"XenDesktop 7",  new List<string> {"Windows XP", "Windows XP 64-bit", "Windows Vista", "Windows Vista 64-bit", 
                                                    "Windows 7", "Windows 7 64-bit", "Windows 8 Enterprise", "Windows 8 Enterprise 64-bit"}}
        
         };

        /// <summary>
        /// Maps version text to supported OS names; once a product is chosen PopulateOs looks the
        /// selected version up here, for XenDesktop as well as XenApp. A name counts as 64-bit when
        /// it contains "64".
        /// </summary>
        Dictionary<string, List<string>> serverOsCombinations = new Dictionary<string, List<string>>
        {
            {"Presentation Server 3.0",  new List<string> {"Windows Server 2000", "Windows Server 2003", "Windows Server 2003 64-bit"}},
            {"Presentation Server 4.0",  new List<string> {"Windows Server 2000", "Windows Server 2003", "Windows Server 2003 64-bit"}},
            {"Presentation Server 4.5",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit"}},
            {"XenApp 5.0",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit", "Windows Server 2008", "Windows Server 2008 64-bit"}},
            {"XenApp 6.0",  new List<string> {"Windows Server 2008 R2 64-bit"}},
            {"XenApp 6.5",  new List<string> {"Windows Server 2008 R2 64-bit", "Windows Server 2008 R2 SP1 64-bit"}},
            {"XenDesktop 2.0",  new List<string> {"Windows Server 2003"}},
            {"XenDesktop 2.1",  new List<string> {"Windows Server 2003"}},
            {"XenDesktop 3.0",  new List<string> {"Windows Server 2003", "Windows Server 2008", "Windows Server 2003 64-bit"}},
            {"XenDesktop 4.0",  new List<string> {"Windows Server 2003", "Windows Server 2008", "Windows Server 2003 64-bit"}},
            {"XenDesktop 5.0",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit", "Windows Server 2008", "Windows Server 2008 64-bit"}},
            {"XenDesktop 5.5",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit", "Windows Server 2008", "Windows Server 2008 64-bit"}},
            {"XenDesktop 5.6",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit", "Windows Server 2008", "Windows Server 2008 64-bit"}},
            {"XenDesktop 7",  new List<string> {"Windows Server 2003", "Windows Server 2003 64-bit", "Windows Server 2008", "Windows Server 2008 64-bit", "Windows Server 2012 64-bit"}},

        };

        /// <summary>
        /// Field initializers have already created allImageItems and the empty lists before this
        /// body runs. With isXenApp still null, the version list stays empty and PopulateOs builds
        /// the combined list, starting on its 32-bit subset because isX64 is false.
        /// </summary>
        public XenVersionCurrentPlatformViewModel()
        {

            OSImageItem[] imageItems = PlatformFacade.GetLoadedImages();

            foreach (var image in imageItems)
            {
                // One product name can map to several OS names, so the same image may be filed
                // under more than one key.
                var list = Constants.OsProductNameToOsName[image.OSProductName];

                foreach (var osName in list)
                {
                    // The first image for a name creates its list and later ones are appended in
                    // load order, so PopulateImages defaults to the earliest.
                    if (!allImageItems.ContainsKey(osName))
                    {
                        allImageItems.Add(osName, new List<OSImageItem> { image });
                    }
                    else
                    {
                        allImageItems[osName].Add(image);
                    }
                }
            }
            PopulateXenVersions();
            PopulateOs();
            PopulateImages();
        }

        #region Properties

        public override bool IsXenApp
        {
            get
            {
                // Reads false while no product is chosen, so IsXenApp is false and IsXenDesktop
                // true at that point.
                return isXenApp.GetValueOrDefault();
            }
            set
            {
                // Comparing the nullable field with a bool makes the first assignment count as a
                // change even for false, since null differs from both values.
                if (isXenApp != value)
                {
                    isXenApp = value;
                    PopulateXenVersions();
                    PopulateOs();
                    PopulateImages();
                    // Versions are rebuilt first because PopulateOs reads the newly selected first
                    // version.
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool XenAppEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override bool IsXenDesktopEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override bool IsXenDesktop
        {
            get
            {
                return !isXenApp.GetValueOrDefault();
            }
            set
            {
                // Stores the inverse; e.g. setting true while null gives null != false, so
                // isXenApp becomes false and the XenDesktop versions load.
                if (isXenApp != !value)
                {
                    isXenApp = !value;
                    PopulateXenVersions();
                    PopulateOs();
                    PopulateImages();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool X64Enabled
        {
            get
            {
                return is64Available;
            }
            set
            {
                if (is64Available != value)
                {
                    is64Available = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool X64
        {
            get
            {
                return isX64;
            }
            set
            {
                if (isX64 != value)
                {
                    isX64 = value;
                    // Only the OS list and images depend on bitness; the version list is kept.
                    PopulateOs();
                    PopulateImages();
                    // Captured after PopulateOs, so it holds the OS that PopulateOs picked from
                    // the new subset; its Id is then passed back through OperatingSystemId.
                    var oldOsId = operatingSystem;
                    OnPropertyChanged(string.Empty);
                    OperatingSystemId = oldOsId.Id;
                }
            }
        }

        public override int XenVersionId
        {
            get
            {
                return xenVersion.Id;
            }
            set
            {
                // Enumerable.First throws InvalidOperationException when no version has that Id,
                // including while the list is still empty before a product is chosen.
                XenVersion = xenVersions.First(x => x.Id == value);
                OnPropertyChanged(string.Empty);
            }
        }

        public override List<StringWraper> XenVersions
        {
            get
            {
                return xenVersions;
            }
            set
            {
            }
        }

        public override StringWraper XenVersion
        {
            get
            {
                return xenVersion;
            }
            set
            {
                // A new version rebuilds the OS list and images while isX64 is kept, so PopulateOs
                // tries to stay on the current bitness.
                if (xenVersion != value)
                {
                    xenVersion = value;
                    PopulateOs();
                    PopulateImages();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool XenVersionsEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override List<StringWraper> OperatingSystems
        {
            get
            {
                return operatingSystems;
            }
            set
            {
            }
        }

        public override StringWraper OperatingSystem
        {
            get
            {
                return operatingSystem;
            }
            set
            {
                if (operatingSystem != value)
                {
                    operatingSystem = (StringWraper)value.Data;
                    // Only the image list depends on the OS, so version and bitness stay as they
                    // are.
                    PopulateImages();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override int OperatingSystemId
        {
            get
            {
                return operatingSystem.Id;
            }
            set
            {
                // Throws InvalidOperationException when no OS in the current list has that Id.
                OperatingSystem = operatingSystems.First(o => o.Id == value);
                OnPropertyChanged(string.Empty);
            }
        }

        public override bool OperatingSystemsEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override bool UseAppV
        {
            get
            {
                return isAppV;
            }
            set
            {
                if (isAppV != value)
                {
                    isAppV = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override bool UseAppVEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override List<OSImageItem> Images
        {
            get
            {
                return images;
            }
            set
            {
            }
        }

        public override OSImageItem Image
        {
            get
            {
                return image;
            }
            set
            {
                if (image != value)
                {
                    image = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public override int ImageId
        {
            get
            {
                // Returns 0 when the current OS has no loaded images.
                return Image != null ? Image.Imageid : 0;
            }
            set
            {
                // An unknown Id falls back to the first image, or null for an empty list;
                // SingleOrDefault throws if two images share the Id.
                Image = Images.SingleOrDefault(i => i.Imageid == value) ?? Images.FirstOrDefault();
                OnPropertyChanged(string.Empty);
            }
        }

        public override bool ImagesEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        #endregion

        #region private methods

        private void PopulateOs()
        {
            // Once a product is chosen the list comes from serverOsCombinations for the current
            // version text; the dictionary indexer throws KeyNotFoundException if that version has
            // no entry.
            if (isXenApp != null)
            {
                operatingSystems = serverOsCombinations[xenVersion.Data]
                    .Select(x => new StringWraper(x)).ToList();
            }
            else
            {    // if we do not know.. show the OS available, without the newest ones
                // With no product chosen, every OS name from both tables is offered once, minus
                // the three named newest ones.
                operatingSystems = desktopOsCombinations.Values.SelectMany(x => x).Distinct()
                    .Union(serverOsCombinations.Values.SelectMany(v => v).Distinct())
                    .Except(new[] { "Windows Server 2012 64-bit", "Windows 8 Enterprise", "Windows 8 Enterprise 64-bit" })
                    .Select(x => new StringWraper(x)).ToList();
            }

            var allOsWith64nu = operatingSystems.Where(s => s.Data.Contains("64")).ToList();
            var allOsWithout64 = operatingSystems.Where(s => !s.Data.Contains("64")).ToList();

            // The toggle starts enabled whenever any 64-bit name exists; the single-bitness cases
            // below turn it off again.
            is64Available = allOsWith64nu.Any();

            // E.g. XenApp 6.0 lists only "Windows Server 2008 R2 64-bit", so 64-bit is forced on,
            // the toggle is disabled and that OS is selected.
            if (allOsWith64nu.Any() && !allOsWithout64.Any())
            {
                isX64 = true;
                is64Available = false;
                operatingSystems = allOsWith64nu.ToList();
                operatingSystem = operatingSystems.First();
            }
            else if (!allOsWith64nu.Any() && allOsWithout64.Any())
            {
                // A version with only 32-bit names forces 32-bit the same way.
                isX64 = false;
                is64Available = false;
                operatingSystems = allOsWithout64.ToList();
                operatingSystem = operatingSystems.First();
            }
            else
            {
                // Mixed lists keep the toggle enabled and show one subset. E.g. XenApp 5.0 with
                // "Windows Server 2008" selected: switching to 64-bit picks the first name that
                // starts with the old one, "Windows Server 2008 64-bit".
                if (isX64)
                {
                    operatingSystems = allOsWith64nu.ToList();
                    operatingSystem = (operatingSystem != null ? operatingSystems.FirstOrDefault(o => o.Data.StartsWith(operatingSystem.Data)) : null) ?? operatingSystems.First();
                }
                else
                {
                    operatingSystems = allOsWithout64.ToList();
                    // Going back picks the first name the old 64-bit name starts with, so "Windows
                    // Server 2008 64-bit" maps to "Windows Server 2008"; with no match or no
                    // previous OS the first entry is used.
                    operatingSystem = (operatingSystem != null ? operatingSystems.FirstOrDefault(o => operatingSystem.Data.StartsWith(o.Data)) : null) ?? operatingSystems.First();
                }
            }
        }

        private void PopulateXenVersions()
        {
            if (isXenApp != null)
            {
                if (isXenApp.Value)
                {
                    xenVersions = Constants.XenAppVersions.Select(x => new StringWraper(x)).ToList();
                }
                else
                {
                    xenVersions = Constants.XenDesktopVersions.Select(x => new StringWraper(x)).ToList();
                }
                // The first version becomes the selection whenever the product changes; while
                // isXenApp is null both fields are left untouched.
                xenVersion = xenVersions.First();
            }
        }

        private void PopulateImages()
        {
            List<OSImageItem> found;
            // An OS with no loaded images gets an empty list, which leaves image null.
            images = allImageItems.TryGetValue(operatingSystem, out found) ? found : new List<OSImageItem>();
            image = images.FirstOrDefault();
        }
        #endregion

        /// <summary>
        /// Filled once in the constructor: OS name to every loaded image filed under it.
        /// </summary>
        private Dictionary<string, List<OSImageItem>> allImageItems = new Dictionary<string, List<OSImageItem>>();

        private List<StringWraper> xenVersions = new List<StringWraper>();
        private List<StringWraper> operatingSystems = new List<StringWraper>();

        #region Properties
        public override string UserNotification
        {
            get
            {
                return userNotification;
            }
        }
        #endregion
    }
}
