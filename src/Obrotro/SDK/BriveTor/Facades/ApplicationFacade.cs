/*
 * Thin internal layer over the application web services. Each call passes the server's logon token
 * and unescapes strings on the applications it returns. A SoapException is handed to
 * XMLExceptionWrapper.unwrap_and_throw, and the bare throw that follows rethrows the original only
 * if that call returns. Paged reads first map the SDK filter enum onto the service's filter enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using System.ComponentModel;
using AppServices = BriveTor.ASM.Common.WebServices;

namespace Obrotro.SDK.BriveTor.Facades {
	internal class ApplicationFacade {
		Server server;

		public ApplicationFacade(Server server) {
			this.server = server;
		}

		/// <summary>
		/// get all Applications
		/// </summary>
		public AppServices.Application[] ReadAll(ref string hash, out bool isUpToDate) {
			AppServices.Application[] apps;

			try {
				// An empty id array requests every application. The hash and isUpToDate are passed
				// straight through and not examined here.
				apps = server.ServiceFactory.ApplicationService.Read(server.LogonToken, new int[0]/* read ALL */, ref hash, out isUpToDate);

				// Null entries are skipped for unescaping but stay in the returned array.
				foreach (AppServices.Application app in apps.Where(a => a != null))
					app.unescape_strings();

				return apps;
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}

		internal AppServices.Application[] Read(ApplicationFilter filterBy, object filterValue, ApplicationFilter orderBy, int count, int offset) {
			AppServices.Application[] applications;

			try {
				// Both the filter field and the sort field pass through Convert, so an unmapped
				// value for either throws before any service call.
				applications = server.ServiceFactory.ApplicationService.ReadFilteredOrderedPaged(server.LogonToken, Convert(filterBy), filterValue, Convert(orderBy), count, offset);

				foreach (AppServices.Application app in applications.Where(a => a != null))
					app.unescape_strings();

				return applications;
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}

		/// <summary>
		/// Only Manufacturer, Name and None are mapped; any other value throws
		/// InvalidEnumArgumentException.
		/// </summary>
		static AppServices.ApplicationFilterBy Convert(ApplicationFilter filterBy) {
			switch (filterBy) {
				case ApplicationFilter.Manufacturer: return AppServices.ApplicationFilterBy.Manufacturer;
				case ApplicationFilter.Name: return AppServices.ApplicationFilterBy.Name;
				case ApplicationFilter.None: return AppServices.ApplicationFilterBy.None;
			}

			throw new InvalidEnumArgumentException("filterBy", (int)filterBy, typeof(ApplicationFilter));
		}

		internal AppServices.Application[] Read(int[] ids) {
			try {
				// The hash and up-to-date flag are local and thrown away once the call returns.
				string hash = string.Empty;
				bool isUpToDate;
				var apps = server.ServiceFactory.ApplicationService.Read(server.LogonToken, ids, ref hash, out isUpToDate);

				// Every entry is unescaped without a null check, so this path expects the service
				// to return no null entries.
				foreach (var app in apps)
					app.unescape_strings();

				return apps;
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}

		internal AppServices.ProcessingTask Delete(IEnumerable<Application> applications) {
			// Applications without an Id are left out, so three applications with one unsaved send
			// two ids.
			var appsToDelete = applications.Where(app => app.Id.HasValue);

			var ids = appsToDelete.Select(
				app => (int)app.Id.Value
			).ToArray();

			try {
				return server.ServiceFactory.ApplicationService.Delete(server.LogonToken, ids);
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}

		internal void Update(AppServices.ApplicationGroup trackedApplicationGroup) {
			// The group service takes an array, so the single group is sent as a one-element
			// batch.
			var groups = new AppServices.ApplicationGroup[] { trackedApplicationGroup };

			try {
				server.ServiceFactory.ApplicationGroupService.Update(server.LogonToken, groups);
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}

		internal void SetApplicationAlias(int appId, string name, string manufacturer, Version version) {
			try {
				// The version is sent as its string form; a null version throws when ToString is
				// called, and that exception is not caught by the SoapException handler.
				server.ServiceFactory.ApplicationService.SetApplicationAlias(server.LogonToken, appId, name, manufacturer, version.ToString());
			} catch (SoapException e) {
				global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(e);
				throw;
			}
		}
	}
}
