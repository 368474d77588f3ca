using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System;
using System.Linq;
using System.Threading;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// This service provides APIs to retrieve Reporting Configuration information and run reporting analysis.
    /// </summary>
    public class ReportConfigurationService
    {
        /// <summary>
        /// Assigned only in the constructor and checked for null there, so every query and analysis
        /// in this class runs against a non-null server.
        /// </summary>
        private Server server;

        /// <summary>
        /// Internal, so callers outside this assembly obtain the service from elsewhere rather than
        /// constructing it.
        /// </summary>
        internal ReportConfigurationService(Server server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }
            this.server = server;
        }

        /// <summary>
        /// Retrieves all ReportConfigurations from the database
        /// </summary>
        public Collection<ReportConfiguration> Get()
        {
            return Get(ReportingConfigurationFilter.None, null);
        }

        /// <summary>
        /// Retrieves specific ReportConfiguration based on the identifier value
        /// </summary>
        /// <param name="identifier">Identifier of the ReportConfiguration to be retrieved</param>
        public ReportConfiguration Get(string identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            // Whitespace-only identifiers are rejected as well as empty ones. The untrimmed value
            // is still what goes into the query.
            if (identifier.Trim().Length == 0)
            {
                throw new ArgumentOutOfRangeException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "identifier"));
            }

            // Asks for at most one match from offset 0 and takes element [0]. If no configuration
            // has this identifier, the Collection<T> indexer throws ArgumentOutOfRangeException
            // instead of returning null.
            return Get(ReportingConfigurationFilter.Identifier, identifier, 1, 0)[0];
        }
        
        /// <summary>
        /// Retrieves multiple ReportConfigurations from the database based on filter criteria
        /// </summary>
        /// <param name="filterBy">Filter criteria used to get ReportConfigurations</param>
        /// <param name="filterValue">Filter value that helps identify one or more ReportConfigurations as passed to filter criteria</param>
        public Collection<ReportConfiguration> Get(ReportingConfigurationFilter filterBy, object filterValue)
        {
            // Passes a count of -1 and offset 0 unchanged to TrackedReportingConfiguration.Get.
            // The parameterless Get(), documented as returning all configurations, reaches the
            // database through this path.
            return Get(filterBy, filterValue, -1, 0, ReportingConfigurationFilter.None);
        }

        /// <summary>
        /// Retrieves multiple ReportConfigurations from the database based on filter criteria
        /// </summary>
        /// <param name="filterBy">Filter criteria used to get ReportConfigurations</param>
        /// <param name="filterValue">Filter value that helps identify one or more ReportConfigurations as passed to filter criteria</param>
        /// <param name="count">Number of ReportConfigurations to be retrieved from the database</param>
        public Collection<ReportConfiguration> Get(ReportingConfigurationFilter filterBy, object filterValue, int count)
        {
            return Get(filterBy, filterValue, count, 0, ReportingConfigurationFilter.None);
        }

        /// <summary>
        /// Retrieves multiple ReportConfigurations from the database based on filter criteria
        /// </summary>
        /// <param name="filterBy">Filter criteria used to get ReportConfigurations</param>
        /// <param name="filterValue">Filter value that helps identify one or more ReportConfigurations as passed to filter criteria</param>
        /// <param name="count">Number of ReportConfigurations to be retrieved from the database</param>
        /// <param name="offset">The first ReportConfiguration to be retrieved from the database</param>
        public Collection<ReportConfiguration> Get(ReportingConfigurationFilter filterBy, object filterValue, int count, int offset)
        {
            // Each shorter Get overload funnels into the five-argument one with
            // ReportingConfigurationFilter.None as the order.
            return Get(filterBy, filterValue, count, offset, ReportingConfigurationFilter.None);
        }

        /// <summary>
        /// Retrieves multiple ReportConfigurations from the database based on filter criteria
        /// </summary>
        /// <param name="filterBy">Filter criteria used to get ReportConfigurations</param>
        /// <param name="filterValue">Filter value that helps identify one or more ReportConfigurations as passed to filter criteria</param>
        /// <param name="count">Number of ReportConfigurations to be retrieved from the database</param>
        /// <param name="offset">The first ReportConfiguration to be retrieved from the database</param>
        /// <param name="orderBy">Order by criteria used to retrieve ReportConfigurations, in ascending order</param>
        public Collection<ReportConfiguration> Get(ReportingConfigurationFilter filterBy, object filterValue, int count, int offset, ReportingConfigurationFilter orderBy)
        {
            // ToList runs the query and the mapping once, so later enumerations of the result do
            // not call FromTracked again. Collection<T> wraps this list rather than copying it.
            var reportConfigurations = TrackedReportingConfiguration.Get(this.server, filterBy, filterValue, count, offset, orderBy)
                                        .Select(trackedObject => ReportConfiguration.FromTracked(trackedObject)).ToList();
            return new Collection<ReportConfiguration>(reportConfigurations);
        }

        /// <summary>
        /// Analyzes given reporting configurations in the context of a given application
        /// </summary>
        /// <param name="reportingConfigurations">Multiple reporting configurations to be run</param>
        /// <param name="applications">application context against which the ReportConfiguration must be analyzed</param>
        public Analysis Analyze(IEnumerable<ReportConfiguration> reportingConfigurations, IEnumerable<Application> applications)
        {
            return Analyze(reportingConfigurations, applications, null, null);
        }

        /// <summary>
        /// Analyzes given reporting configurations in the context of a given application
        /// </summary>
        /// <param name="reportingConfigurations">Multiple reporting configurations to be analyzed</param>
        /// <param name="applications">application context against which the ReportConfiguration must be analyzed</param>
        /// <param name="propertyChangedHandler">User handler for property changed events</param>
        public Analysis Analyze(IEnumerable<ReportConfiguration> reportingConfigurations, IEnumerable<Application> applications, PropertyChangedEventHandler propertyChangedHandler)
        {
            return Analyze(reportingConfigurations, applications, propertyChangedHandler, null);
        }

        /// <summary>
        /// Analyzes given reporting configurations in the context of a given application
        /// </summary>
        /// <param name="reportingConfigurations">Multiple reporting configurations to be analyzed</param>
        /// <param name="applications">application context against which the ReportConfiguration must be analyzed</param>
        /// <param name="propertyChangedHandler">User handler for property changed events</param>
        /// <param name="context">The SynchronizationContext under which the calls actions should be made</param>
        public Analysis Analyze(IEnumerable<ReportConfiguration> reportingConfigurations, IEnumerable<Application> applications,
                                PropertyChangedEventHandler propertyChangedHandler, SynchronizationContext context)
        {
            // Applications are checked before reportingConfigurations. When both arguments are
            // invalid, the caller sees the applications error.
            if (applications == null)
            {
                throw new ArgumentNullException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "applications"));
            }
            // Any() pulls the first element, so a sequence that can be enumerated only once is
            // partly consumed here before it is passed on.
            if (!applications.Any())
            {
                throw new ArgumentOutOfRangeException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "applications"));
            }
            if (reportingConfigurations == null)
            {
                throw new ArgumentNullException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "reportingConfigurations"));
            }
            // The same rule as for applications applies here: a null or empty set of
            // configurations is rejected before any analysis starts.
            if (!reportingConfigurations.Any())
            {
                throw new ArgumentOutOfRangeException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "reportingConfigurations"));
            }

            // A null propertyChangedHandler or context is passed through as given; the shorter
            // overloads rely on this.
            return TrackedReportingConfiguration.Analyze(this.server, reportingConfigurations, applications, propertyChangedHandler, context);
        }
    }
}
