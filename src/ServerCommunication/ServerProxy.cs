/*
 * Holds an authenticated channel to a server. Construction runs init, which fetches and checks the
 * server's RSA public key over SOAP, creates a fresh TripleDES key and IV, and sends them
 * RSA-encrypted along with either a session id or an encrypted username and time-stamped password,
 * keeping the session the server returns. Requests then go through call_server_fn, which posts a
 * form body carrying an XML MethodCall, and get_string_from_response, which returns the inner XML
 * of the reply's params element or throws ServerException. The encrypt methods use the key set by
 * init. Subclasses supply param_name, transact_req and the identification key.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Security.Cryptography;
using System.Web;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace ServerCommunication
{
	/// <summary>
	/// Summary description for ServerProxy.
	/// </summary>
	abstract class ServerProxy : ServerDefinition
	{
		public ClientDefinition client_def;

		private string _server;
		private string _web_services;		
		private string _session;
		private string _username;
		private string _password;
		/// <summary>
		/// Set in init and used by every encrypt call; its key and IV are the ones sent
		/// RSA-encrypted to the server.
		/// </summary>
		private SymmetricAlgorithm _symmetric_algorithm;

		/// <summary>
		/// Resumes an existing session: username and password stay empty, so init takes the
		/// AuthoriseSession branch. The fields are assigned before init because it reads
		/// web_services, session and client_def.
		/// </summary>
		public ServerProxy(ClientDefinition client_def_p, string server_p, string web_services_p, string session_p)
		{
			client_def = client_def_p;
			server = server_p;
			web_services = web_services_p;
			session = session_p;
			username = "";
			password = "";
			init();
		}

		/// <summary>
		/// Logs in with credentials: the empty session makes init send the encrypted username and
		/// password. Construction blocks on the network and throws if authorisation fails.
		/// </summary>
		public ServerProxy(ClientDefinition client_def_p, string server_p, string web_services_p, string username_p, string password_p)
		{
			client_def = client_def_p;
			server = server_p;
			web_services = web_services_p;
			session = "";
			username = username_p;
			password = password_p;
			init();
		}

		public string string_response_from_post_string
			(string str, string class_, string method, string url, bool url_includes_server, string extra_request_string_params)
		{
			WebResponse resp = call_server_fn(str, class_, method, url, url_includes_server, extra_request_string_params);

			return get_string_from_response(resp);
		}

		public WebResponse call_server_fn(string param_data, string class_, string method, string url, bool url_includes_server, string extra_request_string_params)
		{	
			Encoding enc = Encoding.UTF8;

			// The permission is asserted only around the request; RevertAssert in the outer
			// finally drops it even when creation, writing or the response throws.
			new WebPermission(PermissionState.Unrestricted).Assert();
			try
			{
				HttpWebRequest req = (HttpWebRequest) WebRequest.Create(url_includes_server ? url : (server + url));
				
				req.UserAgent = client_def.user_agent;
				req.Method = "POST";
				req.ContentType = "application/x-www-form-urlencoded";
				req.KeepAlive = false;
				req.ProtocolVersion = HttpVersion.Version10;

				// When the parameter data is over 50000 characters, both the overall and the
				// read/write timeout become -1 (infinite), so large uploads are not cut off.
				// Smaller requests keep the defaults.
				if (param_data.Length > 50000)
				{
					req.ReadWriteTimeout = -1;
					req.Timeout = req.ReadWriteTimeout;
				}

				Stream stm = req.GetRequestStream();
				
				try
				{
					// The body is a form prefix followed by raw XML. With transact_req "a=b",
					// extra "c=d" and param_name "data", the stream starts "a=b&c=d&data=" and the
					// MethodCall element follows. The XML is not URL-encoded.
					string params_string = transact_req;
					if (!string.IsNullOrEmpty(extra_request_string_params)) //Append extra request string params
					{
						params_string = params_string + "&" + extra_request_string_params;
					}
				
					byte[] bytes = enc.GetBytes(params_string + "&" + param_name + "=");
					stm.Write(bytes, 0, bytes.Length);
				
					// Writes to the same stream right after the prefix bytes. param_data goes in
					// through WriteRaw, unescaped, so it must already be well-formed XML.
					XmlTextWriter xmlw = new XmlTextWriter(stm, enc);
					
					xmlw.WriteStartElement("MethodCall"); 
					xmlw.WriteElementString("MethodName", class_ + "." + method);
									
					xmlw.WriteStartElement("params");
					
					xmlw.WriteRaw(param_data);

					xmlw.WriteEndElement();

					xmlw.WriteEndElement();
					xmlw.Flush();
				}
				finally
				{
					// Closing the request stream ends the body, which has to happen before
					// GetResponse. The XML was flushed into the stream first.
					stm.Close();
				}		
				
				// The caller owns this response and must close it;
				// string_response_from_post_string does so through get_string_from_response.
				return req.GetResponse();
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		public string get_string_from_response(WebResponse resp)
		{
			string response_str = null;

			try
			{
				Stream stm = resp.GetResponseStream();
				StreamReader sr = new StreamReader(stm, new System.Text.UTF8Encoding());
				response_str = sr.ReadToEnd();
			}
			finally
			{
				// Closed even if reading fails, so the connection is released before any parsing
				// exception.
				resp.Close();
			}

			Regex r = new Regex(@"\A\s*");
			response_str = r.Replace(response_str, "");

			// Parsed as an element fragment. The first params element at any depth is taken, and
			// its inner XML is returned without the element itself: for
			// <r><params><v>1</v></params></r> the result is <v>1</v>.
			XmlTextReader tr = new XmlTextReader(response_str, XmlNodeType.Element, null);

			string inner_data = null;

			while (tr.Read())
			{
				if (tr.Name == "params" && tr.NodeType == XmlNodeType.Element)
				{
					inner_data = tr.ReadInnerXml();

					break;
				}
			}

			if (inner_data == null)
			{
				throw new ServerException("The server did not return a well formed xml-rpc response", "No <params> field was returned");
			}

			// Now check for an error fault
			tr = new XmlTextReader(inner_data, XmlNodeType.Element, null);

			// A fault element anywhere inside params aborts the call, with its outer XML as the
			// message. Text outside params is not searched.
			while (tr.Read())
			{
				if (tr.Name == "fault" && tr.NodeType == XmlNodeType.Element)
				{
					throw new ServerException(tr.ReadOuterXml());
				}
			}
			
			return inner_data;
		}

		public string encrypt_to_base64(string str) 
		{		
			byte[] bytes = Encoding.UTF8.GetBytes(str);
			
			byte[] encrypted_bytes = encrypt(bytes);

			return Convert.ToBase64String(encrypted_bytes);
		}
		
		public byte[] encrypt(string str) 
		{
			return encrypt(Encoding.UTF8.GetBytes(str));
		}

		public byte[] encrypt(byte[] bytes) 
		{
			MemoryStream ms = new MemoryStream();

			try
			{
				// The CryptoStream is closed before the buffer is read, because closing writes the
				// final padded block. With the default PKCS7 padding on 8-byte blocks, 5 input
				// bytes give 8 output bytes and 8 give 16.
				CryptoStream cs = new CryptoStream(ms, _symmetric_algorithm.CreateEncryptor(), CryptoStreamMode.Write);

				try
				{
					cs.Write(bytes, 0, bytes.Length);
				}
				finally
				{
					cs.Close();
				}
			}
			finally
			{
				ms.Close();
			}

			return ms.ToArray();
		}

		/// <summary>
		/// Creates a symmetric key, checks the server's public key and
		/// authorises either with the username and password or with the session
		/// </summary>
		public void init ()
		{
			// Initialize the symmetric key
			TripleDESCryptoServiceProvider sk;
			sk = new TripleDESCryptoServiceProvider();
			sk.GenerateIV();
			sk.GenerateKey();
			
			_symmetric_algorithm = sk;

			// get the public key of the server
			TaskManager.Camelot.TaskManagerServices soap_service = new TaskManager.Camelot.TaskManagerServices();
			soap_service.Url = web_services;
            soap_service.UserAgent = client_def.user_agent;

			// The UTC time string is sent with the request and then appended to the returned key
			// for the signature check, which ties the signature to this call.
			string date_now = DateTime.Now.ToUniversalTime().ToString();

			TaskManager.Camelot.getPubkeyResults res = soap_service.getPubkey(date_now);

			if (res == null || !verify_signature(res.pub_key + date_now, Convert.FromBase64String(res.signature)))
			{	
				throw new ApplicationException("Invalid server signature");
			}
	
			RSACryptoServiceProvider key = new RSACryptoServiceProvider();
			
			key.FromXmlString(res.pub_key);
	
			// now encrypt the password, symmetric key and iv
			byte[] encrypted_key_data = key.Encrypt(sk.Key, false);
			byte[] encrypted_iv_data = key.Encrypt(sk.IV, false);

			new WebPermission(PermissionState.Unrestricted).Assert();

			try
			{
				// A null or empty session selects the username/password login. Otherwise the
				// existing session id is reauthorised with the new symmetric key.
				if (session == null || session.Length == 0)
				{
					byte[] encrypted_username = key.Encrypt(Encoding.UTF8.GetBytes(username), false);
					
					// Need to send encrypted string yyyy-mm-ddTHH:MM:SSZ<password>
					// This is a valid XMLRPC datetime format followed by the password
					string date_pass = DateTime.Now.ToUniversalTime().ToString("u");
					
					// note that we have to stringify the date as an ISO8601 date-time object
					date_pass = date_pass.Replace(" ", "T");
					
					// The password follows the timestamp with no separator, so the timestamp is
					// always the first 20 characters.
					date_pass += password;	
					byte[] encrypted_password = key.Encrypt(Encoding.UTF8.GetBytes(date_pass), false);

					TaskManager.Camelot.AuthoriseResults res_auth;

					try
					{		
						res_auth = soap_service.Authorise(Convert.ToBase64String(encrypted_username), Convert.ToBase64String(encrypted_password), Convert.ToBase64String(encrypted_key_data), Convert.ToBase64String(encrypted_iv_data));
						
						if (res_auth == null)
						{
							throw new ApplicationException("Authentication failed");
						}

						session = res_auth.session;

						byte[] sig = Convert.FromBase64String(res_auth.signature);
					}
					catch(Exception e)
					{
						// Any failure in the call, including the null check above, is rethrown as
						// ServerException carrying only the original message.
						throw new ServerException(e.Message, "");
					}
				}
				else
				{
					TaskManager.Camelot.AuthoriseResults res_auth_sess;					

					try
					{
						res_auth_sess = soap_service.AuthoriseSession(session, Convert.ToBase64String(encrypted_key_data), Convert.ToBase64String(encrypted_iv_data));
						
						if (res_auth_sess == null)
						{
							throw new ApplicationException("Authentication failed");
						}

						// Whatever session id the server returns replaces the one passed to the
						// constructor.
						session = res_auth_sess.session;
						byte[] sig = Convert.FromBase64String(res_auth_sess.signature);
					}
					catch(Exception e)
					{
						throw new ServerException(e.Message, "");
					}
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			
		}

		private bool verify_signature(string plain_text, byte[] signature)
		{		
			if (server_identification_public_key_xml == null || server_identification_public_key_xml.Length == 0)
			{
				return true;
			}
			
			byte[] plain_bytes = Encoding.UTF8.GetBytes(plain_text);
 
			RSACryptoServiceProvider key = new RSACryptoServiceProvider();
			
			key.FromXmlString(server_identification_public_key_xml);

			// Checks a PKCS#1 signature over the SHA-1 hash of the UTF-8 text. ComputeHash leaves
			// the hash in sha, and VerifySignature reads it from there.
			SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();

			sha.ComputeHash(plain_bytes);
	
			RSAPKCS1SignatureDeformatter df = new RSAPKCS1SignatureDeformatter(key);
            	        
			return df.VerifySignature(sha, signature);
		}
		#region P R O P E R T Y   A C C E S S O R S   au to ge ne rat ed

		/// <summary>
		/// Server to be queried (URL)
		/// </summary>
		public string server
		{
			get { return _server; }
			set { _server = value; }
		}

		/// <summary>
		/// Address of web services proxy
		/// </summary>
		public string web_services
		{
			get { return _web_services; }
			set { _web_services = value; }
		}

		/// <summary>
		/// Active session id provided by the server 
		/// </summary>
		public string session
		{
			get { return _session; }
			set { _session = value; }
		}

		/// <summary>
		/// Password to be supplied to the server for authentication
		/// </summary>
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// Username to be supplied to the server for authentication
		/// </summary>
		public string username
		{
			get { return _username; }
			set { _username = value; }
		}

		#endregion
	}
}
