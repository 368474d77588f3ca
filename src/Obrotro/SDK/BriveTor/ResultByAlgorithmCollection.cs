/*
 * Holds one ApplicationAlgorithmResult per algorithm for a single reported application, keyed by
 * algorithm Id. The constructor asks the Report for a result for each requested algorithm. The
 * Algorithm indexer returns the stored result, or fetches one from the Report and stores it, so
 * the set can grow after construction. The string indexer first resolves an identifier to a
 * requested algorithm and then defers to the Algorithm indexer. Enumeration yields only the
 * results stored at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Collection of results from the algorithms.
    /// </summary>
    public class ResultByAlgorithmCollection : IEnumerable<ApplicationAlgorithmResult>
    {
        private Dictionary<long, ApplicationAlgorithmResult> _algs = new Dictionary<long, ApplicationAlgorithmResult>();

        internal ResultByAlgorithmCollection(ReportedApplication parent)
        {
            // This must be set first, because the Report property reads through it.
            Application = parent;
            foreach (var a in parent.Container.Report.RequestedAlgorithms)
            {
                _algs[a.Id.Value] = parent.Report.GetReportedApplicationByAlgorithm(parent.Application, a);
            }
        }

        internal Report Report
        {
            get { return Application.Report; }
        }

        /// <summary>
        /// Gets the results by algorithm using the identifier.
        /// </summary>
        /// <param name="algorithmIdentifier">The algorithm identifier.</param>
        /// <exception cref="System.ArgumentNullException"/>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        /// <returns></returns>
        public ApplicationAlgorithmResult this[string algorithmIdentifier]
        {
            get
            {
                if (algorithmIdentifier == null)
                    throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentNull, "algorithm"));

                // Only requested algorithms can be found by identifier, compared
                // case-insensitively; the first match wins.
                var alg = Report.RequestedAlgorithms.FirstOrDefault(val => val.Identifier.Equals(algorithmIdentifier, StringComparison.OrdinalIgnoreCase));

                // An unknown identifier throws here, whereas ReportedAlgorithmCollection's string
                // indexer returns null.
                if (alg == null)
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_MissingById, "algorithm", algorithmIdentifier));

                return this[alg];
            }
        }


        /// <summary>
        /// Gets the result row from using an algorithm
        /// </summary>
        /// <param name="algorithm"></param>
        /// <exception cref="System.ArgumentNullException"/>
        /// <exception cref="System.ArgumentException"/>
        /// <returns></returns>
        public ApplicationAlgorithmResult this[Algorithm algorithm]
        {
            get
            {
                if (algorithm == null)
                    throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentNull, "algorithm"));

                if (!algorithm.Id.HasValue)
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Entity_Has_No_Id, "Algorithm"));

                ApplicationAlgorithmResult algResult;

                // The Algorithm indexer also accepts algorithms that were not requested: a miss
                // fetches the result from the Report for this application and that algorithm.
                if (!_algs.TryGetValue(algorithm.Id.Value, out algResult))
                {
                    // The result for this algorithm was not loaded with the
                    // collection, so load it now.

                    algResult = Report.GetReportedApplicationByAlgorithm(Application.Application, algorithm);
                    // Caching the fetched result means repeated lookups reuse it and later
                    // enumerations include it.
                    _algs[algorithm.Id.Value] = algResult;
                }

                return algResult;
            }
        }


        /// <summary>
        /// This is the parent row, not the Application entity; Application.Application supplies the
        /// entity for fetches.
        /// </summary>
        public ReportedApplication Application
        {
            get;
            private set;
        }

        #region IEnumerable and IEnumerator members

        /// <summary>
        /// Gets an enumerator
        /// </summary>
        /// <returns>Returns column enumerator</returns>
        public IEnumerator<ApplicationAlgorithmResult> GetEnumerator()
        {
            return _algs.Values.GetEnumerator();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return _algs.Values.GetEnumerator();
        }

        #endregion
    }

}
