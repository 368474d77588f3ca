/*
 * Wraps the server's attribute web service for application attributes, attribute definitions and
 * their string lists (picklists), passing the server's logon token on every call. Each call
 * catches SoapException and hands it to XMLExceptionWrapper.unwrap_and_throw. Methods that create
 * or write data then read the server's lists again and return the matching record, so callers get
 * the stored copy with its server-assigned ids. The public SetAttribute overloads fill one typed
 * value field each and pass through the private SetAttribute, which does the write and the
 * read-back. The only state is the Server reference; there is no caching, so every lookup goes to
 * the server.
 */
using System;
using System.Dynamic;
using BriveTor.ASM.Common.WebServices;
using System.Web.Services.Protocols;
using System.Linq;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;

namespace Obrotro.SDK.BriveTor.Facades
{
	internal class ApplicationAttributeFacade
    {
		/// <summary>
		/// Holds the ServiceFactory and LogonToken, both read fresh on each call. The constructor
		/// does not check for null, so a null server fails only at the first service call.
		/// </summary>
		private Server server;

		public ApplicationAttributeFacade(Server server)
		{
			this.server = server;
		}

		internal AttributeListValue[] GetAttributeListValues(int listId)
		{
			try
			{
                return this.server.ServiceFactory.AttributeService.GetAttributeListValues(this.server.LogonToken, listId);
            }
            catch (SoapException ex)
			{
				// The bare throw rethrows the original SoapException with its stack if
				// unwrap_and_throw returns without throwing. The same pattern closes every method
				// in this class, and it also lets value-returning methods compile.
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal global::BriveTor.ASM.Common.WebServices.AttributeListValue AddAttributeListValue(int listId, string value)
        {
			try
			{
                // AddAttributeListItem's result is not used, so the new item is found by reading
                // the whole list again and matching its text case-insensitively. First throws
                // InvalidOperationException if nothing matches. If the list already holds "Foo"
                // and "foo" is added, the earlier "Foo" may come back instead.
                this.server.ServiceFactory.AttributeService.AddAttributeListItem(this.server.LogonToken, listId, value);
				var values = this.server.ServiceFactory.AttributeService.GetAttributeListValues(this.server.LogonToken, listId);
				return values.First(v => v.Value.Equals(value, StringComparison.OrdinalIgnoreCase));
			}
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal void UpdateAttributeListValue(AttributeListValue value, string newString)
		{
			try
			{
                // Only PickvalueID is taken from value; its other fields are not sent.
                this.server.ServiceFactory.AttributeService.UpdateAttributeListItem(this.server.LogonToken, value.PickvalueID, newString);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal void RemoveAttributeListValue(AttributeListValue value)
		{
			try
			{
                this.server.ServiceFactory.AttributeService.DeleteAttributeListItem(this.server.LogonToken, value.PickvalueID);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal AttributeList CreateAttributeList(string name, string description)
		{
			try
			{
                // The id returned by CreateAttributeList is matched against all lists to return
                // the full record. First throws if the new list is not among them.
                int id = this.server.ServiceFactory.AttributeService.CreateAttributeList(this.server.LogonToken, name, description);
				return this.server.ServiceFactory.AttributeService.GetAttributeLists(this.server.LogonToken).First(l => l.PicklistID == id);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal void DeleteAttributeLists(IEnumerable<TrackedAttributeStringList> lists)
		{
			try
			{
				// Lists are deleted one call at a time, so a fault part-way through leaves the
				// earlier lists already deleted.
				foreach (var list in lists)
				{
					this.server.ServiceFactory.AttributeService.DeleteAttributeList(this.server.LogonToken, (int)list.Id.Value);
                }
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}

		}

        internal AttributeList GetAttributeDefinitionStringList(TrackedApplicationAttributeDefinition definition)
		{
			try
			{
                // Two lookups: first the attribute-to-picklist link by identifier
                // (case-insensitive), then the list itself by that link's PicklistID. Null is
                // returned when the attribute has no link or the linked list is not found.
                var attrs = this.server.ServiceFactory.AttributeService.GetAllAttributePickLists(this.server.LogonToken);
                
				var attr_and_picklist = attrs
                    .FirstOrDefault(l => l.AttributeUniqueIdentifier.Equals(definition.Identifier, StringComparison.OrdinalIgnoreCase));

				if (attr_and_picklist == null)
				{
					return null;
				}

                var lists = this.server.ServiceFactory.AttributeService.GetAttributeLists(this.server.LogonToken);
                return lists.FirstOrDefault(l => l.PicklistID == attr_and_picklist.PicklistID);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

        internal SingleAttribute CreateAttributeDefinition(
			string identifier,
			string name,
			AttributeDataType attributeDataType,
			bool isModuleDependent,
			AttributeDefinitionVisibilities visibility,
			int order)
        {
			// An empty identifier or name is rejected with the same ArgumentNullException as null.
			if (String.IsNullOrEmpty(identifier))
				throw new ArgumentNullException("identifier", 
					String.Format(
						System.Globalization.CultureInfo.CurrentCulture, 
						Obrotro.SDK.BriveTor.Properties.Resources.Error_ArgumentNull,
						"identifier"));
			if (String.IsNullOrEmpty(name))
				throw new ArgumentNullException("name", 
					String.Format(
						System.Globalization.CultureInfo.CurrentCulture,
						Obrotro.SDK.BriveTor.Properties.Resources.Error_ArgumentNull,
						"name"));
			try
			{
                // Each visibility flag maps to one boolean. For example, ShowInAppList |
                // ShowInOverview sets ShowInApplist and ShowInOverview to true and the other two
                // to false. IsSystem and Locked are always false here.
                var new_def = new SingleAttribute()
				{
					Datatype = attributeDataType,
					IsSystem = false,
					Locked = false,
					ModuleDependant = isModuleDependent,
					Name = name,
					Order = order,
					ShowInApplist = visibility.HasFlag(AttributeDefinitionVisibilities.ShowInAppList),
					ShowInIssuesActions = visibility.HasFlag(AttributeDefinitionVisibilities.ShowInIssuesActions),
					ShowInOverview = visibility.HasFlag(AttributeDefinitionVisibilities.ShowInOverview),
					ShowInRemediation = visibility.HasFlag(AttributeDefinitionVisibilities.ShowInRemediation),
					UniqueIdentifier = identifier
				};
                // The id returned by AddSingleAttribute is compared with UniqueIdentifier to find
                // the stored definition among all attributes. First throws if none matches.
                var id = this.server.ServiceFactory.AttributeService.AddSingleAttribute(this.server.LogonToken, new_def);
				var attrs = this.server.ServiceFactory.AttributeService.GetAllAttributes(this.server.LogonToken);
				return attrs.First(a => a.UniqueIdentifier.Equals(id, StringComparison.OrdinalIgnoreCase));
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal void SetAttributeDefinitionStringList(TrackedApplicationAttributeDefinition trackedApplicationAttributeDefinition, int pickListId)
		{
			try
			{
                server.ServiceFactory.AttributeService.AssignPickList(this.server.LogonToken, pickListId, trackedApplicationAttributeDefinition.Identifier);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		/// <summary>
		/// Definitions are deleted by identifier one call at a time, so a fault stops the loop with
		/// the earlier ones already deleted.
		/// </summary>
		internal void DeleteAttributeDefinition(IEnumerable<TrackedApplicationAttributeDefinition> definitions)
        {
			try
			{
				foreach (var def in definitions)
				{
					server.ServiceFactory.AttributeService.DeleteAttributeEx(this.server.LogonToken, def.Identifier);
				}
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

        internal AttributeValue[] GetApplicationAttributes(long appId)
		{
			try
			{
                // The long id is narrowed to int for the service call, as in the other
                // per-application methods.
                return server.ServiceFactory.AttributeService.GetAttributeValuesForApplication(this.server.LogonToken, (int)appId);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal SingleAttribute[] GetApplicationAttributeDefinitions(long appId)
		{
			try
			{
				return server.ServiceFactory.AttributeService.GetAttributesForApplication(this.server.LogonToken, (int)appId);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal void DeleteApplicationsAttributes(long appId, IEnumerable<string> attributeIdentifiers)
		{
			try
			{
				foreach (var attrId in attributeIdentifiers)
				{
					// Only the identifier and application id are set to name the value to delete.
					// ModuleID is left at its default, so no module is specified.
					var value = new AttributeValue()
					{
						UniqueIdentifier = attrId,
						StickyApplicationID = (int)appId
					};
                    server.ServiceFactory.AttributeService.DeleteSingleAttributeValue(this.server.LogonToken, value);
                }
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		/// <summary>
		/// The single write path for every typed overload. After the write, all of the
		/// application's values are read back, and the one with the same identifier
		/// (case-insensitive) and the same ModuleID is returned. ModuleID is an int?, so a null
		/// module matches only records whose ModuleID is also null. First throws
		/// InvalidOperationException if the server returns no such record.
		/// </summary>
		private AttributeValue SetAttribute(AttributeValue serverValue)
		{
			try
			{
                server.ServiceFactory.AttributeService.SetSingleAttributeValue(this.server.LogonToken, serverValue);
				var appAttributes = this.GetApplicationAttributes(serverValue.StickyApplicationID);
				return appAttributes.Where((a) => a.UniqueIdentifier.Equals(serverValue.UniqueIdentifier, StringComparison.OrdinalIgnoreCase) &&
									    a.ModuleID == serverValue.ModuleID).First();
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		/// <summary>
		/// Set an application attribute (boolean value)
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="value">The value of the attribute</param>
		/// <param name="moduleId">Module identifier</param>
		/// <returns>The new attribute value</returns>
		internal AttributeValue SetAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, bool value, int? moduleId)
		{
			// Only BoolValue is filled among the value fields. The other typed fields stay at
			// their defaults, so the type of the value sent depends on which overload was called.
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				BoolValue = value,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};
			return this.SetAttribute(serverExpectedValue);
		}

		/// <summary>
		/// Set an application attribute (AttributeRAG value)
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="value">The value of the attribute</param>
		/// <param name="moduleId">Module identifier</param>
		internal AttributeValue SetAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, AttributeRAG value, int? moduleId)
		{
			// The enum is sent as its underlying int.
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				RagValue = (int)value,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};

			return this.SetAttribute(serverExpectedValue);
		}

		/// <summary>
		/// Set an application attribute
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="value">The value of the attribute</param>
		/// <param name="moduleId">Module identifier</param>
		internal AttributeValue SetAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, double value, int? moduleId)
		{
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				FloatValue = value,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};

			return this.SetAttribute(serverExpectedValue);
		}

		/// <summary>
		/// Set an application attribute
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="value">The value of the attribute</param>
		/// <param name="moduleId">Module identifier</param>
		internal AttributeValue SetAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, string value, int? moduleId)
		{
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				TextValue = value,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};

			return this.SetAttribute(serverExpectedValue);
		}

		/// <summary>
		/// Set an application attribute
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="value">The value of the attribute</param>
		/// <param name="moduleId">Module identifier</param>
		internal AttributeValue SetAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, DateTime value, int? moduleId)
		{
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				DateValue = value,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};

			return this.SetAttribute(serverExpectedValue);
		}

		/// <summary>
		/// Set an application attribute (list item)
		/// </summary>
		/// <param name="appId">The application to set the attribute for</param>
		/// <param name="definition">The attribute to set</param>
		/// <param name="listItemId">The id of the item on the AttributeList</param>
		/// <param name="moduleId">Module identifier</param>
		internal AttributeValue SetListItemAttribute(int appId,
			TrackedApplicationAttributeDefinition definition, int? listItemId, int? moduleId)
		{
			// The value is a reference to an item on an attribute list, by that item's id, rather
			// than literal text.
			AttributeValue serverExpectedValue = new AttributeValue()
			{
				PickValueId = listItemId,
				StickyApplicationID = appId,
				ModuleID = moduleId,
				UniqueIdentifier = definition.Identifier
			};

			return this.SetAttribute(serverExpectedValue);
		}

		internal AttributeList[] GetAttributeLists()
		{
			try
			{
                return server.ServiceFactory.AttributeService.GetAttributeLists(this.server.LogonToken);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		internal SingleAttribute[] GetAttributeDefinitions()
		{
			try
			{
                return this.server.ServiceFactory.AttributeService.GetAllAttributes(this.server.LogonToken);
            }
            catch (SoapException ex)
			{
				XMLExceptionWrapper.unwrap_and_throw(ex);
				throw;
			}
		}

		/// <summary>
		/// Unlike GetAttributeDefinitionStringList, a missing match throws ArgumentException
		/// instead of returning null. The lookup reads every definition from the server and matches
		/// the identifier case-insensitively.
		/// </summary>
		internal SingleAttribute GetAttributeDefinition(string attributeIdentifier)
		{
			var attr = this.GetAttributeDefinitions()
				.FirstOrDefault(
				a => a.UniqueIdentifier.Equals(attributeIdentifier, StringComparison.OrdinalIgnoreCase)
			);
			if (attr == null)
				throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Obrotro.SDK.BriveTor.Properties.Resources.Error_MissingById, "ApplicationAttributeDefinition", attributeIdentifier),
					"attributeIdentifier");
			return attr;
		}
    }
}
