/*
 * Creates, looks up and deletes application families on one server, turning each returned server
 * group record into an ApplicationFamily through the tracked-group layer. All queries go through
 * one private Get, which restricts results to the family group type and passes the filter,
 * ordering, count and offset on to ApplicationGroup.Get.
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
    public class ApplicationFamilyService
    {
        Server server;

        internal ApplicationFamilyService(Server server)
        {
            // A service without a server can do nothing, so a null server fails at construction.
            if (server == null)
                throw new System.ArgumentNullException("server");

            this.server = server;
        }

        public ApplicationFamily Create(string name, string description, Application primaryApplication)
        {
            // The group is created on the server with the family group type and the given primary
            // application, and is then wrapped.
            TrackedApplicationGroup g = ApplicationFamily.CreateFamily(this.server, ApplicationFamily.GroupTypeStatic, name, description, primaryApplication);
            return ApplicationFamily.FromTracked(g);
        }

        public Collection<ApplicationFamily> Get()
        {
            return this.Get(ApplicationGroupFilter.None, null, -1, 0, ApplicationGroupFilter.None);
        }

        public ApplicationFamily Get(string name)
        {
            Collection<ApplicationFamily> list = this.Get(ApplicationGroupFilter.Name, name, -1, 0, ApplicationGroupFilter.None);
            // Lookup by name takes the first match when several exist, and throws
            // ArgumentException rather than returning null when there is none.
            if (!list.Any())
            {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.Error_MissingById, "ApplicationFamily", name));
            }
            return list[0];
        }

        private Collection<ApplicationFamily> Get(ApplicationGroupFilter filterBy, object filterValue, int count, int offset, ApplicationGroupFilter orderBy)
        {
            Collection<ApplicationFamily> retVal = new Collection<ApplicationFamily>();

            ASM.ApplicationGroup[] groups = ApplicationGroup.Get(server, ApplicationFamily.GroupTypeStatic, filterBy, filterValue, orderBy, count, offset);
            foreach (ASM.ApplicationGroup g in groups)
            {
                // Each server record is turned into a tracked group first and then wrapped as a
                // family.
                retVal.Add(ApplicationFamily.FromTracked(TrackedApplicationGroup.GetTracked(server, g)));
            }

            return retVal;
        }

        public void Delete(IEnumerable<ApplicationFamily> applicationFamilies)
        {
            // The cast lets the shared grouping delete accept families. No descendants are
            // collected or notified here.
            ApplicationGroup.Delete(this.server, (IEnumerable<ApplicationGrouping>)applicationFamilies);
        }

        public void Delete(params ApplicationFamily[] applicationFamilies)
        {
            Delete((IEnumerable<ApplicationFamily>)applicationFamilies);
        }
    }
}
