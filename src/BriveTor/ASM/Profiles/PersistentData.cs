/*
 * Keeps per-user settings as strings in the inherited Preferences dictionary and exposes them as
 * typed properties that parse on read, substitute defaults when a value is unset, and call
 * SavePreferences on every write. Running task IDs are held in memory as an integer set, read from
 * a separator-joined string in AfterLoadPreferences and written back to it in
 * BeforeSavePreferences, so those two hooks must surround each load and save. The user's
 * application IDs come from and go to UserFacade, and larger settings such as the
 * self-provisioning configuration and execution profiles are stored as XML text through
 * XmlSerializer. SessionData holds in-memory values for the current session with no persistence. A
 * DataGridView column and cell type paint two overlapping gradient bars, each sized by a progress
 * value measured against a shared maximum.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Facades;
using TaskManager.Tasks;

namespace BriveTor.ASM.Profiles
{
    #region class PersistentData
	/// <summary>
	/// Persistent per-user profile data; every stored value is a string in Preferences, and each
	/// property setter saves all preferences at once.
	/// </summary>
	class PersistentData : BaseProfile, IPersistentData
	{
		#region properties
        /// <summary>
        /// Backing text for the running task IDs; a missing or null entry is replaced by an empty
        /// string on read, so callers never get null, and setting it saves immediately.
        /// </summary>
        private string RunningTasksString
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_RUNNINGTASKS) || Preferences[PreferenceKeys.PREFKEY_RUNNINGTASKS] == null)
                {
                    Preferences[PreferenceKeys.PREFKEY_RUNNINGTASKS] = String.Empty;
                }
                return Preferences[PreferenceKeys.PREFKEY_RUNNINGTASKS];
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_RUNNINGTASKS] = value;
                SavePreferences() ;
            }
        }

        /// <summary>
        /// In-memory form of the running task IDs, filled from RunningTasksString in
        /// AfterLoadPreferences; changes reach storage only when BeforeSavePreferences turns the
        /// set back into text.
        /// </summary>
        public Set RunningTasksInt { get; private set; }

        /// <summary>
        /// Application IDs for the user, rebuilt from UserFacade after each load and replaced in
        /// SaveAppList; they are not kept in Preferences.
        /// </summary>
        public Set ApplicationSIDs { get; private set; }
		#endregion properties

		#region constructor
		public PersistentData()
		{
			
            RunningTasksInt = new Set() ;
            ApplicationSIDs = new Set();
			
			// Each key starts with a null value, and the getters below treat null or empty as
			// unset and supply their own default. Keys not added here, such as the skip-check and
			// MST keys, are read by getters that test for a missing key first.
			Preferences.Add(PreferenceKeys.PREFKEY_RUNNINGTASKS, null) ;

            //AI preferences
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTNONMSICONFIG, null);
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES, null);

            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTMSICONFIG, null);
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER, null);
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER, null);
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTCHKNONMSI, null);
            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTCHKMSI, null);

            Preferences.Add(PreferenceKeys.PREFKEY_IMPORTOSVMCONFIG, null);

            Preferences.Add(PreferenceKeys.PREFKEY_FIRSTRUN, null);

            Preferences.Add(PreferenceKeys.PREFKEY_SELFPROVISIONCONFIG, null);

        }
		#endregion constructor

		#region IPersistentData methods

        /// <summary>
        /// Runs after preferences are loaded: parses the stored running-task text into the
        /// RunningTasksInt of the UserProfile singleton's PersistentData, then replaces
        /// ApplicationSIDs with a new set filled from UserFacade, dropping any earlier contents.
        /// </summary>
        public void AfterLoadPreferences()
        {
            InitListFromString(RunningTasksString, UserProfile.Instance.PersistentData.RunningTasksInt);
            ApplicationSIDs = new Set();
            ApplicationSIDs.AddRange(UserFacade.GetUserApplicationList());
        }

        /// <summary>
        /// The list goes to UserFacade first and is only then mirrored into the singleton's
        /// ApplicationSIDs, so if the facade call throws, the local copy keeps its old contents.
        /// </summary>
        public void SaveAppList(Int32 userId, List<Int32> applicationIds)
        {
            UserFacade.SetUserApplicationList(applicationIds);
            UserProfile.Instance.PersistentData.ApplicationSIDs.Clear();
            UserProfile.Instance.PersistentData.ApplicationSIDs.AddRange(applicationIds);
        }

        /// <summary>
        /// Passes the group IDs as an array together with userId; unlike SaveAppList, nothing is
        /// cached locally.
        /// </summary>
        public void SaveAppGroupList(Int32 userId, List<Int32> applicationGroupIds)
        {
            UserFacade.SetUserApplicationGroupList(userId, applicationGroupIds.ToArray());
        }

        /// <summary>
        /// Reads the list fresh from UserFacade on each call rather than returning ApplicationSIDs.
        /// </summary>
        public List<Int32> RetrieveAppList()
        {
            return UserFacade.GetUserApplicationList();
        }

        /// <summary>
        /// Runs before preferences are written and turns RunningTasksInt into separator-joined
        /// text; assigning through the RunningTasksString setter also calls SavePreferences.
        /// </summary>
        public void BeforeSavePreferences()
        {
            RunningTasksString = InitStringFromList(RunningTasksInt) ;
        }

        /// <summary>
        /// Clears the target list, then adds one ID per segment. Blank segments are skipped, and a
        /// segment that int.Parse rejects is logged and skipped, so segments "3", "", "x", "7" give
        /// [3, 7]. An empty input string splits into a single empty segment and yields an empty
        /// list.
        /// </summary>
        private void InitListFromString(string idsString, List<int> idsList)
        {
            idsList.Clear() ;
            string [] segments = idsString.Split(DBConfig.IDSEPARATOR) ;
            if ( segments.Length > 0 )
            {
                foreach ( string segment in segments )
                {
                    if ( segment.Trim().Length > 0 )
                    {
                        try
                        {
                            idsList.Add(int.Parse(segment)) ;
                        }
                        catch ( Exception e )
                        {
                            Logger.Exception("PersistentData.cs", e) ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins the IDs with DBConfig.IDSEPARATOR and puts no separator after the last one, so [3,
        /// 7] gives "3", the separator, then "7". A null or empty list gives "".
        /// </summary>
        private string InitStringFromList(List<int> idsInt)
        {
            StringBuilder idString = new StringBuilder() ;
            if ( idsInt != null && idsInt.Count > 0 )
            {
                for ( int i=0; i<idsInt.Count; i++ )
                {
                    idString = idString.Append(idsInt[i].ToString()) ;
                    if ( i != idsInt.Count-1 )
                    {
                        idString = idString.Append(DBConfig.IDSEPARATOR) ;
                    }
                }
            }
            return idString.ToString() ;
        }
		#endregion public methods

        #region AI settings

        /// <summary>
        /// Reads the IMPORTNONMSICONFIG entry as a nullable integer ID. A missing key, a null value
        /// or non-numeric text all give null, and storing null reads back as null because
        /// int.TryParse fails on null.
        /// </summary>
        public int? SelectedVMConfiguration
        {
            get {
                string skipVerifyVMSystem;
                if (!Preferences.TryGetValue(PreferenceKeys.PREFKEY_IMPORTNONMSICONFIG, out skipVerifyVMSystem)) return null;
                int id;
                if (!int.TryParse(skipVerifyVMSystem, out id)) return null;
                return id; 
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTNONMSICONFIG] = value == null ? null : value.ToString();
                SavePreferences() ;
            }
        }

        /// <summary>
        /// A missing key or any text that bool.TryParse rejects gives false; the setter stores
        /// "True" or "False", which parse back unchanged.
        /// </summary>
        public bool SkipVMSystemCheck
        {
            get
            {
                string skipVMSystemCheck;
                if (!Preferences.TryGetValue(PreferenceKeys.PREFKEY_IMPORTSKIPVMSYSTEMCHECK, out skipVMSystemCheck)) return false;
                bool isSkip;
                if (!bool.TryParse(skipVMSystemCheck, out isSkip)) return false;
                return isSkip;
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTSKIPVMSYSTEMCHECK] = value.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// The getter uses SelfProvisioningDefaultConfig when nothing is stored; otherwise it
        /// deserializes the XML, which throws to the caller if the text is malformed, and calls
        /// SyncReplaceables. In both cases it then makes sure ExecutionProfiles is not empty.
        /// </summary>
        public BriveTor.ASM.Import.Controls.SelfProvisioning.Config SelfProvisionConfig
        {
            get
            {
                BriveTor.ASM.Import.Controls.SelfProvisioning.Config configResult;

                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_SELFPROVISIONCONFIG) || string.IsNullOrEmpty(Preferences[PreferenceKeys.PREFKEY_SELFPROVISIONCONFIG]))
                    configResult = SelfProvisioningDefaultConfig;
                else
                {
                    XmlSerializer ser = new XmlSerializer(typeof(BriveTor.ASM.Import.Controls.SelfProvisioning.Config));
                    configResult = (BriveTor.ASM.Import.Controls.SelfProvisioning.Config)ser.Deserialize(new System.IO.StringReader(Preferences[PreferenceKeys.PREFKEY_SELFPROVISIONCONFIG]));
                    configResult.SyncReplaceables();
                }

                List<VMExecutionProfile> profiles = configResult.ExecutionProfiles;
                // An empty or missing profile list falls back to the defaults for the current
                // production-manager setting.
                if (profiles == null || profiles.Count == 0)
                    profiles = ExecutionProfilesEditor.GetDefaultExecutionProfiles(UserProfile.Instance.IsProductionManagerEnabled());
                // Every profile is passed through VMExecutionProfile.Canonicalise and the results
                // are put in a new list that is assigned back to the config.
                configResult.ExecutionProfiles = new List<VMExecutionProfile>(profiles.Select(p => VMExecutionProfile.Canonicalise(p)));

                return configResult;
            }
            // Serializes the whole configuration to XML text, stores it under the
            // self-provisioning key and saves.
            set
            {
                StringWriter sw = new StringWriter();
                XmlSerializer ser = new XmlSerializer(typeof(BriveTor.ASM.Import.Controls.SelfProvisioning.Config));
                ser.Serialize(sw, value);
                Preferences[PreferenceKeys.PREFKEY_SELFPROVISIONCONFIG] = sw.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// The stored profiles are read only when the production manager is enabled and the entry
        /// is non-empty; any other case, or a stored list that ends up empty after filtering, falls
        /// back to the default profiles. Every result is canonicalised into a new list.
        /// </summary>
        public List<VMExecutionProfile> ExecutionProfiles
        {
            get
            {
                List<VMExecutionProfile> profiles = null;
                if (UserProfile.Instance.IsProductionManagerEnabled() && Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES) && !string.IsNullOrEmpty(Preferences[PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES]))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<VMExecutionProfile>));
                    profiles = (List<VMExecutionProfile>)ser.Deserialize(new System.IO.StringReader(Preferences[PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES]));

                    // Remove profiles whose name ends in '*', which are the profiles that belong to OSD
                    for (int i = 0; i < profiles.Count; i++)
                    {
                        if (profiles[i].Name.EndsWith("*"))
                        {
                            // The index steps back after each removal so the element that shifts
                            // into slot i is checked next: with names A*, B*, C, i=0 removes A*,
                            // the loop returns to 0, removes B*, and then keeps C.
                            profiles.RemoveAt(i--);
                        }
                    }
                }
                if (profiles == null || profiles.Count == 0)
                    profiles = ExecutionProfilesEditor.GetDefaultExecutionProfiles(UserProfile.Instance.IsProductionManagerEnabled());

                return new List<VMExecutionProfile>(profiles.Select(p => VMExecutionProfile.Canonicalise(p)));
            }
            set
            {
                // When the production manager is off, writes are dropped without saving, which
                // matches the getter ignoring any stored value in that mode.
                if (!UserProfile.Instance.IsProductionManagerEnabled()) return;

                StringWriter sw = new StringWriter();
                XmlSerializer ser = new XmlSerializer(typeof(List<VMExecutionProfile>));
                ser.Serialize(sw, value);
                Preferences[PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES] = sw.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// A missing, null or empty entry is stored as "" and returned, so the result is never
        /// null.
        /// </summary>
        public string ImportSearchFilters
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER) || Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER] == null || Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER] = "";
                }
                return Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER];
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFILTER] = value;
                SavePreferences();
            }
        }
        /// <summary>
        /// Same rule as ImportSearchFilters: unset values become "" before they are returned.
        /// </summary>
        public string ImportSearchFolder
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER) || Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER] == null || Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER] = "";
                }
                return Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER];
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTSEARCHFOLDER] = value;
                SavePreferences();
            }
        }

        /// <summary>
        /// An unset value defaults to "True" and is written into Preferences. Convert.ToBoolean
        /// accepts only true or false text, in any case, and throws FormatException for anything
        /// else.
        /// </summary>
        public bool ImportChkMsi
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTCHKMSI) || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMSI] == null || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMSI] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMSI] = "True";
                }
                return Convert.ToBoolean(Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMSI]);
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMSI] = value.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// Defaults to "False"; this key is not registered in the constructor, so the ContainsKey
        /// test covers the first read.
        /// </summary>
        public bool ImportChkMst
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTCHKMST) || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMST] == null || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMST] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMST] = "False";
                }
                return Convert.ToBoolean(Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMST]);
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTCHKMST] = value.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// Defaults to "False" when unset, and parsing follows the same rule as ImportChkMsi.
        /// </summary>
        public bool ImportChkNonMsi
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_IMPORTCHKNONMSI) || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKNONMSI] == null || Preferences[PreferenceKeys.PREFKEY_IMPORTCHKNONMSI] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_IMPORTCHKNONMSI] = "False";
                }
                return Convert.ToBoolean(Preferences[PreferenceKeys.PREFKEY_IMPORTCHKNONMSI]);
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_IMPORTCHKNONMSI] = value.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// Defaults to "true", so the value reads as true until something assigns false.
        /// </summary>
        public bool FirstRun
        {
            get
            {
                if (!Preferences.ContainsKey(PreferenceKeys.PREFKEY_FIRSTRUN) || Preferences[PreferenceKeys.PREFKEY_FIRSTRUN] == null || Preferences[PreferenceKeys.PREFKEY_FIRSTRUN] == String.Empty)
                {
                    Preferences[PreferenceKeys.PREFKEY_FIRSTRUN] = "true";
                }
                return System.Convert.ToBoolean(Preferences[PreferenceKeys.PREFKEY_FIRSTRUN]);
            }
            set
            {
                Preferences[PreferenceKeys.PREFKEY_FIRSTRUN] = value.ToString();
                SavePreferences();
            }
        }

        /// <summary>
        /// Builds a new configuration on each call, so a caller can change the result without
        /// affecting others. Its execution profiles come from the defaults for the current
        /// production-manager setting.
        /// </summary>
        public static BriveTor.ASM.Import.Controls.SelfProvisioning.Config SelfProvisioningDefaultConfig
        {
            get
            {
                BriveTor.ASM.Import.Controls.SelfProvisioning.Config config = new Import.Controls.SelfProvisioning.Config
                {
                    WelcomeText = "Welcome to BriveTor Application Capture. Please follow the task sequence below. Some actions occur automatically while others will require your interaction. Follow the instructions and if you have any issues or queries please contact your BriveTor administrator.",
                    CompletionText = "Thank you for completing this process.",
                    ErrorText = "An error has occurred. Please notify the BriveTor administrator.",
                    Replaceables = new Dictionary<string, string>()
                    {
                        { "AppToolsFolder", "%APPDNAVMCONFIG%" }
                    },
                    OutputRoot = @"\\<server>\<share>\apptitude_capture"
                };

                config.ExecutionProfiles = ExecutionProfilesEditor.GetDefaultExecutionProfiles(UserProfile.Instance.IsProductionManagerEnabled());
                return config;
            }
        }


        #endregion
    }
    #endregion

    #region SessionData
    /// <summary>
    /// In-memory state for the running session with plain get and set accessors; nothing here is
    /// saved. LicensedModules, CurrentModule and CurrentApplicationGroups start null, while the
    /// string and list fields start empty.
    /// </summary>
    sealed class SessionData
    {
        #region attribute declarations
        private BriveTor.ASM.Common.WebServices.RuleModule _currentModule;
        private string _currentReportIdentifier = string.Empty;
        private List<int> _currentApplicationGroups;
        private List<string> _currentApplicationListColumns = new List<string>();
        private List<BriveTor.ASM.Common.WebServices.RuleModule> _licensedModules;
        private List<BriveTor.ASM.Common.WebServices.SingleAttribute> _startupAttributes = new List<BriveTor.ASM.Common.WebServices.SingleAttribute>();
        #endregion attribute declarations

        #region properties
        public List<BriveTor.ASM.Common.WebServices.RuleModule> LicensedModules
        {
            get { return _licensedModules; }
            set { _licensedModules = value; }
        }

        public BriveTor.ASM.Common.WebServices.RuleModule CurrentModule
        {
            get { return _currentModule; }
            set { _currentModule = value; }
        }

        public string CurrentReportIdentifier
        {
            get { return _currentReportIdentifier; }
            set { _currentReportIdentifier = value; }
        }

        public List<int> CurrentApplicationGroups
        {
            get { return _currentApplicationGroups; }
            set { _currentApplicationGroups = value; }
        }

        public List<BriveTor.ASM.Common.WebServices.SingleAttribute> StartupAttributes
        {
            get { return _startupAttributes; }
            set { _startupAttributes = value; }
        }

        public bool AttributeCollectionDirty { get; set; }

        public List<string> CurrentApplicationListColumns
        {
            get { return _currentApplicationListColumns; }
            set { _currentApplicationListColumns = value; }
        }
        #endregion properties


    }
    #endregion
}

namespace BriveTor.ASM.Controls
{
        /// <summary>
        /// Column whose cell template is ProgressCellModule, so each cell the grid creates for this
        /// column paints as a progress bar.
        /// </summary>
        public class DataGridViewProgressColumnModule : DataGridViewColumn
        {
            public DataGridViewProgressColumnModule()
            {
                CellTemplate = new ProgressCellModule();
            }

        }

        public class ProgressCellModule : DataGridViewTextBoxCell
        {

            /// <summary>
            /// The field starts at 1, but the constructor sets it to 100 before any use.
            /// </summary>
            private int _maximum = 1;

            public int Maximum
            {
                get
                {
                    return _maximum;
                }
                // Clamped to at least 1, so the divisions in Paint never divide by zero. A lower
                // maximum also pulls _progressValue down to it, and the cell is invalidated so an
                // attached grid repaints it.
                set
                {
                    _maximum = Math.Max(1, value);

                    if (_progressValue > _maximum)
                    { _progressValue = _maximum; }

                    if (this.DataGridView != null)
                    {
                        this.DataGridView.InvalidateCell(this);
                    }
                }
            }

            private ProgressModes _progress_mode;

            public ProgressModes Progress_mode
            {
                get
                {
                    return _progress_mode;
                }
                set
                {
                    _progress_mode = value;
                }
            }

            private int _progressValue;

            public int ProgressValue
            {
                get
                {
                    return _progressValue;
                }
                // Values outside 0..Maximum are stored as Maximum, so -5 with a maximum of 100
                // becomes 100 and draws a full bar. An attached grid repaints the cell after each
                // change.
                set
                {
                    if ((value < 0) || (value > _maximum))
                    {
                        _progressValue = _maximum;
                    }
                    else
                    {
                        _progressValue = value;
                    }

                    if (this.DataGridView != null)
                    {
                        this.DataGridView.InvalidateCell(this);
                    }
                }
            }

            private int _progressValue2;

            public int ProgressValue2
            {
                get
                {
                    return _progressValue2;
                }
                // Same clamping as ProgressValue; this value sizes the bar drawn first, under the
                // ProgressValue bar, with the mainColor gradients.
                set
                {
                    if ((value < 0) || (value > _maximum))
                    {
                        _progressValue2 = _maximum;
                    }
                    else
                    {
                        _progressValue2 = value;
                    }

                    if (this.DataGridView != null)
                    {
                        this.DataGridView.InvalidateCell(this);
                    }
                }
            }
            //Success Color
            private Color gapColor_g1 = Color.FromArgb(204, 224, 247);//01 - 013

            /// <summary>
            /// The gapColor stops colour the ProgressValue bar: g1 to g2 on its top strip and g3 to
            /// g4 on its lower part.
            /// </summary>
            private Color gapColor_g2 = Color.FromArgb(164, 200, 240);//02 - 01a

            private Color gapColor_g3 = Color.FromArgb(100, 162, 230);//03 - 01d

            private Color gapColor_g4 = Color.FromArgb(204, 224, 247);//04 - 025

            //Failure Color
            private Color mainColor_g1 = Color.FromArgb(254, 232, 239);//05 - 133

            /// <summary>
            /// The mainColor stops colour the ProgressValue2 bar the same way: g1 to g2 on top and
            /// g3 to g4 below.
            /// </summary>
            private Color mainColor_g2 = Color.FromArgb(246, 208, 211);//06 - 134

            private Color mainColor_g3 = Color.FromArgb(237, 145, 158);//07 - 135

            private Color mainColor_g4 = Color.FromArgb(240, 148, 163);//08 - 136

            public enum ProgressModes
            {
                Normal,
                Warning,
                Error
            }

            /// <summary>
            /// A new cell shows a 10 percent bar until a value is assigned.
            /// </summary>
            public ProgressCellModule()
            {
                _maximum = 100;
                _progressValue = 10;
            }

            /// <summary>
            /// Paints without calling base.Paint: it draws the text, clears the cell to white, and
            /// draws the ProgressValue2 bar and then the ProgressValue bar over it. Each bar is
            /// split into a top strip and a lower part, and the method finishes by redrawing the
            /// text in two clipped pieces and adding a 3D border.
            /// </summary>
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {

                StringFormat format = new StringFormat(StringFormat.GenericDefault);

                format.Alignment = StringAlignment.Near;

                format.FormatFlags = StringFormatFlags.NoWrap;

                format.LineAlignment = StringAlignment.Center;

                format.Trimming = StringTrimming.EllipsisCharacter;



                //Text at the back

                graphics.DrawString((string)this.Value, cellStyle.Font, Brushes.Black, cellBounds, format);



                // The fractions of the cell width each bar covers; 40 out of 100 gives 0.4, which
                // is an 80-pixel bar in a 200-pixel cell.
                float percent = (float)_progressValue / (float)Maximum;
                float percent2 = (float)_progressValue2 / (float)Maximum;

                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                //background color
                graphics.FillRectangle(Brushes.White, cellBounds);

                // The top strip takes 31 percent of the height and the lower part takes 70
                // percent; in a 20-pixel cell Convert.ToInt32 gives a 6-pixel strip and a 14-pixel
                // lower part.
                float fore_ground_position = 0.31f;

                float fore_ground_height = 0.70f; //moves bottom height; 

                // foreground colors for two tone progress bar.

                Color forecolor = Color.White;

                Color forecolor2 = Color.White;

                Color forecolor3 = Color.White;

                Color forecolor4 = Color.White;

                forecolor = gapColor_g1;

                forecolor2 = gapColor_g2;

                forecolor3 = gapColor_g3;

                forecolor4 = gapColor_g4;



                //actual foreground size and dimensions

                Rectangle rect = new Rectangle(cellBounds.Left, cellBounds.Top, Convert.ToInt32(cellBounds.Width * percent), Convert.ToInt32(cellBounds.Height * fore_ground_position));

                // The lower part starts one pixel above the strip's bottom edge, so the two pieces
                // overlap by a pixel and leave no gap.
                Rectangle rect1 = new Rectangle(cellBounds.Left, cellBounds.Top + Convert.ToInt32(cellBounds.Height * fore_ground_position) - 1, Convert.ToInt32(cellBounds.Width * percent), Convert.ToInt32(cellBounds.Height * fore_ground_height));



                //actual size and dimensions of progress bar

                Rectangle rect2 = new Rectangle(cellBounds.Left, cellBounds.Top, Convert.ToInt32(cellBounds.Width * percent2), Convert.ToInt32(cellBounds.Height * fore_ground_position));

                Rectangle rect3 = new Rectangle(cellBounds.Left, cellBounds.Top + Convert.ToInt32(cellBounds.Height * fore_ground_position) - 1, Convert.ToInt32(cellBounds.Width * percent2), Convert.ToInt32(cellBounds.Height * fore_ground_height));



                // A zero-width rectangle is skipped because LinearGradientBrush throws when its
                // rectangle has zero width.
                if (rect2.Width != 0)
                {
                    //progress bar colors
                    Brush br2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, mainColor_g1, mainColor_g2, 90.0F);

                    Brush br3 = new System.Drawing.Drawing2D.LinearGradientBrush(rect3, mainColor_g3, mainColor_g4, 90.0F);



                    // The lower part is filled before the top strip, so the strip's gradient
                    // covers the one-pixel overlap.
                    graphics.FillRectangle(br3, rect3);

                    graphics.FillRectangle(br2, rect2);



                    br2.Dispose();

                    br3.Dispose();
                }



                // The ProgressValue bar is painted second, so it lies over the ProgressValue2 bar
                // wherever the two overlap.
                if (rect.Width != 0)
                {

                    Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(rect, forecolor, forecolor2, 90.0F);

                    Brush br1 = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, forecolor3, forecolor4, 90.0F);



                    graphics.FillRectangle(br1, rect1);

                    graphics.FillRectangle(br, rect);



                    br.Dispose();

                    br1.Dispose();

                }

                //show text on progress bar
                if (this.FormattedValue is String)
                {
                    // Covers the filled part of the bar, inset 2 pixels from the top and left
                    // edges, with a width of (Width - 2) times percent.
                    RectangleF clipRect = new RectangleF(cellBounds.Left + 2, cellBounds.Top + 2, (cellBounds.Width - 2) * percent, cellBounds.Height - 4);

                    // Covers the area from the right edge of the filled part to the cell's right
                    // edge, so together the two clips cover the text across the whole cell.
                    RectangleF clipRect2 = new RectangleF(clipRect.Right, cellBounds.Top, cellBounds.Width - clipRect.Width, cellBounds.Height);



                    // The text is drawn once inside each clip, each time with the same black brush
                    // and format.
                    graphics.SetClip(clipRect);

                    graphics.DrawString((string)this.Value, cellStyle.Font, Brushes.Black, cellBounds, format);

                    graphics.ResetClip();



                    graphics.SetClip(clipRect2);

                    graphics.DrawString((string)this.Value, cellStyle.Font, Brushes.Black, cellBounds, format);

                    graphics.ResetClip();
                }



                //super 3d border
                ControlPaint.DrawBorder3D(graphics, cellBounds);

            }
        }
}
