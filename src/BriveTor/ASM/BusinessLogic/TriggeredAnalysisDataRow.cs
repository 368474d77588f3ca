/*
 * Holds one row returned by the affected-by-customisation query: the application, report (rule
 * module), rule group, rule, pre-image and post-image ids. Any of them may be null.
 */
namespace BriveTor.ASM.BusinessLogic
{
    public class TriggeredAnalysisDataRow
    {
        /// <summary>
        /// The null initialisers are always overwritten by the constructor; readonly keeps the
        /// values fixed after construction.
        /// </summary>
        readonly private int? _applicationID = (int?)null;
        readonly private int? _reportID  = (int?)null;
        readonly private int? _ruleGroupID = (int?)null;
        readonly private int? _ruleID = (int?)null;
        readonly private int? _preImageID = (int?)null;
        readonly private int? _postImageID = (int?)null;

        public TriggeredAnalysisDataRow(
            int? applicationID,
            int? reportID,
            int? ruleGroupID,
            int? ruleID,
            int? preImageID,
            int? postImageID)
        {
            _applicationID = applicationID;
            _reportID = reportID;
            _ruleGroupID = ruleGroupID;
            _ruleID = ruleID;
            _preImageID = preImageID;
            _postImageID = postImageID;
        }

        public int? ApplicationID
        {
            get { return _applicationID; }
        }

        public int? ReportID
        {
            get { return _reportID; }
        }

        public int? RuleGroupID
        {
            get { return _ruleGroupID; }
        }

        public int? RuleID
        {
            get { return _ruleID; }
        }

        /// <summary>
        /// When filled by TriggeredAnalysisDataProvider, the image ids are null where the query's
        /// image columns were empty, while the other four ids are always set.
        /// </summary>
        public int? PreImageID
        {
            get { return _preImageID; }
        }

        public int? PostImageID
        {
            get { return _postImageID; }
        }

    }
}
