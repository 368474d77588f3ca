/*
 * Builds read-only report configurations from the rule modules, groups, rules, customisations and
 * action packs returned by a reporting facade, and converts service enums and integer codes into
 * SDK enums. Get fetches everything in one facade call, then filters, orders and pages the modules
 * and wraps each one through a shared tracker. It then fills each not-yet-initialised module in a
 * fixed order: actions, groups, algorithms and customisations. That order matters because
 * Algorithms is derived from Groups, and the customisation step looks algorithms up through it.
 * Finally it marks every returned module initialised, so a later Get that gets the same tracked
 * instance skips refilling it. Analyze passes module and application ids to the facade and wraps
 * the returned batch id in a ProcessingState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obrotro.SDK.BriveTor.Facades;
using ASMServiceWC = BriveTor.ASM.Common.WebServices;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Class to hold tracked version of Report configuration
    /// </summary>
    internal class TrackedReportingConfiguration : HasDatabaseId, ITrackable<HasDatabaseId, TrackedReportingConfiguration>
    {
        /// <summary>
        /// The service-side rule module that every read-only property reads from directly, so those
        /// values come from the object passed at construction.
        /// </summary>
        ASMServiceWC.RuleModule serverObject;

        /// <summary>
        /// The base receives ruleModule.Id as the database id, so a null ruleModule throws before
        /// the body runs.
        /// </summary>
        internal TrackedReportingConfiguration(Server server, ASMServiceWC.RuleModule ruleModule) 
            : base(server, ruleModule.Id)
        {
            this.serverObject = ruleModule;

            // Every collection starts empty; only Get fills them, once per instance, guarded by
            // _initialised.
            this.Groups = new List<TrackedAlgorithmGroup>();
            this.CustomizationsByAlgorithmIdentifier = new Dictionary<string, List<AlgorithmCustomization>>();
            this.ActionsByIdentifier = new Dictionary<string, AlgorithmAction>();
            this.ActionChoicesbyAlgorithmIdentifier = new Dictionary<string, ActionChoice>();
            this.ActionSuggestionsbyAlgorithmIdentifier = new Dictionary<string, List<ActionChoice>>();

        }

        /// <summary>
        /// Configurations cannot be changed through the SDK, so any attempt to commit properties
        /// throws NotSupportedException.
        /// </summary>
        public override void CommitModifiedProperties()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Is the report enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.serverObject.Active;
            }
        }

        /// <summary>
        /// Get the report name
        /// </summary>
        public String Name 
        {
            get
            {
                return this.serverObject.Name;
            }
        }

        /// <summary>
        /// Gets the report identifier
        /// </summary>
        public String Identifier 
        {
            get
            {
                return this.serverObject.Identifier;
            }
        }

        /// <summary>
        /// Gets the report description
        /// </summary>
        public String Description 
        {
            get
            {
                return this.serverObject.Description;
            }
        }

        /// <summary>
        /// Gets whether the report licensed.
        /// </summary>
        public Boolean Licensed
        {
            get { return serverObject.Licensed; }
        }

        /// <summary>
        /// Get fills this in ruleGroups order, adding only groups whose ModuleId equals this
        /// module's Id.
        /// </summary>
        public List<TrackedAlgorithmGroup> Groups { get; private set; }

        /// <summary>
        /// Gets the report Algorithms
        /// </summary>
        public List<TrackedAlgorithm> Algorithms 
        {
            get
            {
                // A new flattened list is built on every read, so changing it does not affect any
                // group. Order is group order, then algorithm order within each group, and empty
                // groups add nothing.
                return Groups.SelectMany(g => g.Algorithms).ToList();
            }
        }

        /// <summary>
        /// Keyed by rule identifier; one algorithm can carry several customisations, so each key
        /// maps to a list.
        /// </summary>
        internal Dictionary<String, List<AlgorithmCustomization>> CustomizationsByAlgorithmIdentifier { get; private set; }

        private void AddCustomization(string algorithmIdentifer, AlgorithmCustomization cust)
        {
            List<AlgorithmCustomization> customizations;
            // Creates the list the first time an identifier is seen, so repeated customisations
            // for the same algorithm accumulate rather than overwrite each other.
            if (!CustomizationsByAlgorithmIdentifier.TryGetValue(algorithmIdentifer, out customizations))
            {
                customizations = new List<AlgorithmCustomization>();
                CustomizationsByAlgorithmIdentifier[algorithmIdentifer] = customizations;
            }

            customizations.Add(cust);
        }


        private ReadOnlyCollection<AlgorithmCustomization> _customizations;
        /// <summary>
        /// Gets the Report Customizations Assigned for this report
        /// </summary>
        public ReadOnlyCollection<AlgorithmCustomization> Customizations 
        {
            get {
                // Cached on first read, so customisations added after that read are not included;
                // read it only after Get has finished filling the dictionary.
                if (_customizations == null)
                {
                    _customizations = new ReadOnlyCollection<AlgorithmCustomization>(CustomizationsByAlgorithmIdentifier.Values.SelectMany(l => l).ToList());
                }
                return _customizations;
            }
        }

        /// <summary>
        /// Keyed by action identifier from the module's action pack; a duplicate identifier in one
        /// pack makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal Dictionary<String, AlgorithmAction> ActionsByIdentifier { get; private set; }

        private ReadOnlyCollection<AlgorithmAction> _actions;
        /// <summary>
        /// Gets the Report Action assigned for this report
        /// </summary>
        public ReadOnlyCollection<AlgorithmAction> Actions
        {
            get
            {
                // Cached on first read, like Customizations, so it reflects only the actions
                // present at that moment.
                if (_actions == null)
                {
                    _actions = new ReadOnlyCollection<AlgorithmAction>(ActionsByIdentifier.Values.ToList());
                }
                return _actions;
            }
        }

 
        // linking to the action specified for a each algorithm specified in report
        internal Dictionary<String, ActionChoice> ActionChoicesbyAlgorithmIdentifier { get; private set; }

        /// <summary>
        /// An algorithm can receive several suggested actions, so each rule identifier maps to a
        /// list; AddSuggestion fills it.
        /// </summary>
        internal Dictionary<String, List<ActionChoice>> ActionSuggestionsbyAlgorithmIdentifier { get; private set; } 

        /// <summary>
        /// Set by Get after all filling steps; Get's checks use it to avoid adding groups,
        /// algorithms or actions to the same instance twice.
        /// </summary>
        private Boolean _initialised;



        /// <summary>
        /// count -1 means no limit and offset 0 means no skipping; for example, 10 matching modules
        /// with offset 3 and count 4 yield the 4th to 7th modules in the chosen order.
        /// </summary>
        public static List<TrackedReportingConfiguration> Get(Server server, ReportingConfigurationFilter filterBy, Object filterValue, int count, int offset, ReportingConfigurationFilter orderBy)
        {

                //Gets the reporting configuration from ASM
                ASMServiceWC.RuleModule[] ruleModules = new ASMServiceWC.RuleModule[0];
                // These empty arrays are placeholders; GetReportingConfig overwrites all of them
                // through its out parameters.
                ASMServiceWC.RuleGroup[] ruleGroups = new ASMServiceWC.RuleGroup[0];
                ASMServiceWC.Rule[] rules = new ASMServiceWC.Rule[0];
                ASMServiceWC.ReportCustomisation[] moduleCustomisations = new ASMServiceWC.ReportCustomisation[0];
                ASMServiceWC.Attribute[] outcomeAttributes = new ASMServiceWC.Attribute[0];

                ReportingFacade facade = new ReportingFacade(server);

                // A single call returns the configuration for all modules; the filtering below is
                // done locally on the result.
                facade.GetReportingConfig(out ruleModules, out ruleGroups, out rules, out moduleCustomisations, out outcomeAttributes);


                //Filter by criteria
                IEnumerable<ASMServiceWC.RuleModule> serverModules;
                // The filters are lazy, so the (String) cast of filterValue runs only when the
                // query is enumerated at AddRange. A non-string value throws InvalidCastException
                // there rather than here.
                switch (filterBy)
                {
                    case ReportingConfigurationFilter.Identifier:
                        serverModules = ruleModules.Where(m => m.Identifier == (String)filterValue);
                        break;
                    case ReportingConfigurationFilter.Name:
                        serverModules = ruleModules.Where(m => m.Name == (String)filterValue);
                        break;
                    case ReportingConfigurationFilter.None:
                        serverModules = ruleModules;
                        break;
                    default:
                        // Any filter value other than Identifier, Name or None throws
                        // ArgumentException.
                        throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.Error_InvalidEnumerationValue, "ReportingConfigurationFilter", (int)filterBy));
                }

                //Filter out the OpenQuery report here, can come up from the modules called.
                serverModules = serverModules.Where(m => m.Identifier != "OpenQueryModule");

                //Order by criteria
                switch (orderBy)
                {
                    // Ordering is applied after filtering and before paging, so Skip and Take page
                    // through the sorted sequence; None keeps the order the service returned.
                    case ReportingConfigurationFilter.Identifier:
                        serverModules = serverModules.OrderBy(m => m.Identifier);
                        break;
                    case ReportingConfigurationFilter.Name:
                        serverModules = serverModules.OrderBy(m => m.Name);
                        break;
                    case ReportingConfigurationFilter.None:
                        break;
                    default:
                        throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.Error_InvalidEnumerationValue, "ReportingConfigurationFilter", (int)filterBy));
                }

                //Skip, offset
                if (offset != 0)
                    serverModules = serverModules.Skip(offset);
                // Any value other than -1 limits the result, and Take with zero or a negative
                // count yields no modules.
                if (count != -1)
                    serverModules = serverModules.Take(count);
                
                //Now create tracked versions
                List<TrackedReportingConfiguration> modules = new List<TrackedReportingConfiguration>();
                // The query is enumerated here, and each module passes through GetTracked, so the
                // list can contain instances that an earlier Get already initialised. The next
                // step requests one action pack per uninitialised module in parallel. Each
                // parallel body writes only to its own module's dictionaries, and a duplicate
                // action identifier or rule identifier in a pack throws.
                modules.AddRange(serverModules.Select(serverModule => (TrackedReportingConfiguration.GetTracked(server, serverModule))));

                //Handle module configuration and outcomes
                System.Threading.Tasks.Parallel.ForEach(modules.Where(m => !m._initialised),
                    (module) =>
                    {
                        // get the select actions 
                        ASMServiceWC.ActionInfoPack actionpack = facade.GetActionPack(module.Identifier, true);

                        // get the allowed actions for this algorithm
                        foreach (ASMServiceWC.Action reportaction in actionpack.Actions)
                            module.ActionsByIdentifier.Add(reportaction.Identifier, new AlgorithmAction(reportaction));

                        // get the selected action for each of the algorithm
                        foreach (ASMServiceWC.ActionChoice actionchoice in actionpack.Chosen) 
                            module.ActionChoicesbyAlgorithmIdentifier.Add(actionchoice.RuleIdentifier, new ActionChoice(actionchoice));

                        // get the suggested action for each of the algorithm
                        foreach (ASMServiceWC.ActionSuggestion actionsuggestion in actionpack.Suggestions)
                            module.AddSuggestion(actionsuggestion);



                    });

                //Add groups (if not already initialised).  Add module to group.
                //This is done prior to algorithms.
                Dictionary<int, TrackedAlgorithmGroup> groups = new Dictionary<int, TrackedAlgorithmGroup>();
                // Groups must be linked before rules, because the groups dictionary built here is
                // the only way a rule finds its group. Groups of filtered-out or already
                // initialised modules are skipped, a group with a null Id throws on Id.Value, and
                // a duplicate group id throws on Add.
                foreach (TrackedAlgorithmGroup group in ruleGroups.Select(serverGroup => TrackedAlgorithmGroup.GetTracked(server, serverGroup)))
                {
                    // The module is found by a linear search on database Id, so cost grows with
                    // the number of groups times the number of modules.
                    TrackedReportingConfiguration module = modules.FirstOrDefault(rm => rm.Id == group.ModuleId);
                    if ((module != null) && (!module._initialised))
                    {
                        module.Groups.Add(group);
                        group.Module = module;
                        groups.Add((int)group.Id.Value, group);
                    }
                }

                //Add algorithms (if not already initialised).  Add algorithm to group
                Dictionary<int, TrackedAlgorithm> algorithms = new Dictionary<int,TrackedAlgorithm>();
                // A rule whose GroupId is not in the groups dictionary belongs to a skipped module
                // and is dropped.
                foreach (TrackedAlgorithm algorithm in rules.Select(serverRule => TrackedAlgorithm.GetTracked(server, serverRule)))
                {

                    TrackedAlgorithmGroup group;
                    if (groups.TryGetValue(algorithm.GroupId, out group))
                    {
                        // Skips an algorithm the group already holds, so the same algorithm is
                        // never listed twice in a group.
                        if (!group.Algorithms.Contains(algorithm))
                        {
                            group.Algorithms.Add(algorithm);
                            algorithm.Group = group;
                            algorithms.Add((int)algorithm.Id.Value, algorithm);
                        }
                    }
                }


                //Add customizations
                foreach (ASMServiceWC.ReportCustomisation module_customisation in moduleCustomisations)
                {
                    // Customisations are matched to modules by identifier string, unlike groups,
                    // which are matched by database Id.
                    TrackedReportingConfiguration module = modules.FirstOrDefault(rm => rm.Identifier == module_customisation.RuleModuleIdentifier);
                    if ((module != null) && (!module._initialised))
                    {
                        // Uses the Algorithms built by the two steps above. ToDictionary throws
                        // ArgumentException if two algorithms in one module share an Identifier.
                        Dictionary<String, TrackedAlgorithm> identifyToAlg = module.Algorithms.ToDictionary(alg => alg.Identifier);
                        foreach (ASMServiceWC.RuleCustomisation rulecustomisation in module_customisation.RuleCustomisations)
                        {
                            TrackedAlgorithm associatedalgorithm;
                            // A customisation whose rule identifier matches none of the module's
                            // algorithms is silently dropped.
                            if (identifyToAlg.TryGetValue(rulecustomisation.RuleIdentifier, out associatedalgorithm))
                                module.AddCustomization(rulecustomisation.RuleIdentifier, new AlgorithmCustomization(rulecustomisation));
                        }
                    }
                }


                // Marks every returned module, including ones already initialised, so a later Get
                // leaves their collections as they are.
                foreach (TrackedReportingConfiguration m in modules)
                    m._initialised = true;
                return modules;
        }

        private void AddSuggestion(ASMServiceWC.ActionSuggestion suggestion)
        {
            List<ActionChoice> suggestions;
            // RuleIdentifier is read through a cast to the service ActionChoice type; the list is
            // created on first use, as in AddCustomization.
            if (!this.ActionSuggestionsbyAlgorithmIdentifier.TryGetValue(((ASMServiceWC.ActionChoice)suggestion).RuleIdentifier, out suggestions))
            {
                suggestions = new List<ActionChoice>();
                this.ActionSuggestionsbyAlgorithmIdentifier[((ASMServiceWC.ActionChoice)suggestion).RuleIdentifier]= suggestions;
            }

            suggestions.Add(new ActionChoice(suggestion));
        }
 
        /// <summary>
        /// Turns choices into action details by a two-step lookup: the action identifier in
        /// ActionsByIdentifier, then the detail identifier in that action's
        /// ActionDetailsbyIdentifier. Null entries are skipped, a choice whose action or detail is
        /// unknown is dropped, and results keep input order. A null choices argument throws.
        /// </summary>
        internal List<AlgorithmActionDetail> FromChoices(IEnumerable<ActionChoice> choices)
        {
            List<AlgorithmActionDetail> res = new List<AlgorithmActionDetail>();
           
            AlgorithmAction reportaction;
            AlgorithmActionDetail reportactiondetail;

            
            // go through actionchoices. the collection may have a null value as we do an outerjoin when picking up issues.
            foreach (ActionChoice actionchoice in choices.Where(c => c!= null))
            {
                if (this.ActionsByIdentifier.TryGetValue(actionchoice.ActionIdentifier, out reportaction))
                {
                    if (reportaction.ActionDetailsbyIdentifier.TryGetValue(actionchoice.ActionDetailIdentifier, out reportactiondetail))
                        res.Add(reportactiondetail);
                }
            }

            return res;
        }



        /// <summary>
        /// Wraps the Client object in a tracked version for change control.  Client object passed must not be pre-tracked.
        /// </summary>
        /// <param name="server">The server containing the object to be tracked.</param>
        /// <param name="ruleModule">The object to be tracked.</param>
        /// <returns>Trackable Report Configuration</returns>
        public static TrackedReportingConfiguration GetTracked(Server server, ASMServiceWC.RuleModule ruleModule)
        {

            // A new wrapper is always built, then handed to the tracker, whose returned instance
            // is the one callers receive; tracking is keyed by TrackingKey.
            TrackedReportingConfiguration trm = new TrackedReportingConfiguration(server, ruleModule);

            return Tracker<HasDatabaseId, TrackedReportingConfiguration>.Instance.Get(trm);
        }


        /// <summary>
        /// The key is the object itself, so tracking relies on how HasDatabaseId identifies
        /// objects.
        /// </summary>
        public HasDatabaseId TrackingKey
        {
            get { return this; }
        }

        /// <summary>
        /// Returns at once, so a newer server version never replaces the serverObject of an
        /// instance that is already tracked.
        /// </summary>
        public void Refresh(TrackedReportingConfiguration newVersion)
        {
            return;
        }

        public bool IsCustomReport
        {
            // True when the service flags the rule module as an open query.
            get
            {
                return this.serverObject.OpenQuery;
            }
        }

        internal static Analysis Analyze(Server server, IEnumerable<ReportConfiguration> modules, IEnumerable<Application> applications,
            System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = null, System.Threading.SynchronizationContext context = null)
        {

            // SynchronizationContext.Current can itself be null, for example on a thread without a
            // UI context, so context may still be null afterwards.
            if (context == null)
                context = System.Threading.SynchronizationContext.Current;

            ReportingFacade facade = new ReportingFacade(server);

            // Applications and modules without an Id are left out of the id arrays but are still
            // passed whole to Analysis. In the default unchecked context, the (int) casts wrap any
            // Int64 id above Int32.MaxValue.
            int[] applicationIds = applications.Where(app => app.Id.HasValue).Select(app => (int)app.Id.Value).ToArray();
            int[] moduleIds = modules.Where(module => module.Id.HasValue).Select(module => (int)module.Id.Value).ToArray();

            int batchId = -1;
            // The server starts the analysis, and its batch id is what ProcessingState receives to
            // follow progress; the -1 above is always overwritten.
            batchId = facade.Analyze(moduleIds, applicationIds);

            // propertyChangedHandler may be null here when the caller used the overload without
            // it.
            ProcessingState processing = new ProcessingState(context, server, batchId, propertyChangedHandler);

            return new Analysis(applications, modules, processing);
        }

        /// <summary>
        /// Maps the service severity codes: 0 gives Green, 5 gives Amber and 10 gives Red. Any
        /// other value, such as 3, throws InvalidEnumArgumentException.
        /// </summary>
        internal static Rag ToRAG(int value)
        {
            switch (value)
            {
                case 0:
                    return Rag.Green;
                case 5:
                    return Rag.Amber;
                case 10:
                    return Rag.Red;
                default:
                    throw new InvalidEnumArgumentException("value", value, typeof(Rag));
            }
        }
        internal static ReportRag ToRAG(ASMServiceWC.ReportedApplicationRag value) {
            // One-to-one mapping of the service application rating; a value outside the five
            // listed cases throws InvalidEnumArgumentException.
            switch (value)
            {
                case ASMServiceWC.ReportedApplicationRag.Amber:
                    return ReportRag.Amber;
                case ASMServiceWC.ReportedApplicationRag.Green:
                    return ReportRag.Green;
                case ASMServiceWC.ReportedApplicationRag.Locked:
                    return ReportRag.Locked;
                case ASMServiceWC.ReportedApplicationRag.Red:
                    return ReportRag.Red;
                case ASMServiceWC.ReportedApplicationRag.Unanalyzed:
                    return ReportRag.Unanalyzed;
                default:
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(ASMServiceWC.ReportedApplicationRag));
            }     
        }
        internal static Ragu? ToRAGU(AttributeRag? value)
        {
            // A missing rating stays null instead of becoming Unknown; only an explicit
            // AttributeRag.Unknown maps to Ragu.Unknown.
            if (!value.HasValue)
                return null;
            switch (value.Value)
            {
                case AttributeRag.Green:
                    return Ragu.Green;
                case AttributeRag.Amber:
                    return Ragu.Amber;
                case AttributeRag.Red:
                    return Ragu.Red;
                case AttributeRag.Unknown:
                    return Ragu.Unknown;
                default:
                    throw new InvalidEnumArgumentException("value", (int)value.Value, typeof(AttributeRag));
            }
        }
        internal static Ragu ToRAGU(int value)
        {
            // Uses the same 0, 5 and 10 scale as ToRAG, plus -1 for Unknown; for example, -1 gives
            // Ragu.Unknown and 7 throws.
            switch (value)
            {
                case 0:
                    return Ragu.Green;
                case 5:
                    return Ragu.Amber;
                case 10:
                    return Ragu.Red;
                case -1:
                    return Ragu.Unknown;
                default:
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(AttributeRag));
            }
        }
        internal static Compatibility ToCompatibility(ASMServiceWC.Compatibility compatibility)
        {
            // One-to-one mapping; an unlisted service value throws instead of defaulting to
            // Unknown.
            switch (compatibility)
            {
                case ASMServiceWC.Compatibility.Compatible:
                    return Compatibility.Compatible;
                case ASMServiceWC.Compatibility.Incompatible:
                    return Compatibility.Incompatible;
                case ASMServiceWC.Compatibility.MinorIssues:
                    return Compatibility.MinorIssues;
                case ASMServiceWC.Compatibility.Unknown:
                    return Compatibility.Unknown;
                default:
                    throw new InvalidEnumArgumentException("compatibility", (int)compatibility, typeof(ASMServiceWC.Compatibility));
            }
        }
        internal static TrustLevel ToTrustLevel(ASMServiceWC.TrustLevel trustLevel) {
            // One-to-one mapping; an unlisted service trust level throws instead of defaulting to
            // Unknown.
            switch(trustLevel){
                case ASMServiceWC.TrustLevel.High:
                    return TrustLevel.High;
                case ASMServiceWC.TrustLevel.Low:
                    return TrustLevel.Low;
                case ASMServiceWC.TrustLevel.Medium:
                    return TrustLevel.Medium;
                case ASMServiceWC.TrustLevel.Unknown:
                    return TrustLevel.Unknown;
                default:
                    throw new InvalidEnumArgumentException("trustLevel", (int)trustLevel, typeof(ASMServiceWC.TrustLevel));
            }
        }


    }
}
