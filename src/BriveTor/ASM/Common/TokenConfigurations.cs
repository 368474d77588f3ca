/*
 * Maps tokens to TokenConfiguration entries, each naming a database identifier, and persists the
 * whole map as an XML array of pairs in Settings\UserTokens.xml one directory above the assembly.
 * Construction loads the file, drops expired entries and rewrites the file if any were dropped;
 * each SetConfiguration rewrites it too. Token keys use the default comparer, so they match
 * case-sensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.CompilerServices;
using BriveTor.ASM.Common.Tuples.Generic;

namespace BriveTor.ASM.Common
{
	/// <summary>
	/// A static container class which holds/manages the relevant dbs that might be accessed and their invariants
	/// </summary>
	public  class TokenConfigurations : ThreadSafeDictionary<string, TokenConfiguration>
	{
		string _path;

        public TokenConfigurations()
		{
			Init();
		}

		public DBConfiguration GetTokenDBConfiguration(string token)
		{
			// Two lookups, each able to throw ASMConfigEntry: the token must be known, and its
			// DBIdentifier must exist in the shared DBConfigurations.
			TokenConfiguration tdb = GetConfiguration(token);
			return Singleton<DBConfigurations>.Instance.GetConfiguration(tdb.DBIdentifier);
		}

		public TokenConfiguration GetConfiguration(string token)
		{
			TokenConfiguration retcfg;
			if (!TryGetConfiguration(token, out retcfg))
			{
				throw new BriveTor.ASM.Common.Exceptions.ASMConfigEntry(String.Format("No token configuration was found for the specified token: {0}", token));
			}
			return retcfg;
		}

		public bool TryGetConfiguration(string token, out TokenConfiguration config)
		{
			return TryGetValue(token, out config);
		}

		public void SetConfiguration(string token, TokenConfiguration config)
		{
			// Every set writes the entire map back to disk.
			SetValue(token, config);
			Save();
		}

		void Init()
		{
			// store next to the dll
			string filepath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
			// this is ridiculous, something messes up the uri
			if (filepath.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
			{
				filepath = filepath.Remove(0, 8);
			}
			else if (filepath.StartsWith("file:\\", StringComparison.OrdinalIgnoreCase))
			{
				// asm needs this apparently
				filepath = filepath.Remove(0, 6);
			}

			filepath = System.IO.Path.Combine(filepath, "..\\Settings\\UserTokens.xml");
			_path = filepath;
			if (File.Exists(_path))
			{
				List<string> expired = new List<string>();
				// The writer lock stays held through the setter and the expiry scan, because
				// ForEachInLock takes no lock of its own.
				_lock.AcquireWriterLock(LockTimeout);
				try
				{
					using (FileStream stream = File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						using (XmlReader reader = XmlReader.Create(stream))
						{
							XmlSerializer ser = new XmlSerializer(typeof(Pair<string, TokenConfiguration>[]));
							Pair<string, TokenConfiguration>[] target = (Pair<string, TokenConfiguration>[])ser.Deserialize(reader);
							SerializableDictionary = target;
						}
					}
					// remove all the expired entries
					ForEachInLock(kvp =>
						{
							if (kvp.Value.Expires < DateTime.UtcNow)
							{
								expired.Add(kvp.Key);
							}});
				}
				finally
				{
					_lock.ReleaseWriterLock();
				}
				// Removal waits until the lock is released, since Remove takes the writer lock
				// itself; the file is rewritten only when something was removed.
				if (expired.Any())
				{
					expired.ForEach(token => this.Remove(token));
				}
				if (expired.Any())
				{
					Save();
				}
			}
		}

		void Save()
		{
			// The SerializableDictionary getter requests a reader lock while this thread holds the
			// writer lock, which ReaderWriterLock allows; FileMode.Create truncates the file
			// before the new array is written.
			_lock.AcquireWriterLock(LockTimeout);
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				using (FileStream stream = File.Open(_path, FileMode.Create, FileAccess.Write, FileShare.Read))
				{
					using (XmlWriter writer = XmlWriter.Create(stream, settings))
					{
						XmlSerializer ser = new XmlSerializer(typeof(Pair<string, TokenConfiguration>[]));
						ser.Serialize(writer, SerializableDictionary);
					}
				}
			}
			finally
			{
				_lock.ReleaseWriterLock();
			}
		}
	}
}
