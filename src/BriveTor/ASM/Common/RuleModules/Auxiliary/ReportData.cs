using System.Collections;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.RuleModules.Auxiliary
{
    /// <summary>
    /// The data a rule gathers for its report, by application: each application's items become the microcells of its cell.
    /// </summary>
    public class ReportData<T> : IEnumerable<ReportData<T>.ApplicationData>
    {
        public class ApplicationData
        {
            public int ApplicationId { get; private set; }
            public List<T> Data { get; private set; }

            public ApplicationData(int applicationId)
            {
                ApplicationId = applicationId;
                Data = new List<T>();
            }
        }

        /// <summary>
        /// Sorted by application id, so enumeration yields applications in ascending id order
        /// whatever order their data was added in.
        /// </summary>
        private readonly SortedDictionary<int, ApplicationData> _applications = new SortedDictionary<int, ApplicationData>();

        public void AddDataForApplication(int applicationId, T data)
        {
            GetApplication(applicationId).Data.Add(data);
        }

        /// <summary>
        /// An empty sequence still creates the application's entry, so it is enumerated with no
        /// items.
        /// </summary>
        public void AddDataForApplication(int applicationId, IEnumerable<T> data)
        {
            GetApplication(applicationId).Data.AddRange(data);
        }

        /// <summary>
        /// Creates the entry on first use; an application exists here only once something was added
        /// for it.
        /// </summary>
        private ApplicationData GetApplication(int applicationId)
        {
            ApplicationData application;
            if (!_applications.TryGetValue(applicationId, out application))
            {
                application = new ApplicationData(applicationId);
                _applications.Add(applicationId, application);
            }
            return application;
        }

        public IEnumerator<ApplicationData> GetEnumerator()
        {
            return _applications.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
