using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Results series on an application
    /// </summary>
    public class ResultByApplicationCollection : IEnumerable<ApplicationAlgorithmResult>
    {
        private Dictionary<long, ApplicationAlgorithmResult> _apps = new Dictionary<long, ApplicationAlgorithmResult>();

        // Constructs row's
        internal ResultByApplicationCollection(ReportedAlgorithm parent)
        {
            // Must be set before the loop, because the Report property reads the report through
            // ParentAlgorithm.Container.
            ParentAlgorithm = parent;
            foreach (var a in parent.Container.Report.RequestedApplications)
            {
                // Fetches one result per requested application for the parent algorithm. Id.Value
                // throws for an application with no Id.
                _apps[a.Id.Value] = Report.GetReportedApplicationByAlgorithm(a, ParentAlgorithm.Algorithm);
            }
        }

        internal Report Report { get { return ParentAlgorithm.Container.Report; } }

        /// <summary>
        /// Gets the algorithms parent collection.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public ReportedAlgorithm ParentAlgorithm
        {
            get;
            private set;
        }


        public ApplicationAlgorithmResult this[int index]
        {
            get
            {
                // The index is a position in dictionary value order, and Skip makes each read
                // linear in the index. Entries added by the Application indexer also count toward
                // this range.
                if (index >= _apps.Values.Count || index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return _apps.Values.Skip(index).First();
            }
        }

        /// <summary>
        /// Gets the ApplicationAlgorithmResult for the given application, if available, and the algorithm results
        /// exist on the report.
        /// </summary>
        /// <param name="application"></param>
        /// <exception cref="System.ArgumentException"/>
        /// <exception cref="System.ArgumentNullException"/>
        /// <returns></returns>
        public ApplicationAlgorithmResult this[Application application]
        {
            get
            {
                if (application == null)
                    throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture,
                                            Properties.Resources.Error_ProcessingTaskRetrieval, application));
                
                if (!application.Id.HasValue)
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Entity_Has_No_Id, "Application"));

                ApplicationAlgorithmResult algResult;
                
                // A miss loads and caches the result, so the count and enumeration can grow after
                // construction. ReportedApplicationCollection throws in the same case.
                if (!_apps.TryGetValue(application.Id.Value, out algResult))
                {
                    // The result for this application/algorithm pair was not loaded
                    // with the collection, so load it now.

                    algResult = Report.GetReportedApplicationByAlgorithm(application, ParentAlgorithm.Algorithm);
                    _apps[application.Id.Value] = algResult;
                }

                return algResult;
            }
        }


    #region IEnumerable and IEnumerator members

    /// <summary>
    /// Gets an enumerator
    /// </summary>
    /// <returns>Returns column enumerator</returns>
    public IEnumerator<ApplicationAlgorithmResult> GetEnumerator()
    {
        return _apps.Values.GetEnumerator();
    }


    IEnumerator IEnumerable.GetEnumerator()
    {
        return _apps.Values.GetEnumerator();
    }

    #endregion

    }

}
