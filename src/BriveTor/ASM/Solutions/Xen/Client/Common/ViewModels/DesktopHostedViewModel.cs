/*
 * Holds the checkbox and image-picker state for choosing Windows XP, 7 and 8 desktop images for a
 * desktop hosted model, with each OS gated by a license flag fixed at construction. The master
 * switch DesktopHostedModelEnabled drives UseDesktopHostedModel, which pushes its value into every
 * per-OS enabled and images-enabled property. Those setters drop the change for an unlicensed OS,
 * so its flags stay false. Each OS keeps an image list and a selected item, which the numeric
 * ImageId properties read and write. Setters that change state call OnPropertyChanged with an
 * empty name instead of a single property name.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Solutions.Xen.Client.Common;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

#endregion

namespace BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels
{
    public class DesktopHostedViewModel : ViewModelBase<SolutionPlatform>
    {
        /// <summary>
        /// Built once in the constructor from the three license flags, which are never reassigned
        /// afterwards.
        /// </summary>
        private string userNotification;
        private bool useDesktopHostedModel;
        private bool desktopHostedModelEnabled;
        private bool winXpEnabled;
        private bool useWinXp;
        private bool winXPLicensed;
        private List<OSImageItem> winXpImages;
        private OSImageItem winXPImage;
        private bool winXpImagesEnabled;
        private bool win7Enabled;
        private bool useWin7;
        private bool win7Licensed;
        private List<OSImageItem> win7Images;
        private OSImageItem win7Image;
        private bool win7ImagesEnabled;
        private bool win8Enabled;
        private bool useWin8;
        private bool win8Licensed;
        private List<OSImageItem> win8Images;
        private OSImageItem win8Image;
        private bool win8ImagesEnabled;

        /// <summary>
        /// All toggle fields start false whether or not the OS is licensed; a licensed OS only
        /// becomes enabled once UseDesktopHostedModel is set to true.
        /// </summary>
        public DesktopHostedViewModel(bool isWinXPLicensed, bool isWin7Licensed, bool isWin8Licensed)
        {
            // The first entry becomes the selection, so First throws InvalidOperationException if
            // the helper yields no images for the product.
            winXpImages = OsHelper.GetDefaultImagesForProduct("Windows XP").ToList();
            winXPImage = winXpImages.First();
            winXPLicensed = isWinXPLicensed;
            if (!winXPLicensed)
            {
                useWinXp = false;
                winXpEnabled = false;
                winXpImagesEnabled = false;
            }

            win7Images = OsHelper.GetDefaultImagesForProduct("Windows 7").ToList();
            win7Image = win7Images.First();
            win7Licensed = isWin7Licensed;
            if (!win7Licensed)
            {
                useWin7 = false;
                win7Enabled = false;
                win7ImagesEnabled = false;
            }

            // Windows 8 requests images for two product names in one call instead of one.
            win8Images = OsHelper.GetDefaultImagesForProducts(new List<string> {"Windows 8 Enterprise", "Windows 8.1"});
            win8Image = win8Images.First();
            win8Licensed = isWin8Licensed;
            if (!win8Licensed)
            {
                useWin8 = false;
                win8Enabled = false;
                win8ImagesEnabled = false;
            }

            // Must run after the three license fields are assigned, since it reads them.
            UpdateUserNotification();
        }

        private void UpdateUserNotification()
        {
            // Adds one localized warning per unlicensed OS, in XP, 7, 8 order; for example, with
            // only Windows 7 licensed, the notification holds the XP and Windows 8 warnings
            // separated by a line break.
            var licenseWarnings = new List<string>();
            if (!winXPLicensed)
            {
                licenseWarnings.Add(Strings.WinXPIsNotLicensed);
            }
            if (!win7Licensed)
            {
                licenseWarnings.Add(Strings.Win7IsNotLicensed);
            }
            if (!win8Licensed)
            {
                licenseWarnings.Add(Strings.Win8IsNotLicensed);
            }
            userNotification = licenseWarnings.IEnumerableToString(Environment.NewLine);
        }

        //Нотификация към потребителя - купете лиценз за иначе недостъпна операционна система
        public string UserNotification
        {
            get { return userNotification; }
        }

        //Дали да бъде активиран CheckBox-a UseDesktopHostedModel
        public bool DesktopHostedModelEnabled
        {
            get { return desktopHostedModelEnabled; }
            set
            {
                // Assigns the field first and then the UseDesktopHostedModel property with the
                // same value, so turning the master switch off also clears the model and every
                // per-OS enabled flag.
                UseDesktopHostedModel = desktopHostedModelEnabled = value;
                OnPropertyChanged(string.Empty);
            }
        }

        //Използване на Desktop Hosted Model
        public bool UseDesktopHostedModel
        {
            get { return useDesktopHostedModel; }
            set
            {
                useDesktopHostedModel = value;
                // The chained assignment runs right to left, and each setter receives the same
                // value; setters for an unlicensed OS ignore it, so with XP unlicensed, setting
                // true enables only the Windows 7 and 8 checkboxes and pickers. The Use flags are
                // left unchanged, so a picker can be enabled while its Use flag is false.
                WinXPEnabled = Win7Enabled = Win8Enabled
                    = WinXpImagesEnabled = Win7ImagesEnabled = Win8ImagesEnabled = useDesktopHostedModel;
                OnPropertyChanged(string.Empty);
            }
        }

        public bool WinXPEnabled
        {
            get { return winXpEnabled; }
            set
            {
                // The license check keeps an unlicensed OS disabled for good, and the equality
                // check skips the notification when nothing changes; every per-OS setter below
                // follows this pattern.
                if (winXPLicensed && winXpEnabled != value)
                {
                    winXpEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool UseWinXp
        {
            get { return useWinXp; }
            set
            {
                if (winXPLicensed && useWinXp != value)
                {
                    useWinXp = value;
                    // Writes the field directly rather than through WinXpImagesEnabled; since both
                    // are guarded by the same license check, the result is identical.
                    winXpImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool Win7Enabled
        {
            get { return win7Enabled; }
            set
            {
                if (win7Licensed && win7Enabled != value)
                {
                    win7Enabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool UseWin7
        {
            get { return useWin7; }
            set
            {
                if (win7Licensed && useWin7 != value)
                {
                    useWin7 = value;
                    win7ImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool Win8Enabled
        {
            get { return win8Enabled; }
            set
            {
                if (win8Licensed && win8Enabled != value)
                {
                    win8Enabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool UseWin8
        {
            get { return useWin8; }
            set
            {
                if (win8Licensed && useWin8 != value)
                {
                    useWin8 = value;
                    win8ImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        //Колекция от възможни образи за WinXP 
        public List<OSImageItem> WinXpImages
        {
            get { return winXpImages; }
            set
            {
                winXpImages = value;
                // Replacing the list resets the selection to its first item, so an empty list
                // throws InvalidOperationException and a null list throws NullReferenceException.
                winXPImage = winXpImages.First();
                OnPropertyChanged(string.Empty);
            }
        }

        //Избран образ за WinXP
        public OSImageItem WinXPImage
        {
            get { return winXPImage; }
            set
            {
                // Raises a change only when the new item differs under the != operator for
                // OSImageItem.
                if (winXPImage != value)
                {
                    winXPImage = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        //Индекс на избрания образ
        public int WinXPImageId
        {
            // Throws NullReferenceException if the selected image has been set to null.
            get { return winXPImage.Imageid; }
            set
            {
                // SingleOrDefault throws InvalidOperationException if two images share the id, and
                // an unmatched id falls back to the first image; for example, setting 99 on a list
                // with ids 1 and 2 selects image 1. Assigning through WinXPImage may raise a
                // change before the unconditional one below.
                WinXPImage
                    = WinXpImages.SingleOrDefault(i => i.Imageid == value) ?? WinXpImages.First();
                OnPropertyChanged(string.Empty);
            }
        }

        public bool WinXpImagesEnabled
        {
            get { return winXpImagesEnabled; }
            set
            {
                if (winXPLicensed && winXpImagesEnabled != value)
                {
                    winXpImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        //Колекция от възможни образи за Win7 
        public List<OSImageItem> Win7Images
        {
            get { return win7Images; }
            set
            {
                win7Images = value;
                win7Image = win7Images.First();
                OnPropertyChanged(string.Empty);
            }
        }

        //Избран образ за Win7
        public OSImageItem Win7Image
        {
            get { return win7Image; }
            set
            {
                if (win7Image != value)
                {
                    win7Image = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool Win7ImagesEnabled
        {
            get { return win7ImagesEnabled; }
            set
            {
                if (win7Licensed && win7ImagesEnabled != value)
                {
                    win7ImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        //Индекс на избрания образ
        public int Win7ImageId
        {
            get { return win7Image.Imageid; }
            set
            {
                // Uses the same lookup and fallback as WinXPImageId, applied to the Windows 7
                // list.
                Win7Image
                    = Win7Images.SingleOrDefault(i => i.Imageid == value) ?? Win7Images.First();
                OnPropertyChanged(string.Empty);
            }
        }

        //Колекция от възможни образи за Win8
        public List<OSImageItem> Win8Images
        {
            get { return win8Images; }
            set
            {
                win8Images = value;
                win8Image = win8Images.First();
                OnPropertyChanged(string.Empty);
            }
        }

        //Избран образ за Win8
        public OSImageItem Win8Image
        {
            get { return win8Image; }
            set
            {
                if (win8Image != value)
                {
                    win8Image = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        //Индекс на избрания образ
        public int Win8ImageId
        {
            get { return win8Image.Imageid; }
            set
            {
                // Uses the same lookup over the Windows 8 list; if two images both have id 3,
                // setting 3 throws instead of picking one.
                Win8Image
                    = Win8Images.SingleOrDefault(i => i.Imageid == value) ?? Win8Images.First();
                OnPropertyChanged(string.Empty);
            }
        }

        public bool Win8ImagesEnabled
        {
            get { return win8ImagesEnabled; }
            set
            {
                // UseWin8 also sets this flag through its field, and UseDesktopHostedModel sets it
                // through this property.
                if (win8Licensed && win8ImagesEnabled != value)
                {
                    win8ImagesEnabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }
    }
}
