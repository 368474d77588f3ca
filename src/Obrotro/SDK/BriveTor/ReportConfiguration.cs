using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// A report configuration.  A report configuration defines a set of Algorithms that are used to assess the compatibility of an application, 
    /// as well as the presentation of an assessment.
    /// Once configured and applied to an application by using Analyze, an Analysis is created.
    /// </summary>
    public class ReportConfiguration
    {

        /// <summary>
        /// Every property except Groups and Algorithms reads through to this tracked object on each
        /// call, so those values follow later changes to it.
        /// </summary>
        TrackedReportingConfiguration trackedObject;

        internal ReportConfiguration(TrackedReportingConfiguration trackedObject)
        {
            this.trackedObject = trackedObject;
        }

        /// <summary>
        /// Gets whether the report configuration is enabled.  
        /// </summary>
        public bool Enabled
        {
            get { return trackedObject.Enabled; }
        }

        /// <summary>
        /// Get the name of the report configuration.
        /// </summary>
        public string Name
        {
            get { return trackedObject.Name; }
        }

        internal Int64? Id
        {
            get { return trackedObject.Id; }
        }

        /// <summary>
        /// Gets the report configuration identifier.
        /// </summary>
        public string Identifier
        {
            get { return trackedObject.Identifier; }
        }

        /// <summary>
        /// Gets the description of the report configration.
        /// </summary>
        public string Description
        {
            get { return trackedObject.Description; }
        }

        /// <summary>
        /// Gets whether the report configuration is licensed.  This will use licenses when Analyze is called.
        /// </summary>
        public bool Licensed
        {
            get { return trackedObject.Licensed; }
        }

        ReadOnlyCollection<AlgorithmGroup> groups_RO;
        /// <summary>
        /// Gets the algorithm groups configured for the report configuration.
        /// </summary>
        public ReadOnlyCollection<AlgorithmGroup> Groups
        {
            get
            {
                // Built once, on first read. Changes made afterwards to trackedObject.Groups do
                // not appear in this collection.
                if (groups_RO == null)
                {
                    InitGroups();
                }

                return groups_RO;
            }
        }

        /// <summary>
        /// Gets the customizations (Algorithm Parameters) used within the report configuration.
        /// </summary>
        public ReadOnlyCollection<AlgorithmCustomization> Customizations
        {
            // Returned directly from the tracked object each time, not cached like Groups.
            get { return trackedObject.Customizations; }
        }

        private ReadOnlyCollection<AlgorithmAction> Actions
        {
            get { return trackedObject.Actions; }

        }


        private void InitGroups()
        {
            // ToList copies the wrapped groups into a list, so the read-only collection does not
            // enumerate the tracked source again on each read.
            List<AlgorithmGroup> groups = trackedObject.Groups.Select(grp => AlgorithmGroup.FromTracked(grp)).ToList();
            this.groups_RO = new ReadOnlyCollection<AlgorithmGroup>(groups);
        }

        ReadOnlyCollection<Algorithm> algorithms_RO;
        /// <summary>
        /// Gets the algorithms configured for the report configuration.  Algorithms are a loose collection, and their grouping is defined 
        /// by the Groups property.
        /// </summary>
        public ReadOnlyCollection<Algorithm> Algorithms
        {
            get
            {
                // Built once, on first read, like Groups. Algorithms added to the tracked object
                // later are not seen here.
                if (algorithms_RO == null)
                {
                    InitAlgorithms();
                }

                return algorithms_RO;
            }
        }

        private void InitAlgorithms()
        {
            // Each tracked algorithm gets a new wrapper here. The same wrappers are then returned
            // on every later read.
            List<Algorithm> algorithms = trackedObject.Algorithms.Select(alg => Algorithm.FromTracked(alg)).ToList();
            this.algorithms_RO = new ReadOnlyCollection<Algorithm>(algorithms);
        }

        /// <summary>
        /// Only wraps the tracked object. Nothing is read or cached until a property is accessed.
        /// </summary>
        internal static ReportConfiguration FromTracked(TrackedReportingConfiguration trackedObject)
        {
            ReportConfiguration toReturn = new ReportConfiguration(trackedObject);

            return toReturn;
        }
        /// <summary>
        /// Gets whether the report configuration is a Custom query.
        /// </summary>
        public bool IsCustomReport
        {
            get
            {
                return this.trackedObject.IsCustomReport;
            }
        }

        /// <summary>
        /// Executes the report configuration on one or more applications (esp with respect to their manifests).
        /// </summary>
        /// <param name="applications">The application instance whose manifests are to be analyzed using the algorithms defined by the report configuration.</param>
        /// <returns>An analysis object.</returns>
        public Analysis Analyze(IEnumerable<Application> applications)
        {
            // Forwards null for both the progress handler and the synchronization context.
            return Analyze(applications, null, null);
        }
        /// <summary>
        /// Executes the report configuration on one or more applications (esp with respect to their manifests).
        /// </summary>
        /// <param name="applications">The application instance whose manifests are to be analyzed using the algorithms defined by the report configuration.</param>
        /// <param name="propertyChangedHandler">Recevies notifications when progress information is available.</param>
        /// <returns>An analysis object.</returns>
        public Analysis Analyze(IEnumerable<Application> applications, System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler)
        {
            // Forwards a null synchronization context.
            return Analyze(applications, propertyChangedHandler, null);
        }
        /// <summary>
        /// Executes the report configuration on one or more applications (esp with respect to their manifests).
        /// </summary>
        /// <param name="applications">The application instance whose manifests are to be analyzed using the algorithms defined by the report configuration.</param>
        /// <param name="propertyChangedHandler">Recevies notifications when progress information is available.</param>
        /// <param name="context">The synchronization context to marshall events from.  If not specified, the default is the current.</param>
        /// <returns>An analysis object.</returns>
        public Analysis Analyze(IEnumerable<Application> applications, System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler, System.Threading.SynchronizationContext context)
        {
            // A single configuration is wrapped in a one-element array, so one server call handles
            // both one and several configurations. The handler and context pass through unchanged,
            // including null.
            return this.trackedObject.server.ReportConfiguration.Analyze(new ReportConfiguration[] { this }, applications, propertyChangedHandler, context);
        }

        /// <summary>
        /// Gets the Report in the default locale for the specified algorithms.
        /// </summary>  
        /// <param name="requestedApplications">The applications to include in the report.  Can be left null to include all applications.</param>  
        /// <param name="requestedAlgorithms">The algorithms to include in the report.  Can be left null to include all algorithms.</param>  
        /// <returns>Returns the Report.</returns>  
        public Report GetReport(IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms)
        {
            // Null arguments go to the server unchanged. The server is taken from the tracked
            // object, so the report comes from the server this configuration belongs to.
            return server.Report.Get(this, requestedApplications, requestedAlgorithms);
        }

        /// <summary>
        /// Gets the Report in the default locale for the specified algorithms.
        /// </summary>  
        /// <param name="requestedApplications">The applications to include in the report.  Can be left null to include all applications.</param>  
        /// <returns>Returns the Report.</returns>  
        public Report GetReport(IEnumerable<Application> requestedApplications)
        {
            return GetReport(requestedApplications, null);
        }

        /// <summary>
        /// Gets the Report in the default locale for all applications and algorithms.
        /// </summary>  
        /// <returns>Returns the Report.</returns>  
        public Report GetReport()
        {
            return GetReport(null, null);
        }


        /// <summary>
        /// Analyze and GetReport both go through this server.
        /// </summary>
        internal Server server
        {
            get { return trackedObject.server; }
        }

    }
}
