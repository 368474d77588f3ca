/*
 * Holds the state of one rule module's analysis run and also serves as a thread-safe key/value
 * cache for data that rules share. The constructor prepares the report's axes and mappings.
 * PrepareAnalysis then builds the application lookup, narrows the applications to those still
 * needing analysis and marks them Processing. PreProcessApplications records the current rule so
 * that ProcessFailure can log it. FinishAnalysis marks the filtered applications Analysed, tagged
 * with the processing id, and purges value caches. Cell writes, axis mapping and per-parent
 * summaries are passed on to Report, AxisMappings and CellSummaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Globalization;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class ReportDataGenerator : ThreadSafeDictionary<string, object>, IDisposable, IReportDataGenerator
    {
	    #region Private Fields
        private List<BriveTor.ASM.BusinessLogic.Objects.DeprecatedMappingItem> _delta_mappings;
        private asm_processing _processing;
        /// <summary>
        /// Identifiers of the rule last started through PreProcessApplications. ProcessFailure
        /// reports them and afterwards clears only _last_rule.
        /// </summary>
        private string _last_rule_module = null;
        private string _last_rule_group = null;
        private string _last_rule = null;
        private OSImageItem _current_image_identifier;
        private OSImageItem[] _images;
        private bool _openquery;
        private RuleModule _rule_module;
        private CultureInfo _culture;
        private List<ApplicationId> _application_id_list;
        private AxisMappings _axis_mappings;
	    private RuleStartedProcessingDelegate _rule_started_callback;
        private IntraProcessApplicationsDelegate _intraprocess_applications_callback;
        private IdleDelegate _sql_executing_callback;
        private List<asm_application> _apps;
        private AppLookup _app_lookup;
        /// <summary>
        /// Comma-separated application ids. BuildApplicationHelpers first sets it to every
        /// application, and FilterApplications then narrows it. An empty string makes the
        /// sticky-state updates skip.
        /// </summary>
        private string _application_ids;
        private Report _report;
        private bool _disposed = false;
        #endregion

        #region Public Properties
        public OSImageItem CurrentImage 
        { 
            get { return _current_image_identifier; }
            set { _current_image_identifier = value; }
        }
        /// <summary>
        /// With two images, the first is the pre image and the second the post image. With one
        /// image there is only a post image, so PreImage is null. Any other count gives null for
        /// both.
        /// </summary>
        public OSImageItem PreImage
        {
            get
            {
                if (_images == null)
                    return null;
                if (_images.Count() == 2)
                    return _images[0];
                return null;
            }
        }
        public OSImageItem PostImage
        {
            get
            {
                if (_images == null)
                    return null;
                if (_images.Count() == 1)
                    return _images[0];
                if (_images.Count() == 2)
                    return _images[1];
                return null;
            }
        }
        public OSImageItem[] Images 
        { 
            get { return _images; }
            set { _images = value; }
        }
        public bool IsOpenquery
        {
            get { return _openquery; }
            set { _openquery = value; }
        }
        public string deltaIdentifier { get; set; }
        public List<ApplicationId> ApplicationIDList
        {
            get { return _application_id_list; }
        }
        public bool ForceReanalysis { get; set; }
        #endregion

        #region Public Methods
        public void CacheData(string key, object data)
        {
            SetValue(key, data);
        }
        /// <summary>
        /// Returns false with default(T) when the key is absent. A stored value of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public bool TryGetCachedData<T>(string key, out T data)
        {
            data = default(T);
            object obj;
            bool ret_val = TryGetValue(key, out obj);
            if(ret_val)
                data = (T)obj;
            return ret_val;
        }
        /// <summary>
        /// One CellSummaries per rule-tree node, each built over the Applications list.
        /// </summary>
        private Dictionary<Parent, CellSummaries> _summaries = new Dictionary<Parent, CellSummaries>();
        #endregion

        #region Constructor
        /// <summary>
        /// Axes one and four are synchronised before GetAxes loads the axes. Then an axis-two entry
        /// is added for each rule group and an axis-three entry for each of its rules, keyed by the
        /// report id. AxisMappings is built last from the report/product pairs.
        /// </summary>
        public ReportDataGenerator(
            Transaction tran, 
            RuleModule rule_module, 
            CultureInfo culture, 
            List<asm_application> del_apps, 
            asm_processing processing, 
            List<ApplicationId> application_ids_list, 
            List<Use> uses, 
            IEnumerable<KeyValuePair<string, string>> report_x_product_enum,
            List<DeprecatedMappingItem> delta_mappings)
        {
	        
            _rule_module = rule_module;
            _report = new Report(rule_module);

            _delta_mappings = delta_mappings;
            
            _report.SyncAxisOne(tran);
            _report.SyncAxisFour(tran, delta_mappings);

            _apps = del_apps;
            _culture = culture;
            
            _report.GetAxes(tran, _culture);

            _processing = processing;
            _application_id_list = application_ids_list;
            foreach (RuleGroup rule_group in rule_module.GetRuleGroups())
            {
                rep_axis_two.AddAxis(tran, _report.ReportID, rule_group.Identifier);
                foreach (Rule rule in rule_group.GetRules())
                {
                    rep_axis_three.AddAxis(tran, _report.ReportID, rule_group.Identifier, rule.Identifier);
                }
            }
            
            _axis_mappings = new AxisMappings(tran, report_x_product_enum, rule_module.Identifier);
        }

        
        /// <summary>
        /// Leaves every field unset. Members that use the report, rule module, processing or axis
        /// mappings depend on the full constructor.
        /// </summary>
        public ReportDataGenerator()
        {
        }
        #endregion

        #region IReportDataGenerator implementation
        public CellSummaries GetSummariesForParent(Parent parent)
        {
            return GetSummariesForParent(parent, false);
        }
        /// <summary>
        /// With make_new, the existing entry is discarded. When the parent is a rule group, the
        /// entries of every rule group are discarded too, so all groups start again with fresh
        /// summaries. Without make_new, an existing entry is reused and a new one is created only
        /// on first request.
        /// </summary>
        public CellSummaries GetSummariesForParent(Parent parent, bool make_new)
        {
            CellSummaries summaries = null;
            if (make_new)
            {
                _summaries.Remove(parent);
                if (parent is RuleGroup)
                {
                    List<Parent> children = new List<Parent>();
                    foreach (var p in _summaries.Keys)
                        if (p is RuleGroup)
                            children.Add(p);
                    foreach (var child in children)
                        _summaries.Remove(child);
                }
            }
            if (make_new || !_summaries.TryGetValue(parent, out summaries))
            {
                summaries = new CellSummaries(Applications);
                _summaries.Add(parent, summaries);
            }
            return summaries;
        }        
        #endregion

        #region Call Back Public Methods
        public RuleStartedProcessingDelegate RuleStartedCallback
        {
            get { return _rule_started_callback; }
            set { _rule_started_callback = value; }
        }
	    public IntraProcessApplicationsDelegate IntraProcessApplicationsCallback
                {
                    get { return _intraprocess_applications_callback; }
                    set { _intraprocess_applications_callback = value; }
                }
        /// <summary>
        /// Always two seconds.
        /// </summary>
        public TimeSpan SqlExecutingCallbackPollInterval
        {
	        get {
                return new TimeSpan(0, 0, 2);
            }
        }

        public IdleDelegate SqlExecutingCallback
        {
            get { return _sql_executing_callback; }
            set { _sql_executing_callback = value; }
        }
        public List<asm_application> Applications
        {
            get { return _apps; }
        }
        public string RuleModuleID
        {
            get { return _rule_module.Identifier; }
        }

        public void PreProcessApplications(DataLayer.BaseLayer.Transaction tran, Child child)
        {
	        // Only rules are recorded. A rule's Parent is its group and Parent.Parent is its
	        // module.
	        if (child is Rule)
	        {
		        _last_rule_module = child.Parent.Parent.Identifier;
		        _last_rule_group = child.Parent.Identifier;
		        _last_rule = child.Identifier;
                if (_rule_started_callback != null)
                    _rule_started_callback((Rule)child);
            }
        }

        public void ProcessFailure(DataLayer.BaseLayer.Transaction tran, Exception e)
        {
	        // Uses the identifiers captured by the most recent PreProcessApplications. Clearing
	        // _last_rule afterwards leaves the module and group values in place.
	        _processing.RuleFailed(
		        tran,
		        _last_rule_module,
		        _last_rule_group,
		        _last_rule,
		        e.Message);

	        _last_rule = null;
        }

        public void HandleCancel(DataLayer.BaseLayer.Transaction tran, int rule_module_id)
        {
            // On cancel, the filtered applications are marked Stale both overall and for this rule
            // module. Nothing is written when no application passed the filter.
            if (!string.IsNullOrEmpty(ApplicationIDs))
            {
                asm_sticky_application.SetState(tran, asm_sticky_application_state.Stale(tran), ApplicationIDs);
                asm_sticky_application_rule_module.SetState(tran, rule_module_id, asm_sticky_application_state.Stale(tran), ApplicationIDs,null);
            }
        }

        public void IntraProcessApplications(DataLayer.BaseLayer.Transaction tran, Child child)
        {
                    if (_intraprocess_applications_callback != null && child is Rule)
                        _intraprocess_applications_callback(tran, (Rule)child);
                }
        
        /// <summary>
        /// BuildApplicationHelpers must run first because it fills AppId2App, which
        /// FilterApplications reads. Any exception is rethrown as a plain Exception carrying only
        /// the message, so callers do not see the original type or stack trace.
        /// </summary>
        public void PrepareAnalysis(Transaction tran, RuleModule rule_module, string imageIdentifier, bool isStart)
        {

                    try
                    {
                        Logger.In();

                        BuildApplicationHelpers(tran);
                        FilterApplications(tran);
                        
                        if (!string.IsNullOrEmpty(ApplicationIDs))
                        {
                            asm_sticky_application.SetState(tran, asm_sticky_application_state.Processing(tran), ApplicationIDs);
                            asm_sticky_application_rule_module.SetState(tran, rule_module.Id, asm_sticky_application_state.Processing(tran), ApplicationIDs,null);
	                                }
                    }
                    catch(Exception ex)
	                {
                        throw new Exception( ex.Message );
	                }
        }

        public void FinishAnalysis(Transaction tran, RuleModule rule_module)
        {

            try
                    {     
                        // The processing id is stored as the state details. GetNonAnalyzedApps
                        // later treats only apps analysed under a different id as done.
                        if (!string.IsNullOrEmpty(ApplicationIDs))
                        {
                            asm_sticky_application.SetState(tran, asm_sticky_application_state.Analysed(tran), ApplicationIDs);
                            asm_sticky_application_rule_module.SetState(tran, rule_module.Id, asm_sticky_application_state.Analysed(tran), ApplicationIDs, _processing.processing_id.ToString());
			}
                        // Dropping the lookup leaves AppId2App null until the next
                        // PrepareAnalysis.
                        _app_lookup = null;
                    }
		finally
		{
			// The cache purges run even when a state update throws.
			rep_value.PurgeCache();
			rep_datum.PurgeCache();
                }
                }
        #endregion

        #region Private Methods
        private void FilterApplications(Transaction tran)
        {
            List<asm_application> nonAnalyzedApps = new List<asm_application>();
            string filteredIds = string.Empty;
            // Each id's transient value is the key into AppId2App for the application record.
            foreach(ApplicationId appID in GetNonAnalyzedApps(tran))
        {
                Transaction apptran = new Transaction(tran);
                asm_application app = AppId2App[(int)appID.GetTransient(apptran)];
                nonAnalyzedApps.Add(app);
            }
            foreach (var app in nonAnalyzedApps)
            {
                // Open queries keep every application. Otherwise a web report keeps only
                // web-category applications and any other report keeps only non-web ones. For
                // example, apps 3 (web) and 7 (non-web) give "3" for a web report and "7" for any
                // other report.
                if (IsOpenquery
                    || ReportHelper.IsReportWeb(RuleModuleID) && app.source_category_id == asm_source_category.WebApplication(tran)
                    || !ReportHelper.IsReportWeb(RuleModuleID) && app.source_category_id != asm_source_category.WebApplication(tran))
                {
                    if (filteredIds.Length > 0)
                        filteredIds += ",";
                    filteredIds += app.application_id.ToString();
                }
                    }
            // Replaces the full list that BuildApplicationHelpers set.
            ApplicationIDs = filteredIds;
        }

        private List<ApplicationId> GetNonAnalyzedApps(Transaction tran)
        {
            // Forced reanalysis skips the state lookup and returns every application.
            if (ForceReanalysis)
                return ApplicationIDList;

            List<int> stickyList = ApplicationIDList.Select(a => (int)a.GetSticky(tran)).ToList();

            System.Data.DataSet leftoverApps = asm_sticky_application_rule_module.GetStickyApplicationStates(tran, stickyList, new List<int>() { _rule_module.Id });
            // An app counts as analysed only when its state is Analysed under a different
            // processing id, so apps analysed earlier in this same run stay in the list. For
            // example, with processing id 12, an app whose row is (Analysed, 11) is dropped and
            // one with (Analysed, 12) is kept.
            List<int> analyzedAppIds = leftoverApps.Tables[0].Select(string.Format("State = 'Analysed' AND StateDetails <> '{0}'", _processing.processing_id)).AsEnumerable().Select(r => r.Field<int>("ApplicationId")).ToList();
            // Matching uses the sticky id on both sides, the same id the state query was given.
            List<ApplicationId> nonanalyzedApps = ApplicationIDList.Where(a => !analyzedAppIds.Contains((int)a.GetSticky(tran))).ToList();
            return nonanalyzedApps;
        }
		
        public AppLookup AppId2App
        {
            get { return _app_lookup; }
        }

        public string ApplicationIDs
        {
            get { return _application_ids; }
            set { _application_ids = value; }
        }
        
        private void BuildApplicationHelpers(Transaction tran)
        {
            _app_lookup = new AppLookup();
            asm_application[] list = null;
            list = asm_application.RetrieveAll(tran.DBL_Transaction);
            foreach (asm_application app in list)
                _app_lookup.Add(app.application_id, app);
            // Starts from all applications passed to the constructor. FilterApplications narrows
            // this string later.
            _application_ids = asm_application.BuildAppIDString(Applications.ConvertAll<int>(delegate(asm_application app) { return app.application_id; }));
                }
        #endregion

        #region Report Cube Properties
        public Report Report
        {
            get { return _report; }
            internal set { _report = value; }
        }
        
        public void SetCell(DataLayer.BaseLayer.Transaction tran, int appId, string identifier2, string identifier3, Cell cell)
        {
            // The write is handled by the report, which is also given this generator.
            _report.SetCell(tran, appId, identifier2, identifier3, cell, this);
        }
        #endregion

        #region AxisMappings Convenience Methods
        public int AppplicationIdentifierToAppTID(string identifier)
        {
            return _axis_mappings.AppplicationIdentifierToAppTID(identifier);
        }
        internal string AppTIDToAppplicationIdentifier(int app_tid)
        {
            return _axis_mappings.AppTIDToAppplicationIdentifier(app_tid);
        }

        /// <summary>
        /// Resolves one cell's application and four axis identifiers to nullable axis ids through
        /// AxisMappings.
        /// </summary>
        internal void Map(string report_identifier, int app_tid, string axis_one_identifier, string axis_two_identifier, string axis_three_identifier, string axis_four_identifier, out int? axis_one_id, out int? axis_two_id, out int? axis_three_id, out int? axis_four_id, out int? eta, out int? theta, out int? iota)
        {
            _axis_mappings.Map(report_identifier, app_tid, axis_one_identifier, axis_two_identifier, axis_three_identifier,
                axis_four_identifier, out axis_one_id, out axis_two_id, out axis_three_id, out axis_four_id, out eta, out theta, out iota);
}
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The _disposed flag makes every Dispose call after the first do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _axis_mappings.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion

        #region Call Back Delegate Types
        public delegate void IntraProcessApplicationsDelegate(DataLayer.BaseLayer.Transaction tran, Rule rule);
	    public delegate void RuleStartedProcessingDelegate(Rule rule);
        #endregion
    }
} 
