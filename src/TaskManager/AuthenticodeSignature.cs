/*
 * Reports whether a file carries an embedded PKCS#7 signature by asking crypt32's CryptQueryObject
 * to parse it as binary signed-embed content, and returns true only when that parse succeeds. The
 * interop declarations, the private enums that supply the numeric flag values, and
 * file_has_signature form one path: run the query, then release the certificate store and message
 * handles it returned. Only the presence of a signature is tested; the signer and its certificate
 * chain are not examined.
 */
using System;
using System.Runtime.InteropServices;

namespace TaskManager
{
	class AuthenticodeSignature
	{
		/// <summary>
		/// EntryPoint binds this name to CryptQueryObject, and the Unicode charset passes the path
		/// as a wide string.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint = "CryptQueryObject", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern bool CryptQueryFile(uint object_type, string filename, uint expected_content_type, uint expected_format_type, uint reserved, out uint msg_and_encoding_type, out uint content_type, out uint format_type, out IntPtr cert_store, out IntPtr msg, IntPtr context);

		[DllImport("crypt32.dll", EntryPoint = "CertCloseStore", SetLastError = true)]
		static extern bool CertCloseStore(IntPtr cert_store, uint flag);

		[DllImport("crypt32.dll", EntryPoint = "CryptMsgClose", SetLastError = true)]
		static extern bool CryptMsgClose(IntPtr msg);

		public static bool file_has_signature(string path)
		{
			IntPtr cert_store, msg;
			try {
				uint msg_and_encoding_type, content_type, format_type;
				// The content flag accepts only embedded signed PKCS#7 data and the format flag
				// only binary encoding, so a file without an embedded signature makes the call
				// return false.
				if(!CryptQueryFile((uint)CryptQueryObjectTypeEnum.CERT_QUERY_OBJECT_FILE, path,
					(uint)CryptQueryObjectExpectedContentTypeFlagsEnum.CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED,
					(uint)CryptQueryObjectExpectedFormatTypeFlagsEnum.CERT_QUERY_FORMAT_FLAG_BINARY, 0,
					out msg_and_encoding_type, out content_type, out format_type, out cert_store, out msg, IntPtr.Zero))
					return false;
			}
			catch {
				// Any exception thrown by the interop call, such as a native library failing to
				// load, is reported as "not signed" instead of reaching the caller.
				return false;
			}

			// Handles exist only after a successful query; the force flag closes the store even if
			// certificate contexts still refer to it.
			if(cert_store != IntPtr.Zero)
				CertCloseStore(cert_store, (uint)CertCloseStoreFlagsEnum.CERT_CLOSE_STORE_FORCE_FLAG);
			if(msg != IntPtr.Zero)
				CryptMsgClose(msg);
			return true;
		}

		/// <summary>
		/// Values mirror the crypt32 constants, and only some of these members are passed anywhere.
		/// </summary>
		enum CertCloseStoreFlagsEnum : int {
			CERT_CLOSE_STORE_FORCE_FLAG = 1,
			CERT_CLOSE_STORE_CHECK_FLAG = 2,
		}

		enum CryptQueryObjectContentTypeEnum : int {
			CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED = 10,
		}

		[Flags]
		enum CryptQueryObjectExpectedContentTypeFlagsEnum : int {
			CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED = 1024,
		}

		enum CryptQueryObjectExpectedFormatTypeFlagsEnum : int {
			CERT_QUERY_FORMAT_FLAG_BINARY = 2,
		}

		enum CryptQueryObjectFormatTypeEnum : int {
			CERT_QUERY_FORMAT_BINARY = 1,
		}

		enum CryptQueryObjectMsgAndCertEncodingTypeEnum : int {
			CRYPT_ASN_ENCODING = 1,
			CRYPT_NDR_ENCODING = 2,
			X509_ASN_ENCODING = 1,
			X509_NDR_ENCODING = 2,
			PKCS_7_ASN_ENCODING = 65536,
			PKCS_7_NDR_ENCODING = 131072,
		}

		enum CryptQueryObjectTypeEnum : int {
			CERT_QUERY_OBJECT_FILE = 1,
			CERT_QUERY_OBJECT_BLOB = 2,
		}
	}
}
