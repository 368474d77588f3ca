/*
 * Holds process-wide spider controls: a cancel flag and unsignalled auto-reset events for page
 * capture, skipping a site, cancelling and going automatic, where only CapturePage carries an
 * IntPtr payload.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Threading;

namespace DirectedSpider
{
    [Synchronization(true)]
    public static class SpiderCommands
    {
        public static bool CancelFlag;
        public static AutoResetEvent<IntPtr> CapturePage = new AutoResetEvent<IntPtr>(false);

        public static AutoResetEvent SkipSite
            = new AutoResetEvent(false);

        public static AutoResetEvent Cancel
            = new AutoResetEvent(false);

        public static AutoResetEvent GoAutomatic
            = new AutoResetEvent(false);
    }
}
