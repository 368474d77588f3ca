/*
 * Keeps database configurations in a dictionary keyed by identifier, matched case-insensitively
 * and guarded by the base class's reader/writer lock. Construction with true reads the database
 * section from web.config and hands it to Init, which replaces the whole contents at once.
 * StoreConfiguration then adds or replaces single entries, and lookups either throw or report
 * absence.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebConfig;
using BriveTor.ASM.Common.Tuples.Generic;
namespace BriveTor.ASM.Common
{
	/// <summary>
	/// An static container class which holds/manages the list of current valid databases.
	/// </summary>
	public class DBConfigurations : ThreadSafeDictionary<string, DBConfiguration>
	{
		object _lock_object = new object();

		public DBConfigurations(bool init_from_web_site)
            :
            base(StringComparer.OrdinalIgnoreCase)
        {
            if (init_from_web_site)
            {
				System.Configuration.Configuration browser_cfg = WebConfig.WebConfig.LoadWebConfiguration();
				LanroNiaDatabasesConfiguration cfg_section = LanroNiaDatabasesConfiguration.LoadFromWebConfig(browser_cfg);
				// Only Init's failures are wrapped in ASMException; an exception while loading the
				// configuration or its section above propagates as thrown.
				try
                {
                    Init(cfg_section);
                }
                catch (Exception ex)
                {
                    throw new ASMException("Failed to load the Website Database settings from web.config", ex);
                }
            }
		}


		public void Init(LanroNiaDatabasesConfiguration db_section)
		{
			// The writer lock is taken here and again by the SerializableDictionary setter, which
			// ReaderWriterLock allows for the owning thread; the setter clears first and uses the
			// case-insensitive comparer, so elements 'Main' and 'main' end as one entry, the later
			// winning.
			_lock.AcquireWriterLock(LockTimeout);
			try
			{
				Pair<string, DBConfiguration>[] us = new Pair<string, DBConfiguration>[db_section.Databases.Count];
				int index = 0;
				foreach (DBConfigElement c in db_section.Databases)
				{
					DBConfig db = c.BuildDBConfig();
					us[index++] = new Pair<string, DBConfiguration>(db.Identifier, new DBConfiguration(db));
				}
				SerializableDictionary = us;
			}
			finally
			{
				_lock.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// Singleton&lt;DBConfigurations&gt;.Instance creates its instance through this
		/// constructor, so the singleton reads web.config.
		/// </summary>
		public DBConfigurations() : this(true)
		{
		}

		public void StoreConfiguration(DBConfiguration config, bool overwrite_existing)
		{
			// The existence check and the write form one step relative to other StoreConfiguration
			// calls; with overwrite_existing false an existing entry stays and the new one is
			// dropped.
			lock (_lock_object)
			{
				DBConfiguration dbc;
                if (!overwrite_existing && TryGetConfiguration(config.Identifier, out dbc))
				{
					// keep the old copy
					return;
				}
				SetValue(config.Identifier, config);
			}
		}

		public DBConfiguration GetConfiguration(string db_identifier)
		{
			DBConfiguration retcfg;
			if (!TryGetConfiguration(db_identifier, out retcfg))
			{
                throw new ASMConfigEntry("No db configuration was found for the specified db identifier: " + db_identifier);
			}
			return retcfg;
		}

		public bool TryGetConfiguration(string db_identifier, out DBConfiguration config)
		{
			return TryGetValue(db_identifier, out config);
		}

		/// <summary>
		/// Converts all configurations to DB configs
		/// </summary>
		/// <returns></returns>
		public List<DBConfig> ConvertToDBConfigs()
		{
			List<DBConfig> ret = new List<DBConfig>();
			ForEach(kvp => ret.Add(kvp.Value.ToDBConfig()));
			return ret;
		}

		/// <summary>
		/// returns a list of configurations cloned from this collection (as new instances)
		/// </summary>
		public List<DBConfiguration> GetClonedList()
		{
			List<DBConfiguration> ret = new List<DBConfiguration>();
			// Each entry is rebuilt through ToDBConfig into a new DBConfiguration instance while
			// the reader lock is held.
			ForEach(kvp => ret.Add(new DBConfiguration(kvp.Value.ToDBConfig())));
			return ret;
		}
	}
}
