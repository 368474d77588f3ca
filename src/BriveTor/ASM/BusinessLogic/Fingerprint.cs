using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Objects;

using FingerPrint = BriveTor.ASM.BusinessLogic.Objects.Fingerprint;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
	public class Fingerprint : Entity<fin_fingerprint>
	{
		private fin_product _product = new fin_product();
		private DataTable	_files;
		private DataTable	_regkeys;
		private uint		_threshold;

		public Fingerprint(Transaction tran) : base(tran) {}

		public Fingerprint(Transaction tran, fin_fingerprint del_fingerprint) : base (tran, del_fingerprint)
		{
			Retrieve (tran);
		}

		public Fingerprint(Transaction tran, int entity_id) : base (tran, entity_id) 
		{
			Retrieve(tran);
		}

		public Fingerprint(Transaction tran, TransientApplicationId app_id): base (tran)
		{
			DELEntity = new fin_fingerprint();
			DELEntity.RetrieveByAppID ((DataLayer.BaseLayer.Transaction)tran,(int)app_id);
			Retrieve (tran);
		}

		public Fingerprint(Transaction tran, StickyApplicationId app_id): base (tran)
		{
			DELEntity = new fin_fingerprint();
			DELEntity.RetrieveByStickyAppID ((DataLayer.BaseLayer.Transaction)tran,(int)app_id);
			Retrieve (tran);
		}

		/// <summary>
		/// This funtion should be called directly before a new version is about to be imported
		/// It creates the sql structures required to represent the fingerprint
		/// but cannot persist it.  PersistFingerprint must be called if the import proves to be
		/// successful so far
		/// </summary>
		public static Fingerprint CreateFingerprint(Transaction tran, asm_application trans_app, asm_sticky_application sticky_app)
		{
			// Nothing is written to the database here; language is always 0, and file and key rows
			// come from the msi tables of trans_app.
			Fingerprint fingerprint = new Fingerprint(tran);
			fingerprint.DELEntity = new fin_fingerprint();
			fingerprint.DELEntity.application_id = trans_app.application_id;
			fingerprint.DELEntity.sticky_application_id = sticky_app.sticky_application_id;
			// fingerprint data
			fingerprint._product = new fin_product();
			fingerprint._product.package_code = trans_app.package_code;
			fingerprint._product.product_code = trans_app.product_code;
			fingerprint._product.version = trans_app.version_number;
			fingerprint._product.name = trans_app.product_name;
			fingerprint._product.manufacturer = trans_app.manufacturer;
			fingerprint._product.language = 0;
			fingerprint._product.version_string = trans_app.version;
			fingerprint._files = msi_file.SelectFileFingerprint (tran, trans_app.application_id);
			fingerprint._regkeys = msi_registry.SelectRegistryFingerprint (tran, trans_app.application_id);
			return fingerprint;
		}
				
		/// <summary>
		/// Persists the fingerprint structures into the database
		/// </summary>
		public void PersistFingerprint(Transaction tran)
		{
			// The product is created first so its id can be stored on the fingerprint. The
			// fingerprint row must exist before the link rows, which need its fingerprint_id. The
			// counts come from the same in-memory tables that are linked below, so they agree.
			_product.Create ((DataLayer.BaseLayer.Transaction)tran);
			DELEntity.product_id = _product.product_id;
			DELEntity.files = _files.Rows.Count;
			DELEntity.regkeys = _regkeys.Rows.Count;
			DELEntity.Create ((DataLayer.BaseLayer.Transaction)tran);
			
			foreach(DataRow row in _files.Rows)
			{
				// Columns are read by position: 0 and 2 are strings (2 nullable), 1 is a long, and
				// 3 to 8 are nullable. A change to the column order of SelectFileFingerprint
				// breaks these casts.
				fin_file file = fin_file.CreateOrRetrieve ((DataLayer.BaseLayer.Transaction)tran,
					(string)row[0], (long)row[1], row[2] == DBNull.Value ? null : (string)row[2]);
				new fin_fingerprint_file() {
					fingerprint_id = DELEntity.fingerprint_id,
					file_id = file.file_id
				}.Create((DataLayer.BaseLayer.Transaction)tran);
					
				// The internal name, timestamp and merged version are written onto the returned
				// file record on every persist, after the link row exists.
				file.internal_name = row[3] == DBNull.Value ? null : (string)row[3];
				file.timestamp = row[4] == DBNull.Value ? null : (long?)row[4];
				file.version = MaxVersion(row[5], row[6], row[7], row[8]);
				file.Update((DataLayer.BaseLayer.Transaction)tran);
			}

			foreach(DataRow row in _regkeys.Rows)
			{
				fin_regkey regkey = new fin_regkey();
				fin_regkey.CreateOrRetrieve ((DataLayer.BaseLayer.Transaction)tran,
					(string)row[0], (string)row[1], out regkey);
				new fin_fingerprint_regkey() {
					fingerprint_id = DELEntity.fingerprint_id,
					regkey_id = regkey.regkey_id
				}.Create((DataLayer.BaseLayer.Transaction)tran);					
			}
		}

		public static List<FingerPrint> GetAllFingerprints(Transaction tran)
		{
			List<FingerPrint> list = new List<FingerPrint>();
			DataTable dt = fin_fingerprint.GetAllFingerprints (tran);
			
			foreach (DataRow row in dt.Rows)
			{
				FingerPrint fp = new FingerPrint();
				// Direct casts throw InvalidCastException on DBNull, so every column read here
				// must be non-null in the query result.
				fp.Id = (int)row["fingerprint_id"];
				fp.RealProductName = (string)row["real_product_name"];
				fp.RealManufacturer = (string)row["real_manufacturer"];
				fp.RealVersionNumber = (long)row["real_version_number"];
				fp.RealVersionString = (string)row["real_version_string"];
				fp.Files = (int)row["files"];
				fp.RegKeys = (int)row["regkeys"];
				fp.AliasProductName = (string)row["alias_product_name"];
				fp.AliasManufacturer = (string)row["alias_manufacturer"];
				fp.AliasVersionNumber = (long)row["alias_version_number"];
				fp.AliasVersionString = (string)row["alias_version_string"];
				fp.StickyApplicationID = (int)row["sticky_application_id"];
				list.Add(fp);
			}
			
			return list;
		}

		/// <summary>
		/// Retrieves a setting controlling the behaviour of fingerprint resolution
		/// </summary>
		public static bool GetFingerprintOverrideEnabled(Transaction tran)
		{
			bool enabled = false;
            string value = ProductSetting.Read(tran, "ForceFingerprintOverride");
			// A missing setting reads as false. Convert.ToBoolean accepts only "True" or "False"
			// in any case; any other stored text throws FormatException.
			if (value != null)
				enabled = System.Convert.ToBoolean(value);
			return enabled;
		}

		/// <summary>
		/// Setting controlling the behaviour of fingerprint resolution
		/// </summary>
		public static void SetFingerprintOverrideEnabled(Transaction tran, bool bEnabled)
		{
			string value = bEnabled.ToString();
            ProductSetting.Store(tran, "ForceFingerprintOverride", value);
		}

		/// <summary>
		/// Retrieves a fingerprint list of unresolved fingerprints
		/// </summary>
		public static List<FingerPrint> GetUnresolvedFingerprints(Transaction tran)
		{
			List<FingerPrint> list = new List<FingerPrint>();
			DataTable dt = fin_fingerprint.GetUnresolvedFingerprints (tran);
			
			foreach (DataRow row in dt.Rows)
			{
				FingerPrint fp = new FingerPrint();
				fp.Id = (int)row[0];
				fp.RealProductName = (string)row[1];
				fp.RealManufacturer = (string)row[2];
				fp.RealVersionNumber = (long)row[3];
				fp.Files = (int)row[4];
				fp.RegKeys = (int)row[5];
				fp.Source = (string)row[6];
				list.Add(fp);
			}
			return list;
		}

		/// <summary>
		/// Retrieves a list of fingerprints that the specified fingerprint might be.
		/// </summary>
		public static List<FingerPrint> GetPossibleFingerprints(Transaction tran, FingerPrint unresolved_fingerprint)
		{
			List<FingerPrint> list = new List<FingerPrint>();
			fin_fingerprint entity = new fin_fingerprint();
			entity.files = unresolved_fingerprint.Files;
			entity.regkeys = unresolved_fingerprint.RegKeys;
			DataTable dt = fin_fingerprint.GetPossibleFingerprints (tran, entity);
			
			foreach (DataRow row in dt.Rows)
			{
				FingerPrint fp = new FingerPrint();
				fp.Id = (int)row[0];
				fp.RealProductName = (string)row[1];
				fp.RealManufacturer = (string)row[2];
				fp.RealVersionNumber = (long)row[3];
				fp.Files = (int)row[4];
				fp.RegKeys = (int)row[5];
				fp.Source = (string)row[6];
				list.Add(fp);
			}
			return list;			
		}

		/// <summary>
		/// Resolves the specified fingerprints to the same existing application identity
		/// </summary>
		public static void ResolveFingerprint(Transaction tran, int unresolved_id, int existing_id)
		{
            // The application tied to existing_id's fingerprint is prepared for deletion before
            // the data layer merges the two fingerprints.
            PrepareApplicationForDeletion(tran, existing_id);
			fin_fingerprint.ResolveFingerprint (tran, unresolved_id,existing_id);
		}

        private static void PrepareApplicationForDeletion(Transaction tran, int fingerprint_id)
        {
            Fingerprint obsolete_fp = new Fingerprint(tran, fingerprint_id);
            int? application_id = obsolete_fp.DELEntity.application_id;
            // A fingerprint with no application attached needs no preparation.
            if (application_id != null)
            {
                Application obsolete_app = new Application(tran, new ApplicationId((TransientApplicationId)application_id));
                obsolete_app.PrepareForDeletion();
            }
        }

		/// <summary>
		/// Retrieves all fingerprints, or those similar in file and registry counts
		/// to the specified fingerprint
		/// </summary>
		public static List<Fingerprint> RetrieveFingerprints(Transaction tran, Fingerprint like_fingerprint)
		{
			List<Fingerprint> result = new List<Fingerprint>();
			fin_fingerprint[] fingerprints = null;							
			if (like_fingerprint == null)
			{
				fingerprints = fin_fingerprint.RetrieveAll (tran);
			}
			else
			{
				// Only the row counts of like_fingerprint are used, so its tables must already be
				// loaded.
				fingerprints = fin_fingerprint.RetrieveSimilar (tran, like_fingerprint._files.Rows.Count, like_fingerprint._regkeys.Rows.Count);
			}
			return fingerprints.Select(fin => new Fingerprint(tran, fin)).ToList();
		}

		public void Retrieve(Transaction tran)
		{
			_product.product_id = DELEntity.product_id;
			_product.Retrieve ((DataLayer.BaseLayer.Transaction)tran);
			_files = fin_fingerprint_file.SelectMyFiles (tran, DELEntity.fingerprint_id);
			_regkeys = fin_fingerprint_regkey.SelectMyRegKeys (tran, DELEntity.fingerprint_id);
		}

		/// <summary>
		/// Built a bit mask for the sum of the maximum versions of the supplied internal version values
		/// in a fashion similar to the way that version numbers are represented in the product
		/// </summary>
		private long? MaxVersion(object file_version_string, object product_version_string, object file_version_number, object product_version_number)
		{
			// Only when all four are absent is no version stored. Any value that is present is
			// merged with zeros for the absent ones.
			if (file_version_string == DBNull.Value && product_version_string == DBNull.Value && 
				file_version_number == DBNull.Value && product_version_number == DBNull.Value)
				return null;
			long[] version = { 0L, 0L, 0L, 0L };
			if (file_version_string != DBNull.Value)
				version[0] = BriveTor.ASM.Common.Version.ParseVersion((string)file_version_string);
			if (product_version_string != DBNull.Value)
				version[1] = BriveTor.ASM.Common.Version.ParseVersion((string)product_version_string);
			if (file_version_number != DBNull.Value)
				version[2] = (long)file_version_number;
			if (product_version_number != DBNull.Value)
				version[3] = (long)product_version_number;
			long max = 0L;
			// Works per 16-bit word. For each word position the largest value of that word among
			// the four inputs is kept, so the result can mix words from different inputs. For
			// example, 0x0001000200000005 and 0x0001000300000001 give 0x0001000300000005.
			for (uint i = 0; i < 4; i++)
			{
				long current = 0L;
				for (uint j = 0; j < 4; j++)
				{
					uint shift = i * 16;
					current = Math.Max(current, version[j] & (0xffffL << (int)shift));
				}
				max |= current;
			}
			return max;
		}

		/// <summary>
		/// This threhold controls how close matches should be in order to be
		/// considered a match.
		/// This is a bit field rather than a weighting
		/// The left word is files threshold, the right word is registry threshold
		/// Each left and right bit field is the Log Natural times the Log Base 10
		/// of the number of files and the number of registry entries respectively
		/// </summary>
		public uint Threshold
		{
			get
			{
				// Each word is round(ln n * log10 n) of the row count n. For example, 1000 files
				// give 6.908 * 3 = 20.7, so 21, and 50 keys give 3.912 * 1.699 = 6.6, so 7; the
				// result is 0x00150007. A count of 1 gives 0 because ln 1 is 0. Once a non-zero
				// value is computed it is kept, so a later Retrieve does not change it.
				if (_threshold == 0)
				{
					double total = 0.0;
					uint files = 0;
					if (_files.Rows.Count > 0)
					{
						total = System.Convert.ToDouble(_files.Rows.Count);
						files = System.Convert.ToUInt32(Math.Log(total)*Math.Log10(total));
					}

					double total_regkeys = 0.0;
					uint regkeys = 0;
					if (_regkeys.Rows.Count > 0)
					{
						total_regkeys = System.Convert.ToDouble(_regkeys.Rows.Count);
						regkeys = System.Convert.ToUInt32(Math.Log(total_regkeys)*Math.Log10(total_regkeys));
					}
					_threshold = files << 16 | regkeys;
				}
				return _threshold;
			}
		}

		internal static FingerPrint Convert(Fingerprint entity)
		{
			FingerPrint result = new FingerPrint();
			result.Id = entity.DELEntity.fingerprint_id;		
			fin_product fp = new fin_product();
			fp.product_id = entity.DELEntity.product_id;
			fin_product[] list = fp.Lookup(entity.Transaction);
			// When no product row is found, only Id is filled; names, versions and counts keep
			// their defaults.
			if (list.Length > 0)
			{
				result.RealProductName = list[0].name;
				result.RealManufacturer = list[0].manufacturer;
				result.RealVersionNumber = list[0].version;
				result.RealVersionString = list[0].version_string;
				result.Files = entity.DELEntity.files;
				result.RegKeys = entity.DELEntity.regkeys;
			}
			return result;
		}


		/// <summary>
		/// Mark the specified fingerprints as being new applications
		/// </summary>
		public static void NewApplications(Transaction tran, List<int> fingerprint_ids)
		{
			foreach(int id in fingerprint_ids)
			{
				fin_fingerprint.NewApplication (tran.DBL_Transaction, id);
			}
		}
		#region InterfaceConversion

		/// <summary>
		/// Each conversion runs a product lookup on the entity's transaction.
		/// </summary>
		public static implicit operator FingerPrint(Fingerprint src)
		{
			return Convert(src);
		}
		#endregion
		public static bool Delete(Transaction trans, List<int> ids)
		{
			// For each id we need to prepare the associated application, if any, for deletion.
			// This is relatively expensive but a the decision seems to have been made to keep code duplication
			// to a minimum.
			foreach (int id in ids)
			{
				// All applications are prepared before anything is deleted, so an exception while
				// preparing leaves every fingerprint in place.
				PrepareApplicationForDeletion(trans, id);
			}
			return fin_fingerprint.DeleteFingerprints(trans, ids);
		}

        internal enum ImportAction
        {
            resolved,
            unresolved,
            created 
        }

		/// <summary>
		/// Based on the fingerprint of the imported application will return a matched
		/// fingerprint or a new fingerprint for the import.  The new fingerprint will have
		/// been persisted.
		/// </summary>
		internal static ImportAction FindMatch(Transaction tran, asm_application trans_app, asm_sticky_application sticky_app, 
			out Fingerprint matched_fingerprint, out Fingerprint new_fingerprint)
		{
			// Suggest that the fingerprint can be created
			matched_fingerprint = null;
			ImportAction action = ImportAction.created;
		
			List<Fingerprint> similar_list = new List<Fingerprint>();
			
			new_fingerprint = CreateFingerprint(tran, trans_app, sticky_app);
            Logger.Debug("new fingerprint for fingerprint_id[{0}] name[{1}] manu[{2}] prod[{3}] threshold[{4}] ...", new_fingerprint.DELEntity.fingerprint_id, new_fingerprint._product.name, new_fingerprint._product.manufacturer, new_fingerprint._product.product_code, new_fingerprint.Threshold);
			string value = ProductSetting.Read(tran, "ForceFingerprintOverride");
			// Here the override setting is matched by a case-insensitive "TRUE" substring, which
			// is looser than GetFingerprintOverrideEnabled. With it on, or for web applications,
			// no matching is attempted and the import is always stored as a new fingerprint.
			if ((value != null && value.ToUpper().Contains("TRUE")) || trans_app.source_category_id == asm_source_category.WebApplication(tran))
			{
				// bypass fingerprint check
				// force new fingerprint to overwrite
				new_fingerprint.PersistFingerprint (tran);
				return ImportAction.created;
			}
			
			// Only the row counts of the new fingerprint select the candidates, and the order
			// RetrieveSimilar returns them in decides which one wins.
			List<Fingerprint> similars = RetrieveFingerprints (tran, new_fingerprint);
			foreach(Fingerprint existing in similars)
			{
				// Check for immediate file/registry count matching
				bool skip_export_check =
					(new_fingerprint._files.Rows.Count == 0 && 
					new_fingerprint._regkeys.Rows.Count == 0) ||
                    //this means that only the records are different
                    (existing._files.Rows.Count == 0 && new_fingerprint._files.Rows.Count != 0) ||
					new_fingerprint._files.Rows.Count == existing._files.Rows.Count ||
					new_fingerprint._regkeys.Rows.Count == existing._regkeys.Rows.Count;
				// A candidate skips the delta test only when the count check above holds and its
				// name and manufacturer (ignoring case) and version number all equal the new
				// fingerprint. Every other candidate must pass the delta test against the existing
				// fingerprint's own threshold, not the new one's.
				Delta delta = null;
				if (!skip_export_check || 
					string.Compare(existing._product.name, new_fingerprint._product.name, true) != 0 ||
					string.Compare(existing._product.manufacturer, new_fingerprint._product.manufacturer, true) != 0 ||
					existing._product.version != new_fingerprint._product.version)
				{
					// Compare the fingerprints
					Delta del = Delta.Create(new_fingerprint, existing);
					delta = del;
					// A null delta, or one over the threshold, drops this candidate.
					if (del == null || !delta.UnderThreshold(existing)) continue;

				}
				// candidate for matched fingerprint
				similar_list.Add(existing);
                Logger.Debug("... possible match with new fingerprint with fingerprint_id[{0}] name[{1}] manu[{2}] prod[{3}] deviation[{4}] ...", existing != null && existing.DELEntity != null ? existing.DELEntity.fingerprint_id.ToString() : "null", existing != null && existing._product != null? existing._product.name : "null", existing != null && existing._product != null ? existing._product.manufacturer : "null", existing != null && existing._product != null ? existing._product.product_code : "null", delta != null ? delta.Deviation.ToString() : "null");
			}
		
			// Perform analysis of possible fingerprints
			if (similar_list.Count > 0)
			{
				// try to find equal fingerprint record
				Fingerprint old = similar_list[0];
				// if possible matches are found
				// check to see if we find an exact match.
				// we pick the first fingerprint with the same attributes as that one will get
				// higher order when retrieving the similar fingerprints
				if (similar_list.Count > 1)
				{
					// With several candidates, only one matching name, manufacturer and version
					// resolves the import; otherwise it is treated as new even though candidates
					// exist. A single candidate is accepted even when those attributes differ.
					bool exact_match_found = false;
					foreach (Fingerprint current in similar_list)
					{
						if (string.Compare(current._product.name, new_fingerprint._product.name, true) == 0 &&
							string.Compare(current._product.manufacturer, new_fingerprint._product.manufacturer, true) == 0 &&
							current._product.version == new_fingerprint._product.version)
						{
							exact_match_found = true;
							old = current;
							break;
						}
					}
					if (!exact_match_found) 
					{
						new_fingerprint.PersistFingerprint (tran);
						return ImportAction.created;
					}
				}
				Logger.Debug("... chose old fingerprint with fingerprint_id[{0}] name[{1}] manu[{2}] prod[{3}] ...", old.DELEntity.fingerprint_id, old._product.name, old._product.manufacturer, old._product.product_code);
				matched_fingerprint = old;
				action = ImportAction.resolved;
			}
			
			// Reached on the resolved path and when no candidate was found, so the new fingerprint
			// is persisted in every outcome of this method.
			new_fingerprint.PersistFingerprint (tran);
			return action;
		}

		/// <summary>
		/// Represents the amount of deviation between files and registry pairs.
		/// This is a bit field rather than a weighting
		/// The left word is the file deviation, the right word is the registry deviation
		/// A lower value indicates a closer match, larger numbers too high a deviation to
		/// accept the match.
		/// </summary>
		public class Delta
		{
			private DataTable _files;
			private DataTable _regkeys;
			private uint _deviation;

			public static Delta Create(Fingerprint imported, Fingerprint existing)
			{
				Delta delta = new Delta();
				
				// structure to hold merged files/registry fingerprints.
				delta._files = imported != null && imported._files != null? imported._files.Clone() : 
					existing != null && existing._files != null ? existing._files.Clone() : null;
				delta._regkeys = imported != null && imported._regkeys != null? imported._regkeys.Clone() : 
					existing != null && existing._regkeys != null ? existing._regkeys.Clone() : null;

				// merge fingerprint
				// add distinct files/registries from current fingerprint
				int i = 0;
				int j = 0;
				// Merge walk over two ordered lists. It relies on both file tables being sorted
				// ascending by name, then version, then timestamp, in the same order
				// string.CompareTo uses. A row out of that order is not seen as a match and counts
				// as deviation. Only imported rows with no equal row in the existing fingerprint
				// are copied into the delta, so rows found only in the existing fingerprint add
				// nothing.
				while (i < imported._files.Rows.Count)
				{
					if (j < existing._files.Rows.Count)
					{
						string old_file_name = (string)imported._files.Rows[i][0];
						string new_file_name = (string)existing._files.Rows[j][0];
						int compare = old_file_name.CompareTo(new_file_name);
						// if old file name is greater than new file name
						// advance new file to find matching name or none and insert
						if (compare > 0)
						{
							j += 1;
							continue;
						}
						// names are equal, check version
						else if (compare == 0)
						{
							long old_version = (long)imported._files.Rows[i][1];
							long new_version = (long)existing._files.Rows[j][1];
							long version_compare = old_version - new_version;
							if (version_compare > 0)
							{
								j += 1;
								continue;
							}
							else if (version_compare == 0)
							{
								string old_timestamp = imported._files.Rows[i][2] != DBNull.Value? (string)imported._files.Rows[i][2] : String.Empty;
								string new_timestamp = existing._files.Rows[j][2] != DBNull.Value ? (string)existing._files.Rows[j][2] : String.Empty;
								int ts_compare = String.Compare(old_timestamp, new_timestamp, true);
								if (ts_compare > 0)
								{
									j += 1;
									continue;
								}
								else if (ts_compare == 0)
								{
									// force advancement to next old_file
									i += 1;
									j += 1;
									continue;
								}
							}
						}

						// inserts old file here
						DataRow row = delta._files.NewRow();
						CopyRow(row, imported._files.Rows[i]);
						delta._files.Rows.Add (row);
					}
					else
					{
						// append old file
						DataRow row = delta._files.NewRow();
						CopyRow(row, imported._files.Rows[i]);
						delta._files.Rows.Add (row);
					}
					i += 1;
				}

				i = 0;
				j = 0;
				// Same walk for registry keys, matched on the key column only. An imported key
				// equal to the current existing key is skipped, and every other imported key is
				// counted.
				while (i < imported._regkeys.Rows.Count)
				{
					if (j < existing._regkeys.Rows.Count)
					{
						string old_regkey = (string)imported._regkeys.Rows[i][0];
						string new_regkey = (string)existing._regkeys.Rows[j][0];
						int compare = old_regkey.CompareTo(new_regkey);
						// if old regkey is greater than new regkey
						// advance new regkey to find matching key or none and insert
						if (compare > 0)
						{
							j += 1;
							continue;
						}
						// force advancement to next old regkey
						if (compare == 0)
						{
							i += 1;
							j += 1;
							continue;
						}
					}
					
					// inserts old regkey here
					DataRow row = delta._regkeys.NewRow();
					CopyRow(row, imported._regkeys.Rows[i]);
					delta._regkeys.Rows.Add (row);
					i += 1;
				}

				return delta;
			}

			/// <summary>
			/// Copies the contents of a row in one table to a row in another
			/// </summary>
			private static void CopyRow(DataRow copy, DataRow orig)
			{
				foreach (DataColumn column in orig.Table.Columns)
				{
					copy[column.Ordinal] = orig[column.Ordinal];
				}
			}

			private Delta()
			{}

			/// <summary>
			/// Represents the amount of deviation between files and registry pairs.
			/// This is a bit field rather than a weighting
			/// The left word is the file deviation, the right word is the registry deviation
			/// </summary>
			public uint Deviation
			{
				get
				{
					// Cached after the first read. A zero result is recomputed on each read and
					// stays zero, because the delta tables are only filled in Create.
					if (_deviation == 0)
					{
						// Each word is the count of unmatched imported rows, capped at 0xffff so
						// the file count cannot spill into the registry word. For example, 70000
						// unmatched files and 3 keys give 0xffff0003.
						uint file_deviation = (uint)Math.Min(0xffff, _files.Rows.Count);
						uint regkey_deviation = (uint)Math.Min(0xffff, _regkeys.Rows.Count);
						_deviation = file_deviation << 16 | regkey_deviation;
					}
					return _deviation;
				}
			}
			/// <summary>
			/// Subtracts the deviation from the threshold of the specified fingerprint
			/// for each word (file and registry) respectively.
			/// If the deviation exceeds the threshold either the file or the 
			/// registry margin will be negative.
			/// 
			/// If the result is not negative for either word the deviation is
			/// under the threshold and will be true.
			/// </summary>
			internal bool UnderThreshold(Fingerprint fingerprint)
			{
				// Compare the file words
				int file_margin = (int)(fingerprint.Threshold >> 16) - (int)(Deviation >> 16);

				// Compare the registry words
				int reg_margin = (int)(fingerprint.Threshold & 0xffff) - (int)(Deviation & 0xffff); 

				// Both words must be at or under their own limit. For example, threshold
				// 0x00150007 (21 files, 7 keys) against deviation 0x00140008 gives margins 1 and
				// -1, so the match is rejected.
				return file_margin >= 0 && reg_margin >= 0;
			}
		}
	}
}
