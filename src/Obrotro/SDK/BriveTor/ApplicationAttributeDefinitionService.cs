/*
 * Public entry point for creating, reading and deleting application attribute definitions on one
 * server. The five plain Create methods differ only in the data type they pass to
 * TrackedApplicationAttributeDefinition.Create. That call goes to the server and yields a tracked
 * object, which FromTracked wraps in a new public instance. The string-list variant links the
 * given list in a second step. Reads fetch tracked definitions and wrap each one, and deletes
 * unwrap back to the tracked objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obrotro.SDK.BriveTor.Facades;
using System.Linq;
using System.Globalization;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor {
	public class ApplicationAttributeDefinitionService {
		Server server;

		/// <summary>
		/// A null server is rejected here, so the later methods use it without checking.
		/// </summary>
		internal ApplicationAttributeDefinitionService(Server server) {
			if (server == null)
				throw new ArgumentNullException("server");

			this.server = server;
		}

		/// <summary>
		/// The data type is fixed by the method name; the identifier, name, visibility and order go
		/// to the server unchanged.
		/// </summary>
		public ApplicationAttributeDefinition CreateStringDefinition(string identifier,
				string name,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.String,
				isReportDependent,
				visibility,
				order
			);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		public ApplicationAttributeDefinition CreateDateTimeDefinition(string identifier,
				string name,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.DateTime,
				isReportDependent,
				visibility,
				order
			);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		public ApplicationAttributeDefinition CreateBooleanDefinition(string identifier,
				string name,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.Boolean,
				isReportDependent,
				visibility,
				order
			);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		public ApplicationAttributeDefinition CreateNumericDefinition(string identifier,
				string name,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.Numeric,
				isReportDependent,
				visibility,
				order
			);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		public ApplicationAttributeDefinition CreateRagDefinition(string identifier,
				string name,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.Rag,
				isReportDependent,
				visibility,
				order
			);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		public ApplicationAttributeDefinition CreateStringListDefinition(string identifier,
				string name,
				AttributeStringList stringList,
				bool isReportDependent,
				AttributeDefinitionVisibilities visibility,
				int order) {
			// The check runs before anything is created, so a null list leaves nothing new on the
			// server.
			if (stringList == null)
				throw new ArgumentNullException("stringlist",
					String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "stringlist")
				);

			var tracked = TrackedApplicationAttributeDefinition.Create(
				server,
				identifier,
				name,
				AttributeDefinitionDataType.StringList,
				isReportDependent,
				visibility,
				order
			);
			// Linking is a separate server call made after creation. If it throws, the definition
			// created just before remains on the server.
			tracked.SetStringList(stringList.Tracked);

			return ApplicationAttributeDefinition.FromTracked(tracked);
		}

		/// <summary>
		/// Each call fetches all definitions again and builds new wrappers; these still equal
		/// earlier wrappers for the same tracked objects.
		/// </summary>
		public Collection<ApplicationAttributeDefinition> Get() {
			return new Collection<ApplicationAttributeDefinition>(
				TrackedApplicationAttributeDefinition.Get(server).Select(
					ApplicationAttributeDefinition.FromTracked
				).ToList()
			);
		}

		/// <summary>
		/// Matching the identifier is left to the server through the facade, not done here.
		/// </summary>
		public ApplicationAttributeDefinition Get(string identifier) {
			return ApplicationAttributeDefinition.FromTracked(
				TrackedApplicationAttributeDefinition.Get(server, identifier)
			);
		}

		/// <summary>
		/// Fetches every definition and filters on the client with an ordinal, case-insensitive
		/// match, so "Owner" selects a definition whose identifier is "OWNER". Identifiers with no
		/// match are skipped without error, and the identifiers sequence is scanned once per
		/// definition.
		/// </summary>
		public Collection<ApplicationAttributeDefinition> Get(IEnumerable<string> identifiers) {
			return new Collection<ApplicationAttributeDefinition>(
				TrackedApplicationAttributeDefinition.Get(server).Where(
					a => identifiers.Contains(a.Identifier, StringComparer.OrdinalIgnoreCase)
				).Select(
					ApplicationAttributeDefinition.FromTracked
				).ToList()
			);
		}

		public void Delete(IEnumerable<ApplicationAttributeDefinition> definitions) {
			// The projection to tracked objects is lazy, and the tracked Delete enumerates it once
			// for the facade and again to raise events.
			TrackedApplicationAttributeDefinition.Delete(
				server,
				definitions.Select(d => d._tracked)
			);
		}

		public void Delete(params ApplicationAttributeDefinition[] definitions) {
			// The cast makes this bind to the IEnumerable overload instead of calling itself.
			Delete((IEnumerable<ApplicationAttributeDefinition>)definitions);
		}
	}
}
