/*
 * Finds executables in the selected applications that call any of a set of privileged Windows
 * APIs, plus a second fixed list of three handler and device APIs. Files that already request
 * administrator rights in a manifest, or that look like installers, are dropped; the rest are
 * reported per application with the APIs they call. For files with no manifest at all, it builds a
 * fix: an elevation manifest packed into a one-file cabinet, plus insert records for the cabinet
 * bytes and the Media and File tables. FileSequenceMaintainer supplies per-application sequence
 * and disk numbers, read once from msi_media and then counted up in memory, and
 * ProcessApplications recreates it at the start of every run.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Mischel.CabDotNet;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Rule module: ProcessApplications collects, filters and reports files, and generate_fixes
    /// builds the modifications for each file that lacks a manifest.
    /// </summary>
    class W2K8R2_UAC_015b : RulePropertiesImplementation
    {
        /// <summary>
        /// Added to each counter value, so e.g. a stored maximum LastSequence of 7 gives 8 + 100 =
        /// 108 for the first new cabinet.
        /// </summary>
        private const int LASTSEQUENCE_OFFSET = 100;

        /// <summary>
        /// Per-transaction cache of the next Media LastSequence and DiskId for each application, so
        /// several fixes in one run get distinct numbers without querying again.
        /// </summary>
        private class FileSequenceMaintainer
        {
            Transaction _tran;
            System.Collections.Generic.Dictionary<int, int> _app_sequences = new System.Collections.Generic.Dictionary<int, int>();
            System.Collections.Generic.Dictionary<int, int> _app_diskids = new System.Collections.Generic.Dictionary<int, int>();

            public FileSequenceMaintainer(Transaction tran)
            {
                this._tran = tran;
            }

            /// <summary>
            /// On the first call for an application, whichever of the two methods comes first, both
            /// counters are seeded from MAX(lastsequence) and MAX(diskid); later calls only
            /// increment. Example: maxima 7 and 2 give 8 then 9 here, and 3 then 4 from
            /// GetNextDiskId.
            /// </summary>
            public int GetNextFileSequence(int transient_app_id)
            {
                SequenceView[] rows;
                if (!_app_sequences.ContainsKey(transient_app_id))
                {
                    //try to get the maximum sequence in the database
                    rows = SequenceView.RetrieveMaxSequence(_tran, transient_app_id);

                    // Anything but exactly one row, or a NULL aggregate when the application has
                    // no media rows, seeds the counter at 0, so the first value returned is 1.
                    if (rows.Length != 1 || !rows[0]._max_sequence.HasValue)
                    {
                        _app_sequences[transient_app_id] = 0;
                    }
                    else
                    {
                        _app_sequences[transient_app_id] = rows[0]._max_sequence.Value;
                    }
                    if (rows.Length != 1 || !rows[0]._max_diskid.HasValue)
                    {
                        _app_diskids[transient_app_id] = 0;
                    }
                    else
                    {
                        _app_diskids[transient_app_id] = rows[0]._max_diskid.Value;
                    }
                }

                // increment and return-------
                return ++_app_sequences[transient_app_id];
            }

            /// <summary>
            /// Same seeding as GetNextFileSequence; the key's presence in _app_sequences stands for
            /// both dictionaries, because both are filled together.
            /// </summary>
            public int GetNextDiskId(int transient_app_id)
            {
                SequenceView[] rows;
                if (!_app_sequences.ContainsKey(transient_app_id))
                {
                    //try to get the maximum sequence in the database
                    rows = SequenceView.RetrieveMaxSequence(_tran, transient_app_id);

                    if (rows.Length != 1 || !rows[0]._max_sequence.HasValue)
                    {
                        _app_sequences[transient_app_id] = 0;
                    }
                    else
                    {
                        _app_sequences[transient_app_id] = rows[0]._max_sequence.Value;
                    }
                    if (rows.Length != 1 || !rows[0]._max_diskid.HasValue)
                    {
                        _app_diskids[transient_app_id] = 0;
                    }
                    else
                    {
                        _app_diskids[transient_app_id] = rows[0]._max_diskid.Value;
                    }
                }

                // increment and return-------
                return ++_app_diskids[transient_app_id];
            }
        }

        /// <summary>
        /// Assigned at the start of every ProcessApplications call and read by generate_fixes,
        /// which depends on that order.
        /// </summary>
        private FileSequenceMaintainer _file_sequence_maintainer;


        public W2K8R2_UAC_015b(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// The Windows the elevation manifest names (the modules that take this rule for their Windows name theirs).
        /// </summary>
        protected virtual string ManifestWindows
        {
            // The value is inserted into the manifest's description element; overriding it changes
            // only that text.
            get { return "Windows Server 2008 R2"; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A fresh maintainer drops counters from any earlier run, since those were seeded from
            // the database state at that time.
            _file_sequence_maintainer = new FileSequenceMaintainer(tran);
            // Singleline lets ".*" span lines, so a requestedExecutionLevel element with
            // level=requireAdministrator, quoted with either mark or unquoted, counts as already
            // elevating wherever it sits in the manifest text.
            Regex manifest_regex = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            Regex installer_regex = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);
            // Looser than installer_regex: it has no "patch" and needs no ".exe" ending; it is
            // applied to product and original names.
            Regex installer_regex2 = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);
            Match m1, m2, m3, m4, m5, m6;

            // Each name here is expanded to its plain, W and A forms when the query is built.
            string[] apis = new string[] { 
                "AbortSystemShutdown", 
                "CreateProcessAsUser", 
                "DebugActiveProcess", 
                "InitiateSystemShutdown", 
                "InitiateSystemShutdownEx", 
                "LookupPrivilegeDisplayName", 
                "MQSetQueueSecurity", 
                "SHCreateProcessAsUser",
                "SetDateTime",
                "SetFileValidData",
                "SetLocalTime",
                "SetProcessWorkingSetSizeEx", 
                "SetSystemTime", 
                "SetSystemTimeAdjustment"
 
            };

            UACFilesCallingApisView2[] rows = UACFilesCallingApisView2.RetrieveUACFiles(tran, caller, apis);

            // A null result ends the rule; an empty array writes nothing.
            if (rows == null)
            {
                return;
            }

            if (rows.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;


                //----------prepare fields for the fixable microcells--------------
                CellFields fix_cell_fields = new CellFields();
                fix_cell_fields.Add("filename");
                fix_cell_fields.Add("target_path");
                fix_cell_fields.Add("version");
                fix_cell_fields.Add("version_number", ValueTypeEnum.Int64);
                fix_cell_fields.Add("admin_functions");

                PrepareMicroCellFieldsForFixes(fix_cell_fields);

                Microcell microcell = new Microcell(fix_cell_fields);
                //-----------------------------------------------------------
                SortedList<int, SortedList<string, List<UACFilesCallingApisView2>>> app_to_rows =
                    new SortedList<int, SortedList<string, List<UACFilesCallingApisView2>>>();
                // Maps application id to file key to rows, where each row of one file is one
                // called API; SortedList keeps applications and files in ascending order for the
                // report.
                SortedList<string, List<UACFilesCallingApisView2>> temp_dic;
                string manifest;
                foreach (UACFilesCallingApisView2 row in rows)
                {
                    // Manifest text is the stored internal manifest if present; otherwise the
                    // external manifest bytes (normal column first, then the large one) are parsed
                    // as XML. A parse failure leaves it empty, so such files are treated as having
                    // no manifest.
                    manifest = "";
                    if (row._internal_manifest != null) manifest = row._internal_manifest;
                    else
                    {
                        //Try to find the embedded manifest in the file if it was stored in the database
                        byte[] binary = row._external_manifest_binary;
                        if (binary == null) binary = row._external_manifest_large_binary;
                        if (binary != null)
                        {
                            XmlDocument manifest_xml = new XmlDocument();
                            try
                            {
                                manifest_xml.Load(new MemoryStream(binary));
                                manifest = manifest_xml.OuterXml;
                            }
                            catch
                            {
                                //Could not carry on with the normal text matching process or it is considered a problem
                            }
                        }
                    }

                    // A row is kept only if none of the six patterns match. Null fields are tested
                    // as empty strings, except _long_filename, which must be non-null here.
                    m1 = manifest_regex.Match(manifest == null ? "" : manifest);
                    m2 = installer_regex.Match(row._long_filename);
                    m3 = installer_regex.Match(row._description == null ? "" : row._description);
                    m4 = installer_regex.Match(row._internal == null ? "" : row._internal);
                    m5 = installer_regex2.Match(row._product_name == null ? "" : row._product_name);
                    m6 = installer_regex2.Match(row._original_name == null ? "" : row._original_name);

                    //Only files without an elevating manifest that do not look like installers
                    if (!m1.Success && !m2.Success && !m3.Success && !m4.Success && !m5.Success && !m6.Success)
                    {
                        // _application_id and _file_key must be non-null to serve as keys.
                        if (!app_to_rows.ContainsKey(row._application_id.Value)) app_to_rows.Add(row._application_id.Value, new SortedList<string, List<UACFilesCallingApisView2>>(StringComparer.InvariantCulture));
                        temp_dic = app_to_rows[row._application_id.Value];
                        if (!temp_dic.ContainsKey(row._file_key)) temp_dic.Add(row._file_key, new List<UACFilesCallingApisView2>());
                        temp_dic[row._file_key].Add(row);
                        // The resolved text is written back so the fix decision below also sees
                        // external manifests: a file whose external manifest parsed is still
                        // reported but gets no fix.
                        row._internal_manifest = manifest;
                    }
                }

                // One cell is reused for all applications: it is filled, written with SetCell,
                // then recycled and given the RAG value again.
                cell = new Cell(cell_fields);
                cell.RAG = rag;
                foreach (KeyValuePair<int, SortedList<string, List<UACFilesCallingApisView2>>> app_to_rows_pair in app_to_rows)
                {
                    int transient_app_id = app_to_rows_pair.Key;
                    foreach (KeyValuePair<string, List<UACFilesCallingApisView2>> file_to_rows in app_to_rows_pair.Value)
                    {
                        // Joins the API names of all rows of one file with newlines and no
                        // trailing newline, e.g. "SetLocalTimeW" and "SetSystemTime" become two
                        // lines.
                        string apis_desc = null;
                        foreach (UACFilesCallingApisView2 row in file_to_rows.Value)
                        {
                            if (apis_desc != null) apis_desc += Environment.NewLine;
                            apis_desc += row._fname;
                        }


                        //Microcell assign
                        microcell["filename"] = file_to_rows.Value[0]._long_filename;
                        microcell["target_path"] = file_to_rows.Value[0]._target_path;
                        microcell["version"] = file_to_rows.Value[0]._version;
                        microcell["version_number"] = file_to_rows.Value[0]._version_number;
                        microcell["admin_functions"] = apis_desc;

                        //-------generate the manifest with the new ids----
                        //only if there is no existing manifest is there a need to auto generate a fix
                        if (String.IsNullOrEmpty(file_to_rows.Value[0]._internal_manifest))
                        {
                            StoreFixes(microcell, generate_fixes(file_to_rows.Value[0]));
                        }
                        cell.Add(microcell);
                    }

                    caller.Report.SetCell(tran, transient_app_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                    cell.Recycle();
                    cell.RAG = rag;
                }
            }
        }

        /// <summary>
        /// Builds three insert modifications for one file: the cabinet bytes, a Media row naming
        /// the cabinet, and a File row for the manifest. Each call consumes one sequence number and
        /// one disk id for the row's application.
        /// </summary>
        private List<BriveTor.MSI.Modification> generate_fixes(UACFilesCallingApisView2 row)
        {
            //-----create the manifest file------
            string manifest_file = Path.GetTempFileName();
            //---------------------------------------------------
            //----------parameters required to create the moad----
            byte[] cab_data = null;
            // Both numbers get the offset. The File record's Sequence equals the Media row's
            // LastSequence, which ties the manifest file to the new cabinet.
            int? sequence_no = _file_sequence_maintainer.GetNextFileSequence(row._application_id.Value) + LASTSEQUENCE_OFFSET;
            int? disk_id = _file_sequence_maintainer.GetNextDiskId(row._application_id.Value) + LASTSEQUENCE_OFFSET;
            // The file key is a fixed prefix plus the sequence number, e.g. ending ".108"; the
            // same key names the file inside the cabinet.
            string file_key = "LanroNia.Elevate." + sequence_no.ToString();
            int manifest_length = 0;
            //---------------------------------------------------
            //--------------create the file for AD------------
            try
            {
                // An empty long filename is replaced by a fixed prefix and a new GUID, but only in
                // the manifest identity; the File record below still uses _long_filename as it is.
                string filename = string.IsNullOrEmpty(row._long_filename) ? ("LanroNia.Unknown." + Guid.NewGuid().ToString()) : (row._long_filename);
                string version = string.IsNullOrEmpty(row._version) ? "1.0.0.0" : row._version;
                // The manifest requests requireAdministrator with uiAccess false for an x86 win32
                // identity built from the version and name above.
                string manifest = @"<?xml version=""1.0"" encoding=""utf-8"" standalone=""yes""?>
<assembly xmlns=""urn:schemas-microsoft-com:asm.v1"" manifestVersion=""1.0"">
	<assemblyIdentity version=""" + version + @"""
	   processorArchitecture=""X86""
	   name=""" + filename + @"""
	   type=""win32""/>

	<description>This manifest was produced by LanroNia to elevate the exe on " + ManifestWindows + @"</description>
	<!-- Identify the application security requirements. -->
	<trustInfo xmlns=""urn:schemas-microsoft-com:asm.v3"">
		<security>
			<requestedPrivileges>
				<requestedExecutionLevel
				  level=""requireAdministrator""
				  uiAccess=""false""/>
			</requestedPrivileges>
		</security>
	</trustInfo>
</assembly>";

                // The byte count, not the character count, becomes FileSize in the File record.
                byte[] manifest_data = UTF8Encoding.UTF8.GetBytes(manifest);
                File.WriteAllBytes(manifest_file, manifest_data);
                manifest_length = manifest_data.Length;
                //----------------------------------------------------
                //---------------create a cab containing the manifest-----
                string cab_file = Path.GetTempFileName();
                try
                {
                    // The compressor writes the cabinet into the temp file's folder under the temp
                    // file's name. The manifest is stored under file_key with MSZip compression,
                    // and the folder and cabinet are flushed before the bytes are read back.
                    using (CabCompressor compressor = new CabCompressor())
                    {
                        init_cab_properties(compressor, Path.GetDirectoryName(cab_file) + "\\", Path.GetFileName(cab_file));
                        compressor.UserData = new object();
                        compressor.AddFile(manifest_file, file_key, false, FciCompression.MSZip);
                        compressor.FlushFolder();
                        compressor.FlushCabinet();
                    }
                    //-----read the cab data from the disk-----
                    cab_data = File.ReadAllBytes(cab_file);
                }
                finally
                {
                    // Delete failures are swallowed, so cleanup cannot replace the result or an
                    // exception already in flight; the outer finally does the same for the
                    // manifest file.
                    try
                    {
                        File.Delete(cab_file);
                    }
                    catch
                    { }
                }
                //---------------------------------------------------------
            }
            finally
            {
                try
                {
                    File.Delete(manifest_file);
                }
                catch
                { }
            }
            //------------------------------------------------

            List<BriveTor.MSI.Modification> modifications = new List<BriveTor.MSI.Modification>();

            //-----Generate modifications----------
            // Cabinet name
            string seq = sequence_no.ToString();
            // Keeps as many leading letters of the fixed eight-letter word as leave room for the
            // sequence digits, so the stem stays eight characters. Sequence 108 keeps the first
            // five letters and then "108.cab"; eight or more digits drop the word entirely.
            string cab_file_name = "AppTitud".Remove(8 - Math.Min(8, seq.Length)) + seq + ".cab";

            uint column_index = 0;
            BriveTor.MSI.Record new_record = new BriveTor.MSI.Record(2);
            new_record.SetField(column_index++, cab_file_name);
            new_record.SetField(column_index++, cab_data);

            // The first modification has an empty query and a two-field record of cabinet name and
            // bytes, under the same name the Media row uses.
            BriveTor.MSI.Modification mod = new BriveTor.MSI.Modification("", null, BriveTor.MSI.Modification.TypeEnum.Insert, new_record);
            modifications.Add(mod);


            // Media Record------------
            column_index = 0;
            // Field order follows the Media table columns DiskId, LastSequence, DiskPrompt,
            // Cabinet, VolumeLabel, Source.
            new_record = new BriveTor.MSI.Record(6);
            new_record.SetField(column_index++, disk_id);
            new_record.SetField(column_index++, sequence_no);
            new_record.SetField(column_index++, (string)null); //case
            new_record.SetField(column_index++, cab_file_name);
            new_record.SetField(column_index++, (string)null); //volumelabel
            new_record.SetField(column_index++, (string)null); // source

            mod = new BriveTor.MSI.Modification("SELECT * FROM `Media`", null, BriveTor.MSI.Modification.TypeEnum.Insert, new_record);
            modifications.Add(mod);

            //File Record--------------
            column_index = 0;
            // Field order follows the File table columns File, Component_, FileName, FileSize,
            // Version, Language, Attributes, Sequence.
            new_record = new BriveTor.MSI.Record(8);
            new_record.SetField(column_index++, file_key);
            new_record.SetField(column_index++, row._component);
            // FileName is written in short|long form, e.g. "tool.exe" gives
            // "tool.exe|tool.exe.manifest". The short part is just the first eight characters, not
            // an 8.3 conversion, and _long_filename must be non-null.
            new_record.SetField(column_index++, row._long_filename.Substring(0, Math.Min(8, row._long_filename.Length)) + "|" + row._long_filename + ".manifest");
            new_record.SetField(column_index++, (int?)manifest_length);
            new_record.SetField(column_index++, (string)null);//version
            new_record.SetField(column_index++, (string)null);//language
            new_record.SetField(column_index++, (int?)16384);//attributes (compressed)
            new_record.SetField(column_index++, sequence_no);

            mod = new BriveTor.MSI.Modification("SELECT * FROM `File`", null, BriveTor.MSI.Modification.TypeEnum.Insert, new_record);
            modifications.Add(mod);

            return modifications;
        }

        /// <summary>
        /// Sets up a single cabinet with the given folder and name; output_folder must end in a
        /// backslash, which the caller appends.
        /// </summary>
        private void init_cab_properties(CabCompressor cabComp, string output_folder, string cab_name)
        {
            cabComp.CabInfo.MaxCabinetSize = Int32.MaxValue;
            cabComp.CabInfo.MaxFolderSize = 90000; //fixed value - constraint
            cabComp.CabInfo.HeaderReserve = 0;
            cabComp.CabInfo.FolderReserve = 0;
            cabComp.CabInfo.DataReserve = 0;
            cabComp.CabInfo.CabinetNumber = 1; //fixed at 1
            cabComp.CabInfo.DiskNumber = 0;
            cabComp.CabInfo.SetId = 0;
            cabComp.CabInfo.DiskName = "";
            cabComp.CabInfo.CabPath = output_folder;
            cabComp.CabInfo.CabName = cab_name;
        }

        /// <summary>
        /// Row holding the two aggregates used to seed FileSequenceMaintainer.
        /// </summary>
        private class SequenceView : View<SequenceView>
        {
            public int? _max_sequence = null;
            public int? _max_diskid = null;

            public SequenceView() { }
            protected static SequenceView ObjectFactory(object[] aValues)
            {
                SequenceView aRow = new SequenceView();

                // Starts at -1 because every read pre-increments: column 0 is the maximum
                // lastsequence, column 1 the maximum diskid.
                int col_iter = -1;
                aRow._max_sequence = aValues[++col_iter] != DBNull.Value ? (int?)aValues[col_iter] : null;
                aRow._max_diskid = aValues[++col_iter] != DBNull.Value ? (int?)aValues[col_iter] : null;

                return aRow;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }

            public static SequenceView[] RetrieveMaxSequence(Transaction tran, int transient_app_id)
            {
                tran.CreateCommand();

                // The id is an int, so its text is digits only; this query runs synchronously,
                // unlike the other two.
                string sqlexpr = @"SELECT MAX(lastsequence), MAX(diskid) FROM [dbo].[msi_media] WHERE application_id=" + transient_app_id.ToString();
                tran.Cmd.CommandText = sqlexpr;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return SequenceView.ExecuteAndConstructArray(tran);
            }
        }
    }

    /// <summary>
    /// Query row for the rule: one row per file and called API, carrying manifest data, version
    /// details and the names tested by the installer patterns.
    /// </summary>
    class UACFilesCallingApisView2 : View<UACFilesCallingApisView2>
    {
        // PROPERTIES
        public int? _application_id = null;
        public string _file_key = null;
        public string _long_filename = null;
        public string _component = null;
        public string _target_path = null;
        public string _version = null;
        public long? _version_number = null;
        public string _fname = null;
        public string _internal_manifest = null;
        public string _description = null;
        public string _internal = null;
        public string _product_name = null;
        public string _original_name = null;
        public int? _external_manifest_fileinfo_id = null;
        public Byte[] _external_manifest_binary = null;
        public Byte[] _external_manifest_large_binary = null;
        //-------------------------------------


        // METHODS
        public UACFilesCallingApisView2() { }
        protected static UACFilesCallingApisView2 ObjectFactory(object[] aValues)
        {
            UACFilesCallingApisView2 aRow = new UACFilesCallingApisView2();

            // Columns are read by position, with component before long filename, unlike the field
            // order; the SQL resource must return them in this order. _version_number must arrive
            // as a 64-bit value for the long? cast.
            int col_iter = 0;
            aRow._application_id = (aValues[col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null);
            aRow._file_key = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._component = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._long_filename = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._target_path = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._version = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._version_number = (aValues[++col_iter] != DBNull.Value ? ((long?)aValues[col_iter]) : null);
            aRow._fname = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._internal_manifest = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._description = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._internal = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._product_name = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._original_name = (aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null);
            aRow._external_manifest_fileinfo_id = (aValues[++col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null);
            aRow._external_manifest_binary = (aValues[++col_iter] != DBNull.Value ? ((Byte[])aValues[col_iter]) : null);
            aRow._external_manifest_large_binary = (aValues[++col_iter] != DBNull.Value ? ((Byte[])aValues[col_iter]) : null);

            return aRow;
        }
        protected static void BindParams(Transaction aTran) { }
        protected override void Marshal(Transaction aTran) { }
        protected override void Unmarshal(Transaction aTran) { }

        /// <summary>
        /// Fills three placeholders in the embedded SQL: the application ids, the quoted list of
        /// the given APIs, and the quoted list of the fixed three.
        /// </summary>
        public static UACFilesCallingApisView2[] RetrieveUACFiles(Transaction tran, ReportDataGenerator caller, string[] apis)
        {
            tran.CreateCommand();

            System.Text.StringBuilder api_calls = new StringBuilder(100);
            // Each name yields three quoted items, plain, W and A, separated by commas with none
            // after the last, e.g. 'SetLocalTime','SetLocalTimeW','SetLocalTimeA'. An empty array
            // yields an empty string.
            for (int i = 0; i < apis.Length; i++)
            {
                api_calls.Append("'" + apis[i] + "',");
                api_calls.Append("'" + apis[i] + "W',");
                if (i == apis.Length - 1)
                {
                    api_calls.Append("'" + apis[i] + "A'");
                }
                else
                {
                    api_calls.Append("'" + apis[i] + "A',");
                }
            }

            // The second list is built the same way and replaces {API_CALLS2}.
            string[] apis2 = new string[] { "RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice" };
            System.Text.StringBuilder api_calls2 = new StringBuilder(100);
            for (int i = 0; i < apis2.Length; i++)
            {
                api_calls2.Append("'" + apis2[i] + "',");
                api_calls2.Append("'" + apis2[i] + "W',");
                if (i == apis2.Length - 1)
                {
                    api_calls2.Append("'" + apis2[i] + "A'");
                }
                else
                {
                    api_calls2.Append("'" + apis2[i] + "A',");
                }
            }

            string sqlexpr = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_015b.sql");
            sqlexpr = sqlexpr.Replace("{APP_IDS}", caller.ApplicationIDs);
            sqlexpr = sqlexpr.Replace("{API_CALLS}", api_calls.ToString());
            sqlexpr = sqlexpr.Replace("{API_CALLS2}", api_calls2.ToString());

            tran.Cmd.CommandText = sqlexpr;
            tran.Cmd.CommandType = System.Data.CommandType.Text;

            // Executed asynchronously with the caller's polling callback and interval, like the
            // custom-action query.
            return UACFilesCallingApisView2.AsynchExecuteAndConstructArray(
                tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null
                );
        }
    }
}
