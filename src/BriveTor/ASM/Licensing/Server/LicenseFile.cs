/*
 * Represents a license and keeps it in three forms: an XML document whose signature is checked
 * against an embedded RSA public key, a BinaryFormatter stream written through ISerializable, and
 * an in-memory entitlement list queried by module, mode and id. Both stored forms carry a version
 * number, and readers only pick up fields added after a given version, so older data loads with
 * defaults. A file not yet flagged post-Obrotro is snapshotted into PreObrotroLicenseFile by a
 * binary round-trip, and then Aggregate rebuilds the live list. It restores usage from the
 * snapshot, derives Platform, 64bit Manager, Quality Manager and Custom Reports totals, merges
 * entitlements mapped from ObrotroLicenses, and applies Platinum activation. The entitlement list,
 * the snapshot and ObrotroLicenses are shared mutable state, so the order of Aggregate's steps
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace BriveTor.ASM.Licensing.Server
{
	/// <summary>
	/// Binary serialisation goes through the SerializationInfo constructor and GetObjectData, so
	/// their key names and version gates must stay in step.
	/// </summary>
	[Serializable]
	public class LicenseFile : ILicenseInfo5, ILicenseInfo4, ILicenseInfo3, ILicenseInfo2, ILicenseInfo, ISerializable
	{
        /// <summary>
        /// Mode used as one of the three modes for every mapped module. It is the only mode that
        /// ILicenseInfo5.Entitlements exposes and the mode that Platinum activation grants.
        /// </summary>
        internal const string AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE = "Assessment";

        /// <summary>
        /// Root element name. It also appears in absolute XPath queries for named values and the
        /// client id, which match only when this element is the document root, while the
        /// descendant-or-self queries match it anywhere.
        /// </summary>
        internal static readonly string _lanronia_license_file_element = "lanronia-license-file";
        /// <summary>
        /// XML element and attribute names. The Obrotro, pre-Obrotro, retail and Platinum names are
        /// also used as SerializationInfo keys, so renaming one breaks reading existing XML and
        /// binary data.
        /// </summary>
        private readonly string _version_attribute = "version";
        private readonly string _license_entitlements_element = "license-entitlements";
		private readonly string _max_server_version_attribute = "max-server-version";
        private readonly string _entitlement_element = "entitlement";
        private readonly string _company_element = "company";
        private readonly string _installid_attribute = "installid";
        private readonly string _name_attribute = "name";
        private readonly string _address_attribute = "address";
        private readonly string _email_attribute = "email";
        private readonly string _id_attribute = "id";
        private readonly string _lockdown_type_attribute = "server_lockdown_type";
        private readonly string _sales_reference_attribute = "sales_reference";
        private readonly string _named_values_element = "named_values";
		private readonly string _upgrade_code_attribute = "upgrade_code";
		private readonly string _upgrade_mode_attribute = "upgrade_mode";
        private readonly string _named_value_element = "named_value";
        /// <summary>
        /// The same text as _name_attribute, but read from each named_value element rather than
        /// from the company element.
        /// </summary>
        private readonly string _named_value_name_attribute = "name";
        private readonly string _client_id_element = "client_id";
        private readonly string _obrotro_license_files_element = "obrotro_license_files";
        private readonly string _pre_obrotro_license_file_element = "pre_obrotro_license_file";
        private readonly string _is_post_obrotro_license_file_attribute = "is_post_obrotro_license_file";
        private readonly string _has_had_retail_license_attribute = "has_had_retail_license";
        private readonly string _platinum_expiry_attribute = "platinum_expiry";

        /// <summary>
        /// Each new instance starts with a fresh Guid, which becomes the id attribute and ID. When
        /// the XML has no id attribute, DeserialiseUnsigned sets Guid.Empty instead.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        private string _company_name;
        private string _company_address;
        private string _contact_email;
        private string _install_id;
        /// <summary>
        /// Nullable; Serialise writes a client_id element only when this has a value.
        /// </summary>
        private ClientId? _client_id;
        /// <summary>
        /// Default lockdown provider is the full name of VirtualizableServerLockdown.
        /// DeserialiseUnsigned keeps this default when the XML has no server_lockdown_type
        /// attribute.
        /// </summary>
        private string _server_lockdown_provider_type = typeof(VirtualizableServerLockdown).FullName;
        /// <summary>
        /// Live entitlement list, rewritten in place by Aggregate. Entitlements() returns arrays
        /// holding these same objects, so changes made through the returned entries change this
        /// list; ResetPlatinumActivatedEntitlements relies on that.
        /// </summary>
        private List<LicenseEntitlementImpl> _entitlements = new List<LicenseEntitlementImpl>();
        private string _sales_reference;
        /// <summary>
        /// Replaced with a new dictionary when version-3 XML is read. A duplicate name in the XML
        /// makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> _named_values = new Dictionary<string, string>();
        private Guid? _upgrade_code;
        private UpgradeModeEnum _upgrade_mode;
		/// <summary>
		/// May be null. MaxServerVersion substitutes an empty BuildVersion, while the ILicenseInfo3
		/// view returns null.
		/// </summary>
		private BuildVersion _max_server_version;
		
		/// <summary>
		/// Both Serialise and GetObjectData write this value, and readers gate each field on
		/// version &gt; n. A new stored field therefore needs this number raised and a matching
		/// gate in both readers.
		/// </summary>
		public const int CURRENT_VERSION = 10;

		#region Deserialisation

        /// <summary>
        /// Starts with an empty Obrotro aggregator, no entitlements and the post-Obrotro flag
        /// false. DeserialiseUnsigned uses it for the nested pre-Obrotro file.
        /// </summary>
        public LicenseFile()
        {
			ObrotroLicenses = new ObrotroLicenseFileAggregator();			
        }

        /// <summary>
        /// Reads the keys that GetObjectData writes. Keys present since the first version are read
        /// unconditionally; later ones only when the stored Version is above the version that added
        /// them.
        /// </summary>
        public LicenseFile(SerializationInfo info, StreamingContext context)
        {
            this.ClientId = (ClientId?)info.GetValue("ClientId", typeof(ClientId?));
            this.CompanyAddress = info.GetString("CompanyAddress");
            this.CompanyName = info.GetString("CompanyName");
            this.ContactEmail = info.GetString("ContactEmail");
            this.Guid = (Guid)info.GetValue("Guid", typeof(Guid));
            this.InstallID = info.GetString("InstallID");
            this.ServerLockdownProviderType = info.GetString("ServerLockdownProviderType");
            this._entitlements = (List<LicenseEntitlementImpl>)info.GetValue("Entitlements", typeof(List<LicenseEntitlementImpl>));

			// Set to an empty aggregator first so that streams older than version 6 still have one
			// for Aggregate to use.
			this.ObrotroLicenses = new ObrotroLicenseFileAggregator();

            int version = 1;

            // The oldest streams have no Version key. GetInt32 then throws, and the catch leaves
            // version at 1.
            try
            {
                version = info.GetInt32("Version");
            }
            catch
            {
                // use the default, i.e. version '1';
            }

            // Sales reference, named values and upgrade code/mode arrived in version 3.
            if (version > 2)
            {
                this._sales_reference = info.GetString("SalesReference");
                this._named_values = (Dictionary<string, string>)info.GetValue("NamedValues", this._named_values.GetType());
                this._upgrade_code = (Guid?)info.GetValue("UpgradeCode", typeof(Guid?));
                this._upgrade_mode = (UpgradeModeEnum)info.GetValue("UpgradeMode", this._upgrade_mode.GetType());
            }

			if (version > 4)
			{
				// A missing MaxServerVersion key is swallowed, leaving the field null.
				try
				{
					this._max_server_version = (BuildVersion)info.GetValue("MaxServerVersion", typeof(BuildVersion));
				}
				catch
				{
					// don't sweat it, this attribute probably won't be in deserialised files yet.
				}
			}

			if (version > 5)
			{
				// The aggregator is stored under the XML element name as its key.
				this.ObrotroLicenses = (ObrotroLicenseFileAggregator)info.GetValue(this._obrotro_license_files_element, typeof(ObrotroLicenseFileAggregator));
			}

			if (version > 6)
			{
				this.IsPostObrotroLicenseFile = (bool)info.GetValue(this._is_post_obrotro_license_file_attribute, typeof(bool));
				// The nested snapshot is deserialised through this same constructor.
				this.PreObrotroLicenseFile = (LicenseFile)info.GetValue(this._pre_obrotro_license_file_element, typeof(LicenseFile));
			}

            if (version > 7)
            {
                HasHadRetailLicense = (bool)info.GetValue(this._has_had_retail_license_attribute, typeof(bool));
            }

            // Only a stream stored at exactly version 9 triggers this; version 10 and later skip
            // it. It zeroes usage for every mode of the Platinum modules and sets their End to the
            // current UTC time.
            if (version == 9)
            {
                // fix Platinum entitlements that were activated with version 2 (since corrected)
                ResetPlatinumActivatedEntitlements();
            }

            if (version > 9)
            {
                // PlatinumExpiry arrived in version 10.
                PlatinumExpiry = (DateTime?)info.GetValue(this._platinum_expiry_attribute, typeof(DateTime?));
            }

			// Runs last so that the snapshot it may take contains every field read above. For a
			// stream already flagged post-Obrotro it returns at once.
			MakePostObrotroLicenseFile();		
        }
		#endregion

		/// <summary>
		/// Takes a one-time snapshot of the current state as the pre-Obrotro file, then aggregates.
		/// It does nothing when already flagged.
		/// </summary>
		public void MakePostObrotroLicenseFile()
		{
			if (this.IsPostObrotroLicenseFile)
			{
				// some old evaluation files may have this end up trying to create a duplicate
				// pre-Obrotro licences.
				// just going to ignore it
				return;
			}

			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				// The flag is set before serialising, so the snapshot carries true. When the
				// snapshot's binary constructor calls this method on itself, it therefore returns
				// at once instead of taking a snapshot of a snapshot without end.
				this.IsPostObrotroLicenseFile = true;
				formatter.Serialize(stream, this);
				stream.Seek(0, SeekOrigin.Begin);

                // The copy is a separate object graph, so later changes to this instance's
                // entitlements do not reach the snapshot.
                this.PreObrotroLicenseFile = (LicenseFile)formatter.Deserialize(stream);
			}

			// now need to aggregate all this data into the conceptual 'post Obrotro' license data
            Aggregate(false, DateTime.MinValue); 
		}

        /// <summary>
        /// Case-insensitive match against three names. For example "retail" and "nfr" return true,
        /// "Retail " with a trailing space returns false, and null compares unequal to each name,
        /// giving false.
        /// </summary>
        public static bool IsLicenseTypeRetail(string lt)
        {
            string[] retail_names = new string[] { "RETAILS", "RETAIL", "NFR" };
            return retail_names.Any(
                delegate(string rlt)
                {
                    return string.Compare(lt, rlt, true) == 0;
                });
        }

		public bool IsPostObrotroLicenseFile { get; set; }

        public bool HasHadRetailLicense { get; set; }

        public DateTime? PlatinumExpiry { get; set; }

        public Guid Guid { get { return _guid; } set { _guid = value; } }

        public string CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        public string CompanyAddress
        {
            get { return _company_address; }
            set { _company_address = value; }
        }

        public string ContactEmail
        {
            get { return _contact_email; }
            set { _contact_email = value; }
        }

        public string InstallID
        {
            // The value is trimmed on both set and get, so surrounding whitespace never reaches
            // callers or the XML.
            get { return _install_id == null ? _install_id : _install_id.Trim(); }
            set { _install_id = value == null ? value : value.Trim(); }
        }

        public ClientId? ClientId
        {
            get { return _client_id; }
            set { _client_id = value; }
        }

        public string ServerLockdownProviderType
        {
            get { return _server_lockdown_provider_type; }
            set { _server_lockdown_provider_type = value; }
        }

        #region Serialisation

        /// <summary>
        /// Includes the Obrotro license files.
        /// </summary>
        public string Serialise()
        {
            return Serialise(true);
        }

		/// <summary>
		/// Builds unsigned XML with no Signature element. Deserialise throws when it finds none, so
		/// this output can only be read directly through DeserialiseUnsigned, as happens for the
		/// nested pre-Obrotro file.
		/// </summary>
		public string Serialise(bool save_obrotro_license_files)
        {

            XmlDocument xml_doc = new XmlDocument();
            xml_doc.AppendChild(xml_doc.CreateXmlDeclaration("1.0", "UTF-8", "yes"));

            XmlElement root_el = xml_doc.CreateElement(LicenseFile._lanronia_license_file_element);

			// Always writes CURRENT_VERSION, so re-serialising data loaded from an older file
			// declares the current version.
			root_el.Attributes.Append(xml_doc.CreateAttribute(_version_attribute)).Value = LicenseFile.CURRENT_VERSION.ToString();
            root_el.Attributes.Append(xml_doc.CreateAttribute(_installid_attribute)).Value = this.InstallID;
            root_el.Attributes.Append(xml_doc.CreateAttribute(_id_attribute)).Value = this.ID.Identifier;
            root_el.Attributes.Append(xml_doc.CreateAttribute(_lockdown_type_attribute)).Value = this.ServerLockdownProviderType;
            // The getter substitutes an empty BuildVersion when none is set, so this attribute is
            // always written. The reader parses it back only when it is non-empty.
            root_el.Attributes.Append(xml_doc.CreateAttribute(_max_server_version_attribute)).Value = this.MaxServerVersion.ToString();
            // bool.ToString writes "True" or "False". The reader accepts "1" or "true" in any
            // case.
            root_el.Attributes.Append(xml_doc.CreateAttribute(_is_post_obrotro_license_file_attribute)).Value = this.IsPostObrotroLicenseFile.ToString();
            root_el.Attributes.Append(xml_doc.CreateAttribute(_has_had_retail_license_attribute)).Value = this.HasHadRetailLicense.ToString();
            // Uses the sortable "s" pattern, which carries no time zone. The reader parses it with
            // the same pattern and marks it UTC. No value gives an empty attribute.
            root_el.Attributes.Append(xml_doc.CreateAttribute(_platinum_expiry_attribute)).Value = this.PlatinumExpiry.HasValue ? this.PlatinumExpiry.Value.ToString("s") : string.Empty;

            XmlElement company_el = xml_doc.CreateElement(_company_element);

            company_el.Attributes.Append(xml_doc.CreateAttribute(_name_attribute)).Value = this._company_name;
            company_el.Attributes.Append(xml_doc.CreateAttribute(_address_attribute)).Value = this._company_address;
            company_el.Attributes.Append(xml_doc.CreateAttribute(_email_attribute)).Value = _contact_email;

            root_el.AppendChild(company_el);

            // the entitlement serialisation bit
            XmlElement entitlements_parent = xml_doc.CreateElement(_license_entitlements_element);
            foreach (LicenseEntitlementImpl ent in _entitlements)
            {
                XmlElement ent_el = xml_doc.CreateElement(_entitlement_element);
                // Each entitlement fills in its own element's content.
                ent.ToXml(ent_el);
                entitlements_parent.AppendChild(ent_el);
            }

            root_el.AppendChild(entitlements_parent);

            // A null sales reference becomes an empty attribute, which the reader restores as an
            // empty string rather than null.
            root_el.Attributes.Append(xml_doc.CreateAttribute(_sales_reference_attribute)).Value = _sales_reference == null ? string.Empty : _sales_reference;

            XmlElement named_values_parent = xml_doc.CreateElement(_named_values_element);
            foreach (KeyValuePair<string, string> kvp in _named_values)
            {
                XmlElement named_value = xml_doc.CreateElement(_named_value_element);
                // The name goes in an attribute and the value in the element text, so values may
                // hold any characters the XML text escapes.
                named_value.Attributes.Append(xml_doc.CreateAttribute(_named_value_name_attribute)).Value = kvp.Key;
                named_value.InnerText = kvp.Value;
                named_values_parent.AppendChild(named_value);
            }
            root_el.AppendChild(named_values_parent);

            // A Guid ToString gives the default hyphenated form, which the Guid constructor in the
            // reader accepts.
            root_el.Attributes.Append(xml_doc.CreateAttribute(_upgrade_code_attribute)).Value = _upgrade_code == null ? string.Empty : _upgrade_code.ToString();
			// The upgrade mode is stored as its integer value and cast back on read.
			root_el.Attributes.Append(xml_doc.CreateAttribute(_upgrade_mode_attribute)).Value = ((int)_upgrade_mode).ToString();

            if (_client_id != null)
            {
                XmlElement client_id_el = xml_doc.CreateElement(this._client_id_element);
                client_id_el.SetAttribute("id", _client_id.Value.Identifier);
                client_id_el.SetAttribute("seq", _client_id.Value.Sequence);
                root_el.AppendChild(client_id_el);
            }

			if (save_obrotro_license_files)
			{
				XmlElement obrotro_license_file_el = xml_doc.CreateElement(_obrotro_license_files_element);
				// The aggregator goes through XmlSerializer. The declaration is omitted so the
				// output can be placed as InnerXml inside this document.
				XmlSerializer serializer = new XmlSerializer(ObrotroLicenses.GetType());

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;

				using (StringWriter sw = new StringWriter())
				using (System.Xml.XmlWriter xwriter = System.Xml.XmlWriter.Create(sw, settings))
				{
					serializer.Serialize(xwriter, ObrotroLicenses);
					obrotro_license_file_el.InnerXml = sw.ToString();
				}

				root_el.AppendChild(obrotro_license_file_el);
			}

			// the "PreObrotroLicenseFile"
			XmlElement pre_obrotro_license_file_el = xml_doc.CreateElement(_pre_obrotro_license_file_element);
			if (this.PreObrotroLicenseFile != null)
			{
				// The snapshot is written as a complete XML string in escaped text, not as child
				// elements. The outer document's descendant-or-self queries for company and
				// entitlement elements therefore never see the snapshot's own elements.
				pre_obrotro_license_file_el.InnerText = this.PreObrotroLicenseFile.Serialise();
			}

			root_el.AppendChild(pre_obrotro_license_file_el);

            xml_doc.AppendChild(root_el);

            return xml_doc.OuterXml;
        }
        #endregion

        /// <summary>
        /// Clears the entitlements before verifying, so a false result leaves no entitlements while
        /// the other fields keep their old values. VerifySignedXml throws, rather than returning
        /// false, when there is no Signature element or more than one.
        /// </summary>
        public bool Deserialise(XmlDocument xml_doc)
        {
            _entitlements.Clear();

            if (!(VerifySignedXml(xml_doc)))
            {
                return false;
            }

            DeserialiseUnsigned(xml_doc);

            return true;
        }

        /// <summary>
        /// Reads the fields without checking any signature. A missing root or company element, or a
        /// missing installid, name, address or email attribute, causes a NullReferenceException. It
        /// appends to the entitlement list and does not clear it.
        /// </summary>
        private void DeserialiseUnsigned(XmlDocument xml_doc)
        {
			string xpath;
			// Takes the first element with this name anywhere in the document.
			XmlElement root_element = (XmlElement)xml_doc.SelectSingleNode("descendant-or-self::" + _lanronia_license_file_element);

            this.InstallID = root_element.Attributes[_installid_attribute].Value;

            // Without an id attribute the Guid becomes Guid.Empty, not the random value set at
            // construction. A malformed id throws FormatException.
            this._guid = root_element.HasAttribute(this._id_attribute) ?
                new Guid(root_element.Attributes[_id_attribute].Value) :
                Guid.Empty;

            this._server_lockdown_provider_type = root_element.HasAttribute(this._lockdown_type_attribute) ?
                root_element.Attributes[_lockdown_type_attribute].Value :
                this._server_lockdown_provider_type;

			// A missing version means 1. A non-numeric version makes int.Parse throw.
			int version = root_element.HasAttribute(this._version_attribute) 
				? int.Parse(root_element.Attributes[this._version_attribute].Value) 
				: 1;

			xpath = string.Format("descendant-or-self::{0}", _company_element);
			XmlElement company_element = (XmlElement)xml_doc.SelectSingleNode(xpath);

            this._company_name = company_element.Attributes[_name_attribute].Value;
            this._company_address = company_element.Attributes[_address_attribute].Value;
            this._contact_email = company_element.Attributes[_email_attribute].Value;

            {
                string val = root_element.HasAttribute(_is_post_obrotro_license_file_attribute) ?
                    root_element.Attributes[_is_post_obrotro_license_file_attribute].Value :
                    "0";

                // True only for "1" or a case-insensitive "true". Anything else, including the "0"
                // default, gives false.
                this.IsPostObrotroLicenseFile = val == "1" || string.Compare(val, bool.TrueString, true) == 0;
            }

            {
                string val = root_element.HasAttribute(_has_had_retail_license_attribute) ?
                    root_element.Attributes[_has_had_retail_license_attribute].Value :
                    "0";

                this.HasHadRetailLicense = val == "1" || string.Compare(val, bool.TrueString, true) == 0;
            }

            {
                // GetAttribute returns an empty string for a missing attribute, which leaves
                // PlatinumExpiry null.
                string val = root_element.GetAttribute(_platinum_expiry_attribute);
                this.PlatinumExpiry = !string.IsNullOrEmpty(val) ?
                    (DateTime?)DateTime.ParseExact(val, "s", System.Globalization.CultureInfo.InvariantCulture) :
                    null;
                if (this.PlatinumExpiry.HasValue)
                {
                    // ParseExact with "s" gives an unspecified Kind. Rebuilding the value from its
                    // ticks marks it UTC without shifting the clock time.
                    this.PlatinumExpiry = new DateTime(this.PlatinumExpiry.Value.Ticks, DateTimeKind.Utc);
                }
            }

			xpath = string.Format("descendant-or-self::{0}", _entitlement_element);
            // Gathers every entitlement element in the document. Elements of the nested snapshot
            // are escaped text, so they are not included.
            XmlNodeList ent_nodes = xml_doc.SelectNodes(xpath);

            foreach (XmlElement ent_el in ent_nodes)
            {
                LicenseEntitlementImpl ent = new LicenseEntitlementImpl(ent_el);
                _entitlements.Add(ent);
            }

            {
                // this is version 3 data
                if (version > 2)
                {
                    _sales_reference = root_element.HasAttribute(this._sales_reference_attribute) ?
                        root_element.Attributes[_sales_reference_attribute].Value :
                        string.Empty;

                    _named_values = new Dictionary<string, string>();
                    XmlNodeList named_value_nodes =
                        xml_doc.SelectNodes(string.Format("/{0}/{1}/{2}", LicenseFile._lanronia_license_file_element, _named_values_element, _named_value_element));

                    foreach (XmlElement named_value in named_value_nodes)
                    {
                        _named_values.Add(named_value.Attributes[_named_value_name_attribute].Value, named_value.InnerText);
                    }

                    // A missing or empty attribute gives null; otherwise the value is parsed as a
                    // Guid.
                    _upgrade_code = root_element.HasAttribute(this._upgrade_code_attribute) ?
                        string.IsNullOrEmpty(root_element.Attributes[_upgrade_code_attribute].Value) ? 
                            (Guid?)null :
                            new Guid(root_element.Attributes[_upgrade_code_attribute].Value) :
                        null;

                    // A missing attribute gives mode 0.
                    _upgrade_mode = (UpgradeModeEnum)(root_element.HasAttribute(_upgrade_mode_attribute) ?
                        int.Parse(root_element.Attributes[_upgrade_mode_attribute].Value) :
                        0);
                }
            }

            {
                // this is version 4 data
                if (version > 3)
                {
                    // Only a client_id element directly under the root counts. Its id and seq
                    // attributes become an empty string when absent.
                    XmlNode client_node = xml_doc.SelectSingleNode("/" + LicenseFile._lanronia_license_file_element + "/" + this._client_id_element);
                    if (client_node != null)
                    {
                        XmlElement client_el = (XmlElement)client_node;
                        ClientId client_id = default(ClientId);
                        client_id.Identifier = client_el.GetAttribute("id");
                        client_id.Sequence = client_el.GetAttribute("seq");
                        this._client_id = client_id;
                    }
                }
            }

            {
                // this is version 5 data
                if (version > 4)
                {
                    string server_version = root_element.GetAttribute(_max_server_version_attribute);
                    // An empty or missing attribute leaves the current value, null for a fresh
                    // instance.
                    if (!string.IsNullOrEmpty(server_version))
                    {
                        _max_server_version = BuildVersion.Parse(server_version);
                    }
                }
            }

			{
				// this is version 6 data
				if (version > 5)
				{
					// Relative to the root element, so only a direct child element is read.
					XmlNode obrotro_license_file_el = root_element.SelectSingleNode(this._obrotro_license_files_element);
					if (obrotro_license_file_el != null && !string.IsNullOrEmpty(obrotro_license_file_el.InnerXml))
					{
						XmlSerializer serializer = new XmlSerializer(ObrotroLicenses.GetType());
						using (StringReader rdr = new StringReader(obrotro_license_file_el.InnerXml))
						{
							// The aggregator is replaced only when the element has content;
							// otherwise the existing one stays.
							ObrotroLicenses = (ObrotroLicenseFileAggregator)serializer.Deserialize(rdr);
						}
					}
				}
			}

			{
				// this is version 7 data
				if (version > 6)
				{
					XmlNode pre_obrotro_license_file_el = root_element.SelectSingleNode(this._pre_obrotro_license_file_element);
					if (pre_obrotro_license_file_el != null && !string.IsNullOrEmpty(pre_obrotro_license_file_el.InnerText))
					{
						XmlDocument pre_obrotro_license_xdoc = new XmlDocument();
						// With no resolver set, external resources referenced by the embedded text
						// are not fetched while it loads.
						pre_obrotro_license_xdoc.XmlResolver = null;

						pre_obrotro_license_xdoc.LoadXml(pre_obrotro_license_file_el.InnerText);

						LicenseFile pre_obrotro_license_file = new LicenseFile();

						// this shouldn't deserialise child licenses files (and they shouldn't exist anyway, because we've just created this)
						pre_obrotro_license_file.DeserialiseUnsigned(pre_obrotro_license_xdoc);

						this.PreObrotroLicenseFile = pre_obrotro_license_file;
						
					}
				}
			}
        }

		#region ILicenseInfo

        /// <summary>
        /// Returns all entitlements in the licence.
        /// </summary>
        public LicenseEntitlement[] Entitlements(string module)
        {
            return this.Entitlements(module, null, null);
        }

        /// <summary>
        /// Returns all licence entitlements that match the optional parameters.
        /// </summary>
        public LicenseEntitlement[] Entitlements(string module, string mode)
        {
            return this.Entitlements(module, mode, null);
        }

        /// <summary>
        /// Returns all entitlements in the licence that match the input arguments.
        /// Where arguments may be omitted by being specified as null.
        /// </summary>
        public virtual LicenseEntitlement[] Entitlements(string module, string mode, string id)
        {
            // Each non-null filter is an exact, case-sensitive, culture-sensitive comparison; null
            // skips that filter. For example Entitlements("SBC Manager", null, null) returns every
            // mode of that module. An entitlement with a null Module throws when a module filter
            // is given.
            List<LicenseEntitlement> licenses = new List<LicenseEntitlement>();
            foreach (LicenseEntitlement license in _entitlements)
            {
                if (module != null && license.Module.CompareTo(module) != 0)
                {
                    continue;
                }

                if (mode != null && license.Mode.CompareTo(mode) != 0)
                {
                    continue;
                }

                if (id != null && license.ID.CompareTo(id) != 0)
                {
                    continue;
                }

                licenses.Add(license);
            }

            return licenses.ToArray();
        }
		#endregion

        /// <summary>
        /// The only key used to check signatures. Any key information inside the signed document is
        /// not used.
        /// </summary>
        private static string _public_key = "<RSAKeyValue><Modulus>47+rHmt53qiwYHBEPddfltwLY8bDN2lVmDy6wVJsZ5haeo78c638u+Pjabp3fzJljqC+cGJeN8E94hHVylKQP3c5pixaciLzwNbcvwcGNiOt3lQyxsYHCK3xUuU1qoOU9WHaRH5iRNgFoHSXSWafsL+fsJ8vHXVOMBIB6X49fps=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Verify the XML Signed element in a SignedXml document.
        /// </summary>
        public static bool VerifySignedXml(XmlDocument doc)
        {
            SignedXml verification = new SignedXml(doc);

            // Matches Signature elements by name anywhere in the document. Exactly one must exist,
            // otherwise a CryptographicException is thrown before any key work.
            XmlNodeList nodes = doc.GetElementsByTagName("Signature");

            // Are there too many or not enough signatures?
            if (nodes.Count == 0)
            {
                throw new CryptographicException("Verification failed: No Signature was found in the document.");
            }
            else if (nodes.Count >= 2)
            {
                throw new CryptographicException("Verification failed: More that one signature was found for the document.");
            }

            // Verify the XML signature in the SignedXml object and return
            // the result.
            // throws Exception if cannot verify
            verification.LoadXml((XmlElement)nodes[0]);

            // The key container lives in the machine key store. The error message below describes
            // the access failure this can cause.
            using (RSACryptoServiceProvider rsa_key = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseMachineKeyStore }))
            {
                bool result;
                try
                {
                    //The keyvalue section isn't loaded by  .loadxml, so have to manually import public key, and validate explicitly:
                    rsa_key.FromXmlString(_public_key);

                    // The signature is checked against the embedded key alone.
                    result = verification.CheckSignature(rsa_key);

                    rsa_key.Clear();
                }
                catch (System.Security.Cryptography.CryptographicException ex)
                {
                    string err = "Error initializing RSA public key.  This most often occurs when the token of the thread creating the key does not have access to the machine key store.  This may require the executing thread to impersonate a more privileged user.";
                    Logger.Exception(err, ex);
                    // Failures while importing or checking are logged and rethrown as a plain
                    // Exception that wraps the original. The signature-count exceptions above are
                    // thrown before this try block and are not wrapped.
                    throw new Exception(err, ex);
                }
                finally
                {
                    // Disposal errors are swallowed. The enclosing using also disposes the same
                    // object afterwards.
                    try
                    {
                        ((IDisposable)rsa_key).Dispose();
                    }
                    catch
                    {
                    }
                }

                return result;
            }
        }

		/// <summary>
		/// Source of the entitlements that Aggregate maps. The XML and binary readers replace it
		/// whole.
		/// </summary>
		public ObrotroLicenseFileAggregator ObrotroLicenses { get; set; }
        /// <summary>
        /// Snapshot taken by MakePostObrotroLicenseFile. Each Aggregate restores usage and dates
        /// from it.
        /// </summary>
        public LicenseFile PreObrotroLicenseFile { get; set; }

		/// <summary>
		/// Builds a new LicenseId from the Guid's string on every call.
		/// </summary>
		public LicenseId ID { get { return new LicenseId(this._guid.ToString()); } }

        /// <summary>
        /// Returns a new array on each call, but holds the same entitlement objects as the live
        /// list.
        /// </summary>
        public LicenseEntitlement[] Entitlements()
        {
            return this.Entitlements(null, null, null);
        }

        public string SalesReference
        {
            get { return _sales_reference; }
            set { _sales_reference = value; }
        }

        /// <summary>
        /// Left out by XmlSerializer; Serialise writes named values by hand instead.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> NamedValues
        {
            get { return _named_values; }
            set { _named_values = value; }
        }

        public Guid? UpgradeCode
        {
            get { return this._upgrade_code; }
            set { this._upgrade_code = value; }
        }

		public UpgradeModeEnum UpgradeMode
		{
			get { return this._upgrade_mode; }
			set { this._upgrade_mode = value; }
		}        

		/// <summary>
		/// Gets or sets the maximum server version for which this license is valid.
        /// </summary>
        public BuildVersion MaxServerVersion
		{
			// Never returns null.
			get { return _max_server_version ?? new BuildVersion(); }
			set { _max_server_version = value; }
		}

        string ILicenseInfo3.MaxServerVersion
        {
            // Unlike the public property, this view returns null when no maximum version is set.
            get { return (_max_server_version != null) ? _max_server_version.ToString() : null; }
        }
        #region ISerializable Members

        /// <summary>
        /// Writes every key each time, tagged with CURRENT_VERSION. The keys must match those the
        /// binary constructor reads.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ClientId", this.ClientId);
            info.AddValue("CompanyAddress", this.CompanyAddress);
            info.AddValue("CompanyName", this.CompanyName);
            info.AddValue("ContactEmail", this.ContactEmail);
            info.AddValue("Guid", this.Guid);
            info.AddValue("InstallID", this.InstallID);
            info.AddValue("ServerLockdownProviderType", this.ServerLockdownProviderType);
            info.AddValue("Entitlements", this._entitlements);
            info.AddValue("Version", LicenseFile.CURRENT_VERSION);
            info.AddValue("SalesReference", this._sales_reference);
            info.AddValue("NamedValues", this._named_values);
            info.AddValue("UpgradeCode", this._upgrade_code);
            info.AddValue("UpgradeMode", this._upgrade_mode);
			info.AddValue("MaxServerVersion", this._max_server_version);
			info.AddValue(_obrotro_license_files_element, ObrotroLicenses);
			info.AddValue(_pre_obrotro_license_file_element, this.PreObrotroLicenseFile);
			info.AddValue(_is_post_obrotro_license_file_attribute, this.IsPostObrotroLicenseFile);
            info.AddValue(_has_had_retail_license_attribute, this.HasHadRetailLicense);
            info.AddValue(this._platinum_expiry_attribute, this.PlatinumExpiry);
        }
        #endregion

        /// <summary>
        /// Maps a Obrotro product edition module name to a number of entitlements
        /// </summary>
        private List<Pair<string, string>> GetEntitlementMapping(string Obrotro_P_E_M)
        {
            string module;
            List<Pair<string, string>> entitlements = new List<Pair<string, string>>();

            switch (Obrotro_P_E_M)
            {
                case "GALNORIO_DCM_APP":
                    module = "Desktop Compatibility Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
                case "GALNORIO_SBC_APP":
                    module = "SBC Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
                case "GALNORIO_SCM_APP":
                    module = "Server Compatibility Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
                case "GALNORIO_PM_APP":
                    module = "Production Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
                case "GALNORIO_VM_APP":
                    module = "Virtualisation Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
                case "GALNORIO_WC_APP":
                    module = "WebApp Compatibility Manager";
                    entitlements.AddRange(
                        new Pair<string, string>[]
                        {
                            new Pair<string, string>(module, "Remediation"),
                            new Pair<string, string>(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE),
                            new Pair<string, string>(module, "QuickStart"),
                        });
                    break;
            }

            return entitlements;
        }

        /// <summary>
        /// Entry point for newly supplied license files.
        /// </summary>
        internal void Add(FileData[] license_files, bool eval_licenses, DateTime now)
        {
            this.Aggregate(license_files, eval_licenses, now);
        }

        /// <summary>
        /// Re-aggregates with no new files.
        /// </summary>
        public void Aggregate(bool eval_licenses, DateTime now)
        {
            this.Aggregate(new FileData[0], eval_licenses, now);
        }

        private void Aggregate(FileData[] license_files, bool eval_licenses, DateTime now)
        {
			// The aggregator merges the new files, taking the current retail flag into account.
			this.ObrotroLicenses.Aggregate(license_files, HasHadRetailLicense);

            // Once true, the retail flag is never cleared here.
            if (!this.HasHadRetailLicense)
            {
                this.HasHadRetailLicense = this.ObrotroLicenses.Entitlements.Any(
                    delegate(KeyValuePair<string, ObrotroLicenseEntitlement> ent)
                    {
                        return IsLicenseTypeRetail(ent.Value.LicenseType);
                    });
            }

			// Every usage limit starts again from zero or from the snapshot value before the
			// configure and AddUsage steps below. An entitlement absent from the snapshot keeps
			// its place in the list but restarts at zero.
			ResetEntitlementsFromPreObrotroLicenseFile();

            // configure the pre-obrotro entitlements
			this.ConfigurePlatformEntitlements_PreObrotro();
			this.Configure64BitManagerEntitlements_PreObrotro();			
			this.ConfigureQualityManagerEntitlements_PreObrotro();
			this.ConfigureCustomReportsEntitlements_PreObrotro();

			// map, then add the obrotro entitlements
			List<LicenseEntitlementImpl> mapped_obrotro_ents = this.GetMappedObrotroEntitlements(this.ObrotroLicenses.Entitlements, eval_licenses);
			mapped_obrotro_ents.ForEach(delegate(LicenseEntitlementImpl ent)
			{
				this.AddObrotroEntitlement(ent);
			});

			// configure the post-Obrotro entitlements
			ConfigurePlatformEntitlements_PostObrotro(mapped_obrotro_ents);
			Configure64BitManagerEntitlements_PostObrotro(mapped_obrotro_ents);
			this.ConfigureQualityManagerEntitlements_PostObrotro(mapped_obrotro_ents);
			this.ConfigureCustomReportsEntitlements_PostObrotro(mapped_obrotro_ents);

            LicenseEntitlementImpl custom_report_non_platinum;
            // The hidden non-Platinum copy is dropped and rebuilt from the first Custom Reports
            // entitlement of any mode. This happens before Platinum activation, so the copy never
            // reflects the Platinum grant.
            custom_report_non_platinum = _entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Module == "Custom Reports (non-Platinum) (hidden)"; });
            if (custom_report_non_platinum != null)
            {
                _entitlements.Remove(custom_report_non_platinum);
            }

            LicenseEntitlementImpl cr_ent = _entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Module == "Custom Reports"; });
            if (cr_ent != null)
            {
                custom_report_non_platinum = new LicenseEntitlementImpl();
                custom_report_non_platinum.Comment = cr_ent.Comment;
                custom_report_non_platinum.CurrentUsage = cr_ent.CurrentUsage;
                custom_report_non_platinum.End = cr_ent.End;
                custom_report_non_platinum.ID = cr_ent.ID;
                custom_report_non_platinum.InitialUsage = cr_ent.InitialUsage;
                custom_report_non_platinum.Mode = cr_ent.Mode;
                custom_report_non_platinum.SADate = cr_ent.SADate;
                custom_report_non_platinum.Start = cr_ent.Start;
                custom_report_non_platinum.UsageLimit = cr_ent.UsageLimit;
                custom_report_non_platinum.Module = "Custom Reports (non-Platinum) (hidden)";
                this.AddObrotroEntitlement(custom_report_non_platinum);
            }

            // Platinum applies only while its expiry is at or after now. Reapplying it also
            // extends PlatinumExpiry and sets the retail flag.
            if (this.PlatinumExpiry != null)
            {
                if (this.PlatinumExpiry.Value >= now)
                {
                    this.MakePlatinumActivated(this.PlatinumExpiry.Value);
                }
            }
        }

        private void ConfigureCustomReportsEntitlements_PostObrotro(List<LicenseEntitlementImpl> obrotro_entitlements)
        {
            string[] contributing_modules = this.GetCustomReportsContributing();
            this.ConfigureFromContributing_PostObrotro(obrotro_entitlements, "Custom Reports", contributing_modules);
        }

		private void ConfigureQualityManagerEntitlements_PostObrotro(List<LicenseEntitlementImpl> obrotro_entitlements)
		{
			string[] contributing_modules = this.GetQualityManagerContributing();
			this.ConfigureFromContributing_PostObrotro(obrotro_entitlements, "Quality Manager", contributing_modules);
		}

		/// <summary>
		/// 64bit Manager draws only on the two modules taken from the DCM and SCM codes.
		/// </summary>
		private void Configure64BitManagerEntitlements_PostObrotro(List<LicenseEntitlementImpl> obrotro_entitlements)
		{
			string[] contributing_modules = this.Get64bitContributing();
			this.ConfigureFromContributing_PostObrotro(obrotro_entitlements, "64bit Manager", contributing_modules);
		}

        /// <summary>
        /// For each of three modes, finds or creates this module's entitlement. If any mapped
        /// entitlement of a contributing module has that mode, passes the largest of their usage
        /// limits to AddUsage and raises SADate and End to the latest. For example, mapped DCM
        /// Remediation at 10 and SCM Remediation at 4 give 64bit Manager Remediation AddUsage(10).
        /// A new entitlement is added only when something contributed.
        /// </summary>
        private void ConfigureFromContributing_PostObrotro(List<LicenseEntitlementImpl> obrotro_entitlements, string module_name, string[] contributing_modules)
        {
            // Read once before the loop. If two existing entries share a mode, only the first is
            // updated.
            LicenseEntitlementImpl[] existing_ents = _entitlements.Where(delegate(LicenseEntitlementImpl ent) { return ent.Module == module_name; }).ToArray();
            string[] modes = new string[] { "QuickStart", AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, "Remediation" };
            foreach (string mode in modes)
            {
                bool new_created = false;
                LicenseEntitlementImpl license_ent = existing_ents.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Mode == mode; });
                if (license_ent == null)
                {
                    license_ent = new LicenseEntitlementImpl();
                    license_ent.Module = module_name;
                    license_ent.Mode = mode;
                    new_created = true;
                }

                LicenseEntitlementImpl[] contributing_modules_ents = obrotro_entitlements.Where(delegate(LicenseEntitlementImpl ent)
                {
                    return contributing_modules.Contains(ent.Module) && ent.Mode == mode;
                }).ToArray();

                if (contributing_modules_ents.Any())
                {
                    license_ent.AddUsage(contributing_modules_ents.Max(ent => ent.UsageLimit));

                    DateTime da_date = license_ent.SADate;
                    foreach (LicenseEntitlementImpl contributing_ent in contributing_modules_ents)
                    {
                        if (contributing_ent.SADate > da_date)
                        {
                            da_date = contributing_ent.SADate;
                        }
                    }
                    license_ent.SADate = da_date;

                    DateTime ent_end = license_ent.End;
                    foreach (LicenseEntitlementImpl contributing_ent in contributing_modules_ents)
                    {
                        if (contributing_ent.End > ent_end)
                        {
                            ent_end = contributing_ent.End;
                        }
                    }
                    license_ent.End = ent_end;

                    if (new_created)
                    {
                        _entitlements.Add(license_ent);
                    }
                }
            }
        }

		/// <summary>
		/// Merges by Key. With no match, the given instance itself joins the list. With a match,
		/// the later SADate and End are kept, usage goes to the existing entry's AddUsage, and the
		/// incoming Comment and Start are dropped.
		/// </summary>
		private void AddObrotroEntitlement(LicenseEntitlementImpl ent)
		{
            LicenseEntitlement existing = this.Entitlements().FirstOrDefault(delegate(LicenseEntitlement existing2) { return existing2.Key == ent.Key; });

			if (existing == null)
			{
				existing = ent;
				this._entitlements.Add(ent);
			}
			else
			{
				if (ent.SADate > existing.SADate)
				{
					existing.SADate = ent.SADate;
				}

				if (ent.End > existing.End)
				{
					existing.End = ent.End;
				}

				existing.AddUsage(ent.UsageLimit);
			}
		}

		/// <summary>
		/// attempts to decipher the quota and obrotro product edition, to figure out which entitlements, as per the current licensing document, it should added
		/// to
		/// </summary>
        private List<LicenseEntitlementImpl> GetMappedObrotroEntitlements(Dictionary<string, ObrotroLicenseEntitlement> dictionary, bool eval_licenses)
        {
            List<LicenseEntitlementImpl> mapped_entitlements = new List<LicenseEntitlementImpl>();

            foreach (ObrotroLicenseEntitlement entitlement in dictionary.Values)
            {
                List<Pair<string, string>> entitlement_mappings = this.GetEntitlementMapping(entitlement.P_E_M);

                foreach (Pair<string, string> entitlement_mapping in entitlement_mappings)
                {
                    bool new_entitlement = false;

                    string mapped_entitlement = string.Format("{0} {1}", entitlement_mapping.first, entitlement_mapping.second);
                    LicenseEntitlementImpl mapped_entitlement_by_name = mapped_entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl existing)
                    {
                        return (existing.Module + " " + existing.Mode) == mapped_entitlement;
                    });

                    if (mapped_entitlement_by_name == null)
                    {
                        mapped_entitlement_by_name = new LicenseEntitlementImpl();
                        mapped_entitlement_by_name.Module = entitlement_mapping.first;
                        mapped_entitlement_by_name.Mode = entitlement_mapping.second;

						// For evaluation licenses, an entry created in this pass runs for 30 days
						// from the current UTC time and skips the date step below on that pass.
						if (eval_licenses)
						{
							// overriding the obrotro evaluation licence to 30 days
							mapped_entitlement_by_name.Start = DateTime.UtcNow;
							mapped_entitlement_by_name.End = mapped_entitlement_by_name.Start + TimeSpan.FromDays(30);
							new_entitlement = true;
						}

                        mapped_entitlements.Add(mapped_entitlement_by_name);
                    }

					if (!new_entitlement)
					{
						// more aggregation 

						mapped_entitlement_by_name.End = mapped_entitlement_by_name.Start = DateTime.MinValue;

						if (entitlement.Expiry > mapped_entitlement_by_name.End)
						{
							mapped_entitlement_by_name.End = entitlement.Expiry;
						}
					}

                    // SADate keeps the latest subscription date among the contributing
                    // entitlements.
                    if (entitlement.SubscriptionAdvantageDate > mapped_entitlement_by_name.SADate)
                    {
                        mapped_entitlement_by_name.SADate = entitlement.SubscriptionAdvantageDate;
                    }

                    // Every contributing entitlement's quota is passed to AddUsage on the shared
                    // entry.
                    mapped_entitlement_by_name.AddUsage(entitlement.Quota);
                }
            }

            return mapped_entitlements;
        }

        private void ConfigureCustomReportsEntitlements_PreObrotro()
        {
            string[] contributing_modules = this.GetCustomReportsContributing();
            this.ConfigureFromContributing_PreObrotro("Custom Reports", contributing_modules);
        }

        /// <summary>
        /// Works like the post-Obrotro version, but reads contributors from the whole current list
        /// and sets the usage limit to the larger of its own value and the largest contributor. For
        /// example, Quality Manager QuickStart at 2 with DCM QuickStart 7 and PM QuickStart 3
        /// becomes 7.
        /// </summary>
        private void ConfigureFromContributing_PreObrotro(string module_name, string[] contributing_modules)
        {
            LicenseEntitlementImpl[] existing_ents = _entitlements.Where(delegate(LicenseEntitlementImpl ent) { return ent.Module == module_name; }).ToArray();
            string[] modes = new string[] { "QuickStart", AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, "Remediation" };
            foreach (string mode in modes)
            {
                bool new_created = false;
                LicenseEntitlementImpl license_ent = existing_ents.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Mode == mode; });
                if (license_ent == null)
                {
                    license_ent = new LicenseEntitlementImpl();
                    license_ent.Module = module_name;
                    license_ent.Mode = mode;
                    new_created = true;
                }

                // Re-read for each mode. The derived module is never one of its own contributors,
                // so entries created in earlier modes do not feed later ones.
                LicenseEntitlement[] contributing_modules_ents = this.Entitlements().Where(delegate(LicenseEntitlement ent)
                {
                    return contributing_modules.Contains(ent.Module) && ent.Mode == mode;
                }).ToArray();

                if (contributing_modules_ents.Any())
                {
                    license_ent.UsageLimit = Math.Max(license_ent.UsageLimit, contributing_modules_ents.Max(ent => ent.UsageLimit));

                    DateTime da_date = license_ent.SADate;
                    foreach (LicenseEntitlement contributing_ent in contributing_modules_ents)
                    {
                        if (contributing_ent.SADate > da_date)
                        {
                            da_date = contributing_ent.SADate;
                        }
                    }
                    license_ent.SADate = da_date;

                    DateTime ent_end = license_ent.End;
                    foreach (LicenseEntitlement contributing_ent in contributing_modules_ents)
                    {
                        if (contributing_ent.End > ent_end)
                        {
                            ent_end = contributing_ent.End;
                        }
                    }
                    license_ent.End = ent_end;

                    if (new_created)
                    {
                        _entitlements.Add(license_ent);
                    }
                }
            }
        }

        private void ConfigureQualityManagerEntitlements_PreObrotro()
        {
            string[] contributing_modules = this.GetQualityManagerContributing();
            this.ConfigureFromContributing_PreObrotro("Quality Manager", contributing_modules);
        }

		private void Configure64BitManagerEntitlements_PreObrotro()
		{
			string[] contributing_modules = this.Get64bitContributing();
			this.ConfigureFromContributing_PreObrotro("64bit Manager", contributing_modules);
		}

		/// <summary>
		/// Module names come from index 0 of each mapping, so they are written in one place. Custom
		/// Reports and Quality Manager draw on all six modules.
		/// </summary>
		private string[] GetCustomReportsContributing()
		{
			string[] arr = new string[]
			{
				this.GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_SBC_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_PM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_VM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_WC_APP")[0].first,
			};

			return arr;
		}

		private string[] GetQualityManagerContributing()
		{
			string[] arr = new string[]
			{
				this.GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_SBC_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_PM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_VM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_WC_APP")[0].first,
			};

			return arr;
		}

		private string[] Get64bitContributing()
		{
			string[] arr = new string[]
			{
				this.GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
				this.GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
			};

			return arr;
		}

        private void ConfigurePlatformEntitlements()
        {
            LicenseEntitlementImpl platform_ent = _entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Module == LicenseEntitlementImpl.PLATFORM_MODULE; });

            if (platform_ent == null)
            {
                platform_ent = new LicenseEntitlementImpl();
                platform_ent.Module = platform_ent.Mode = platform_ent.ID = LicenseEntitlementImpl.PLATFORM_MODULE;
                platform_ent.Comment = "Platform License";
                _entitlements.Add(platform_ent);
            }

            string[] platform_contributing_entitlements = new string[] 
					{
						GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
						GetEntitlementMapping("GALNORIO_SBC_APP")[0].first,
						GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
						GetEntitlementMapping("GALNORIO_VM_APP")[0].first
					};

            IEnumerable<LicenseEntitlement> contributing_ents = this.Entitlements().Where(delegate(LicenseEntitlement ent)
            {
                return platform_contributing_entitlements.Contains(ent.Module);
            });

            if (contributing_ents.Any())
            {
                platform_ent.AddUsage(contributing_ents.Max(ent => ent.UsageLimit));
            }

			string web_app_module_name = GetEntitlementMapping("GALNORIO_WC_APP")[0].first;
			contributing_ents = this.Entitlements().Where(delegate(LicenseEntitlement ent)
			{
				return ent.Module == web_app_module_name;
			});

			if (contributing_ents.Any())
			{
				platform_ent.AddUsage(contributing_ents.Max(ent => ent.UsageLimit));
			}

			if (this.ObrotroLicenses.Entitlements.Any())
            {
                DateTime da_date = DateTime.MinValue;
                foreach (KeyValuePair<string, ObrotroLicenseEntitlement> kvp in this.ObrotroLicenses.Entitlements)
                {
                    if (kvp.Value.SubscriptionAdvantageDate > da_date)
                    {
                        da_date = kvp.Value.SubscriptionAdvantageDate;
                    }
                }
                platform_ent.SADate = da_date;

                DateTime ent_end = DateTime.MinValue;
                foreach (KeyValuePair<string, ObrotroLicenseEntitlement> kvp in this.ObrotroLicenses.Entitlements)
                {
                    if (kvp.Value.Expiry > ent_end)
                    {
                        ent_end = kvp.Value.Expiry;
                    }
                }
                platform_ent.End = ent_end;
            }
        }

		/// <summary>
		/// Makes sure a Platform entitlement exists, with Module, Mode and ID all set to the
		/// platform module name. Units are the largest usage among the DCM, SBC, SCM and VM modules
		/// in any mode, plus the largest WebApp usage. For example DCM 10, VM 4 and WebApp 3 give
		/// 13, and an existing limit of 15 stays 15.
		/// </summary>
		private void ConfigurePlatformEntitlements_PreObrotro()
		{
			LicenseEntitlementImpl platform_ent = _entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Module == LicenseEntitlementImpl.PLATFORM_MODULE; });

			if (platform_ent == null)
			{
				platform_ent = new LicenseEntitlementImpl();
				platform_ent.Module = platform_ent.Mode = platform_ent.ID = LicenseEntitlementImpl.PLATFORM_MODULE;
				platform_ent.Comment = "Platform License";
				_entitlements.Add(platform_ent);
			}

			int _platform_units = 0;

			string[] platform_contributing_entitlements = new string[] 
                    {
                        GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_SBC_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_VM_APP")[0].first
                    };

			IEnumerable<LicenseEntitlement> contributing_ents = this.Entitlements().Where(delegate(LicenseEntitlement ent)
			{
				return platform_contributing_entitlements.Contains(ent.Module);
			});

			if (contributing_ents.Any())
			{
				_platform_units = (int)contributing_ents.Max(ent => ent.UsageLimit);
			}

			string web_app_module_name = GetEntitlementMapping("GALNORIO_WC_APP")[0].first;
			contributing_ents = this.Entitlements().Where(delegate(LicenseEntitlement ent)
			{
				return ent.Module == web_app_module_name;
			});

			if (contributing_ents.Any())
			{
				_platform_units += (int)contributing_ents.Max(ent => ent.UsageLimit);
			}

			platform_ent.UsageLimit = Math.Max(_platform_units, platform_ent.UsageLimit);
		}

		/// <summary>
		/// Expects the Platform entitlement that the pre-Obrotro step already made during
		/// Aggregate. Adds units from the mapped list on top of the current limit. For example DCM
		/// Remediation 5, DCM Assessment 5 and WebApp QuickStart 2 add 5 + 2 = 7. SADate and End
		/// are then raised to the latest among all mapped entries, whatever their module.
		/// </summary>
		private void ConfigurePlatformEntitlements_PostObrotro(List<LicenseEntitlementImpl> obrotro_entitlements)
		{
			LicenseEntitlementImpl platform_ent = _entitlements.FirstOrDefault(delegate(LicenseEntitlementImpl ent) { return ent.Module == LicenseEntitlementImpl.PLATFORM_MODULE; });

			int _platform_units = 0;

			string[] platform_contributing_entitlements = new string[] 
                    {
                        GetEntitlementMapping("GALNORIO_DCM_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_SBC_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_SCM_APP")[0].first,
                        GetEntitlementMapping("GALNORIO_VM_APP")[0].first
                    };

			IEnumerable<LicenseEntitlementImpl> contributing_ents = obrotro_entitlements.Where(delegate(LicenseEntitlementImpl ent)
			{
				return platform_contributing_entitlements.Contains(ent.Module);
			});

			if (contributing_ents.Any())
			{
				_platform_units = (int)contributing_ents.Max(ent => ent.UsageLimit);
			}

			string web_app_module_name = GetEntitlementMapping("GALNORIO_WC_APP")[0].first;
			contributing_ents = obrotro_entitlements.Where(delegate(LicenseEntitlementImpl ent)
			{
				return ent.Module == web_app_module_name;
			});

			if (contributing_ents.Any())
			{
				_platform_units += (int)contributing_ents.Max(ent => ent.UsageLimit);
			}

			platform_ent.UsageLimit += _platform_units;

			if ((obrotro_entitlements.Any()))
			{
				DateTime da_date = platform_ent.SADate;
				foreach (LicenseEntitlementImpl ent in obrotro_entitlements)
				{
					if (ent.SADate > da_date)
					{
						da_date = ent.SADate;
					}
				}
				platform_ent.SADate = da_date;

				DateTime ent_end = platform_ent.End;
				foreach (LicenseEntitlementImpl ent in obrotro_entitlements)
				{
					if (ent.End > ent_end)
					{
						ent_end = ent.End;
					}
				}
				platform_ent.End = ent_end;
			}
		}

        /// <summary>
        /// Zeroes every usage limit. Where the snapshot has an entry with the same Key, copies its
        /// Start and End, and restores its usage only if End equals Start or End is still after the
        /// current UTC time. A snapshot entry with a past End and a different Start therefore
        /// leaves usage at zero with the old dates. The current time is taken directly here, not
        /// from Aggregate's now.
        /// </summary>
        private void ResetEntitlementsFromPreObrotroLicenseFile()
        {
            foreach (LicenseEntitlementImpl ent in this._entitlements)
            {
                ent.UsageLimit = 0;

                if (this.PreObrotroLicenseFile != null)
                {
                    LicenseEntitlement[] precitrix_entitlements = this.PreObrotroLicenseFile.Entitlements();
                    LicenseEntitlement old_ent = precitrix_entitlements.FirstOrDefault(delegate(LicenseEntitlement old_ent2) { return old_ent2.Key == ent.Key; });

                    if (old_ent != null)
                    {
                        ent.Start = old_ent.Start;
                        ent.End = old_ent.End;

                        if (ent.End == ent.Start || DateTime.UtcNow < ent.End)
                        {
                            ent.UsageLimit = old_ent.UsageLimit;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Empties only the entitlement list; the aggregator and snapshot are untouched.
		/// </summary>
		internal void ClearEntitlements()
		{
			_entitlements.Clear();
		}

        /// <summary>
        /// Returns a new array holding the result of each stored file's Clone, in stored order.
        /// </summary>
        public FileData[] ObrotroLicenseFiles
        {
            get 
            {
                FileData[] file_datasets;
                file_datasets = new FileData[ObrotroLicenses.LicenseFiles.Count];
                for (int i = 0; i < file_datasets.Length; i++)
                {
                    file_datasets[i] = (FileData)ObrotroLicenses.LicenseFiles[i].Clone();
                }
                return file_datasets;
            }
        }


        /// <summary>
        /// Makes a copy through a binary round-trip, which runs the binary constructor. If this
        /// instance is not yet flagged post-Obrotro, the copy takes its own snapshot and aggregates
        /// during construction.
        /// </summary>
        internal LicenseFile Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                return (LicenseFile)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Exposes only entitlements whose mode is Assessment, ignoring case, each converted to the
        /// second entitlement type.
        /// </summary>
        LicenseEntitlement2[] ILicenseInfo5.Entitlements
        {
            get
            {
                return this.Entitlements()
                    .Where(delegate(LicenseEntitlement ent) { return string.Compare(ent.Mode, LicenseFile.AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, true) == 0; })
                    .Select(delegate(LicenseEntitlement ent) { return LicenseEntitlement2.Convert(ent); })
                    .ToArray();
            }
        }

        /// <summary>
        /// Uses the first entitlement whose Module and Mode are both "Platform", ignoring case.
        /// With none it returns DateTime.MinValue, never null.
        /// </summary>
        DateTime? ILicenseInfo5.SADate
        {
            get
            {
                const string platform = "Platform";
                var ents = this.Entitlements()
                    .Where(
                    delegate(LicenseEntitlement ent)
                    {
                        return string.Compare(ent.Module, platform, true) == 0 && string.Compare(ent.Mode, platform, true) == 0;
                    });

                if (!ents.Any())
                {
                    return DateTime.MinValue;
                }

                return ents.First().SADate;
            }
        }

        /// <summary>
        /// Shared by MakePlatinumActivated and ResetPlatinumActivatedEntitlements so that both act
        /// on the same modules.
        /// </summary>
        public static string[] PlatinumActivatedModules = new string[] 
        { 
            "SBC Manager", 
            "Custom Reports", 
            "Production Manager",
        };

        /// <summary>
        /// For each Platinum module, merges in an Assessment entitlement with usage int.MaxValue
        /// that ends at the given expiry. PlatinumExpiry only moves later: an existing later expiry
        /// is kept. The retail flag is always set.
        /// </summary>
        internal void MakePlatinumActivated(DateTime expiry)
        {
            foreach (string mod in LicenseFile.PlatinumActivatedModules)
            {
                LicenseEntitlementImpl ent = new LicenseEntitlementImpl();
                ent.End = expiry;
                ent.Start = DateTime.MinValue;
                ent.Mode = AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE;
                ent.Module = mod;
                ent.UsageLimit = int.MaxValue;
                ent.Comment = "Platinum activated";
                this.AddObrotroEntitlement(ent);
            }

            if (this.PlatinumExpiry == null || this.PlatinumExpiry.Value < expiry)
            {
                this.PlatinumExpiry = expiry;
            }

            this.HasHadRetailLicense = true;
        }

        /// <summary>
        /// Changes the live entitlements in place through the references that Entitlements()
        /// returns. It affects every mode of the Platinum modules, not just Assessment, and sets
        /// End to the current UTC time.
        /// </summary>
        internal void ResetPlatinumActivatedEntitlements()
        {
            foreach(LicenseEntitlement ent in this.Entitlements().Where(delegate(LicenseEntitlement candidate) { return PlatinumActivatedModules.Contains(candidate.Module); }))
            {
                ent.UsageLimit = 0;
                ent.End = DateTime.UtcNow;
                ent.Comment = string.Empty;
            }
        }
    }
}
