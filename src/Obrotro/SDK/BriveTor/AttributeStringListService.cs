/*
 * Public service for attribute string lists on one server: it wraps tracked lists from
 * TrackedAttributeStringList as AttributeStringList instances, and unwraps them again for
 * deletion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor {
	public class AttributeStringListService {
		Server server;
		internal AttributeStringListService(Server server) {
			if (server == null)
				throw new ArgumentNullException("server");

			this.server = server;
		}

		public Collection<AttributeStringList> Get() {
			return
				new Collection<AttributeStringList>(
					TrackedAttributeStringList.Get(this.server).Select(AttributeStringList.FromTracked).ToList()
				);
		}

		/// <summary>
		/// Reads every list and scans for the id, so each lookup costs a full read. A missing id
		/// throws ArgumentException naming "id" rather than returning null.
		/// </summary>
		public AttributeStringList Get(int id) {
			var matched = Get().FirstOrDefault(l => l.Id == id);

			if (matched == null)
				throw new ArgumentException(
					string.Format(CultureInfo.CurrentCulture, Resources.Error_MissingById, "AttributeStringList", id),
					"id"
				);

			return matched;
		}

		public AttributeStringList Create(string name, string description, IEnumerable<string> strings) {
			return AttributeStringList.FromTracked(
				TrackedAttributeStringList.Create(server, name, description, strings)
			);
		}

		public void Delete(IEnumerable<AttributeStringList> lists) {
			// Passes the tracked objects behind the public lists to the tracked Delete.
			TrackedAttributeStringList.Delete(
				server,
				lists.Select(l => l._tracked)
			);
		}
	}
}
