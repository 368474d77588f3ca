/*
 * Holds a pair of string identifiers, both null until assigned.
 */
namespace BriveTor.ASM.BusinessLogic
{
    public class AppAction
    {
        public string AppID { get; set; }
        public string ActionID { get; set; }

        public AppAction()
        {

        }
    }
}
