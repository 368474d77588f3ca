/*
 * Builds an environment report for one reporting configuration and fills it in from the server in
 * the background. Construction resolves the configuration and any missing OS images, chooses the
 * requested applications (all of them when none are given) and only the enabled algorithms, and
 * then starts a dedicated dispatcher thread. On that thread the RAG request is sent with a
 * completion callback, while detail datasets are fetched in batches of up to 100 application ids
 * taken from the front of a shared queue. Each fetched batch is handed to the thread pool and
 * reshaped into one DataTable and RAG per application and algorithm. Callers block in RetrieveData
 * or CheckGotApplicationRags until their data or a stored error arrives. Dispose stops the
 * dispatcher thread and releases the wait handles.
 */
namespace Obrotro.SDK.BriveTor
{
  using global::BriveTor.ASM.Common;
  using global::BriveTor.ASM.Common.Client.Reporting;
  using global::BriveTor.ASM.Common.Reporting;
  using global::BriveTor.ASM.Common.WebServices;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows.Threading;

  /// <summary>
  /// Environment state report.
  /// </summary>
  public class Report : IDisposable
  {
    /// <summary>
    /// Images that scope the report data. When either is null at construction,
    /// GetDefaultImageCombination fills it only if the configuration's image combination has that
    /// side. Both may stay null, in which case null ids are sent to the server.
    /// </summary>
    private OSImage _image;
    private OSImage _preImage;
    /// <summary>
    /// Server connection taken from the configuration; every facade call, OSImage lookup and export
    /// credential comes from it.
    /// </summary>
    private Server _token;

    /// <summary>
    /// Tell that Report shall try to collect data regarding all applications.
    /// </summary>
    public const IEnumerable<Application> RequestAllApplications = null;

    /// <summary>
    /// Tell that Report shall try to collect data regarding all algorithms.
    /// </summary>
    public const IEnumerable<Algorithm> RequestAllAlgorithms = null;

    /// <summary>
    /// This overload and the ones below it only forward their arguments. Null stands for all
    /// applications, all enabled algorithms and default images, and every chain ends in the full
    /// ReportConfiguration overload.
    /// </summary>
    internal Report(Server server, string reportConfigurationIdentifier, OSImage image, OSImage preImage)
      : this(server, reportConfigurationIdentifier, RequestAllApplications, RequestAllAlgorithms, image, preImage)
    {
    }

    internal Report(Server server, string reportConfigurationIdentifier)
      : this(server, reportConfigurationIdentifier, RequestAllApplications, RequestAllAlgorithms, null, null)
    {
    }

    internal Report(Server server, string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, OSImage image, OSImage preImage)
      : this(server, reportConfigurationIdentifier, requestedApplications, RequestAllAlgorithms, image, preImage)
    { 
    }

    internal Report(Server server, string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications)
      : this(server, reportConfigurationIdentifier, requestedApplications, RequestAllAlgorithms, null, null)
    { 
    }

    /// <summary>
    /// Asks the server for at most one configuration with this identifier. An empty result throws
    /// ArgumentOutOfRangeException, with the identifier included in the message.
    /// </summary>
    private static ReportConfiguration GetReportingConfigurationByIdentifier(Server server, string reportConfigurationIdentifier)
    {
      var found = server.ReportConfiguration.Get(ReportingConfigurationFilter.Identifier, reportConfigurationIdentifier, 1);
      if (!found.Any())
      {
        throw new ArgumentOutOfRangeException(
          string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_MissingById, "Reporting Configuration", reportConfigurationIdentifier));
      }

      return found[0];
    }

    /// <summary>
    /// The configuration is resolved before delegating, so an unknown identifier fails before any
    /// thread is started.
    /// </summary>
    internal Report(Server server, string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms, OSImage image, OSImage preImage)
      : this(GetReportingConfigurationByIdentifier(server, reportConfigurationIdentifier), requestedApplications, requestedAlgorithms, image, preImage)
    {}

