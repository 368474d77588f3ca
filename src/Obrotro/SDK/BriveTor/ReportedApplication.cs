using Obrotro.SDK.BriveTor.Properties;


namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Defines settings for a report on a per application basis.
    /// </summary>
    public class ReportedApplication
    {
        /// <summary>
        /// Null means no value was set for this application. These three stay nullable, while the
        /// other RAGs default to Unanalyzed.
        /// </summary>
        private ReportRag? _external_rag = null;
        private Compatibility? _journal_compatibilty = null;
        private TrustLevel? _external_trust = null;

        /// <summary>
        /// There is no initializer, so this holds the enum's default value until the internal
        /// setter runs.
        /// </summary>
        private ReportRag _action_rag;

        /// <summary>
        /// While this stays Unanalyzed, IsAnalyzed reports false.
        /// </summary>
        private ReportRag _overall_rag = ReportRag.Unanalyzed;
        private ReportRag _customized_rag = ReportRag.Unanalyzed;
        private ReportRag _analysis_rag = ReportRag.Unanalyzed;

        internal ReportedApplication(ReportedApplicationCollection container, Application application)
        {
            Container = container;
            Application = application;
            // Created last, because the collection's constructor reads Container.Report and
            // Application from this object.
            ResultsByAlgorithm = new ResultByAlgorithmCollection(this);
        }

        /// <summary>
        /// Returns a string representation of the current application result.
        /// </summary>
        /// <returns>the name of the application</returns>
        public override string ToString()
        {
            return Application.ToString();
        }

        internal ReportedApplicationCollection Container { get; set; }

        internal Report Report
        {
            get
            {
                return Container.Report;
            }
        }

        /// <summary>
        /// Gets set of results for the current application
        /// </summary>
        public ResultByAlgorithmCollection ResultsByAlgorithm { get; private set; }

        /// <summary>
        /// Gets the Overall RAG for the application
        /// </summary>
        public ReportRag OverallRag
        {
            get
            {
                // Each RAG getter asks the report to check the application RAGs before it returns
                // its field.
                CheckGotApplicationRags();
                return _overall_rag;
            }
            
            internal set { _overall_rag = value; }
        }

        /// <summary>
        /// Gets whether the application was analysed into the report
        /// </summary>
        public bool IsAnalyzed
        {
            get
            {
                // Reads OverallRag, so this also goes through the report check.
                return !(this.OverallRag == ReportRag.Unanalyzed);
            }
        }

        /// <summary>
        /// Gets whether the application is unlocked in the report
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                // Any overall RAG other than Locked counts as unlocked, including Unanalyzed.
                return !(this.OverallRag == ReportRag.Locked);
            }
        }

        /// <summary>
        /// Gets the Customized RAG for the application
        /// </summary>
        public ReportRag CustomizedRag
        {
            get
            {
                CheckGotApplicationRags();
                return _customized_rag;
            }

            internal set { _customized_rag = value; }
        }

        /// <summary>
        /// Gets the External RAG before sub actions were applied
        /// </summary>
        public ReportRag? ExternalRag
        {
            get
            {
                CheckGotApplicationRags();
                return _external_rag;
            }
            
            internal set { _external_rag = value; }
        }

        /// <summary>
        /// Gets the Sum of all algorithms on the report where triggered and RAG not suppressed
        /// </summary>
        public ReportRag AnalysisRag
        {
            get
            {
                CheckGotApplicationRags();
                return _analysis_rag;
            }

            internal set { _analysis_rag = value; }
        }
         
        /// <summary>
        /// Gets the Journal Compatibility Deprecated
        /// </summary>
        public Compatibility? JournalCompatibility
        {
            get
            {
                CheckGotApplicationRags();
                return _journal_compatibilty;
            }

            internal set { _journal_compatibilty = value; }
        }

        /// <summary>
        /// Gets the ExternalTrustLevel
        /// </summary>
        public TrustLevel? ExternalTrustLevel
        {
            get
            {
                CheckGotApplicationRags();
                return _external_trust;
            }

            internal set { _external_trust = value; }
        }

        public Application Application { get; private set; }

        /// <summary>
        /// Gets the RAG after sub actions have been applied
        /// </summary>
        public ReportRag AfterActionRag
        {
            get
            {
                CheckGotApplicationRags();
                return _action_rag;
            }
            
            internal set { _action_rag = value; }
        }

        private void CheckGotApplicationRags()
        {
            // Container.Report is the same object the Report property returns.
            Container.Report.CheckGotApplicationRags();
        }
    }
}
