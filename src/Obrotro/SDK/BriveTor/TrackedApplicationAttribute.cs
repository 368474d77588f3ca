/*
 * Wraps one server attribute value for one application and hands it out through a shared tracker
 * keyed by session, application and attribute, so `ApplicationAttribute` objects can subscribe to
 * its `Deleted` and `PropertyChanged` events. Reads go through `GetValue`, which picks the typed
 * property matching the server data type and converts RAG values into the SDK enum. Writes go
 * through the static `Set`, which resolves and checks the module before checking the value's type
 * and calling the attribute facade. `NotifyDeleted` removes the entry from the tracker and then
 * raises `Deleted`, which `ApplicationAttribute` forwards to its own subscribers.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    using System.Globalization;
    using global::BriveTor.ASM.Common;
    using global::BriveTor.ASM.Common.WebServices;

    internal class TrackedApplicationAttribute : ITrackable<string, TrackedApplicationAttribute>, INotifyPropertyChanged
    {
        private AttributeValue serverObject;
        private Server server;

        private TrackedApplicationAttribute (Server server, AttributeValue serverObject)
	    {
            this.server = server;
            this.serverObject = serverObject;
	    }
        public static TrackedApplicationAttribute GetTracked(Server server, AttributeValue serverObject)
        {
            // Builds a candidate wrapper and passes it to the shared tracker for this key type;
            // callers keep the instance it returns, and `NotifyDeleted` later clears that entry by
            // `TrackingKey`.
            return Tracker<string, TrackedApplicationAttribute>.Instance.Get(new TrackedApplicationAttribute(server, serverObject));
        }

        public string TrackingKey
        {
            get
            {
                // Joins logon token, application id (invariant culture) and attribute identifier
                // with "|", so the same attribute on two applications or sessions gets different
                // keys; token "T", application 42 and identifier "X" give "T|42|X".
                return server.LogonToken + "|" + serverObject.StickyApplicationID.ToString(CultureInfo.InvariantCulture) + "|" + Identifier;
            }
        }

        public void Refresh(TrackedApplicationAttribute newVersion)
        {
        }


        /// <summary>
        /// The hash depends only on `TrackingKey`, so it stays stable as long as the token,
        /// application id and identifier are unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return TrackingKey.GetHashCode();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public string Identifier { get { return serverObject.UniqueIdentifier; } }
        public bool? BoolValue { get { return serverObject.BoolValue; } }
        public DateTime? DateValue { get
        {
            var value = serverObject.DateValue;
            // A date less than one second below `DateTime.MaxValue` is snapped to `MaxValue`, so
            // MaxValue minus 500 ms reads back as exactly `MaxValue`; a null date makes the
            // comparison false and passes through unchanged.
            if (DateTime.MaxValue - value < TimeSpan.FromSeconds(1))
                value = DateTime.MaxValue;
            return value;
        } }
        public string TextValue { get { return serverObject.TextValue; } }
        public double? NumericValue { get { return serverObject.FloatValue; } }

        public AttributeRag? RagValue { get {
            var value = serverObject.RagValue;
            // An unset RAG value stays null, and the getter converts nothing.
            if (value == null)
                return null;
            // The raw server value is cast to the server `AttributeRAG` enum and then mapped to
            // the SDK `AttributeRag`.
            return Convert ((AttributeRAG)serverObject.RagValue.Value);
        } }

        /// <summary>
        /// Maps each of the four server RAG members to its SDK counterpart; any other numeric value
        /// throws `InvalidEnumArgumentException`.
        /// </summary>
        private static AttributeRag Convert(AttributeRAG attributeRAG)
        {
            switch (attributeRAG)
            {
                case AttributeRAG.Amber:
                    return AttributeRag.Amber;
                case AttributeRAG.Green:
                    return AttributeRag.Green;
                case AttributeRAG.Red:
                    return AttributeRag.Red;
                case AttributeRAG.Unknown:
                    return AttributeRag.Unknown;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("attributeRAG", (int)attributeRAG, typeof(AttributeRAG));
            }
        }

        public int? ModuleId { get { return serverObject.ModuleID; } }
        public string ListItem { get { return serverObject.PickValue; }
            set
            {
                // The raised "ListItem" change is what `ApplicationAttribute` turns into a
                // `StringValue` notification for its own listeners.
                serverObject.PickValue = value;
                NotifyPropertyChanged("ListItem");
            }
        }

        public AttributeDataType DataType
        {
            get { return serverObject.DataType; }
        }

        /// <summary>
        /// Returns the boxed nullable value for the server data type, or null when unset, and
        /// callers cast it to the matching type. `LIST` returns the chosen item's text, not its
        /// pick-value id, and an unrecognised data type throws.
        /// </summary>
        public object GetValue()
        {
            switch (DataType)
            {
                case AttributeDataType.BOOLEAN:
                    return BoolValue;
                case AttributeDataType.DATE:
                    return DateValue;
                case AttributeDataType.FLOAT:
                    return NumericValue;
                case AttributeDataType.LIST:
                    return ListItem;
                case AttributeDataType.STRING:
                    return TextValue;
                case AttributeDataType.RAG:
                    return RagValue;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_InvalidEnumerationValue, "AttributeDataType", DataType));
            }
        }

        internal void NotifyDeleted()
        {
            Tracker<string, TrackedApplicationAttribute>.Instance.Clear(TrackingKey);//forget about us, if somebody still has a reference they can notify all they want
            if (Deleted != null)
                Deleted(this, EventArgs.Empty);
        }
        public event EventHandler Deleted;
        public Server Server { get { return server; } }


        /// <summary>
        /// Module rules are checked before the value: a report-dependent definition needs a
        /// non-empty module identifier, any non-null identifier must resolve to a reporting
        /// configuration, and a definition that is not report-dependent must not get a module.
        /// </summary>
        internal static AttributeValue Set(Server server, int appId, TrackedApplicationAttributeDefinition definition, object value, string moduleIdentifier)
        {
            if (definition.IsReportDependent && string.IsNullOrEmpty(moduleIdentifier))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_PerModuleNeedsModule, definition.Identifier));

            int? moduleId = null;
            if (moduleIdentifier != null)
            {
                var configurations = server.ReportConfiguration.Get(Obrotro.SDK.BriveTor.ReportingConfigurationFilter.Identifier, moduleIdentifier);
                if (!configurations.Any ())
                    throw new ArgumentOutOfRangeException("moduleIdentifier", moduleIdentifier, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_MissingById, "ReportConfiguration", moduleIdentifier));
                // When several configurations match the identifier, the id of the first one is
                // used.
                moduleId = (int)configurations[0].Id.Value;
            }
            if (!definition.IsReportDependent &&  moduleId != null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_NoModulehasModule, definition.Identifier));

            var facade = new Obrotro.SDK.BriveTor.Facades.ApplicationAttributeFacade(server);
            // The value must already be boxed as the exact type for the definition, so null fails
            // for every type except `StringList`. For `Numeric`, an int 5 throws, while a double
            // 5.0 is accepted.
            switch (definition.DataType)
            {
                case AttributeDefinitionDataType.Boolean:
                    if(value is bool)
                        return facade.SetAttribute(appId, definition, (bool)value, moduleId);
                        throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotABoolean, definition.Identifier));
                case AttributeDefinitionDataType.DateTime:
                    if(value is DateTime)
                        return facade.SetAttribute(appId, definition, (DateTime)value, moduleId);
                        throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotADateTime, definition.Identifier));
                case AttributeDefinitionDataType.Numeric:
                    if(value is double)
                    return facade.SetAttribute(appId, definition, (double)value, moduleId);
                        throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotANumber, definition.Identifier));
                case AttributeDefinitionDataType.Rag:
                        if (value is AttributeRag)
                            return facade.SetAttribute(appId, definition, Convert((AttributeRag)value), moduleId);
                        throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotARag, definition.Identifier));
                case AttributeDefinitionDataType.String:
                        if (value is string)
                            return facade.SetAttribute(appId, definition, (string)value, moduleId);
                        throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotAString, definition.Identifier));
                case AttributeDefinitionDataType.StringList:
                    // A list attribute needs its definition's string list, because the text value
                    // is stored by pick-value id.
                    if (definition.StringList == null)
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetMissingStringList, definition.Identifier));
                    int? value_id = null;
                    // A null value leaves `value_id` null, which the facade receives for a list
                    // attribute with no selection; a string is looked up in the list to get its
                    // id.
                    if (value != null)
                    {
                        if (!(value is string))
                            throw new ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Attribute_SetNotAStringList, definition.Identifier));
                        var item = definition.StringList.GetItem((string)value);
                        value_id = item.PickvalueID;
                    }
                    return facade.SetListItemAttribute(appId, definition, value_id, moduleId);
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_InvalidEnumerationValue, "AttributeDefinitionDataType", definition.DataType));
            }
        }


        /// <summary>
        /// The reverse of the conversion above, used when writing, so the facade receives the
        /// server enum; unknown values throw.
        /// </summary>
        private static AttributeRAG Convert(AttributeRag attributeRag)
        {
            switch (attributeRag)
            {
                case AttributeRag.Amber:
                    return AttributeRAG.Amber;
                case AttributeRag.Green:
                    return AttributeRAG.Green;
                case AttributeRag.Red:
                    return AttributeRAG.Red;
                case AttributeRag.Unknown:
                    return AttributeRAG.Unknown;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("attributeRag", (int)attributeRag, typeof(AttributeRag));
            }
        }


        /// <summary>
        /// Called when an entry in the definition's string list is renamed and it matched this
        /// attribute's current text ignoring case. The setter updates the text and raises
        /// "ListItem", and then the stored pick-value id is replaced with the given id.
        /// </summary>
        internal void UpdateStringListValue(string value, int pick_value_id)
        {
            ListItem = value;
            this.serverObject.PickValueId = pick_value_id;
        }
    }
}