    internal Report(Server server, string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms)
      : this(server, reportConfigurationIdentifier, requestedApplications, requestedAlgorithms, null, null)
    { }

    internal Report(ReportConfiguration config, OSImage image, OSImage preImage)
      : this(config, RequestAllApplications, RequestAllAlgorithms, image, preImage)
    {}

    internal Report(ReportConfiguration config)
      : this(config, RequestAllApplications, RequestAllAlgorithms, null, null)
    {}

    internal Report(ReportConfiguration config, IEnumerable<Application> requestedApplications, OSImage image, OSImage preImage)
      : this(config, requestedApplications, RequestAllAlgorithms, image, preImage)
    {}

    internal Report(ReportConfiguration config, IEnumerable<Application> requestedApplications)
      : this(config, requestedApplications, RequestAllAlgorithms, null, null)
    {}

    internal Report(ReportConfiguration config, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms)
      : this(config, requestedApplications, requestedAlgorithms, null, null)
    {}

    /// <summary>
    /// Set once the RAG callback has finished, whether it succeeded or failed. It is manual-reset,
    /// so every later wait in CheckGotApplicationRags returns immediately.
    /// </summary>
    private ManualResetEvent _retrieve_application_rags_evt = new ManualResetEvent(false);
    /// <summary>
    /// Holds the error from the RAG request or from applying its results; CheckGotApplicationRags
    /// rethrows it.
    /// </summary>
    private Exception _retrieve_application_rags_error;
    /// <summary>
    /// The thread runs a dispatcher loop, so BeginRetrieval, RetrieveNext and StopRetrievalThread,
    /// which are all posted through its context, run one after another on it.
    /// </summary>
    private Thread _retrieval_thread;
    private bool _retrieval_thread_running = false;
    private DispatcherSynchronizationContext _retrieval_thread_context = null;
    /// <summary>
    /// Guards _for_retrieval, _retrieved and the error checks in RetrieveData, because the
    /// dispatcher thread, thread-pool workers and calling threads all touch them.
    /// </summary>
    private object _retrieval_lock_object = new object();
    /// <summary>
    /// Application ids still waiting for detail data. The front is fetched first, so ids that are
    /// needed sooner are moved to index 0.
    /// </summary>
    private List<long> _for_retrieval = new List<long>();
    /// <summary>
    /// Auto-reset, set after each batch is handled, so that one waiting RetrieveData loop wakes up
    /// and checks again.
    /// </summary>
    private AutoResetEvent _received_data_evt = new AutoResetEvent(false);
    /// <summary>
    /// Set by RetrieveNext and HandleAppRemediationResult respectively; RetrieveData throws each
    /// one once and then clears it.
    /// </summary>
    private Exception _error_report_retrieval = null;
    private Exception _error_dataset_handling = null;
    private ReportedApplicationCollection _by_app;
    private ReportedAlgorithmCollection _by_alg;
    /// <summary>
    /// Cache of per-pair results, filled on demand by GetReportedApplicationByAlgorithm.
    /// </summary>
    private Dictionary<ApplicationXAlgorithm, ApplicationAlgorithmResult> applicationsXalgorithms = new Dictionary<ApplicationXAlgorithm, ApplicationAlgorithmResult>();
    /// <summary>
    /// Ids whose detail data has been applied. RetrieveData treats these as done and does not
    /// request them again.
    /// </summary>
    private HashSet<long> _retrieved = new HashSet<long>();
    private bool _disposed = false;

