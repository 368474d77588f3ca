/*
 * Wraps one discovered application model for a WPF list, turning its deployed, managed and matched
 * packages into package view-model lists and relaying changes as PropertyChanged events. Model
 * changes arrive in _app_PropertyChanged, which rebuilds the matching list; each list setter moves
 * the shared package handler from the old items to the new ones. A Chosen change on any package
 * runs pkg_PropertyChanged, which keeps at most one package chosen across all three lists. Every
 * notification is sent synchronously through the SynchronizationContext captured at construction.
 * The Changed flag records user edits and ignores anything done while the model's
 * ChangesAreFromSystem is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using BriveTor.LanroNia.Discovery.Models;
using System.Windows;
using System.Windows.Input;
using BriveTor.ASM.Common;
using System.Threading;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery
{
    public class DiscoveredApplicationViewModel : INotifyPropertyChanged
    {
        #region PrivateF
        TokenizedDiscoveredApplication _app = null;
        /// <summary>
        /// Captured once in the constructor; NotifyPropertyChanged dereferences it, so the instance
        /// must be created on a thread that has a current SynchronizationContext.
        /// </summary>
        SynchronizationContext _gui_sync = null;
        #endregion

        #region C-Tor
        public DiscoveredApplicationViewModel(TokenizedDiscoveredApplication app)
        {
            _app = app;
            _gui_sync = SynchronizationContext.Current;
            _app.PropertyChanged += new PropertyChangedEventHandler(_app_PropertyChanged);
            _pkg_property_changed_handler = new PropertyChangedEventHandler(pkg_PropertyChanged);

            // While this flag is set the Changed setter returns early, so building the initial
            // lists and choosing a package here never marks the item as edited.
            _app.ChangesAreFromSystem = true;

            // No null check on DeployedPackage here, unlike the DeployedPackage case in
            // _app_PropertyChanged; no entry is chosen at this point.
            var deployed = new List<OverrideCommandPackageViewModel>();
            deployed.Add(new OverrideCommandPackageViewModel(_app.DeployedPackage));
            OverrideCommandPackageViewModel = deployed;

            // Replaying the model's change events reuses the rebuild code. For example, with a
            // managed package the replay sets ManagedPackage[0].Chosen, and the selection rule in
            // pkg_PropertyChanged then clears the deployed entry's Chosen.
            if (_app.ManagedPackage != null)
                _app_PropertyChanged(_app, new PropertyChangedEventArgs("ManagedPackage"));

            _app_PropertyChanged(_app, new PropertyChangedEventArgs("MatchedPackages"));

            _app.ChangesAreFromSystem = false;
        }
        #endregion

        #region NotifiableP
        bool _selected = false;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    NotifyPropertyChanged("Selected");
                }
            }
        }

        /// <summary>
        /// Reads and writes straight through to the deployed package model. A real change marks the
        /// item Changed, unless the model reports system changes.
        /// </summary>
        public byte RationalizationState
        {
            get { return _app.DeployedPackage.Package.RationalizationState; }
            set
            {
                if (_app.DeployedPackage.Package.RationalizationState != value)
                {
                    _app.DeployedPackage.Package.RationalizationState = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Returns the first element cast to the base type, or null for a null or empty list, so
        /// callers test only for null.
        /// </summary>
        internal PackageViewModel GetFirstPackageViewModel<T>(List<T> list)
            where T : PackageViewModel
        {
            if (list == null || list.Count == 0)
                return null;
            return (PackageViewModel)list[0];
        }

        List<OverrideCommandPackageViewModel> _deployed_pkg = null;
        internal List<OverrideCommandPackageViewModel> OverrideCommandPackageViewModel
        {
            get { return _deployed_pkg; }
            set
            {
                // Reference comparison: a new list with the same items still counts as a change.
                bool hasChanges = _deployed_pkg != value;

                // The handler is taken off the old items before the swap, so packages that are no
                // longer shown stop driving the selection rule.
                if (_deployed_pkg != null)
                    _deployed_pkg.ForEach(pkg => pkg.PropertyChanged -= _pkg_property_changed_handler);

                _deployed_pkg = value;

                if (hasChanges)
                {
                    if (_deployed_pkg != null)
                        _deployed_pkg.ForEach(pkg => pkg.PropertyChanged += _pkg_property_changed_handler);

                    NotifyPropertyChanged("Imported");

                    Changed = true;
                }
            }
        }

        List<PackageViewModel> _managed_pkg = null;
        internal List<PackageViewModel> ManagedPackage
        {
            get { return _managed_pkg; }
            set
            {
                bool hasChanges = _managed_pkg != value;

                if (_managed_pkg != null)
                    _managed_pkg.ForEach(pkg => pkg.PropertyChanged -= _pkg_property_changed_handler);

                _managed_pkg = value;

                if (hasChanges)
                {
                    if (_managed_pkg != null)
                        _managed_pkg.ForEach(pkg => pkg.PropertyChanged += _pkg_property_changed_handler);

                    NotifyPropertyChanged("ManagedPackage");
                    NotifyPropertyChanged("Imported");

                    Changed = true;
                }
            }
        }

        List<PackageViewModel> _matched_packages = null;
        internal List<PackageViewModel> MatchedPackages
        {
            get { return _matched_packages; }
            private set
            {
                // Same detach, assign, reattach order as the other list setters; only
                // _app_PropertyChanged assigns this list, through the private setter.
                bool hasChanges = _matched_packages != value;

                if (_matched_packages != null)
                    _matched_packages.ForEach(pkg => pkg.PropertyChanged -= _pkg_property_changed_handler);

                _matched_packages = value;

                if (hasChanges)
                {
                    if (_matched_packages != null)
                        _matched_packages.ForEach(pkg => pkg.PropertyChanged += _pkg_property_changed_handler);

                    // Imported reads this list too, so its change is announced along with the
                    // list's.
                    NotifyPropertyChanged("MatchedPackages");
                    NotifyPropertyChanged("Imported");

                    Changed = true;
                }
            }
        }

        public string Name { get { return _app.Name; } }
        public string Manufacturer { get { return _app.Manufacturer; } }
        public string Version { get { return _app.Version; } }
        public string UniqueIdentifier { get { return _app.UniqueIdentifier; } }
        public Control GetDetailsControl(Control parent_control, object settings) { return _app.GetDetailsControl(parent_control, settings); }
        public int DiscoveredMachines { get { return _app.DiscoveredMachines; } }
        public int InstalledMachines { get { return _app.InstalledMachines; } }
        public int InstalledMachinesPercent { get { return _app.InstalledMachinesPercent; } }
        public int ActiveMachines { get { return _app.ActiveMachines; } }
        public int ActiveMachinesPercent { get { return _app.ActiveMachinesPercent; } }
        public int DiscoveredUsers { get { return _app.DiscoveredUsers; } }
        public int ActiveUsers { get { return _app.ActiveUsers; } }
        public int ActiveUsersPercent { get { return _app.ActiveUsersPercent; } }
        public int TotalUses { get { return _app.TotalUses; } }
        public int UsesPerYear { get { return _app.UsesPerYear; } }
        public int UsesPerMonth { get { return _app.UsesPerMonth; } }
        public int UsesPerDay { get { return _app.UsesPerDay; } }
        public DateTime? FirstUse { get { return _app.FirstUse; } }
        public DateTime? LastUse { get { return _app.LastUse; } }

        bool _changed = false;
        public bool Changed
        {
            get { return _changed; }
            internal set
            {

                // Early return ignores both true and false, so a flag already set stays set during
                // system updates.
                if (_app.ChangesAreFromSystem)
                    return;

                if (_changed != value)
                {
                    _changed = value;
                    NotifyPropertyChanged("Changed");
                }
            }
        }

        /// <summary>
        /// True when the first managed package is chosen, or when any matched package is chosen. A
        /// chosen deployed package does not count here.
        /// </summary>
        public bool Managed
        {
            get
            {
                PackageViewModel first_pkg = GetFirstPackageViewModel(ManagedPackage);
                if (first_pkg != null && first_pkg.Chosen)
                    return true;
                else
                {
                    if (MatchedPackages != null)
                    {
                        first_pkg = MatchedPackages.Find(pkg => pkg.Chosen);
                        if (first_pkg != null)
                            return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Checks the sources in order (deployed first entry, managed first entry, first chosen
        /// matched package) and returns true as soon as a chosen one has a non-null
        /// StickyApplicationId.
        /// </summary>
        public bool Imported
        {
            get
            {

                PackageViewModel first_pkg = GetFirstPackageViewModel(OverrideCommandPackageViewModel);
                if (first_pkg != null && first_pkg.Chosen && first_pkg.Model.Package.StickyApplicationId != null)
                    return true;

                first_pkg = GetFirstPackageViewModel(ManagedPackage);
                if (first_pkg != null && first_pkg.Chosen && first_pkg.Model.Package.StickyApplicationId != null)
                    return true;

                if (MatchedPackages != null)
                {
                    first_pkg = MatchedPackages.Find(pkg => pkg.Chosen);
                    if (first_pkg != null)
                    {
                        if (first_pkg.Model.Package.StickyApplicationId != null)
                            return true;
                    }
                }

                return false;

            }
        }

        /// <summary>
        /// Static, so one value (25 by default) is shared by every instance, and a set applies to
        /// all of them.
        /// </summary>
        static int _score_threshold = 25;
        internal static int ScoreThreshold
        {
            get { return _score_threshold; }
            set
            {
                _score_threshold = value;
            }
        }

        /// <summary>
        /// Uses only the first matched package, so the result depends on the order in which the
        /// model enumerates MatchedPackages; an absent or empty list gives None.
        /// </summary>
        public PackageViewModel.SuggestionConfidenceEnum BestSuggestion
        {
            get
            {
                if (MatchedPackages == null || MatchedPackages.Count == 0)
                    return PackageViewModel.SuggestionConfidenceEnum.None;
                return MatchedPackages[0].Confidence;
            }
        }
        #endregion

        #region PropChgNotify
        private void NotifyPropertyChanged(string prop_name)
        {

            // Send blocks until the handler has run on the captured context, so listeners see the
            // change before the setter returns.
            _gui_sync.Send(o => NotifyPropertyChangedOnGuiThread(prop_name), null);
        }
        private void NotifyPropertyChangedOnGuiThread(string prop_name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop_name));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void _app_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on the model's raising thread; only the outgoing notifications are marshalled,
            // inside NotifyPropertyChanged.
            _app_PropertyChangedOnGUIThread(sender, e);
        }
        void _app_PropertyChangedOnGUIThread(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The new list is assigned first, so the shared handler is attached before Chosen
                // is set. Setting Chosen then runs pkg_PropertyChanged and clears the other lists'
                // choices.
                case "DeployedPackage":
                    {
                        var l = new List<OverrideCommandPackageViewModel>();
                        if (_app.DeployedPackage != null)
                            l.Add(new OverrideCommandPackageViewModel(_app.DeployedPackage));
                        OverrideCommandPackageViewModel = l;

                        if (OverrideCommandPackageViewModel != null && OverrideCommandPackageViewModel.Count > 0)
                            OverrideCommandPackageViewModel[0].Chosen = true;
                    }
                    break;
                case "ManagedPackage":
                    {
                        var l = new List<PackageViewModel>();
                        if (_app.ManagedPackage != null)
                            l.Add(new PackageViewModel(_app.ManagedPackage, 0));
                        ManagedPackage = l;

                        // A non-empty managed list always ends with its single entry chosen, which
                        // deselects any deployed or matched choice.
                        if (ManagedPackage != null && ManagedPackage.Count > 0)
                            ManagedPackage[0].Chosen = true;
                    }
                    break;
                case "MatchedPackages":
                    {
                        // Each entry pairs a package key with its value from the model; the
                        // managed entry above is built with 0 instead. No matched entry is chosen
                        // by this rebuild.
                        var l = new List<PackageViewModel>();
                        if (_app.MatchedPackages != null)
                            l = _app.MatchedPackages.Select(kvp => new PackageViewModel(kvp.Key, kvp.Value)).ToList();
                        MatchedPackages = l;
                    }
                    break;
            }
        }
        #endregion

        #region PackagePropCh
        PropertyChangedEventHandler _pkg_property_changed_handler = null;
        /// <summary>
        /// The sender is cast to PackageViewModel, so only package view models may be subscribed
        /// with this handler.
        /// </summary>
        void pkg_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PackageViewModel changed_pkg = (PackageViewModel)sender;
            switch (e.PropertyName)
            {
                case "Chosen":
                    {
                        // Selecting a package clears Chosen on every other package in the three
                        // lists, which keeps the choice exclusive. Clearing a choice touches no
                        // other package, so none may end up chosen.
                        if (changed_pkg.Chosen)
                        {
                            if (MatchedPackages != null)
                                foreach (PackageViewModel pkg in MatchedPackages.Where(pkg => pkg != changed_pkg))
                                    pkg.Chosen = false;

                            if (ManagedPackage != null && ManagedPackage.Count > 0 && ManagedPackage[0] != changed_pkg)
                                ManagedPackage[0].Chosen = false;

                            if (OverrideCommandPackageViewModel != null && OverrideCommandPackageViewModel.Count > 0 && OverrideCommandPackageViewModel[0] != changed_pkg)
                                OverrideCommandPackageViewModel[0].Chosen = false;
                        }
                        // Notifications go out for both selecting and clearing, since Imported and
                        // the chosen package depend on the whole selection.
                        NotifyPropertyChanged("InstallCommand");
                        NotifyPropertyChanged("Imported");
                        NotifyPropertyChanged("PackageChosen");

                        Changed = true;
                    }
                    break;
            }
        }
        #endregion

        #region Internals
        internal TokenizedDiscoveredApplication Model
        {
            get { return _app; }
        }

        internal void SetManagedPackage(PackageViewModel pkg)
        {
            // Only writes the model. The view list is rebuilt when the model raises ManagedPackage
            // into _app_PropertyChanged, and null clears the managed package.
            _app.ManagedPackage = pkg == null ? null : pkg.Model;
        }


        internal DeployedPackage GetPackageForInstallation()
        {
            return Model.GetPackageForInstallation();
        }
        #endregion
    }
}
