using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.BusinessLogic.MSI;
using BriveTor.ASM.BusinessLogic.Objects;
using EntityLayer = BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    public partial class Application : Entity<EntityLayer.asm_application>
    {
    	public partial class MsiLoadTask
    	{
    		/// <summary>
    		/// Imports the msi tables of the task into the repository as a new application: its summary, the known
    		/// tables (with their target paths and resolved properties), the unknown tables, its sticky identity and
    		/// fingerprint (replacing the application it matches when asked to), its attributes and installation.
    		/// </summary>
    		private int ImportData(object[] parameters)
    		{
    			// Everything below runs in one long transaction; the reporting repository is only
    			// fed after it commits.
    			using(var sh = new ServiceHelper(_db_cfg, _token))
    			{
    				sh.BeginTran(Transaction.TransactionLengthEnum.Long);
    				Transaction tran = sh.Transaction;

    				var task = new ProcessingTask(tran, _task_id);
    				task.DELEntity.task_status_id = EntityLayer.prod_task_status.Running(tran);
    				task.UpdateProgress("Importing application", _prms.src_file);

    				var app = new EntityLayer.asm_application
    				{
    					product_name = get_product_name(_known_msi_data),
    					manufacturer = get_manufacturer(_known_msi_data),
    					version = get_version(_known_msi_data),
    					product_code = get_product_code(_known_msi_data),
    					upgrade_code = get_upgrade_code(_known_msi_data),
    					package_code = get_package_code(_known_msi_data),
    					source = _prms.src_file,
    					original_src_file = _prms.original_src_file,
    					source_is_signed = _prms.src_is_signed,
    					loaded_by = _loaded_by,
    					import_error = _prms.import_errors,
    					captured_by_snapshot = _prms.src_from_vm,
    					system_cached_msi = _prms.src_was_cached_msi,
    					source_category_id = categorise_source(tran, _known_msi_data, _prms.src_was_cached_msi, _prms.src_from_vm, _prms.loaded_msi_was_input_file, _prms.isWebApplication),
    					identifier = _prms.guid_identifier
    				};
    				app.version_number = BriveTor.ASM.Common.Version.ParseVersion(app.version);
    				app.Create(tran);

    				// Word count bit 0 of the summary information: the package uses short file names
    				DataTable summary = _known_msi_data.Tables["\u0005SummaryInformationStream"];
    				bool short_filenames = summary != null && summary.Rows.Count == 1 && (System.Convert.ToInt32(summary.Rows[0]["15"]) & 1) != 0;

    				// A package without a Directory table gets an empty one, so later target path
    				// lookups still have a table to search.
    				DirectoryTableLookup dir_table = new DirectoryTableLookup(_known_msi_data.Tables["Directory"] ?? new DataTable(), short_filenames);

    				// [Property] references resolve to the Property table, [Directory] to its target path, [#File] to the file's path
    				var resolved_properties = new Dictionary<string, string>();
    				// Entries are written in this order, so a Directory key equal to a Property
    				// name overwrites that property's value; the "#" prefix keeps file keys apart
    				// from both.
    				foreach(DataRow row in Rows("Property"))
    					resolved_properties[(string)row["Property"]] = System.Convert.ToString(row["Value"]);
    				foreach(DataRow row in Rows("Directory"))
    					resolved_properties[(string)row["Directory"]] = dir_table.GetTargetPath((string)row["Directory"], DirectoryTableLookup.GetTargetPathOptionsEnum.APPEND_SLASH);

    				// ToDictionary throws if two Component rows share a key. Each component maps
    				// to the target path of its directory.
    				var cmp_dirs = Rows("Component").ToDictionary(row => (string)row["Component"], row => dir_table.GetTargetPath((string)row["Directory_"]));

    				var file_target_paths = new Dictionary<string, Pair<string, string>>();
    				foreach(DataRow row in Rows("File"))
    				{
    					string dir;
    					// A file whose component is absent leaves dir null, so its "#File" entry
    					// becomes a backslash followed by the long name only.
    					cmp_dirs.TryGetValue((string)row["Component_"], out dir);
    					var entry = new Pair<string, string>(dir, new FileName((string)row["FileName"]).LongName);
    					file_target_paths[(string)row["File"]] = entry;
    					resolved_properties["#" + (string)row["File"]] = entry.first + @"\" + entry.second;
    				}

    				var reg_target_paths = new Dictionary<string, Pair<string, string>>();
    				foreach(DataRow row in Rows("Registry"))
    				{
    					// Root is written by its enum name, or as its number when RootsEnum does
    					// not define it; Key and Name follow, separated by backslashes.
    					string path = string.Format(@"{0}\{1}\{2}", (MSI.Registry.RootsEnum)(int)row["Root"], row["Key"], row["Name"]);
    					reg_target_paths[(string)row["Registry"]] = new Pair<string, string>(path, System.Convert.ToString(row["Value"]));
    				}

    				// A component's key path names a registry entry, an ODBC data source or a file; none is its directory
    				var cmp_target_paths = new Dictionary<string, Pair<string, string>>();
    				foreach(DataRow row in Rows("Component"))
    				{
    					string component = (string)row["Component"];
    					string key_path = System.Convert.ToString(row["KeyPath"]);
    					int attributes = (int)row["Attributes"];
    					Pair<string, string> entry;
    					// Order of tests: an empty key path means the component's own directory;
    					// the registry bit wins over the ODBC bit; an ODBC key path is kept as
    					// written; otherwise it is a File key. A key not found in the lookups is
    					// kept unchanged.
    					if(key_path.Length == 0)
    						key_path = cmp_dirs[component];
    					else if((attributes & (int)MSIConstants.componentAttributes.ecRegistryKeyPath) != 0)
    						key_path = reg_target_paths.TryGetValue(key_path, out entry) ? entry.first : key_path;
    					else if((attributes & (int)MSIConstants.componentAttributes.ecODBCDataSource) == 0)
    						key_path = file_target_paths.TryGetValue(key_path, out entry) ? entry.first + @"\" + entry.second : key_path;
    					// first is the component's directory, second its key path.
    					cmp_target_paths[component] = new Pair<string, string>(cmp_dirs[component], key_path);
    				}

    				// The lookups above are built before this loop because StoreTable alters the
    				// tables: it lowercases column names, adds columns and clears binary values.
    				foreach(DataTable table in _known_msi_data.Tables)
    				{
    					if(table == summary)
    						StoreSummaryInformationStream(tran, app, table);
    					else
    						StoreTable(task, app, sh, table, dir_table, cmp_target_paths, reg_target_paths, file_target_paths, resolved_properties);
    				}

    				StoreUnknownTables(task, app, sh, _unknown_msi_data);

    				task.UpdateProgress("Identifying the application", app.product_name);

    				var sticky_app = new EntityLayer.asm_sticky_application
    				{
    					application_id = app.application_id,
    					load_count = 1,
    					sticky_application_state_id = EntityLayer.asm_sticky_application_state.Ready(tran)
    				};
    				sticky_app.Create(tran);

    				Fingerprint matched_fingerprint, new_fingerprint;
    				// Replacement happens only when the match resolves and the caller asked for
    				// replace_existing; otherwise the new application stands on its own.
    				if(Fingerprint.FindMatch(tran, app, sticky_app, out matched_fingerprint, out new_fingerprint) == Fingerprint.ImportAction.resolved
    					&& _prms.replace_existing)
    				{
    					// A reload of an application already held: it takes over that application's identity
    					if(matched_fingerprint.DELEntity.application_id != null)
    						app.ReinstateAlias(tran, new EntityLayer.asm_application { application_id = matched_fingerprint.DELEntity.application_id.Value });
    					Fingerprint.ResolveFingerprint(tran, new_fingerprint.DELEntity.fingerprint_id, matched_fingerprint.DELEntity.fingerprint_id);
    				}

    				// Read after the fingerprint step, so attributes and the installation use the
    				// sticky id the application maps to once any alias is reinstated.
    				int sticky_id = (int)new ApplicationId((TransientApplicationId)app.application_id).GetSticky(tran);

    				if(_prms.attributes != null && _prms.attributes.Length > 0)
    					new Attribute(tran).SetSingleAttributeValuesInBulk(_prms.attributes.ToList(), new List<int> { sticky_id });

    				if(_prms.installation_id != null)
    				{
    					var installation = new EntityLayer.moe_installation { installation_id = _prms.installation_id.Value };
    					installation.Retrieve(tran);
    					installation.sticky_application_id = sticky_id;
    					installation.Update(tran);
    				}

    				task.DELEntity.task_status_id = EntityLayer.prod_task_status.Completed(tran);
    				task.DELEntity.major_text = "Application loaded";
    				task.DELEntity.minor_text = "";
    				task.DELEntity.progress = (byte)100;
    				task.DELEntity.result = string.Format("Successfully loaded application: {0}", app.product_name);
    				task.DELEntity.end = DateTime.UtcNow;
    				task.UpdateProgress();

    				// Set in the same transaction, so the queue item shows Completed only if the
    				// import commits.
    				if(_queue_id != null)
    					ProcessingQueue.UpdateQueueItemStatus(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Completed);

    				sh.CommitTran();

    				// Runs after commit, so a failure here does not undo the import.
    				AddApplicationToReportingRepository(sh, app.application_id);

    				return app.application_id;
    			}
    		}

    		/// <summary>
    		/// A table absent from the package yields no rows rather than null.
    		/// </summary>
    		private IEnumerable<DataRow> Rows(string table_name)
    		{
    			DataTable table = _known_msi_data.Tables[table_name];
    			return table == null ? Enumerable.Empty<DataRow>() : table.Rows.Cast<DataRow>();
    		}
    	}
    }
}
