/*
 * Wraps a tracked attribute definition as a read-only public view, and every property reads
 * straight through to the tracked object. Equality and hashing also come from the tracked object,
 * so separate wrappers over the same tracked instance compare equal. The wrapper re-raises the
 * tracked object's Deleted event as its own. It holds a wrapped string list, which it drops to
 * null when that list reports deletion, raising PropertyChanged for StringList.
 */
using System;
using System.ComponentModel;
using Obrotro.SDK.BriveTor.Facades;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor {
	public class ApplicationAttributeDefinition : INotifyPropertyChanged, IEquatable<ApplicationAttributeDefinition> {
		/// <summary>
		/// Shared with the service's Delete, which unwraps definitions through this field.
		/// </summary>
		internal TrackedApplicationAttributeDefinition _tracked;
		AttributeStringList _list;

		internal ApplicationAttributeDefinition(TrackedApplicationAttributeDefinition tracked) {
			_tracked = tracked;

			_tracked.Deleted += new EventHandler(_tracked_Deleted);

			// A list is wrapped only when the tracked definition has one; otherwise StringList
			// stays null until the internal setter assigns it.
			if (_tracked.StringList != null) {
				_list = AttributeStringList.FromTracked(_tracked.StringList);
				_list.Deleted += new EventHandler(StringList_Deleted);
			}
		}

		/// <summary>
		/// A new wrapper is built on each FromTracked call, so equality must go through the tracked
		/// object for two reads of the same definition to match.
		/// </summary>
		public bool Equals(ApplicationAttributeDefinition other) {
			if (other == null)
				return false;

			return _tracked.Equals(other._tracked);
		}

		public override bool Equals(object obj) {
			var otherAsDef = obj as ApplicationAttributeDefinition;

			if (otherAsDef == null)
				return false;

			return this.Equals(otherAsDef);
		}

		/// <summary>
		/// Kept consistent with Equals by hashing the same tracked object.
		/// </summary>
		public override int GetHashCode() {
			return _tracked.GetHashCode();
		}

		/// <summary>
		/// Clearing the property, rather than the field, makes the setter raise PropertyChanged for
		/// StringList.
		/// </summary>
		void StringList_Deleted(object sender, EventArgs e) {
			StringList = null;
		}

		/// <summary>
		/// Relays deletion of the tracked object, including deletion of its linked list, to
		/// subscribers of this wrapper.
		/// </summary>
		void _tracked_Deleted(object sender, EventArgs e) {
			OnDeleted();
		}

		public event EventHandler Deleted;

		void OnDeleted() {
			if (Deleted != null)
				Deleted(this, EventArgs.Empty);
		}

		public bool IsSystem {
			get { return _tracked.IsSystem; }
		}

		public bool IsLocked {
			get { return _tracked.IsLocked; }
		}

		public bool IsReportDependent {
			get { return _tracked.IsReportDependent; }
		}

		public string Name {
			get { return _tracked.Name; }
		}

		public int Order {
			get { return _tracked.Order; }
		}

		public bool ShowInAppList {
			get { return _tracked.ShowInAppList; }
		}

		public bool ShowInIssuesActions {
			get { return _tracked.ShowInIssuesActions; }
		}

		public bool ShowInOverview {
			get { return _tracked.ShowInOverview; }
		}

		public bool ShowInRemediation {
			get { return _tracked.ShowInRemediation; }
		}

		public string Identifier {
			get { return _tracked.Identifier; }
		}

		public AttributeDefinitionDataType DataType {
			get { return _tracked.DataType; }
		}

		public AttributeStringList StringList {
			get { return _list; }
			internal set {
				// No event is raised when the same value is assigned again.
				if (_list != value) {
					_list = value;

					NotifyPropertyChanged("StringList");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		void NotifyPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		internal static ApplicationAttributeDefinition FromTracked(TrackedApplicationAttributeDefinition tracked) {
			return new ApplicationAttributeDefinition(tracked);
		}

		/// <summary>
		/// Sends itself as a one-element batch to the server's attribute definition service rather
		/// than calling the tracked object directly.
		/// </summary>
		public void Delete() {
			_tracked.server.ApplicationAttributeDefinition.Delete(
				new ApplicationAttributeDefinition[] { this }
			);
		}
	}
}
