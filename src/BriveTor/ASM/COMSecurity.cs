/*
 * Sets process-wide COM security on Windows NT by calling CoInitializeSecurity with connect-level
 * authentication and impersonate-level impersonation. Any failure is wrapped in a new exception
 * that carries a hint about the Visual Studio hosting process. The parameterless Initialize passes
 * Single to the overload, and Uninitialize calls CoUninitialize directly.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace BriveTor.ASM
{
    public class COMSecurity
    {
        public enum APARTMENTTYPE
        {
            Multi = 0,
            Single = 1
        }
        /// <summary>
        /// Authentication and impersonation levels passed to CoInitializeSecurity: authenticate at
        /// connect time, and let servers impersonate the caller.
        /// </summary>
        const UInt32 RPC_C_AUTHN_LEVEL_CONNECT = 2;
        const UInt32 RPC_C_IMP_LEVEL_IMPERSONATE = 3;

        [DllImport("Ole32.dll", EntryPoint = "CoInitializeEx", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = false)]
        private static extern void CoInitializeEx(IntPtr pvReserved, UInt32 dwCoInit);

        const UInt32 COINIT_MULTITHREADED = 0x0;
        const UInt32 COINIT_APARTMENTTHREADED = 0x2;

        [DllImport("Ole32.dll", EntryPoint = "CoUninitialize", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        static extern void CoUninitialize();

        /// <summary>
        /// With PreserveSig false, a failing HRESULT is raised as an exception rather than
        /// returned; for example, CoInitializeSecurity fails if security was already set for the
        /// process, and Initialize catches that.
        /// </summary>
        [DllImport("Ole32.dll", EntryPoint = "CoInitializeSecurity", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = false)]
        static extern void CoInitializeSecurity(IntPtr pVoid, UInt32 cAuthSvc, IntPtr asAuthSvc, IntPtr pReserved1, UInt32 dwAuthnLevel, UInt32 dwImpLevel, IntPtr pAuthList, UInt32 dwCapabilities, IntPtr pReserved3);

        public static void Initialize()
        {
            Initialize(APARTMENTTYPE.Single);
            
        }
        public static void Initialize(APARTMENTTYPE threadType)
        {
            // COM security is Windows' own; elsewhere (Mono) there is none to set
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            try {
                // cAuthSvc -1: COM registers its authentication services, so callers must authenticate
                CoInitializeSecurity(IntPtr.Zero, UInt32.MaxValue, IntPtr.Zero, IntPtr.Zero, RPC_C_AUTHN_LEVEL_CONNECT, RPC_C_IMP_LEVEL_IMPERSONATE, IntPtr.Zero, 0, IntPtr.Zero);
            }
            catch (Exception e)
            {
                string diagnostics = string.Format("Unable to configure COM security settings.  If running inside of VisualStudio, disable the hosting process by unchecking Project Properties | Debug | ‘Enable the Visual Studio hosting process’.");
                // The original exception is kept as the inner exception so its HRESULT detail is
                // not lost.
                throw new Exception(diagnostics, e);
            }
            
        }

        public static void Uninitialize()
        {
            // Unlike Initialize, this has no platform check and runs on any OS.
            CoUninitialize();
        }

    }
}
