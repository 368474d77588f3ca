/*
 * Keeps the license server's in-memory license records in several maps: current, invalid and
 * deprecated licenses by id, a client-to-license-id map for current licenses, and a string-keyed
 * cache of evaluation first-use dates. Licenses move between the three license maps through
 * InvalidateLicense, ValidateLicense, DeprecateLicense and RemoveLicense. Each of these also keeps
 * the client map in step, dropping or restoring the client entry as a license leaves or rejoins
 * the current map. Attaching a client writes both the client map entry and the license's own
 * ClientId, and that ClientId is what later lets revalidation restore the mapping. All five maps
 * are saved under fixed names, and loading falls back to empty deprecated and eval maps when those
 * names are absent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Licensing.Server
{
	[Serializable()]
	class LicenseLookup : ISerializable
	{

		#region Private members

		// Fast lookup for client to licence id
		private Dictionary<ClientId, LicenseId> _client_licenses = null;

		// Fast lookup for licence data
		private Dictionary<LicenseId, LicenseFile> _licenses = null;
		/// <summary>
		/// Licenses taken out of service by InvalidateLicense; ValidateLicense moves them back, and
		/// their client entries stay removed while they sit here.
		/// </summary>
		private Dictionary<LicenseId, LicenseFile> _invalid_licenses = null;
        /// <summary>
        /// Licenses retired by DeprecateLicense, which overwrites any earlier entry under the same
        /// id; the default AddLicense refuses these ids.
        /// </summary>
        private Dictionary<LicenseId, LicenseFile> _deprecated_licenses = null;

        // Cached copy of the date eval licenses were first used
        private Dictionary<string, DateTime> _eval_licenses = null;
        /// <summary>
        /// Hands out the live cache, so callers record or read first-use dates directly and
        /// GetObjectData saves those changes with the rest.
        /// </summary>
        public Dictionary<string, DateTime> EvalLicenses
        {
            get { return _eval_licenses; }
        }

		#endregion

		#region Constructor
		public LicenseLookup()
		{
			// Both id-keyed maps compare keys by Identifier alone through the nested comparers, so
			// two id values with the same Identifier reach the same entry.
			_client_licenses = new Dictionary<ClientId, LicenseId>(new ClientIdComparer());
			_licenses = new Dictionary<LicenseId, LicenseFile>(new LicenseIdComparer());
			_invalid_licenses = new Dictionary<LicenseId, LicenseFile>(new LicenseIdComparer());
            _deprecated_licenses = new Dictionary<LicenseId, LicenseFile>(new LicenseIdComparer());
            _eval_licenses = new Dictionary<string, DateTime>();
		}
		#endregion


		#region Serialization Constructor

		public LicenseLookup(SerializationInfo info, StreamingContext context)
		{
			// Names must match those written in GetObjectData; these three are read without a
			// guard, so GetValue throws SerializationException if any is missing and the object
			// does not load.
			_client_licenses = (Dictionary<ClientId, LicenseId>)info.GetValue("ClientLicenses", typeof(Dictionary<ClientId, LicenseId>));
			_licenses = (Dictionary<LicenseId, LicenseFile>)info.GetValue("Licenses", typeof(Dictionary<LicenseId, LicenseFile>));
			_invalid_licenses = (Dictionary<LicenseId, LicenseFile>)info.GetValue("InvalidLicenses", typeof(Dictionary<LicenseId, LicenseFile>));
            // Defaulting first means that when saved data has no DeprecatedLicenses entry, the
            // SerializationException is swallowed below and an empty map with the Identifier
            // comparer remains.
            _deprecated_licenses = new Dictionary<LicenseId,LicenseFile>(new LicenseIdComparer());
            try
            {
                _deprecated_licenses = (Dictionary<LicenseId, LicenseFile>)info.GetValue("DeprecatedLicenses", typeof(Dictionary<LicenseId, LicenseFile>));
            }
            catch (SerializationException)
            {
            }
			// Same fallback for the eval cache, which uses the default string comparer.
			_eval_licenses = new Dictionary<string, DateTime>();
            try
            {
                _eval_licenses = (Dictionary<string, DateTime> )info.GetValue("EvalLicenses", typeof(Dictionary<string, DateTime>));
            }
            catch (SerializationException)
            {
            }
		}

		#endregion

		#region Nested types


		/// <summary>
		/// Bit flags that tell AddLicense which maps to search for a duplicate id; AllLicenses is 1
		/// | 2 | 4 = 7, so every map is checked.
		/// </summary>
		[FlagsAttribute]
		internal enum CheckCategoriesEnum
		{
			CurrentLicenses = (1 << 0),
            InvalidLicense = (1 << 1),
            DeprecatedLicenses = (1 << 2),
            AllLicenses = CurrentLicenses | InvalidLicense | DeprecatedLicenses
		}

		/// <summary>
		/// Marked serializable because each Dictionary serializes its comparer along with its
		/// entries.
		/// </summary>
		[Serializable()]
		struct ClientIdComparer : IEqualityComparer<ClientId>
		{
			#region IEqualityComparer<ClientId> Members

			public bool Equals(ClientId x, ClientId y)
			{
				return x.Identifier == y.Identifier;
			}

			public int GetHashCode(ClientId obj)
			{
				return obj.Identifier.GetHashCode();
			}


			#endregion
		}

		[Serializable()]
		struct LicenseIdComparer : IEqualityComparer<LicenseId>
		{
			#region IEqualityComparer<LicenseId> Members

			public bool Equals(LicenseId x, LicenseId y)
			{
				return x.Identifier == y.Identifier;
			}

			public int GetHashCode(LicenseId obj)
			{
				return obj.Identifier.GetHashCode();
			}


			#endregion
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Looks only at the client map, so it is false for a client whose license was invalidated
		/// or deprecated, since those steps drop the client entry.
		/// </summary>
		public bool ClientHasLicense(ClientId client_id)
		{
			return _client_licenses.ContainsKey(client_id);
		}

		public ILicenseInfo GetClientLicense(ClientId client_id)
		{
			LicenseId licence_id;
			LicenseFile license;
			// Both lookups must succeed; a client entry pointing to an id missing from the current
			// map is treated like no entry and raises EntityNotFound.
			if (_client_licenses.TryGetValue(client_id, out licence_id)
				&& _licenses.TryGetValue(licence_id, out license))
			{
				return license;
			}
			throw new EntityNotFound("LicenseServer: No license found for the specified client id: " + client_id.Identifier);
		}

		/// <summary>
		/// Returns the live map, not a copy; adding or removing through it skips the client map
		/// bookkeeping done by the internal methods.
		/// </summary>
		public Dictionary<LicenseId, LicenseFile> Licenses
		{
			get
			{
				return _licenses;
			}
		}

		public Dictionary<LicenseId, LicenseFile> InvalidLicenses
		{
			get
			{
				return _invalid_licenses;
			}
		}

        public Dictionary<LicenseId, LicenseFile> DeprecatedLicenses
        {
            get
            {
                return _deprecated_licenses;
            }
        }

        #endregion



        #region ISerializable Members

        /// <summary>
        /// Writes the names the serialization constructor reads back; renaming one here stops
        /// previously saved data from loading that entry.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ClientLicenses", _client_licenses);
			info.AddValue("Licenses", _licenses);
			info.AddValue("InvalidLicenses", _invalid_licenses);
            info.AddValue("DeprecatedLicenses", _deprecated_licenses);
			info.AddValue("EvalLicenses", _eval_licenses);
		}

		#endregion

		#region Internal methods


		internal void AddLicense(LicenseFile license)
		{
			// The default overload refuses an id already present in any of the three license maps.
			AddLicense(license, CheckCategoriesEnum.AllLicenses);
		}

		/// <summary>
		/// With AllLicenses, an id found only in the deprecated map is still refused, even though
		/// the license goes only into the current map. Leaving out CurrentLicenses skips that
		/// check, but the final Add still rejects a duplicate current id, with ArgumentException
		/// instead of LicenseServerException.
		/// </summary>
		internal void AddLicense(LicenseFile license, CheckCategoriesEnum check)
		{
			if ((check & CheckCategoriesEnum.CurrentLicenses) != 0
				&& this.Licenses.ContainsKey(license.ID))
			{
				throw new Common.Exceptions.LicenseServerException("License already exists");
			}
			if ((check & CheckCategoriesEnum.InvalidLicense) != 0
				&& this.InvalidLicenses.ContainsKey(license.ID))
			{
				throw new Common.Exceptions.LicenseServerException("License already exists");
			}

			if ((check & CheckCategoriesEnum.DeprecatedLicenses) != 0
				&& this._deprecated_licenses.ContainsKey(license.ID))
			{
				throw new Common.Exceptions.LicenseServerException("License already exists");
			}
			license.MakePostObrotroLicenseFile();
			_licenses.Add(license.ID, license);
		}

		/// <summary>
		/// Moves a current license to the invalid map, replacing any stale invalid entry with the
		/// same id. It removes the client's mapping but leaves license.ClientId set, so
		/// ValidateLicense can restore it.
		/// </summary>
		internal void InvalidateLicense(ILicenseInfo lic)
		{
			LicenseFile license;
			
			if (_licenses.TryGetValue(lic.ID, out license))
			{
				_licenses.Remove(license.ID);
				if (_invalid_licenses.ContainsKey(license.ID)) 
				{
					_invalid_licenses.Remove(license.ID);
				}
				
				_invalid_licenses.Add(license.ID, license);
				if (license.ClientId != null) {
					_client_licenses.Remove(license.ClientId.Value);
				}
			} else {
				throw new Common.Exceptions.LicenseServerException("Tried to invalidate a license that doesn't exist");
			}
		}

		/// <summary>
		/// Rejects three cases: a client already mapped to a different license, a license id not in
		/// the current map, and a license owned by another client.
		/// </summary>
		internal void AttachClientToLicense(ClientId client_id, LicenseId license_id)
		{
			LicenseId client_license_id;
			if (_client_licenses.TryGetValue(client_id, out client_license_id)
				&& client_license_id.Identifier != license_id.Identifier)
			{
				throw new Common.Exceptions.LicenseServerException("Client already has license");
			}
			LicenseFile license;
			if (!_licenses.TryGetValue(license_id, out license))
			{
				throw new Common.Exceptions.LicenseServerException("Specified license does not exist.");
			}
				if (
					license.ClientId != null
					 && license.ClientId.Value.Identifier != client_id.Identifier)
				{
					throw new Common.Exceptions.LicenseServerException("Specified license is already assigend to a client");
				}
			_client_licenses.Add(client_id, license_id);
			// Setting ClientId on the license as well is what lets InvalidateLicense,
			// DeprecateLicense and RemoveLicense find and clear the client entry later.
			license.ClientId = client_id;
		}

		internal void DetachClientLicense(ClientId client_id)
		{
			// Only the client map changes; the license keeps its ClientId, and removing an
			// unmapped client does nothing.
			_client_licenses.Remove(client_id);
		}

		internal bool TryGetClientLicense(ClientId client_id, out LicenseId existing_license_id)
		{
		// Assigned first because an out parameter must be set on every path, including the early
		// return.
		existing_license_id = new LicenseId();
			// A null Identifier returns false before the comparer ever hashes it.
			if(client_id.Identifier == null)
			{
				return false;
			}
			return _client_licenses.TryGetValue(client_id, out existing_license_id);
		}

		/// <summary>
		/// Reverses InvalidateLicense: the license returns to the current map, replacing any entry
		/// with its id, and its ClientId goes back into the client map. That Add throws
		/// ArgumentException if the client was attached to another license in between.
		/// </summary>
		internal void ValidateLicense(ILicenseInfo lic)
		{
			LicenseFile license;
			if (_invalid_licenses.TryGetValue(lic.ID, out license))
			{
				_invalid_licenses.Remove(license.ID);
				if (_licenses.ContainsKey(license.ID))
				{
					_licenses.Remove(license.ID);
				}
				_licenses.Add(license.ID, license);
				if (license.ClientId != null)
				{
					_client_licenses.Add(license.ClientId.Value, license.ID);
				}
			} else {
				throw new Common.Exceptions.LicenseServerException("Tried to validate a license that doesn't exist");
			}
		}

        //marks the current license as deprecated
        internal void DeprecateLicense(LicenseId id)
        {
            // A failed TryGetValue leaves this null, and the null check below relies on that to
            // detect an id found in neither map.
            LicenseFile license;
            if (_invalid_licenses.TryGetValue(id, out license))
            {
                _invalid_licenses.Remove(id);
            }
            LicenseFile current;
            // When the id is in both the invalid and current maps, it is removed from both and the
            // current copy is the one deprecated.
            if (_licenses.TryGetValue(id, out current))
            {
                _licenses.Remove(id);
                license = current;
            }
            if (license == null)
            {
                throw new Common.Exceptions.LicenseServerException("Tried to deprecate a license that doesn't exist");
            }
            _deprecated_licenses[id] = license;
            if (license.ClientId != null)
            {
                // Clears only the client map entry; the deprecated license keeps its ClientId.
                DetachClientLicense(license.ClientId.Value);
            }
        }

        //Removes the license completely from the license server.
        internal void RemoveLicense(LicenseFile existing)
        {
            // Each map is checked on its own, so an id present in several maps is cleared from
            // all, and a missing entry is skipped without error.
            if (Licenses.ContainsKey(existing.ID))
            {
                Licenses.Remove(existing.ID);
            }
            if (InvalidLicenses.ContainsKey(existing.ID))
            {
                InvalidLicenses.Remove(existing.ID);
            }
            if (_deprecated_licenses.ContainsKey(existing.ID))
            {
                _deprecated_licenses.Remove(existing.ID);
            }
            if (existing.ClientId != null)
            {
                // The client key is removed whichever license id it maps to.
                if (_client_licenses.ContainsKey(existing.ClientId.Value))
                {
                    _client_licenses.Remove(existing.ClientId.Value);
                }
            }
        }
		
		#endregion
	}
}
