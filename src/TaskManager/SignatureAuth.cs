/*
 * Decides whether a PE file is signed with one of three known public keys and also passes the
 * system Authenticode trust check. verify_signature opens the file's embedded PKCS#7 message with
 * CryptQueryObject and reads the first signer's issuer and serial number. It finds that signer's
 * certificate in the message's own store and compares the base64 of its public key with three
 * hard-coded values. Only after a match does verify_trust run WinVerifyTrust. Each failed step
 * returns false rather than throwing, and a finally block releases the native handles and
 * unmanaged buffers however the method exits.
 */
using System;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;

namespace TaskManager
{
	/// <summary>
	/// This class provides the capability to validate Authenticode
	/// signatures in PE files (i.e.- DLL's and EXE's).
	/// </summary>
	class SignatureAuth
	{
		#region Helper Structures

		/// <summary>
		/// Declared as classes so that Marshal.PtrToStructure(IntPtr, object), which needs a
		/// reference type, can fill an existing instance. Field order must match the native layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class CERT_CONTEXT
		{
			internal uint dwCertEncodingType;
			internal IntPtr pbCertEncoded;
			internal uint cbCertEncoded;
			internal IntPtr pCertInfo;
			internal IntPtr hCertStore;
		}

		/// <summary>
		/// Only Issuer and SerialNumber are set for the search. When read back from a found
		/// certificate, the order and size of the earlier fields, including both FILETIMEs, decide
		/// where SubjectPublicKeyInfo is read from.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class CERT_INFO
		{
			internal uint Version;
			internal CRYPT_INTEGER_BLOB SerialNumber;
			internal CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
			internal CERT_NAME_BLOB Issuer;
			internal System.Runtime.InteropServices.ComTypes.FILETIME NotBefore;
			internal System.Runtime.InteropServices.ComTypes.FILETIME NotAfter;
			internal CERT_NAME_BLOB Subject;
			internal CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
			internal CRYPT_BIT_BLOB IssuerUniqueId;
			internal CRYPT_BIT_BLOB SubjectUniqueId;
			internal uint ExtensionCount;
			internal IntPtr ExtensionPtr;
		}

		/// <summary>
		/// Filled from the buffer returned by the second CryptMsgGetParam call. Only Issuer and
		/// SerialNumber are used from it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class CMSG_SIGNER_INFO
		{
			internal uint dwVersion;
			internal CERT_NAME_BLOB Issuer;
			internal CRYPT_INTEGER_BLOB SerialNumber;
			internal CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
			internal CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
			internal CRYPT_DATA_BLOB EncryptedHash;
			internal CRYPT_ATTRIBUTES AuthAttrs;
			internal CRYPT_ATTRIBUTES UnauthAttrs;
		} // class CMSG_SIGNER_INFO

		#endregion // Helper Structures

		internal static class Constants
		{
			#region dwAddDisposition constants
			internal const uint CERT_STORE_ADD_NEW = 1;
			internal const uint CERT_STORE_ADD_USE_EXISTING = 2;
			internal const uint CERT_STORE_ADD_REPLACE_EXISTING = 3;
			internal const uint CERT_STORE_ADD_ALWAYS = 4;
			internal const uint CERT_STORE_ADD_REPLACE_EXISTING_INHERIT_PROPERTIES = 5;
			internal const uint CERT_STORE_ADD_NEWER = 6;
			internal const uint CERT_STORE_ADD_NEWER_INHERIT_PROPERTIES = 7;
			#endregion

			#region dwExpectedContentTypeFlags constants
			/// <summary>
			/// Any type of certificate.
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_CERT = 1;
			/// <summary>
			/// Certificate trust list(s).
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_CTL = 2;
			/// <summary>
			/// Certificate revocation list(s).
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_CRL = 3;
			/// <summary>
			/// PKCS #7 signed data that can be or is embedded.
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED = 10;
			#endregion

			#region dwObjectType constants
			/// <summary>
			/// Object is a File.
			/// </summary>
			internal const uint CERT_QUERY_OBJECT_FILE = 1;
			#endregion

			#region dwExpectedFormatTypeFlags constants
			/// <summary>
			/// Binary DER encoded PKCS #7 signed data.
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_BINARY = 1;
			/// <summary>
			/// Base64 encoded PKCS #7 signed data.
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_BASE64_ENCODED = 2;
			/// <summary>
			/// The object has 04 <ascii-hex encoded ASN.1>
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_ASN_ASCII_HEX_ENCODED = 3;
			#endregion

