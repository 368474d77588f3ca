/*
 * Describes one report produced for a rule module, with value equality over four values: its type,
 * rule module identifier, title and page. The object Equals, the IEquatable Equals, both operators
 * and GetHashCode all compare or combine only those four values. Two instances whose ReportViews
 * lists differ still count as equal and hash alike. The copy constructor gives the new instance
 * its own list of new ReportRepresentative objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Common.Reporting
{
    public class CoreReportData : IEquatable<CoreReportData>
    {
        public ReportType Type { get; set; }

        public string RuleModuleIdentifier { get; set; } 

        public string ReportTitle { get; set; }

        public string ReportPage { get; set; }
        
        /// <summary>
        /// Starts as an empty list, so ReportViews is non-null after either value constructor; the
        /// setter can still replace it, including with null.
        /// </summary>
        private List<ReportRepresentative> _reportViews = new List<ReportRepresentative>();

        public List<ReportRepresentative> ReportViews
        {
            get { return _reportViews; }
            set { _reportViews = value; }
        }

        /// <summary>
        /// ReportTitle and ReportPage stay null here; null equals null in Equals and adds 0 to the
        /// hash.
        /// </summary>
        public CoreReportData(ReportType type, string ruleModuleIdentifier)
        {
            RuleModuleIdentifier = ruleModuleIdentifier;
            Type = type;
        }

        public CoreReportData(ReportType type, string ruleModuleIdentifier, string reportTitle, string reportPage)
        {
            RuleModuleIdentifier = ruleModuleIdentifier;
            Type = type;
            ReportTitle = reportTitle;
            ReportPage = reportPage;
        }

        public CoreReportData(CoreReportData reportData)
        {
            this.RuleModuleIdentifier = reportData.RuleModuleIdentifier;
            this.Type = reportData.Type;
            this.ReportTitle = reportData.ReportTitle;
            this.ReportPage = reportData.ReportPage;
            // Builds a new list of new ReportRepresentative objects from Url, Identifier and Name,
            // so adding to or removing from either list afterwards leaves the other unchanged; a
            // null ReportViews on the source throws here.
            this.ReportViews = reportData.ReportViews.Select(r=>new ReportRepresentative(r.Url,r.Identifier,r.Name)).ToList();
        }


        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The as cast also accepts subclasses of CoreReportData, which are then compared on
            // the same four values.
            CoreReportData theOtherReportData = obj as CoreReportData;

            if (theOtherReportData == null)
            {
                return false;
            }

            return (RuleModuleIdentifier == theOtherReportData.RuleModuleIdentifier 
                && Type == theOtherReportData.Type 
                && ReportTitle == theOtherReportData.ReportTitle 
                && ReportPage == theOtherReportData.ReportPage);
        }

        #region IEquatable Members

        /// <summary>
        /// IEquatable Method
        /// Checks if this CoreReportData and the other CoreReportData have the same ruleModuleIdentifier, ReportType, ReportTitle, ReportPage
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(CoreReportData other)
        {
            // This comparison runs the overloaded == operator, which returns before calling Equals
            // when either side is null, so there is no recursion.
            if (other == (CoreReportData)null)
            {
                return false;
            }

            return (this.RuleModuleIdentifier == other.RuleModuleIdentifier 
                && this.Type == other.Type 
                && this.ReportTitle == other.ReportTitle 
                && this.ReportPage == other.ReportPage);
        }


        #endregion

        #region Operators

        /// <summary>
        /// Checks if lhs CoreReportData has the same ruleModuleIdentifier, ReportType, ReportTitle, ReportPage as rhs CoreReportData
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==(CoreReportData lhs, CoreReportData rhs)
        {
            if (Object.ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            // Casting to object forces a reference comparison with null, so this check does not
            // call the operator itself again.
            if (((object)lhs == null) || ((object)rhs == null))
            {
                return false;
            }

            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Checks if lhs CoreReportData does not have the same ruleModuleIdentifier, ReportType, ReportTitle, ReportPage as rhs CoreReportData
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(CoreReportData a, CoreReportData b)
        {
            return !(a == b);
        }

        #endregion

        public override int GetHashCode()
        {
            // Overflow wraps silently in the unchecked block. The four values are the same ones
            // Equals compares, so equal instances get equal hashes. Changing any of them while the
            // instance is a key in a dictionary or hash set leaves it filed under the old hash.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Type.GetHashCode();
                hash = hash * 23 + (RuleModuleIdentifier != null ? RuleModuleIdentifier.GetHashCode() : 0);
                hash = hash * 23 + (ReportTitle != null ? ReportTitle.GetHashCode() : 0);
                hash = hash * 23 + (ReportPage != null ? ReportPage.GetHashCode() : 0);
                return hash;
            }
        }
    }
}
