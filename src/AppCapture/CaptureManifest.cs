/*
 * Defines XML-serializable data for an application capture: a manifest of input, install, output
 * and text settings, a result record with a status, and a fixup record tied to a Guid. The
 * manifest keeps two members out of the XML and carries them through surrogates: the logo image as
 * encoded bytes, and the replaceables dictionary as a list of key/value structs. The list and the
 * dictionary are separate stores, so the dictionary reflects a loaded list only after
 * SyncReplaceables runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.IO;

namespace AppCapture
{
	[Serializable()]
    [XmlRoot(Namespace = "http://www.vendor.example/schemas/capturemanifest")]
	public class CaptureManifest
	{
		private string _execution_profile_path;
		private string _input_file;
        private string _install_command;
        private string _install_wrkdir;
        private string _install_drive_letter;
		private string _output_folder;
		private string _output_filename;
		private string _welcome_text;
		private string _completion_text;
        private string _error_text;
		private string _result_file;
		private Image _logo;
        public string ExecutionProfilePath { get { return _execution_profile_path; } set { _execution_profile_path = value; } }
		public string InputFile { get { return _input_file; } set { _input_file = value; } }
        /// <summary>
        /// A null or empty command falls back to the input file in double quotes, so InputFile
        /// setup.exe yields "setup.exe" with the quotes. A null InputFile gives just two quote
        /// characters.
        /// </summary>
        public string InstallCommand { get { return string.IsNullOrEmpty(_install_command) ? '"' + InputFile + '"' : _install_command; } set { _install_command = value; } }
        /// <summary>
        /// Null reads back as an empty string, here and for InstallDriveLetter, so callers need no
        /// null check.
        /// </summary>
        public string InstallWrkDir { get { return _install_wrkdir == null ? String.Empty : _install_wrkdir; } set { _install_wrkdir = value; } }
        public string InstallDriveLetter { get { return _install_drive_letter == null ? String.Empty : _install_drive_letter; } set { _install_drive_letter = value; } }
		public string OutputFolder { get { return _output_folder; } set { _output_folder = value; } }
		public string OutputFilename { get { return _output_filename; } set { _output_filename = value; } }
		public string WelcomeText { get { return _welcome_text; } set { _welcome_text = value; } }
		public string CompletionText { get { return _completion_text; } set { _completion_text = value; } }
        public string ErrorText { get { return _error_text; } set { _error_text = value; } }
		public string ResultFile { get { return _result_file; } set { _result_file = value; } }
		[XmlIgnore()]
		public Image Logo { get { return _logo; } set { _logo = value; } }
		public byte[] LogoBytes
		{
			// Encodes the image in its own RawFormat. With no image, or if saving fails, the
			// result is null.
			get 
			{
				byte[] bytes = null;
				if (_logo != null)
				{
					try
					{
						using (MemoryStream m = new MemoryStream())
						{
							_logo.Save(m, Logo.RawFormat);
							bytes = m.ToArray();
						}
					}
					catch { }
				}
				return bytes; 
			}
			set 
			{
				// Clearing first means null or undecodable bytes leave Logo null rather than
				// keeping the earlier image.
				Logo = null;
				if (value != null)
				{
					try
					{
						MemoryStream m = new MemoryStream(value);
						Logo = Image.FromStream(m);
					}
					catch { }
				}
			}
		}
		private Dictionary<string, string> _replaceables = new Dictionary<string, string>();
        [XmlIgnore()]
        public Dictionary<string, string> Replaceables { get { return _replaceables; } set { _replaceables = value; } }

        private List<NamedValuePair<string, string>> _replaceables_list = new List<NamedValuePair<string, string>>();

        [Serializable()]
        public struct NamedValuePair<K, V>
        {
            private K _key;
            private V _value;
            public NamedValuePair(K key, V value) { _key = key; _value = value; }
            public K Key { get { return _key; } set { _key = value; } }
            public V Value { get { return _value; } set { _value = value; } }
        }

        public List<NamedValuePair<string, string>> ReplaceablesList 
        { 
            get 
            {
                // Each read rebuilds the list from the dictionary, discarding any list that was
                // assigned but not yet passed to SyncReplaceables.
                _replaceables_list = new List<NamedValuePair<string, string>>();
                foreach (KeyValuePair<string, string> kv in _replaceables)
                {
                    _replaceables_list.Add(new NamedValuePair<string, string>(kv.Key, kv.Value));
                }
                return _replaceables_list;
            } 
            set 
            {
                _replaceables_list = value;
            }
        }

        public void SyncReplaceables()
        {
            // Replaces the dictionary outright from the stored list. A duplicate key makes
            // Dictionary.Add throw ArgumentException, leaving a partly filled dictionary.
            _replaceables = new Dictionary<string, string>();
            foreach (NamedValuePair<string, string> nvp in _replaceables_list)
            {
                _replaceables.Add(nvp.Key, nvp.Value);
            }
        }

        private string _log_file;
        public string LogFile { get { return _log_file; } set { _log_file = value; } }
	}

    [Serializable()]
    [XmlRoot(Namespace = "http://www.vendor.example/schemas/captureresult")]
    public class CaptureResult
    {
        public enum StatusEnum { Pending, Running, Complete, Cancelled, Error }
        private string captureManifestPath;
        public string CaptureManifestPath { get { return captureManifestPath; } set { captureManifestPath = value; } }
        private StatusEnum status;
        public StatusEnum Status { get { return status; } set { status = value; } }
    }

    [Serializable()]
    [XmlRoot(Namespace = "http://www.vendor.example/schemas/capturefixup")]
    public struct ExportFixup
    {
        string _client_input_path;
        string _client_result_folder;
        Guid _guid;
        public Guid Guid { get { return _guid; } set { _guid = value; } }
        public string ClientResultFolder { get { return _client_result_folder; } set { _client_result_folder = value; } }
        public string ClientInputPath { get { return _client_input_path; } set { _client_input_path = value; } }
    }
}
