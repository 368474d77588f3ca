using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using TaskManager.Tasks;

namespace BriveTor.ASM.Import.Controls
{
    public partial class SelfProvisioning
    {
        /// <summary>
        /// Serialized with XmlSerializer. The dictionary and the image are [XmlIgnore], so
        /// ReplaceablesList and LogoBytes carry them in the XML.
        /// </summary>
        public class Config
        {
            [Serializable]
            public class NamedValuePair<K, V>
            {
                /// <summary>
                /// The parameterless constructor is what XmlSerializer uses.
                /// </summary>
                public NamedValuePair(K key, V value) { _key = key; _value = value; }
                public NamedValuePair() { ; }

                private K _key;
                public K Key { get { return _key; } set { _key = value; } }
                
                private V _value;
                public V Value { get { return _value; } set { _value = value; } }
            }

			public string OutputRoot { get { return _output_root; } set { _output_root = value; } }
			private string _output_root;

			public List<VMExecutionProfile> ExecutionProfiles { get { return _execution_profiles; } set { _execution_profiles = value; } }
			private List<VMExecutionProfile> _execution_profiles;
            
            /// <summary>
            /// Null when no profiles are configured; otherwise always the first one.
            /// </summary>
            public VMExecutionProfile Profile { get { if (ExecutionProfiles == null || ExecutionProfiles.Count == 0) return null; else return ExecutionProfiles[0]; } }

            [XmlIgnore]
            public Dictionary<string, string> Replaceables { get { return _replaceables; } set { _replaceables = value; } }
            private Dictionary<string, string> _replaceables = new Dictionary<string, string>();
            private List<NamedValuePair<string, string>> _replaceables_list = new List<NamedValuePair<string,string>>();

            /// <summary>
            /// The getter rebuilds the list from the dictionary on every read. A list assigned
            /// through the setter reaches the dictionary only through SyncReplaceables, which must
            /// be called before the list is read again, or the read discards it.
            /// </summary>
            public List<NamedValuePair<string, string>> ReplaceablesList { 
                get {
                    _replaceables_list = new List<NamedValuePair<string, string>>();
                    foreach (KeyValuePair<string, string> kvp in _replaceables)
                    {
                        _replaceables_list.Add(new NamedValuePair<string, string>(kvp.Key, kvp.Value));
                    }
                    return _replaceables_list;
                }
                set {
                    _replaceables_list = value;
                } 
            }

            /// <summary>
            /// Clears the dictionary first. A duplicate key in the list makes Add throw, leaving
            /// the dictionary partly filled.
            /// </summary>
            public void SyncReplaceables()
            {
                _replaceables.Clear();
                foreach (NamedValuePair<string, string> kvp in _replaceables_list)
                {
                    // Two older AppToolsFolder paths, matched ignoring case, are rewritten to the
                    // %ProgramFiles% form. The list entry itself is changed as well as the
                    // dictionary.
                    if (kvp.Key == "AppToolsFolder")
                        if (String.Compare(kvp.Value, "c:\\program files\\BriveTor\\lanronia vm configuration", true) == 0)
                            kvp.Value = "%ProgramFiles%\\Obrotro\\BriveTor\\VM Configuration";
                        else if (String.Compare(kvp.Value, "c:\\program files (x86)\\BriveTor\\lanronia vm configuration", true) == 0)
                            kvp.Value = "%ProgramFiles%\\Obrotro\\BriveTor\\VM Configuration";
                    _replaceables.Add(kvp.Key, kvp.Value);
                }
            }

            public string WelcomeText { get { return _welcome_text; } set { _welcome_text = value; } }
            public string ErrorText { get { return _error_text; } set { _error_text = value; } }
            public string CompletionText { get { return _completion_text; } set { _completion_text = value; } }

            string _welcome_text;
            string _error_text;
            string _completion_text;

            [XmlIgnore]
            public Image Logo { get { return _logo; } set { _logo = value; } }
            Image _logo;

            
            /// <summary>
            /// Saved in the image's original format. Any failure yields null rather than an
            /// exception.
            /// </summary>
            public byte[] LogoBytes
            {
                get
                {
                    byte[] bytes = null;
                    if (_logo != null)
                        try
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                _logo.Save(ms, Logo.RawFormat);
                                bytes = ms.ToArray();
                            }
                        }
                        catch
                        {
                            ;//accept nothing
                        }
                    return bytes;
                }
                set
                {
                    // Bytes that are not a readable image give a null logo.
                    if (value != null)
                    {
                        try
                        {
                            // the image keeps reading from this stream, so it stays open
                            MemoryStream ms = new MemoryStream(value);
                            Logo = Image.FromStream(ms);
                        }
                        catch
                        {
                            Logo = null;
                        }
                    }
                    else
                        Logo = null;
                }
            }
        }
    }
}
