using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.Reporting;
using ReportHelper = BriveTor.ASM.Common.Client.Reporting.ReportHelper;
using CommonReportHelper = BriveTor.ASM.Common.Reporting.ReportHelper;
using System.ComponentModel;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Provides methods to access reports 
    /// </summary>
    public class ReportService
    {
        private Server server;

        internal ReportService(Server server)
        {
            if (server == null) throw new ArgumentNullException("server");
            this.server = server;
        }

        /// <summary>
        /// Gets a report for the given report configuration using the specified images
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier, OSImage image, OSImage preImage)
        {
            return new Report(server, reportConfigurationIdentifier, image, preImage);
        }

        /// <summary>
        /// Gets a report for the given report configuration
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier)
        {
            return new Report(server, reportConfigurationIdentifier);
        }

        /// <summary>
        /// Get a report for the given report configuration and requested applications
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, OSImage image, OSImage preImage)
        {
            return new Report(server, reportConfigurationIdentifier, requestedApplications, image, preImage);
        }

        /// <summary>
        /// Get a report for the given report configuration and requested applications
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <param name="requestedApplications"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications)
        {
            return new Report(server, reportConfigurationIdentifier, requestedApplications);
        }

        /// <summary>
        /// Gets report with the given report configuration, set of applications, set of algorithms using the specified images
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="requestedAlgorithms"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms, OSImage image, OSImage preImage)
        {
            return new Report(server, reportConfigurationIdentifier, requestedApplications, requestedAlgorithms, image, preImage);
        }

        /// <summary>
        /// Gets report with the given report configuration, set of applications, set of algorithms
        /// </summary>
        /// <param name="reportConfigurationIdentifier"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="requestedAlgorithms"></param>
        /// <returns>Report</returns>
        public Report Get(string reportConfigurationIdentifier, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms)
        {
            return new Report(server, reportConfigurationIdentifier, requestedApplications, requestedAlgorithms);
        }

        /// <summary>
        /// Gets a report for the given report configuration using the specified images
        /// </summary>
        /// <param name="config"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config, OSImage image, OSImage preImage)
        {
            return new Report(config, image, preImage);
        }

        /// <summary>
        /// Gets a report for the given report configuration
        /// </summary>
        /// <param name="config"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config)
        {
            return new Report(config);
        }

        /// <summary>
        /// Get a report for the given report configuration and requested applications
        /// </summary>
        /// <param name="config"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config, IEnumerable<Application> requestedApplications, OSImage image, OSImage preImage)
        {
            return new Report(config, requestedApplications, image, preImage);
        }

        /// <summary>
        /// Get a report for the given report configuration and requested applications
        /// </summary>
        /// <param name="config"></param>
        /// <param name="requestedApplications"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config, IEnumerable<Application> requestedApplications)
        {
            return new Report(config, requestedApplications);
        }

        /// <summary>
        /// Get a report for the given report configuration and set of algorithms
        /// </summary>
        /// <param name="config"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="requestedAlgorithms"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms)
        {
            return new Report(config, requestedApplications, requestedAlgorithms);
        }

        /// <summary>
        /// Get a report for the given report configuration , set of applications
        /// , set of algorithms using the specified images
        /// </summary>
        /// <param name="config"></param>
        /// <param name="requestedApplications"></param>
        /// <param name="requestedAlgorithms"></param>
        /// <param name="image"></param>
        /// <param name="preImage"></param>
        /// <returns>Report</returns>
        public Report Get(ReportConfiguration config, IEnumerable<Application> requestedApplications, IEnumerable<Algorithm> requestedAlgorithms, OSImage image, OSImage preImage)
        {
            return new Report(config, requestedApplications, requestedAlgorithms, image, preImage);
        }


        /// <summary>
        /// Exports the application remediation report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurations">The set of report configurations to include in the report.</param>
        /// <param name="postImage">The post image.</param>
        /// <param name="preImage">The pre image.</param>
        /// <param name="timeout">The report timeout.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediation(string fileName, ReportExportFormat format, Application application, IEnumerable<ReportConfiguration> reportConfigurations, OSImage postImage, OSImage preImage, TimeSpan timeout)
        {
            if (reportConfigurations == null) throw new ArgumentNullException("reportConfigurations");
            ExportApplicationRemediation(fileName, format, application, reportConfigurations.Select(r => r.Identifier), postImage, preImage, timeout);
        }

        /// <summary>
        /// Exports the application remediation report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurations">The set of report configurations to include in the report.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediation(string fileName, ReportExportFormat format, Application application, IEnumerable<ReportConfiguration> reportConfigurations)
        {
            ExportApplicationRemediation(fileName, format, application, reportConfigurations.Select(r => r.Identifier), null, null, server.LongRunningOperationTimeout);
        }



        /// <summary>
        /// Exports the application remediation report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurationIdentifiers">The set of report configurations, identified by the configuration identifier, to include in the report.</param>
        /// <param name="postImage">The post image.</param>
        /// <param name="preImage">The pre image.</param>
        /// <param name="timeout">The report timeout.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediation(string fileName, ReportExportFormat format, Application application, IEnumerable<string> reportConfigurationIdentifiers, OSImage postImage, OSImage preImage, TimeSpan timeout)
        {
            if (application == null) throw new ArgumentNullException("application");
            if (reportConfigurationIdentifiers == null) throw new ArgumentNullException("reportConfigurationIdentifiers");
            if (!reportConfigurationIdentifiers.Any()) throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentEmpty, "reportConfigurationIdentifiers"));

            reportConfigurationIdentifiers = reportConfigurationIdentifiers.Distinct().ToArray();

            // Check all reports are valid
            Parallel.ForEach(reportConfigurationIdentifiers, id =>
                {
                    using (var report = application.GetReport(id))
                    {
                        if (!report.ByApplication[application].IsAnalyzed
                             || !report.ByApplication[application].IsUnlocked)
                        {
                            throw new InvalidOperationException(
                                                string.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.Error_Application_IsUnanalyzedOrLocked,
                                                              application.ToString(), id));
                        }
                    }
                }
                );


            // select the correct report to export
            switch (format)
            {
                case ReportExportFormat.MimeHtml:
                    var codePath = Guid.NewGuid().ToString();

                    var outputPath = Path.Combine(Path.GetTempPath(), codePath.ToString());
                    Directory.CreateDirectory(outputPath);

                    ReportHelper.SaveApplicationReport(server.LogonToken,
                                                        server.ServerUrl,
                                                        outputPath,
                                                        new[] { (int)application.Id.Value },
                                                        preImage != null ? preImage.Id.HasValue ? (int?)preImage.Id.Value : null : null,
                                                        postImage != null ? postImage.Id.HasValue ? (int?)postImage.Id.Value : null : null,
                                                        fileName,
                                                        CommonReportHelper.ResolutionFor(global::BriveTor.ASM.Common.ReportType.ApplicationRemediationReport),
                                                        reportConfigurationIdentifiers,
                                                        timeout,
                                                        TimeSpan.FromMilliseconds(3000));
                    break;
                default:
                    {
                        throw new InvalidEnumArgumentException("format", (int)format, typeof(ReportExportFormat));
                    }
            }
        }

        /// <summary>
        /// Exports the application remediation report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurationIdentifiers">The set of report configurations, identified by the configuration identifier, to include in the report.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediation(string fileName, ReportExportFormat format, Application application, IEnumerable<string> reportConfigurationIdentifiers)
        {
            ExportApplicationRemediation(fileName, format, application, reportConfigurationIdentifiers, null, null, server.LongRunningOperationTimeout);
        }

        /// <summary>
        /// Exports the application remediation actions report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurations">The set of report configurations to include in the report.</param>
        /// <param name="postImage">The post image.</param>
        /// <param name="preImage">The pre image.</param>
        /// <param name="timeout">The report timeout.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediationActions(string fileName, ReportExportFormat format, Application application, IEnumerable<ReportConfiguration> reportConfigurations, OSImage postImage, OSImage preImage, TimeSpan timeout)
        {
            if (reportConfigurations == null) throw new ArgumentNullException("reportConfigurations");
            ExportApplicationRemediationActions(fileName, format, application, reportConfigurations.Select(r => r.Identifier), postImage, preImage, timeout);
        }

        /// <summary>
        /// Exports the application remediation actions report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurations">The set of report configurations to include in the report.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediationActions(string fileName, ReportExportFormat format, Application application, IEnumerable<ReportConfiguration> reportConfigurations)
        {
            ExportApplicationRemediationActions(fileName, format, application, reportConfigurations, null, null, server.LongRunningOperationTimeout);
        }

        /// <summary>
        /// Exports the application remediation actions report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurationIdentifiers">The set of report configurations, identified by the configuration identifier, to include in the report.</param>
        /// <param name="postImage">The post image.</param>
        /// <param name="preImage">The pre image.</param>
        /// <param name="timeout">The report timeout.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediationActions(string fileName, ReportExportFormat format, Application application, IEnumerable<string> reportConfigurationIdentifiers, OSImage postImage, OSImage preImage, TimeSpan timeout)
        {
            if (application == null) throw new ArgumentNullException("application");
            if (reportConfigurationIdentifiers == null) throw new ArgumentNullException("reportConfigurationIdentifiers");
            if (!reportConfigurationIdentifiers.Any()) throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentEmpty, "moduleIdentifiers"));

            reportConfigurationIdentifiers = reportConfigurationIdentifiers.Distinct().ToArray();

            // Check all reports are valid
            foreach (var reportConfId in reportConfigurationIdentifiers)
            {
                var report = application.GetReport(reportConfId);

                try
                {
                    if (!report.ByApplication[application].IsAnalyzed
                         || !report.ByApplication[application].IsUnlocked)
                    {
                        throw new InvalidOperationException(
                                                string.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.Error_Application_IsUnanalyzedOrLocked,
                                                              application.ToString(), reportConfId));
                    }
                }
                finally { if(report != null) report.Dispose(); }
            }
            

            // select the correct report to export
            switch (format)
            {
                case ReportExportFormat.MimeHtml:
                    var codePath = Guid.NewGuid().ToString();

                    var outputPath = Path.Combine(Path.GetTempPath(), codePath.ToString()); ;
                    Directory.CreateDirectory(outputPath);

                    ReportHelper.SaveApplicationReport(server.LogonToken,
                                                        server.ServerUrl,
                                                        outputPath,
                                                        new[] { (int)application.Id.Value },
                                                        preImage != null ? preImage.Id.HasValue ? (int?)preImage.Id.Value : null : null,
                                                        postImage != null ? postImage.Id.HasValue ? (int?)postImage.Id.Value : null : null,
                                                        fileName,
                                                        CommonReportHelper.ResolutionFor(global::BriveTor.ASM.Common.ReportType.ApplicationActionsTechnicalReport),
                                                        reportConfigurationIdentifiers,
                                                        timeout,
                                                        TimeSpan.FromMilliseconds(3000));
                    break;
                default:
                    {
                        throw new InvalidEnumArgumentException("format", (int)format, typeof(ReportExportFormat));
                    }
            }
        }

        /// <summary>
        /// Exports the application remediation actions report to a file.
        /// </summary>
        /// <param name="fileName">Name of the file to export the report to.</param>
        /// <param name="format">The format of the report.</param>
        /// <param name="application">The application to include in the report.</param>
        /// <param name="reportConfigurationIdentifiers">The set of report configurations, identified by the configuration identifier, to include in the report.</param>
        /// <exception cref="System.ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid value for <paramref name="format"/></exception>
        public void ExportApplicationRemediationActions(string fileName, ReportExportFormat format, Application application, IEnumerable<string> reportConfigurationIdentifiers)
        {
            ExportApplicationRemediationActions(fileName, format, application, reportConfigurationIdentifiers, null, null, server.LongRunningOperationTimeout);
        }
    }
}
