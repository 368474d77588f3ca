/*
 * Reads, saves and deletes stored VM configurations, mapping each database row's key, name and
 * configuration XML onto Objects.VMConfiguration. Saving brings the stored set for a user in line
 * with the supplied array: rows missing from it are deleted, entries without an ID are created,
 * and entries matching an existing row are updated. All methods run on a transaction supplied by
 * the caller.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Web;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.BusinessLogic;
using System.Collections;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
	public class VMConfiguration : Common.BusinessLogic.Entity<prod_product_user_setting_vm_configuration>
	{
		public VMConfiguration(Transaction transaction) : base(transaction) { }

		public VMConfiguration(Transaction transaction, int id) : base(transaction, id) { }

		/// <summary>
		/// Returns one item per row whose user_id matches, or an empty array when the user has
		/// none.
		/// </summary>
		public static Objects.VMConfiguration[] ReadUserVMConfigurations(Transaction tran, int user_id)
		{
			List<Objects.VMConfiguration> items = new List<Objects.VMConfiguration>();
			prod_product_user_setting_vm_configuration entity = new prod_product_user_setting_vm_configuration();

			ClauseBuilder cb = new ClauseBuilder(entity);
			Clause whereClause = cb.MakeClause("user_id", "=", user_id);

			foreach (prod_product_user_setting_vm_configuration item in entity.LookupWhere(tran, whereClause))
			{
				items.Add(new Objects.VMConfiguration
				{
					ID = item.key_id,
					Name = item.name,
					ConfigXml = item.vm_config_xml
				});
			}

			return items.ToArray();
		}

		public static Objects.VMConfiguration ReadUserVMConfiguration(Transaction tran, int id)
		{
			prod_product_user_setting_vm_configuration entity = new prod_product_user_setting_vm_configuration();

			ClauseBuilder cb = new ClauseBuilder(entity);
			Clause whereClause = cb.MakeClause("product_user_setting_vm_configuration_id", "=", id);

			prod_product_user_setting_vm_configuration[] entities = entity.LookupWhere(tran, whereClause);

			// A lookup that finds no row, or more than one, yields null rather than an item.
			if (entities.Length == 1)
			{
				return new Objects.VMConfiguration
				{
					ID = entities[0].key_id,
					Name = entities[0].name,
					ConfigXml = entities[0].vm_config_xml
				};
			}
			return null;
		}

		public static Objects.VMConfiguration[] SaveUserVMConfigurations(Transaction tran, int user_id, Objects.VMConfiguration[] vmConfigurations)
		{

			//get existing for user
			prod_product_user_setting_vm_configuration current = new prod_product_user_setting_vm_configuration();
			current.user_id = user_id;
			prod_product_user_setting_vm_configuration[] existing_cfgs = current.Lookup(tran);

			//remove deleted
			foreach (prod_product_user_setting_vm_configuration existing_cfg in existing_cfgs)
			{
				// Existing rows whose key is absent from the submitted IDs are deleted before any
				// insert or update runs.
				if (vmConfigurations.Any(updated_cfg => updated_cfg.ID == existing_cfg.key_id) == false)
				{
					existing_cfg.Delete(tran);
				}
			}

			//insert or update each cfg to db
			prod_product_user_setting_vm_configuration entity = null;
			foreach (Objects.VMConfiguration cfg in vmConfigurations)
			{
				entity = new prod_product_user_setting_vm_configuration
				{
					user_id = user_id,
					name = cfg.Name,
					vm_config_xml = cfg.ConfigXml,
				};
				// Example: with stored keys 1 and 2 and submitted IDs 2, null and 9, row 1 is
				// deleted, row 2 is updated, and a new row is created with its key written back to
				// the item. ID 9 is not among the user's rows, so it is skipped.
				if (cfg.ID == null) // if id == null then insert else update
				{
					entity.Create(tran);
					cfg.ID = entity.key_id;
				}
				else if (existing_cfgs.Any(owned_cfg => owned_cfg.key_id == cfg.ID.Value))
				{
					entity.key_id = cfg.ID.Value;
					entity.Update(tran);
				}
			}
			// The same array is returned, with the keys of newly created rows filled in.
			return vmConfigurations;
		}

		public static void DeleteUserVMConfigurations(Transaction tran, IEnumerable<int> ids)
		{
			List<prod_product_user_setting_vm_configuration> idsToDelete = new List<prod_product_user_setting_vm_configuration>();
			foreach (int id in ids)
			{
				idsToDelete.Add(new prod_product_user_setting_vm_configuration { key_id = id });
			}

			// Each placeholder carries only its key, which is all the batch delete is given.
			DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.Delete(tran, idsToDelete.ToArray());
		}
	}
}
