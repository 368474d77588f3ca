/*
 * Breaks a report down by algorithm: the constructor builds one ReportedAlgorithm for each of the
 * report's requested algorithms, keyed by the algorithm's numeric Id, and each of those builds its
 * own per-application results as it is created. Callers look an entry up by Algorithm (an Id
 * lookup) or by identifier string (a case-insensitive scan). Enumeration yields the entries in
 * dictionary order. Nothing adds entries after construction, so only requested algorithms can be
 * found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Defines a report broken down by algorithm.
    /// </summary>
    public class ReportedAlgorithmCollection : IEnumerable<ReportedAlgorithm>
    {
        internal Report Report { get; set; }
        private Dictionary<long, ReportedAlgorithm> _algs = new Dictionary<long, ReportedAlgorithm>();

         internal ReportedAlgorithmCollection(Report report)
        {
            Report = report;
            foreach (Algorithm a in Report.RequestedAlgorithms)
            {
                // Assigning through the indexer means a repeated Id replaces the earlier entry
                // instead of throwing. Id.Value throws if a requested algorithm has no Id.
                _algs[a.Id.Value] = new ReportedAlgorithm(this, a);            }
        }

        /// <summary>
        /// Gets the ReportedApplication collection for the algorithm specified in the report
        /// </summary>
        /// <param name="algorithmIdentifier"></param>
        /// <exception cref="System.ArgumentNullException"/>
        /// <returns></returns>
        public ReportedAlgorithm this[string algorithmIdentifier]
        {
            get
            {
                // check not null
                if (algorithmIdentifier == null)
                { throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentNull, "algorithmIdentifier")); }

                // Get the specific algorithm result
                var results = _algs.Where(alg => alg.Value.Algorithm.Identifier.Equals(algorithmIdentifier, StringComparison.OrdinalIgnoreCase));

                // Not found returns null, unlike the Algorithm indexer, which throws. The scan
                // checks every entry, so identifiers "Abc" and "ABC" both match the same
                // algorithm, and the first match in dictionary order wins.
                if (!results.Any())
                {
                    // Not found
                    return null;
                }
                else
                {
                    // return the specific algorithm
                    return results.First().Value;
                }
            }
        }


        /// <summary>
        /// Gets by algorithm ReportedApplication
        /// </summary>
        /// <param name="algorithm"></param>
        /// <exception cref="System.ArgumentNullException"/>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        /// <returns></returns>
        public ReportedAlgorithm this[Algorithm algorithm]
        {
            get
            {
                if (algorithm == null) { throw new ArgumentNullException("algorithm"); }
                if (!algorithm.Id.HasValue) { throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Entity_Has_No_Id, "algorithm")); }


                var id = algorithm.Id.Value;
                ReportedAlgorithm rep;

                // An algorithm that has an Id but was not requested for this report throws
                // ArgumentOutOfRangeException rather than returning null.
                if (!_algs.TryGetValue(id, out rep))
                {
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Report_AlgorithmNotSpecifiedForReport, "algorithm"));
                }

                return rep;
            }
        }


        #region IEnumerable and IEnumerator members

        /// <summary>
        /// Gets an enumerator
        /// </summary>
        /// <returns>Returns column enumerator</returns>
        public IEnumerator<ReportedAlgorithm> GetEnumerator()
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
