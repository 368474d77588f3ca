/*
 * Wraps the ASM application group web service for SDK callers by forwarding each request to the
 * group service from the Server's ServiceFactory, always with that Server's LogonToken. SDK-side
 * enum values go through the Convert overloads first, so an unmapped value throws
 * InvalidEnumArgumentException before any request is sent. Ids that callers hold as long or long?
 * are narrowed to int, and nullable ids are either dropped or kept as null. Each call catches
 * SoapException and passes it to XMLExceptionWrapper.unwrap_and_throw, then rethrows the original
 * exception if that returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Exceptions;
using System.Web.Services.Protocols;

namespace Obrotro.SDK.BriveTor.Facades
{
    internal class ApplicationGroupFacade
    {
        /// <summary>
        /// Supplies both the ServiceFactory and the LogonToken for every call, so this facade only
        /// works while that server holds a usable logon.
        /// </summary>
        private Server server;        

        public ApplicationGroupFacade(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Filtered, ordered, paged read: both filterBy and orderBy go through the same
        /// ApplicationGroupFilter converter, so only Name and None are accepted for either;
        /// filterValue, count and offset are passed on unchanged.
        /// </summary>
        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup[] Read(ApplicationGroupType type, ApplicationGroupFilter filterBy, object filterValue, ApplicationGroupFilter orderBy, int count, int offset)
        {
            try
            {
                return server.ServiceFactory.ApplicationGroupService.ReadFilteredOrderedPaged(server.LogonToken, Convert(type), Convert(filterBy), filterValue, Convert(orderBy), count, offset);
            }
            catch (SoapException ex)
            {
                // If unwrap_and_throw returns instead of throwing, the bare throw below rethrows
                // the original SoapException with its stack trace intact, so no SOAP fault is
                // swallowed.
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        // Convert from the enum we expose to the API clients to the one that the ASM product understands
        public static global::BriveTor.ASM.Common.WebServices.ApplicationGroupType Convert(ApplicationGroupType type) 
        {
            // Maps case by case rather than casting, so the two enums may differ in numeric
            // values; a value outside these four, for example (ApplicationGroupType)99, throws
            // instead of being sent to the service.
            switch (type)
            {
                case ApplicationGroupType.Collection:
                    return global::BriveTor.ASM.Common.WebServices.ApplicationGroupType.Collection;
                case ApplicationGroupType.Group:
                    return global::BriveTor.ASM.Common.WebServices.ApplicationGroupType.Group;
                case ApplicationGroupType.Middleware:
                    return global::BriveTor.ASM.Common.WebServices.ApplicationGroupType.Middleware;
                case ApplicationGroupType.Suite:
                    return global::BriveTor.ASM.Common.WebServices.ApplicationGroupType.Suite;
                 default:
                    throw new InvalidEnumArgumentException("type", (int) type, typeof(ApplicationGroupType));
            }
        }

        private static ApplicationGroupFilterBy Convert(ApplicationGroupFilter filterBy)
        {
            // Only Name and None have counterparts; any other value throws
            // InvalidEnumArgumentException naming the filterBy parameter.
            switch (filterBy)
            {
                case ApplicationGroupFilter.Name:
                    return ApplicationGroupFilterBy.Name;
                case ApplicationGroupFilter.None:
                    return ApplicationGroupFilterBy.None;
                default:
                    throw new InvalidEnumArgumentException("filterBy", (int) filterBy, typeof(ApplicationGroupFilter));
            }
        }

        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup Read(int id)
        {
            try
            {
                // Unlike the list reads, this one takes no type, so the service is trusted to pick
                // out the group by id alone.
                return server.ServiceFactory.ApplicationGroupService.ReadSingleGroup(server.LogonToken, id);
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup[] ReadAll(ApplicationGroupType type)
        {
            try
            {
                // Same service call as the paged Read, but with no filter, a null filter value, no
                // ordering, count -1 and offset 0.
                return server.ServiceFactory.ApplicationGroupService.ReadFilteredOrderedPaged(server.LogonToken, Convert(type), global::BriveTor.ASM.Common.WebServices.ApplicationGroupFilterBy.None, null, global::BriveTor.ASM.Common.WebServices.ApplicationGroupFilterBy.None, -1, 0);
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        /// <summary>
        /// Takes the service's own group type directly, so no Convert step happens here.
        /// </summary>
        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup CreateGroup(global::BriveTor.ASM.Common.WebServices.ApplicationGroupType applicationGroupType, string name, string description, long? parent_app_id)
        {
            try
            {
                global::BriveTor.ASM.Common.WebServices.ApplicationGroup applicationGroup = new global::BriveTor.ASM.Common.WebServices.ApplicationGroup();
                applicationGroup.Name = name;
                applicationGroup.Description = description;
                applicationGroup.GroupType = applicationGroupType;
                // A parent id is narrowed from long to int, and a missing parent stays null
                // instead of becoming 0.
                applicationGroup.ParentID = parent_app_id.HasValue ? (int?) parent_app_id.Value : null;
                // The service creates groups in batches, so the single group is wrapped in a
                // one-element array and the first returned element is taken as the created group.
                return server.ServiceFactory.ApplicationGroupService.Create(server.LogonToken, new[]  { applicationGroup } )[0];
            }
            catch(SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
              
        }

        internal void Delete(IEnumerable<long?> group_ids)
        {
            // Ids without a value are dropped before the call; duplicates are kept, and an input
            // of only nulls still sends an empty array to the service.
            int [] group_ids_array = group_ids.Where(id => id.HasValue).Select(id => (int) id.Value).ToArray();
            try
            {
                server.ServiceFactory.ApplicationGroupService.Delete(server.LogonToken, group_ids_array);
                 
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
              
        }

        /// <summary>
        /// Applications with no Id are skipped, so only already-known applications are added; the
        /// group id is passed as given.
        /// </summary>
        internal void Add(int group_id, IEnumerable<TrackedApplication> applications)
        {
            int[] id_array = applications
                    .Where(app => app.Id.HasValue)
                    .Select(app => (int) app.Id.Value)
                    .ToArray();
            try
            {
                 server.ServiceFactory.ApplicationGroupService.AddApplications(server.LogonToken, group_id, id_array);
            }
            catch(SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal void SetParent(TrackedApplicationGroup trackedApplicationGroup, TrackedApplicationGroup parentGroup)
        {
            try
            {
                // trackedApplicationGroup.Id must have a value, or .Value throws
                // InvalidOperationException before the service is called; a null parentGroup sends
                // null as the new parent.
                server.ServiceFactory.ApplicationGroupService.UpdateGroupParent(server.LogonToken, (int) trackedApplicationGroup.Id.Value, parentGroup != null ? (int?) parentGroup.Id : null);
            }
            catch(SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup[] ReadChildren(long? parent_id)
        {
            try 
            {
                // Always asks for children of type Group, whatever the parent's own type; a null
                // parent_id is passed through as null.
                return server.ServiceFactory.ApplicationGroupService.ReadChildGroups(server.LogonToken, global::BriveTor.ASM.Common.WebServices.ApplicationGroupType.Group, parent_id.HasValue ? (int?) parent_id.Value : null, false);
            }
            catch(SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal global::BriveTor.ASM.Common.WebServices.Application[] ReadApplications(long group_id)
        {
            try
            {
                // The long group id is narrowed to int for the service.
                return server.ServiceFactory.ApplicationGroupService.ReadApplications(server.LogonToken, (int) group_id);
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup[] ReadApplicationGroups(long Id, ApplicationGroupType type)
        {
            try
            {
                // Lists groups of the converted type for the given id; an unmapped type throws
                // before the request.
                return server.ServiceFactory.ApplicationGroupService.ReadApplicationGroups(server.LogonToken, (int)Id, Convert(type));
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal void Remove(int group_id, IEnumerable<TrackedApplication> applications)
        {
            // Mirrors Add: applications with no Id are left out of the removal request.
            int[] app_id_array = applications
                .Where(app => app.Id.HasValue)
                .Select(app => (int)app.Id.Value)
                .ToArray();

            try
            {

                server.ServiceFactory.ApplicationGroupService.RemoveApplications(server.LogonToken, group_id, app_id_array);                
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike CreateGroup, this sets PrimaryApplicationId, not ParentID, and needs a primary
        /// application id.
        /// </summary>
        internal global::BriveTor.ASM.Common.WebServices.ApplicationGroup CreateFamily(global::BriveTor.ASM.Common.WebServices.ApplicationGroupType applicationGroupType, string name, string description, long primaryApplicationId)
        {
            try
            {
                global::BriveTor.ASM.Common.WebServices.ApplicationGroup group = new global::BriveTor.ASM.Common.WebServices.ApplicationGroup();
                group.Name = name;
                group.Description = description;
                group.GroupType = applicationGroupType;
                // The long id is narrowed to int, which is the only type this field is given here.
                group.PrimaryApplicationId = (int) primaryApplicationId;
                return server.ServiceFactory.ApplicationGroupService.Create(server.LogonToken, new[] { group })[0];
            }
            catch (SoapException ex)
            {
                XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }
    }
}
