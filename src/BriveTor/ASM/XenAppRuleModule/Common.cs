/*
 * Supplies a fixed list of Remote Desktop Services API names (the WTS*, VirtualChannel* and
 * ProcessIdToSessionId functions) as one comma-separated string of quoted names, in the form an
 * SQL IN list takes. The class holds no state, and its single static method builds a fresh array
 * on every call.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
namespace BriveTor.ASM.XenAppRuleModule
{
    public class Common
    {
        public static string TSAwareAPICalls()
        {
            // Each of the 38 entries already carries its own single quotes, and none contains an
            // apostrophe, so no escaping is needed.
            string[] TSAwareAPICallArray = new string[] 
            {
                "'ProcessIdToSessionId'",
                "'VirtualChannelClose'",
                "'VirtualChannelEntry'",
                "'VirtualChannelInit'",
                "'VirtualChannelInitEvent'",
                "'VirtualChannelOpen'",
                "'VirtualChannelOpenEvent'",
                "'VirtualChannelWrite'",
                "'WTSCloseServer'",
                "'WTSConnectSession'",
                "'WTSDisconnectSession'",
                "'WTSEnumerateProcesses'",
                "'WTSEnumerateSessions'",
                "'WTSFreeMemory'",
                "'WTSGetActiveConsoleSessionId'",
                "'WTSLogoffSession'",
                "'WTSOpenServer'",
                "'WTSQuerySessionInformation'",
                "'WTSQueryUserConfig'",
                "'WTSQueryUserToken'",
                "'WTSRegisterSessionNotification'",
                "'WTSRegisterSessionNotificationEx'",
                "'WTSSendMessage'",
                "'WTSSetUserConfig'",
                "'WTSShutdownSystem'",
                "'WTSStartRemoteControlSession'",
                "'WTSStopRemoteControlSession'",
                "'WTSTerminateProcess'",
                "'WTSUnRegisterSessionNotification'",
                "'WTSUnRegisterSessionNotificationEx'",
                "'WTSVirtualChannelClose'",
                "'WTSVirtualChannelOpen'",
                "'WTSVirtualChannelPurgeInput'",
                "'WTSVirtualChannelPurgeOutput'",
                "'WTSVirtualChannelQuery'",
                "'WTSVirtualChannelRead'",
                "'WTSVirtualChannelWrite'",
                "'WTSWaitSystemEvent'"
            };
            // Join adds commas only between entries, giving
            // 'ProcessIdToSessionId','VirtualChannelClose',... with no trailing comma.
            return String.Join(",", TSAwareAPICallArray);
        }
    }
}
