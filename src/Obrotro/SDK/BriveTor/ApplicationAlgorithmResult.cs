using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents a single results for an application, run on an algorithm
    /// </summary>
    public class ApplicationAlgorithmResult
    {
        /// <summary>
        /// Gets the Application whose results these are
        /// </summary>
        public Application Application { get; private set; }

        /// <summary>
        /// Gets the Algorithm run to obtain the results
        /// </summary>
        public Algorithm Algorithm { get; private set; }

                /// <summary>
        /// Returns a string representation of the current application algorithm result.
        /// </summary>
        /// <returns>the algorithm followed by the application</returns>
        public override string ToString()
        {
            return Algorithm.ToString() + " " + Application.ToString();
        }

        /// <summary>
        /// Created only from inside the library. The report is kept so that each read of Results or
        /// Rag can ask it for data before returning the stored field.
        /// </summary>
        internal ApplicationAlgorithmResult(Report report, Application app, Algorithm algorithm)
        {
            Report = report;
            Application = app;
            Algorithm = algorithm;
        }

        internal Report Report { get; private set; }

        /// <summary>
        /// Gets the data returned by the algorithm after running on the current application
        /// </summary>
        public System.Data.DataTable Results
        {
            get
            {
                // get data
                RetrieveData();

                return _results;
            }
            internal set
            {
                _results = value;
            }
        }


        /// <summary>
        /// Gets whether the algorithm was triggered
        /// </summary>
        public bool Triggered { get { return Results != null; } }

        /// <summary>
        /// Stays null until the internal setter assigns it. Triggered treats null as not triggered.
        /// </summary>
        private System.Data.DataTable _results = null;

        private void RetrieveData()
        {
            // Asks the report for data for this single result only. This runs on every read of
            // Results and Rag.
            Report.RetrieveData(new[] { this });
        }

        /// <summary>
        /// Gets the RAG value for the algorithm to the current application
        /// </summary>
        public Rag Rag
        {
            get
            {
                // get data
                RetrieveData();

                return _rag;
            }

            internal set { _rag = value; }
        }

        /// <summary>
        /// Gets the customized Rag value from the algorithm
        /// </summary>
        public Ragu CustomizedRag
        {
            // Read from the algorithm itself, so this getter never calls the report.
            get { return Algorithm.CustomizedRag; }
        }

        /// <summary>
        /// Gets the after action RAG of the algorithm.
        /// </summary>
        /// <value>
        /// The rag status.
        /// </value>
        public Rag AfterActionRag
        {
            get
            {
                // With no action detail or no parent action, this falls back to Rag, which asks
                // the report for data first.
                if (Algorithm.ActionDetail == null || Algorithm.ActionDetail.ParentAction == null)
                    return Rag;

                return Algorithm.ActionDetail.ParentAction.RAG;
            }
        }

        private Rag _rag;
    }
}
