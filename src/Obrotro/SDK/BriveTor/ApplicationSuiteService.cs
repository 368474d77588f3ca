/*
 * Creates, looks up and deletes application suites on one server. Queries pass through a private
 * Get that limits server results to the suite group type and wraps each record through its tracked
 * group. Deletion is handed to the shared grouping delete with no extra bookkeeping.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obrotro.SDK.BriveTor.Facades;
using ASM = BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Properties;
using System.Globalization;

namespace Obrotro.SDK.BriveTor
{
    public class ApplicationSuiteService
    {
        Server server;

        internal ApplicationSuiteService(Server server)
        {
            // A null server fails at construction.
            if (server == null)
                throw new System.ArgumentNullException("server");

            this.server = server;
        }

        public ApplicationSuite Create(string name, string description)
        {
            // Suites are created without a parent; null is always passed.
            return ApplicationSuite.FromTracked(ApplicationGroup.Create(this.server, ApplicationSuite.GroupTypeStatic, name, description, null));
        }

        public Collection<ApplicationSuite> Get()
        {
            return this.Get(ApplicationGroupFilter.None, null, -1, 0, ApplicationGroupFilter.None);
        }

        public ApplicationSuite Get(string name)
        {
            // Takes the first match by name, and throws ArgumentException when no suite has that
            // name.
            Collection<ApplicationSuite> list = this.Get(ApplicationGroupFilter.Name, name, -1, 0, ApplicationGroupFilter.None);
            if (!list.Any())
            {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.Error_MissingById, "ApplicationSuite", name));
            }
            return list[0];
        }

        private Collection<ApplicationSuite> Get(ApplicationGroupFilter filterBy, object filterValue, int count, int offset, ApplicationGroupFilter orderBy)
        {
            Collection<ApplicationSuite> retVal = new Collection<ApplicationSuite>();

            // Results are limited to the suite group type, so groups of other kinds with the same
            // name are not returned.
            ASM.ApplicationGroup[] groups = ApplicationGroup.Get(server, ApplicationSuite.GroupTypeStatic, filterBy, filterValue, orderBy, count, offset);
            foreach (ASM.ApplicationGroup g in groups)
            {
                retVal.Add(ApplicationSuite.FromTracked(TrackedApplicationGroup.GetTracked(server, g)));
            }

            return retVal;
        }

        public void Delete(IEnumerable<ApplicationSuite> applicationSuites)
        {
            // Deletion goes straight to the shared grouping delete. No descendants are collected
            // or notified here.
            ApplicationGrouping.Delete(this.server, (IEnumerable<ApplicationGrouping>)applicationSuites);
        }

        public void Delete(params ApplicationSuite[] applicationFamilies)
        {
            Delete((IEnumerable<ApplicationSuite>)applicationFamilies);
        }
    }
}
