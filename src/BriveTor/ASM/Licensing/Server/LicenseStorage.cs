/*
 * Bundles the state the license server keeps together: the license lookup, a client map, a pair of
 * byte arrays and client descriptors. It is serializable without custom code, so every field is
 * written by default field serialization, and LicenseLookup's own GetObjectData handles that part.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Licensing.Server
{
	[Serializable()]
	class LicenseStorage
	{
		#region Construction

		/// <summary>
		/// Stores the references as given, without copying, so later changes to the passed
		/// dictionaries or arrays show through this object.
		/// </summary>
		public LicenseStorage(LicenseLookup lookup, Dictionary<ClientId, ClientId> clients, KeyValuePair<byte[], byte[]> encryption_key, Dictionary<ClientId, ClientDescriptor> client_descriptions)
		{
			_lookup = lookup;
			_clients = clients;
			_encryption_key = encryption_key;
			_client_descriptions = client_descriptions;
		} 

		#endregion

		#region Public members
		internal LicenseLookup Lookup
		{
			get { return _lookup; }
			set { _lookup = value; }
		}

		public Dictionary<ClientId, ClientId> Clients
		{
			get { return _clients; }
			set { _clients = value; }
		}
		#region Private members

		LicenseLookup _lookup;
		Dictionary<ClientId, ClientId> _clients;
		KeyValuePair<byte[], byte[]> _encryption_key;
		private Dictionary<ClientId, ClientDescriptor> _client_descriptions;

		#endregion		

		public KeyValuePair<byte[], byte[]> EncryptionKey
		{
			get { return _encryption_key; }
			set { _encryption_key = value; }
		}

		public Dictionary<ClientId, ClientDescriptor> ClientDescriptions
		{
			get { return _client_descriptions; }
			set { _client_descriptions = value; }
		}
 
		#endregion

	}
}
