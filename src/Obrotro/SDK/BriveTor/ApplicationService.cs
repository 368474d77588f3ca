using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obrotro.SDK.BriveTor.Facades;

namespace Obrotro.SDK.BriveTor
{
	/// <summary>
	/// Service class used to manage applications.
	/// </summary>
	public class ApplicationService
	{
		/// <summary>
		/// Set only by the constructor, which rejects null, so every method can use it without a
		/// check.
		/// </summary>
		private Server server;

		/// <summary>
		/// Constructs a new ApplicationService. This constructor is for internal 
		/// use only.
		/// </summary>
		/// <param name="server">The server that provides access.</param>
		internal ApplicationService(Server server)
		{
			if (server == null)
			{
				throw new ArgumentNullException("server");
			}

			this.server = server;
		}

		/// <summary>
		/// Gets the applications added to the BriveTor server.
		/// </summary>
		/// <returns>Applications from the BriveTor server.</returns>
		public Collection<Application> Get()
		{
			// A None filter with a count of -1 sends the call to the unfiltered ReadAll path
			// below.
			return this.Get(ApplicationFilter.None, null, -1, 0, ApplicationFilter.None);
		}

		/// <summary>
		/// Gets all of the applications that meet the filter specified.
		/// </summary>
		/// <param name="filterBy">Specifies the applications that will be retrieved.</param>
		/// <param name="filterValue">The value to compare against - the type is dependent upon the filter specified.</param>
		/// <param name="count">The number of applications to get from the server cataloge. The BriveTor server also has advanced filtering options.</param>
		/// <param name="offset">Specifies how many records to skip from the start of the catalog.</param>
		/// <returns>Applications that match the filter.</returns>
		public Collection<Application> Get(
			ApplicationFilter filterBy,
			object filterValue,
			int count,
			int offset)
		{
			return this.Get(filterBy, filterValue, count, offset, ApplicationFilter.None);
		}

		/// <summary>
		/// Gets all of the applications that meet the filter specified.
		/// </summary>
		/// <param name="filterBy">Specifies the applications that will be retrieved.</param>
		/// <param name="filterValue">The value to compare against - the type is dependent upon the filter specified.</param>
		/// <param name="count">The number of applications to get from the server cataloge. The BriveTor server also has advanced filtering options.</param>
		/// <returns>Applications that match the filter.</returns>
		public Collection<Application> Get(ApplicationFilter filterBy, object filterValue, int count)
		{
			return this.Get(filterBy, filterValue, count, 0, ApplicationFilter.None);
		}

		/// <summary>
		/// Gets all of the applications that meet the filter specified.
		/// </summary>
		/// <param name="filterBy">Specifies the applications that will be retrieved.</param>
		/// <param name="filterValue">The value to compare against - the type is dependent upon the filter specified.</param>
		/// <returns>Applications that match the filter.</returns>
		public Collection<Application> Get(ApplicationFilter filterBy, object filterValue)
		{
			return this.Get(filterBy, filterValue, -1, 0, ApplicationFilter.None);
		}

		/// <summary>
		/// Gets all of the applications that meet the filter specified.
		/// </summary>
		/// <param name="filterBy">Specifies the applications that will be retrieved.</param>
		/// <param name="filterValue">The value to compare against - the type is dependent upon the filter specified.</param>
		/// <param name="count">The number of applications to get from the server cataloge. The BriveTor server also has advanced filtering options.</param>
		/// <returns>Applications that match the filter.</returns>
		public Collection<Application> Get(ApplicationFilter filterBy, object filterValue, int count, int offset, ApplicationFilter orderBy)
		{
			global::BriveTor.ASM.Common.WebServices.Application[] apps;
			Facades.ApplicationFacade f = new Facades.ApplicationFacade(this.server);
			// Only this exact pair reads the whole catalog. In that branch offset and orderBy are
			// never passed on, so Get(None, null, -1, 5, x) behaves like Get().
			if (filterBy == ApplicationFilter.None && count == -1)
			{
				// ReadAll takes dc by reference and fills fc. Both are local, so whatever it
				// writes back is dropped after the call.
				string dc = string.Empty;
				bool fc;
				apps = f.ReadAll(ref dc, out fc);
			}
			else
			{
				apps = f.Read(filterBy, filterValue, orderBy, count, offset);
			}

			IEnumerable<Application> returnValue;
			// Select is deferred. Each server record is wrapped through
			// TrackedApplication.GetTracked only when ToList runs below.
			returnValue = apps.Select((app) => Application.FromTracked(TrackedApplication.GetTracked(this.server, app)));

			// ToList runs the wrapping now, before returning, so the caller gets a fixed snapshot
			// and not a query that calls the server again.
			return new Collection<Application>(returnValue.ToList());
		}

		/// <summary>
		/// Get an application from its id
		/// </summary>
		/// <param name="applicationId">An application id</param>
		/// <returns>The application specified, null if application is not found.</returns>
		public Application Get(long applicationId)
		{
			// Sends a one-element array to the batch lookup and returns its first entry.
			return this.Get(new long[] { applicationId })[0];
		}

