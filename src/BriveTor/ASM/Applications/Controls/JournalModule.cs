/*
 * Shows and edits the compatibility journal of one application against licensed rule modules.
 * ChangeApp stores the application, merges license uses into _dict_app_uses and calls RefreshData.
 * RefreshData builds the per-module RAG cache on its first successful call, then RefreshHistory
 * fills gridHistory and loads the status, comment and RAG picture. Changing a radio button or the
 * comment marks the record Updated, and Save writes it through CompatibilityMgmntFacade only in
 * that state. The module combo box decides whether history covers every module or only RuleModule,
 * and the grid's delete column removes single entries after confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Security;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications.Controls
{
    internal partial class JournalModule : UserControl
    {
        /// <summary>
        /// Every refresh method and Save returns early while this is null, so ChangeApp must run
        /// before anything shows.
        /// </summary>
        public Application SelectedApplication { get; set; }
        /// <summary>
        /// Must be set before the first RefreshData: its Ids seed every module's entry in
        /// _report_app_rags, and a null array there sends the build into its catch block.
        /// </summary>
        public Application[] AllApps { get; set; }

        /// <summary>
        /// Passed by reference to LicensingFacade.ReadUses on each PopulateEntitlements call, so
        /// the facade can replace it between calls.
        /// </summary>
        private string _last_license_hash = String.Empty;

        /// <summary>
        /// Id of the chosen comment last loaded by GetModuleDetails, or 0 after Reset; Save sends
        /// it as the Id of the new comment object.
        /// </summary>
        private int StatusId { get; set; }

        /// <summary>
        /// New means the form matches what was loaded; Updated means the user changed a status or
        /// the comment, and only then does Save write anything.
        /// </summary>
        private enum RecordState
        {
            New = 0,
            Updated = 1,
        }

        private RecordState JournalRecordState { get; set; }

        /// <summary>
        /// Cache keyed by module Identifier, then by application Id, holding the RAG value (-1
        /// until fetched). It stays null until RefreshData builds it, and is set back to null when
        /// that build fails, so the next RefreshData tries again.
        /// </summary>
        private Dictionary<string, Dictionary<int, int>> _report_app_rags;

        /// <summary>
        /// Uses grouped by AppSID. PopulateEntitlements only appends, so repeated calls can add
        /// duplicate entries, which ShouldHideRAG ignores because it only looks for a match.
        /// </summary>
        private readonly Dictionary<int, List<Use>> _dict_app_uses = new Dictionary<int, List<Use>>();
        
        /// <summary>
        /// Licensed active modules loaded by RefreshData; becomes an empty array when loading
        /// fails, which turns the RefreshHistory loop and the all-modules Save into no-ops.
        /// </summary>
        private RuleModule[] _rule_modules;

        /// <summary>
        /// Item last picked in cbModules. GetModuleDetails, GetCompatibilityCommentObject and the
        /// single-module Save read it, so they need a module to have been selected first.
        /// </summary>
        private RuleModule RuleModule { get; set; }

        /// <summary>
        /// These four wrappers map directly to the radio buttons; setting one fires CheckedChanged
        /// whenever the checked state changes, which marks the record Updated.
        /// </summary>
        private bool StatusUnkown {
            get { return rbtnStatusUnknown.Checked; }
            set { rbtnStatusUnknown.Checked = value; }
        }

        private bool StatusKnownIssues {
            get { return rbtnStatusKnownIssues.Checked; }
            set { rbtnStatusKnownIssues.Checked = value; }
        }

        private bool StatusIncompatible {
            get { return rbtnStatusIncompatible.Checked; }
            set { rbtnStatusIncompatible.Checked = value; }
        }

        private bool StatusCompatible {
            get { return rbtnStatusCompatible.Checked; }
            set { rbtnStatusCompatible.Checked = value; }
        }

        /// <summary>
        /// Setting this fires TextChanged when the text changes, so code that loads a comment must
        /// set JournalRecordState back to New afterwards.
        /// </summary>
        private string Comment {
            get { return txtComment.Text; }
            set { txtComment.Text = Convert.ToString(value); }
        }

        /// <summary>
        /// Stores the value as an invariant string in pictRAG.Tag and picks the image: int.MinValue
        /// hides the RAG, 0, 5 and 10 get their own images, and -1 or any other value such as 7
        /// falls to rag_99.
        /// </summary>
        private int LastAppRag {
            set {
                pictRAG.Tag = value.ToString(CultureInfo.InvariantCulture);
                switch (value) {
                    case int.MinValue : 
                        pictRAG.Image = Images.rag_hidden;
                        break;
                    case -1 : 
                        pictRAG.Image = Images.rag_99;
                        break;
                    case 0 : 
                        pictRAG.Image = Images.rag_0;
                        break;
                    case 5 : 
                        pictRAG.Image = Images.rag_5;
                        break;
                    case 10 : 
                        pictRAG.Image = Images.rag_10;
                        break;
                    default :
                        pictRAG.Image = Images.rag_99;
                        break;
                }
            }
        }

        public JournalModule()
        {
            // Set before InitializeComponent; GetModuleDetails and Reset later set it back to New
            // after their own control changes.
            JournalRecordState = RecordState.New;
            InitializeComponent();
            gridHistory.ColumnAdded += gridHistory_ColumnAdded;
            // InitializeComponent attaches ColumnAdded only after it adds the columns, so they are
            // cleared and re-added here to make gridHistory_ColumnAdded run for colDelete and
            // apply the permission check.
            gridHistory.Columns.Clear();
            gridHistory.Columns.AddRange(new DataGridViewColumn[] {  
                colCompId, colStatusId, colDate, colUser, colModule, colChange, colComment, colDelete
            });
            gridHistory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Overrides the designer's hidden row headers, so the DataGridViewRowHeaderNumberCell
            // that UpdateHistory assigns to each row is visible.
            gridHistory.RowHeadersVisible = true;
            RefreshModuleList();
        }

        /// <summary>
        /// Cahnge the app in the control
        /// </summary>
        /// <param name="app"></param>
        public void ChangeApp(Application app)
        {
            // Entitlements must be loaded before RefreshData, because GetModuleDetails decides
            // whether to hide the RAG from _dict_app_uses.
            SelectedApplication = app;
            PopulateEntitlements();
            RefreshData();
        }

        private void PopulateEntitlements()
        {
            // A null result leaves the existing entitlements untouched; any other result is merged
            // into them.
            Use[] uses = LicensingFacade.ReadUses(ParentForm, ref _last_license_hash);
            if (uses == null) return;
            foreach (Use use in uses)
            {
                // Groups uses by application: the first use for an AppSID creates its list and
                // later uses append to it.
                if (_dict_app_uses.ContainsKey(use.AppSID)) {
                    _dict_app_uses[use.AppSID].Add(use);
                }
                else {
                    var list_uses = new List<Use> {use};
                    _dict_app_uses.Add(use.AppSID, list_uses);
                }
            }
        }

        private bool ShouldHideRAG(string product_name, int app_id)
        {
            // Hidden unless the application has a use whose ProductIdentifier equals the module's
            // ProductName under an ordinal, case-insensitive compare; e.g. "Suite" matches
            // "SUITE". An application with no uses is always hidden.
            bool should_hide_rag = true;
            if (_dict_app_uses.ContainsKey(app_id)) { 
                List<Use> entitlements = _dict_app_uses[app_id];
                foreach (Use entitlement in entitlements) {
                    bool same = (0 == string.Compare(entitlement.ProductIdentifier, product_name, StringComparison.OrdinalIgnoreCase));
                    if (same == true) {
                        should_hide_rag = false;
                        break;
                    }
                }
            }
            return should_hide_rag;
        }

        /// <summary>
        /// Gets RAG against the module in the selected app
        /// </summary>
        /// <param name="module"></param>
        /// <param name="app_id"></param>
        private void GetAppRag(RuleModule module, int app_id)
        {
            // Only modules already in the cache are fetched, so a module missing from it keeps no
            // entry and the caller's lookup decides what happens.
            if (_report_app_rags.ContainsKey(module.Identifier)) {
                ApplicationRags[] arrRAGS = ReportFacade.GetModuleActionRAGforAppsFromRepository(ParentForm, module.Id, new[] { app_id });
                if (arrRAGS == null) { return; }
                int rag = -1;
                if(arrRAGS.Any()) {
                    rag = arrRAGS[0].customized_rag;
                }
                // A null reply returns early and keeps the previous cached value; an empty reply
                // stores -1; otherwise the first entry's customized_rag is stored. The indexer
                // adds the app key when it is missing.
                _report_app_rags[module.Identifier][app_id] = rag;
            }
        }

        /// <summary>
        /// Refresh the data of from module journal control
        /// </summary>
        public void RefreshData()
        {
            // Runs before the cache check. If the index actually changes,
            // cbModules_SelectedIndexChanged fires straight away and can refresh history, so the
            // cache and _rule_modules must already exist at that point.
            cbModules.SelectedIndex = 0;
            
            // Get statuses and comments for each module
            if (_report_app_rags == null)
            {
                var timedMessage = new TimedMessagePopup("Retrieving Initial Journal Entries", "Retrieving initial journal entries and historic comments.", 0);
                try
                {
                    // Each module gets an inner dictionary with every AllApps Id set to -1. A
                    // duplicate module Identifier or application Id makes Add throw and lands in
                    // the catch block.
                    _report_app_rags = new Dictionary<string, Dictionary<int, int>>();
                    _rule_modules = ModuleFacade.GetLicensedActiveModules(true).ToArray();
                    foreach (RuleModule module in _rule_modules)
                    {
                        _report_app_rags.Add(module.Identifier, new Dictionary<int, int>());
                        // The array is sized only to AllApps.Length; the loop reads Ids from
                        // AllApps itself.
                        var arrAppIds = new Application[AllApps.Length];
                        for (int j = 0; j < arrAppIds.Length; j++) {
                            _report_app_rags[module.Identifier].Add(AllApps[j].Id, -1);
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed build leaves no cache and no modules, so history stays empty and
                    // the next RefreshData tries again.
                    _report_app_rags = null;
                    _rule_modules = new RuleModule[0];
                }

                // The popup is closed on both the success and failure paths, because the catch
                // block does not rethrow.
                timedMessage.Closer();
            }
            // Populate history
            RefreshHistory();
        }

        /// <summary>
        /// This method should be used to display only
        /// </summary>
        public void RefeshRuleModuleHistory()
        {
            // Shows only the combo-selected RuleModule. Unlike RefreshHistory, it does not clear
            // Comment, so the old text stays unless a chosen comment replaces it.
            if (SelectedApplication == null) return;
            gridHistory.Rows.Clear();

            // Only the first ApplicationCompatibility returned is used for both the history rows
            // and the loaded details.
            var ruleModuleCompatibility = CompatibilityMgmntFacade.GetCompatibilityRuleModule(RuleModule.Id, SelectedApplication.Id);

            if (ruleModuleCompatibility != null && ruleModuleCompatibility.Length > 0)
            {
                // Populate history
                InitHistory(RuleModule, ruleModuleCompatibility[0]);
                // Select latest comment
                GetModuleDetails(SelectedApplication.Id, ruleModuleCompatibility[0]);
            }
            else
            {
                // No status,  Select latest comment
                GetModuleDetails(SelectedApplication.Id, null);

            }
            
        }

        /// <summary>
        /// Refresh the history comments 
        /// </summary>
        public void RefreshHistory()
        {
            // Clears the grid and comment, then appends every module's comments. The status,
            // comment and RAG picture left behind come from the last GetModuleDetails call.
            if (SelectedApplication == null) return;
            gridHistory.Rows.Clear();
            Comment = "";
            
            // GetModuleDetails overwrites StatusId and Comment only when a chosen comment exists,
            // so the last module in _rule_modules order that has one wins. The RAG shown always
            // belongs to RuleModule, not to the loop's module.
            foreach (RuleModule ruleModule in _rule_modules)
            {
                ApplicationCompatibility[] ruleModuleCompatibility = CompatibilityMgmntFacade.GetCompatibilityRuleModule(ruleModule.Id, SelectedApplication.Id);
                if (ruleModuleCompatibility != null && ruleModuleCompatibility.Length > 0)
                {
                    // Populate history
                    InitHistory(ruleModule, ruleModuleCompatibility[0]);
                    // Select latest comment
                    GetModuleDetails(SelectedApplication.Id, ruleModuleCompatibility[0]);
                }
                else
                {
                    // No status,  Select latest comment
                    GetModuleDetails(SelectedApplication.Id, null);

                }
            }
        }

        /// <summary>
        /// Refresh the rule module List
        /// </summary>
        public void RefreshModuleList()
        {
            cbModules.InitModuleList(false, false, true);
        }

        /// <summary>
        /// Save the changes to the database
        /// </summary>
        public void Save()
        {
            // Nothing is written unless the user changed a status or the comment since the last
            // load or Reset.
            if(SelectedApplication == null) { return; }
            if (JournalRecordState != RecordState.Updated) return;
            //For all modules - create a new compatibility comment on each module for this application.
            if (cbModules.SelectedIndex == 0)
            {
                // Index 0 is treated as all modules: one comment object built from the form goes
                // to every licensed module. Its Name is still RuleModule.Name, the combo item's
                // name.
                var ruleModuleIds = new int[_rule_modules.Length];
                for (var i = 0; i < _rule_modules.Length; i++)
                    ruleModuleIds[i] = _rule_modules[i].Id;
                
                var comps = CompatibilityMgmntFacade.CreateCompatibilityRuleModule(ruleModuleIds, SelectedApplication.Id, GetCompatibilityCommentObject());
                foreach (var comp in comps) {
                    if (comp != null) {
                        // Each returned record is matched back to its module by RuleModuleId to
                        // get the row's name. Single throws if no module or more than one has that
                        // Id. Null results get no row.
                        UpdateHistory(comp.Id, _rule_modules.Single(x => x.Id == comp.RuleModuleId).Name, comp.ChosenComment);
                    }
                }
                return;
            }

            // Just for the specified module
            var result = CompatibilityMgmntFacade.CreateCompatibilityRuleModule(new[] { RuleModule.Id }, SelectedApplication.Id, GetCompatibilityCommentObject());
            // Clears the form and sets the state back to New before the new rows are added; the
            // rows come from the facade result, not from the form. The all-modules path above
            // skips this reset.
            Reset();
            foreach (var status in result) {
                if (status != null) {
                    UpdateHistory(status.Id, RuleModule.Name, status.ChosenComment);
                }
            }
        }

        /// <summary>
        /// Adds the comments of the module to the history
        /// </summary>
        /// <param name="ruleModule"></param>
        /// <param name="comp"></param>
        private void InitHistory(RuleModule ruleModule, ApplicationCompatibility comp)
        {
            // Adds one row per non-null historic comment, then one more for the chosen comment,
            // all under the same compatibility Id.
            if (comp != null && comp.Comments != null && ruleModule != null) {
                if (comp.Comments != null)
                {
                    foreach (ApplicationCompatibilityComment status in  comp.Comments)
                    {
                        if (status != null)
                        {
                            UpdateHistory(comp.Id, ruleModule.Name, status);    
                        } 
                                  
                    }
                }

                //Add the record for chosen Status
                if (comp.ChosenComment != null) {
                    // The chosen comment is added as its own row. UpdateHistory re-sorts after
                    // each add, so rows end up in date order whatever order they were added in.
                    UpdateHistory(comp.Id, ruleModule.Name, comp.ChosenComment);
                }

            }
        }

        /// <summary>
        /// Update the journal for the application
        /// </summary>
        /// <param name="compId"></param>
        /// <param name="inModuleName"></param>
        /// <param name="status">th selected MOdule status</param>
        private void UpdateHistory(int compId, string inModuleName, ApplicationCompatibilityComment status)
        {
            // A null status adds nothing. Layout is suspended only around a real add, so each
            // Suspend has a matching Resume.
            if (status != null) {
                gridHistory.SuspendLayout();
                // Values follow the column order compId, status Id, local creation time, login,
                // module name, icon and comment text; colDelete gets no value. A null Trust is
                // drawn as Low.
                int rowIndex =  gridHistory.Rows.Add(
                     compId,
                     status.Id,
                     status.Created.ToLocalTime(),
                     status.Login,
                     inModuleName,
                     GetCompatibilityCommentImage(status.Value, status.Trust ?? TrustEnum.Low),
                     status.Comment);
     
                // The compatibility Id is also put in Tag, so GetCompIdFromRowCell can still read
                // the integer if the cell's text shows "True" or "False".
                gridHistory.Rows[rowIndex].Cells[colCompId.Index].Value = compId;
                gridHistory.Rows[rowIndex].Cells[colCompId.Index].Tag = compId;
                gridHistory.Rows[rowIndex].HeaderCell = new DataGridViewRowHeaderNumberCell();
                // The whole grid is sorted again after each row, newest first, because colDate
                // holds DateTime values.
                gridHistory.Sort(colDate, ListSortDirection.Descending);
                gridHistory.ResumeLayout();
            }
        }

        /// <summary>
        /// Scales the whole source into a new bitmap of the requested size. The caller owns the
        /// result; the source is not disposed.
        /// </summary>
        public Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            var result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(b, 0, 0, nWidth, nHeight);
            return result;
        }

        /// <summary>
        /// Maps a status and trust level to the icon shown in the colChange column.
        /// </summary>
        private Bitmap GetCompatibilityCommentImage(CompatibilityCommentEnum status, TrustEnum trust)
        {
            Bitmap compIcon;
            switch (status)
            {
                    
                // The four plain statuses get a new 16x16 copy of their resource image on every
                // call; the extended statuses below return the resource images unchanged.
                case CompatibilityCommentEnum.COMPATIBLE:
                    compIcon = ResizeBitmap(Images.rag_j_g, 16, 16);
                    break;
                case CompatibilityCommentEnum.INCOMPATIBLE:
                    compIcon = ResizeBitmap(Images.rag_j_r, 16, 16);
                    break;
                case CompatibilityCommentEnum.KNOWN_ISSUES:
                    compIcon = ResizeBitmap(Images.rag_j_a, 16, 16);
                    break;
                case CompatibilityCommentEnum.UNKNOWN:
                    compIcon = ResizeBitmap(Images.rag_j_u, 16, 16);
                    break;
                case CompatibilityCommentEnum.EXT_COMPATIBLE_GREEN:
                    // For extended statuses, Low and Medium trust pick an image for the exact
                    // status. Any other trust picks one image per family, so EXT_COMPATIBLE_GREEN,
                    // _AMBER and _RED with High trust all give rag_h_g.
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_g_g;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_g_g;
                            break;
                        default:
                            compIcon = Images.rag_h_g;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_COMPATIBLE_AMBER:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_g_a;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_g_a;
                            break;
                        default:
                            compIcon = Images.rag_h_g;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_COMPATIBLE_RED:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_g_r;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_g_r;
                            break;
                        default:
                            compIcon = Images.rag_h_g;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_ISSUES_GREEN:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_a_g;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_a_g;
                            break;
                        default:
                            compIcon = Images.rag_h_a;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_ISSUES_AMBER:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_a_a;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_a_a;
                            break;
                        default:
                            compIcon = Images.rag_h_a;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_ISSUES_RED:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_a_r;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_a_r;
                            break;
                        default:
                            compIcon = Images.rag_h_a;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_INCOMPATIBLE_GREEN:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_r_g;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_r_g;
                            break;
                        default:
                            compIcon = Images.rag_h_r;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_INCOMPATIBLE_AMBER:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_r_a;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_r_a;
                            break;
                        default:
                            compIcon = Images.rag_h_r;
                            break;
                    }
                    break;
                case CompatibilityCommentEnum.EXT_INCOMPATIBLE_RED:
                    switch (trust)
                    {
                        case TrustEnum.Low:
                            compIcon = Images.rag_l_r_r;
                            break;
                        case TrustEnum.Medium:
                            compIcon = Images.rag_m_r_r;
                            break;
                        default:
                            compIcon = Images.rag_h_r;
                            break;

                    }
                    break;

                // Any status not listed, including values added to the enum later, shows
                // Images.unknown.
                default:
                    compIcon = Images.unknown;
                    break;
            }
            return compIcon;
        }

        /// <summary>
        /// The checks run in a fixed order, so if several buttons were checked the earliest listed
        /// wins; with none checked the result is UNKNOWN.
        /// </summary>
        private CompatibilityCommentEnum GetCompatibilityCommentEnum()
        {
            if (StatusIncompatible)
                return CompatibilityCommentEnum.INCOMPATIBLE;
            if (StatusKnownIssues)
                return CompatibilityCommentEnum.KNOWN_ISSUES;
            if (StatusUnkown)
                return CompatibilityCommentEnum.UNKNOWN;
            if (StatusCompatible)
                return CompatibilityCommentEnum.COMPATIBLE;
            return CompatibilityCommentEnum.UNKNOWN;
        }

        private ApplicationCompatibilityComment GetCompatibilityCommentObject()
        {
            // Builds the object Save sends. Created is stored in UTC and UpdateHistory converts it
            // back to local time for display. Trust is not set, so a new row is drawn as Low
            // trust.
            var status = new ApplicationCompatibilityComment
                {
                    Id = StatusId,
                    Name = RuleModule.Name,
                    Comment = Comment,
                    Created = DateTime.Now.ToUniversalTime(),
                    Login = UserProfile.Instance.UserInfo.LoginName,
                    Value = GetCompatibilityCommentEnum(),
                    Description = string.Empty,
                };
            return status;
        }

        private void GetModuleDetails(int app_id, ApplicationCompatibility comp)
        {
            // Loads the chosen comment's Id and text when present; otherwise StatusId and Comment
            // keep whatever they held.
            if (comp != null && comp.ChosenComment != null) { 
                // Select latest comment
                StatusId = comp.ChosenComment.Id;
                Comment = comp.ChosenComment.Comment ;
            }
            // The radio buttons always go back to Unknown here rather than to the loaded status.
            StatusCompatible = false;
            StatusIncompatible = false;
            StatusKnownIssues = false;
            StatusUnkown = true;
            // Must come after the comment and radio button changes, because their TextChanged and
            // CheckedChanged handlers set the state to Updated.
            JournalRecordState = RecordState.New;

            // int.MinValue hides the RAG picture when the application has no use for the module's
            // product.
            if (ShouldHideRAG(RuleModule.ProductName, app_id)) {
                LastAppRag = int.MinValue;
                return;
            }
            GetAppRag(RuleModule, app_id);
            // Reads the cached value after a possible refresh. This assumes RefreshData built the
            // cache with both RuleModule.Identifier and app_id in it.
            LastAppRag = _report_app_rags[RuleModule.Identifier][app_id];
        }

        /// <summary>
        /// Returns the form to its default: no status Id, empty comment and Unknown checked. The
        /// state is set to New last for the same reason as in GetModuleDetails.
        /// </summary>
        public void Reset()
        {
            StatusId = 0;
            Comment = string.Empty;
            StatusCompatible = false;
            StatusIncompatible = false;
            StatusKnownIssues = false;
            StatusUnkown = true;
            JournalRecordState = RecordState.New;
        }

        /// <summary>
        /// Every status button and the comment box share this rule: any change, from the user or
        /// from code, marks the record Updated.
        /// </summary>
        private void rbtnStatusUnknown_CheckedChanged(object sender, EventArgs e)
        {
            JournalRecordState = RecordState.Updated;
        }

        private void rbtnStatusKnownIssues_CheckedChanged(object sender, EventArgs e)
        {
            JournalRecordState = RecordState.Updated;
        }

        private void rbtnStatusIncompatible_CheckedChanged(object sender, EventArgs e)
        {
            JournalRecordState = RecordState.Updated;
        }

        private void rbtnStatusCompatible_CheckedChanged(object sender, EventArgs e)
        {
            JournalRecordState = RecordState.Updated;
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            JournalRecordState = RecordState.Updated;
        }

        private void cbModules_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items that are not RuleModule instances are ignored, so RuleModule keeps its
            // previous value.
            object itemAsModule = (sender as ComboBox).SelectedItem;
            if (itemAsModule is RuleModule)
            {
                RuleModule = (RuleModule)itemAsModule;
                // The all_modules entry shows every module's history; any other module shows only
                // its own.
                if (RuleModule.Identifier == "all_modules")
                {
                    RefreshHistory();
                }
                else
                {
                    RefeshRuleModuleHistory();
                }
               
            }
        }

        private void gridHistory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Acts only on the delete button of a data row (RowIndex -1 is the header) whose Id
            // cells both hold values.
            if (e.RowIndex != -1 &&
                e.ColumnIndex == colDelete.Index &&
                gridHistory.Rows[e.RowIndex].Cells[colCompId.Index].Value != null &&
                gridHistory.Rows[e.RowIndex].Cells[colStatusId.Index].Value != null)
            {
                DialogResult dr = MessageBox.Show(Resources.JournalViewDeleteJournalRecordDialogText,
                    Resources.JournalViewDeleteJournalRecordDialogTitle,
                    MessageBoxButtons.YesNo);

                if (dr == DialogResult.Yes)
                {
                    var compId = 0;
                    try
                    {
                        // The status Id cell is unboxed straight to int, so a value of any other
                        // type throws and is rewrapped below.
                        compId = GetCompIdFromRowCell(e, compId);
                        int statusId = (int)gridHistory.Rows[e.RowIndex].Cells[colStatusId.Index].Value;
                        // The row is removed only when the facade reports success; a false result
                        // leaves the grid unchanged.
                        if (CompatibilityMgmntFacade.DeleteCompatibilityRuleModule(compId, statusId))
                        {
                            gridHistory.Rows.Remove(gridHistory.Rows[e.RowIndex]);
                        }
                    }
                    catch (Exception err)
                    {
                        // Every failure, including a bad Id read, is rethrown as an
                        // ApplicationException that carries the original message.
                        throw new ApplicationException("There was an error deleting compatibilty comment: " + err.Message);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the compatibility Id for the clicked row, or throws when it cannot be read.
        /// </summary>
        private int GetCompIdFromRowCell(DataGridViewCellEventArgs e, int compId)
        {
            string compIdAsString = gridHistory.Rows[e.RowIndex].Cells[colCompId.Index].Value.ToString();
            if (!string.IsNullOrEmpty(compIdAsString))
            {
                // Text equal to "True" or "False" falls back to the integer in Tag; any other text
                // must parse as an int, so "42" gives 42 and "abc" throws.
                if (isBooleanString(compIdAsString))
                {
                    compId = (int)gridHistory.Rows[e.RowIndex].Cells[colCompId.Index].Tag;
                }
                else
                {
                    int compIdAsInt;
                    bool isValidInt = int.TryParse(compIdAsString, out compIdAsInt);
                    if (isValidInt)
                    {
                        compId = compIdAsInt;
                    }
                    else
                    {
                        throw new Exception("Could not obtain value for compId.");
                    }
                }
            }
            else
            {
                throw new Exception("No value returned for compId.");
            }
            return compId;
        }

        private bool isBooleanString(string compIdAsString)
        {
            // bool.ToString gives "True" and "False", so the match is case-sensitive and "true" is
            // not treated as a boolean string.
            if (compIdAsString == true.ToString() || compIdAsString == false.ToString())
            {
                return true;
            }
            return false;
        }

        private void gridHistory_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // A column's Index is -1 until it joins a grid, so only the add of colDelete itself
            // matches here.
            if (e.Column.Index == colDelete.Index)
            {
                // PermissionHelper renames the delete column and then decides from this event
                // whether it is shown.
                colDelete.Name = PermissionHelper.Instance.GetName(GetType(), colDelete.GetType(), "colDelete");
                PermissionHelper.Instance.ControlShowPermission(colDelete, e);
            }
        }
    }
}
