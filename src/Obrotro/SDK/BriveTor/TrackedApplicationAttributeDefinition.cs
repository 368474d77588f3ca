/*
 * Server-backed attribute definition whose properties read the SingleAttribute obtained from
 * ApplicationAttributeFacade. Data types are mapped between the SDK enum and the service enum in
 * both directions. The static Create and Get methods call the facade and pass each result through
 * GetTracked. GetTracked hands a new instance to the shared Tracker and returns whatever the
 * Tracker gives back. Delete calls the server first and then raises Deleted on each definition,
 * and deletion of the linked string list raises Deleted here as well.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Obrotro.SDK.BriveTor.Facades;
using System.Linq;
using System.Globalization;
using Obrotro.SDK.BriveTor.Properties;
using AttributeServices = BriveTor.ASM.Common.WebServices;

namespace Obrotro.SDK.BriveTor {
	internal class TrackedApplicationAttributeDefinition : HasDatabaseId, ITrackable<HasDatabaseId, TrackedApplicationAttributeDefinition>, INotifyPropertyChanged {
		/* its all database id based */
		AttributeServices.SingleAttribute serverObject;

		TrackedAttributeStringList _list;

		/// <summary>
		/// The base is keyed by AttributeID. The list is looked up only when PickListId has a
		/// value, and that costs one extra facade call even when GetTracked later returns a
		/// different instance.
		/// </summary>
		TrackedApplicationAttributeDefinition(Server server, AttributeServices.SingleAttribute serverObject)
			: base(server, serverObject.AttributeID) {
			this.serverObject = serverObject;

			if (serverObject.PickListId.HasValue == false)
				return;

			var attributeFacade = new ApplicationAttributeFacade(server);

			var serverList = attributeFacade.GetAttributeDefinitionStringList(this);
			if (serverList != null) {
				_list = TrackedAttributeStringList.GetTracked(server, serverList);
				_list.Deleted += new EventHandler(_list_Deleted);
			}
		}

		/// <summary>
		/// Deletion of the linked list is reported as deletion of this definition, and the public
		/// wrapper relays it in turn.
		/// </summary>
		void _list_Deleted(object sender, EventArgs e) {
			OnDeleted();
		}

		public TrackedAttributeStringList StringList {
			get { return _list; }
			set {
				if (_list != value) {
					_list = value;
					// Listeners receive the property name "List" from this setter.
					NotifyPropertyChanged("List");
				}
			}
		}

		public AttributeDefinitionDataType DataType {
			get { return Convert(serverObject.Datatype); }
		}

		/// <summary>
		/// Inverse of the other Convert: for example, FLOAT maps to Numeric and Numeric back to
		/// FLOAT. Unmapped service values throw InvalidEnumArgumentException.
		/// </summary>
		static AttributeDefinitionDataType Convert(AttributeServices.AttributeDataType attributeDataType) {
			switch (attributeDataType) {
				case AttributeServices.AttributeDataType.BOOLEAN: return AttributeDefinitionDataType.Boolean;
				case AttributeServices.AttributeDataType.DATE: return AttributeDefinitionDataType.DateTime;
				case AttributeServices.AttributeDataType.FLOAT: return AttributeDefinitionDataType.Numeric;
				case AttributeServices.AttributeDataType.LIST: return AttributeDefinitionDataType.StringList;
				case AttributeServices.AttributeDataType.STRING: return AttributeDefinitionDataType.String;
				case AttributeServices.AttributeDataType.RAG: return AttributeDefinitionDataType.Rag;
			}

			throw new InvalidEnumArgumentException(
				string.Format(
					CultureInfo.CurrentCulture,
					Resources.Error_InvalidEnumerationValue,
					"AttributeDataType",
					attributeDataType
				)
			);
		}

		public bool IsSystem {
			get { return serverObject.IsSystem; }
		}

		public bool IsLocked {
			get { return serverObject.Locked; }
		}

		public bool IsReportDependent {
			get { return serverObject.ModuleDependant; }
		}

		public string Name {
			get { return serverObject.Name; }
		}

		public int Order {
			get { return serverObject.Order; }
		}

		public bool ShowInAppList {
			get { return serverObject.ShowInApplist; }
		}

		public bool ShowInIssuesActions {
			get { return serverObject.ShowInIssuesActions; }
		}

		public bool ShowInOverview {
			get { return serverObject.ShowInOverview; }
		}

		public bool ShowInRemediation {
			get { return serverObject.ShowInRemediation; }
		}

		public string Identifier {
			get { return serverObject.UniqueIdentifier; }
		}

		public event EventHandler Deleted;

		void OnDeleted() {
			if (Deleted != null)
				Deleted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Properties are read-only here, so committing changes always throws
		/// NotSupportedException.
		/// </summary>
		public override void CommitModifiedProperties() {
			throw new NotSupportedException();
		}

		#region ITracked<AttributeDefinition> Members

		/// <summary>
		/// The definition is its own key, so the Tracker keys on the HasDatabaseId base built from
		/// AttributeID.
		/// </summary>
		public HasDatabaseId TrackingKey {
			get { return this; }
		}

		public void Refresh(TrackedApplicationAttributeDefinition newVersion) {
		}

		public event PropertyChangedEventHandler PropertyChanged;

		void NotifyPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
		#endregion

		/// <summary>
		/// The SDK data type is mapped to the service enum before the create call. The server's
		/// reply then goes through GetTracked like any read result.
		/// </summary>
		internal static TrackedApplicationAttributeDefinition Create(Server server, string identifier, string name, AttributeDefinitionDataType datatype, bool isReportDependent, AttributeDefinitionVisibilities visibility, int order) {
			var attributeFacade = new ApplicationAttributeFacade(server);
			var newServerAttributeDefinition = attributeFacade.CreateAttributeDefinition(
				identifier,
				name,
				Convert(datatype),
				isReportDependent,
				visibility,
				order
			);

			return GetTracked(server, newServerAttributeDefinition);
		}

		/// <summary>
		/// The new instance is only a candidate for Tracker.Instance.Get; callers must use the
		/// instance that call returns.
		/// </summary>
		internal static TrackedApplicationAttributeDefinition GetTracked(Server server, AttributeServices.SingleAttribute serverObject) {
			return Tracker<HasDatabaseId, TrackedApplicationAttributeDefinition>.Instance.Get(
				new TrackedApplicationAttributeDefinition(server, serverObject)
			);
		}

		static AttributeServices.AttributeDataType Convert(AttributeDefinitionDataType datatype) {
			switch (datatype) {
				case AttributeDefinitionDataType.Boolean: return AttributeServices.AttributeDataType.BOOLEAN;
				case AttributeDefinitionDataType.DateTime: return AttributeServices.AttributeDataType.DATE;
				case AttributeDefinitionDataType.Numeric: return AttributeServices.AttributeDataType.FLOAT;
				case AttributeDefinitionDataType.Rag: return AttributeServices.AttributeDataType.RAG;
				case AttributeDefinitionDataType.String: return AttributeServices.AttributeDataType.STRING;
				case AttributeDefinitionDataType.StringList: return AttributeServices.AttributeDataType.LIST;
			}

			throw new InvalidEnumArgumentException(
				string.Format(
					CultureInfo.CurrentCulture,
					Resources.Error_InvalidEnumerationValue,
					"AttributeDefinitionDataType",
					datatype
				)
			);
		}

		/// <summary>
		/// The server is updated first, and StringList changes only after the facade call returns,
		/// so a failed call leaves it as it was.
		/// </summary>
		internal void SetStringList(TrackedAttributeStringList stringlist) {
			var attrFacade = new ApplicationAttributeFacade(server);

			attrFacade.SetAttributeDefinitionStringList(
				this,
				(int)stringlist.Id.Value
			);

			StringList = stringlist;
		}

		/// <summary>
		/// Events fire only after the facade call returns without throwing. The definitions
		/// sequence is enumerated twice, once by the facade and once here.
		/// </summary>
		internal static void Delete(Server server, IEnumerable<TrackedApplicationAttributeDefinition> definitions) {
			var attributeFacade = new ApplicationAttributeFacade(server);
			attributeFacade.DeleteAttributeDefinition(definitions);

			foreach (var aDef in definitions)
				aDef.OnDeleted();
		}

		internal static TrackedApplicationAttributeDefinition[] Get(Server server) {
			var attributeFacade = new ApplicationAttributeFacade(server);
			// ToArray forces the whole result into an array, so every GetTracked call runs before
			// this method returns.
			return attributeFacade.GetAttributeDefinitions().Select(
				a => GetTracked(server, a)
			).ToArray();
		}

		internal static TrackedApplicationAttributeDefinition Get(Server server, string attributeIdentifier) {
			var attributeFacade = new ApplicationAttributeFacade(server);
			// The single server object fetched by identifier goes through the same GetTracked path
			// as the bulk read.
			return GetTracked(
				server,
				attributeFacade.GetAttributeDefinition(attributeIdentifier)
			);
		}
	}
}
