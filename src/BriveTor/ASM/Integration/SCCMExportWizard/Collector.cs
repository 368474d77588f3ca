/*
 * Pulls package, application, collection, system, user and operating-system data from a
 * configuration-management site over WQL and writes it into an Entity tree. DiscoverSummaries runs
 * background workers that page through packages and, for ConfigMgr2012, applications, and marks
 * each one New, Modified, Unchanged or Removed against an XML state document.
 * DiscoverDependentMembers then loads operating systems, user groups and each selected item's
 * collections, members, programs and deployments into dictionaries shared by ID. MarkSelectedItems
 * spreads selection to the reachable collections, systems and users. Collect then serializes the
 * selected data and its relations and rewrites the state document; progress goes out through
 * Callback.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Xml;
using System.DirectoryServices;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using System.IO;

using BriveTor.ASM.Common.GenericData;
using System.Security.Principal;

namespace BriveTor.ASM.Integration.SCCMExportWizard {
    /// <summary>
    /// Owns one connection and keeps every discovered object in memory between the discovery calls
    /// and Collect. The shown methods rely on this call order: DiscoverSummaries,
    /// DiscoverDependentMembers, MarkSelectedItems, then Collect.
    /// </summary>
    public class Collector : IDisposable {
        public enum InfoClass : uint {
            UserGroups = 0,
            Users = 1,
            Systems = 2,
            OS = 3,
            Collections = 4,
            CollectionMembers = 5,
            Packages = 6,
            Programs = 7,
            Adverts = 8,
            AdvertStatus = 9,
        }
        /// <summary>
        /// Receives a percent and a status text. Within this class percent is only ever 0 while a
        /// step runs, or 100 when a serialization step or both summary workers finish. The text may
        /// hold two lines joined by a newline.
        /// </summary>
        public delegate void ProgressCallback(int percent, string action);
        /// <summary>
        /// Several discovery and serialization paths raise this event without a null check, so a
        /// handler must be attached first; DiscoverSummaries attaches the one it is given.
        /// </summary>
        public event ProgressCallback Callback;

        /// <summary>
        /// The single connection every query goes through. Most methods cast it to WqlConnection,
        /// Dispose releases it, and reestablishLostConnection reopens it in place with its own
        /// stored credentials.
        /// </summary>
        Connection _sccm;
        /// <summary>
        /// Snapshot of the selected packages, rebuilt by DiscoverDependentMembers and again by
        /// MarkSelectedItems. It and the four lists below stay null until then; serialization and
        /// the extraction status texts read them.
        /// </summary>
        List<WqlPackage> _selectedPackages;
        List<WqlApplication> _selectedApplications;
        /// <summary>
        /// Collections, users and systems chosen for export are assigned only by MarkSelectedItems,
        /// so it must run before Collect or the serialization steps that enumerate these lists
        /// fail.
        /// </summary>
        List<WqlCollection> _selectedCollections;
        List<WqlUser> _selectedUsers;
        List<WqlSystem> _selectedSystems;
        /// <summary>
        /// State document supplied to DiscoverSummaries. Under //sources it holds one source
        /// element per site, with package children keyed by source_identifier; it is read to
        /// classify entities and rewritten by UpdateSyncData.
        /// </summary>
        XmlDocument _stateData;
        /// <summary>
        /// Runs GetDiscoverableEntityCounts beside the summary workers. Nothing waits for it, so
        /// totals can arrive after summary discovery has begun.
        /// </summary>
        BackgroundWorker _bwEntityCountWorker;
        /// <summary>
        /// Page through packages and applications. Both support cancellation through
        /// CancelDiscovery and share one completion handler.
        /// </summary>
        BackgroundWorker _bwPackageSummaries;
        BackgroundWorker _bwApplicationSummaries;
        /// <summary>
        /// Set once every COUNT query has returned. TimeRemaining uses it to tell a real total of
        /// zero from a total not yet fetched, and it keeps GetDiscoverableEntityCounts from
        /// querying twice.
        /// </summary>
        bool _haveCounts = false;
        /// <summary>
        /// Server-side totals from the COUNT queries, used as denominators for the package and
        /// application summary progress texts.
        /// </summary>
        int _discoverablePackageSummaryCount;
        int _discoverableApplicationSummaryCount;
        /// <summary>
        /// Number of packages and applications selected when DiscoverDependentMembers started;
        /// these are the denominators while their members load.
        /// </summary>
        int _discoverablePackageCount;
        int _discoverableApplicationCount;
        /// <summary>
        /// The collection, system and user totals start as COUNT-query results, with systems
        /// summing known and unknown ones; the operating-system total is set by
        /// DiscoverOperatingSystems. All of them are replaced at the end of
        /// DiscoverDependentMembers by the numbers actually discovered.
        /// </summary>
        int _discoverableCollectionCount;
        int _discoverableSystemCount;
        int _discoverableOperatingSystemCount;
        int _discoverableUserCount;
        /// <summary>
        /// Per-step counters, cleared by Collect and again by each Serialize step. Each is
        /// incremented before an item is written, so a failed item still moves progress.
        /// </summary>
        int _extractedPackageCount;
        int _extractedApplicationCount;
        int _extractedCollectionCount;
        int _extractedSystemCount;
        int _extractedOperatingSystemCount;
        int _extractedUserCount;
        /// <summary>
        /// Relationship total computed by SerializeRelations before writing, and the running count
        /// that also supplies the numeric suffix of relation IDs.
        /// </summary>
        int _extractableRelationshipCount;
        int _extractedRelationshipCount;

        /// <summary>
        /// Comes from the connection. ConfigMgr2012 turns on application summary discovery, and
        /// ConfigMgr2007 turns on sub-collection discovery.
        /// </summary>
        public TargetSCCMversion TargetVersion {
            get {
                return sccm.TargetVersion;
            }
        }

        List<WqlOperatingSystem> _discoveredOperatingSystems = new List<WqlOperatingSystem>();
        List<WqlPackage> _discoveredPackages = new List<WqlPackage>();
        List<WqlApplication> _discoveredApplications = new List<WqlApplication>();
        /// <summary>
        /// Keyed by CollectionID, so a collection reached from several packages, applications or
        /// parent collections is one shared object, loaded once and holding one Systems and one
        /// Users set.
        /// </summary>
        Dictionary<string, WqlCollection> _discoveredCollections = new Dictionary<string, WqlCollection>();
        /// <summary>
        /// Users and systems are keyed by nullable ResourceID. A row already present is swapped for
        /// the stored instance, so membership maps and selection flags stay on one object.
        /// </summary>
        Dictionary<int?, WqlUser> _discoveredUsers = new Dictionary<int?, WqlUser>();
        Dictionary<int?, WqlSystem> _discoveredSystems = new Dictionary<int?, WqlSystem>();
        /// <summary>
        /// Keyed by group Name because systems and users list their groups by name in
        /// SystemGroupName and UserGroupName. DiscoverUserGroups clears it; ClearCollections does
        /// not.
        /// </summary>
        Dictionary<string, WqlUserGroup> _discoveredUserGroups = new Dictionary<string, WqlUserGroup>();
        /// <summary>
        /// Start time of each phase, null until the phase begins; TimeRemaining returns null for a
        /// phase that has not started. The collection, system and user starts are set only once, on
        /// first use.
        /// </summary>
        DateTime? _packageSummaryDiscoveryStart = null;
        DateTime? _applicationSummaryDiscoveryStart = null;
        DateTime? _packageDiscoveryStart = null;
        DateTime? _applicationDiscoveryStart = null;
        DateTime? _collectionDiscoveryStart = null;
        DateTime? _systemDiscoveryStart = null;
        DateTime? _operatingSystemDiscoveryStart = null;
        DateTime? _userDiscoveryStart = null;
        DateTime? _packageExtractionStart = null;
        DateTime? _applicationExtractionStart = null;
        DateTime? _collectionExtractionStart = null;
        DateTime? _systemExtractionStart = null;
        DateTime? _operatingSystemExtractionStart = null;
        DateTime? _userExtractionStart = null;
        DateTime? _relationshipExtractionStart = null;
        /// <summary>
        /// Creates and opens a WQL connection that honours cancel_event. If opening throws, the
        /// connection is disposed before the exception is rethrown, so a failed constructor leaves
        /// no connection open.
        /// </summary>
        public Collector(string host, string site, string username, string password, WaitHandle cancel_event)
        {
            try
            {
                if (Callback != null)
                {
                    Callback(0, "Connecting to SCCM");
                }
                _sccm = new WqlConnection(cancel_event);
                _sccm.Open(host, site, username, password);
            }
            catch (System.Exception)
            {
                Dispose();
                throw;
            }
        }
        
        /// <summary>
        /// Wraps an existing connection without opening it. Dispose on this object still disposes
        /// that connection.
        /// </summary>
        public Collector(Connection connection) {
            _sccm = connection;
        }

        /// <summary>
        /// Converts a DMTF date string into a DateTime through ManagementDateTimeConverter.
        /// Anything that is not a string, and the empty string, map to null; a malformed string
        /// makes the converter throw.
        /// </summary>
        private DateTime? ToDatetime(object v) {
            if (!(v is string))
                return null;
            string s = v as string;
            if (s.Length == 0)
                return null;
            return System.Management.ManagementDateTimeConverter.ToDateTime(s);
        }

        /// <summary>
        /// Null, DBNull and empty strings give null. A boxed int is cast directly, so under default
        /// unchecked arithmetic -1 becomes 4294967295. Every other value goes through
        /// Convert.ToUInt32, which throws for negatives, overflow or non-numeric text.
        /// </summary>
        private uint? ToUInt32(object v) {
            if (v == null || v is System.DBNull)
                return null;
            if (v is string && (v as string).Length == 0)
                return null;
            if (v is int)
                return (uint)(int)v;
            return Convert.ToUInt32(v);
        }

        /// <summary>
        /// Null, DBNull and empty strings give null. Otherwise Convert.ToBoolean applies, so true
        /// in any letter case or a nonzero number gives true, and unrecognised text throws
        /// FormatException.
        /// </summary>
        private bool? ToBoolean(object v) {
            if (v == null || v is System.DBNull)
                return null;
            if (v is string && (v as string).Length == 0)
                return null;
            return Convert.ToBoolean(v);
        }

        /// <summary>
        /// Joins the elements with a comma and a space, and returns an empty string for a null
        /// array. {a, b} gives "a, b". A null element adds nothing but still gets its separator, so
        /// {a, null, b} gives "a, , b".
        /// </summary>
        private string join(string[] arr) {
            if (arr == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (string s in arr) {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(s);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Works like join but converts each element with ToDatetime first. The DateTime is
        /// concatenated using current-culture formatting; an empty element yields null, which
        /// concatenates as nothing.
        /// </summary>
        private string joinDates(string[] arr) {
            if (arr == null)
                return string.Empty;

            string str = string.Empty;
            foreach (string s in arr) {
                if (str.Length > 0)
                    str += ", ";
                str += ToDatetime(s);
            }
            return str;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; in the other order, the backslash
        /// added before each quote would itself be doubled. x'y becomes x\'y and a\b becomes a\\b,
        /// ready for the key &gt; '...' resume clauses.
        /// </summary>
        private static string EscapeWqlString(string value) {
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        
        /// <summary>
        /// Runs the default collection and returns the same state document that was given to
        /// DiscoverSummaries. It now carries whatever UpdateSyncData changed while packages and
        /// applications were written.
        /// </summary>
        public XmlDocument CollectAndGetStateData(Entity xml) {
            Collect(xml);
            return _stateData;
        }

        /// <summary>
        /// A fresh Options has every flag false, so all seven steps run.
        /// </summary>
        public void Collect(Entity xml) {
            Collect(xml, new Options());
        }

        /// <summary>
        /// Appends a timestamped line to a log file in the TEMP directory. Every exception is
        /// swallowed, including the one Path.Combine throws when TEMP is unset, so logging can
        /// never stop discovery or serialization.
        /// </summary>
        private void AppendToLogFile(string strText)
        {
            try
            {
                string DefaultTemp = System.Environment.GetEnvironmentVariable("TEMP");
                string path = System.IO.Path.Combine(DefaultTemp, "AppDNAADSCCMExport.log");

                using (StreamWriter w = System.IO.File.AppendText(path))
                {
                    w.WriteLine(System.DateTime.Now.ToString() + ": " + strText);
                    w.Close();
                }
            }
            catch (System.Exception)
            {
                // intentionally left blank
            }
        }

        /// <summary>
        /// Runs the serialization steps in a fixed order, each gated by an Options flag and wrapped
        /// in start and finish log lines. It reads only in-memory state, so MarkSelectedItems must
        /// have filled the selected lists first. A step that enumerates a null list throws
        /// NullReferenceException; as a SystemException this is logged and the next step proceeds.
        /// Exceptions not derived from SystemException escape Collect after the finish line is
        /// logged.
        /// </summary>
        public void Collect(Entity xml, Options options) {
            // Resetting the counters here keeps the relationship total and the per-step counts of
            // an earlier run out of the progress text.
            _extractedPackageCount = 0;
            _extractedApplicationCount = 0;
            _extractedCollectionCount = 0;
            _extractedSystemCount = 0;
            _extractedOperatingSystemCount = 0;
            _extractedUserCount = 0;
            _extractableRelationshipCount = 0;
            _extractedRelationshipCount = 0;

            // Applications share no_packages with packages, and relations share no_users. Turning
            // users off therefore also drops every collection, group and installation relation,
            // and no_collections also drops user groups, which SerializeCollections writes.
            List<CollectInstruction> actions = new List<CollectInstruction>() {
                new CollectInstruction(SerializePackages, !options.no_packages, "Serializing Packages"),
                new CollectInstruction(SerializeAplications, !options.no_packages, "Serializing Applications"),
                new CollectInstruction(SerializeCollections, !options.no_collections, "Serializing Collections"),
                new CollectInstruction(SerializeSystems, !options.no_systems, "Serializing Systems"),
                new CollectInstruction(SerializeOperatingSystems, !options.no_os, "Serializing Operating Systems"),
                new CollectInstruction(SerializeUsers, !options.no_users, "Serializing Users"),
                new CollectInstruction(SerializeRelations, !options.no_users, "Serializing Object Relations"),
                };

            int i = 0;
            foreach (CollectInstruction a in actions) {
                // A disabled step is skipped silently and writes no log lines.
                if (a.should_execute) {
                    AppendToLogFile(a.action_name + " - Started");
                    try
                    {
                        // Each step has its own per-item catches, so one bad entity does not end
                        // the step; only failures outside those catches reach here.
                        a.fn(xml);
                    }
                    catch (System.SystemException sysEx)
                    {
                        AppendToLogFile(string.Format("Error executing instruction {0}:\r\n{1}", a.action_name, sysEx.Message));
                    }
                    finally
                    {
                        AppendToLogFile(a.action_name + " - Finished");
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Closes the connection but keeps the object, so Dispose can still be called afterwards.
        /// </summary>
        public void Close() {
            _sccm.Close();
        }

        /// <summary>
        /// The null check matters for the first constructor: if creating the WqlConnection throws,
        /// _sccm is still null when Dispose runs from its catch.
        /// </summary>
        public void Dispose() {
            if (_sccm != null)
                _sccm.Dispose();
        }

        public string Site {
            get {
                return sccm.Site;
            }
        }

        Connection sccm {
            get {
                return _sccm;
            }
        }

        /// <summary>
        /// DiscoverDependentMembers sets this to the selected application count, overwriting any
        /// value assigned through the property.
        /// </summary>
        public int DiscoverableApplicationCount {
            get {
                return _discoverableApplicationCount;
            }
            set {
                _discoverableApplicationCount = value;
            }
        }

        /// <summary>
        /// Like DiscoverableApplicationCount, overwritten with the selected package count by
        /// DiscoverDependentMembers.
        /// </summary>
        public int DiscoverablePackageCount {
            get {
                return _discoverablePackageCount;
            }
            set {
                _discoverablePackageCount = value;
            }
        }



        /// <summary>
        /// Runs on a worker thread. No completion handler is attached, so an exception thrown here
        /// ends the worker unobserved and leaves _haveCounts false.
        /// </summary>
        void _bwEntityCountWorker_DoWork(object sender, DoWorkEventArgs e) {
            GetDiscoverableEntityCounts();
        }

        /// <summary>
        /// The event args go along so the discovery loop can set Cancel when CancelDiscovery is
        /// requested.
        /// </summary>
        void _bwPackageSummaries_DoWork(object sender, DoWorkEventArgs e) {
            DiscoverPackageSummaries(e);
        }

        void _bwApplicationSummaries_DoWork(object sender, DoWorkEventArgs e) {
            DiscoverApplicationSummaries(e);
        }

        /// <summary>
        /// Shared by both summary workers; 100 percent is reported only when neither is busy. By
        /// the time this handler runs, the finishing worker already reports not busy. The
        /// application worker never starts for ConfigMgr2007, so a finished package worker is
        /// enough there.
        /// </summary>
        void _bwSummaries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (!_bwPackageSummaries.IsBusy && !_bwApplicationSummaries.IsBusy)
                Callback(100, "");
        }

        /// <summary>
        /// Live list, not a copy: callers toggle Selected on these objects, and later steps read
        /// the flags back.
        /// </summary>
        public List<WqlPackage> DiscoveredPackages {
            get {
                return _discoveredPackages;
            }
        }

        public List<WqlApplication> DiscoveredApplications {
            get {
                return _discoveredApplications;
            }
        }

        /// <summary>
        /// Attaches the progress handler, stores the state document, clears earlier results and
        /// starts three workers. It then blocks, polling once a second, until the package and
        /// application workers stop; the count worker is not waited for. Deleted-entity detection
        /// runs last, so it compares the stored state against complete lists.
        /// </summary>
        public void DiscoverSummaries(ProgressCallback progressCallback, XmlDocument stateData) {
            this.Callback += progressCallback;
            _stateData = stateData;
            ClearCollections();

            _bwEntityCountWorker = new BackgroundWorker();
            _bwEntityCountWorker.DoWork += new DoWorkEventHandler(_bwEntityCountWorker_DoWork);
            // Has no completion handler and no cancellation support; its results only improve
            // progress estimates.
            _bwEntityCountWorker.RunWorkerAsync();

            _bwPackageSummaries = new BackgroundWorker();
            _bwPackageSummaries.WorkerSupportsCancellation = true;
            _bwPackageSummaries.DoWork += new DoWorkEventHandler(_bwPackageSummaries_DoWork);
            _bwPackageSummaries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bwSummaries_RunWorkerCompleted);
            _bwPackageSummaries.RunWorkerAsync();

            _bwApplicationSummaries = new BackgroundWorker();
            _bwApplicationSummaries.WorkerSupportsCancellation = true;
            // For other targets the worker is created but never run. Its IsBusy stays false, so
            // neither the wait loop nor CancelDiscovery is held up by it.
            if (TargetVersion == TargetSCCMversion.ConfigMgr2012) {
                _bwApplicationSummaries.DoWork += new DoWorkEventHandler(_bwApplicationSummaries_DoWork);
                _bwApplicationSummaries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bwSummaries_RunWorkerCompleted);
                _bwApplicationSummaries.RunWorkerAsync();
            }

            // The summary workers add to the shared lists from their own threads while this thread
            // only sleeps. The lists are read here again only after both workers have stopped.
            while (_bwPackageSummaries.IsBusy || _bwApplicationSummaries.IsBusy) {
                Thread.Sleep(1000);
            }

            DiscoverDeletedEntities();
        }

        /// <summary>
        /// Requests cancellation. Each summary loop checks CancellationPending once per row, stops
        /// reading and keeps the rows it already added. Before DiscoverSummaries runs, the worker
        /// fields are still null.
        /// </summary>
        public void CancelDiscovery() {
            if (_bwPackageSummaries.IsBusy)
                _bwPackageSummaries.CancelAsync();
            if (_bwApplicationSummaries.IsBusy)
                _bwApplicationSummaries.CancelAsync();
        }

        /// <summary>
        /// Drops earlier discovery results. User groups are cleared by DiscoverUserGroups instead,
        /// and the selected lists and counters stay as they were.
        /// </summary>
        private void ClearCollections() {
            _discoveredOperatingSystems.Clear();
            _discoveredPackages.Clear();
            _discoveredApplications.Clear();
            _discoveredCollections.Clear();
            _discoveredUsers.Clear();
            _discoveredSystems.Clear();
        }

        /// <summary>
        /// Adds Removed, unselected placeholders for items that the state document remembers for
        /// this site but the server no longer returned. The current IDs are PackageIDs plus
        /// application ModelNames, matching the two kinds of source_identifier that UpdateSyncData
        /// writes. Stored elements are typed by their source_type attribute, and a missing one is
        /// treated as Package. Without a source element for this site, nothing is added.
        /// </summary>
        private void DiscoverDeletedEntities() {
            // Site is upper-cased because UpdateSyncData writes the instance attribute
            // upper-cased, and the XPath comparison is case-sensitive.
            XmlElement sccmElement = (XmlElement)_stateData.SelectSingleNode(string.Format("//sources/source[@name='SCCM' and @instance='{0}']", Site.ToUpper()));
            if (sccmElement == null) {
                return;
            }

            HashSet<string> hs = new HashSet<string>();
            foreach (WqlPackage p in _discoveredPackages) {
                hs.Add(p.PackageID);
            }
            foreach (WqlApplication a in _discoveredApplications) {
                hs.Add(a.ModelName.ToString());
            }

            foreach (XmlElement pe in sccmElement.SelectNodes("package").OfType<XmlElement>()) {
                // Assumes each stored package element has a source_identifier; for one without it,
                // GetNamedItem returns null and reading Value throws.
                string packageID = pe.Attributes.GetNamedItem("source_identifier").Value;
                if (!hs.Contains(packageID)) {
                    XmlAttribute name = null;
                    XmlAttribute source_identifier = null;
                    XmlAttribute manufacturer = null;
                    XmlAttribute version = null;
                    XmlAttribute created = null;
                    XmlAttribute modified = null;
                    XmlAttribute source_type = null;

                    name = (XmlAttribute)pe.Attributes.GetNamedItem("name");
                    source_identifier = (XmlAttribute)pe.Attributes.GetNamedItem("source_identifier");
                    manufacturer = (XmlAttribute)pe.Attributes.GetNamedItem("manufacturer");
                    version = (XmlAttribute)pe.Attributes.GetNamedItem("version");
                    created = (XmlAttribute)pe.Attributes.GetNamedItem("created");
                    modified = (XmlAttribute)pe.Attributes.GetNamedItem("modified");
                    source_type = (XmlAttribute)pe.Attributes.GetNamedItem("source_type");

                    string Name = name == null ? "" : name.Value;
                    string Id = source_identifier == null ? "" : source_identifier.Value;
                    string Manufacturer = manufacturer == null ? "" : manufacturer.Value;
                    string Version = version == null ? "" : version.Value;
                    // Stored timestamps are parsed with DateTime.Parse under the current culture.
                    // The yyyy-MM-ddTHH:mm:ss text that UpdateSyncData writes parses back without
                    // a time zone.
                    DateTime? Created = created == null ? (DateTime?)null : DateTime.Parse(created.Value);
                    DateTime? Modified = modified == null ? (DateTime?)null : DateTime.Parse(modified.Value);
                    string sourceType = source_type == null ? "Package" : source_type.Value;

                    // Application placeholders keep both the created and the modified time;
                    // package placeholders keep only the modified time.
                    if (sourceType == "Application") {
                        WqlApplication application = new WqlApplication(Id, Name, Manufacturer, Version, Created, Modified);
                        application.Status = EntityStatus.Removed;
                        application.Selected = false;
                        _discoveredApplications.Add(application);
                    }
                    else {
                        WqlPackage package = new WqlPackage(packageID, Name, Manufacturer, Version, Modified);
                        package.Status = EntityStatus.Removed;
                        package.Selected = false;
                        _discoveredPackages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies a freshly read package or application against its stored element and sets
        /// Selected to true exactly for New and Modified. No stored element means New. A stored
        /// modified time older than the server's means Modified, without comparing fields.
        /// Otherwise every compared field must equal the server's, and the server must report a
        /// modified time, for Unchanged; missing stored attributes compare as empty strings. When
        /// the state document has no element for this site, Status and Selected stay as the reader
        /// produced them.
        /// </summary>
        private void MarkDiscoveredEntityState(WqlObject entity) {
            XmlElement sccmElement = (XmlElement)_stateData.SelectSingleNode(string.Format("//sources/source[@name='SCCM' and @instance='{0}']", Site.ToUpper()));
            if (sccmElement == null)
                return;

            XmlAttribute name = null;
            XmlAttribute manufacturer = null;
            XmlAttribute version = null;
            XmlAttribute description = null;
            XmlAttribute sourcePath = null;
            XmlAttribute modified = null;

            if (typeof(WqlPackage).IsInstanceOfType(entity)) {
                WqlPackage package = entity as WqlPackage;
                XmlElement pe = (XmlElement)sccmElement.SelectSingleNode(string.Format("package[@source_identifier='{0}']", package.PackageID));
                if (pe == null) {
                    package.Status = EntityStatus.New;
                }
                else {
                    name = (XmlAttribute)pe.Attributes.GetNamedItem("name");
                    manufacturer = (XmlAttribute)pe.Attributes.GetNamedItem("manufacturer");
                    version = (XmlAttribute)pe.Attributes.GetNamedItem("version");
                    description = (XmlAttribute)pe.Attributes.GetNamedItem("description");
                    sourcePath = (XmlAttribute)pe.Attributes.GetNamedItem("source_path");
                    modified = (XmlAttribute)pe.Attributes.GetNamedItem("modified");

                    string Name = name == null ? "" : name.Value;
                    string Manufacturer = manufacturer == null ? "" : manufacturer.Value;
                    string Version = version == null ? "" : version.Value;
                    string Description = description == null ? "" : description.Value;
                    string SourcePath = sourcePath == null ? "" : sourcePath.Value;
                    DateTime? Modified = modified == null ? (DateTime?)null : DateTime.Parse(modified.Value);

                    // Example: a stored modified time one hour before the server's
                    // ModifiedDateTime gives Modified here. Equal times fall through to the field
                    // comparison.
                    if (Modified != null && package.ModifiedDateTime != null && package.ModifiedDateTime > Modified) {
                        package.Status = EntityStatus.Modified;
                        package.Selected = package.Status == EntityStatus.New || package.Status == EntityStatus.Modified;
                        return;
                    }

                    // Five fields plus a server timestamp decide Unchanged. A changed description
                    // or source path alone is enough for Modified, and so is a server package with
                    // no modified time.
                    if (Name == package.Name && Manufacturer == package.Manufacturer && Version == package.Version &&
                        Description == package.Description && SourcePath == package.SourcePath && package.ModifiedDateTime != null) {
                        package.Status = EntityStatus.Unchanged;
                    }
                    else {
                        package.Status = EntityStatus.Modified;
                    }
                }

                package.Selected = package.Status == EntityStatus.New || package.Status == EntityStatus.Modified;
                return;
            }

            if (typeof(WqlApplication).IsInstanceOfType(entity)) {
                WqlApplication application = entity as WqlApplication;
                // Applications are stored as package elements too, keyed by ModelName, so packages
                // and applications share one lookup namespace.
                XmlElement ae = (XmlElement)sccmElement.SelectSingleNode(string.Format("package[@source_identifier='{0}']", application.ModelName));
                if (ae == null) {
                    application.Status = EntityStatus.New;
                }
                else if (ae != null) {
                    name = (XmlAttribute)ae.Attributes.GetNamedItem("name");
                    manufacturer = (XmlAttribute)ae.Attributes.GetNamedItem("manufacturer");
                    version = (XmlAttribute)ae.Attributes.GetNamedItem("version");
                    modified = (XmlAttribute)ae.Attributes.GetNamedItem("modified");

                    string Name = name == null ? "" : name.Value;
                    string Manufacturer = manufacturer == null ? "" : manufacturer.Value;
                    string Version = version == null ? "" : version.Value;
                    DateTime? Modified = modified == null ? (DateTime?)null : DateTime.Parse(modified.Value);

                    if (Modified != null && application.ModifiedDateTime != null && application.ModifiedDateTime > Modified) {
                        application.Status = EntityStatus.Modified;
                        application.Selected = application.Status == EntityStatus.New || application.Status == EntityStatus.Modified;
                        return;
                    }

                    // Applications compare only name, manufacturer and version; a missing server
                    // modified time also counts as Modified.
                    if (Name != application.Name || Manufacturer != application.Manufacturer || Version != application.Version || application.ModifiedDateTime == null) {
                        application.Status = EntityStatus.Modified;
                    }
                    else {
                        application.Status = EntityStatus.Unchanged;
                    }
                }

                application.Selected = application.Status == EntityStatus.New || application.Status == EntityStatus.Modified;
            }
        }

        /// <summary>
        /// Fetches the server-side totals once per instance, reading the first row of each COUNT
        /// query; a query that returns no row leaves that total unchanged. The system total is the
        /// sum of known and unknown systems. _haveCounts is set only after all six queries succeed,
        /// and an exception ends the worker with it still false.
        /// </summary>
        private void GetDiscoverableEntityCounts() {
            if (!_haveCounts) {
                WqlConnection wql = (WqlConnection)_sccm;
                WqlEntityCountReader reader;
                WqlEntityCount count;

                // packages
                reader = wql.Query("COUNT", WqlPackage.CountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverablePackageSummaryCount = count.Count;

                // applications
                reader = wql.Query("COUNT", WqlApplication.CountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverableApplicationSummaryCount = count.Count;

                // collections
                reader = wql.Query("COUNT", WqlCollection.CountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverableCollectionCount = count.Count;

                // system
                reader = wql.Query("COUNT", WqlSystem.CountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverableSystemCount = count.Count;

                // unknown system
                reader = wql.Query("COUNT", WqlSystem.UnknownCountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverableSystemCount += count.Count;

                // user
                reader = wql.Query("COUNT", WqlUser.CountQueryString) as WqlEntityCountReader;
                count = reader.Next() as WqlEntityCount;
                if (count != null)
                    _discoverableUserCount = count.Count;

                _haveCounts = true;
            }
        }

        /// <summary>
        /// Iterates all selected packages and applications to discover all associated 
        /// objects and sets their Selected property to true.
        /// </summary>
        internal void MarkSelectedItems() {
            // Works only on objects already loaded by DiscoverDependentMembers and queries
            // nothing. It clears selection on all systems, users and non-AD collections. It then
            // sets it again on every collection linked to a selected package or application, and
            // on those collections' direct systems and users. AD collections keep their flag, and
            // sub-collections are not walked. Any exception is logged, which can leave some
            // selected lists from an earlier call or null.
            try {
                _discoveredCollections.Select(c => c.Value).Where(c => !c.IsAdCollection).ToList().ForEach(c => c.Selected = false);
                _discoveredSystems.Select(s => s.Value).ToList().ForEach(s => s.Selected = false);
                _discoveredUsers.Select(u => u.Value).ToList().ForEach(u => u.Selected = false);

                // Re-read here so that selection changes made after DiscoverDependentMembers are
                // honoured.
                _selectedPackages = DiscoveredPackages.Where(p => p.Selected).ToList();
                _selectedApplications = DiscoveredApplications.Where(a => a.Selected).ToList();

                foreach (WqlPackage p in _selectedPackages) {
                    foreach (WqlCollection c in p.Collections.Values) {
                        c.Selected = true;
                        foreach (WqlSystem s in c.Systems.Values) {
                            s.Selected = true;
                        }
                        foreach (WqlUser u in c.Users.Values) {
                            u.Selected = true;
                        }
                    }
                }

                foreach (WqlApplication a in _selectedApplications) {
                    foreach (WqlCollection c in a.Collections.Values) {
                        c.Selected = true;
                        foreach (WqlSystem s in c.Systems.Values) {
                            s.Selected = true;
                        }
                        foreach (WqlUser u in c.Users.Values) {
                            u.Selected = true;
                        }
                    }
                }

                // These snapshots fix what Collect serializes and supply the denominators of the
                // extraction progress texts.
                _selectedCollections = _discoveredCollections.Where(c => c.Value.Selected).Select(c => c.Value).ToList();
                _selectedSystems = _discoveredSystems.Where(s => s.Value.Selected).Select(s => s.Value).ToList();
                _selectedUsers = _discoveredUsers.Where(u => u.Value.Selected).Select(u => u.Value).ToList();
            }
            catch (Exception ex) {
                AppendToLogFile(string.Format("Error discovering dependent members:\r\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Pages through every package, classifying each against the state document before adding
        /// it. Each pass starts with more false and sets it for every row. A failure whose message
        /// names a lost RPC connection is rethrown and ends the worker. Any other failure after at
        /// least one row in that pass resumes with PackageID greater than the last ID read; a
        /// failed pass with no rows ends the loop and keeps what was read. The resume clause skips
        /// only already-read rows if rows arrive in ascending PackageID order.
        /// </summary>
        private void DiscoverPackageSummaries(DoWorkEventArgs e) {
            AppendToLogFile("Discovering packages - Started");
            DateTime t = DateTime.Now;
            _packageSummaryDiscoveryStart = DateTime.Now;
            WqlConnection wql = _sccm as WqlConnection;
            // This query's placeholder is written with doubled braces. It is removed for the first
            // pass and replaced by the resume clause later.
            string cqs = WqlPackage.QueryString.Replace("{{AND}}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    // The using block disposes the reader on every exit, including a cancellation
                    // break and an exception that leads to a retry.
                    using (WqlPackageReader reader = wql.Query("SMS_Package", cqs) as WqlPackageReader) {
                        WqlPackage p;
                        while ((p = reader.Next() as WqlPackage) != null) {
                            // Each package is classified before it becomes visible in the shared
                            // list.
                            MarkDiscoveredEntityState(p);
                            _discoveredPackages.Add(p);
                            // Any row read sets more, so a pass that fails after reading at least
                            // one row is retried.
                            more = true;
                            if (Callback != null)
                                if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                    t = DateTime.Now;
                                    Callback(0, PackageSummaryDiscoveryStatusText() + "\n" + ApplicationSummaryDiscoveryStatusText());
                                }
                            // Checked after each row. Cancellation stops reading and marks the
                            // worker cancelled, and the break below leaves the retry loop without
                            // another pass.
                            if(_bwPackageSummaries.CancellationPending)
                            {
                                e.Cancel = true;
                                break;
                            }
                        }
                    }
                    // Reached when the reader is exhausted or cancelled, so a pass that did not
                    // throw is never repeated.
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering package:\r\n{0}", ex.Message));
                    // Lost connections are recognised by message text. They are not retried here
                    // but propagate out of the worker.
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} packages have been discovered. progress has{1}been made. {2}",
                        _discoveredPackages.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && _discoveredPackages.Count > 0) {
                        // Example: if a pass fails after reading up to PackageID X, the next pass
                        // asks only for PackageID > 'X', with X escaped for WQL quoting.
                        cqs = WqlPackage.QueryString.Replace("{{AND}}", string.Format("AND PackageID > '{0}' ", EscapeWqlString(_discoveredPackages.Last().PackageID)));
                    }
                }
            }
            // A final report after the loop makes the last counts appear even when the throttle
            // skipped them.
            if (Callback != null)
                Callback(0, PackageSummaryDiscoveryStatusText() + "\n" + ApplicationSummaryDiscoveryStatusText());
            AppendToLogFile("Discovering packages - Finished");
        }

        /// <summary>
        /// Uses the same paging and retry scheme as package summaries, but over applications. The
        /// placeholder has single braces, and the resume key is CI_ID compared as a number, without
        /// quotes.
        /// </summary>
        private void DiscoverApplicationSummaries(DoWorkEventArgs e) {
            AppendToLogFile("Discovering applications - Started");
            DateTime t = DateTime.Now;
            _applicationSummaryDiscoveryStart = DateTime.Now;
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = WqlApplication.QueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlApplicationReader reader = wql.Query("SMS_Application", cqs) as WqlApplicationReader) {
                        WqlApplication a;
                        while ((a = reader.Next() as WqlApplication) != null) {
                            MarkDiscoveredEntityState(a);
                            _discoveredApplications.Add(a);
                            more = true;
                            if (Callback != null)
                                if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                    t = DateTime.Now;
                                    Callback(0, PackageSummaryDiscoveryStatusText() + "\n" + ApplicationSummaryDiscoveryStatusText());
                                }
                            if (_bwApplicationSummaries.CancellationPending) {
                                e.Cancel = true;
                                break;
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering application summaries:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} applications have been discovered. progress has{1}been made. {2}",
                        _discoveredApplications.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && _discoveredApplications.Count > 0) {
                        // Example: if the last application read has CI_ID 500, the next pass adds
                        // AND CI_ID > 500.
                        cqs = WqlApplication.QueryString.Replace("{AND}", string.Format("AND CI_ID > {0} ", _discoveredApplications.Last().CI_ID.ToString()));
                    }
                }
            }
            if (Callback != null)
                Callback(0, PackageSummaryDiscoveryStatusText() + "\n" + ApplicationSummaryDiscoveryStatusText());
            AppendToLogFile("Discovering applications - Finished");
        }

        /// <summary>
        /// Loads everything that hangs off the selected packages and applications. Operating
        /// systems and user groups come first, because system and user discovery link members to
        /// groups by name. Packages, then applications, are loaded one by one with a progress
        /// report after each. Any exception, including a connection that could not be restored, is
        /// logged and ends loading early. The finally block still replaces the collection, system
        /// and user totals with the discovered counts and reports them.
        /// </summary>
        internal void DiscoverDependentMembers() {
            AppendToLogFile("Discovering dependent members - Started");
            try {
                // Selection is frozen here; items selected later are not loaded by this call.
                _selectedPackages = DiscoveredPackages.Where(p => p.Selected).ToList();
                _selectedApplications = DiscoveredApplications.Where(a => a.Selected).ToList();
                // These counts become the denominators of the package and application
                // member-loading progress texts.
                _discoverablePackageCount = _selectedPackages.Count;
                _discoverableApplicationCount = _selectedApplications.Count;

                DiscoverOperatingSystems();
                DiscoverUserGroups();
                // Replaces the provisional total that DiscoverOperatingSystems set from the system
                // count.
                _discoverableOperatingSystemCount = _discoveredOperatingSystems.Count();
                Callback(0, OperatingSystemDiscoveryStatusText());

                _packageDiscoveryStart = DateTime.Now;
                Callback(0, PackageDiscoveryStatusText());
                foreach (WqlPackage p in _selectedPackages) {
                    DiscoverPackageMembers(p);
                    Callback(0, PackageDiscoveryStatusText());
                }
                Callback(0, PackageDiscoveryStatusText());

                _applicationDiscoveryStart = DateTime.Now;
                Callback(0, ApplicationDiscoveryStatusText());
                foreach (WqlApplication a in _selectedApplications) {
                    DiscoverApplicationMembers(a);
                    Callback(0, ApplicationDiscoveryStatusText());
                }
                Callback(0, ApplicationDiscoveryStatusText());
            }
            catch (System.Exception ex) {
                AppendToLogFile(string.Format("Error discovering dependent members:\r\n{0}", ex.Message));
            }
            finally {
                Callback(0, ApplicationDiscoveryStatusText());
                // After this, the discovery denominators equal the numerators, so the final texts
                // read like 40/40.
                _discoverableCollectionCount = _discoveredCollections.Count();
                _discoverableSystemCount = _discoveredSystems.Count();
                _discoverableUserCount = _discoveredUsers.Count();
                Callback(0, CollectionDiscoveryStatusText());
                Callback(0, SystemDiscoveryStatusText());
                Callback(0, UserDiscoveryStatusText());
            }
            AppendToLogFile("Discovering dependent members - Finished");
        }

        /// <summary>
        /// Reloads the operating-system list from scratch with the same paging and retry scheme,
        /// resuming on ResourceID. The provisional total is the number of systems discovered so
        /// far, which is zero right after DiscoverSummaries because system discovery runs later.
        /// </summary>
        private void DiscoverOperatingSystems() {
            AppendToLogFile("Discovering operating systems - Started");
            DateTime t = DateTime.Now;
            _operatingSystemDiscoveryStart = DateTime.Now;
            _discoveredOperatingSystems.Clear();
            _discoverableOperatingSystemCount = _discoveredSystems.Count();
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = WqlOperatingSystem.QueryString.Replace("{WHERE}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlOperatingSystemReader reader = wql.Query("SMS_G_System_OPERATING_SYSTEM", cqs) as WqlOperatingSystemReader) {
                        WqlOperatingSystem os;
                        while ((os = reader.Next() as WqlOperatingSystem) != null) {
                            _discoveredOperatingSystems.Add(os);
                            more = true;
                            if (Callback != null) {
                                if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                    t = DateTime.Now;
                                    Callback(0, OperatingSystemDiscoveryStatusText());
                                }
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering operating systems:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} operating systems have been discovered. progress has{1}been made. {2}",
                        _discoveredOperatingSystems.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && _discoveredOperatingSystems.Count > 0) {
                        cqs = WqlOperatingSystem.QueryString.Replace("{WHERE}", string.Format("WHERE ResourceID > {0} ", _discoveredOperatingSystems.Last().ResourceID.ToString()));
                    }
                }
            }
            AppendToLogFile("Discovering operating systems - Finished");
        }

        /// <summary>
        /// Loads every user group into a dictionary keyed by Name, clearing it first. A duplicate
        /// name makes Dictionary.Add throw ArgumentException, which the catch treats like any query
        /// failure. It is logged, and if rows were read in that pass, the query resumes after the
        /// ResourceID of the dictionary's Last() entry.
        /// </summary>
        private void DiscoverUserGroups() {
            AppendToLogFile("Discovering user groups - Started");
            _discoveredUserGroups.Clear();
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = WqlUserGroup.QueryString.Replace("{WHERE}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlUserGroupReader reader = wql.Query("SMS_R_UserGroup", cqs) as WqlUserGroupReader) {
                        WqlUserGroup ug;
                        while ((ug = reader.Next() as WqlUserGroup) != null) {
                            _discoveredUserGroups.Add(ug.Name, ug);
                            more = true;
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering user groups:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} user groups have been discovered. progress has{1}been made. {2}",
                        _discoveredUserGroups.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && _discoveredUserGroups.Count > 0) {
                        cqs = WqlUserGroup.QueryString.Replace("{WHERE}", string.Format("WHERE ResourceID > {0} ", _discoveredUserGroups.Last().Value.ResourceID.ToString()));
                    }
                }
            }
            AppendToLogFile("Discovering user groups - Finished");
        }

        /// <summary>
        /// Loads a package's collections and programs once: Loaded packages are skipped and Failed
        /// ones are retried. The status becomes Loading before any query, so a re-entrant call does
        /// nothing. A lost RPC connection triggers reestablishLostConnection; on success, partial
        /// results are cleared, the status is reset and the load repeats recursively. If
        /// reconnection fails, or for any other error, the package is marked Failed and the
        /// exception propagates to DiscoverDependentMembers, which stops loading the rest.
        /// </summary>
        private void DiscoverPackageMembers(WqlPackage package) {
            if (package.LoadStatus == LoadStatus.None || package.LoadStatus == LoadStatus.Failed) {
                package.LoadStatus = LoadStatus.Loading;
                try {
                    DiscoverPackageCollections(package);
                    DiscoverPackagePrograms(package);
                    package.LoadStatus = LoadStatus.Loaded;
                }
                catch (System.Exception ex) {
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        AppendToLogFile(string.Format("The wizard has lost it's connection with the server and is attempting to re-connect"));
                        if (reestablishLostConnection()) {
                            package.Collections.Clear();
                            package.Programs.Clear();
                            package.LoadStatus = LoadStatus.None;
                            DiscoverPackageMembers(package);
                        }
                        else {
                            AppendToLogFile(string.Format("The connection with the server could not be re-established and data extraction was only partially completed."));
                            package.LoadStatus = LoadStatus.Failed;
                            throw;
                        }
                    }
                    else {
                        package.LoadStatus = LoadStatus.Failed;
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the collections linked to one package. Each row is swapped for the shared instance
        /// from _discoveredCollections, fully loaded through DiscoverCollectionMembers, and then
        /// attached to the package. A resumed pass asks for CollectionID greater than the last one
        /// attached.
        /// </summary>
        private void DiscoverPackageCollections(WqlPackage package) {
            AppendToLogFile(string.Format("Discovering collections for package: {0} - Started", package.PackageID));
            DateTime t = DateTime.Now;
            if (!_collectionDiscoveryStart.HasValue)
                _collectionDiscoveryStart = DateTime.Now;
            Callback(0, CollectionDiscoveryStatusText());
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = package.CollectionQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlCollectionReader reader = wql.Query("SMS_Collection", cqs) as WqlCollectionReader) {
                        WqlCollection c;
                        while ((c = reader.Next() as WqlCollection) != null) {
                            // A collection already known is reused, together with its loaded
                            // members, instead of the fresh row.
                            if (_discoveredCollections.ContainsKey(c.CollectionID)) {
                                c = _discoveredCollections[c.CollectionID];
                            }
                            else {
                                _discoveredCollections.Add(c.CollectionID, c);
                            }
                            // Members load before the collection is attached, so a collection
                            // whose load throws is not attached. A lost connection propagates to
                            // DiscoverPackageMembers; other errors go to the retry catch below.
                            DiscoverCollectionMembers(c);
                            // Only collections new to this package count as progress, so a resumed
                            // pass that returns nothing new ends the loop.
                            if (!package.Collections.ContainsKey(c.CollectionID)) {
                                package.Collections.Add(c.CollectionID, c);
                                more = true;
                            }
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                Callback(0, CollectionDiscoveryStatusText());
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering collections:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} collections have been discovered. progress has{1}been made. {2}",
                        package.Collections.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && package.Collections.Count > 0) {
                        cqs = package.CollectionQueryString.Replace("{AND}", string.Format("AND CollectionID > '{0}' ", EscapeWqlString(package.Collections.Last().Value.CollectionID)));
                    }
                }
            }
            AppendToLogFile("Discovering collections - Finished");
        }

        /// <summary>
        /// Appends programs to the package's list without deduplication. Resumed passes ask for
        /// ProgramName greater than the last name read.
        /// </summary>
        private void DiscoverPackagePrograms(WqlPackage package) {
            AppendToLogFile(string.Format("Discovering programs for package: {0} - Started", package.PackageID));
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = package.ProgramQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlProgramReader reader = wql.Query("SMS_Program", cqs) as WqlProgramReader) {
                        WqlProgram p;
                        while ((p = reader.Next() as WqlProgram) != null) {
                            package.Programs.Add(p);
                            more = true;
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering programs:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} programs have been discovered. progress has{1}been made. {2}",
                        package.Programs.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && package.Programs.Count > 0) {
                        cqs = package.ProgramQueryString.Replace("{AND}", string.Format("AND ProgramName > '{0}' ", EscapeWqlString(package.Programs.Last().ProgramName)));
                    }
                }
            }
            AppendToLogFile("Discovering programs - Finished");
        }

        /// <summary>
        /// Uses the same load-once, reconnect-and-retry scheme as DiscoverPackageMembers. It covers
        /// deployment types, collections and deployment summaries in that order, and the clear
        /// before retrying covers all three.
        /// </summary>
        private void DiscoverApplicationMembers(WqlApplication application) {
            if (application.LoadStatus == LoadStatus.None || application.LoadStatus == LoadStatus.Failed) {
                application.LoadStatus = LoadStatus.Loading;
                try {
                    DiscoverApplicationDeploymentTypes(application);
                    DiscoverApplicationCollections(application);
                    DiscoverApplicationDeployments(application);
                    application.LoadStatus = LoadStatus.Loaded;
                }
                catch (System.Exception ex) {
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        AppendToLogFile(string.Format("The wizard has lost it's connection with the server and is attempting to re-connect"));
                        if (reestablishLostConnection()) {
                            application.DeploymentTypes.Clear();
                            application.Collections.Clear();
                            application.DeploymentSummaries.Clear();
                            application.LoadStatus = LoadStatus.None;
                            DiscoverApplicationMembers(application);
                        }
                        else {
                            AppendToLogFile(string.Format("The connection with the server could not be re-established and data extraction was only partially completed."));
                            application.LoadStatus = LoadStatus.Failed;
                            throw;
                        }
                    }
                    else {
                        application.LoadStatus = LoadStatus.Failed;
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// For each deployment type row, its content list and its configuration item are fetched
        /// before it is added, through further queries while this reader is open. A failure in
        /// either lands in this loop's catch, so the type is not added and a resume starts after
        /// the last type that was added, keyed on its CI_ID.
        /// </summary>
        private void DiscoverApplicationDeploymentTypes(WqlApplication application) {
            AppendToLogFile(string.Format("Discovering deployment types for application: {0} - Started", application.Name.ToString()));
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = application.DeploymentTypeQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlDeploymentTypeReader reader = wql.Query("SMS_DeploymentType", cqs) as WqlDeploymentTypeReader) {
                        WqlDeploymentType dt;
                        while ((dt = reader.Next() as WqlDeploymentType) != null) {
                            DiscoverApplicationDeploymentTypeContent(dt);
                            // The configuration item supplies the install command that
                            // SerializeDeploymentTypes writes as the program's command line.
                            dt.ConfigurationItem = wql.QueryConfigurationItem(dt.ConfigutaionItemPath);
                            application.DeploymentTypes.Add(dt);
                            more = true;
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering deployment types:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} deployment types have been discovered. progress has{1}been made. {2}",
                        application.DeploymentTypes.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && application.DeploymentTypes.Count > 0) {
                        cqs = application.DeploymentTypeQueryString.Replace("{AND}", string.Format("AND dt.CI_ID > {0} ", application.DeploymentTypes.Last().CI_ID.ToString()));
                    }
                }
            }
            AppendToLogFile("Discovering deployment types - Finished");
        }

        /// <summary>
        /// Collects the content rows of one deployment type; SerializeAplications later reads the
        /// ContentSource of the first one. Resumed passes key on ContentID as a number.
        /// </summary>
        private void DiscoverApplicationDeploymentTypeContent(WqlDeploymentType deploymentType) {
            AppendToLogFile(string.Format("Discovering content for deployment type: {0} - Started", deploymentType.CI_ID.ToString()));
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = deploymentType.ContentQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlContentReader reader = wql.Query("SMS_Content", cqs) as WqlContentReader) {
                        WqlContent c;
                        while ((c = reader.Next() as WqlContent) != null) {
                            deploymentType.Contents.Add(c);
                            more = true;
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering deployment contents:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} deployment contents have been discovered. progress has{1}been made. {2}",
                        deploymentType.Contents.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && deploymentType.Contents.Count > 0) {
                        cqs = deploymentType.ContentQueryString.Replace("{AND}", string.Format("AND c.ContentID > {0} ", deploymentType.Contents.Last().ContentID.ToString()));
                    }
                }
            }
            AppendToLogFile("Discovering deployment content - finished");
        }

        /// <summary>
        /// Mirrors DiscoverPackageCollections for an application. It shares collection instances
        /// through _discoveredCollections and resumes on col.CollectionID.
        /// </summary>
        private void DiscoverApplicationCollections(WqlApplication application) {
            AppendToLogFile(string.Format("Discovering collections for application: {0} - Started", application.Name.ToString()));
            DateTime t = DateTime.Now;
            if (!_collectionDiscoveryStart.HasValue)
                _collectionDiscoveryStart = DateTime.Now;
            Callback(0, CollectionDiscoveryStatusText());
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = application.CollectionQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlCollectionReader reader = wql.Query("SMS_Collection", cqs) as WqlCollectionReader) {
                        WqlCollection c;
                        while ((c = reader.Next() as WqlCollection) != null) {
                            if (_discoveredCollections.ContainsKey(c.CollectionID)) {
                                c = _discoveredCollections[c.CollectionID];
                            }
                            else {
                                _discoveredCollections.Add(c.CollectionID, c);
                            }
                            DiscoverCollectionMembers(c);
                            if (!application.Collections.ContainsKey(c.CollectionID)) {
                                application.Collections.Add(c.CollectionID, c);
                                more = true;
                            }
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, CollectionDiscoveryStatusText());
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering collections:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} collections have been discovered. progress has{1}been made. {2}",
                        application.Collections.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && application.Collections.Count > 0) {
                        cqs = application.CollectionQueryString.Replace("{AND}", string.Format("AND col.CollectionID > '{0}' ", EscapeWqlString(application.Collections.Last().Value.CollectionID)));
                    }
                }
                Callback(0, CollectionDiscoveryStatusText());
                AppendToLogFile("Discovering collections - Finished");
            }
        }

        /// <summary>
        /// Stores the application's deployment summaries, which SerializeInstallations matches to
        /// collections by CollectionID. Resumed passes use DeploymentID as a quoted string.
        /// </summary>
        private void DiscoverApplicationDeployments(WqlApplication application) {
            AppendToLogFile(string.Format("Discovering deployments for application: {0} - Started", application.Name.ToString()));
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = application.DeploymentSummaryQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlDeploymentSummaryReader reader = wql.Query("SMS_DeploymentSummary", cqs) as WqlDeploymentSummaryReader) {
                        WqlDeploymentSummary d;
                        while ((d = reader.Next() as WqlDeploymentSummary) != null) {
                            application.DeploymentSummaries.Add(d);
                            more = true;
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering deployments:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} deployments have been discovered. progress has{1}been made. {2}",
                        application.DeploymentSummaries.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && application.DeploymentSummaries.Count > 0) {
                        cqs = application.DeploymentSummaryQueryString.Replace("{AND}", string.Format("AND DeploymentID > '{0}' ", EscapeWqlString(application.DeploymentSummaries.Last().DeploymentID)));
                    }
                }
            }
            AppendToLogFile("Discovering deployments - Finished");
        }

        /// <summary>
        /// Loads a collection's members once. The status is Loading before any query, so a
        /// collection met again through a sub-collection cycle is skipped rather than recursed
        /// into. Sub-collections are queried only for ConfigMgr2007. On any error the status
        /// becomes Failed, so a later encounter retries, and the exception is rethrown unchanged.
        /// </summary>
        private void DiscoverCollectionMembers(WqlCollection collection) {
            if (collection.LoadStatus == LoadStatus.None || collection.LoadStatus == LoadStatus.Failed) {
                collection.LoadStatus = LoadStatus.Loading;
                try {
                    if (TargetVersion == TargetSCCMversion.ConfigMgr2007) {
                        DiscoverSubCollections(collection);
                    }
                    DiscoverCollectionSystems(collection);
                    DiscoverCollectionUsers(collection);
                    DiscoverCollectionAdvertisements(collection);
                    collection.LoadStatus = LoadStatus.Loaded;
                }
                catch {
                    collection.LoadStatus = LoadStatus.Failed;
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads child collections and loads each one before linking it under the parent; children
        /// are shared through _discoveredCollections like top-level collections. Resumed passes
        /// filter on csc.subCollectionID after the last child linked.
        /// </summary>
        private void DiscoverSubCollections(WqlCollection collection) {
            AppendToLogFile(string.Format("Discovering sub-collections for collection: {0} - Started", collection.CollectionID));
            DateTime t = DateTime.Now;
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = collection.SubCollectionQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlCollectionReader reader = wql.Query("SMS_Collection", cqs) as WqlCollectionReader) {
                        WqlCollection c;
                        while ((c = reader.Next() as WqlCollection) != null) {
                            if (_discoveredCollections.ContainsKey(c.CollectionID)) {
                                c = _discoveredCollections[c.CollectionID];
                            }
                            else {
                                _discoveredCollections.Add(c.CollectionID, c);
                            }
                            // Children load recursively before they are linked; the Loading status
                            // on their ancestors stops cycles.
                            DiscoverCollectionMembers(c);
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, CollectionDiscoveryStatusText());
                            }
                            if (!collection.Collections.ContainsKey(c.CollectionID)) {
                                collection.Collections.Add(c.CollectionID, c);
                                more = true;
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering sub-collections:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} sub-collections have been discovered. progress has{1}been made. {2}",
                        collection.Collections.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && collection.Collections.Count > 0) {
                        cqs = collection.SubCollectionQueryString.Replace("{AND}", string.Format("AND csc.subCollectionID > '{0}' ", EscapeWqlString(collection.Collections.Last().Value.CollectionID)));
                    }
                }
            }
            Callback(0, CollectionDiscoveryStatusText());
            AppendToLogFile("Discovering sub-collections - Finished");
        }

        /// <summary>
        /// Two passes fill collection.Systems: known systems first, then unknown systems, both
        /// deduplicated in _discoveredSystems by ResourceID. The first time a known system is seen,
        /// each name in its SystemGroupName that matches a discovered user group links the system
        /// to that group and marks the group Selected. Unknown systems are never linked to groups.
        /// Each pass pages and resumes on sy.ResourceID on its own.
        /// </summary>
        private void DiscoverCollectionSystems(WqlCollection collection) {
            AppendToLogFile(string.Format("Discovering systems for collection: {0} - Started", collection.CollectionID));
            DateTime t = DateTime.Now;
            if (!_systemDiscoveryStart.HasValue)
                _systemDiscoveryStart = DateTime.Now;
            Callback(0, SystemDiscoveryStatusText());
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = collection.SystemQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlSystemReader reader = wql.Query("SMS_R_System", cqs) as WqlSystemReader) {
                        WqlSystem s;
                        while ((s = reader.Next() as WqlSystem) != null) {
                            // A system already discovered through another collection is reused,
                            // keeping its group links and its selection.
                            if (_discoveredSystems.ContainsKey(s.ResourceID)) {
                                s = _discoveredSystems[s.ResourceID];
                            }
                            else {
                                // Group links are made only on first discovery, because a system
                                // already in the dictionary was linked then.
                                if (s.SystemGroupName != null) {
                                    foreach (object gn in s.SystemGroupName) {
                                        if (_discoveredUserGroups.ContainsKey(gn.ToString())) {
                                            WqlUserGroup ug = _discoveredUserGroups[gn.ToString()];
                                            ug.Selected = true;
                                            if (!ug.Systems.ContainsKey(s.ResourceID)) {
                                                ug.Systems.Add(s.ResourceID, s);
                                            }
                                        }
                                    }
                                }
                                _discoveredSystems.Add(s.ResourceID, s);
                            }
                            if (!collection.Systems.ContainsKey(s.ResourceID)) {
                                collection.Systems.Add(s.ResourceID, s);
                                more = true;
                            }
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, SystemDiscoveryStatusText());
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering system:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} systems have been discovered. progress has{1}been made. {2}",
                        collection.Systems.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && collection.Systems.Count > 0) {
                        cqs = collection.SystemQueryString.Replace("{AND}", string.Format("AND sy.ResourceID > {0} ", collection.Systems.Last().Value.ResourceID));
                    }
                }
            }
            // The unknown-system pass reuses the throttle timestamp but starts its own retry loop,
            // with more reset to true.
            string unknownCqs = collection.UnknownSystemQueryString.Replace("{AND}", "");
            more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlUnknownSystemReader reader = wql.Query("SMS_R_UnknownSystem", unknownCqs) as WqlUnknownSystemReader) {
                        WqlSystem s;
                        while ((s = reader.Next() as WqlSystem) != null) {
                            if (_discoveredSystems.ContainsKey(s.ResourceID)) {
                                s = _discoveredSystems[s.ResourceID];
                            }
                            else {
                                _discoveredSystems.Add(s.ResourceID, s);
                            }
                            if (!collection.Systems.ContainsKey(s.ResourceID)) {
                                collection.Systems.Add(s.ResourceID, s);
                                more = true;
                            }
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, SystemDiscoveryStatusText());
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering unknown system:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} unknown systems have been discovered. progress has{1}been made. {2}",
                        collection.Systems.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && collection.Systems.Count > 0) {
                        // The resume key is the last entry of collection.Systems, a dictionary
                        // that known and unknown systems share.
                        unknownCqs = collection.UnknownSystemQueryString.Replace("{AND}", string.Format("AND sy.ResourceID > {0} ", collection.Systems.Last().Value.ResourceID));
                    }
                }
            }
            Callback(0, SystemDiscoveryStatusText());
            AppendToLogFile("Discovering systems - Finished");
        }

        /// <summary>
        /// Uses the same scheme as the known-system pass, but for users. Users are shared by
        /// ResourceID and, on first sight, linked to the user groups named in UserGroupName, which
        /// then become Selected. Resumed passes use us.ResourceID.
        /// </summary>
        private void DiscoverCollectionUsers(WqlCollection collection) {
            AppendToLogFile(string.Format("Discovering users for collection: {0} - Started", collection.CollectionID));
            DateTime t = DateTime.Now;
            if (!_userDiscoveryStart.HasValue)
                _userDiscoveryStart = DateTime.Now;
            Callback(0, UserDiscoveryStatusText());
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = collection.UserQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlUserReader reader = wql.Query("SMS_R_User", cqs) as WqlUserReader) {
                        WqlUser u;
                        while ((u = reader.Next() as WqlUser) != null) {
                            if (_discoveredUsers.ContainsKey(u.ResourceID)) {
                                u = _discoveredUsers[u.ResourceID];
                            }
                            else {
                                if (u.UserGroupName != null) {
                                    foreach (object gn in u.UserGroupName) {
                                        if (_discoveredUserGroups.ContainsKey(gn.ToString())) {
                                            WqlUserGroup ug = _discoveredUserGroups[gn.ToString()];
                                            ug.Selected = true;
                                            if (!ug.Users.ContainsKey(u.ResourceID)) {
                                                ug.Users.Add(u.ResourceID, u);
                                            }
                                        }
                                    }
                                }
                                _discoveredUsers.Add(u.ResourceID, u);
                            }
                            if (!collection.Users.ContainsKey(u.ResourceID)) {
                                collection.Users.Add(u.ResourceID, u);
                                more = true;
                            }
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, UserDiscoveryStatusText());
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering users:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} users have been discovered. progress has{1}been made. {2}",
                        collection.Users.Count.ToString(), (more ? " " : " not ") , (more ? "Retrying..." : "")));
                    if (more && collection.Users.Count > 0) {
                        cqs = collection.UserQueryString.Replace("{AND}", string.Format("AND us.ResourceID > {0} ", collection.Users.Last().Value.ResourceID));
                    }
                }
            }
            Callback(0, UserDiscoveryStatusText());
            AppendToLogFile("Discovering users - Finished");
        }

        /// <summary>
        /// Advertisements are kept per collection by AdvertisementID and are not shared across
        /// collections. Only new IDs count as progress, and resumed passes filter on
        /// AdvertisementID as a quoted string.
        /// </summary>
        private void DiscoverCollectionAdvertisements(WqlCollection collection) {
            AppendToLogFile(string.Format("Discovering advertisements for collection: {0} - Started", collection.CollectionID));
            WqlConnection wql = _sccm as WqlConnection;
            string cqs = collection.AdvertismentQueryString.Replace("{AND}", "");
            bool more = true;
            while (more) {
                try {
                    more = false;
                    using (WqlAdvertisementReader reader = wql.Query("SMS_Advertisement", cqs) as WqlAdvertisementReader) {
                        WqlAdvertisement a;
                        while ((a = reader.Next() as WqlAdvertisement) != null) {
                            if (!collection.Advertisements.ContainsKey(a.AdvertisementID)) {
                                collection.Advertisements.Add(a.AdvertisementID, a);
                                more = true;
                            }
                        }
                    }
                    break;
                }
                catch (System.Exception ex) {
                    AppendToLogFile(string.Format("Error discovering advertisements:\r\n{0}", ex.Message));
                    if (ex.Message.Contains("(RPC_E_DISCONNECTED)") || ex.Message.Contains("The RPC server is unavailable")) {
                        throw;
                    }
                    AppendToLogFile(string.Format("{0} advertisements have been discovered. progress has{1}been made. {2}",
                        collection.Advertisements.Count.ToString(), (more ? " " : " not "), (more ? "Retrying..." : "")));
                    if (more && collection.Advertisements.Count > 0) {
                        cqs = collection.AdvertismentQueryString.Replace("{AND}", string.Format("AND AdvertisementID > '{0}' ", EscapeWqlString(collection.Advertisements.Last().Value.AdvertisementID)));
                    }
                }
            }
            AppendToLogFile("Discovering advertisements - Finished");
        }

        /// <summary>
        /// Writes every discovered operating system as an SccmOperatingSystem entity keyed by
        /// OperatingSystemID, without filtering by selection. A failing entity is logged and the
        /// loop carries on.
        /// </summary>
        private void SerializeOperatingSystems(Entity xml) {
            DateTime t = DateTime.Now;
            _operatingSystemExtractionStart = DateTime.Now;
            _extractedOperatingSystemCount = 0;
            if (Callback != null) {
                Callback(0, OperatingSystemExtractionStatusText());
            }
            foreach (WqlOperatingSystem os in _discoveredOperatingSystems) {
                _extractedOperatingSystemCount++;
                try {
                    Entity e = xml.AddEntity("SccmOperatingSystem", os.OperatingSystemID);
                    e.AddValue("ResourceID", os.ResourceID);
                    e.AddValue("GroupID", os.GroupID);
                    e.AddValue("Caption", os.Caption);
                    e.AddValue("Name", os.Name);
                    e.AddValue("Manufacturer", os.Manufacturer);
                    e.AddValue("Version", os.Version);
                    e.AddValue("CSDVersion", os.CSDVersion);
                    e.AddValue("BuildNumber", os.BuildNumber);
                }
                catch(Exception sysEx)
                {
                    AppendToLogFile(string.Format("Error serializing operating system {0}:\r\n{1}", os.Name, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                }
                if (Callback != null) {
                    if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                        t = DateTime.Now;
                        Callback(0, OperatingSystemExtractionStatusText());
                    }
                }
            }
            if (Callback != null) {
                Callback(100, OperatingSystemExtractionStatusText());
            }
        }


        /// <summary>
        /// Writes each selected package as an SccmPackage entity, then its programs, then updates
        /// the state document. Any exception inside is logged and the next package follows. Because
        /// UpdateSyncData comes last, a package that failed keeps its old stored state for the next
        /// comparison.
        /// </summary>
        private void SerializePackages(Entity xml) {
            DateTime t = DateTime.Now;
            _packageExtractionStart = DateTime.Now;
            _extractedPackageCount = 0;
            if (Callback != null) {
                Callback(0, PackageExtractionStatusText());
            }

            foreach (WqlPackage package in _selectedPackages) {
                _extractedPackageCount++;
                try {
                    Entity p = xml.AddEntity("SccmPackage", package.PackageID);
                    p.AddValue("PackageID", package.PackageID);
                    p.AddValue("Name", package.Name);
                    p.AddValue("Manufacturer", package.Manufacturer);
                    p.AddValue("Version", package.Version);
                    p.AddValue("SourcePath", package.SourcePath);
                    if (package.ModifiedDateTime.HasValue)
                        p.AddValue("Modified", package.ModifiedDateTime.Value);
                    p.AddValue("SourceSite", package.SourceSite);
                    // State carries the name of the discovery status, such as New or Modified.
                    p.AddValue("State", package.Status.ToString());
                    p.AddValue("SourceType", "Package");

                    SerializePrograms(xml, package);

                    // Runs only after the entity and its programs were written without error.
                    UpdateSyncData(package);

                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing package{0}:\r\n{1}", package.Name, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                }

                finally {
                    if (Callback != null) {
                        if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, PackageExtractionStatusText());
                        }
                    }
                }
            }
            if (Callback != null) {
                Callback(100, PackageExtractionStatusText());
            }
        }

        /// <summary>
        /// Writes each selected application as an SccmPackage entity, keyed and identified by
        /// ModelName, with SourceType Application, so consumers see packages and applications as
        /// one kind. The source path comes from the first content item of the first deployment
        /// type.
        /// </summary>
        private void SerializeAplications(Entity xml) {
            DateTime t = DateTime.Now;
            _applicationExtractionStart = DateTime.Now;
            _extractedApplicationCount = 0;
            AppendToLogFile("Serializing applications - Started");
            if (Callback != null) {
                Callback(0, ApplicationExtractionStatusText());
            }

            foreach (WqlApplication application in _selectedApplications) {
                _extractedApplicationCount++;
                try {
                    Entity p = xml.AddEntity("SccmPackage", application.ModelName);
                    p.AddValue("PackageID", application.ModelName);
                    p.AddValue("Name", application.Name);
                    p.AddValue("Manufacturer", application.Manufacturer);
                    p.AddValue("Version", application.Version);
                    // Both guards are needed: an application without deployment types, or whose
                    // first type has no content, simply gets no SourcePath value.
                    if (application.DeploymentTypes.Count > 0 && application.DeploymentTypes.First().Contents.Count > 0) {
                        p.AddValue("SourcePath", application.DeploymentTypes.First().Contents.First().ContentSource);
                    }
                    if (application.ModifiedDateTime.HasValue)
                        p.AddValue("Modified", application.ModifiedDateTime.Value);
                    p.AddValue("SourceSite", application.SourceSite);
                    p.AddValue("State", application.Status.ToString());
                    p.AddValue("SourceType", "Application");

                    SerializeDeploymentTypes(xml, application);

                    UpdateSyncData(application);

                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing application {0}:\r\n{1}", application.Name, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                }

                finally {
                    if (Callback != null) {
                        if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, ApplicationExtractionStatusText());
                        }
                    }
                }
            }
            AppendToLogFile("Serializing applications - Finished");
            if (Callback != null) {
                Callback(100, ApplicationExtractionStatusText());
            }
        }

        /// <summary>
        /// Programs are written without their own catch. One failure therefore skips the package's
        /// remaining programs and, through the caller's catch, its state update.
        /// </summary>
        private void SerializePrograms(Entity xml, WqlPackage package) {
            foreach (WqlProgram program in package.Programs) {
                Entity prog = xml.AddEntity("SccmProgram", program.ProgramID);
                prog.AddValue("PackageID", package.PackageID);
                prog.AddValue("ProgramName", program.ProgramName);
                prog.AddValue("CommandLine", program.CommandLine);
                prog.AddValue("DriveLetter", program.DriveLetter);
            }
        }

        /// <summary>
        /// Each deployment type becomes an SccmProgram under the application's ModelName, using its
        /// display name and the configuration item's install command, with an empty drive letter. A
        /// failure on one type is logged and the rest continue.
        /// </summary>
        private void SerializeDeploymentTypes(Entity xml, WqlApplication application) {
            AppendToLogFile(string.Format("Serializing deployment types for application {0} - Started", application.Name.ToString()));
            foreach (WqlDeploymentType deploymentType in application.DeploymentTypes) {
                try {
                    Entity prog = xml.AddEntity("SccmProgram", deploymentType.ProgramID);
                    prog.AddValue("PackageID", application.ModelName);
                    prog.AddValue("ProgramName", deploymentType.LocalizedDisplayName);
                    prog.AddValue("CommandLine", deploymentType.ConfigurationItem.InstallCommand);
                    prog.AddValue("DriveLetter", "");
                }
                catch (Exception ex) {
                    AppendToLogFile(string.Format("Error serializing deployment types:\r\n{0}", ex.Message));
                    AppendToLogFile("Trying to continue...");
                }
            }
            AppendToLogFile(string.Format("Serializing deployment types- Finished", application.Name.ToString()));
        }

        /// <summary>
        /// Writes the selected collections, then every user group whose Selected flag was set
        /// during system or user discovery. Groups therefore depend on the collections step and are
        /// skipped along with it.
        /// </summary>
        private void SerializeCollections(Entity xml) {
            DateTime t = DateTime.Now;
            _collectionExtractionStart = DateTime.Now;
            _extractedCollectionCount = 0;
            if (Callback != null) {
                Callback(0, CollectionExtractionStatusText());
            }

            foreach (WqlCollection c in _selectedCollections) {
                _extractedCollectionCount++;
                // The root collection, matched case-insensitively as collroot, is counted for
                // progress but never written.
                if (c.CollectionID.ToLower() == "collroot")
                    continue;
                try {
                    Entity e = xml.AddEntity("SccmCollection", c.CollectionID);
                    e.AddValue("CollectionID", c.CollectionID);
                    e.AddValue("Name", c.Name);
                    // Example: site ABC and collection All Systems give ABC/All Systems. Site is
                    // used as given here, not upper-cased.
                    e.AddValue("UniqueName", string.Format("{0}/{1}", Site, c.Name));
                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing collection {0}:\r\n{1}", c.CollectionID, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                    // The finally block still runs before continue moves on, so progress is
                    // reported for failed items too.
                    continue;
                }

                finally {
                    if (Callback != null) {
                        if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, CollectionExtractionStatusText());
                        }
                    }
                }
            }
            AppendToLogFile("Serializing collections - Finished");
            AppendToLogFile("Serializing user groups - Started");
            // User groups are keyed by their ResourceID text, the same ID that
            // SerializeCollectionMembers puts on the collection side of group membership
            // relations.
            foreach (WqlUserGroup ug in _discoveredUserGroups.Values.Where(u => u.Selected)) {
                try {
                    Entity e = xml.AddEntity("SccmUserGroup", ug.ResourceID.ToString());
                    e.AddValue("ResourceID", ug.ResourceID);
                    e.AddValue("UserGroupName", ug.UsergroupName);
                    e.AddValue("UniqueUserGroupName", ug.UniqueUsergroupName);
                    e.AddValue("WindowsNTDomain", ug.WindowsNTDomain);
                    e.AddValue("CreationDate", ug.CreationDate);
                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing userGroup {0}:\r\n{1}", ug.UniqueUsergroupName, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                }
            }
            AppendToLogFile("Serializing user groups - Finished");

            if (Callback != null) {
                Callback(100, CollectionExtractionStatusText());
            }
        }

        /// <summary>
        /// Writes each selected system keyed by its ResourceID. A null ResourceID makes Value throw
        /// InvalidOperationException, which is logged, and the system is skipped. Group and OU
        /// names are read through the indexer as raw property values.
        /// </summary>
        private void SerializeSystems(Entity xml) {
            DateTime t = DateTime.Now;
            _systemExtractionStart = DateTime.Now;
            _extractedSystemCount = 0;
            if (Callback != null) {
                Callback(0, SystemExtractionStatusText());
            }
            foreach (WqlSystem s in _selectedSystems) {
                _extractedSystemCount++;
                try {
                    Entity e = xml.AddEntity("SccmSystem", s.ResourceID.Value.ToString());
                    e.AddValue("ResourceID", s.ResourceID.Value);
                    e.AddValue("CreationDate", s.CreationDate);
                    e.AddValue("Name", s.Name);
                    e.AddValue("NetbiosName", s.NetbiosName);
                    e.AddValue("ResourceName", s.ResourceName);
                    e.AddValue("SystemGroupName", s["SystemGroupName"]);
                    e.AddValue("SystemOUName", s["SystemOUName"]);
                    e.AddValue("ResourceDomainORWorkgroup", s.ResourceDomainORWorkgroup);
                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing system {0}:\r\n{1}", s.Name, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                    continue;
                }

                finally {
                    if (Callback != null) {
                        if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, SystemExtractionStatusText());
                        }
                    }
                }
            }
            if (Callback != null) {
                Callback(100, SystemExtractionStatusText());
            }
        }

        /// <summary>
        /// Follows the same pattern for selected users; the array of group names is written as it
        /// stands.
        /// </summary>
        private void SerializeUsers(Entity xml) {
            DateTime t = DateTime.Now;
            _userExtractionStart = DateTime.Now;
            _extractedUserCount = 0;
            if (Callback != null) {
                Callback(0, UserExtractionStatusText());
            }
            foreach (WqlUser u in _selectedUsers) {
                _extractedUserCount++;
                try {
                    Entity e = xml.AddEntity("SccmUser", u.ResourceID.Value.ToString());
                    e.AddValue("ResourceID", u.ResourceID.Value);
                    e.AddValue("FullUserName", u.FullUserName);
                    e.AddValue("UniqueUserName", u.UniqueUserName);
                    e.AddValue("CreationDate", u.CreationDate);
                    e.AddValue("WindowsNTDomain", u.WindowsNTDomain);
                    e.AddValue("UserOUName", u.UserOUName);
                    e.AddValue("UserGroupName", u.UserGroupName);
                }
                catch (Exception sysEx) {
                    AppendToLogFile(string.Format("Error serializing user {0}:\r\n{1}", u.UniqueUserName, sysEx.Message));
                    AppendToLogFile("Trying to continue...");
                    continue;
                }

                finally {
                    if (Callback != null) {
                        if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, UserExtractionStatusText());
                        }
                    }
                }
            }
            if (Callback != null) {
                Callback(100, UserExtractionStatusText());
            }
        }

        /// <summary>
        /// Totals the relations it expects before writing anything. The total covers the systems,
        /// users and advertisements of selected collections, the users and systems of every
        /// discovered user group, and the deployment summaries of selected applications.
        /// </summary>
        private void SerializeRelations(Entity xml) {
            _relationshipExtractionStart = DateTime.Now;
            if (Callback != null) {
                Callback(0, RelationshipExtractionStatusText());
            }
            _extractableRelationshipCount =
                _selectedCollections.Sum(c => c.Systems.Count) +
                _selectedCollections.Sum(c => c.Users.Count) +
                _discoveredUserGroups.Sum(ug => ug.Value.Users.Count) +
                _discoveredUserGroups.Sum(ug => ug.Value.Systems.Count) +
                _selectedCollections.Sum(c => c.Advertisements.Count) +
                _selectedApplications.Sum(a => a.DeploymentSummaries.Count());

            // Membership relations are written before installation relations, and both advance the
            // same counter.
            SerializeCollectionMembers(xml);
            SerializeInstallations(xml);

            if (Callback != null) {
                Callback(100, RelationshipExtractionStatusText());
            }
        }

        /// <summary>
        /// For each selected collection, writes its sub-collection links, then one
        /// SccmCollectionMember relation per system and per user. After that, every discovered user
        /// group gets membership relations to its users and systems, with the group's ResourceID
        /// standing in on the collection side.
        /// </summary>
        private void SerializeCollectionMembers(Entity xml) {
            DateTime t = DateTime.Now;
            AppendToLogFile("Serializing collection relations - Started");
            foreach (WqlCollection collection in _selectedCollections) {
                AppendToLogFile("Serializing ralations with sub-collections - Started");
                foreach (WqlCollection subcollection in collection.Collections.Values) {
                    _extractedRelationshipCount++;
                    try {
                        xml.AddRelation("SccmSubCollection", "" + " SccmCollection", subcollection.CollectionID,
                            "SccmCollection", collection.CollectionID, null, null);
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing ralations with sub-collection {0}:\r\n{1}", subcollection.Name, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            DateTime n = DateTime.Now;
                            if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }
                AppendToLogFile("Serializing ralations with sub-collections - Finished");

                AppendToLogFile("Serializing ralations with systems - Started");
                foreach (WqlSystem s in collection.Systems.Values) {
                    _extractedRelationshipCount++;
                    try {
                        // The relation ID uses the running counter, so the 42nd relationship
                        // written gets SccmSystem42. IDs are unique within one Collect run because
                        // the counter only rises after Collect resets it.
                        xml.AddRelation("SccmCollectionMember", "SccmSystem", s.ResourceID.ToString(),
                            "SccmCollection", collection.CollectionID, "SccmCollectionMember",
                            "SccmSystem" + _extractedRelationshipCount.ToString());
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing ralations with system {0}:\r\n{1}", s.Name, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            DateTime n = DateTime.Now;
                            if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }
                AppendToLogFile("Serializing ralations with systems - Finished");

                AppendToLogFile("Serializing ralations with users - Started");
                foreach (WqlUser u in collection.Users.Values) {
                    _extractedRelationshipCount++;
                    try {
                        xml.AddRelation("SccmCollectionMember", "SccmUser", u.ResourceID.ToString(),
                            "SccmCollection", collection.CollectionID, "SccmCollectionMember",
                            "SccmUser" + _extractedRelationshipCount.ToString());
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing ralations with user {0}:\r\n{1}", u.FullUserName, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            DateTime n = DateTime.Now;
                            if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }
                AppendToLogFile("Serializing ralations with users - Finished");
                if (Callback != null)
                    Callback(0, RelationshipExtractionStatusText());
            }

            AppendToLogFile("Serializing ralations with AD user groups  - Started");
            // Every discovered group is walked; a group never linked to any member adds nothing.
            foreach (WqlUserGroup ug in _discoveredUserGroups.Values) {
                foreach (WqlUser u in ug.Users.Values) {
                    _extractedRelationshipCount++;
                    try {
                        xml.AddRelation("SccmCollectionMember", "SccmUser", u.ResourceID.ToString(),
                            "SccmCollection", ug.ResourceID.ToString(), "SccmCollectionMember",
                            "SccmUser" + _extractedRelationshipCount.ToString());
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing between group {0} and user {1}:\r\n{2}", ug.UsergroupName, u.FullUserName, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            DateTime n = DateTime.Now;
                            if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }
                foreach (WqlSystem s in ug.Systems.Values) {
                    _extractedRelationshipCount++;
                    try {
                        xml.AddRelation("SccmCollectionMember", "SccmSystem", s.ResourceID.ToString(),
                            "SccmCollection", ug.ResourceID.ToString(), "SccmCollectionMember",
                            "SccmSystem" + _extractedRelationshipCount.ToString());
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing between group {0} and system {1}:\r\n{2}", ug.UsergroupName, s.Name, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            if (new TimeSpan(DateTime.Now.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }
            }
            AppendToLogFile("Serializing ralations with AD user groups - Finished");

            AppendToLogFile("Serializing collection relations - Finished");
        }

        /// <summary>
        /// Writes installation relations for each selected collection. Each advertisement becomes
        /// one SccmAdvertisement linking the collection to the advertised ProgramID. For each
        /// selected application deployed to the collection, every deployment summary targeting it
        /// yields one relation per deployment type. Example: an application with two deployment
        /// types and one summary for the collection gives two relations but advances the counter
        /// once.
        /// </summary>
        private void SerializeInstallations(Entity xml) {
            AppendToLogFile("Serializing group installations - Started");
            foreach (WqlCollection collection in _selectedCollections) {
                AppendToLogFile(string.Format("Serializing installations for collection {0} - Started", collection.Name));
                DateTime t = DateTime.Now;
                foreach (WqlAdvertisement a in collection.Advertisements.Values) {
                    _extractedRelationshipCount++;
                    try {
                        xml.AddRelation("SccmAdvertisement", "SccmCollection", collection.CollectionID,
                            "SccmProgram", a.ProgramID, "SccmAdvertisement", a.AdvertisementID);
                    }
                    catch (Exception sysEx) {
                        AppendToLogFile(string.Format("Error serializing advertiement {0}:\r\n{1}", a.ProgramName, sysEx.Message));
                        AppendToLogFile("Trying to continue...");
                        continue;
                    }
                    finally {
                        if (Callback != null) {
                            DateTime n = DateTime.Now;
                            if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                                t = DateTime.Now;
                                Callback(0, RelationshipExtractionStatusText());
                            }
                        }
                    }
                }

                // Contains compares collection objects. This matches because the application's
                // collections and _selectedCollections hold the same shared instances from
                // _discoveredCollections.
                foreach (WqlApplication application in _selectedApplications.Where(a => a.Collections.Values.Contains(collection))) {
                    AppendToLogFile(string.Format("Serializing depoloyments for application {0} - Started", application.Name));
                    foreach (WqlDeploymentSummary deployment in application.DeploymentSummaries.Where(d => d.CollectionID == collection.CollectionID)) {
                        _extractedRelationshipCount++;
                        foreach (WqlDeploymentType deploymentType in application.DeploymentTypes) {
                            try {
                                // The deployment type's CI_ID serves as the advertisement ID and
                                // its ProgramID as the program key, matching the SccmProgram
                                // entities written by SerializeDeploymentTypes.
                                xml.AddRelation("SccmAdvertisement", "SccmCollection", collection.CollectionID,
                                    "SccmProgram", deploymentType.ProgramID, "SccmAdvertisement", deploymentType.CI_ID);
                            }
                            catch (Exception sysEx) {
                                AppendToLogFile(string.Format("Error serializing deploymentType {0}:\r\n{1}", deploymentType.CI_ID, sysEx.Message));
                                AppendToLogFile("Trying to continue...");
                            }
                        }
                    }
                    if (Callback != null) {
                        DateTime n = DateTime.Now;
                        if (new TimeSpan(n.Ticks - t.Ticks).Seconds > 1) {
                            t = DateTime.Now;
                            Callback(0, RelationshipExtractionStatusText());
                        }
                    }
                    AppendToLogFile(string.Format("Serializing depoloyments for application - Finished"));
                }
                AppendToLogFile(string.Format("Serializing installations for collection - Finished"));
            }
            AppendToLogFile("Serializing group installations - Finished");
        }

        /// <summary>
        /// Records an exported package or application in the state document. The site's source
        /// element is created under the existing sources element when missing, and its lastUpdate
        /// is stamped with local time. The item's element is found by source_identifier or appended
        /// empty. Then Unchanged leaves it as is, Removed deletes it, and any other status rewrites
        /// its attributes. Any error, such as a document without a sources element, is logged and
        /// swallowed.
        /// </summary>
        private void UpdateSyncData(WqlObject entity) {
            try {
                XmlElement sccmElement = (XmlElement)_stateData.SelectSingleNode(string.Format("//sources/source[@name='SCCM' and @instance='{0}']", Site.ToUpper()));
                if (sccmElement == null) {
                    sccmElement = _stateData.CreateElement("source");
                    sccmElement.SetAttribute("name", "SCCM");
                    sccmElement.SetAttribute("instance", Site.ToUpper());
                    _stateData.SelectSingleNode("//sources").AppendChild(sccmElement);
                }
                // A custom format without a time-zone offset; T is not a format specifier and is
                // copied literally, and DateTime.Parse reads the text back.
                sccmElement.SetAttribute("lastUpdate", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                if (typeof(WqlPackage).IsInstanceOfType(entity)) {
                    WqlPackage package = entity as WqlPackage;
                    XmlElement packageElement = (XmlElement)sccmElement.SelectSingleNode(string.Format("package[@source_identifier='{0}']", package.PackageID));
                    if (packageElement == null) {
                        packageElement = _stateData.CreateElement("package");
                        sccmElement.AppendChild(packageElement);
                    }
                    if (package.Status == EntityStatus.Unchanged)
                        return;
                    // Deleting the stored element means a later run neither finds the item nor
                    // reports it as Removed.
                    if (package.Status == EntityStatus.Removed) {
                        sccmElement.RemoveChild(packageElement);
                        return;
                    }
                    packageElement.SetAttribute("source_identifier", package.PackageID);
                    packageElement.SetAttribute("name", package.Name);
                    packageElement.SetAttribute("manufacturer", package.Manufacturer);
                    packageElement.SetAttribute("version", package.Version);
                    packageElement.SetAttribute("source_path", package.SourcePath);
                    packageElement.SetAttribute("description", package.Description);
                    // The stored modified time is the server's own, so on the next run the
                    // later-than check stays false while the server time is unchanged.
                    if (package.ModifiedDateTime.HasValue)
                        packageElement.SetAttribute("modified", package.ModifiedDateTime.Value.ToString("yyyy-MM-ddTHH:mm:ss"));
                    return;
                }

                if (typeof(WqlApplication).IsInstanceOfType(entity)) {
                    WqlApplication application = entity as WqlApplication;
                    // Applications use ModelName as source_identifier, the same key that
                    // MarkDiscoveredEntityState and DiscoverDeletedEntities look up.
                    XmlElement applicationElement = (XmlElement)sccmElement.SelectSingleNode(string.Format("package[@source_identifier='{0}']", application.ModelName));
                    if (applicationElement == null) {
                        applicationElement = _stateData.CreateElement("package");
                        sccmElement.AppendChild(applicationElement);
                    }
                    if (application.Status == EntityStatus.Unchanged)
                        return;
                    if (application.Status == EntityStatus.Removed) {
                        sccmElement.RemoveChild(applicationElement);
                        return;
                    }
                    applicationElement.SetAttribute("source_identifier", application.ModelName.ToString());
                    applicationElement.SetAttribute("name", application.Name);
                    applicationElement.SetAttribute("manufacturer", application.Manufacturer);
                    applicationElement.SetAttribute("version", application.Version);
                    if (application.ModifiedDateTime.HasValue) {
                        applicationElement.SetAttribute("modified", application.ModifiedDateTime.Value.ToString("yyyy-MM-ddTHH:mm:ss"));
                    }
                    return;
                }
            }
            catch (Exception ex) {
                AppendToLogFile(string.Format("Error updating sync data:\r\n{0}", ex.Message));
            }
        }

        public int DiscoverablePackageSummaryCount {
            get {
                return _discoverablePackageSummaryCount;
            }
        }

        public int DiscoverableApplicationSummaryCount {
            get {
                return _discoverableApplicationSummaryCount;
            }
        }

        /// <summary>
        /// Estimates the time left by linear extrapolation. It returns null when the phase has not
        /// started, when no progress has been made yet, or when the total is zero before the counts
        /// arrive; a known zero total gives zero. Remaining time is elapsed time / percent * (100 -
        /// percent): 25 of 100 done after 30 s gives 25 percent and 30 / 25 * 75 = 90 s.
        /// </summary>
        TimeSpan? TimeRemaining(DateTime? start, int elapsed, int total) {
            if (!start.HasValue) {
                return null;
            }
            if (total == 0 && _haveCounts) {
                return new TimeSpan(0);
            }
            if (total == 0 && !_haveCounts) {
                return null;
            }

            double percent = (double)elapsed / (double)total * 100;
            if (percent == 0) {
                return null;
            }

            TimeSpan elapsedTime = new TimeSpan(DateTime.Now.Ticks - start.Value.Ticks);
            TimeSpan remainingTime = new TimeSpan(Convert.ToInt64((elapsedTime.Ticks / percent * (100 - percent))));
            return remainingTime;
        }

        /// <summary>
        /// Builds the status line. A null remaining time gives "Discovering packages (3/10)...". A
        /// remaining time under one whole second, or negative, gives ": Complete". Otherwise the
        /// Hours, Minutes and Seconds components follow, so 90 s prints 0h:1m:30s with a trailing
        /// space.
        /// </summary>
        string ProgressText(string continousVerb, string entitiesName, TimeSpan? timeRemaining) {
            string timeText = "";
            if (timeRemaining.HasValue) {
                TimeSpan t = timeRemaining.Value;
                if (Math.Floor(t.TotalSeconds) <= 0)
                    return string.Format("{0} {1}: Complete", continousVerb, entitiesName);
                timeText += string.Format("{0}h:{1}m:{2}s ", t.Hours.ToString(), t.Minutes.ToString(), t.Seconds.ToString());
            }
            return string.Format("{0} {1}{2}", continousVerb, entitiesName, (timeText == string.Empty ? "..." : ": Time remaining: " + timeText));
        }

        /// <summary>
        /// Summary progress: packages read so far against the server-side count.
        /// </summary>
        TimeSpan? PackageSummaryDiscoveryTimeRemaining() {
            return TimeRemaining(_packageSummaryDiscoveryStart, _discoveredPackages.Count(), _discoverablePackageSummaryCount);
        }
        /// <summary>
        /// Used by both summary workers, each of which reports the package and application lines
        /// together.
        /// </summary>
        internal string PackageSummaryDiscoveryStatusText() {
            return DiscoveryStatusText("packages (" + _discoveredPackages.Count().ToString() + 
                "/" + _discoverablePackageSummaryCount.ToString() + ")", PackageSummaryDiscoveryTimeRemaining());
        }

        TimeSpan? ApplicationSummaryDiscoveryTimeRemaining() {
            return TimeRemaining(_applicationSummaryDiscoveryStart, _discoveredApplications.Count(), _discoverableApplicationSummaryCount);
        }
        internal string ApplicationSummaryDiscoveryStatusText() {
            return DiscoveryStatusText("applications (" + _discoveredApplications.Count().ToString() +
                "/" + _discoverableApplicationSummaryCount.ToString() + ")", ApplicationSummaryDiscoveryTimeRemaining());
        }

        /// <summary>
        /// Member-loading progress counts only packages whose members reached Loaded, against the
        /// number selected at the start.
        /// </summary>
        TimeSpan? PackageDiscoveryTimeRemaining() {
            return TimeRemaining(_packageDiscoveryStart,
                _discoveredPackages.Where(p => p.LoadStatus == LoadStatus.Loaded).Count(), _discoverablePackageCount);
        }
        internal string PackageDiscoveryStatusText() {
            return DiscoveryStatusText("packages (" + _discoveredPackages.Where(p => p.LoadStatus == LoadStatus.Loaded).Count().ToString() +
                "/" + _discoverablePackageCount.ToString() + ")", PackageDiscoveryTimeRemaining());
        }

        TimeSpan? ApplicationDiscoveryTimeRemaining() {
            return TimeRemaining(_applicationDiscoveryStart,
                _discoveredApplications.Where(a => a.LoadStatus == LoadStatus.Loaded).Count(), _discoverableApplicationCount);
        }
        internal string ApplicationDiscoveryStatusText() {
            return DiscoveryStatusText("applications (" + _discoveredApplications.Where(a => a.LoadStatus == LoadStatus.Loaded).Count().ToString() +
                "/" + _discoverableApplicationCount.ToString() + ")", ApplicationDiscoveryTimeRemaining());
        }

        /// <summary>
        /// Collections are counted across all packages and applications, with shared ones counted
        /// once, against the COUNT-query total until DiscoverDependentMembers replaces it.
        /// </summary>
        TimeSpan? CollectionDiscoveryTimeRemaining() {
            return TimeRemaining(_collectionDiscoveryStart, _discoveredCollections.Count(), _discoverableCollectionCount);
        }
        internal string CollectionDiscoveryStatusText() {
            return DiscoveryStatusText("collections (" + _discoveredCollections.Count().ToString() + 
                "/" + _discoverableCollectionCount.ToString() + ")", CollectionDiscoveryTimeRemaining());
        }

        TimeSpan? SystemDiscoveryTimeRemaining() {
            return TimeRemaining(_systemDiscoveryStart, _discoveredSystems.Count(), _discoverableSystemCount);
        }
        internal string SystemDiscoveryStatusText() {
            return DiscoveryStatusText("systems (" + _discoveredSystems.Count().ToString() +
                "/" + _discoverableSystemCount.ToString() + ")", SystemDiscoveryTimeRemaining());
        }

        TimeSpan? OperatingSystemDiscoveryTimeRemaining() {
            return TimeRemaining(_operatingSystemDiscoveryStart, _discoveredOperatingSystems.Count(), _discoverableOperatingSystemCount);
        }
        internal string OperatingSystemDiscoveryStatusText() {
            return DiscoveryStatusText("operating systems (" + _discoveredOperatingSystems.Count().ToString() +
                "/" + _discoverableOperatingSystemCount.ToString() + ")", OperatingSystemDiscoveryTimeRemaining());
        }

        TimeSpan? UserDiscoveryTimeRemaining() {
            return TimeRemaining(_userDiscoveryStart, _discoveredUsers.Count(), _discoverableUserCount);
        }
        internal string UserDiscoveryStatusText() {
            return DiscoveryStatusText("users (" + _discoveredUsers.Count().ToString() +
                "/" + _discoverableUserCount.ToString() + ")", UserDiscoveryTimeRemaining());
        }

        string DiscoveryStatusText(string entitiesName, TimeSpan? discoveryTimeRemaining) {
            return ProgressText("Discovering", entitiesName, discoveryTimeRemaining);
        }

        /// <summary>
        /// Extraction progress divides by the selected lists, which must already exist. Operating
        /// systems use the full discovered list, because every one of them is written.
        /// </summary>
        TimeSpan? PackageExtractionTimeRemaining() {
            return TimeRemaining(_packageExtractionStart, _extractedPackageCount, _selectedPackages.Count());
        }
        internal string PackageExtractionStatusText() {
            return ExtractionStatusText("packages (" + _extractedPackageCount.ToString() +
                "/" + _selectedPackages.Count().ToString() + ")", PackageExtractionTimeRemaining());
        }

        TimeSpan? ApplicationExtractionTimeRemaining() {
            return TimeRemaining(_applicationExtractionStart, _extractedApplicationCount, _selectedApplications.Count());
        }
        internal string ApplicationExtractionStatusText() {
            return ExtractionStatusText("applications (" + _extractedApplicationCount.ToString() +
                "/" + _selectedApplications.Count().ToString() + ")", ApplicationExtractionTimeRemaining());
        }

        TimeSpan? CollectionExtractionTimeRemaining() {
            return TimeRemaining(_collectionExtractionStart, _extractedCollectionCount, _selectedCollections.Count());
        }
        internal string CollectionExtractionStatusText() {
            return ExtractionStatusText("collections (" + _extractedCollectionCount.ToString() +
                "/" + _selectedCollections.Count().ToString() + ")", CollectionExtractionTimeRemaining());
        }

        TimeSpan? SystemExtractionTimeRemaining() {
            return TimeRemaining(_systemExtractionStart, _extractedSystemCount, _selectedSystems.Count());
        }
        internal string SystemExtractionStatusText() {
            return ExtractionStatusText("systems (" + _extractedSystemCount.ToString() +
                "/" + _selectedSystems.Count().ToString() + ")", SystemExtractionTimeRemaining());
        }

        TimeSpan? OperatingSystemExtractionTimeRemaining() {
            return TimeRemaining(_operatingSystemExtractionStart, _extractedOperatingSystemCount, _discoveredOperatingSystems.Count);
        }
        internal string OperatingSystemExtractionStatusText() {
            return ExtractionStatusText("operating systems (" + _extractedOperatingSystemCount.ToString() +
                "/" + _discoveredOperatingSystems.Count.ToString() + ")", OperatingSystemExtractionTimeRemaining());
        }

        TimeSpan? UserExtractionTimeRemaining() {
            return TimeRemaining(_userExtractionStart, _extractedUserCount, _selectedUsers.Count());
        }
        internal string UserExtractionStatusText() {
            return ExtractionStatusText("users (" + _extractedUserCount.ToString() +
                "/" + _selectedUsers.Count().ToString() + ")", UserExtractionTimeRemaining());
        }

        TimeSpan? RelationshipExtractionTimeRemaining() {
            return TimeRemaining(_relationshipExtractionStart, _extractedRelationshipCount, _extractableRelationshipCount);
        }
        internal string RelationshipExtractionStatusText() {
            return ExtractionStatusText("relationships (" + _extractedRelationshipCount.ToString() +
                "/" + (_extractableRelationshipCount).ToString() + ")", RelationshipExtractionTimeRemaining());
        }

        string ExtractionStatusText(string entitiesName, TimeSpan? extractionTimeRemaining) {
            return ProgressText("Extracting", entitiesName, extractionTimeRemaining);
        }

        /// <summary>
        /// Tries up to five times to reopen the connection with its own stored host, site, user and
        /// password, sleeping 60 s before each try. Giving up therefore takes at least five minutes
        /// and blocks the calling thread throughout. It returns true on the first successful Open.
        /// </summary>
        private bool reestablishLostConnection()
        {
            for (int i = 1; i < 6; i++)
            {
                System.Threading.Thread.Sleep(60000);

                AppendToLogFile(string.Format("Re-establish connection: Attempt {0} of 5", i.ToString()));
                try
                {
                    // Open is called on the same connection object, so the rest of the class keeps
                    // using the reference it already holds.
                    this._sccm.Open(this._sccm.Host, this._sccm.Site, this._sccm.User, this._sccm.Password);
                    return true;
                }
                catch (Exception sysEx)
                {
                    AppendToLogFile(string.Format("Failed to re-establish connection: \r\n{0}", sysEx.Message));
                }
            }
            return false;
        }

        /// <summary>
        /// Collect gates its steps on five of these flags: no_packages (packages and applications),
        /// no_collections (collections and user groups), no_systems, no_os and no_users (users and
        /// all relations).
        /// </summary>
        public class Options {
            public bool no_user_groups;
            public bool no_users;
            public bool no_systems;
            public bool no_os;
            public bool no_collections;
            public bool no_packages;
            public bool no_programs;
            public bool no_adverts;
            public bool no_advert_status;
        }

        /// <summary>
        /// Holds an exported count and a skipped count.
        /// </summary>
        public class Stats {
            public Stats(int exported, int skipped) {
                Skipped = skipped;
                Exported = exported;
            }

            public int Skipped { get; set; }
            public int Exported { get; set; }
        }

        /// <summary>
        /// The signature every Serialize step has, so that Collect can hold them all in one list.
        /// </summary>
        private delegate void ReaderQueryFn(Entity xml);

        /// <summary>
        /// One Collect step: the serializer, whether Options allow it to run, and the name used in
        /// its start, finish and error log lines.
        /// </summary>
        private struct CollectInstruction {
            public CollectInstruction(ReaderQueryFn fn_, bool should_execute_, string action_name_) {
                fn = fn_;
                should_execute = should_execute_;
                action_name = action_name_;
            }
            public ReaderQueryFn fn;
            public bool should_execute;
            public string action_name;
        }
    }
}
