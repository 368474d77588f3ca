/*
 * Persists a single named setting either as a string value under a fixed HKEY_LOCAL_MACHINE key or
 * as an XML file of a SingleSetting, and each writer reports any failure as false rather than
 * throwing.
 */
using System;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO;

namespace BriveTor.ASM.Common
{
	public class QueueProcessorConfiguration
	{
		private const string _lanroNiakey = "Software\\BriveTor\\lanroNia\\Common";

		public class SingleSetting
		{
			public string settingname;
			public string settingvalue;
		}

		private static bool SaveSetting(string setting, string value)
		{
			try
			{
				string current = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + _lanroNiakey, setting, string.Empty);
				// The key is opened and written only when the stored value differs from the new
				// one.
				if (current != value)
				{
					Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(_lanroNiakey);
					if (subkey != null)
					{
						subkey.SetValue(setting, value);
					}
				}
				return true;
			}
			catch (Exception)
			{
				// failed
				return false;
			}
		}

		private static bool SaveFileSetting(string settings_dir, string setting, string value)
		{
			try
			{
				SingleSetting ss = new SingleSetting();
				ss.settingname = setting;
				ss.settingvalue = value;

				// The file is named after the setting, and an existing file is overwritten.
				using (StreamWriter writer = new System.IO.StreamWriter(Path.Combine(settings_dir, setting + ".xml")))
				{
					XmlSerializer mySerializer = new XmlSerializer(ss.GetType());
					mySerializer.Serialize(writer, ss);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

	}
}
