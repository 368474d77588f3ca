/*
 * Wraps the Windows Authz API so callers can test a security identity against a security
 * descriptor. ResourceManager opens an Authz resource manager with auditing off, and
 * ContextFromSID turns a SID into a client context handed out as a Context. AddSids replaces that
 * context with a new one carrying extra enabled group SIDs. AccessCheck then evaluates a binary
 * security descriptor for the context and fills the caller's AccessReply. The two SafeHandle
 * subclasses free the native handles, and every native failure becomes a Win32ApiException
 * carrying the last Win32 error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// About AuthzInitializeResourceManager
    /// https://msdn.microsoft.com/en-us/library/dd376948.aspx
    /// </summary>
    public class AuthzResourceManagerHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true makes the SafeHandle own the handle, so ReleaseHandle runs when it is
        /// disposed or finalized, and zero or -1 count as no handle.
        /// </summary>
        public AuthzResourceManagerHandle() : base(true)
        {
        }

        [System.Runtime.ConstrainedExecution.ReliabilityContract(
            System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState,
            System.Runtime.ConstrainedExecution.Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // The SafeHandle base calls this at most once, and only for a handle that is neither
            // zero nor -1, passing the raw handle field to the native free.
            return (native.AuthzFreeResourceManager(handle) == 0);
        }
    }

    /// <summary>
    /// About AuthzInitializeContextFromSid
    /// https://msdn.microsoft.com/en-us/library/dd375734.aspx
    /// </summary>
    public class AuthzContextHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public AuthzContextHandle() : base(true)
        {
        }

        [System.Runtime.ConstrainedExecution.ReliabilityContract(
            System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState,
            System.Runtime.ConstrainedExecution.Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Same contract as the resource manager handle: the base class invokes this once for a
            // valid, owned context handle.
            return (native.AuthzFreeContext(handle) == 0);
        }
    }

    /// <summary>
    /// All DLL metods are in one class. 
    /// </summary>
    class native
    {
        // https://msdn.microsoft.com/en-us/library/dd376948.aspx
        [DllImport("Authz.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern UInt32 AuthzInitializeResourceManager(
            UInt32 flags,
            IntPtr pfnAccessCheck,
            IntPtr pfnComputeDynamicGroups,
            IntPtr pfnFreeDynamicGroups,
            IntPtr ResourceManagerName,
            out AuthzResourceManagerHandle pAuthzResourceManager);

        /// <summary>
        /// Takes a raw IntPtr rather than the handle type because ReleaseHandle only has the bare
        /// handle field to pass.
        /// </summary>
        [DllImport("Authz.dll", SetLastError = true)]
        public static extern UInt32 AuthzFreeResourceManager(IntPtr AuthzResourceManager);



        // https://msdn.microsoft.com/en-us/library/dd375735.aspx
        [DllImport("Authz.dll", SetLastError = true)]
        public static extern UInt32 AuthzInitializeContextFromSid(
            UInt32 Flags,
            Byte[] UserSid,
            AuthzResourceManagerHandle hAuthzResourceManager,
            IntPtr pExpirationTime,
            Int64 Identifier,
            IntPtr DynamicGroupArgs,
            out AuthzContextHandle pAuthzClientContext);

        // https://msdn.microsoft.com/en-us/library/dd375136.aspx
        [DllImport("Authz.dll", SetLastError = true)]
        public static extern UInt32 AuthzAddSidsToContext(
            AuthzContextHandle OrigClientContext,
            IntPtr Sids,
            UInt32 SidCount,
            IntPtr RestrictedSids,
            UInt32 RestrictedSidCount,
            out AuthzContextHandle pNewClientContext);   

        [DllImport("Authz.dll", SetLastError = true)]
        public static extern UInt32 AuthzFreeContext(IntPtr AuthzClientContext);



        // https://msdn.microsoft.com/en-us/library/dd374848.aspx
        [DllImport("Authz.dll", SetLastError = true)]
        public static extern UInt32 AuthzAccessCheck(
            UInt32 flags,
            AuthzContextHandle AuthzClientContext,
            ref AccessRequest pRequest,
            IntPtr AuditInfo,
            Byte[] pSecurityDescriptor,
            IntPtr OptionalSecurityDescriptorArray,
            UInt32 OptionalSecurityDescriptorCount,
            [In, Out] ref AccessReply pReply,
            IntPtr pAuthzHandle);
    }

    /// <summary>
    /// Owns exactly one Authz client context in _h, and all calls go through it. AddSids swaps in a
    /// new handle, so code must not keep the old one.
    /// </summary>
    public class Context : IDisposable
    {
        AuthzContextHandle _h;

        /// <summary>
        /// Initializes context from existing AuthzContextHandle.
        /// </summary>
        /// <param name="h">AuthzContextHandle to initialize from</param>
        public Context(AuthzContextHandle h)
        {
            _h = h;
        }

        public bool Initialize(AuthzContextHandle h)
        {
            // Releases any handle already held before taking ownership of h. The result is always
            // true.
            Dispose();
            _h = h;
            return true;
        }
        public void Dispose()
        {
            // The check lets Dispose run on a Context that was built with a null handle.
            if (_h != null)
                _h.Dispose();
        }

        public void AddSids(System.Security.Principal.SecurityIdentifier[] sids)
        {
            // There is one SidAndAttributes entry per SID, so a null array throws here and an
            // empty array gives a count of zero.
            SidAndAttributes[] aa = new SidAndAttributes[sids.GetLength(0)];

            // Every SID byte buffer stays pinned, so the addresses stored in the entries stay put
            // while native code reads them.
            List<PinnedObject> po = new List<PinnedObject>();

            for (int i = 0; i < sids.GetLength(0); i++)
            {
                byte[] s = new byte[sids[i].BinaryLength];
                sids[i].GetBinaryForm(s, 0);
                PinnedObject p = new PinnedObject(s);
                po.Add(p);

                // Sid holds a raw pointer into the pinned buffer. GroupEnabled marks each SID as
                // an enabled group, so it takes part in access checks.
                aa[i].Sid = p.Address;
                aa[i].Attributes = SidAttributes.GroupEnabled;
            }

            // Pin SidAndAttribute array
            PinnedObject p_aa = new PinnedObject(aa);

            AuthzContextHandle new_sh;
            // No restricted SIDs are passed. Authz builds a new context in new_sh and leaves the
            // original untouched.
            UInt32 ret = native.AuthzAddSidsToContext(
                _h,
                p_aa.Address,
                (UInt32)(aa.GetLength(0)),
                IntPtr.Zero,
                0,
                out new_sh);
            // A zero return means failure. SetLastError = true on the import keeps the error code
            // available to GetLastWin32Error right after the call.
            if (ret == 0)
                throw new Win32ApiException("AuthzContext.AddSids", "AuthzAddSidsToContext", Marshal.GetLastWin32Error());

            // The old handle is released only after success, so a failed call leaves _h holding
            // the original context.
            _h.Dispose();
            _h = new_sh;
        }

        // returns true on success, throws otherwise
        public bool AccessCheck(
            byte[] security_descriptor,
            ref AccessRequest request,
            ref AccessReply reply)
        {
            // No audit info, extra descriptors or cached handle are used. The outcome is written
            // into reply.
            UInt32 ret = native.AuthzAccessCheck(
                0, // ignored
                _h,
                ref request,
                IntPtr.Zero, // ignored
                security_descriptor, // Byte[] pSecurityDescriptor,
                IntPtr.Zero, // OptionalSecurityDescriptorArray
                0, // OptionalSecurityDescriptorCount
                ref reply,
                IntPtr.Zero // pAuthzHandle
                );
            // The method never returns false, because any failure throws.
            if (ret == 0)
                throw new Win32ApiException("AuthzContext.AccessCheck", "AuthzAccessCheck", Marshal.GetLastWin32Error());
            return true;
        }


        public bool AccessCheck(
            System.Security.AccessControl.RawSecurityDescriptor  sd,
            ref AccessRequest request,
            ref AccessReply reply)
        {
            // A null descriptor returns false without a native call, unlike the byte overload,
            // which throws on failure.
            if (sd == null)
                return false;
            // GetBinaryForm writes the self-relative binary layout, and the byte overload passes
            // that straight to AuthzAccessCheck.
            Byte[] sdb = new Byte[sd.BinaryLength];
            sd.GetBinaryForm(sdb, 0);
            return AccessCheck(sdb, ref request, ref reply);
        }
        

    }

    public class ResourceManager : IDisposable
    {
        AuthzResourceManagerHandle _h = null;

        public ResourceManager()
        {
            // Null callback pointers leave the access check and group computation to Authz itself,
            // and the manager gets no name.
            UInt32 ret = native.AuthzInitializeResourceManager(
                1, // flags (AUTHZ_RM_FLAG_NO_AUDIT = 1), 
                IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                out _h);
            // Throwing here means a constructed ResourceManager always holds a handle from a
            // successful call.
            if (ret == 0)
                throw new Win32ApiException("AuthzResourceManager.AuthzResourceManager", "AuthzInitializeResourceManager", Marshal.GetLastWin32Error());
        }
        /// <summary>
        /// The finalizer goes through Dispose, which disposes the handle only if one was set.
        /// </summary>
        ~ResourceManager()
        {
            Dispose();
        }
        public void Dispose()
        {
            if (_h != null)
                _h.Dispose();
        }

        public Context ContextFromSID(ContextFlags flags, byte[] sid)
        {
            AuthzContextHandle ch;
            // There is no expiration time, the identifier is zero and no dynamic group arguments
            // are passed. The ContextFlags value is cast straight to the native flags.
            UInt32 ret = native.AuthzInitializeContextFromSid(
                (UInt32)flags,
                sid,
                _h,
                IntPtr.Zero,
                0,
                IntPtr.Zero,
                out ch);
            if (ret == 0)
                throw new Win32ApiException("AuthzContext.ContextFromSID", "AuthzInitializeContextFromSid", Marshal.GetLastWin32Error());
            // The caller owns the returned Context and must dispose it to free the native context.
            return new Context(ch);
        }
        public Context ContextFromSID(ContextFlags flags, System.Security.Principal.SecurityIdentifier sid)
        {
            // Serializes the SecurityIdentifier into a buffer of exactly BinaryLength bytes and
            // reuses the byte overload.
            byte[] b = new byte[sid.BinaryLength];
            sid.GetBinaryForm(b, 0);
            return ContextFromSID(flags, b);
        }
    }


}
