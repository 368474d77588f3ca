/*
 * Wraps a server-side tracked application record in a public object that exposes its product
 * details, lazily loaded group, suite, family and attribute collections, and attribute-writing and
 * report calls. Every property reads through to the one TrackedApplication held by the wrapper,
 * and its PropertyChanged and Deleted events are re-raised from the wrapper. Each collection is
 * built on first read from a server query, handed out as a read-only view over a private
 * ObservableCollection, and then kept in step by handlers for tracked-application events and the
 * members' own Deleted events. Attribute writes go to the server first, then retire the superseded
 * local entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;
using Obrotro.SDK.BriveTor.Properties;
using System.Runtime.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using Version = System.Version;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents an Application held on an BriveTor server.
    /// </summary>
    /// <remarks>
    /// The application will not be actually fetched from the server until its data is required. To cause it to be fetched, an operation that requires the Application's data should be called.
    /// <para>A list of operations that require the Application's data to be fetched can be found in the Additional Topics heading.</para>
    /// <para>Alternatively when a list of applications is fetched from the server, the application list itself calls the GetApplicationData method on each application in the list resulting in all the data being fetched from the server in a single request.</para>
    /// </remarks>
    [DataContract]
    public class Application : INotifyPropertyChanged, IEquatable<Application>
    {
        /// <summary>
        /// The single source of all state: identity, equality, hashing and every property value
        /// come from this object.
        /// </summary>
        [DataMember]
        private readonly TrackedApplication trackedApplication;

        private Application(TrackedApplication trackedApplication)
        {
            this.trackedApplication = trackedApplication;
            // Subscribed once per wrapper, so each wrapper built by FromTracked re-raises these
            // events on its own.
            trackedApplication.PropertyChanged += trackedApplication_PropertyChanged;
            trackedApplication.Deleted += trackedApplication_Deleted;
            trackedApplication.AttributeAdded += trackedApplication_AttributeAdded;
        }

        public override string ToString()
        {
            return Manufacturer + " " + Name + " " + Version;
        }

        private void trackedApplication_AttributeAdded(TrackedApplication arg1, TrackedApplicationAttribute arg2)
        {
            // If Attributes has not been read yet there is no local list to update; the full set,
            // including this one, is fetched when it is first read.
            if (applicationAttributes == null)
                return;

            var attr = ApplicationAttribute.FromTracked(arg1, arg2);
            // The Deleted hook lets attribute_Deleted drop the entry later, keeping the list in
            // step with removals.
            attr.Deleted += attribute_Deleted;
            applicationAttributes.Add(attr);
        }

        /// <summary>
        /// Backing delegates for the custom event accessors below; raising code reads these, not
        /// the public events.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEvent;
        private EventHandler DeletedEvent;

        private void trackedApplication_Deleted(object sender, EventArgs e)
        {
            if (DeletedEvent != null)
                DeletedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards the tracked object's property name unchanged, so listeners on the wrapper see
        /// the same names as the tracked side.
        /// </summary>
        private void trackedApplication_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { PropertyChangedEvent += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { PropertyChangedEvent -= value; }
        }

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new PropertyChangedEventArgs(name));
        }

        public event EventHandler Deleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { DeletedEvent += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { DeletedEvent -= value; }
        }

        /// <summary>
        /// Nullable view of the server identifier; SetApplicationAttribute reads Id.Value, so it
        /// needs the record to have an id.
        /// </summary>
        internal long? Id
        {
            get { return trackedApplication.Id; }
        }

        /// <summary>
        /// The unique identifier of the Application, as defined on the BriveTor server where the application is held.
        /// </summary>
        public long Identifier
        {
            // Reads the nullable id with .Value, so this throws InvalidOperationException when the
            // tracked record has no id yet.
            get { return trackedApplication.Id.Value; }
        }

        /// <summary>
        /// The name of the application's product.
        /// </summary>
        /// <remarks>
        /// This value appears in the Title portion of the application's entry on the Application List page in BriveTor, and in various other places.
        /// </remarks>
        [DataMember]
        public string Name
        {
            get { return trackedApplication.Name; }
            // The empty private setter gives DataContractSerializer the set accessor a data member
            // needs; any value it assigns is discarded, so the getter always reports the tracked
            // value.
            private set { }
        }
        
        /// <summary>
        /// The manufacturer of the application's product.
        /// </summary>
        /// <remarks>
        /// This value appears in the Manufacturer portion of the application's entry on the Application List page in BriveTor, and in various other places.
        /// </remarks>
        [DataMember]
        public string Manufacturer
        {
            get { return trackedApplication.Manufacturer; }
            private set { }
        }

        /// <summary>
        /// The version of the application's product.
        /// </summary>
        /// <remarks>
        /// This value appears in the Version portion of the application's entry on the Application List page in BriveTor, and in various other places.
        /// </remarks>
        [DataMember]
        public string Version
        {
            get { return trackedApplication.Version; }
            private set { }
        }

        /// <summary>
        /// The application's source file.
        /// </summary>
        /// <remarks>
        /// This provides a reference to the original source file that was used to load the application into BriveTor. As an example, for MSI applications this will be the path to the original MSI file that was loaded.
        /// <para>You can find this information on the Application Details page in BriveTor's user interface, on the Source Information tab.</para>
        /// </remarks>
        [DataMember]
        public string OriginalSourceFile
        {
            get { return trackedApplication.OriginalSourceFile; }
            private set { }
        }

        /// <summary>
        /// The user who imported the application into BriveTor.
        /// </summary>
        /// <remarks>
        /// The value can be seen in BriveTor on the Application List page, in the Loaded By column.
        /// </remarks>
        [DataMember]
        public string LoadedBy
        {
            get { return trackedApplication.LoadedBy; }
            private set { }
        }

        /// <summary>
        /// The source type of the application, such as MSI, APPV, or SBC.
        /// </summary>
        [DataMember]
        public SourceCategory SourceCategory
        {
            get { return trackedApplication.SourceCategory; }
            private set { }
        }

        /// <summary>
        /// Each call makes a new wrapper; two wrappers over the same tracked object compare equal
        /// because Equals and GetHashCode go by trackedApplication.
        /// </summary>
        internal static Application FromTracked(TrackedApplication trackedApplication)
        {
            return new Application(trackedApplication);
        }

        public bool Equals(Application other)
        {
            if (other == null) return false;
            // Equality is delegated entirely, so GetHashCode below also delegating keeps the two
            // consistent for dictionaries and Contains checks.
            return trackedApplication.Equals(other.trackedApplication);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns non-Application arguments into null, which returns false rather
            // than throwing.
            Application other = obj as Application;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return trackedApplication.GetHashCode();
        }

        internal void NotifyIsDeleted()
        {
            // The wrapper's own Deleted event is raised only from trackedApplication_Deleted, not
            // here.
            trackedApplication.NotifyIsDeleted();
        }

        private ObservableCollection<ApplicationGroup> applicationGroups;
        private ApplicationGroupCollection applicationGroups_readonly;
        public ApplicationGroupCollection ApplicationGroups
        {
            get
            {
                // Lazy: the first read queries the server and attaches the add and remove
                // handlers; later reads return the same read-only view.
                if (applicationGroups_readonly == null)
                    InitApplicationGroups();
                return applicationGroups_readonly;
            }
        }

        private void InitApplicationGroups()
        {
            // Only groups of the static group type are loaded, which matches the type filter in
            // the add and remove handlers.
            List<TrackedApplicationGroup> list = trackedApplication.GetApplicationGroups(ApplicationGroup.GroupTypeStatic);
            applicationGroups = new ObservableCollection<ApplicationGroup>(list.Select(ApplicationGroup.FromTracked));
            applicationGroups_readonly = new ApplicationGroupCollection(applicationGroups);

            foreach (var grp in applicationGroups)
                grp.Deleted += group_Deleted;

            // These handlers are attached only after the first load, so membership changes before
            // any read are picked up by the initial query instead.
            trackedApplication.AddedToGroup += trackedApplication_AddedToGroup;
            trackedApplication.RemovedFromGroup += trackedApplication_RemovedFromGroup;
        }

        private void trackedApplication_RemovedFromGroup(TrackedApplicationGroup grp)
        {
            if (applicationGroups == null)
                return;

            // AddedToGroup and RemovedFromGroup report every group type, and suites and families
            // share them, so each handler keeps only its own type.
            if (grp.GroupType != ApplicationGroup.GroupTypeStatic)
                return;

            // Removal builds a fresh wrapper, so it succeeds only when ApplicationGroup equality
            // treats it as equal to the element already held; otherwise Remove finds nothing and
            // returns false.
            ApplicationGroup toRemove = ApplicationGroup.FromTracked(grp);
            applicationGroups.Remove(toRemove);
        }

        private void group_Deleted(object sender, EventArgs e)
        {
            var group = (ApplicationGroup)sender;
            // Reads through the property, which is already initialized because this handler is
            // attached only during or after InitApplicationGroups, then removes the matched
            // element from the mutable list.
            var item = ApplicationGroups.FirstOrDefault(g => g.Equals(group));
            if (item != null)
                applicationGroups.Remove(item);
        }

        private void trackedApplication_AddedToGroup(TrackedApplicationGroup grp)
        {
            if (applicationGroups == null)
                return;

            if (grp.GroupType != ApplicationGroup.GroupTypeStatic)
                return;

            ApplicationGroup tracked = ApplicationGroup.FromTracked(grp);
            // The Contains check stops a repeated add notification from listing the same group
            // twice and from attaching a second Deleted handler.
            if (applicationGroups.Contains(tracked))
                return;

            applicationGroups.Add(tracked);
            tracked.Deleted += group_Deleted;
        }

        private ObservableCollection<ApplicationSuite> applicationSuites;
        private ApplicationSuiteCollection applicationSuites_readonly;

        public ApplicationSuiteCollection ApplicationSuites
        {
            get
            {
                if (applicationSuites_readonly == null)
                    InitApplicationSuites();
                return applicationSuites_readonly;
            }
        }

        /// <summary>
        /// Same lazy-load and event-sync pattern as the group collection, applied to suites and
        /// filtered by the suite group type.
        /// </summary>
        private void InitApplicationSuites()
        {
            List<TrackedApplicationGroup> list = trackedApplication.GetApplicationGroups(ApplicationSuite.GroupTypeStatic);
            applicationSuites = new ObservableCollection<ApplicationSuite>(list.Select(ApplicationSuite.FromTracked));
            applicationSuites_readonly = new ApplicationSuiteCollection(applicationSuites);

            foreach (var grp in applicationSuites)
                grp.Deleted += suite_Deleted;

            // Suites listen to the same AddedToGroup and RemovedFromGroup events as groups and
            // families; the type check inside each handler decides which collection reacts.
            trackedApplication.AddedToGroup += trackedApplication_AddedToSuite;
            trackedApplication.RemovedFromGroup += trackedApplication_RemovedFromSuite;
        }

        private void trackedApplication_RemovedFromSuite(TrackedApplicationGroup grp)
        {
            if (applicationSuites == null)
                return;

            if (grp.GroupType != ApplicationSuite.GroupTypeStatic)
                return;

            ApplicationSuite toRemove = ApplicationSuite.FromTracked(grp);
            applicationSuites.Remove(toRemove);
        }

        private void suite_Deleted(object sender, EventArgs e)
        {
            var group = (ApplicationSuite)sender;
            var item = ApplicationSuites.FirstOrDefault(g => g.Equals(group));
            if (item != null)
                applicationSuites.Remove(item);
        }

        private void trackedApplication_AddedToSuite(TrackedApplicationGroup grp)
        {
            if (applicationSuites == null)
                return;

            if (grp.GroupType != ApplicationSuite.GroupTypeStatic)
                return;

            ApplicationSuite tracked = ApplicationSuite.FromTracked(grp);
            if (applicationSuites.Contains(tracked))
                return;

            applicationSuites.Add(tracked);
            tracked.Deleted += suite_Deleted;
        }

        private ObservableCollection<ApplicationFamily> applicationFamilies;
        private ApplicationFamilyCollection applicationFamilies_readonly;

        public ApplicationFamilyCollection ApplicationFamilies
        {
            get
            {
                if (applicationFamilies_readonly == null)
                    InitApplicationFamilies();
                return applicationFamilies_readonly;
            }
        }

        /// <summary>
        /// Same pattern again for families, keyed by the family group type.
        /// </summary>
        private void InitApplicationFamilies()
        {
            List<TrackedApplicationGroup> list = trackedApplication.GetApplicationGroups(ApplicationFamily.GroupTypeStatic);
            applicationFamilies = new ObservableCollection<ApplicationFamily>(list.Select(ApplicationFamily.FromTracked));
            applicationFamilies_readonly = new ApplicationFamilyCollection(applicationFamilies);

            foreach (var grp in applicationFamilies)
                grp.Deleted += family_Deleted;

            trackedApplication.AddedToGroup += trackedApplication_AddedToFamily;
            trackedApplication.RemovedFromGroup += trackedApplication_RemovedFromFamily;
        }

        private void trackedApplication_RemovedFromFamily(TrackedApplicationGroup grp)
        {
            if (applicationFamilies == null)
                return;

            if (grp.GroupType != ApplicationFamily.GroupTypeStatic)
                return;

            ApplicationFamily toRemove = ApplicationFamily.FromTracked(grp);
            applicationFamilies.Remove(toRemove);
        }

        private void family_Deleted(object sender, EventArgs e)
        {
            var group = (ApplicationFamily)sender;
            var item = ApplicationFamilies.FirstOrDefault(g => g.Equals(group));
            if (item != null)
                applicationFamilies.Remove(item);
        }

        private void trackedApplication_AddedToFamily(TrackedApplicationGroup grp)
        {
            if (applicationFamilies == null)
                return;

            if (grp.GroupType != ApplicationFamily.GroupTypeStatic)
                return;

            ApplicationFamily tracked = ApplicationFamily.FromTracked(grp);
            if (applicationFamilies.Contains(tracked))
                return;

            applicationFamilies.Add(tracked);
            tracked.Deleted += family_Deleted;
        }

        internal TrackedApplication TrackedApplication
        {
            get { return trackedApplication; }
        }

        public void Delete()
        {
            // Delegates to the server's bulk delete with a single-item array; local Deleted
            // notification arrives, if at all, through the tracked object's Deleted event.
            trackedApplication.server.Application.Delete(new[] {this});
        }

        private ObservableCollection<ApplicationAttribute> applicationAttributes;
        private ApplicationAttributeCollection applicationAttributes_readonly;

        /// <summary>
        /// The attributes that exist for this application all the way back to the original definition.
        /// </summary>
        public ApplicationAttributeCollection Attributes
        {
            get
            {
                // First read fetches all attribute values from the server and hooks each one's
                // Deleted event so removals shrink the list.
                if (applicationAttributes_readonly == null)
                    InitApplicationAttributes();
                return applicationAttributes_readonly;
            }
        }

        private void InitApplicationAttributes()
        {
            var arr = trackedApplication.GetApplicationAttributes();
            // Each stored value is wrapped together with the owning tracked application.
            var collection = arr.Select(a => ApplicationAttribute.FromTracked(trackedApplication, a));
            applicationAttributes = new ObservableCollection<ApplicationAttribute>(collection);
            applicationAttributes_readonly = new ApplicationAttributeCollection(applicationAttributes);

            foreach (var attr in applicationAttributes)
                attr.Deleted += attribute_Deleted;
        }

        private void attribute_Deleted(object sender, EventArgs e)
        {
            var attr = (ApplicationAttribute) sender;
            // Removal depends on ApplicationAttribute equality matching the sender to the listed
            // element.
            applicationAttributes.Remove(attr);
        }

        public void ClearAllAttributes()
        {
            // The identifier sequence is a lazy projection over the current attributes;
            // ClearAttributes finishes enumerating it with ToArray before any entry is removed, so
            // the list is not changed mid-enumeration.
            ClearAttributes(Attributes.Select(a => a.Definition.Identifier));
        }

        public void ClearAttributes(IEnumerable<string> attributeIdentifiers)
        {
            // The server is cleared first; if the local list was never loaded there is nothing to
            // prune and the next read fetches the already-cleared state.
            trackedApplication.ClearAttributes(attributeIdentifiers);

            if (applicationAttributes == null)
                return;

            // Identifier matching ignores case and ignores the reporting configuration, so every
            // value for a listed identifier is retired, whatever report it belongs to.
            var cleared = applicationAttributes
                .Where(a => attributeIdentifiers.Contains(a.Definition.Identifier, StringComparer.OrdinalIgnoreCase))
                .ToArray();
            foreach (var attr in cleared)
                attr.NotifyDeleted();
        }

        public void ClearAttribute(string attributeIdentifier)
        {
            // Wraps the single identifier in an array so the bulk path handles server clearing and
            // local pruning.
            ClearAttributes(new[] {attributeIdentifier});
        }

        private ApplicationAttribute SetAttributeValue<T>(string attributeIdentifier, T value)
        {
            // Reading Attributes forces the lazy load. Only values with a null or empty reporting
            // configuration are superseded; for example, setting "Owner" removes local "OWNER"
            // entries with no report but keeps one tied to a report configuration.
            var todel = Attributes
                .Where(a => a.Definition.Identifier.Equals(attributeIdentifier, StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(a.ReportingConfigurationIdentifier))
                .ToArray();

            // The server write happens before local removal, so if it throws, the old local
            // entries stay listed.
            var result = SetApplicationAttribute(attributeIdentifier, value, null);

            // Deleted handlers remove entries from applicationAttributes, which is why the matches
            // were copied to an array first.
            foreach (var attr in todel)
                attr.NotifyDeleted();

            // The new value reaches applicationAttributes only through the AttributeAdded handler;
            // nothing in this method adds it directly.
            trackedApplication.NotifyAttributeAdded(result.Tracked);

            return result;
        }

        /// <summary>
        /// Resolves the attribute definition by identifier, stores the value on the server for this
        /// application under the given module identifier (null for none), then wraps the stored
        /// value with its definition.
        /// </summary>
        private ApplicationAttribute SetApplicationAttribute(string attributeIdentifier, object value,
                                                             string moduleIdentifier)
        {
            TrackedApplicationAttributeDefinition attrDefinition;
            attrDefinition = TrackedApplicationAttributeDefinition.Get(trackedApplication.server, attributeIdentifier);

            global::BriveTor.ASM.Common.WebServices.AttributeValue newattr =
                TrackedApplicationAttribute.Set(trackedApplication.server, (int)Id.Value, attrDefinition, value, moduleIdentifier);

            TrackedApplicationAttribute tracked = TrackedApplicationAttribute.GetTracked(trackedApplication.server, newattr);
            return ApplicationAttribute.FromTracked(tracked, ApplicationAttributeDefinition.FromTracked(attrDefinition));
        }

        private ApplicationAttribute SetAttributeValue<T>(string attributeIdentifier, T value,
                                                          string moduleIdentifier)
        {
            // remove any existing attribute values with the same attribute identifier
            var todel = Attributes
                .Where(a => a.Definition.Identifier.Equals(attributeIdentifier, StringComparison.OrdinalIgnoreCase)
                            && string.Equals(a.ReportingConfigurationIdentifier, moduleIdentifier,
                                             StringComparison.OrdinalIgnoreCase)).ToArray();
 
            // Same order as the overload without a module: write to the server, retire superseded
            // local entries, then announce the addition.
            var result = SetApplicationAttribute(attributeIdentifier, value, moduleIdentifier);

            foreach (var attr in todel)
                attr.NotifyDeleted();

            trackedApplication.NotifyAttributeAdded(result.Tracked );

            return result;
        }

        /// <summary>
        /// Sets the current application attribute and returns the new application attribute
        /// </summary>
        /// <param name="attributeIdentifier"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public ApplicationAttribute SetAttribute(string attributeIdentifier, string value)
        {
            // A null or empty reporting configuration is implied; values set against a report
            // configuration are left in place.
            return SetAttributeValue(attributeIdentifier, value);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, string value,
                                                 string reportConfigurationIdentifier)
        {
            return SetAttributeValue(attributeIdentifier, value, reportConfigurationIdentifier);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, double value)
        {
            return SetAttributeValue(attributeIdentifier, value);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, double value,
                                                 string reportConfigurationIdentifier)
        {
            return SetAttributeValue(attributeIdentifier, value, reportConfigurationIdentifier);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, Ragu value)
        {
            // The Ragu value is converted by ApplicationAttribute.ToAttributeRAG before storage;
            // the other overloads pass the value through unchanged.
            return SetAttributeValue(attributeIdentifier, ApplicationAttribute.ToAttributeRAG(value));
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, Ragu value,
                                                 string reportConfigurationIdentifier)
        {
            return SetAttributeValue(attributeIdentifier, ApplicationAttribute.ToAttributeRAG(value),
                                     reportConfigurationIdentifier);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, bool value)
        {
            return SetAttributeValue(attributeIdentifier, value);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, bool value,
                                                 string reportConfigurationIdentifier)
        {
            return SetAttributeValue(attributeIdentifier, value, reportConfigurationIdentifier);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, DateTime value)
        {
            return SetAttributeValue(attributeIdentifier, value);
        }

        public ApplicationAttribute SetAttribute(string attributeIdentifier, DateTime value,
                                                 string reportConfigurationIdentifier)
        {
            return SetAttributeValue(attributeIdentifier, value, reportConfigurationIdentifier);
        }

        public void SetProductDetails(string name, string manufacturer, Version version)
        {
            // Delegates to the tracked object; any PropertyChanged it raises reaches listeners of
            // this wrapper through trackedApplication_PropertyChanged.
            trackedApplication.SetProductDetails(name, manufacturer, version);
        }

        public Report GetReport(string reportConfigurationIdentifier)
        {
            // Asks the server's report service for a report over this one application, by
            // configuration identifier.
            return trackedApplication.server.Report.Get(reportConfigurationIdentifier, new[] {this});
        }

        public Report GetReport(ReportConfiguration reportConfiguration)
        {
            // Same as the identifier overload but takes an already-resolved configuration object.
            return trackedApplication.server.Report.Get(reportConfiguration, new[] {this});
        }
    }
}
