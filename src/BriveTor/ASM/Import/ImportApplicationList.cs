/*
 * Lets the user pick a CSV file, parses it with CSV.ConvertCSVtoDataTable, and turns its rows into
 * import records. For WEB_CAPTURE the rows become ProcessingFile entries in WebImportData; for the
 * other two types they become LoadInfo entries in ImportData. Columns whose names end in _brivetor
 * hold fixed fields such as file name, switch, profile, URL and group. Every other column is an
 * attribute, converted by its DataColumn type into an AttributeValue. Initialise is the entry
 * point: btnImport_Click passes it the text box value and closes the dialog with OK unless the
 * status ends as FAIL, after which callers read the import collections and IncludeMSTFiles. A
 * separate button writes a sample CSV template to the user's temp location and opens it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using WinFormsResources = BriveTor.ASM.Properties.Resources;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Opens a file browser dialog prompting the user to select a CSV file
    /// creates a new datatable of all applications in the file
    /// </summary>
    public class ImportApplicationList : Form
    {
        /// <summary>
        /// Chosen by the caller at construction; Initialise may swap WEB_CAPTURE and WEB_PACKAGE
        /// when the file's columns match the other web type and the user agrees, while PACKAGE is
        /// never changed.
        /// </summary>
        public enum IMPORT_TYPE
        {
            WEB_CAPTURE,
            WEB_PACKAGE,
            PACKAGE
        }

        /// <summary>
        /// Outcome of the last Initialise call: FAIL keeps the dialog open, while SUCCESS and
        /// INCOMPATIBLE both let it close with OK, INCOMPATIBLE meaning the web import type was
        /// switched to fit the file.
        /// </summary>
        public enum IMPORT_LIST_STATUS
        {
            FAIL,
            SUCCESS,
            INCOMPATIBLE
        }

        /// <summary>
        /// One entry per CSV row for file-based imports; GroupPaths and Attributes are always
        /// created non-null by ExtractImportData, while SilentSwitch and ExecutionProfile stay null
        /// when their columns are absent.
        /// </summary>
        public struct LoadInfo
        {
            public FileInfo File;
            public string SilentSwitch;
            public string ExecutionProfile;
            public List<string> GroupPaths;
            public Dictionary<string, AttributeValue> Attributes;
        }

        /// <summary>
        /// Every fixed column name ends in this suffix, which is how ExtractImportData tells fixed
        /// columns apart from attribute columns.
        /// </summary>
        private const string suffix_brivetor = "_brivetor";
        private const string static_file_name = "filename_brivetor";
        private const string static_silent_switch = "switch_brivetor";
        private const string static_execution_profile = "profile_brivetor";
        private const string static_group = "group_brivetor";

        /// <summary>
        /// Web columns; url_brivetor alone decides whether a file is treated as web capture format.
        /// </summary>
        private const string static_url = "url_brivetor";
        private const string static_websitename = "websitename_brivetor";
        private const string static_sourcefolder = "sourcefolder_brivetor";
        private const string static_webgroup = "webgroup_brivetor";

        /// <summary>
        /// holds global picklists
        /// </summary>
        private static readonly Dictionary<string, List<AttributeListValue>> _lists = new Dictionary<string, List<AttributeListValue>>();

        private IMPORT_TYPE _importType;

        private IMPORT_LIST_STATUS _status;
        public IMPORT_LIST_STATUS Status { get { return _status; } set { _status = value; } }

        private IContainer components;
        private Label label1;
        private TextBox txImportFilename;
        private Button btnLookupFile;
        private GroupBox groupBox1;
        private Button btnImport;
        private Button BtnSampleCSV;
        private CheckBox chkSearchMST;
        private Label label2;
        private Button bCancel;
        private Label label3;
        private Label label4;
        private GroupBox groupBox2;

        /// <summary>
        /// Creates the dialog for the given import type
        /// </summary>
        public ImportApplicationList(IMPORT_TYPE importType)
        {
            _importType = importType;
            InitializeComponent();
            Icon = Images.brivetor;
        }

        /// <summary>
        /// Opens a file browser dialog prompting the user to select a CSV file
        /// </summary>
        private void btnLookupFile_Click(object sender, EventArgs e)
        {
            var file = new OpenFileDialog { Filter = WinFormsResources.ImportApplicationList_btnLookupFile_Click_Comma_Separated_Files____csv____csv_All_Files__________ };
            if (file.ShowDialog() == DialogResult.OK)
            {
                txImportFilename.Text = file.FileName;
            }
        }

        /// <summary>
        /// Holds the collection of files to be imported
        /// </summary>
        public ICollection<LoadInfo> ImportData { get; internal set; }

        /// <summary>
        /// Holds the collection of files to be imported for Web databases
        /// </summary>
        internal List<ProcessingFile> WebImportData
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to load mst files or not.
        /// </summary>
        public bool IncludeMSTFiles
        {
            // Read live from the checkbox, which starts checked, so the value reflects its state
            // when the caller asks.
            get { return this.chkSearchMST.Checked; }
        }

        /// <summary>
        /// Determine if the data is in file format or web format
        /// </summary>
        public void Initialise(string filename)
        {
            string title = string.Empty;
            // Reset on each call so a FAIL or INCOMPATIBLE from an earlier press of Import does
            // not carry over; _importType, however, keeps any switch made by an earlier call.
            _status = IMPORT_LIST_STATUS.SUCCESS;
            var msg = string.Empty;
            try
            {
                if (filename == string.Empty)
                {
                    title = WinFormsResources.ImportApplicationList_Initialise_No_Filename;
                    msg = WinFormsResources.ImportApplicationList_Initialise_Please_provide_a_filename_to_import_;
                }
                else
                {
                    // A non-empty msg from the parser means the file could not be read, and the
                    // table is not used.
                    var dt = CSV.ConvertCSVtoDataTable(filename, out msg);

                    if (msg != string.Empty)
                    {
                        title = WinFormsResources.ImportApplicationList_Initialise_Error_reading_file;
                        msg = WinFormsResources.ImportApplicationList_Initialise_ + msg;
                    }
                    else
                    {
                        var correctFormatErrorMessage = string.Empty;
                        var webCaptureFormat = IsWebCaptureFormat(dt);

                        // A package import cannot be redirected, so a file with a URL column is
                        // simply refused; no prompt is offered as it is for the web types.
                        if (_importType == IMPORT_TYPE.PACKAGE)
                        {
                            if (webCaptureFormat)
                            {
                                title = WinFormsResources.ImportApplicationList_Initialise_Incompatible_type;
                                msg = WinFormsResources.ImportApplicationList_Initialise_The_data_format_is_not_compatible_for_the_import_;
                            }
                            else
                            {
                                ExtractImportData(dt);
                            }
                        }
                        else
                        {
                            // The prompt is raised only when the detected format disagrees with
                            // the web import type: URL columns under WEB_PACKAGE, or no URL column
                            // under WEB_CAPTURE.
                            if (webCaptureFormat && _importType == IMPORT_TYPE.WEB_PACKAGE)
                                correctFormatErrorMessage = WinFormsResources.ImportApplicationList_Initialise_;
                            else if (!webCaptureFormat && _importType == IMPORT_TYPE.WEB_CAPTURE)
                                correctFormatErrorMessage = WinFormsResources.ImportApplicationList_Initialise_;

                            if (correctFormatErrorMessage != string.Empty)
                            {
                                var titleError = WinFormsResources.ImportApplicationList_Initialise_Incompatible_type;
                                ThemedMessageBox incorrectFormatErrorMessageBox = new ThemedMessageBox(WinFormsResources.ImportApplicationList_Initialise_Error, 
                                                                                                       titleError, 
                                                                                                       correctFormatErrorMessage, 
                                                                                                       MessageBoxButtons.YesNoCancel);
                                // Yes flips the import type to the other web type and marks
                                // INCOMPATIBLE, and extraction then runs under the flipped type;
                                // No or Cancel sets FAIL and skips extraction entirely.
                                if (incorrectFormatErrorMessageBox.ShowDialog() == DialogResult.Yes)
                                {
                                    _importType = _importType == IMPORT_TYPE.WEB_PACKAGE ? IMPORT_TYPE.WEB_CAPTURE : IMPORT_TYPE.WEB_PACKAGE;
                                    _status = IMPORT_LIST_STATUS.INCOMPATIBLE;
                                }
                                else
                                    _status = IMPORT_LIST_STATUS.FAIL;
                            }

                            if (_status != IMPORT_LIST_STATUS.FAIL)
                            {
                                // WEB_CAPTURE fills WebImportData; WEB_PACKAGE shares the file
                                // path and fills ImportData.
                                if (_importType == IMPORT_TYPE.WEB_CAPTURE)
                                {
                                    ExtractWebImportData(dt);
                                }
                                else
                                {
                                    ExtractImportData(dt);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, from the missing-column checks in the extract methods
                // or from attribute lookups end up here and are reported through the same dialog
                // below.
                title = WinFormsResources.ImportApplicationList_Initialise_Error_reading_file;
                msg = WinFormsResources.ImportApplicationList_Initialise_ + ex.Message;
            }

            // Any message from any branch shows one error box and forces FAIL, overriding an
            // INCOMPATIBLE set earlier in the call.
            if (msg != string.Empty)
            {
                ThemedMessageBox messageBox = new ThemedMessageBox(WinFormsResources.ImportApplicationList_Initialise_Error, title, msg);
                messageBox.ShowDialog();
                _status = IMPORT_LIST_STATUS.FAIL;
            }
        }

        /// <summary>
        /// Web capture format is recognised only by the presence of the url_brivetor column; the
        /// other web columns are not consulted.
        /// </summary>
        private bool IsWebCaptureFormat(DataTable dt)
        {
            return dt.Columns.Contains(static_url);
        }

        /// <summary>
        /// Import button has been pressed
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            Initialise(txImportFilename.Text);

            // INCOMPATIBLE also closes with OK, so the data extracted under the switched type is
            // handed back to the caller.
            if (_status != IMPORT_LIST_STATUS.FAIL)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Split a full pathed import list item into its real group paths. Items are seperated by '|' with the groups seperated by '\','
        /// </summary>
        /// <param name="fullPath">A full group path. e.g. Group1\Group1\|Group4</param>
        /// <returns>A list of individual group paths. e.g. [Group1\Group1, Group4]</returns>
        private static List<string> GetGroupPathList(string fullPath)
        {
            // Null or empty group text yields an empty list rather than a single empty path.
            if (String.IsNullOrEmpty(fullPath))
            {
                return new List<string>();
            }
            // Only '|' splits items; backslashes stay inside each path, so "A\B|C" gives ["A\B",
            // "C"], and empty pieces are kept, so "A|" gives ["A", ""].
            return fullPath.Split('|').ToList();
        }

        /// <summary>
        /// Given a Datatable turns it into an Import array
        /// </summary>
        private void ExtractImportData(DataTable dt)
        {
            // Only the file name column is mandatory; the switch, profile and group columns are
            // read when present.
            if (!dt.Columns.Contains(static_file_name))
            {
                throw new Exception(
                    WinFormsResources.
                        ImportApplicationList_ExtractImportData_Minimum_Column_Specification_not_met__please_ensure_you_have_at_least_one_row_header_called_Filename);
            }

            // A fresh collection on every call, so a repeated Initialise replaces rather than
            // appends to earlier results.
            ImportData = new System.Collections.ObjectModel.Collection<LoadInfo>();

            foreach (DataRow dr in dt.Rows)
            {
                // Every row yields one LoadInfo, including rows with an empty file name cell;
                // FileInfo rejects an empty path with an exception, which Initialise catches and
                // reports.
                LoadInfo loadInfo = new LoadInfo { GroupPaths = new List<string>(), File = new FileInfo(dr[static_file_name].ToString()), Attributes = new Dictionary<string, AttributeValue>() };

                if (dt.Columns.Contains(static_silent_switch))
                {
                    loadInfo.SilentSwitch = dr[static_silent_switch].ToString();
                }
                if (dt.Columns.Contains(static_execution_profile))
                {
                    loadInfo.ExecutionProfile = dr[static_execution_profile].ToString();
                }
                if (dt.Columns.Contains(static_group))
                {
                    loadInfo.GroupPaths = GetGroupPathList(dr[static_group].ToString());
                }

                // Attribute columns are all those without the _brivetor suffix; DataTable column
                // names are unique, so Add never meets a duplicate key.
                foreach (DataColumn column in dt.Columns)
                {
                    if (!column.ColumnName.EndsWith(suffix_brivetor))
                    {
                        // Null and empty cells are skipped, so a row's Attributes holds only the
                        // cells that carry a value.
                        if (dr[column.ColumnName] != DBNull.Value)
                        {
                            if (!string.IsNullOrEmpty(dr[column.ColumnName].ToString()))
                            {
                                var value = ExtractDataandType(column, dr[column.ColumnName]);

                                // A null result means the column type is not one
                                // ExtractDataandType handles, or a list value was not found, and
                                // the attribute is left out.
                                if (value != null)
                                    loadInfo.Attributes.Add(column.ColumnName, value);
                            }
                        }
                    }
                }

                ImportData.Add(loadInfo);
            }
        }

        /// <summary>
        /// Builds an AttributeValue keyed by the column name and filled according to the column's
        /// DataType; for bool, float and date a value that fails to parse still returns an
        /// AttributeValue carrying only the identifier, while unknown types return null.
        /// </summary>
        private static AttributeValue ExtractDataandType(DataColumn column, object value)
        {
            var attrVal = new AttributeValue { UniqueIdentifier = column.ColumnName };

            if (column.DataType == typeof(bool))
            {
                bool testVal;
                if (bool.TryParse(value.ToString(), out testVal))
                {
                    attrVal.BoolValue = (bool)value;
                    attrVal.DataType = AttributeDataType.BOOLEAN;
                }
                return attrVal;
            }

            if (column.DataType == typeof(RAG))
            {
                attrVal.RagValue = EnumResources.RAGToInt((RAG)value);
                attrVal.DataType = AttributeDataType.RAG;
                return attrVal;
            }
            if (column.DataType == typeof(AttributeListValue))
            {
                // List cells hold "type:value": the first piece selects the picklist by attribute
                // identifier and the second is the value sought, so "Priority:High" looks for
                // "High" in the Priority list; any pieces after the second are ignored.
                var values = ((AttributeListValue)value).Value.Split(':');
                var type = values[0];
                var listvalue = values[1];
                // On a miss every picklist and its values are fetched and stored in the static
                // cache, which is shared by all instances of the dialog for the life of the
                // process.
                if (!_lists.ContainsKey(type))
                {
                    foreach (var picklist in ApplicationFacade.GetAllAttributePickLists())
                    {
                        _lists.Add(picklist.AttributeUniqueIdentifier, ApplicationFacade.GetAttributeListValues(picklist.PicklistID));
                    }
                }

                // Exact, case-sensitive match on the value text; with no match the code falls past
                // the remaining type checks and returns null.
                var attributeListValue = _lists[type].FirstOrDefault(o => o.Value.Equals(listvalue));

                if (attributeListValue != null)
                {
                    attrVal.DataType = AttributeDataType.LIST;
                    attrVal.PickValue = attributeListValue.Value;
                    attrVal.PickValueId = attributeListValue.PickvalueID;
                    return attrVal;
                }
            }
            if (column.DataType == typeof(float))
            {
                float testVal;
                // Parsed with the current culture, and the parsed number, not the raw cell, is
                // stored.
                if (float.TryParse(value.ToString(), out testVal))
                {
                    attrVal.FloatValue = testVal;
                    attrVal.DataType = AttributeDataType.FLOAT;
                }
                return attrVal;
            }
            if (column.DataType == typeof(DateTime))
            {
                DateTime testVal;
                if (DateTime.TryParse(value.ToString(), out testVal))
                {
                    attrVal.DateValue = (DateTime)value;
                    attrVal.DataType = AttributeDataType.DATE;
                }
                return attrVal;
            }
            // Text columns are taken as they stand, with no parsing or trimming.
            if (column.DataType == typeof(string))
            {
                attrVal.TextValue = (string)value;
                attrVal.DataType = AttributeDataType.STRING;
                return attrVal;
            }

            return null;
        }

        /// <summary>
        /// Given an import list gets all corresponding app files
        /// </summary>
        internal List<FileInfoEx> GetImportListFiles(GroupSelectionControl groupSelectionControl)
        {
            var fileList = new List<FileInfoEx>();
            foreach (var loadInfo in ImportData)
            {
                fileList.Add(new FileInfoEx(loadInfo.File, loadInfo.ExecutionProfile));
            }

            return fileList;
        }

        /// <summary>
        /// Given a Datatable turns it into an Import array
        /// </summary>
        private void ExtractWebImportData(DataTable dt)
        {
            // The URL column is required even though a row's URL cell may be empty or invalid.
            if (!dt.Columns.Contains(static_url))
            {
                throw new Exception(WinFormsResources.ImportApplicationList_ExtractWebImportData_Minimum_Column_Specification_not_met__please_ensure_you_have_at_least_one_row_header_called_URL);
            }

            // Replaced on every call, like ImportData.
            WebImportData = new List<ProcessingFile>();

            foreach (DataRow dr in dt.Rows)
            {
                ProcessingFile.WebApplicationData webApplicationData = new ProcessingFile.WebApplicationData();
                Uri uri = null;

                if (dt.Columns.Contains(static_url))
                {
                    string urlString = dr[static_url].ToString();
                    if (UrlHelper.IsValidURL(urlString, out uri))
                    {
                        webApplicationData.url = uri.AbsoluteUri;
                    }
                }

                if (dt.Columns.Contains(static_websitename))
                {
                    webApplicationData.name = dr[static_websitename].ToString();
                }

                if (dt.Columns.Contains(static_sourcefolder))
                {
                    webApplicationData.sourceData = dr[static_sourcefolder].ToString();
                }

                ProcessingFile processingfile = new ProcessingFile(3, webApplicationData);

                // The group text is stored raw, without the '|' splitting used for file imports.
                if (dt.Columns.Contains(static_webgroup))
                {
                    processingfile.SelectedGroupText = dr[static_webgroup].ToString();
                }

                WebImportData.Add(processingfile);
            }
        }

        /// <summary>
        /// Writes a header of column definitions plus two example rows to importlist.csv in the
        /// user's temp location, then opens it; write errors are swallowed and the file is opened
        /// only if it exists afterwards.
        /// </summary>
        private void BtnSampleCSV_Click(object sender, EventArgs e)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            // FileMode.Create below overwrites any earlier sample at this path.
            var path = Path.Combine(UserProfile.Instance.FilesTempLocation, "importlist.csv");

            try
            {
                var fields = new List<string>();

                // Create an instance of StreamWriter to write text to a file.
                fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                sw = new StreamWriter(fs);

                // The fixed header columns use "key:label"; the key is what the import code later
                // matches against.
                if (_importType == IMPORT_TYPE.WEB_CAPTURE)
                {
                    fields.Add("url_brivetor:URL");
                    fields.Add("websitename_brivetor:Website Name");
                    fields.Add("sourcefolder_brivetor:Source Folder");
                    fields.Add("webgroup_brivetor:Group");
                }
                else
                {
                    fields.Add("filename_brivetor:Filename");
                    fields.Add("switch_brivetor:Silent Switch");
                    fields.Add("profile_brivetor:Execution Profile");
                    fields.Add("group_brivetor:Group");
                }

                // Attribute columns use "identifier:datatype:name", and locked or module-dependent
                // attributes are left out of the template.
                foreach (var att in ApplicationFacade.GetAllAttributes().Where(a => !a.Locked && !a.ModuleDependant ))
                {
                    fields.Add(String.Format("{0}:{1}:{2}", att.UniqueIdentifier, att.Datatype, att.Name));
                }

                sw.WriteLine(String.Join(",",fields));

                // The four positional values of GetTemplateValues stand for URL, website name,
                // source folder and group in web mode, and for file, switch, profile and group
                // otherwise.
                if (_importType == IMPORT_TYPE.WEB_CAPTURE)
                {
                    sw.WriteLine(GetTemplateValues(fields, "http://www.webapp1.com", "Web Application 1", "", "RootGroup\\ChildGroup\\ChildGroup"));
                    sw.WriteLine(GetTemplateValues(fields, "", "Web Application 2", @"C:\webapps\root", ""));
                }
                else
                {
                    sw.WriteLine(GetTemplateValues(fields, @"C:\path\to\file.msi", "/s", "Execution Profile Name", "RootGroup\\ChildGroup\\ChildGroup"));
                    sw.WriteLine(GetTemplateValues(fields, @"\\192.168.1.1\share\path\on\server.msi", "", "Execution Profile Name", "RootGroup\\ChildGroup\\ChildGroup"));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The writer is closed before the stream so buffered text is flushed; both are
                // closed even when writing failed.
                if (sw != null)
                    sw.Close();

                if (fs != null)
                    fs.Close();
            }

            if (File.Exists(path))
            {
                // Process.Start hands the path to the shell, which opens it with whatever
                // application is associated with .csv files.
                System.Diagnostics.Process.Start(path);
            }
        }

        /// <summary>
        /// Builds one CSV row with a value for every header field in the same order: the first
        /// token picks out the fixed columns, which receive the passed values, and for attribute
        /// fields the datatype token picks a sample value.
        /// </summary>
        private string GetTemplateValues(IEnumerable<string> fields, string file_name, string silent_switch, string execution_profile, string group)
        {
            var res = new List<string>();
            foreach (var str in fields)
            {
                var tokens = str.Split(':');

                // Each fixed slot covers both its file column and its web column, since only one
                // set of fixed columns is present in a given template.
                if (tokens[0].Equals(static_file_name) || tokens[0].Equals(static_url))
                {
                    res.Add(file_name);
                }
                else if (tokens[0].Equals(static_silent_switch) || tokens[0].Equals(static_websitename))
                {
                    res.Add(silent_switch);
                }
                else if (tokens[0].Equals(static_execution_profile) || tokens[0].Equals(static_sourcefolder))
                {
                    res.Add(execution_profile);
                }
                else if (tokens[0].Equals(static_group) || tokens[0].Equals(static_webgroup))
                {
                    res.Add(group);
                }
                else if (tokens[1].Equals("string:"))
                {
                    res.Add("Text value");
                }
                else if (tokens[1].Equals("date:"))
                {
                    // Dates are written with the invariant culture; the int sample is the current
                    // second, so 0 to 59.
                    res.Add(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (tokens[1].Equals("int"))
                {
                    res.Add(DateTime.Now.Second.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (tokens[1].Equals("boolean"))
                {
                    res.Add(true.ToString());
                }
                else
                {
                    // Any other attribute type gets an empty cell, so the row keeps the same
                    // number of columns as the header.
                    res.Add(string.Empty);
                }
            }

            return string.Join(",", res);
        }

        /// <summary>
        /// Escape cancels the dialog; KeyPreview, set in InitializeComponent, lets the form receive
        /// the key even when a child control has focus.
        /// </summary>
        private void ImportApplicationList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Releases the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts and positions come from the form's resource file, bCancel returns
        /// Cancel and is also the form's CancelButton, and chkSearchMST starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ImportApplicationList));
            this.label1 = new Label();
            this.txImportFilename = new TextBox();
            this.btnLookupFile = new Button();
            this.groupBox1 = new GroupBox();
            this.chkSearchMST = new CheckBox();
            this.BtnSampleCSV = new Button();
            this.btnImport = new Button();
            this.label2 = new Label();
            this.bCancel = new Button();
            this.label3 = new Label();
            this.label4 = new Label();
            this.groupBox2 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txImportFilename
            // 
            resources.ApplyResources(this.txImportFilename, "txImportFilename");
            this.txImportFilename.Name = "txImportFilename";
            // 
            // btnLookupFile
            // 
            resources.ApplyResources(this.btnLookupFile, "btnLookupFile");
            this.btnLookupFile.Name = "btnLookupFile";
            this.btnLookupFile.UseVisualStyleBackColor = true;
            this.btnLookupFile.Click += new EventHandler(this.btnLookupFile_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSearchMST);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkSearchMST
            // 
            resources.ApplyResources(this.chkSearchMST, "chkSearchMST");
            this.chkSearchMST.Checked = true;
            this.chkSearchMST.CheckState = CheckState.Checked;
            this.chkSearchMST.Name = "chkSearchMST";
            this.chkSearchMST.UseVisualStyleBackColor = true;
            // 
            // BtnSampleCSV
            // 
            resources.ApplyResources(this.BtnSampleCSV, "BtnSampleCSV");
            this.BtnSampleCSV.Name = "BtnSampleCSV";
            this.BtnSampleCSV.UseVisualStyleBackColor = true;
            this.BtnSampleCSV.Click += new EventHandler(this.BtnSampleCSV_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.BackColor = Color.Transparent;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = Color.FromArgb(0, 48, 135);
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = SystemColors.ControlDarkDark;
            this.label4.Name = "label4";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.BtnSampleCSV);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ImportApplicationList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnLookupFile);
            this.Controls.Add(this.txImportFilename);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportApplicationList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.KeyUp += new KeyEventHandler(this.ImportApplicationList_KeyUp);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