    internal Report(ReportConfiguration config, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms, OSImage image, OSImage preImage)
    {
      if (config == null)
      {
        throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentNull, "config"));
      }

      this._token = config.server;

      this.ReportConfiguration = config;
      _image = image;
      _preImage = preImage;

      // Only the missing side or sides are looked up; an image the caller supplied is kept.
      if (image == null || preImage == null)
      {
        //get orgininal image
        GetDefaultImageCombination();
      }

      if (requestedApplications == null)
      {
        // With no explicit list, every application known to the server is requested.
        this.RequestedApplications = this._token.Application.Get();
      }
      else
      {
        this.RequestedApplications = requestedApplications;
      }

      if (requestedAlgorithms == null)
      {
        // Only enabled algorithms are kept. The configuration's list is materialized with ToList,
        // while the caller's sequence is filtered lazily and so is re-evaluated on each
        // enumeration.
        this.RequestedAlgorithms = config.Algorithms.Where(
          (alg) =>
          {
            return alg.Enabled;
          }).ToList();
      }
      else
      {
        this.RequestedAlgorithms = requestedAlgorithms.Where(
          (alg) =>
          {
            return alg.Enabled;
          });
      }

      // Built only after the requested lists are set, because both collections receive this
      // report.
      this._by_app = new ReportedApplicationCollection(this);
      this._by_alg = new ReportedAlgorithmCollection(this);

      _retrieval_thread = new Thread(RetrievalThreadProc);
      // Marked as a background thread so that it cannot keep the process alive when Dispose is
      // never called.
      _retrieval_thread.IsBackground = true;
      _retrieval_thread.Start();

      // Polls every 100 ms until the thread has created its dispatcher context. Until then
      // _retrieval_thread_context is null, and the Post below would throw NullReferenceException.
      while (!_retrieval_thread_running)
      {
        Thread.Sleep(100);
      }

      // Queues every reported application's id at the front of the queue, removing existing copies
      // first so each id appears once. For example, queue [7] with ids [3,7] becomes [3,7].
      var ids = ByApplication.Select(
        (app) =>
        {
          return app.Application.Id.Value;
        }).ToArray();
      
      lock(_retrieval_lock_object)
      {
        foreach (var id in ids) 
        {
          _for_retrieval.Remove(id);
        }
        _for_retrieval.InsertRange(0, ids);
      }

      // BeginRetrieval runs on the dispatcher thread, so the constructor returns without waiting
      // for any server data.
      _retrieval_thread_context.Post(BeginRetrieval, null);
    }

    /// <summary>
    /// Asks the platform facade for the configuration's image combination, then loads the full
    /// OSImage from the server for each side that is still null and present in the combination.
    /// </summary>
    private void GetDefaultImageCombination()
    {
      var f = new Facades.PlatformFacade(this._token);
      var image_combo = f.GetOSImageCombinations(this.ReportConfiguration.Identifier);

      if (_image == null && image_combo.Image != null )
      {
        var id_int = image_combo.Image.Imageid;
        _image = this._token.OSImage.Get(id_int);
      }

      if (_preImage == null && image_combo.PreImage != null)
      {
        var id_int = image_combo.PreImage.Imageid;
        _preImage = this._token.OSImage.Get(id_int);
      }
    }

    /// <summary>
    /// Export the report to a file.
    /// </summary>
    /// <param name="fileName">Name of the file to create.</param>
    /// <param name="type">Type of report to create.</param>
    /// <param name="format">Format to generate the report in.</param>
    /// <param name="timeout">How long to wait for the report to be generated.</param>
    public void Export(string fileName, ReportType type, ReportExportFormat format, TimeSpan timeout)
    {
      // MimeHtml is the only supported format; any other value throws
      // InvalidEnumArgumentException.
      switch (format)
      {
        case ReportExportFormat.MimeHtml:
          var localId = Guid.NewGuid();
          // A fresh GUID gives each export its own temporary directory, which is created before
          // the helper receives it.
          var temp_directory_path = Path.Combine(Path.GetTempPath(), localId.ToString());
          Directory.CreateDirectory(temp_directory_path);

          var logonToken = this._token.LogonToken;
          var serverUrl = this._token.ServerUrl;
          var tempDir = temp_directory_path;
          // The ids are narrowed to int and evaluated lazily when the helper enumerates them.
          var appIDs = this.RequestedApplications.Select((a) => { return (int)a.Id.Value; });
          int? _preImage_id = (_preImage == null) ? null : (int?)_preImage.Id;
          int? _image_id = (_image == null) ? null : (int?)_image.Id;

          global::BriveTor.ASM.Common.Client.Reporting.ReportHelper.SaveApplicationReport(logonToken, serverUrl, tempDir,
            appIDs, _preImage_id, _image_id,
            fileName, GetReportTypeResolution(type), new string[] { ReportConfiguration.Identifier }, timeout, TimeSpan.FromMilliseconds(3000));


          break;

        default:
          throw new InvalidEnumArgumentException("format", (int)format, typeof(ReportExportFormat));
      }
    }
    /// <summary>
    /// Converts the SDK report type to the library's type, then asks the library for its resolution
    /// string.
    /// </summary>
    private static string GetReportTypeResolution(ReportType type)
    {
      return global::BriveTor.ASM.Common.Reporting.ReportHelper.ResolutionFor(Convert(type));
    }
    /// <summary>
    /// Maps each of the five SDK values to the library value of the same name; any other value
    /// throws InvalidEnumArgumentException.
    /// </summary>
    private static global::BriveTor.ASM.Common.ReportType Convert(ReportType type)
    {
      switch (type)
      {
        case ReportType.ActionView:
          return global::BriveTor.ASM.Common.ReportType.ActionView;

        case ReportType.ApplicationActions:
          return global::BriveTor.ASM.Common.ReportType.ApplicationActions;
              
        case ReportType.ApplicationIssues:
          return global::BriveTor.ASM.Common.ReportType.ApplicationIssues;

        case ReportType.EstateView:
          return global::BriveTor.ASM.Common.ReportType.EstateView;

        case ReportType.IssueView:
          return global::BriveTor.ASM.Common.ReportType.IssueView;

        default:
          throw new InvalidEnumArgumentException("type", (int)type, typeof(ReportType));
      }
    }

    /// <summary>
    /// Set only in the constructor. Export, BeginRetrieval and RetrieveNext enumerate
    /// RequestedApplications again on each call.
    /// </summary>
    internal IEnumerable<Application> RequestedApplications { get; set; }
    internal IEnumerable<Algorithm> RequestedAlgorithms { get; set; }

    /// <summary>
    /// Report configuration used for this particular report.
    /// </summary>
    public ReportConfiguration ReportConfiguration { get; private set; }

    /// <summary>
    /// Reported data, grouped by application and then by algorithm.
    /// </summary>
    public ReportedApplicationCollection ByApplication 
    {
      get
      {
        return _by_app;
      }
    }

    /// <summary>
    /// Reported data, grouped by algorithm and then by application.
    /// </summary>
    public ReportedAlgorithmCollection ByAlgorithm 
    {
      get
      {
        return _by_alg;
      }
    }

    /// <summary>
    /// Runs on the dispatcher thread. It starts the RAG request with its callback and then
    /// immediately begins draining the detail queue, so both run together. An absent image is sent
    /// as a null id.
    /// </summary>
    private void BeginRetrieval(object unused)
    {
      var getApplicationRagsCompletedHandler = new Action<ApplicationRagsPerModule[],Exception>(GetApplicationRagsAsyncCompleted);        
      var facade = new Obrotro.SDK.BriveTor.Facades.ReportingFacade(_token);
      facade.GetApplicationRagsAsync((int)this.ReportConfiguration.Id.Value, RequestedApplications.Select((app) => { return app.Id.Value; }).ToArray(), _image != null ? (int?)_image.Id.Value : null, _preImage != null ? (int?)_preImage.Id.Value : null, getApplicationRagsCompletedHandler);
      RetrieveNext(null);
    }

    /// <summary>
    /// Records the incoming error first so CheckGotApplicationRags can see it. Otherwise it copies
    /// the RAG fields onto each reported application whose id appears in the result; the nullable
    /// fields stay null when the server omits them. Any exception, including ToDictionary failing
    /// on duplicate application ids, is stored instead of propagating.
    /// </summary>
    private void GetApplicationRagsAsyncCompleted(ApplicationRagsPerModule[] result, Exception err)
    {
      _retrieve_application_rags_error = err;

      try
      {
        if (err != null)
        {
          return;
        }

        try
        {
          var one_result_per_id = result.ToDictionary((r) => { return r.application_id; });
          ApplicationRagsPerModule r;

          foreach (var app in ByApplication)
          {
            if (one_result_per_id.TryGetValue((int)app.Application.Id.Value, out r))
            {
              app.OverallRag = TrackedReportingConfiguration.ToRAG(r.overall_rag);
              app.AnalysisRag = TrackedReportingConfiguration.ToRAG(r.analysis_rag);
              app.CustomizedRag = TrackedReportingConfiguration.ToRAG(r.customized_rag);
              app.JournalCompatibility = r.journal_compatibility != null ? (Compatibility?)TrackedReportingConfiguration.ToCompatibility(r.journal_compatibility.Value) : null;
              app.ExternalRag = r.external_rag != null ? (ReportRag?)TrackedReportingConfiguration.ToRAG(r.external_rag.Value) : null;
              app.ExternalTrustLevel = r.external_trust != null ? (TrustLevel?)TrackedReportingConfiguration.ToTrustLevel(r.external_trust.Value) : null;
              app.AfterActionRag = TrackedReportingConfiguration.ToRAG(r.max_action_rag);
            }
          }
        }
        catch (Exception e)
        {
          _retrieve_application_rags_error = e;
        }
      }
      finally
      {
        // The event is disposed in Dispose, so it is not signalled after disposal.
        if (!_disposed)
        {
          _retrieve_application_rags_evt.Set();
        }
      }
    }

    /// <summary>
    /// Thread body: creates and installs the dispatcher context, raises the flag the constructor is
    /// polling, and then blocks in Dispatcher.Run processing posted work until StopRetrievalThread
    /// exits its frames.
    /// </summary>
    private void RetrievalThreadProc()
    {
      _retrieval_thread_context = new DispatcherSynchronizationContext();
      SynchronizationContext.SetSynchronizationContext(_retrieval_thread_context);

      _retrieval_thread_running = true;
      Dispatcher.Run();
    }

    /// <summary>
    /// Takes up to 100 ids from the front of the queue under the lock and fetches their dataset
    /// synchronously. The dataset is handed to a thread-pool worker so the next batch can be
    /// requested while the previous one is applied. The loop continues until the queue is empty or
    /// the report is disposed; for example, 250 queued ids go out as batches of 100, 100 and 50.
    /// </summary>
    private void RetrieveNext(object o)
    {
      long[] app_ids;

      lock(_retrieval_lock_object)
      {
        app_ids = _for_retrieval.Take(100).ToArray();
        _for_retrieval.RemoveRange(0, app_ids.Length);
      }

      while (app_ids.Any() && !_disposed)
      {
        try
        {
          var facade = new Obrotro.SDK.BriveTor.Facades.ReportingFacade(_token);
          // Sends the current batch together with the full list of requested application ids and
          // the optional image ids.
          var dataset = facade.ReadApplicationDetailDataSet(this.ReportConfiguration.Identifier,
            app_ids,
            RequestedApplications.Select((app) => { return app.Id.Value; }).ToArray(),
            _image != null ? (int?)_image.Id : null,
            _preImage != null ? (int?)_preImage.Id : null);

          // Disposal can happen during the server call, and this check prevents handing results to
          // a disposed report.
          if (_disposed)
          {
            // Prevent spurious call to event handler
            return;
          }

          var args = new Tuple<long[], DataSet>(app_ids.ToArray(), dataset);
          var cb = new WaitCallback(
            (results) => 
            {
              var args_local = (Tuple<long[], DataSet>)results;
              HandleAppRemediationResult(args_local.Item1, args_local.Item2);
            });

          ThreadPool.QueueUserWorkItem(cb, args);
        }
        catch (Exception e)
        {
          // The error is stored and the loop moves on to the next batch; RetrieveData rethrows it.
          _error_report_retrieval = e;
        }

        // Ids from the batch just fetched are dropped from the next batch if they were queued
        // again in the meantime. For example, batch [1,2] followed by queue [2,5] gives the next
        // batch [5].
        lock (_retrieval_lock_object)
        {
          var just_retrieved = app_ids;
          app_ids = _for_retrieval.Take(100).ToArray();
          _for_retrieval.RemoveRange(0, app_ids.Length);
          app_ids = app_ids.Where((id) => { return !just_retrieved.Contains(id); }).ToArray();
        }
      }
    }

    /// <summary>
    /// Blocks until detail data has been applied for every application referenced by requestedData.
    /// It gathers the distinct ids not yet retrieved and returns at once when there are none.
    /// Otherwise it moves those ids to the front of the queue and waits, rethrowing the first
    /// stored retrieval or dataset error it finds.
    /// </summary>
    internal void RetrieveData(IEnumerable<ApplicationAlgorithmResult> requestedData)
    {
      long[] app_ids;

      lock (_retrieval_lock_object)
      {
        var missing_data_app_ids = requestedData.Select((appXalg) => appXalg.Application.Id.Value).Where((key) => !_retrieved.Contains(key));
        var missing_data_app_ids_noduplicates = new HashSet<long>(missing_data_app_ids);

        app_ids = missing_data_app_ids_noduplicates.ToArray();
      }

      if (!app_ids.Any())
      {
        return;
      }

      StartRetrieveData(app_ids);

      bool receivedAll;

      do
      {
        // The one-second timeout makes the loop check again even when the signal was set before
        // this wait started or was consumed by another waiter.
        _received_data_evt.WaitOne(1000);
        receivedAll = true;
        lock(_retrieval_lock_object)
        {
          if (_error_report_retrieval != null)
          {
            var err = _error_report_retrieval;
            _error_report_retrieval = null;
            throw err;
          }

          if (_error_dataset_handling != null)
          {
            var err = _error_dataset_handling;
            _error_dataset_handling = null;
            throw err;
          }

          if (app_ids.Any((id) => { return !_retrieved.Contains(id); }))
          {
            receivedAll = false;
          }
        }
      }
      while (!receivedAll);
    }

    /// <summary>
    /// Moves these ids to the front of the queue and posts RetrieveNext. If a RetrieveNext loop is
    /// already running, it picks them up next, and the posted call runs afterwards against whatever
    /// remains.
    /// </summary>
    private void StartRetrieveData(long[] app_ids)
    {
      lock (_retrieval_lock_object)
      {
        foreach (var app_id in app_ids)
        {
          _for_retrieval.Remove(app_id);
        }

        _for_retrieval.InsertRange(0, app_ids);
      }

      _retrieval_thread_context.Post(RetrieveNext, null);
    }

    /// <summary>
    /// Runs on a thread-pool worker. After applying the dataset, it marks the batch as retrieved
    /// and removes any queued copies of those ids. On failure the ids stay unmarked and the error
    /// is stored, so RetrieveData throws instead of waiting forever for completion.
    /// </summary>
    private void HandleAppRemediationResult(long[] app_ids, DataSet dataset)
    {
      try
      {
        ApplyRetrievedData(dataset, app_ids);

        lock (_retrieval_lock_object)
        {
          foreach (var app_id in app_ids) 
          {
            _retrieved.Add(app_id);
            _for_retrieval.Remove(app_id);
          }
        }
      }
      // We need to retrieve the exception and store it because
      // exceptions that occur in the thread pool thread will be lost.
      catch (Exception e)
      {
        _error_dataset_handling = e;
      }

      if (!_disposed)
      {
        _received_data_evt.Set();
      }
    }

    /// <summary>
    /// Processes the applications in parallel. For each algorithm of an application, the rule rows
    /// for the algorithm's identifier give cell ids. The first detail table whose first row has one
    /// of those cell ids and which has rows for the application's application_tid becomes that
    /// algorithm's result table.
    /// </summary>
    private void ApplyRetrievedData(DataSet dataset, long[] app_ids)
    {
      var data = new AppDetailDataSetWrapper(false, dataset);

      Parallel.ForEach(app_ids,
        (app_id) =>
        {
          // Uses the first reported application with this id, so the id is expected to be present
          // in ByApplication.
          var apps = ByApplication.Where((a) => { return a.Application.Id.Value == app_id; }).ToArray();

          var app = apps[0];

          // Without an application table there is nothing to apply for this id.
          if( data.ApplicationTable == null ) {
            return;
          }

          // The id is formatted with the invariant culture so that the DataTable filter expression
          // parses the same way under any locale.
          var appRows = data.ApplicationTable.Select("application_sid = " + app_id.ToString(CultureInfo.InvariantCulture));
          if (!appRows.Any())
          {
            return;
          }

          var appRow = appRows[0];

          foreach (var algo in app.ResultsByAlgorithm)
          {
            var modules = data.RulesTable.Select(String.Format(CultureInfo.InvariantCulture, "rule = '{0}'", algo.Algorithm.Identifier));
            if (modules.Any())
            {
              var cell_ids = modules.Select((row) => { return (long)row["cell_id"]; }).ToArray();

              foreach (var detail_rows in data.DetailTables)
              {
                if (detail_rows.Rows.Count == 0 || !cell_ids.Contains((long)detail_rows.Rows[0]["cell_id"]))
                {
                  continue;
                }

                var app_row_id = appRow["application_tid"].ToString();
                var issue_rows = detail_rows.Select("application_tid = " + app_row_id);
                if (issue_rows.Any())
                {
                  // Clone copies the schema without rows. The source layout is three leading
                  // columns followed by value/type column pairs. After the first three are
                  // dropped, removing every odd index from the end keeps only the values; for
                  // example, [v0,t0,v1,t1,v2,t2] becomes [v0,v1,v2].
                  var table_gate = detail_rows.Clone();
                  table_gate.Columns.RemoveAt(0);
                  table_gate.Columns.RemoveAt(0);
                  table_gate.Columns.RemoveAt(0);
                  for (int i = table_gate.Columns.Count - 1; i > 0; i -= 2)
                  {
                    table_gate.Columns.RemoveAt(i);
                  }
                  var first = true;
                  foreach (var r in issue_rows)
                  {
                    var array = new object[table_gate.Columns.Count];
                    for (var i = 0; i < array.Length; ++i)
                    {
                      var col = table_gate.Columns[i];
                      // Value i comes from source column 2i+3 and its type name from column 2i+4
                      // of the first issue row; for example, i=1 reads the value from column 5 and
                      // the type from column 6.
                      var value = r[i * 2 + 3];

                      switch ((string)issue_rows[0][i * 2 + 4])
                      {
                        case "int32":
                          // Column types are set only while the table has no rows, because a
                          // DataColumn's DataType cannot be changed once it holds data.
                          if (first)
                          {
                            col.DataType = typeof(int);
                          }
                          array[i] = (int)value;
                          break;

                        case "int64":
                          if (first)
                          {
                            col.DataType = typeof(long);
                          }
                          if (value != DBNull.Value)
                          {
                            array[i] = (long)value;
                          }
                          break;

                        case "datetime":
                          if (first)
                          {
                            col.DataType = typeof(DateTime);
                          }
                          if (value != DBNull.Value)
                          {
                            // Datetime values arrive as text and are parsed with the invariant
                            // culture.
                            array[i] = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                          }
                          break;

                        default:
                          if (first)
                          {
                            col.DataType = typeof(string);
                          }
                          if (value != DBNull.Value)
                          {
                            array[i] = (string)value;
                          }
                          break;
                      }
                    }

                    table_gate.Rows.Add(array);
                    first = false;
                  }

                  // The algorithm's RAG comes from the first modules row that matches both the
                  // application's tid and the rule identifier.
                  var rulez = data.ModulesTable.Select(String.Format(CultureInfo.InvariantCulture, "application_tid = {0} AND rule = '{1}'", app_row_id, algo.Algorithm.Identifier));
                  algo.Results = table_gate;
                  algo.Rag = TrackedReportingConfiguration.ToRAG((int)rulez[0]["rag"]);
                  // Only the first matching detail table is used for each algorithm.
                  break;
                }
              }
            }
          }
        });
    }

    internal Dictionary<ApplicationXAlgorithm, ApplicationAlgorithmResult> ApplicationsXAlgorithms 
    {
      get 
      {
        return applicationsXalgorithms;
      }
    }

    /// <summary>
    /// Returns the cached result for this application and algorithm pair, creating and storing one
    /// on the first request, so later calls get the same object.
    /// </summary>
    internal ApplicationAlgorithmResult GetReportedApplicationByAlgorithm(Application app, Algorithm algorithm)
    {
      var xapp = new ApplicationXAlgorithm(app, algorithm);

      ApplicationAlgorithmResult test;
      if (!ApplicationsXAlgorithms.TryGetValue(xapp, out test))
      {
        test = new ApplicationAlgorithmResult(this, app, algorithm);
        ApplicationsXAlgorithms[xapp] = test;
      }

      return test;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Marks the report disposed first, so in-flight callbacks stop signalling the events. It then
    /// posts the stop to the dispatcher, joins the thread, and disposes both events. A second call
    /// does nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing && !this._disposed)
      {
        this._disposed = true;

        _retrieval_thread_context.Post(StopRetrievalThread, null);
        // The stop is queued behind any running RetrieveNext call, and that loop checks _disposed
        // between batches, so Join waits for the current batch to end.
        _retrieval_thread.Join();

        _retrieve_application_rags_evt.Dispose();
        _received_data_evt.Dispose();
      }
    }

    /// <summary>
    /// ExitAllFrames makes Dispatcher.Run return on the retrieval thread, which then ends.
    /// </summary>
    private void StopRetrievalThread(object state)
    {
      Dispatcher.ExitAllFrames();
    }

    /// <summary>
    /// Cache key: two keys are equal when both the application and the algorithm are equal by
    /// object.Equals. The hash is 33 times the application's hash plus the algorithm's hash.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Internal use")]
    internal class ApplicationXAlgorithm : IEquatable<ApplicationXAlgorithm>
    {
      public Application Application;
      public Algorithm Algorithm;

      public ApplicationXAlgorithm(Application Application, Algorithm Algorithm)
      {
        this.Application = Application;
        this.Algorithm = Algorithm;
      }

      #region IEquatable<ApplicationXAlgorithm> Members

      public bool Equals(ApplicationXAlgorithm other)
      {
        if (other == null)
        {
          return false;
        }

        return object.Equals(this.Application, other.Application) && object.Equals(this.Algorithm, other.Algorithm);
      }

      public override bool Equals(object obj)
      {
        if (obj == null)
        {
          return false;
        }
        var other = obj as ApplicationXAlgorithm;
        if (other == null)
        {
          return false;
        }

        return Equals(other);
      }

      #endregion

      public override int GetHashCode()
      {
        // Both members are dereferenced directly, so neither may be null when the key is hashed.
        return 33 * Application.GetHashCode() + Algorithm.GetHashCode();
      }
    }

    /// <summary>
    /// Throws at once if an error is already known. Otherwise it waits without a timeout for the
    /// RAG callback to signal, and then throws any error that callback recorded.
    /// </summary>
    internal void CheckGotApplicationRags()
    {
      if (_retrieve_application_rags_error != null)
      {
        throw _retrieve_application_rags_error;
      }

      _retrieve_application_rags_evt.WaitOne();

      if (_retrieve_application_rags_error != null)
      {
        throw _retrieve_application_rags_error;
      }

    }
  }
}
