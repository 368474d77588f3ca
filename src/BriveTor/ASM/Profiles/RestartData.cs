/*
 * Keeps a restart snapshot of processing files as an XML document, with a journal file next to it
 * that records single field changes made between full saves. CreateRestartFile starts an empty
 * document. InsertRecord adds one Application element per record, building each child through
 * AddElement, and Save or CloseFile writes the document to disk. WriteJournalRecord appends
 * escaped key, field and value triples to the ".jnl" file. ReadRestartFile loads the XML, replays
 * those triples over the matching Application elements, saves the merged result and deletes the
 * journal. The document, its root element and the open journal writer are shared by these methods,
 * so InsertRecord relies on CreateRestartFile having set the root first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Import;
using System.Text.RegularExpressions;
using static TaskManager.Tasks.VMExecutionProfile;

namespace BriveTor.ASM.Profiles
{
    class RestartData
    {
        /// <summary>
        /// Set only by the parameterless constructor, to the same per-user path as the restart
        /// file, so it stays null when the filename constructor is used.
        /// </summary>
        private string _defaultRestartFileName = null;
        /// <summary>
        /// Path that Save writes to; the journal always lives at this path plus ".jnl".
        /// </summary>
        private string _restartFileName = null;
        /// <summary>
        /// In-memory document, replaced by CreateRestartFile, ReadRestartFile and RemoveAllNodes.
        /// </summary>
        private XmlDocument _xml_doc = null;
        /// <summary>
        /// Element that InsertRecord appends Application records under; only CreateRestartFile
        /// assigns it, and ReadRestartFile leaves it unchanged.
        /// </summary>
        private XmlElement _root_elem = null;
        /// <summary>
        /// Journal writer, opened on the first WriteJournalRecord call and kept open across calls;
        /// CreateRestartFile and ReadRestartFile close it.
        /// </summary>
        private StreamWriter _journal;

        public string RestartFileName { get { return _restartFileName; } }
        public string DefaultRestartFileName { get { return _defaultRestartFileName; } }

        public RestartData() 
        {
            try
            {
                // In a new object this field is still null, so the block runs.
                if (_restartFileName == null)
                {
                    // The name has the form BriveTor_<Username>_RestoreData.xml inside the user's
                    // temp location; RemoveAllNodes rebuilds the same string to recognise this
                    // default file.
                    _restartFileName = Path.Combine(UserProfile.Instance.FilesTempLocation, string.Format(@"BriveTor_{0}_RestoreData.xml", UserProfile.Instance.Username));

                    // Creating the folder here lets a later Save open the file with
                    // FileMode.Create without failing on a missing directory.
                    if (!Directory.Exists(UserProfile.Instance.FilesTempLocation.ToString()))
                    {
                        Directory.CreateDirectory(UserProfile.Instance.FilesTempLocation.ToString());
                    }
                    _defaultRestartFileName = _restartFileName;
                }
               
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, which can leave both file names null, but the
                // document below is still created.
                Logger.Exception(@"RestartData.cs", ex);
            }

            _xml_doc = new XmlDocument();
        }
        /// <summary>
        /// Only records the name; no document exists until CreateRestartFile or ReadRestartFile
        /// builds one.
        /// </summary>
        public RestartData(string filename)
        {
            _restartFileName = filename;
        }

        public bool CreateRestartFile(string filename)
        {
            try
            {                
                _restartFileName = filename;
                _xml_doc = new XmlDocument();
                _root_elem = _xml_doc.CreateElement(@"RestartXMLData");
                
   
                // The root becomes the document element, and every later InsertRecord call appends
                // its Application element under it.
                _xml_doc.AppendChild(_root_elem);

                // The writer is closed before the journal is deleted so the file is not held open,
                // and the next WriteJournalRecord opens a fresh one.
                if (_journal != null)
                {
                    _journal.Close();
                    _journal.Dispose();
                    _journal = null;
                }

                // Removing a leftover journal keeps ReadRestartFile from replaying old edits on
                // top of the new snapshot.
                if (File.Exists(filename + ".jnl"))
                {
                    File.Delete(filename + ".jnl");
                }
            }
            catch (SystemException ex)
            {
                Logger.Exception(@"RestartData.cs", ex);
                return false;
            }
            // Nothing is written to disk yet; that happens in Save.
            return true;
        }

        public bool InsertRecord(ProcessingFile CurrentRecord, String tabType)
        {

            // Nothing here catches exceptions, so a null property that is converted with ToString
            // throws a NullReferenceException to the caller. The record stays in memory until
            // Save.
            XmlElement app_elem = (XmlElement)AddElement(_root_elem, @"Application", @"");
            AddElement(app_elem, @"App_name", CurrentRecord.FileName.ToString());
            AddElement(app_elem, @"Status", CurrentRecord.Status.ToString());
            AddElement(app_elem, @"Progress", CurrentRecord.ProgressInfo.PartsDone.ToString());
            // A record with no result is stored as "False".
            AddElement(app_elem, @"Warnings", (CurrentRecord.Result == null) ? @"False" : CurrentRecord.Result.Warnings.ToString());
            AddElement(app_elem, @"Ticked", CurrentRecord.Selected.ToString());
            AddElement(app_elem, @"Path", CurrentRecord.FileFullName.ToString());
            AddElement(app_elem, @"Tab", tabType.ToString());
            AddElement(app_elem, @"Full_log", CurrentRecord.LogFileFullName.ToString());
            AddElement(app_elem, @"Group_name", CurrentRecord.SelectedGroupText.ToString());
            // Group ids are joined with a comma separator through the IEnumerableToString
            // extension.
            AddElement(app_elem, @"Group_id", CurrentRecord.SelectedGroupIds.IEnumerableToString<int>(@","));
            // The Guid is the key that journal records use; ReadRestartFile matches on it first
            // and falls back to App_name.
            AddElement(app_elem, @"Guid", CurrentRecord.GuidIdentifier);
            AddElement(app_elem, @"Install_command", CurrentRecord.InstallCommand);
            AddElement(app_elem, @"Install_wrkdir", CurrentRecord.InstallWrkDir);
            AddElement(app_elem, @"Install_driveletter", CurrentRecord.InstallDriveLetter);
            AddElement(app_elem, @"Import_manifest", CurrentRecord.ImportManifestFileName);
            // Installation_id is written only when present, so readers cannot rely on the element
            // existing.
            if (CurrentRecord.InstallationId != null)
            {
                AddElement(app_elem, @"Installation_id", CurrentRecord.InstallationId.ToString());
            }

            // With no transforms, one empty pair is still written, so every Application has at
            // least one Transforms element. Otherwise there is one sibling Transforms element per
            // pair, for example three pairs give three.
            if (CurrentRecord.Transforms.Count == 0)
            {
                XmlElement transforms_elem = (XmlElement)AddElement(app_elem, @"Transforms", @"");
                AddElement(transforms_elem, @"first", @"");
                AddElement(transforms_elem, @"second", @"");
            }
            else
            {
                for (int i = 0; i < CurrentRecord.Transforms.Count; i++)
                {
                    XmlElement transforms_elem = (XmlElement)AddElement(app_elem, @"Transforms", @"");
                    AddElement(transforms_elem, @"first", CurrentRecord.Transforms[i].first.ToString());
                    AddElement(transforms_elem, @"second", CurrentRecord.Transforms[i].second.ToString());
                }
            }

            // Only the "NonMsiRow" tab type stores the real execution profile; any other value
            // gets the empty skeleton from InsertBlankRecord.
            if (tabType == @"NonMsiRow")
            {
                XmlElement install_capture_elem = (XmlElement)AddElement(app_elem, @"InstallCapture", @"");
                AddElement(install_capture_elem, @"CaptureName", CurrentRecord.ExecutionProfileName.ToString());

                
                // The serializer's own root element is discarded. Only its children are appended
                // into InstallCapture after CaptureName, by reparsing the combined InnerXml.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(SerializableProfileReplaceable[]));
                StringWriter textWriter = new StringWriter();
                xmlSerializer.Serialize(textWriter, CurrentRecord.ExecutionProfile.SerializedProfileReplaceables);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(textWriter.ToString());
                install_capture_elem.InnerXml += xmlDoc.DocumentElement.InnerXml;

                // Each command becomes one CommandElements element holding one Elements child per
                // element. Null names, script paths and values are stored as empty strings.
                for (int i = 0; i < CurrentRecord.ExecutionProfile.Commands.Count; i++)
                {
                    XmlElement commandElements_elem = (XmlElement)AddElement(install_capture_elem, @"CommandElements", @"");
                    AddElement(commandElements_elem, @"CEName", CurrentRecord.ExecutionProfile.Commands[i].Name == null ? @"" : CurrentRecord.ExecutionProfile.Commands[i].Name.ToString());
                    AddElement(commandElements_elem, @"CEFailOnUnexpectedExitCode", CurrentRecord.ExecutionProfile.Commands[i].FailOnUnexpectedExitCode.ToString());
                    AddElement(commandElements_elem, @"WaitType", CurrentRecord.ExecutionProfile.Commands[i].WaitType.ToString());
                    AddElement(commandElements_elem, @"CaptureOutput", CurrentRecord.ExecutionProfile.Commands[i].CaptureOutput.ToString());
                    AddElement(commandElements_elem, @"ShowWindowFlags", CurrentRecord.ExecutionProfile.Commands[i].ShowWindowFlags.ToString());
                    AddElement(commandElements_elem, @"ExpectedExitCode", CurrentRecord.ExecutionProfile.Commands[i].ExpectedExitCode.ToString());

                    for (int j = 0; j < CurrentRecord.ExecutionProfile.Commands[i].Elements.Count; j++)
                    {
                        XmlElement elements_elem = (XmlElement)AddElement(commandElements_elem, @"Elements", @"");
                        AddElement(elements_elem, @"Name", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].Name == null ? @"" : CurrentRecord.ExecutionProfile.Commands[i].Elements[j].Name.ToString());
                        AddElement(elements_elem, @"PrefixSpace", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].PrefixSpace.ToString());
                        AddElement(elements_elem, @"Quote", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].Quote.ToString());
                        AddElement(elements_elem, @"ReplaceableType", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].ReplaceableType.ToString());
                        AddElement(elements_elem, @"ScriptFilePath", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].ScriptFilePath == null ? @"" : CurrentRecord.ExecutionProfile.Commands[i].Elements[j].ScriptFilePath.ToString());
                        AddElement(elements_elem, @"Value", CurrentRecord.ExecutionProfile.Commands[i].Elements[j].Value == null ? @"" : CurrentRecord.ExecutionProfile.Commands[i].Elements[j].Value.ToString());
                    }
                }
                // The top-level exit code is copied from the first command, so this branch needs
                // at least one command in the list.
                AddElement(install_capture_elem, @"ExpectedExitCode", CurrentRecord.ExecutionProfile.Commands[0].ExpectedExitCode.ToString());
                AddElement(install_capture_elem, @"Manual", CurrentRecord.ExecutionProfile.Manual.ToString());
                AddElement(install_capture_elem, @"Name", CurrentRecord.ExecutionProfile.Name.ToString());
                AddElement(install_capture_elem, @"SetOutputFileToInputFile", CurrentRecord.ExecutionProfile.SetOutputFileToInputFile.ToString());
                AddElement(install_capture_elem, @"Version", CurrentRecord.ExecutionProfile.Version.ToString());
            }
            else
            {
                InsertBlankRecord(app_elem); 
            }
            
            return true;
        }
        
        /// <summary>
        /// Elements are created from the current document, so one must exist. InnerText stores the
        /// data as escaped text. With a null parent the element becomes the document element, and
        /// XmlDocument allows only one of those.
        /// </summary>
        private XmlElement AddElement(XmlElement parent, string element_name, string data)
        {
            XmlElement elem = _xml_doc.CreateElement(element_name);
            elem.InnerText = data;

            if (parent != null)
            {
                parent.AppendChild(elem);
            }
            else
            {
                _xml_doc.AppendChild(elem);
            }

            return elem;
        }

        /// <summary>
        /// Writes the same InstallCapture shape with empty values so that every Application has
        /// comparable children. It also adds UnadornedName and QuickEditElements entries, which the
        /// NonMsiRow branch does not write.
        /// </summary>
        private void InsertBlankRecord(XmlElement app_elem)
        {
            XmlElement install_capture_elem = (XmlElement)AddElement(app_elem, @"InstallCapture", @"");
            AddElement(install_capture_elem, @"CaptureName", @"");

            XmlElement commandElements_elem = (XmlElement)AddElement(install_capture_elem, @"CommandElements", @"");
            AddElement(commandElements_elem, @"CEName", @"");
            AddElement(commandElements_elem, @"CEFailOnUnexpectedExitCode", @"");
            AddElement(commandElements_elem, @"WaitType", @"");
            AddElement(commandElements_elem, @"CaptureOutput", @"");
            AddElement(commandElements_elem, @"ShowWindowFlags", @"");
            AddElement(commandElements_elem, @"ExpectedExitCode", @"");

            XmlElement elements_elem = (XmlElement)AddElement(commandElements_elem, @"Elements", @"");
            AddElement(elements_elem, @"Name", @"");
            AddElement(elements_elem, @"PrefixSpace", @"");
            AddElement(elements_elem, @"Quote", @"");
            AddElement(elements_elem, @"ReplaceableType", @"");
            AddElement(elements_elem, @"ScriptFilePath", @"");
            AddElement(elements_elem, @"UnadornedName", @"");
            AddElement(elements_elem, @"Value", @"");

            XmlElement quickEditElements_elem = (XmlElement)AddElement(install_capture_elem, @"QuickEditElements", @"");
            AddElement(quickEditElements_elem, @"QEPName", @"");
            AddElement(quickEditElements_elem, @"QEPPrefixSpace", @"");
            AddElement(quickEditElements_elem, @"QEPQuote", @"");
            AddElement(quickEditElements_elem, @"QEPReplaceableType", @"");
            AddElement(quickEditElements_elem, @"QEPScriptFilePath", @"");
            AddElement(quickEditElements_elem, @"QEPUnadornedName", @"");
            AddElement(quickEditElements_elem, @"QEPValue", @"");

            AddElement(install_capture_elem, @"ExpectedExitCode", @"");
            AddElement(install_capture_elem, @"Manual", @"");
            AddElement(install_capture_elem, @"Name", @"");
            AddElement(install_capture_elem, @"SetOutputFileToInputFile", @"");
        }
        /// <summary>
        /// Only saves the document; an open journal writer stays open.
        /// </summary>
        public bool CloseFile()
        {
            return Save();
        }

        
        /// <summary>
        /// Load throws on a missing or malformed file, and nothing here catches it. The method
        /// returns the merged document as an XML string.
        /// </summary>
        public string ReadRestartFile(String file_name)
        {
            if (_journal != null)
            {
                _journal.Close();
                _journal.Dispose();
                _journal = null;
            }

            _xml_doc = new XmlDocument();
            _xml_doc.Load(file_name);

            string journalFilename = file_name + ".jnl";
            if (File.Exists(journalFilename))
            {
                //Read the journal and merge it in
                Dictionary<string, Dictionary<string, string>> key_values = new Dictionary<string, Dictionary<string, string>>();
                using (StreamReader journal = new StreamReader(journalFilename))
                {
                    // Each journal line is expected as three double-quoted fields separated by
                    // commas, for example "g1","Status","Done", with the escaping from
                    // JournalEscape inside each field.
                    Regex journalRecordParse = new Regex(@"^""(.*)"",""(.*)"",""(.*)""$");

                    while (!journal.EndOfStream)
                    {
                        Match record = journalRecordParse.Match(journal.ReadLine());
                        if (record.Groups.Count == 4)
                        {
                            string app_name = JournalUnescape(record.Groups[1].Value);
                            string field = JournalUnescape(record.Groups[2].Value);
                            string value = JournalUnescape(record.Groups[3].Value);

                            Dictionary<string, string> app_values = null;
                            if (!key_values.TryGetValue(app_name, out app_values))
                            {
                                // The first record for a key creates that key's field map.
                                app_values = key_values[app_name] = new Dictionary<string, string>();
                            }
                            // A later record for the same key and field overwrites an earlier one,
                            // so the last written value wins.
                            app_values[field] = value;
                        }
                    }

                    journal.Close();

                    // Values keyed by the Guid text take precedence, and App_name is tried only
                    // when the Guid has no entry. Each field name is used as an XPath relative to
                    // the Application element, so "Status" selects its Status child; fields with
                    // no matching child are ignored.
                    foreach (object o in _xml_doc.SelectNodes(@"//Application"))
                    {
                        XmlElement app = o as XmlElement;
                        if (app != null)
                        {
                            XmlNode guidNode = app.SelectSingleNode(@"Guid");
                            XmlNode nameNode = app.SelectSingleNode(@"App_name");

                            if ((guidNode != null && !string.IsNullOrEmpty(guidNode.InnerText)) || (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText)))
                            {
                                Dictionary<string, string> values;
                                if (guidNode != null && key_values.TryGetValue(guidNode.InnerText, out values))
                                {
                                    foreach (string field in values.Keys)
                                    {
                                        XmlNode fieldNode = app.SelectSingleNode(field);
                                        if (fieldNode != null)
                                        {
                                            // The value is assigned as InnerXml, so it is parsed
                                            // as markup and must be well-formed when it contains
                                            // "<" or "&".
                                            fieldNode.InnerXml = values[field];
                                        }
                                    }
                                } 
                                else if (nameNode != null && key_values.TryGetValue(nameNode.InnerText, out values))
                                {
                                    foreach (string field in values.Keys)
                                    {
                                        XmlNode fieldNode = app.SelectSingleNode(field);
                                        if (fieldNode != null)
                                        {
                                            fieldNode.InnerXml = values[field];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Saving the merged document and then deleting the journal means the journal is
                // replayed only once. Save writes to RestartFileName, which need not equal
                // file_name, and any exception here is ignored.
                try
                {
                    Save();
                    File.Delete(journalFilename);
                }
                catch (SystemException)
                {
                }
            }

            return _xml_doc.OuterXml;
        }
        
        /// <summary>
        /// The document is reset only when the current file is the default per-user path; for any
        /// other path nothing changes and true is returned. Nothing is saved, and the new document
        /// has no root element.
        /// </summary>
        public bool RemoveAllNodes()
        {
            try
            {
                if (RestartFileName.Equals(Path.Combine(UserProfile.Instance.FilesTempLocation, string.Format(@"BriveTor_{0}_RestoreData.xml", UserProfile.Instance.Username)).ToString()))
                {
                    _xml_doc = null;
                    _xml_doc = new XmlDocument();
                }

            }
            catch (SystemException ex)
            {
                Logger.Exception(@"RestartData.cs", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first Application anywhere below the root whose App_name text equals the
        /// argument, removes it and saves. If no record matches, RemoveChild receives null and
        /// throws; the exception is caught, logged and reported as false.
        /// </summary>
        public bool RemoveNode(string application)
        {
            try
            {
                XmlNode nodeToBeRemoved = null;
                XmlElement root = _xml_doc.DocumentElement;
                foreach (XmlNode candidate in root.SelectNodes(@"descendant::Application"))
                {
                    XmlNode nameNode = candidate.SelectSingleNode(@"App_name");
                    if (nameNode != null && nameNode.InnerText == application)
                    {
                        nodeToBeRemoved = candidate;
                        break;
                    }
                }
                // RemoveChild accepts only a direct child of the root, which is where InsertRecord
                // places Application elements.
                root.RemoveChild(nodeToBeRemoved);
                Save();

            }
            catch (SystemException ex)
            {
                Logger.Exception(@"RestartData.cs", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Backslashes are doubled first so that the backslashes added afterwards are not doubled
        /// again; for example a"b\c becomes a\"b\\c. Escaping CR and LF keeps each record on one
        /// line for ReadLine.
        /// </summary>
        string JournalEscape(string s)
        {
            return s.Replace(@"\", @"\\").Replace(@"""", @"\""").Replace("\n", @"\n").Replace("\r", @"\r");
        }

        /// <summary>
        /// Reverses JournalEscape in a single left-to-right pass, so \\n becomes a backslash
        /// followed by n rather than a newline. For example a\"b\\c becomes a"b\c again.
        /// </summary>
        string JournalUnescape(string s)
        {
            return Regex.Replace(s, @"\\([\\""rn])", m => m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
        }

        /// <summary>
        /// Records are keyed by the file's GuidIdentifier, which ReadRestartFile matches against
        /// each Application's Guid.
        /// </summary>
        public bool WriteJournalRecord(ProcessingFile file, string field, string value)
        {
            try
            {
                if (_journal == null)
                {
                    // File.CreateText truncates any existing journal, but because the writer is
                    // kept open, only the first record after CreateRestartFile, ReadRestartFile or
                    // construction starts a new file.
                    _journal = File.CreateText(RestartFileName + ".jnl");
                }

                string journalRecord = string.Format(@"""{0}"",""{1}"",""{2}""", JournalEscape(file.GuidIdentifier), JournalEscape(field), JournalEscape(value));
                _journal.WriteLine(journalRecord);
                // Flushing after each line puts the record on disk immediately, so it survives a
                // crash before the next full Save.
                _journal.Flush();
            }
            catch (SystemException ex)
            {
                Logger.Exception(@"RestartData.cs", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. Every exception, including one from a null
        /// document or file name, is logged and turned into a false result.
        /// </summary>
        public bool Save()
        {
            try
            {
                using (FileStream restartFile = new FileStream(RestartFileName, FileMode.Create, FileAccess.Write))
                {
                    _xml_doc.Save(restartFile);
                    restartFile.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(@"RestartData.cs", ex);
                return false;
            }
            return true;
        }
    }
}