			#region dwExpectedContentTypeFlags flags
			/// <summary>
			/// Certificate revocation list(s).
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_FLAG_CRL = (1 << (int)CERT_QUERY_CONTENT_CRL);
			/// <summary>
			/// Certificate trust list(s).
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_FLAG_CTL = (1 << (int)CERT_QUERY_CONTENT_CTL);
			/// <summary>
			/// Signed data that can be or is embedded
			/// </summary>
			internal const uint CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED = (1 << (int)CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED);
			#endregion

			#region dwExpectedFormatTypeFlags flags
			/// <summary>
			/// Binary DER encoded PKCS #7 signed data.
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_FLAG_BINARY = (1 << (int)CERT_QUERY_FORMAT_BINARY);
			/// <summary>
			/// Base64 encoded PKCS #7 signed data.
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_FLAG_BASE64_ENCODED = (1 << (int)CERT_QUERY_FORMAT_BASE64_ENCODED);
			/// <summary>
			/// The object has 04 ascii-hex encoded ASN.1
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_FLAG_ASN_ASCII_HEX_ENCODED = (1 << (int)CERT_QUERY_FORMAT_ASN_ASCII_HEX_ENCODED);
			/// <summary>
			/// Combines the three format bits: 2 | 4 | 8 = 14.
			/// </summary>
			internal const uint CERT_QUERY_FORMAT_FLAG_ALL =
				(CERT_QUERY_FORMAT_FLAG_BINARY | CERT_QUERY_FORMAT_FLAG_BASE64_ENCODED | CERT_QUERY_FORMAT_FLAG_ASN_ASCII_HEX_ENCODED);
			#endregion

			internal const uint CMSG_SIGNER_INFO_PARAM = 6;
			internal const uint CRYPT_ASN_ENCODING = 0x00000001;
			internal const uint CRYPT_NDR_ENCODING = 0x00000002;
			internal const uint X509_ASN_ENCODING = 0x00000001;
			internal const uint X509_NDR_ENCODING = 0x00000002;
			internal const uint PKCS_7_ASN_ENCODING = 0x00010000;
			internal const uint PKCS_7_NDR_ENCODING = 0x00020000;
			internal const uint CERT_COMPARE_SHIFT = 16;
			internal const uint CERT_COMPARE_SUBJECT_CERT = 11;
			/// <summary>
			/// 11 shifted left by 16 gives 0xB0000 (720896). This is the find type used to look up
			/// the signer's certificate by issuer and serial number.
			/// </summary>
			internal const uint CERT_FIND_SUBJECT_CERT = (CERT_COMPARE_SUBJECT_CERT << (int)CERT_COMPARE_SHIFT);
		}

		internal static class CryptoAPI
		{
			/// <summary>
			/// Output parameters are raw IntPtrs, so callers pass the addresses of their own
			/// locals. SetLastError lets Marshal.GetLastWin32Error read the failure code
			/// afterwards.
			/// </summary>
			[DllImport("CRYPT32.dll", SetLastError = true, CharSet = CharSet.Auto)]
			internal static extern bool CryptQueryObject(
				[In] uint dwObjectType,
				[In] IntPtr pvObject,
				[In] uint dwExpectedContentTypeFlags,
				[In] uint dwExpectedFormatTypeFlags,
				[In] uint dwFlags,
				[Out] IntPtr pdwMsgAndCertEncodingType,
				[Out] IntPtr pdwContentType,
				[Out] IntPtr pdwFormatType,
				[In, Out] IntPtr phCertStore,
				[In, Out] IntPtr phMsg,
				[In, Out] IntPtr ppvContext);

			[DllImport("CRYPT32.dll", SetLastError = true)]
			internal static extern bool CryptMsgGetParam(
				[In]  IntPtr crypt_msg,
				[In]  uint param_type,
				[In]  uint index,
				[Out] IntPtr data,
				[Out] IntPtr size);

			[DllImport("CRYPT32.dll", SetLastError = true)]
			internal static extern bool CryptMsgClose(
				[In] IntPtr crypt_msg);

			[DllImport("CRYPT32.dll", SetLastError = true)]
			internal static extern bool CertCloseStore(
				[In] IntPtr hCertStore,
				[In] uint dwFlags);

			[DllImport("CRYPT32.dll", SetLastError = true)]
			internal extern static IntPtr CertFindCertificateInStore(
				IntPtr hCertStore, 
				uint dwCertEncodingType, 
				uint dwFindFlags, 
				uint dwFindType, 
				IntPtr pvFindPara, 
				IntPtr pPrevCertContext);

