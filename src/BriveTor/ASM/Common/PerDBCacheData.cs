using System;

namespace BriveTor.ASM.Common
{
	/// <summary>
    /// Container class which stores a threadsafe dictionary of user specifed content objects, for clients who cache
    /// per database content.
	/// </summary>
    /// <typeparam name="T">The type of object the client wishes to cache per database configuration</typeparam>
	/// <remarks>The underlying type must be a struct, and the client is reponsible for the behaviour of the
    /// underlying item - ie if you use a reference type, you must ensure your code is threadsafe.
	/// 
	/// Depending on the way clients use this container, you might use in either of the following ways
    ///  SetData(cfg, data);
    ///  if (TryGetData(cfg, out data))
	///  {
	///  }
    ///  or
    ///  data = DefaultTheDataIfMissing(cfg, new_data);</remarks>
    /// <see cref="BriveTor.ASM.Common.ThreadSafeDictionary"/>
    /// <see cref="BriveTor.ASM.Common.DBConfiguration"/>
    public class PerDBCacheData<T> : ThreadSafeDictionary<string, T>
	{
		protected object _lock_object = new object();
        /// <summary>
        /// Keyed by DBConfiguration.Identifier, ignoring case, so identifiers differing only in
        /// case share one entry.
        /// </summary>
        public PerDBCacheData() : base (StringComparer.OrdinalIgnoreCase)
        {
		}


		/// <summary>
		/// With overwrite false, an existing entry throws ApplicationException instead of being
		/// kept or replaced.
		/// </summary>
		public void SetData(DBConfiguration cfg, T data, bool overwrite)
		{
			lock (_lock_object)
			{
				T leavealone;
                if (!overwrite && TryGetValue(cfg.Identifier, out leavealone))
				{
					// shouldnt happen
                    throw new System.ApplicationException("PerDBCacheData<T> tried to set data for a configuration that already exists");
				}
				SetValue(cfg.Identifier, data);
			}
		}

		public bool TryGetData(DBConfiguration cfg, out T data)
		{
			return TryGetValue(cfg.Identifier, out data);
		}

		/// <summary>
		/// Returns the stored value when present; default_data is stored and returned only when the
		/// entry is missing.
		/// </summary>
		public T DefaultTheDataIfMissing(DBConfiguration cfg, T default_data)
		{
			// Lookup and insert share one lock, so the SetData call below cannot find the entry
			// already present. The lock is reentrant, so SetData taking it again does not block.
			lock (_lock_object)
			{
				T data;
				if (!TryGetData(cfg, out data))
				{
					data = default_data;
					SetData(cfg, data, false);
				}
				return data;
			}
		}

        public bool Remove(DBConfiguration cfg)
        {
            return Remove(cfg.Identifier);
        }
	}
}
