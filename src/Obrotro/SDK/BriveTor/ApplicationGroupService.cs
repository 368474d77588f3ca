/*
 * Creates, looks up and deletes plain application groups on one server, and exposes the root of
 * the group hierarchy. Queries go through one private Get, limited to the group type, that wraps
 * each server record via its tracked group. Deletion differs from the other grouping services: it
 * collects every descendant of the given groups before the server delete and then notifies each
 * descendant's tracked object, so loaded parent and child lists can react.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Obrotro.SDK.BriveTor.Facades;
using ASM = BriveTor.ASM.Common.WebServices;
using System.Collections.Generic;
using Obrotro.SDK.BriveTor.Properties;
using System.Globalization;

namespace Obrotro.SDK.BriveTor
{
    public class ApplicationGroupService
    {
        Server server;

        internal ApplicationGroupService(Server server)
        {
            // A null server fails at construction rather than on the first call.
            if (server == null)
                throw new System.ArgumentNullException("server");

            this.server = server;
        }

        public ApplicationGroup Create(string name, string description)
        {
            // This overload passes null as the parent, which creates a top-level group.
            return ApplicationGroup.FromTracked(ApplicationGroup.Create(this.server, ApplicationGroup.GroupTypeStatic, name, description, null));
        }

        public ApplicationGroup Create(string name, string description, ApplicationGroup parent)
        {
            return ApplicationGroup.FromTracked(ApplicationGroup.Create(this.server, ApplicationGroup.GroupTypeStatic, name, description, parent));
        }

        public Collection<ApplicationGroup> Get()
        {
            // Unfiltered and unordered, with count -1 and offset 0 passed straight to
            // ApplicationGroup.Get.
            return this.Get(ApplicationGroupFilter.None, null, -1, 0, ApplicationGroupFilter.None);
        }

        public ApplicationGroup Get(string name)
        {
            Collection<ApplicationGroup> list = this.Get(ApplicationGroupFilter.Name, name, -1, 0, ApplicationGroupFilter.None);
            // Takes the first match by name, and throws ArgumentException when there is none.
            if (!list.Any())
            {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.Error_MissingById, "ApplicationGroup", name));
            }
            return list[0];
        }

        private Collection<ApplicationGroup> Get(ApplicationGroupFilter filterBy, object filterValue, int count, int offset, ApplicationGroupFilter orderBy)
        {
            Collection<ApplicationGroup> retVal = new Collection<ApplicationGroup>();

            ASM.ApplicationGroup[] groups = ApplicationGroup.Get(server, ApplicationGroup.GroupTypeStatic, filterBy, filterValue, orderBy, count, offset);
            foreach (ASM.ApplicationGroup g in groups)
            {
                retVal.Add(ApplicationGroup.FromTracked(TrackedApplicationGroup.GetTracked(server, g)));
            }

            return retVal;
        }

        public void Delete(IEnumerable<ApplicationGroup> applicationGroups)
        {
            // A null sequence does nothing rather than throwing an error.
            if (applicationGroups == null)
                return;

            //need to flatten and store ahead of the delete
            //or we won't have the heirachy to flatten anymore
            //so for every group that gets deleted we need to know the
            //full list of other groups that will get recursively deleted
            List<ApplicationGroup> flattened_children = new List<ApplicationGroup>();
            foreach (ApplicationGroup g in applicationGroups)
            {
                // Only each listed group's descendants are collected, not the group itself. When a
                // group is listed together with one of its ancestors, its descendants are
                // collected twice and so are notified twice.
                ApplicationGroup.RecursiveParse(g, c => flattened_children.Add(c));
            }

            ApplicationGroup.Delete(server, (IEnumerable<ApplicationGrouping>)applicationGroups);

            foreach (ApplicationGroup g in flattened_children)
            {
                // Runs only after the server delete returns. If that call throws, no descendant is
                // notified.
                g.trackedObject.NotifyIsDeleted();
            }
        }

        public void Delete(params ApplicationGroup[] applicationGroups)
        {
            Delete((IEnumerable<ApplicationGroup>)applicationGroups);
        }

        public ApplicationGroupHierarchyRoot GetApplicationGroupHierarchyRoot()
        {
            // Delegates to ApplicationGroupHierarchyRoot.Get for this service's server.
            return ApplicationGroupHierarchyRoot.Get(server);
        }

    }
}