			[DllImport("CRYPT32.dll", CharSet = CharSet.Auto)]
			internal static extern bool CertFreeCertificateContext(
				[In] IntPtr pCertContext);

			/// <summary>
			/// Returns a pointer-sized status; verify_trust treats zero as success.
			/// </summary>
			[DllImport("WINTRUST.dll", CharSet = CharSet.Auto)]
			internal static extern IntPtr WinVerifyTrust(IntPtr hwnd, IntPtr pgActionID, IntPtr dwFindFlags);
		} // class CryptoAPI

		#region Helper Structures

		[StructLayout(LayoutKind.Sequential)]
		struct CERT_ID
		{
			internal uint dwIdChoice;
			internal CERT_NAME_BLOB blob1;
			internal CRYPT_INTEGER_BLOB blob2;
		} // struct CERT_ID

		[StructLayout(LayoutKind.Sequential)]
		struct CERT_NAME_BLOB
		{
			internal uint ByteCount;
			internal IntPtr Data;
		} // struct CERT_NAME_BLOB

		[StructLayout(LayoutKind.Sequential)]
		struct CERT_PUBLIC_KEY_INFO
		{
			internal CRYPT_ALGORITHM_IDENTIFIER Algorithm;
			internal CRYPT_BIT_BLOB PublicKey;
		} // struct CERT_PUBLIC_KEY_INFO
		
		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_ALGORITHM_IDENTIFIER
		{
			internal IntPtr pszObjId;
			internal CRYPT_OBJID_BLOB Parameters;
		} // struct CRYPT_ALGORITHM_IDENTIFIER

		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_ATTRIBUTE
		{
			internal IntPtr pszObjId;
			internal uint cValue;
			internal IntPtr rgValue;
		} // struct CRYPT_ATTRIBUTE

		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_ATTRIBUTES
		{
			internal uint cAttr;
			internal IntPtr rgAttr;
		} // struct CRYPT_ATTRIBUTES

		/// <summary>
		/// Unlike the other blobs, this one has cUnusedBits after the pointer. verify_signature
		/// copies cbData bytes from pbData as the raw public key.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_BIT_BLOB
		{
			internal uint cbData;
			internal IntPtr pbData;
			internal uint cUnusedBits;
		} // struct CRYPT_BIT_BLOB

		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_DATA_BLOB
		{
			internal uint ByteCount;
			internal IntPtr Data;
		} // struct CRYPT_DATA_BLOB

		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_INTEGER_BLOB
		{
			internal uint ByteCount;
			internal IntPtr Data;
		} // struct CRYPT_INTEGER_BLOB

		[StructLayout(LayoutKind.Sequential)]
		struct CRYPT_OBJID_BLOB
		{
			internal uint ByteCount;
			internal IntPtr Data;
		} // struct CRYPT_OBJID_BLOB

		[StructLayout(LayoutKind.Sequential)]
		struct WINTRUST_FILE_INFO
		{
			internal uint cbStruct;
			internal IntPtr pcwszFilePath;
			internal IntPtr hFile;
			internal IntPtr pgKnownSubject;
		} // struct WINTRUST_FILE_INFO

		[StructLayout(LayoutKind.Sequential)]
		struct WINTRUST_DATA
		{
			internal uint cbStruct;
			internal IntPtr pPolicyCallbackData;
			internal IntPtr pSIPClientData;
			internal uint dwUIChoice;
			internal uint fdwRevocationChecks;
			internal uint dwUnionChoice;
			internal IntPtr pFile;
			internal uint dwStateAction;
			internal IntPtr hWVTStateData;
			internal IntPtr pwszURLReference;
			internal uint dwProvFlags;
			internal uint dwUIContext;
		} // struct WINTRUST_DATA

		#endregion // Helper Structures

		/// <summary>
		/// Runs the generic Authenticode verify action with no UI and no revocation checking. The
		/// structs and the Guid are stack locals, so taking their addresses with &amp; needs no
		/// pinning for the duration of the call. Only a zero status counts as success.
		/// </summary>
		private static unsafe bool verify_trust(IntPtr file_name_ptr)
		{
			WINTRUST_FILE_INFO file_info = new WINTRUST_FILE_INFO();
			file_info.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
			file_info.pcwszFilePath = file_name_ptr;

			WINTRUST_DATA trust_data = new WINTRUST_DATA();
			trust_data.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
			trust_data.dwUIChoice = 2; // WTD_UI_NONE
			trust_data.fdwRevocationChecks = 0; // WTD_REVOKE_NONE
			trust_data.dwUnionChoice = 1; // WTD_CHOICE_FILE
			trust_data.pFile = new IntPtr(&file_info);

			// WINTRUST_ACTION_GENERIC_VERIFY_V2
			Guid action = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
			IntPtr result = CryptoAPI.WinVerifyTrust(IntPtr.Zero, new IntPtr(&action), new IntPtr(&trust_data));
			// Only the low 32 bits of the status are compared, so the test reads the same in
			// 32-bit and 64-bit processes.
			return unchecked((int)result.ToInt64()) == 0;
		}