		/// <summary>
		/// Get a number of applications form their ids
		/// </summary>
		/// <param name="applicationIds">A collection of application ids</param>
		/// <returns>The applications specified, null in the collection if an application is not found.</returns>
		public Collection<Application> Get(IEnumerable<long> applicationIds)
		{
			Facades.ApplicationFacade f = new Facades.ApplicationFacade(this.server);

			// In the default unchecked context each long id is narrowed to int, so 2147483648
			// becomes -2147483648.
			global::BriveTor.ASM.Common.WebServices.Application[] res = f.Read((from id in applicationIds select (int)id).ToArray());

			Collection<Application> appList = new Collection<Application>();
			// Builds one Application per record the server returns, in the order returned.
			foreach (var app in res)
			{
				appList.Add(Application.FromTracked(TrackedApplication.GetTracked(this.server, app)));
			}
			return appList;
		}

		/// <summary>
		/// Creates a new import with a request to look for all active apps, VMs and 
		/// execution profiles on this server.
		/// </summary>
		/// <param name="importDetails">The details to import.</param>
		/// <param name="config">A container holding all the options for the capture.</param>
		/// <returns>The import object representing the import with the supplied configuration.</returns>
		public Import InstallCapture(IEnumerable<InstallCaptureSourceDetails> importDetails, InstallCaptureConfiguration config)
		{
			// Only config is checked here. importDetails is passed to BeginImport as given.
			if (config == null)
			{
				throw new ArgumentNullException("config");
			}

			// A capture import also carries the VM configuration, execution profile and
			// HideUserInterface, which the plain import below does not take.
			Import import = new Import(
				this.server,
				config.OutputFolder,
				config.VMConfigurationName,
				config.ExecutionProfileName,
				config.Replaceables,
				config.GeneratedMsiFolder,
				config.IceValidationConfig,
				config.SaveDetailedLogs,
				config.HideUserInterface,
				config.SynchronizationContext);

			import.BeginImport(importDetails);
			// Returns as soon as the import has been started. The caller owns the Import and is
			// responsible for disposing it.
			return import;
		}

		/// <summary>
		/// Creates a new import and requests it begins asynchronously.
		/// </summary>
		/// <param name="importDetails">Details of what to import.</param>
		/// <param name="vmConfigurationName">The application capture profile to use.</param>
		/// <param name="executionProfileName">The name of the execution profile on the server.</param>
		/// <param name="outputFolder">The output folder for the import.</param>
		/// <returns>The import object representing the import with the supplied configuration.</returns>
		public Import InstallCapture(IEnumerable<InstallCaptureSourceDetails> importDetails, string vmConfigurationName, string executionProfileName, string outputFolder)
		{
			// Wraps the three loose values in a configuration so both overloads share one path.
			InstallCaptureConfiguration cfg = new InstallCaptureConfiguration(vmConfigurationName, executionProfileName, outputFolder);
			return this.InstallCapture(importDetails, cfg);
		}

		/// <summary>
		/// Inport an application into the BriveTor server. 
		/// </summary>
		/// <param name="filePath">The path of the application package to import</param>
		/// <param name="outputFolder">A relative path from the applications folder on the BriveTor server, or an absolute path - ex: \\servername\sharename\mypath</param>
		/// <param name="logFile">The path where this import's log file can be found. This method blocks until the package has been imported.</param>
		public Application Import(String filePath, String outputFolder, out string logFile)
		{
			// Null transforms means no MSI transforms are applied.
			return this.Import(filePath, null, outputFolder, out logFile);
		}

		/// <summary>
		/// Inport an application into the BriveTor server. 
		/// </summary>
		/// <param name="filePath">The path of the application package to import</param>
		/// <param name="config">The import configuration</param>
		/// <param name="logFile">The path where this import's log file can be found. This method blocks until the package has been imported.</param>
		public Application Import(String filePath, ApplicationImportConfiguration config, out string logFile)
		{
			// Null transforms means no MSI transforms are applied.
			return this.Import(filePath, null, config, out logFile);
		}

		/// <summary>
		/// Inport an application into the BriveTor server. 
		/// </summary>
		/// <param name="filePath">The path of the application package to import</param>
		/// <param name="transforms">MSI transforms to apply during the import.</param>
		/// <param name="outputFolder">A relative path from the applications folder on the BriveTor server, or an absolute path - ex: \\servername\sharename\mypath</param>
		/// <param name="logFile">The path where this import's log file can be found. This method blocks until the package has been imported.</param>
		public Application Import(String filePath, IEnumerable<string> transforms, string outputFolder, out string logFile)
		{
			return Import(filePath, transforms, new ApplicationImportConfiguration(outputFolder), out logFile);
		}

