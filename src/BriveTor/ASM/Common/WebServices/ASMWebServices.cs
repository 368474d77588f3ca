/*
 * Holds public static HTTP settings: a 1000-connection limit, keep-alive off and protocol version
 * 1.0.
 */
using System;

namespace BriveTor.ASM.Common.WebServices
{
    public struct Settings
    {
        public static int MAXCONNECTIONS=1000;
        public static bool KEEPALIVE = false;
        public static System.Version PROTOCOLVERSION = System.Net.HttpVersion.Version10;
    }
}