		/// <summary>
		/// Returns false for a missing file or for any failing step. Returns true only when the
		/// signer's key matches a listed key and verify_trust succeeds.
		/// </summary>
		internal static unsafe bool verify_signature(string file)
		{
			if (!File.Exists(file))
				return false;

			IntPtr cert_store = IntPtr.Zero;

			IntPtr h_store = new IntPtr(0);
			IntPtr msg = new IntPtr(0);
			IntPtr p_signer_info = new IntPtr(0);
			IntPtr p_cert_info = new IntPtr(0);
			IntPtr p_cert_context = new IntPtr(0);

			// Pinning keeps the string's characters at a fixed address, so the pointer can be
			// passed to native code as a wide-character path. The handle is freed in finally.
			GCHandle file_name_handle = GCHandle.Alloc(file, GCHandleType.Pinned);
			try
			{
				IntPtr file_name_ptr = file_name_handle.AddrOfPinnedObject();

				// Accepts only an embedded PKCS#7 signature in binary form. On success, h_store
				// and msg receive the message's certificate store and message handle, and finally
				// closes both.
				if (!CryptoAPI.CryptQueryObject(
				// pszFile 
				Constants.CERT_QUERY_OBJECT_FILE,
				// pvObject
				file_name_ptr,
				// dwExpectedContentTypeFlags 
				Constants.CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED,
				// dwExpectedFormatTypeFlags  
				Constants.CERT_QUERY_FORMAT_FLAG_BINARY,
				// dwFlags
				0,
				// pdwMsgAndCertEncodingType 
				IntPtr.Zero,
				// pdwContentType
				new IntPtr(&cert_store),
				// pdwFormatType 
				IntPtr.Zero,
				// phCertStore
				new IntPtr(&h_store),
				// phMsg
				new IntPtr(&msg),
				// ppvContext 
				IntPtr.Zero))
				{
					return false;
				}

				IntPtr size = IntPtr.Zero;

				// The first call passes a null buffer only to learn the size of the signer info. A
				// false return is tolerated here only when the last error is 0xEA; any other error
				// rejects the file.
				if (!CryptoAPI.CryptMsgGetParam(msg, Constants.CMSG_SIGNER_INFO_PARAM, 0, IntPtr.Zero, new IntPtr(&size)) && (Marshal.GetLastWin32Error() != 0x000000EA))
				{
					return false;
				}

				// Allocated at the size reported by the first call and filled by the second;
				// finally frees it.
				p_signer_info = Marshal.AllocCoTaskMem((int)size);

				if (!CryptoAPI.CryptMsgGetParam(msg, Constants.CMSG_SIGNER_INFO_PARAM, 0, p_signer_info, new IntPtr(&size)))
				{
					return false;
				}

				CMSG_SIGNER_INFO signer_info = new CMSG_SIGNER_INFO();

				Marshal.PtrToStructure(p_signer_info, signer_info);

				// A CERT_INFO holding just the signer's issuer and serial number is copied into
				// unmanaged memory as the search key for CertFindCertificateInStore.
				CERT_INFO cert_info = new CERT_INFO();

				cert_info.Issuer = signer_info.Issuer;
				cert_info.SerialNumber = signer_info.SerialNumber;

				p_cert_info = Marshal.AllocCoTaskMem(Marshal.SizeOf(cert_info));
				Marshal.StructureToPtr(cert_info, p_cert_info, false);

				// Searches the store that came with the signed message, starting from the
				// beginning (no previous context), and takes the first match.
				p_cert_context = CryptoAPI.CertFindCertificateInStore(
					h_store,
					Constants.X509_ASN_ENCODING | Constants.PKCS_7_ASN_ENCODING,
					0,
					Constants.CERT_FIND_SUBJECT_CERT,
					p_cert_info,
					IntPtr.Zero);

				// If the signer's certificate is not found, its key cannot be compared, so the
				// file is rejected.
				if (p_cert_context == IntPtr.Zero)
				{
					int hr_result = Marshal.GetLastWin32Error();

					return false;
				}

				CERT_CONTEXT cert_context = new CERT_CONTEXT();
				Marshal.PtrToStructure(p_cert_context, cert_context);

				CERT_INFO cert_info2 = new CERT_INFO();
				// The certificate's info is reached through the pointer inside CERT_CONTEXT, which
				// gives access to SubjectPublicKeyInfo.
				Marshal.PtrToStructure(cert_context.pCertInfo, cert_info2);

				byte[] pub_key = new byte[cert_info2.SubjectPublicKeyInfo.PublicKey.cbData];
				Marshal.Copy(cert_info2.SubjectPublicKeyInfo.PublicKey.pbData, pub_key, 0, pub_key.Length);

				string opera_key = "MIIBCgKCAQEA1SYAsE5zcS4nnFYaYhaUDD+uICgLeGlxRGwM3Us3NHruyL9/RE65qv8U2yX05MRsCigOYAmu68VW44YJc7v/ijtwmDNirTWd+3dXDiDs+mVz1m3OUkVOQB8UNxI80qh2jTeP8qdKyJT5iw7kbHLYLfVha+102vYKC3dm7ZEcaZc/gooFI+eCchD9mu1UZ+msNPPc6R4qsH463kHG6FzBT++q+5qZ1q1exFyroJcsmImJaDhqn1sAqCT22DYKECA58dmxSnFstlzRiseFjuv/54Oq6dqka/s7+pjbRG2cRrbCQPekfSDvDQFVbz6GYuEcDuo9dHrejYQDTkGu4/t3EwIDAQAB";
				string ralnotro_key = "MIIBCgKCAQEAutxAh3+yQKR9H3A0gWAzywG3LEsfR07gS+pFkEwOq8vd5YSaKu0nTqRj641AP7IwLeVUuAL6QoYLSqvU6To2wrpdd5PWAyszUdcQOcazx1zM4ww/UBMT+qBKB7rI3tXsK4zvAp0P0TWmKwOWV7+qITe1YKTtGerUCvnCLjktXs+bv1zsDhM4HFgKLGsLO2yRLS+y6hU+MhbQMkLnSKsjNWZJYcOxOQyiOLO3OnU5agYls+bilD8kZnUDaqt0zVQYNhsymm/BDij+zp9vqgiBmPZ9IijfjbYeRODlqnph1wh/QY9ct0rKhrO1RrBO8uefjLSQnE915bWwmtV/RZTeNwIDAQAB";
				string am1_4_key = "MIIBCgKCAQEAqKaKb6nsuwWmT8ojDhBso151G5vueHi3XYabkVR0gxXezjDZwGIIqxsjm+uClb3YuuSKRKqx2vhkBfynZwf7qUNutWhpy+qGI9ftXlDsWeXP4PDTfZFdTWUhlEyQu4xk5k9rGWdq90vpfS+E9aC+3rwfQk4w3I6G7IDU8nQ4gUtSsbzFUcV3txr+1RetTgcdhkxPhcDDsUgOB8T10gnMIBnONZbwfY8NbG7tId34Yus4rJG4MUSUL0kVKBlegLSnBtSUZpvYIJYLk5LtnNDHGCj/CkHiT8l84uJacgNRwC/0Ku4m9r+c+qGybaX4yNRNnYeb3lJ3Sn53cV+5ygBfCQIDAQAB";

				// Exact string comparison: the file passes this step only if the base64 of its
				// signer's key equals one of the three values above.
				string file_key = Convert.ToBase64String(pub_key);
				if (file_key != opera_key && file_key != ralnotro_key && file_key != am1_4_key)
					return false;

				// A matching key alone is not enough; the whole file must also pass the system
				// trust check.
				if (!verify_trust(file_name_ptr))
					return false;
				
				return true;
			}
			finally
			{
				// Each resource is released only if it was obtained; a zero value means that step
				// was never reached.
				file_name_handle.Free();

				if (p_signer_info != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(p_signer_info);
				}

				if (msg != IntPtr.Zero)
				{
					CryptoAPI.CryptMsgClose(msg);
				}

				if (h_store != IntPtr.Zero)
				{
					CryptoAPI.CertCloseStore(h_store, 0);
				}

				if (p_cert_info != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(p_cert_info);
				}

				if (p_cert_context != IntPtr.Zero)
				{
					CryptoAPI.CertFreeCertificateContext(p_cert_context);
				}
			}
		}
	} // class SignatureAuth
} // namespace TaskManager