		/// <summary>
		/// Inport an application into the BriveTor server. 
		/// </summary>
		/// <param name="filePath">The path of the application package to import</param>
		/// <param name="transforms">MSI transforms to apply during the import.</param>
		/// <param name="config">The import configuration</param>
		/// <param name="logFile">The path where this import's log file can be found. This method blocks until the package has been imported.</param>
		public Application Import(String filePath, IEnumerable<string> transforms, ApplicationImportConfiguration config, out string logFile)
		{
			// The same ImportSourceDetails instance is used later as the key for the log path and
			// the application, so it is kept in this array.
			ImportSourceDetails[] importSources = new ImportSourceDetails[]
			{
				new ImportSourceDetails(filePath, transforms)
			};

			// Disposing the import after the results are read is what makes this overload blocking
			// and self-contained.
			using (Import import = Import(importSources, config))
			{
				import.WaitForCompletion();

				// The log path and the application are both looked up by the same source instance,
				// after WaitForCompletion has returned.
				logFile = import.GetLogFilePath(importSources[0]);

				return import.GetApplication(importSources[0]);
			}
		}

		/// <summary>
		/// Begins importing applications into the BriveTor server. The method returns without waiting for the import job to finish
		/// </summary>
		/// <param name="importDetails">Details about the application(s) to import</param>
		/// <param name="outputFolder">A relative path from the applications folder on the BriveTor server, or an absolute path - ex: \\servername\sharename\mypath</param>
		public Import Import(IEnumerable<ImportSourceDetails> importDetails, string outputFolder)
		{
			return Import(importDetails, new ApplicationImportConfiguration(outputFolder));
		}

		/// <summary>
		/// Begins importing applications into the BriveTor server. The method returns without waiting for the import job to finish
		/// </summary>
		/// <param name="importDetails">Details about the application(s) to import</param>
		/// <param name="config">Import configuration</param>
		public Import Import(IEnumerable<ImportSourceDetails> importDetails, ApplicationImportConfiguration config)
		{
			if (config == null)
			{
				throw new ArgumentNullException("config");
			}

			// Unlike InstallCapture, this import takes no VM configuration, execution profile or
			// HideUserInterface setting.
			Import import = new Import(this.server, config.OutputFolder, 
				config.GeneratedMsiFolder, config.IceValidationConfig, config.SaveDetailedLogs, config.SynchronizationContext);
			import.BeginImport(importDetails);
			// Returns without waiting. The caller must dispose the returned Import.
			return import;
		}

		/// <summary>
		/// Delete one or more applications from the collection
		/// </summary>
		/// <param name="applications">Applications to delete</param>
		public void Delete(IEnumerable<Application> applications)
		{
			// A null or empty input is a no-op and makes no server call.
			if (applications == null)
				return;

			// The input is enumerated only once. The same array feeds the server delete and the
			// NotifyIsDeleted loop below.
			Application[] apps = applications.ToArray();

			if (!apps.Any())
				return;

			Facades.ApplicationFacade f = new Facades.ApplicationFacade(this.server);

			// The delete runs as a server task. Its completion is only observed through the
			// ProcessingState built from task.Id.
			var task = f.Delete(apps);

			using (var evt = new System.Threading.ManualResetEvent(false))
			{
				System.ComponentModel.PropertyChangedEventHandler eventHandler = (o, e) =>
				{
					// The sender is expected to be the ProcessingState whose property changed.
					var state = (ProcessingState)o;
					if (state.IsFinished)
					{
						// The event may already be disposed
						try
						{
							evt.Set();
						}
						catch (Exception )
						{
						}
					}
				};

				// The handler is attached when the state is created, before the wait starts. The
				// state is disposed inside the event's using block.
				using (var state = new ProcessingState(null, this.server, task.Id, eventHandler))
				{
					// If the task has not finished within server.LongRunningOperationTimeout, this
					// throws and the applications are not marked deleted.
					if (!evt.WaitOne(server.LongRunningOperationTimeout))
					{
						throw new ServerTaskException(Obrotro.SDK.BriveTor.Properties.Resources.Error_ApplicationDelete_Timeout);
					}

					// Read only after the signal, so the state is expected to be a finished one.
					switch (state.State)
					{
						case RunningState.Failed:
							throw new ServerTaskException(
								string.Format(System.Globalization.CultureInfo.CurrentCulture, 
								Obrotro.SDK.BriveTor.Properties.Resources.Error_ApplicationDelete_ServerError, 
								state.Result));

						case RunningState.Canceled:
							// The cancel message is the resource shared with imports.
							throw new System.Threading.Tasks.TaskCanceledException(Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_Canceled);
						// The event is set only when IsFinished is true. Any of these states at
						// this point means the state and the signal disagree.
						case RunningState.Queued:
						case RunningState.Paused:
						case RunningState.Running:
							throw new BriveTorException(Obrotro.SDK.BriveTor.Properties.Resources.Error_Delete_AssertFinished);
						case RunningState.Completed:
							//OK
							break;
					}
				}
			}

			// Reached only after a Completed state. A timeout, failure or cancel throws before any
			// application is notified.
			foreach (var a in apps)
			{
				a.NotifyIsDeleted();
			}
		}

		/// <summary>
		/// Delete one or more applications from the collection
		/// </summary>
		/// <param name="applications">Applications to delete</param>
		public void Delete(params Application[] applications)
		{
			// The cast picks the IEnumerable overload instead of calling this one again. A null
			// array ends at its null check.
			this.Delete((IEnumerable<Application>)applications);
		}
	}
}
