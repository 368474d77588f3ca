/*
 * Breaks a report down by application: the constructor creates one ReportedApplication for each of
 * the report's requested applications, keyed by numeric Id, and each one builds its per-algorithm
 * results as it is constructed. Lookup by Application goes through its Id; lookup by position
 * walks the dictionary's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// A report, broken down by application.
    /// </summary>
    public class ReportedApplicationCollection : IEnumerable<ReportedApplication>
    {
        private Dictionary<long, ReportedApplication> _apps = new Dictionary<long, ReportedApplication>();

        internal ReportedApplicationCollection(Report report)
        {
            Report = report;
            foreach (var a in Report.RequestedApplications)
            {
                // A repeated Id overwrites the earlier entry; an application without an Id makes
                // Id.Value throw.
                _apps[a.Id.Value] = new ReportedApplication(this, a);
            }
        }

        internal Report Report { get; set; }

        public ReportedApplication this[int index]
        {
            get
            {
                // The range check keeps First() from running on an empty sequence; with no
                // applications, every index throws.
                if (index >= _apps.Values.Count || index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // Positional access re-enumerates the values, so index 2 skips the first two
                // entries in dictionary order, and the cost grows with the index.
                return _apps.Values.Skip(index).First();
            }
        }

        /// <summary>
        /// Gets the ReportedApplication information for the given application
        /// </summary>
        /// <param name="application"></param>
        /// <exception cref="System.ArgumentException"/>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        /// <returns></returns>
        public ReportedApplication this[Application application]
        {
            get
            {
                // A null or Id-less application throws ArgumentException, not
                // ArgumentNullException.
                if (application == null) { throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ArgumentNull, "application")); }
                if (!application.Id.HasValue) { throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Entity_Has_No_Id, "application")); }

                var id = application.Id.Value;
                ReportedApplication rep;
                // An application that was not requested for this report throws
                // ArgumentOutOfRangeException.
                if (!_apps.TryGetValue(id, out rep))
                {
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_Report_ApplicationNotSpecifiedForReport, "algorithm"));
                }

                return rep;
            }
        }



        #region IEnumerable and IEnumerator members

        /// <summary>
        /// Gets an enumerator
        /// </summary>
        /// <returns>Returns application enumerator</returns>
        public IEnumerator<ReportedApplication> GetEnumerator()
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
