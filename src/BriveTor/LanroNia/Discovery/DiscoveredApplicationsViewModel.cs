/*
 * Wraps a discovered-applications model for a WinForms view. It turns model events into UI-thread
 * events and a BindingList of per-application view models. New model items arrive through
 * CollectionChanged, are posted to the UI thread and are wrapped there. Status and
 * OperationInProgress read and write straight through to the model. ApplyChanges gathers
 * applications flagged Changed, settles each one's managed package from the ticked matches, and
 * passes their models to the model's Update.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    public class DiscoveredApplicationsViewModel : INotifyPropertyChanged
    {
        DiscoveredApplicationsModel _model;
        SynchronizationContext _gui_sync;
        DateTime _last = DateTime.MinValue;

        /// <summary>
        /// _gui_sync takes whatever synchronisation context is current, so the object has to be
        /// built on the UI thread. Every later notification and message box is marshalled through
        /// it.
        /// </summary>
        public DiscoveredApplicationsViewModel(DiscoveredApplicationsModel model)
        {
            _model = model;
            _model.PropertyChanged += new PropertyChangedEventHandler(_model_PropertyChanged);

            _gui_sync = SynchronizationContext.Current;
            _model.CollectionChanged += new NotifyCollectionChangedEventHandler(_model_CollectionChanged);
            DiscoveredApplications = new BindingList<DiscoveredApplicationViewModel>();
        }

        /// <summary>
        /// Passes model changes on by calling this object's own setters. The setters skip writing
        /// the same value back to the model, but they still raise PropertyChanged on the UI thread.
        /// </summary>
        void _model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "Status":
                    Status = _model.Status;
                    break;
                case "OperationInProgress":
                    OperationInProgress = _model.OperationInProgress;
                    break;
            }
        }

        void _model_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Post queues the work without waiting, so the model's thread goes on while the list
            // update runs later on the UI thread.
            _gui_sync.Post((object o) => { _model_CollectionChanged((NotifyCollectionChangedEventArgs)o); }, e);
        }

        public BindingList<DiscoveredApplicationViewModel> DiscoveredApplications { get; set; }

        public string Status
        {
            get { return _model.Status; }
            set
            {
                if (_model.Status != value)
                {
                    _model.Status = value;
                }
                // The notification fires even when the value is unchanged. That is what lets
                // _model_PropertyChanged pass a change made inside the model on to the view.
                NotifyPropertyChanged("Status");
            }
        }

        public bool OperationInProgress
        {
            get { return _model.OperationInProgress; }
            set
            {
                if (_model.OperationInProgress != value)
                {
                    _model.OperationInProgress = value;
                }
                NotifyPropertyChanged("OperationInProgress");
            }
        }

        /// <summary>
        /// Handles only Add: each new application is wrapped in a view model, and its "Changed"
        /// notifications are relayed upward. Any other action throws.
        /// </summary>
        void _model_CollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach(TokenizedDiscoveredApplication new_app in e.NewItems)
                    {
                        DiscoveredApplicationViewModel app_view_model = new DiscoveredApplicationViewModel(new_app);
                        DiscoveredApplications.Add(app_view_model);
                        app_view_model.PropertyChanged += new PropertyChangedEventHandler(view_model_PropertyChanged);
                    }
                    break;
                default:
                    throw new ApplicationException("Unexpected NotifyCollectionChangedAction from DiscoveredApplicationsModel");
            }
        }

        void view_model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Changed")
            {
                NotifyPropertyChanged("Changed");
            }
        }

        public void LinkDiscoveredWithDeployed(DeployedPackagesModel deployed_apps_model)
        {
            _model.LinkDiscoveredWithDeployed(deployed_apps_model);
        }

        public void Discover()
        {
            _model.Discover();
        }

        /// <summary>
        /// Adapts a comparison delegate to the Comparer base class.
        /// </summary>
        private class DiscoveredApplicationViewModelComparer : Comparer<DiscoveredApplicationViewModel>
        {
            Func<DiscoveredApplicationViewModel, DiscoveredApplicationViewModel, int> _fn;

            public DiscoveredApplicationViewModelComparer(Func<DiscoveredApplicationViewModel, DiscoveredApplicationViewModel, int> fn)
            {
                _fn = fn;
            }

            public override int Compare(DiscoveredApplicationViewModel x, DiscoveredApplicationViewModel y)
            {
                return _fn(x, y);
            }
        }

        internal void ApplyChanges()
        {
            ApplyChanges(false);
        }

        /// <summary>
        /// With no changed applications, it returns at once and shows a message unless
        /// silent_if_no_changes is true.
        /// </summary>
        internal void ApplyChanges(bool silent_if_no_changes)
        {
            var changed_apps = DiscoveredApplications.Where(app => app.Changed).ToList();

            if (changed_apps.Count() == 0)
            {
                if (!silent_if_no_changes)
                {
                    PublishMessage("Apply Changes", "No changes to save");
                }
                return;
            }

            foreach (var app_view_model in changed_apps)
            {
                if (app_view_model.MatchedPackages != null)
                {
                    // First clears a managed package whose first entry has been unticked.
                    if (app_view_model.ManagedPackage != null && app_view_model.ManagedPackage.Count > 0 && app_view_model.ManagedPackage[0].Chosen == false)
                    {
                        app_view_model.SetManagedPackage(null);
                    }

                    var new_managed_app_view_model = app_view_model.MatchedPackages.Find(pkg => pkg.Chosen);
                    if (new_managed_app_view_model != null)
                    {
                        // Sets the first ticked match only if it differs from the current first
                        // managed package. For example, with managed [A], A unticked and B ticked,
                        // A is cleared and then B is set.
                        if (app_view_model.ManagedPackage == null || app_view_model.ManagedPackage.Count == 0 || new_managed_app_view_model != app_view_model.ManagedPackage[0])
                        {
                            app_view_model.SetManagedPackage(new_managed_app_view_model);
                        }
                    }
                }
            }

            // Changed flags are reset only after Update returns, so if Update throws the
            // applications stay marked as changed.
            _model.Update(changed_apps.Select(app => app.Model).ToList());

            foreach(var app_view_model in changed_apps)
            {
                app_view_model.Changed = false;
            }
        }

        private void PublishMessage(string title, string message)
        {
            // Send blocks the caller until the message box is closed on the UI thread.
            _gui_sync.Send((object o) =>
            {
                MessageBox.Show(message, title);
            }, null);
        }

        internal DiscoveredApplicationsModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        private void NotifyPropertyChanged(String prop_name)
        {
            // Send runs the handlers synchronously on the UI thread, so bound controls are updated
            // before the caller continues.
            _gui_sync.Send((object o) => { NotifyPropertyChangedOnGuiThread(prop_name); }, null);
        }

        private void NotifyPropertyChangedOnGuiThread(String prop_name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop_name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void SetScoreThreshold(int threshold)
        {
            // The threshold is set on the class itself, so it applies to every application view
            // model at once.
            DiscoveredApplicationViewModel.ScoreThreshold = threshold;
        }
    }
}
