using System;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Globalization;

    //
    // Summary:
    //     Provides a means of retrieving values for attributes defined at the application
    //     level.
    //
    // Remarks:
    //     An ApplicationAttribute may be thought of as a cell within grid/table of application
    //     attributes that your organization has defined in Obrotro BriveTor. An ApplicationAttribute
    //     is not created with a constructor but is an attribute of a TrackedApplication
    //     object. To obtain ApplicationAttributes, the TrackedApplication must be retrieved
    //     from the ApplicationDataFacade object, either individually using one of the various
    //     GetTracked methods of ApplicationDataFacade or in collections using GetTrackedAllEnumerable,
    //     GetTrackedAll, or GetTrackedForSourceImport.
    public class ApplicationAttribute : IEquatable<ApplicationAttribute>, INotifyPropertyChanged
    {
        TrackedApplicationAttribute _tracked;

        ApplicationAttributeDefinition _definition;

        EventHandler _deleted;

        //
        // Summary:
        //     Use this property to retrieve the ApplicationAttributeDefinition object that
        //     represents the definition of this ApplicationAttribute instance.
        //
        // Returns:
        //     The ApplicationAttributeDefinition object that represents the definition of
        //     this ApplicationAttribute instance.
        public ApplicationAttributeDefinition Definition
        {
            get
            {
                return _definition;
            }
        }

        //
        // Summary:
        //     Occurs when the data instance is deleted before this ApplicationAttribute instance
        //     was deleted.
        public event EventHandler Deleted
        {
            add { _deleted += value; }
            remove { _deleted -= value; }
        }
        private ApplicationAttribute(TrackedApplicationAttribute tracked, ApplicationAttributeDefinition definition)
        {
            _tracked = tracked;
            _tracked.Deleted += (o, e) => OnDeleted();
            _tracked.PropertyChanged += new PropertyChangedEventHandler(_tracked_PropertyChanged);
            _definition = definition;
            _definition.Deleted += new EventHandler(_definition_Deleted);
            _definition.PropertyChanged += new PropertyChangedEventHandler(_definition_PropertyChanged);
            // Only list-typed definitions have a StringList, so the guard skips these
            // subscriptions for other types. The read-only collection exposes CollectionChanged
            // publicly only through INotifyCollectionChanged, which is why the next line casts.
            if (_definition.StringList != null)
            {
                ((INotifyCollectionChanged)_definition.StringList.StringList).CollectionChanged += new NotifyCollectionChangedEventHandler(ApplicationAttribute_CollectionChanged);
                _definition.StringList.StringReplaced += new Action<AttributeStringList, string, string, int>(StringList_StringReplaced);
            }
        }

        /// <summary>
        /// ApplicationAttribute treats arg2 as the old string and arg3 as the new one. Only an
        /// attribute whose current value matches the old string, ignoring case, takes the new text
        /// and pick list id. For example, a value "High" matches a replacement of "HIGH" by
        /// "Critical".
        /// </summary>
        void StringList_StringReplaced(AttributeStringList arg1, string arg2, string arg3, int pick_list_value_id)
        {
            // A null current value never matches, so an unset attribute is left alone.
            if (arg2.Equals(this.StringValue, StringComparison.OrdinalIgnoreCase))
            {
                _tracked.UpdateStringListValue(arg3, pick_list_value_id);
            }
        }

        /// <summary>
        /// A change of the tracked ListItem is reported to listeners as StringValue, because the
        /// string value is read from that item.
        /// </summary>
        void _tracked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ListItem":
                    NotifyPropertyChanged("StringValue");
                    break;
            }
        }

        /// <summary>
        /// Add and Replace need no action here: new strings do not affect an existing value, and
        /// value updates for replaced strings arrive through StringList_StringReplaced. Removing
        /// the string this attribute holds marks the attribute as deleted.
        /// </summary>
        void ApplicationAttribute_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    throw new NotImplementedException();
                case NotifyCollectionChangedAction.Remove:
                    // OldItems may carry several strings, and each one equal to the current value,
                    // ignoring case, raises a deletion.
                    foreach (string i in e.OldItems)
                    {
                        if (i.Equals(this.StringValue, StringComparison.OrdinalIgnoreCase))
                            NotifyDeleted();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    throw new NotImplementedException("Unexpected dramatic change of a ApplicationAttributeStringList's list of strings");
            }
        }

        void _definition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }
        internal static ApplicationAttribute FromTracked(TrackedApplicationAttribute tracked, ApplicationAttributeDefinition definition)
        {
            return new ApplicationAttribute(tracked, definition);
        }
        /// <summary>
        /// First throws InvalidOperationException when the application has no definition with the
        /// tracked Identifier. Each call wraps the definition in a new object.
        /// </summary>
        internal static ApplicationAttribute FromTracked(TrackedApplication app, TrackedApplicationAttribute tracked)
        {
            var tracked_definition = app.GetApplicationAttributeDefinitions().First(d => d.Identifier == tracked.Identifier);
            var definition = ApplicationAttributeDefinition.FromTracked(tracked_definition);
            return FromTracked(tracked, definition);
        }

        /// <summary>
        /// Equality and GetHashCode both delegate to the tracked attribute, so separate wrappers
        /// over one tracked attribute compare equal. Keep the two in step.
        /// </summary>
        public bool Equals(ApplicationAttribute other)
        {
            if (other == null)
            {
                return false;
            }
            return _tracked.Equals(other._tracked);
        }

        public override bool Equals(object obj)
        {
            var asString = obj as ApplicationAttribute;
            if (asString == null)
            {
                return false;
            }
            return Equals(asString);
        }

        public override int GetHashCode()
        {
            return _tracked.GetHashCode();
        }

        /// <summary>
        /// Deleting the definition marks the tracked attribute deleted, which raises Deleted on
        /// every wrapper subscribed to it.
        /// </summary>
        private void _definition_Deleted(object sender, EventArgs e)
        {
            _tracked.NotifyDeleted();
        }

        //
        // Summary:
        //     Use this property to determine if there is a value defined for this application
        //     attribute for this application.
        //
        // Returns:
        //     true if there is a value defined for this ApplicationAttribute for this TrackedApplication
        //     data instance; otherwise, false.
        public bool IsNull
        {
            get
            {
                // This is true only when the stored value is null, meaning no value is set.
                return _tracked.GetValue() == null;
            }
        }


        //
        // Summary:
        //     Use this property to retrieve the value of this attribute, when its type is
        //     AttributeDefinitionDataType.StringList.
        //
        // Returns:
        //     A String object that corresponds to the value of this attribute. The AttributeDefinitionDataType
        //     value is deemed to be correct for a StringList or a String.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     Thrown when the type of this attribute does not match the type of value being
        //     requested. In this case, the exception is raised when the AttributeDefinitionDataType
        //     of this ApplicationAttribute is not of AttributeDefinitionDataType.StringList
        //     or Obrotro.SDK.BriveTor.AttributeDefinitionDataType.String.
        public string StringValue
        {
            get
            {
                // String and StringList attributes both store a string, so both are accepted.
                var value_type = _definition.DataType;
                if (value_type != AttributeDefinitionDataType.StringList && value_type != AttributeDefinitionDataType.String)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NotAString));
                return (string)_tracked.GetValue();
            }
        }

        //
        // Summary:
        //     Use this property to retrieve the value of this attribute, when its type is
        //     Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Numeric.
        //
        // Returns:
        //     A nullable double (i.e. can be null) that corresponds to the value of this attribute.
        //     Returns null to signify that the value of this attribute is not set.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     Thrown when the type of this attribute does not match the type of value being
        //     requested. In this case, the exception is raised when the AttributeDefinitionDataType
        //     of this ApplicationAttribute is not Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Numeric.
        public double? NumericValue
        {
            get
            {
                if (_definition.DataType != AttributeDefinitionDataType.Numeric)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NotANumber));
                // The cast unboxes, so GetValue must return a boxed double or null. Any other
                // boxed type throws InvalidCastException.
                return (double?)_tracked.GetValue();
            }
        }

        //
        // Summary:
        //     Use this property to retrieve the value of this attribute, when its type is
        //     Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Boolean.
        //
        // Returns:
        //     A nullable (i.e. can be null) Boolean that corresponds to the value of this
        //     attribute. Returns null to signify that the value of this attribute is not set.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     Thrown when the type of this attribute does not match the type of value being
        //     requested. In this case, the exception is raised when the AttributeDefinitionDataType
        //     of this ApplicationAttribute is not Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Boolean.
        public bool? BooleanValue
        {
            get
            {
                if (_definition.DataType != AttributeDefinitionDataType.Boolean)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NotABoolean));
                return (bool?)(_tracked.GetValue());
            }
        }

        //
        // Summary:
        //     Use this property to retrieve the value of this attribute, when its type is
        //     Obrotro.SDK.BriveTor.AttributeDefinitionDataType.DateTime.
        //
        // Returns:
        //     A nullable (i.e. can be null) System.DateTime object that corresponds
        //     to the value of this attribute. Returns null to signify that the value of this
        //     attribute is not set.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     Thrown when the type of this attribute does not match the type of value being
        //     requested. In this case, the exception is raised when the AttributeDefinitionDataType
        //     of this ApplicationAttribute is not Obrotro.SDK.BriveTor.AttributeDefinitionDataType.DateTime.
        public DateTime? DateTimeValue
        {
            get
            {
                if (_definition.DataType != AttributeDefinitionDataType.DateTime)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NotADateTime));
                return (DateTime?)(_tracked.GetValue());
            }
        }

        //
        // Summary:
        //     Use this property to retrieve the value of this attribute, when its type is
        //     Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Rag.
        //
        // Returns:
        //     A nullable (i.e. can be null) Ragu value that corresponds to the value of this
        //     attribute. Returns null to signify that the value of this attribute is not set.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     Thrown when the type of this attribute does not match the type of value being
        //     requested. In this case, the exception is raised when the AttributeDefinitionDataType
        //     of this ApplicationAttribute is not Obrotro.SDK.BriveTor.AttributeDefinitionDataType.Rag.
        public Ragu? RagValue
        {
            get
            {
                if (_definition.DataType != AttributeDefinitionDataType.Rag)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NotARag));
                // The stored AttributeRag is converted to the public Ragu. ToAttributeRAG does the
                // reverse mapping.
                return TrackedReportingConfiguration.ToRAGU((AttributeRag?)(_tracked.GetValue()));
            }
        }

        //
        // Summary:
        //     Use this property to retrieve the Identifier of ReportingConfiguration that
        //     is associated with this ApplicationAttribute instance.
        //
        // Returns:
        //     The Identifier of ReportingConfiguration that is associated with this ApplicationAttribute
        //     instance. Or null if the ApplicationAttributeDefinition that corresponds with
        //     this ApplicationAttribute instance is not dependent on any Module of Obrotro BriveTor
        //     (ApplicationAttributeDefinition.IsReportDependent is false).
        public string ReportingConfigurationIdentifier
        {
            get { return RetrieveReportingConfigIdentifier();}
        }

        /// <summary>
        /// With no ModuleId the result is null and no lookup is made. A found identifier is cached
        /// and returned from then on. A miss is not cached, so later calls repeat the lookup.
        /// </summary>
        private string RetrieveReportingConfigIdentifier()
        {
            if (_tracked.ModuleId == null)
                return null;
            if (_module_identifier != null)
                return _module_identifier;
            // This fetches every report configuration and matches on Id.
            var rep_cfg = _tracked.Server.ReportConfiguration.Get().FirstOrDefault(r => r.Id == _tracked.ModuleId);
            if (rep_cfg == null)
                return null;
            _module_identifier = rep_cfg.Identifier;
            return _module_identifier;
        }

        /// <summary>
        /// This runs from the tracked attribute's Deleted event and forwards it to subscribers of
        /// this wrapper.
        /// </summary>
        internal void OnDeleted()
        {
            if (_deleted != null)
                _deleted(this, EventArgs.Empty);
        }

        internal void NotifyDeleted()
        {
            // Other wrappers are told through the tracked object rather than by raising _deleted
            // directly.
            _tracked.NotifyDeleted(); // this causes our OnDeleted, but it also causes any other TrackedApplicationAttribute's OnDeleted
        }
        internal TrackedApplicationAttribute Tracked { get { return _tracked; } }
        string _module_identifier;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Each named Ragu maps to the AttributeRag of the same name. Any other value, such as a
        /// cast integer, throws InvalidEnumArgumentException.
        /// </summary>
        internal static AttributeRag ToAttributeRAG(Ragu value)
        {
            switch (value)
            {
                case Ragu.Amber:
                    return AttributeRag.Amber;
                case Ragu.Green:
                    return AttributeRag.Green;
                case Ragu.Red:
                    return AttributeRag.Red;
                case Ragu.Unknown:
                    return AttributeRag.Unknown;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(Ragu));
            }
        }
    }
}
