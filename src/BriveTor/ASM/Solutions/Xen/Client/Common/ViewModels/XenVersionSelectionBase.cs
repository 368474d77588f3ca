/*
 * Declares the contract for a view model that lets a user describe one current platform: product
 * choice (XenApp or XenDesktop), version, App-V use, 32- or 64-bit, operating system and loaded OS
 * image. Each choice pairs a value with an Enabled flag, and lists pair with a selected item and
 * its Id, so a derived class decides how the choices constrain one another.
 */
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.ViewModel;
using System;
using System.Collections.Generic;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.WebServices;
namespace BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels
{
    public abstract class XenVersionSelectionBase : ViewModelBase<SolutionPlatform>
    {

        #region Properties

        /// <summary>
        /// Unlike the abstract members, reads and writes the wrapped model's flag directly and
        /// raises a notification for this one property on every set, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsValid
        {
            get { return _model.IsValid; }
            set { _model.IsValid = value; OnPropertyChanged("IsValid"); }
        }

        public abstract bool IsXenApp { get; set; }

        public abstract bool XenAppEnabled { get; set; }

        public abstract bool IsXenDesktop { get; set; }

        public abstract bool IsXenDesktopEnabled { get; set; }

        public abstract List<StringWraper> XenVersions { get; set; }

        public abstract StringWraper XenVersion { get; set; }

        public abstract int XenVersionId { get; set; }

        public abstract bool XenVersionsEnabled { get; set; }

        public abstract bool UseAppV { get; set; }

        public abstract bool UseAppVEnabled { get; set; }

        public abstract bool X64 { get; set; }

        public abstract bool X64Enabled { get; set; }

        public abstract List<StringWraper> OperatingSystems { get; set; }

        public abstract StringWraper OperatingSystem { get; set; }

        public abstract int OperatingSystemId { get; set; }

        public abstract bool OperatingSystemsEnabled { get; set; }

        public abstract List<OSImageItem> Images { get; set; }

        public abstract OSImageItem Image { get; set; }

        public abstract int ImageId { get; set; }

        public abstract bool ImagesEnabled { get; set; }

        public abstract string UserNotification { get; }

        #endregion

 
    }
}
