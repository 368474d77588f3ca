/*
 * Configures ServerProxy for one server. It fixes the form field names that start each POST body,
 * the RSA key used to check the server's signed public key, and the XML layout of the
 * authorisation data. It also adds a call that fetches report XSLT for the current session.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using ServerCommunication;

namespace TaskManager
{
	/// <summary>
	/// Summary description for CamelotServer.
	/// </summary>
	internal class CamelotServer : ServerProxy
	{
		public CamelotServer(ClientDefinition client_def, string server, string web_services, string session) : base(client_def, server, web_services, session) {}

		public CamelotServer(ClientDefinition client_def, string server, string web_services, string username, string password)
			: base(client_def, server, web_services, username, password) {}
		

		public string get_report_xslt()
		{
			// Posts to the server address itself (empty url, url_includes_server false) as method
			// Camelot.get_xsl. The session value is inserted into the XML without escaping.
			string resp = string_response_from_post_string("<session>" + session + "</session>\n<group_code>YOUR_GROUP_CODE</group_code>", "Camelot", "get_xsl", "", false, "");

			return resp;
		}

		public override string build_auth_xml(byte[] encrypted_key_data, byte[] encrypted_iv_data, byte[] encrypted_username, byte[] encrypted_password)
		{
			byte[] k = encrypted_key_data;
			byte[] i = encrypted_iv_data;			
			
			StringBuilder buf = new StringBuilder();

			XmlTextWriter xmlw = new XmlTextWriter(new StringWriter(buf));
			xmlw.Formatting = System.Xml.Formatting.Indented;

			// A non-empty session produces a single session element; otherwise a login element
			// holds the base64 username and password. The symkey element follows in both cases, so
			// the result has two top-level elements and no single root.
			if (session.Length > 0)
			{
				xmlw.WriteElementString("session", session);
			}
			else
			{
				xmlw.WriteStartElement("login");

				xmlw.WriteStartElement("username");
				xmlw.WriteAttributeString("format", "base64Enc");
				xmlw.WriteString(Convert.ToBase64String(encrypted_username));
				xmlw.WriteEndElement(); // username

				xmlw.WriteStartElement("password");
				xmlw.WriteAttributeString("format", "base64Enc");
				xmlw.WriteString(Convert.ToBase64String(encrypted_password));
				xmlw.WriteEndElement(); //password

				xmlw.WriteEndElement();
			}
		
			xmlw.WriteStartElement("symkey");

			xmlw.WriteStartElement("key");
			xmlw.WriteAttributeString("format","base64Enc");
			xmlw.WriteString(Convert.ToBase64String(k));
			xmlw.WriteEndElement();
		
			xmlw.WriteStartElement("iv");
			xmlw.WriteAttributeString("format","base64Enc");
			xmlw.WriteString(Convert.ToBase64String(i));
			xmlw.WriteEndElement();

			xmlw.WriteEndElement();

			return buf.ToString();
		}
		
		public override string server_identification_public_key_xml
		{
			get
			{
				return @"<RSAKeyValue><Modulus format=""base64"">lZiyj9bOFpcuGyHcpg2c01rggE8gsrtUxaQvlChG4ts5SsdTTR4yfAAyUWR9BeX41064Dx9O3ExeEsL4FDZC05LWerZ+1o14s2zhGDU29a2XF8ISFoi6mEWkmZ5Zutw0w0BQFPiy70kgMB3ohg8XvVR0emx+Dy7x/5dvulk0390=</Modulus><Exponent format=""base64"">AAEAAQ==</Exponent></RSAKeyValue>";
			}
		}

		/// <summary>
		/// Together with transact_req, this makes every POST body begin with
		/// "req=service:xml&amp;data=", followed by the MethodCall XML.
		/// </summary>
		public override string param_name
		{
			get
			{
				return "data";
			}
		}
		public override string transact_req
		{
			get
			{
				return "req=service:xml";
			}
		}
	}
}
