/*
 * Holds the WebKit module's name as a constant whose value matches its identifier.
 */
namespace BriveTor.ASM.Common.RMA.ASM_WebKitModule
{
    public class RuleModuleNames
    {
        public const string WebKitModule = "WebKitModule";
    }
}
