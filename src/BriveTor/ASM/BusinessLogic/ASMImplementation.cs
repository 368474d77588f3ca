/*
 * Wraps data-layer records for rule groups, rules, service calls and facilities in business
 * objects, each bound to a Transaction that is cast to the data-layer transaction type for every
 * lookup, create, update or retrieve. RuleGroup and Rule offer get-or-create by parent id and
 * identifier, lookup by identifier alone, and switching of the active flag. ServiceCall and
 * Facility turn records into Objects DTOs, read lists by id (or everything when the id list is
 * empty), and walk link tables: service to facilities, facility to services, and facility to roles
 * of the ASM product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{

	internal class RuleGroup : Entity<DataLayer.EntityLayer.asm_rule_group>
	{
		/// <summary>
		/// Get-or-create keyed on module id plus identifier: with no match a new active record is
		/// created, otherwise the first match is wrapped. An ASMException from lookup or create is
		/// collected into the batch and rethrown by ThrowOnExceptions, so null comes back only if
		/// that call returns without throwing; other exception types pass straight through.
		/// </summary>
		public static RuleGroup CreateObject(Transaction tr, int rule_module_id, string identifier)
		{
			BatchExceptions be = new BatchExceptions("Failed to Create some Rule Groups");

			try {
				// Do a record lookup in case this rule_module_group already exists
				var lu = new DataLayer.EntityLayer.asm_rule_group { rule_module_id = rule_module_id, identifier = identifier };
				var found = lu.Lookup((DataLayer.BaseLayer.Transaction)tr);

				if (found.Length == 0) {
					// This is a unique rule module group, create new records for it
					lu.active = true;
					lu.Create((DataLayer.BaseLayer.Transaction)tr);
					var new_rg = new RuleGroup(tr, lu);

					return new_rg;
				} else {
					// Found already - use this
					return new RuleGroup(tr, found[0]);
				}
			}
			catch (ASMException e) {
				be.AddException(e);
			}

			be.ThrowOnExceptions();
			return null;
		}
		public RuleGroup(Transaction tr, int id)
			: base(tr, id)
		{
		}
		public RuleGroup(Transaction transaction, string rule_group_identifier)
			: base(transaction, identifier_to_delentity(transaction, rule_group_identifier))
		{

		}

		/// <summary>
		/// Matches on identifier alone, so when several groups share an identifier the first match
		/// is used; no match throws ASMException.
		/// </summary>
		static DataLayer.EntityLayer.asm_rule_group identifier_to_delentity(Transaction tr, string rule_group_identifier)
		{
			var dbag = new DataLayer.EntityLayer.asm_rule_group
			{
				identifier = rule_group_identifier
			};

			var matches = dbag.Lookup((DataLayer.BaseLayer.Transaction)tr);
			if (matches.Length == 0) {
				throw new ASMException("Unknown rule module identifier specified. Not found in the database: " + rule_group_identifier);
			}

			return matches[0];
		}

		internal RuleGroup(Transaction tr, DataLayer.EntityLayer.asm_rule_group del_entity)
			: base(tr, del_entity)
		{
		}

		/// <summary>
		/// Writes an Update on every call, even when the flag already has the requested value.
		/// </summary>
		public void Activate(bool active)
		{
			DELEntity.active = active;
			DELEntity.Update((DataLayer.BaseLayer.Transaction)Transaction);
		}
	}

	internal class Rule : Entity<DataLayer.EntityLayer.asm_rule>
	{
		/// <summary>
		/// Same get-or-create pattern as RuleGroup.CreateObject, keyed on group id plus identifier.
		/// </summary>
		public static Rule CreateObject(Transaction tr, int group_id, string identifier)
		{
			BatchExceptions be = new BatchExceptions("Failed to Create some Rules");

			try {
				// Do a record lookup in case this rule already exists
				var lu = new DataLayer.EntityLayer.asm_rule { rule_group_id = group_id, identifier = identifier };
				var found = lu.Lookup((DataLayer.BaseLayer.Transaction)tr);

				if (found.Length == 0) {
					// This is a unique rule, create new records for it
					lu.active = true;
					lu.Create((DataLayer.BaseLayer.Transaction)tr);
					var new_rg = new Rule(tr, lu);

					return new_rg;
				} else {
					// Found already - use this
					return new Rule(tr, found[0]);
				}
			}
			catch (ASMException e) {
				be.AddException(e);
			}

			be.ThrowOnExceptions();
			return null;
		}
		public Rule(Transaction tr, int id)
			: base(tr, id)
		{
		}
		internal Rule(Transaction tr, DataLayer.EntityLayer.asm_rule del_entity)
			: base(tr, del_entity)
		{
		}
		/// <summary>
		/// Searches by identifier across all groups and wraps the first match; no match throws
		/// EntityNotFound rather than ASMException.
		/// </summary>
		public static Rule RuleFromIdentifier(Transaction tr, string identifier)
		{
			var lu = new DataLayer.EntityLayer.asm_rule { identifier = identifier };
			var existing_rule = lu.Lookup((DataLayer.BaseLayer.Transaction)tr);
			if (existing_rule.Length == 0) {
				throw new EntityNotFound("Failed to find a rule with identifier: " + identifier);
			}
			return new Rule(tr, existing_rule[0]);
		}

		public void Activate(bool active)
		{
			// Skips the database Update when the flag already matches, so repeated calls cost
			// nothing.
			if (DELEntity.active != active) {
				DELEntity.active = active;
				DELEntity.Update((DataLayer.BaseLayer.Transaction)Transaction);
			}
		}
	}

	public class ServiceCall : Entity<prod_service>
	{
		public ServiceCall(Transaction transaction)
			: base(transaction)
		{
		}
		public ServiceCall(Transaction transaction, int id)
			: base(transaction, id)
		{
		}
		/// <summary>
		/// Copies only the id and name into the DTO.
		/// </summary>
		public static BusinessLogic.Objects.ServiceCall Convert(DataLayer.EntityLayer.prod_service del_entity)
		{
			var result = new BusinessLogic.Objects.ServiceCall();
			result.Id = del_entity.service_id;
			result.Name = del_entity.name;

			return result;
		}
		
		public static BusinessLogic.Objects.ServiceCall Convert(BusinessLogic.ServiceCall sc)
		{
			return Convert(sc.DELEntity);
		}
		
		/// <summary>
		/// A null wrapper or one with no loaded record converts to null instead of throwing.
		/// </summary>
		public static implicit operator Objects.ServiceCall(BusinessLogic.ServiceCall src)
		{
			if (src == null || src.DELEntity == null)
				return null;

			return Convert(src.DELEntity);
		}
		
		/// <summary>
		/// An empty id list means every service, each reloaded by key_id through the id
		/// constructor. For given ids, any failure to load leaves null in that slot, so the result
		/// lines up with the input: ids [3, 99] where 99 fails give [service 3, null].
		/// </summary>
		public List<ServiceCall> Read(List<int> ids)
		{
			var result = new List<ServiceCall>();

			if (ids.Count == 0)
			{
				var services = DataLayer.EntityLayer.prod_service.RetrieveAll((DataLayer.BaseLayer.Transaction)Transaction);
				foreach (var s in services)
				{
					result.Add(new ServiceCall(Transaction, s.key_id));
				}
			}
			else
			{
				foreach (var i in ids)
				{
					ServiceCall sc = null;
					try
					{
						sc = new ServiceCall(Transaction, i);
					}
					catch (Exception)
					{
						sc = null;
					}
					result.Add(sc);
				}
			}

			return result;
		}
		
		/// <summary>
		/// Finds the service-facility link records for this service and loads one Facility per link
		/// by its facility id.
		/// </summary>
		public List<Facility> GetFacilities()
		{
			if (this.DELEntity == null)
				throw new ASMException("ASSERT - Tried to call GetFacilities on an uninitialised ServiceCall object");

			var result = new List<Facility>();

			var check = new DataLayer.EntityLayer.prod_facility_service();
			check.service_id = DELEntity.service_id;

			var entities = check.Lookup((DataLayer.BaseLayer.Transaction)Transaction);
			foreach (var e in entities)
			{
				result.Add(new Facility(Transaction, e.facility_id));
			}

			return result;
		}
	}

	public class Facility : Entity<prod_facility>
	{
		public Facility(Common.BusinessLogic.Transaction transaction)
			: base(transaction)
		{
		}
		public Facility(Common.BusinessLogic.Transaction transaction, int id)
			: base(transaction, id)
		{
		}
		public Facility(Common.BusinessLogic.Transaction transaction, prod_facility del_entity)
			: base(transaction, del_entity)
		{
		}
		internal static BusinessLogic.Objects.Facility Convert(DataLayer.EntityLayer.prod_facility del_entity)
		{
			return new BusinessLogic.Objects.Facility()
			{
				Description = del_entity.description,
				Id = del_entity.facility_id,
				Name = del_entity.name
			};
		}
		public static implicit operator BusinessLogic.Objects.Facility(Facility src)
		{
			if (src == null || src.DELEntity == null)
				return null;

			return Convert(src.DELEntity);
		}
		/// <summary>
		/// Unlike ServiceCall.Read, returns DTOs rather than wrappers and fetches the given ids in
		/// one Retrieve call; an empty list again means all facilities.
		/// </summary>
		public List<BusinessLogic.Objects.Facility> Read(List<int> ids)
		{
			if (ids.Count == 0)
			{
				var facilities = DataLayer.EntityLayer.prod_facility.RetrieveAll((DataLayer.BaseLayer.Transaction)Transaction);
				return facilities.Select(Convert).ToList();
			}
			else
			{
				var facilities = DataLayer.EntityLayer.prod_facility.Retrieve((DataLayer.BaseLayer.Transaction)Transaction, ids);
				return facilities.Select(Convert).ToList();
			}
		}
		/// <summary>
		/// For each permission link of this facility, loads its product role with a separate
		/// Retrieve and keeps the role only when the product id equals
		/// Configuration.ASM_PRODUCT_ID. Two links to product roles with the same role id each add
		/// an entry.
		/// </summary>
		public List<Role> GetRoles()
		{
			if (this.DELEntity == null)
				throw new ASMException("ASSERT - Tried to call GetRoles on an uninitialised Facility object");

			var result = new List<Role>();

			var check = new DataLayer.EntityLayer.prod_product_role_facility_permission();
			check.facility_id = DELEntity.facility_id;

			var entities = check.Lookup((DataLayer.BaseLayer.Transaction)Transaction);
			foreach (var e in entities)
			{
				var pr = new DataLayer.EntityLayer.prod_product_role();
				pr.product_role_id = e.product_role_id;
				pr.Retrieve((DataLayer.BaseLayer.Transaction)Transaction);

				if (pr.product_id == Configuration.ASM_PRODUCT_ID)
				{
					result.Add(new Role(Transaction, pr.role_id));
				}
			}

			return result;
		}
		
		/// <summary>
		/// Reverse of ServiceCall.GetFacilities: links are looked up by this facility id and each
		/// yields a ServiceCall loaded by service id.
		/// </summary>
		public List<ServiceCall> GetServices()
		{
			if (this.DELEntity == null)
				throw new ASMException("ASSERT - Tried to call GetServices on an uninitialised Facility object");

			var result = new List<ServiceCall>();

			var check = new DataLayer.EntityLayer.prod_facility_service();
			check.facility_id = DELEntity.facility_id;

			var entities = check.Lookup((DataLayer.BaseLayer.Transaction)Transaction);
			foreach (var e in entities)
			{
				result.Add(new ServiceCall(Transaction, e.service_id));
			}

			return result;
		}
	}
}
