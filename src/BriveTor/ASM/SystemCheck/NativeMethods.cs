/*
 * Declares interop shapes: two sequential structs for setting and data-source records, enums for
 * URL security zones and two feature values, and the COM interface for the system URL security
 * manager. Every interface method uses PreserveSig, so callers get the raw HRESULT back as an int
 * and must check it themselves instead of catching an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order when the struct is marshalled, so
    /// reordering them changes the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProdSetting
    {
        public int settingId;
        public string setting;
        public int columnMappingId;
        public int sourceTrustId;
        public string description;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DataSource
    {
        public int sourceId;
        public int sourceTypeId;
        public string name;
        public string source;
        public string publisher;
        public int trustId;
    }

    /// <summary>
    /// Zones 0 to 4 follow the numbers MapUrlToZone writes to pdwZone, so a returned uint can be
    /// cast straight to this enum. Invalid and its alias Undefined are both -1.
    /// </summary>
    public enum InternetZone
    {
        MyComputer = 0,
        LocalIntranet = 1,
        TrustedSites = 2,
        Internet = 3,
        RestrictedSites = 4,
        Invalid = -1,
        Undefined = Invalid // the configuration wizard's name
    }

    /// <summary>
    /// The alias members share the values of JavaScript and UnencryptedForms, so turning either
    /// value back into a name can yield either spelling.
    /// </summary>
    public enum IEFeature : int
    {
		JavaScript = 0x00001400,
		UnencryptedForms = 0x1601,
		// the configuration wizard's names
		JavaScriptPermissions = JavaScript,
		SubmitUnencrypted = UnencryptedForms
    }

    /// <summary>
    /// COM calls these methods by vtable slot after the IUnknown methods, so they must keep this
    /// exact order.
    /// </summary>
    [ComImport, Guid("79EAC9EE-BAF9-11CE-8C82-00AA004BA90B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInternetSecurityManager
    {
        [PreserveSig]
        int SetSecuritySite
        ([In] IntPtr pSite);

        [PreserveSig]
        int GetSecuritySite
        ([Out] IntPtr pSite);

        /// <summary>
        /// On success pdwZone holds the zone number, which maps onto InternetZone.
        /// </summary>
        [PreserveSig]
        int MapUrlToZone
        ([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
        out uint pdwZone,
        uint dwFlags);

        [PreserveSig]
        int GetSecurityId
        ([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
        [MarshalAs(UnmanagedType.LPArray)] byte[] pbSecurityId,
        ref uint pcbSecurityId,
        uint dwReserved);

        [PreserveSig]
        int ProcessUrlAction
        ([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
        uint dwAction,
        out byte pPolicy,
        uint cbPolicy,
        byte pContext,
        uint cbContext,
        uint dwFlags,
        uint dwReserved);

        [PreserveSig]
        int QueryCustomPolicy
        ([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
        ref Guid guidKey,
        ref byte ppPolicy,
        ref uint pcbPolicy,
        ref byte pContext,
        uint cbContext,
        uint dwReserved);

        [PreserveSig]
        int SetZoneMapping
        (uint dwZone,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszPattern,
        uint dwFlags);

        [PreserveSig]
        int GetZoneMappings
        (uint dwZone,
        out System.Runtime.InteropServices.ComTypes.IEnumString ppenumString,
        uint dwFlags);
    }
}
