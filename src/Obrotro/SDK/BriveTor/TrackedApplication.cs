/*
 * Wraps an application record from the web service so that the rest of the SDK works with one
 * tracked object per database id, and raises change notifications when its values are set.
 * GetTracked builds a candidate wrapper and passes it to the Tracker singleton, whose result is
 * what callers use. Refresh copies fresh server data onto that instance through the property
 * setters, so subscribers hear about each field that changed. Facade-backed methods read groups
 * and attributes by the application's id and wrap each result through the matching GetTracked.
 * SetProductDetails validates its input, sends it to the server, then updates the local
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obrotro.SDK.BriveTor.Facades;
using BriveTorApplication = BriveTor.ASM.Common.WebServices.Application;

namespace Obrotro.SDK.BriveTor
{
	/// <summary>
	/// A tracked wrapper for BriveTorApplication
	/// </summary>
	internal class TrackedApplication : HasDatabaseId, ITrackable<HasDatabaseId, TrackedApplication>, INotifyPropertyChanged
	{
		/// <summary>
		/// The wrapped service object: every getter reads from it and every setter writes into it,
		/// so it holds the only copy of the values.
		/// </summary>
		BriveTorApplication serverObject;

		/// <summary>
		/// The base class receives serverObject.Id; a null serverObject throws
		/// NullReferenceException here, before the field is set.
		/// </summary>
		public TrackedApplication(Server server_token, BriveTorApplication serverObject)
			: base(server_token, serverObject.Id)
		{
			this.serverObject = serverObject;
		}

		internal static TrackedApplication GetTracked(Server server, BriveTorApplication server_app)
		{
			// The new wrapper is only a candidate; callers must use the object the Tracker
			// returns, which need not be mem.
			TrackedApplication mem = new TrackedApplication(server, server_app);
			return Tracker<HasDatabaseId, TrackedApplication>.Instance.Get(mem);
		}

		public override void CommitModifiedProperties()
		{
			// Changes reach the server through facade calls such as SetProductDetails, so this
			// commit path always throws.
			throw new NotSupportedException();
		}

		public string Name
		{
			get { return serverObject.Name; }
			internal set
			{
				// The inequality check means PropertyChanged fires only on a real change; string
				// != compares by value, so setting the same text, or null over null, raises
				// nothing. The other string setters follow the same pattern.
				if (this.Name != value)
				{
					serverObject.Name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		public string Manufacturer
		{
			get { return serverObject.Manufacturer; }
			internal set
			{
				if (this.Manufacturer != value)
				{
					serverObject.Manufacturer = value;
					NotifyPropertyChanged("Manufacturer");
				}
			}
		}

		public string Version
		{
			// Version is exposed under a different name than the server field it maps to,
			// VersionString.
			get { return serverObject.VersionString; }
			internal set
			{
				if (this.Version != value)
				{
					serverObject.VersionString = value;
					NotifyPropertyChanged("Version");
				}
			}
		}

		public string OriginalSourceFile
		{
			get { return serverObject.OriginalSourceFile; }
			internal set
			{
				if (this.OriginalSourceFile != value)
				{
					serverObject.OriginalSourceFile = value;
					NotifyPropertyChanged("OriginalSourceFile");
				}
			}
		}

		public string LoadedBy
		{
			get { return serverObject.LoadedBy; }
			internal set
			{
				if (this.LoadedBy != value)
				{
					serverObject.LoadedBy = value;
					NotifyPropertyChanged("LoadedBy");
				}
			}
		}

		public SourceCategory SourceCategory
		{
			// The server enum is converted on every read, so an unmapped server value makes this
			// getter throw.
			get { return Convert(serverObject.SourceCategory); }
			// Unlike the string properties, this setter is public.
			set
			{
				if (this.SourceCategory != value)
				{
					serverObject.SourceCategory = Convert(value);
					NotifyPropertyChanged("SourceCategory");
				}
			}
		}

		/// <summary>
		/// Maps by member, not by numeric value; anything outside the five named members, such as
		/// (SourceCategory)99, throws InvalidEnumArgumentException.
		/// </summary>
		static global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum Convert(SourceCategory value)
		{
			switch (value)
			{
				case SourceCategory.Cached: return global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Cached;
				case SourceCategory.Packaged: return global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Packaged;
				case SourceCategory.Snapshot: return global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Snapshot;
				case SourceCategory.Unknown: return global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Unknown;
				case SourceCategory.WebApplication: return global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.WebApplication;
				default: throw new InvalidEnumArgumentException("value", (int)value, typeof(SourceCategory));
			}
		}

		/// <summary>
		/// Reverse of the mapping above, with the same five members and the same exception for any
		/// other value.
		/// </summary>
		static SourceCategory Convert(global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum value)
		{
			switch (value)
			{
				case global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Cached: return SourceCategory.Cached;
				case global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Packaged: return SourceCategory.Packaged;
				case global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Snapshot: return SourceCategory.Snapshot;
				case global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.Unknown: return SourceCategory.Unknown;
				case global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum.WebApplication: return SourceCategory.WebApplication;
				default: throw new InvalidEnumArgumentException("value", (int)value, typeof(global::BriveTor.ASM.Common.WebServices.SourceCategoryEnum));
			}
		}

		/// <summary>
		/// Notification that the contents of this object have changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		void NotifyPropertyChanged(string name)
		{
			// The null check makes notification a no-op when nobody has subscribed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="TrackedApplication"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="TrackedApplication"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="TrackedApplication"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(TrackedApplication other)
		{
			// Equality is decided entirely by HasDatabaseId, so two wrappers with the same id
			// compare equal whatever their field values.
			return base.Equals(other);
		}

		/// <summary>
		/// Notification that the database item has been removed from the BriveTor database.
		/// </summary>
		public event EventHandler Deleted;
		/// <summary>
		/// Raised with the wrapper as sender and empty args.
		/// </summary>
		internal void NotifyIsDeleted()
		{
			if (Deleted != null)
			{
				Deleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Delegate type used by events relevant to this class
		/// </summary>
		/// <param name="group">The group containing this entity</param>
		public delegate void GroupChangeDelegate(TrackedApplicationGroup group);

		/// <summary>
		/// Notification that the database item has been added to a group.
		/// </summary>
		public event GroupChangeDelegate AddedToGroup;

		/// <summary>
		/// Notification that the database item has been removed from a group.
		/// </summary>
		public event GroupChangeDelegate RemovedFromGroup;

		/// <summary>
		/// Fires the AddedToGroup event.
		/// </summary>
		/// <param name="group"></param>
		public void NotifyAddedToGroup(TrackedApplicationGroup group)
		{
			// Handlers receive only the group, not this application, so a handler that needs the
			// application must capture it.
			if (AddedToGroup != null)
			{
				AddedToGroup(group);
			}
		}

		/// <summary>
		/// The wrapper is its own tracking key, so the Tracker matches entries by HasDatabaseId
		/// equality.
		/// </summary>
		public HasDatabaseId TrackingKey { get { return this; } }

		public void Refresh(TrackedApplication newData)
		{
			if (newData == null)
			{
				throw new ArgumentNullException("newData");
			}
			// The fields are copied through the setters while serverObject is still the old
			// object, so each setter compares old against new and notifies only for fields that
			// differ; swapping serverObject first would make every comparison equal and silence
			// all events.
			LoadedBy = newData.LoadedBy;
			Manufacturer = newData.Manufacturer;
			Name = newData.Name;
			OriginalSourceFile = newData.OriginalSourceFile;
			// "this." is needed because SourceCategory names both this property and the enum type.
			this.SourceCategory = newData.SourceCategory;
			Version = newData.Version;
			// After the copy, the wrapper points at the newer server object, which already holds
			// the same values.
			serverObject = newData.serverObject;
		}

		internal List<TrackedApplicationGroup> GetApplicationGroups(ApplicationGroupType type)
		{
			ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
			// Groups of the requested type are read from the server on each call; nothing is
			// cached here.
			global::BriveTor.ASM.Common.WebServices.ApplicationGroup[] appGroups = facade.ReadApplicationGroups(Id.Value, type);
			// Each group goes through the Tracker, so repeated calls yield the tracked group
			// instances.
			return appGroups.Select(g => TrackedApplicationGroup.GetTracked(server, g)).ToList();
		}

		internal void NotifyRemovedFromGroup(TrackedApplicationGroup group)
		{
			if (RemovedFromGroup != null)
			{
				RemovedFromGroup(group);
			}
		}

		internal TrackedApplicationAttribute[] GetApplicationAttributes()
		{
			ApplicationAttributeFacade applicationAttributesFacade = new ApplicationAttributeFacade(server);
			global::BriveTor.ASM.Common.WebServices.AttributeValue[] attributes = applicationAttributesFacade.GetApplicationAttributes(Id.Value);
			// Each attribute value is wrapped through its own tracker, as with groups.
			return attributes.Select(v => TrackedApplicationAttribute.GetTracked(server, v)).ToArray();
		}

		internal TrackedApplicationAttributeDefinition[] GetApplicationAttributeDefinitions()
		{
			ApplicationAttributeFacade applicationAttributesFacade = new ApplicationAttributeFacade(server);
			global::BriveTor.ASM.Common.WebServices.SingleAttribute[] attributeValues = applicationAttributesFacade.GetApplicationAttributeDefinitions(Id.Value);
			return attributeValues.Select(v => TrackedApplicationAttributeDefinition.GetTracked(server, v)).ToArray();
		}

		internal void ClearAttributes(IEnumerable<string> attributeIdentifiers)
		{
			ApplicationAttributeFacade applicationAttributesFacade = new ApplicationAttributeFacade(server);
			// Deletes the listed attributes on the server only; no event is raised here.
			applicationAttributesFacade.DeleteApplicationsAttributes(Id.Value, attributeIdentifiers);
		}

		public event Action<TrackedApplication, TrackedApplicationAttribute> AttributeAdded;

		/// <summary>
		/// Unlike the group events, this one passes the application along with the new attribute.
		/// </summary>
		internal void NotifyAttributeAdded(TrackedApplicationAttribute attr)
		{
			if (AttributeAdded != null)
			{
				AttributeAdded(this, attr);
			}
		}

		/// <summary>
		/// Sets the component details for the application
		/// </summary>
		/// <param name="name">The name of the application</param>
		/// <param name="manufacturer">The manufacturer of the application</param>
		/// <param name="version">The version of the application</param>
		internal void SetProductDetails(string name, string manufacturer, Version version)
		{
			// Name and manufacturer are each rejected when null (ArgumentNullException), empty, or
			// longer than 512 characters; for example a 513-character name throws
			// ArgumentOutOfRangeException.
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (!name.Any())
			{
				throw new ArgumentOutOfRangeException(string.Format(Properties.Resources.Error_ArgumentEmpty, "name"));
			}
			if (name.Length > 512)
			{
				throw new ArgumentOutOfRangeException("name");
			}
			if (manufacturer == null)
			{
				throw new ArgumentNullException("manufacturer");
			}
			if (!manufacturer.Any())
			{
				throw new ArgumentOutOfRangeException(string.Format(Properties.Resources.Error_ArgumentEmpty, "manufacturer"));
			}
			if (manufacturer.Length > 512)
			{
				throw new ArgumentOutOfRangeException("manufacturer");
			}
			// Version is only null-checked here; its contents are passed on as given.
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}
			ApplicationFacade appFacade = new ApplicationFacade(server);
			// The server is updated before the local properties, so if this call throws, the
			// wrapper keeps its old values and no change events fire.
			appFacade.SetApplicationAlias((int)Id.Value, name, manufacturer, version);
			Name = name;
			Manufacturer = manufacturer;
			Version = version.ToString();
		}
	}
}
