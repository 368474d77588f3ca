/*
 * Links one application, by AppSID, to one rule identifier; ActionInfoPack.AppsXRules holds lists
 * of these.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
public class AppRule
    {
        public AppRule()
        {
        }

		/// <summary>
		/// Internal, so only this assembly can build a fully set link in one call.
		/// </summary>
		internal AppRule(int app_sid, string rule_identifier)
        {
            _app_sid = app_sid;
            _rule_identifier = rule_identifier;
        }

        /// <summary>
        /// Starts at int.MaxValue rather than 0, like DefaultEntityBase.Id.
        /// </summary>
        private int _app_sid = int.MaxValue;

        public int AppSID
        {
            get { return _app_sid; }
            set { _app_sid = value; }
        }
        
        private string _rule_identifier;

        public string RuleIdentifier
        {
            get { return _rule_identifier; }
            set { _rule_identifier = value; }
        }
    }
}
