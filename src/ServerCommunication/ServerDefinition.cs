namespace ServerCommunication
{
	/// <summary>
	/// What a server of the old encrypted-login POST protocol defines: how its login is written, the public key it
	/// identifies itself with, and the request and parameter names its posts carry.
	/// </summary>
	abstract class ServerDefinition
	{
		/// <summary>
		/// Receives the RSA-encrypted key, IV, username and password bytes and returns the login
		/// XML in this server's format.
		/// </summary>
		public abstract string build_auth_xml(byte[] encrypted_key_data, byte[] encrypted_iv_data, byte[] encrypted_username, byte[] encrypted_password);

		public abstract string server_identification_public_key_xml { get; }

		/// <summary>
		/// param_name is the form field that carries the XML method call; transact_req leads the
		/// form body.
		/// </summary>
		public abstract string param_name { get; }

		public abstract string transact_req { get; }
	}
}
