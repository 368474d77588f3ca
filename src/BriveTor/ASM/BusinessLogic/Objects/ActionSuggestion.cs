/*
 * An ActionChoice subtype for suggested actions; its four-argument constructor passes the rule,
 * action and sub-action identifiers on to ActionChoice.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
public class ActionSuggestion : ActionChoice
    {
		public ActionSuggestion() { }
        public ActionSuggestion(string rule_identifier, string action_identifier, string sub_action_identifier, bool favourite)
			: base(rule_identifier, action_identifier, sub_action_identifier)
        {
			
        }      
    }
     
}
