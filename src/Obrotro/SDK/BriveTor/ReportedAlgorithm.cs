using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Defines a result of an algorithm over each application in the report.
    /// </summary>
    public class ReportedAlgorithm
    {

        /// <summary>
        /// The results collection is created after Container and Algorithm are set, because its
        /// constructor reads the report through Container and the algorithm from this object.
        /// </summary>
        internal ReportedAlgorithm(ReportedAlgorithmCollection container, Algorithm algorithm)
        {
            Container = container;
            Algorithm = algorithm;
            ResultsByApplication = new ResultByApplicationCollection(this);
        }

        /// <summary>
        /// Returns a string representation of the current row.
        /// </summary>
        /// <returns>returns the name of the algorithm</returns>
        public override string ToString()
        {
            return Algorithm.ToString();
        }

        internal ReportedAlgorithmCollection Container { get; private set; }

        /// <summary>
        /// Gets all results for this algorithm accross each application.
        /// </summary>
        public ResultByApplicationCollection ResultsByApplication { get; private set; }

        /// <summary>
        /// Algorithm of this collectin
        /// </summary>
        public Algorithm Algorithm { get; private set; }
    }
} 
