/*
 * Exports an Active Directory snapshot into a generic entity graph. It covers scopes of management
 * (SOMs), groups, software package categories, packages with their group policy objects, users and
 * computers. Collect runs the exporters in a fixed order because later ones read the caches that
 * earlier ones fill. GetSoms fills _soms, which WriteSomMembers walks. GetGroups fills
 * _group_dn_to_sid and _group_memberof, which membership resolution uses. GetPackages fills _gpos,
 * which GetAssignedPackages uses to work out which packages reach each user and computer. All work
 * goes through one Connection and one GpoApplyAccessCheck, both owned by the Collector and
 * released by Dispose.
 */
namespace BriveTor.ASM.Integration.Ads
{
	using System;
	using System.Collections.Generic;
	using System.DirectoryServices;
	using System.Security.AccessControl;
	using System.Security.Principal;
	using System.Threading;
	using BriveTor.ASM.Common.GenericData;

/// <summary>
/// Owns an open directory connection and the caches built during one export; dispose it to release
/// the connection and the access checker.
/// </summary>
public class Collector : IDisposable
{
	/// <summary>
	/// Receives a completion percentage from 0 to 100 and a short description of the current step.
	/// </summary>
	public delegate void ProgressCallback (int percent, string action);
	public event ProgressCallback Callback;

	public
	Collector (string dc, string username, string password, WaitHandle cancel_event, TimeSpan timeout)
	{
		// If any step fails, the partly built object is disposed before the exception is rethrown,
		// so a failed constructor leaves no connection open.
		try
		{
			if (Callback != null)
				Callback (0, "Opening connection to Active Directory");

			// The cancel handle and timeout go to the connection, which uses them for its
			// directory operations.
			_ads = new Connection (cancel_event, timeout);
			_ads.Open (dc, username, password);
			_access_check = new GpoApplyAccessCheck ();
			_group_dn_to_sid = new Dictionary<string, string> ();
			_group_memberof = new Dictionary<string, string[]> ();
		}
		catch (Exception e)
		{
			Dispose ();
			throw e;
		}
	}

	/// <summary>
	/// Each field is nulled after disposal, so a second call does nothing further.
	/// </summary>
	public void Dispose ()
	{
		if (_access_check != null)
			_access_check.Dispose ();
		_access_check = null;

		if (_ads != null)
			_ads.Dispose ();
		_ads = null;
	}
	System.Guid GuidConverter (Object obj)
	{
		return new System.Guid ((byte[]) obj);
	}

	/// <summary>
	/// Multi-valued attributes arrive as object[] and become a Guid[] element by element; a single
	/// value is treated as one byte[].
	/// </summary>
	object ToGuid (Object obj)
	{
		if (obj is object[]) {
			return Array.ConvertAll ((object[]) obj, GuidConverter);
		}
		return GuidConverter (obj);
	}

	/// <summary>
	/// The dictionary maps each base DN to be searched to whether its subtree is searched too. The
	/// phases run in dependency order: SOMs, then groups, then categories and packages, then users
	/// and computers.
	/// </summary>
	public void Collect (Common.GenericData.Entity xml, Dictionary <string, bool> dns)
	{
		// Each DN costs four steps (SOMs, groups, users, computers), plus one each for categories
		// and packages; with one DN the total is 6 and progress reports 0, 16, 33, 50, 66, 83,
		// then 100.
		int total = (dns.Keys.Count * 4 + 2);
		int current = 0;

		foreach (string dn in dns.Keys)
		{
			if (Callback != null)
				Callback (100 * current++ / total, "Exporting SOMs");
			GetSoms (xml, dn, dns[dn]);
		}
		foreach (string dn in dns.Keys)
		{
			if (Callback != null)
				Callback (100 * current++ / total, "Exporting groups");
			// Groups must be collected before packages and accounts, since GetPackages and
			// MemberOfSids look SIDs up in the group caches.
			GetGroups (xml, dn, dns[dn]);
		}
		if (Callback != null)
			Callback (100 * current++ / total, "Exporting package categories");
		GetCategories (xml);

		if (Callback != null)
			Callback (100 * current++ / total, "Exporting packages");
		// Packages must be collected before users and computers, because GetAssignedPackages reads
		// the _gpos cache built here.
		GetPackages (xml);

		foreach (string dn in dns.Keys)
		{
			if (Callback != null)
				Callback (100 * current++ / total, "Exporting users");
			GetUsers (xml, dn, dns[dn]);
		}
		foreach (string dn in dns.Keys)
		{
			if (Callback != null)
				Callback (100 * current++ / total, "Exporting computers");
			GetComputers (xml, dn, dns[dn]);
		}
		if (Callback != null)
			Callback (100, "Export complete");
	}

	/// <summary>
	/// Exports from the connection's default naming context with subtree search enabled.
	/// </summary>
	public void Collect (Common.GenericData.Entity xml)
	{
		Dictionary<string, bool> dns = new Dictionary<string, bool> ();
		dns[_ads.DefaultContext] = true;
		Collect (xml, dns);
	}

	public string DomainSid { get { return _ads.DomainSid; } }
	public string DomainName { get { return _ads.DomainName; } }
	public string NetbiosDomainName { get { return _ads.NetbiosDomainName; } }

	/// <summary>
	/// Walks upward through the cached group-of-group graph with a depth-first search. It adds an
	/// indirect membership for every group the member reaches through another group. The shared
	/// dictionary marks visited groups, so cycles and diamonds end, and each group yields one
	/// relation.
	/// </summary>
	void WriteIndirectGroupMembers (Common.GenericData.Entity xml, Dictionary<string, bool> groups, string membertype,
			string membersid, string groupsid)
	{
		if (!_group_memberof.ContainsKey (groupsid))
			return;

		foreach (string g in _group_memberof[groupsid]) {
			if (!groups.ContainsKey (g)) {
				groups[g] = true;
				xml.AddRelation ("AdIndirectGroupMember", membertype, membersid, "AdGroup", g);
				WriteIndirectGroupMembers (xml, groups, membertype, membersid, g);
			}
		}
	}

	/// <summary>
	/// Writes a direct membership for each distinct group SID in memberof, then its transitive
	/// groups. One visited set is shared across the whole call, so a group already reached
	/// indirectly is not written again.
	/// </summary>
	void WriteGroupMembers (Common.GenericData.Entity xml, string type, string sid, string[] memberof)
	{
		Dictionary<string, bool> done = new Dictionary<string, bool> ();
		foreach (string g in memberof) {
			if (!done.ContainsKey (g)) {
				done[g] = true;
				xml.AddRelation ("AdGroupMember", type, sid, "AdGroup", g);
				WriteIndirectGroupMembers (xml, done, type, sid, g);
			}
		}
	}

	private class GroupInfo {
		private string[] _memberof;
		public GroupInfo (string[] memberof) {
			_memberof = memberof;
		}
		public string[] memberof { get { return _memberof; } }
	};

	/// <summary>
	/// Maps a group SID to the SIDs of the groups it directly belongs to; filled by GetGroups and
	/// also used to tell whether a SID is a known group.
	/// </summary>
	private Dictionary<string, string[]> _group_memberof;
	/// <summary>
	/// Turns memberOf DNs into group SIDs, dropping any DN not in _group_dn_to_sid. The attribute
	/// may come as a single string, string[] or object[]. An int primary group id is joined to the
	/// domain SID as a RID, for example DomainSid S-1-5-21-1-2-3 with 1000 gives
	/// S-1-5-21-1-2-3-1000.
	/// </summary>
	string[] MemberOfSids (object memberof, object primary_sid)
	{
		List<string> result = new List<string> ();

		if (memberof is String) {
			if (_group_dn_to_sid.ContainsKey (memberof as string))
				result.Add (_group_dn_to_sid[memberof as string]);
		} else if (memberof is string[]) {
			foreach (string m in memberof as string[]) {
				if (_group_dn_to_sid.ContainsKey (m))
					result.Add (_group_dn_to_sid[m]);
			}
		} else if (memberof is object[]) {
			foreach (string m in memberof as object[]) {
				if (_group_dn_to_sid.ContainsKey (m))
					result.Add (_group_dn_to_sid[m]);
			}
		}
		if (primary_sid is int)
			result.Add (string.Format ("{0}-{1}", DomainSid, primary_sid));
		return result.ToArray ();
	}

	/// <summary>
	/// Maps a group DN, as returned by the enumerator, to its SID string; memberOf values are
	/// resolved through it.
	/// </summary>
	Dictionary<string, string> _group_dn_to_sid;

	/// <summary>
	/// Enumerates groups under dn and writes one AdGroup entity per group, keyed by SID. Groups
	/// without a SID are skipped.
	/// </summary>
	void GetGroups (Common.GenericData.Entity xml, string dn, bool subtree)
	{
		Dictionary<string, object> groupdns = new Dictionary<string, object> ();
		using (GroupEnumerator iter = new GroupEnumerator (_ads, dn, subtree)) {
			for (Group group; (group = iter.Next ()) != null;) {
				using (group) {
					SecurityIdentifier sid = group.SecurityIdentifier;
					if (sid == null)
						continue;

					string gsidstr = sid.Value;
					Common.GenericData.Entity xmlgroup = xml.AddEntity ("AdGroup", gsidstr);
					xmlgroup.AddValue ("DN", group.Dn);
					xmlgroup.AddValue ("SecurityIdentifier", gsidstr);
					xmlgroup.AddValue ("GroupType", group.GroupType.ToString ());
					xmlgroup.AddValue ("CommonName", group["cn"]);
					xmlgroup.AddValue ("CreateTimeStamp", group["createTimeStamp"]);
					xmlgroup.AddValue ("Description", group["description"]);
					xmlgroup.AddValue ("DisplayName", group["displayName"]);
					xmlgroup.AddValue ("Comment", group["info"]);
					xmlgroup.AddValue ("Mail", group["mail"]);
					xmlgroup.AddValue ("SamAccountName", group["samAccountName"]);
					// The raw memberOf is only stored here and resolved after the loop. This lets
					// a group that refers to another group enumerated later in the same pass still
					// find that group's SID.
					groupdns[gsidstr] = group["memberOf"];

					_group_dn_to_sid[group.Dn] = gsidstr;
					WriteSomMembers (xml, "AdGroup", gsidstr, group.Ou);
				}
			}
		}

		// All memberships are resolved before any are written, because WriteIndirectGroupMembers
		// reads other groups' entries in _group_memberof.
		foreach (string sid in groupdns.Keys)
			_group_memberof[sid] = MemberOfSids (groupdns[sid], null);
		foreach (string sid in groupdns.Keys)
			WriteGroupMembers (xml, "AdGroup", sid, _group_memberof[sid]);
	}

	/// <summary>
	/// Enumerates user accounts under dn, writes an AdUser entity keyed by SID with its attributes,
	/// and then writes its SOM, group and package relations.
	/// </summary>
	void GetUsers (Common.GenericData.Entity xml, string dn, bool subtree)
	{
		using (UserEnumerator iter = new UserEnumerator (_ads, dn, subtree)) {
			for (User user; (user = iter.Next ()) != null;) {
				using (user) {
					SecurityIdentifier sid = user.SecurityIdentifier;
					if (sid == null)
						continue;
					string usidstr = sid.Value;
					Common.GenericData.Entity xmlgroup = xml.AddEntity ("AdUser", usidstr);
					xmlgroup.AddValue ("DN", user.Dn);
					xmlgroup.AddValue ("SecurityIdentifier", usidstr);
					xmlgroup.AddValue ("CommonName", user["cn"]);
					xmlgroup.AddValue ("Company", user["company"]);
					xmlgroup.AddValue ("CountryCode", user["countryCode"]);
					xmlgroup.AddValue ("CountryName", user["c"]);
					xmlgroup.AddValue ("CreateTimeStamp", user["createTimeStamp"]);
					xmlgroup.AddValue ("Department", user["department"]);
					xmlgroup.AddValue ("Description", user["description"]);
					xmlgroup.AddValue ("DisplayName", user["displayName"]);
					xmlgroup.AddValue ("Division", user["division"]);
					xmlgroup.AddValue ("EmailAddress", user["mail"]);
					xmlgroup.AddValue ("EmployeeID", user["employeeID"]);
					xmlgroup.AddValue ("GivenName", user["givenName"]);
					xmlgroup.AddValue ("HomeDirectory", user["homeDirectory"]);
					xmlgroup.AddValue ("HomeDrive", user["homeDrive"]);
					xmlgroup.AddValue ("Initials", user["initials"]);
					xmlgroup.AddValue ("LocaleID", user["localeID"]);
					xmlgroup.AddValue ("LocalityName", user["l"]);
					xmlgroup.AddValue ("Manager", user["manager"]);
					xmlgroup.AddValue ("OrganizationName", user["o"]);
					xmlgroup.AddValue ("OtherName", user["middleName"]);
					xmlgroup.AddValue ("PhysicalDeliveryOfficeName", user["physicalDeliveryOfficeName"]);
					xmlgroup.AddValue ("PostalCode", user["postalCode"]);
					xmlgroup.AddValue ("PostOfficeBox", user["postOfficeBox"]);
					xmlgroup.AddValue ("ProfilePath", user["profilePath"]);
					xmlgroup.AddValue ("SamAccountName", user["samAccountName"]);
					xmlgroup.AddValue ("ScriptPath", user["scriptPath"]);
					xmlgroup.AddValue ("StreetAddress", user["streetAddress"]);
					xmlgroup.AddValue ("Surname", user["sn"]);
					xmlgroup.AddValue ("TextCountry", user["co"]);
					xmlgroup.AddValue ("Title", user["title"]);

					/* Write relations */
					WriteSomMembers (xml, "AdUser", usidstr, user.Ou);
					// The primary group comes from primaryGroupId rather than memberOf, so
					// MemberOfSids is given both.
					WriteGroupMembers (xml, "AdUser", usidstr, MemberOfSids (user["memberOf"],
						user["primaryGroupId"]));
					// This relies on _gpos, which GetPackages has already filled.
					GetAssignedPackages (xml, user, true);
				}
			}
		}

	}

	/// <summary>
	/// Same as GetUsers for computer accounts. The computer is passed to GetAssignedPackages as a
	/// User, so Computer must derive from User.
	/// </summary>
	void GetComputers (Common.GenericData.Entity xml, string dn, bool subtree)
	{
		using (ComputerEnumerator iter = new ComputerEnumerator (_ads, dn, subtree)) {
			for (Computer computer; (computer = iter.Next ()) != null;) {
				using (computer) {
					SecurityIdentifier sid = computer.SecurityIdentifier;
					if (sid == null)
						continue;
					string csidstr = sid.Value;
					Common.GenericData.Entity xmlcomp = xml.AddEntity ("AdComputer", csidstr);
					xmlcomp.AddValue ("DN", computer.Dn);
					xmlcomp.AddValue ("SecurityIdentifier", csidstr);
					xmlcomp.AddValue ("CommonName", computer["cn"]);
					xmlcomp.AddValue ("CreateTimeStamp", computer["createTimeStamp"]);
					xmlcomp.AddValue ("Description", computer["description"]);
					xmlcomp.AddValue ("DnsHostName", computer["dnsHostName"]);
					xmlcomp.AddValue ("Location", computer["location"]);
					xmlcomp.AddValue ("OperatingSystem", computer["operatingSystem"]);
					xmlcomp.AddValue ("OperatingSystemHotfix", computer["operatingSystemHotfix"]);
					xmlcomp.AddValue ("OperatingSystemServicePack", computer["operatingSystemServicePack"]);
					xmlcomp.AddValue ("OperatingSystemVersion", computer["operatingSystemVersion"]);
					xmlcomp.AddValue ("SamAccountName", computer["samAccountName"]);

					/* Write relations */
					WriteSomMembers (xml, "AdComputer", csidstr, computer.Ou);
					WriteGroupMembers (xml, "AdComputer", csidstr, MemberOfSids (computer["memberOf"],
						computer["primaryGroupId"]));
					GetAssignedPackages (xml, computer, false);
				}
			}
		}
	}

	/// <summary>
	/// Writes one AdCategory entity per category, keyed by its cn, with a child entity for each
	/// code and name description.
	/// </summary>
	void GetCategories (Common.GenericData.Entity xml)
	{
		using (CategoryEnumerator iter = new CategoryEnumerator (_ads)) {
			for (Category category; (category = iter.Next ()) != null;) {
				using (category) {
					Common.GenericData.Entity xmlcat = xml.AddEntity ("AdCategory", (string) category["cn"]);
					xmlcat.AddValue ("CommonName", category["cn"]);

					foreach (Category.Description desc in category.Descriptions)
					{
						Common.GenericData.Entity xmlcodname = xmlcat.AddEntity ("AdCategoryCodeName");
						xmlcodname.AddValue ("Code", desc.code);
						xmlcodname.AddValue ("Name", desc.name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Caches each group policy object by GUID with the packages it deploys; built by GetPackages
	/// and read by GetAssignedPackages.
	/// </summary>
	private Dictionary<Guid, GpoInfo> _gpos;
	/// <summary>
	/// Access masks of one trustee on a policy object, OR-ed over all its effective ACEs; the
	/// object masks come only from ACEs for the apply-group-policy right.
	/// </summary>
	private class GpoAccess
	{
		public int allow;
		public int deny;
		public int object_allow;
		public int object_deny;
	}
	private struct GpoInfo
	{
		public RawSecurityDescriptor security_descriptor;
		public List<PackageInfo> packages;
		public Gpo.Flags flags;
		public string display_name;
	}
	/// <summary>
	/// Package data kept per policy object for assignment. The apply and deny lists are null rather
	/// than empty when no trustee qualifies.
	/// </summary>
	private struct PackageInfo
	{
		public string id;
		public bool isuser;
		public Package.DeployType deploy;
		public List<SecurityIdentifier> applysids;
		public List<SecurityIdentifier> denysids;
	}

	/// <summary>
	/// Writes one AdPackage entity per package, keyed by its objectGuid. The first time a policy
	/// object is seen it is loaded and cached. Its DACL then decides which trustees are assigned or
	/// denied the package.
	/// </summary>
	void GetPackages (Common.GenericData.Entity xml)
	{
		_gpos = new Dictionary<Guid, GpoInfo> ();

		using (PackageEnumerator iter = new PackageEnumerator (_ads)) {
			for (Package package; (package = iter.Next ()) != null;) {
				using (package) {
					string pid = new Guid (package["objectGuid"] as byte[]).ToString ();

					Common.GenericData.Entity xmlpackage = xml.AddEntity ("AdPackage", pid);
					xmlpackage.AddValue ("User", package.user);
					xmlpackage.AddValue ("GpoID", package.gpoid);
					xmlpackage.AddValue ("Category", package["Categories"]);
					xmlpackage.AddValue ("CommonName", package["cn"]);
					xmlpackage.AddValue ("CreateTimeStamp", package["createTimeStamp"]);
					xmlpackage.AddValue ("ProgID", package["comProgId"]);
					xmlpackage.AddValue ("DisplayName", package["displayName"]);
					xmlpackage.AddValue ("InstallUiLevel", package["installUiLevel"]);
					xmlpackage.AddValue ("LocaleID", package["localeId"]);
					xmlpackage.AddValue ("MachineArchitecture", package["machineArchitecture"]);
					xmlpackage.AddValue ("MsiScriptName", package["msiScriptName"]);
					xmlpackage.AddValue ("MsiScriptPath", package["msiScriptPath"]);
					xmlpackage.AddValue ("ObjectGuid", pid);
					xmlpackage.AddValue ("PackageName", package["packageName"]);
					xmlpackage.AddValue ("ProductCode", ToGuid (package["productCode"]));
					xmlpackage.AddValue ("Revision", package["revision"]);
					xmlpackage.AddValue ("SetupCommand", package["setupCommand"]);
					xmlpackage.AddValue ("Vendor", package["Vendor"]);
					xmlpackage.AddValue ("UpgradeCode", ToGuid (package["upgradeProductCode"]));
					xmlpackage.AddValue ("URL", package["url"]);

					foreach (Package.Upgrade upgrade in package.CanUpgradeScript)
						xmlpackage.AddValue ("CanUpgradeScript", upgrade.parent_dn + " - " +
								upgrade.package.ToString () + " - " + upgrade.remove);
					foreach (Package.Clsid clsid in package.ComClassId)
						xmlpackage.AddValue ("Clsid", clsid.clsid.ToString () + " - " + clsid.context);
					foreach (Package.FileExtension extension in package.FileExtPriority)
						xmlpackage.AddValue ("FileExtPriority", extension.extension + " " + extension.priority);
					xmlpackage.AddValue ("MsiFile", package.MsiFile);
					xmlpackage.AddValue ("Flags", package.PackageFlags.ToString ());
					xmlpackage.AddValue ("Transform", package.Transforms);
					xmlpackage.AddValue ("Version", package["versionNumberHi"] + "." + package["versionNumberLo"]);

					// When the policy object cannot be found, continue skips the rest of this
					// package, so it gets no Gpo values and is recorded under no policy object.
					if (!_gpos.ContainsKey (package.gpoid)) {
						using (GpoEnumerator giter = new GpoEnumerator (_ads, package.gpoid)) {
							using (Gpo gpo = giter.Next ()) {
								if (gpo == null)
									continue;
								GpoInfo gpoinfo;
								gpoinfo.flags = gpo.flags;
								gpoinfo.security_descriptor = gpo.security_descriptor;
								gpoinfo.packages = new List<PackageInfo> ();
								gpoinfo.display_name = (string) gpo["displayName"];
								_gpos.Add (package.gpoid, gpoinfo);
							}
						}
					}

					xmlpackage.AddValue ("Gpo", _gpos[package.gpoid].display_name);
					xmlpackage.AddValue ("GpoFlags", _gpos[package.gpoid].flags.ToString ());
					RawSecurityDescriptor sd = _gpos[package.gpoid].security_descriptor;
					// Without a security descriptor the package is written but not recorded in the
					// policy object's package list, so no account is later assigned it.
					if (sd == null)
						continue;

					AceEnumerator aces = sd.DiscretionaryAcl.GetEnumerator ();
					Dictionary<SecurityIdentifier, GpoAccess> acl_sids =
						new Dictionary<SecurityIdentifier, GpoAccess> ();
					for (; aces.MoveNext ();) {
						if (aces.Current is CommonAce) {
							CommonAce ace = aces.Current as CommonAce;
							// Inherit-only ACEs do not apply to the object itself, so they are
							// left out here.
							if ((ace.AceFlags & AceFlags.InheritOnly) != 0)
								continue;
							if (!acl_sids.ContainsKey (ace.SecurityIdentifier))
								acl_sids.Add (ace.SecurityIdentifier, new GpoAccess ());
							GpoAccess acc = acl_sids[ace.SecurityIdentifier];
							switch (ace.AceType) {
								case AceType.AccessAllowed:
								case AceType.AccessAllowedCallback:
									acc.allow |= ace.AccessMask;
									break;
								case AceType.AccessDenied:
								case AceType.AccessDeniedCallback:
									acc.deny |= ace.AccessMask;
									break;
							}
						}
						// Only object ACEs for the apply-group-policy right count; object ACEs for
						// other rights are ignored.
						if (aces.Current is ObjectAce) {
							ObjectAce ace = aces.Current as ObjectAce;
							if ((ace.AceFlags & AceFlags.InheritOnly) == 0 &&
									ace.ObjectAceType == constants.ApplyGroupPolicyGuid) {
								if (!acl_sids.ContainsKey (ace.SecurityIdentifier))
									acl_sids.Add (ace.SecurityIdentifier, new GpoAccess ());
								GpoAccess acc = acl_sids[ace.SecurityIdentifier];
								switch (ace.AceType) {
									case AceType.AccessAllowedObject:
									case AceType.AccessAllowedCallbackObject:
										acc.object_allow |= ace.AccessMask;
										break;
									case AceType.AccessDeniedObject:
									case AceType.AccessDeniedCallbackObject:
										acc.object_deny |= ace.AccessMask;
										break;
								}
							}
						}
					}

					/* Compile list of SIDs that are allowed or denied package access */
					List<SecurityIdentifier> apply_sids = new List<SecurityIdentifier> ();
					List<SecurityIdentifier> deny_sids = new List<SecurityIdentifier> ();
					foreach (SecurityIdentifier sid in acl_sids.Keys) {
						int check_denies = 0x20014;
						int check_object = 0x100;

						GpoAccess acc = acl_sids[sid];
						string relname = null;
						// A deny takes precedence: a trustee with any matching deny bit is denied
						// even when it also has the allow bit.
						if ((acc.deny & check_denies) != 0 || (acc.object_deny & check_object) != 0) {
							deny_sids.Add (sid);
							relname = "AdDenyPackage";
						} else if ((acc.object_allow & check_object) == check_object) {
							apply_sids.Add (sid);
							relname = "AdAssignPackage";
						}
						if (relname != null) {
							string ssid = sid.Value;
							// Relations are written here only for trustees that are known groups.
							// Users and computers get theirs in GetAssignedPackages from the lists
							// saved below.
							if (_group_memberof.ContainsKey (ssid))
								xml.AddRelation (relname, "AdGroup", ssid, "AdPackage", pid); 
						}
					}

					PackageInfo packageinfo;
					packageinfo.id = pid;
					packageinfo.deploy = package.deploy_type;
					packageinfo.isuser = package.user;
					packageinfo.applysids = null;
					if (apply_sids.Count > 0)
						packageinfo.applysids = apply_sids;
					packageinfo.denysids = null;
					if (deny_sids.Count > 0)
						packageinfo.denysids = deny_sids;
					// GpoInfo is a struct, but packages is a reference to a list, so adding
					// through the dictionary value updates the cached entry.
					_gpos[package.gpoid].packages.Add (packageinfo);
				}
			}
		}
	}

	/// <summary>
	/// Maps a lowercased SOM DN to its parent DN, its policy links and options; it accumulates
	/// across all GetSoms calls.
	/// </summary>
	private Dictionary<string, SomInfo> _soms;
	private struct SomInfo
	{
		public string parent;
		public Som.Link[] links;
		public Som.Options options;
	}

	/// <summary>
	/// Follows the parent chain from som through _soms. The first SOM gets a direct membership and
	/// each ancestor an indirect one. The walk stops at an empty DN or one that is not cached.
	/// </summary>
	void WriteSomMembers (Common.GenericData.Entity xml, string member, string member_id, string som)
	{
		som = som.ToLower ();
		bool first = true;
		while (!string.IsNullOrEmpty (som) && _soms.ContainsKey (som)) {
			xml.AddRelation (first ? "AdSomMember" : "AdIndirectSomMember", member, member_id, "AdSom", som);
			first = false;
			som = _soms[som].parent.ToLower ();
		}
	}

	/// <summary>
	/// Writes one AdSom entity per SOM, keyed by its lowercased DN so that lookups do not depend on
	/// case.
	/// </summary>
	void GetSoms (Common.GenericData.Entity xml, string dn, bool subtree)
	{
		if (_soms == null)
			_soms = new Dictionary<string, SomInfo> ();
		List<string> added = new List<string> ();

		using (SomEnumerator iter = new SomEnumerator (_ads, dn, subtree)) {
			for (Som som; (som = iter.Next ()) != null;) {
				using (som) {
					Common.GenericData.Entity entity = xml.AddEntity ("AdSom", som.Dn.ToLower ());
					entity.AddValue ("CanonicalName", som["canonicalName"]);
					entity.AddValue ("CommonName", som["cn"]);
					entity.AddValue ("CreateTimeStamp", som["createTimeStamp"]);
					entity.AddValue ("Description", som["description"]);
					entity.AddValue ("Name", som["name"]);
					entity.AddValue ("Dn", som.Dn);

					SomInfo info;
					info.links = som.links;
					info.options = som.options;
					info.parent = som.Ou;
					_soms[som.Dn.ToLower ()] = info;
					added.Add (som.Dn.ToLower ());
				}
			}
		}
		// Parent links are written only after the whole enumeration, so a parent returned later
		// than its child is already in _soms.
		foreach (string som_dn in added)
			WriteSomMembers (xml, "AdSom", som_dn, _soms[som_dn].parent);
	}

	/// <summary>
	/// Walks from the account's DN up through every enclosing SOM, nearest first. For each active
	/// policy link it decides per package whether to write a direct assign, an indirect assign or a
	/// deny relation.
	/// </summary>
	void GetAssignedPackages (Common.GenericData.Entity xml, User assignee, bool isuser)
	{
		// The checker is set to the current account before Check is used on each policy object's
		// descriptor.
		_access_check.SetContext (_ads, assignee);
		string dn = assignee.Dn.ToLower ();
		Dictionary<Guid, bool> done = new Dictionary<Guid, bool> ();
		bool last_som = false;

		for (; dn.Length > 0;) {
			// Removes the first RDN, keeping everything after the first comma that is not
			// backslash-escaped. For example cn=a\,b,ou=x,dc=d gives ou=x,dc=d, then dc=d, and
			// then the match fails and the loop ends.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex (
					@"^(?:\\.|[^\,])+,(.*)$");
			System.Text.RegularExpressions.Match m = regex.Match (dn);
			if (!m.Success)
				break;
			dn = m.Groups[1].Value;
			/* dn is now our parent, check for SOM inheritance */

			if (!_soms.ContainsKey (dn))
				continue;

			SomInfo som = _soms[dn];
			// Disabled links are skipped, and once a SOM blocking inheritance has been passed only
			// enforced links count.
			foreach (Som.Link gplink in som.links) {
				if ((gplink.flags & Som.Link.Flags.Disabled) != 0)
					continue;
				if (last_som && (gplink.flags & Som.Link.Flags.Enforced) == 0)
					continue;
				// Each policy object is handled once, at the SOM nearest the account, even if it
				// is linked further up as well.
				if (done.ContainsKey (gplink.gpoid))
					continue;
				done.Add (gplink.gpoid, true);

				// Policy objects absent from _gpos deploy no exported package and are skipped.
				if (!_gpos.ContainsKey (gplink.gpoid))
					continue;
				GpoInfo gpo = _gpos[gplink.gpoid];
				if (!isuser && (gpo.flags & Gpo.Flags.ComputerSettingsDisabled) != 0)
					continue;
				if (isuser && (gpo.flags & Gpo.Flags.UserSettingsDisabled) != 0)
					continue;

				// When the access check passes, every matching package is at least indirectly
				// assigned, and direct if the account's own SID is in the apply list. When it
				// fails, only a deny listing the account's own SID writes a relation.
				bool inheritted = _access_check.Check (gpo.security_descriptor);
				SecurityIdentifier assignee_sid = assignee.SecurityIdentifier;
				foreach (PackageInfo package in gpo.packages) {
					if (isuser != package.isuser)
						continue;
					// Only packages whose deploy type is 0 or Published are considered.
					if (package.deploy != 0 && package.deploy != Package.DeployType.Published)
						continue;
					string assign = null;
					if (inheritted) {
						assign = "AdIndirectAssignPackage";		/* default for no direct access */
						if (package.applysids != null && package.applysids.Contains (assignee_sid))
							assign = "AdAssignPackage";
					} else {
						if (package.denysids != null && package.denysids.Contains (assignee_sid))
							assign = "AdDenyPackage";
					}
					if (assign != null)
						xml.AddRelation (assign, isuser ? "AdUser" : "AdComputer", assignee_sid.Value, "AdPackage", package.id);
				}
			}

			// The flag is set after this SOM's links have been handled, so the blocking SOM's own
			// links still apply in full and only its ancestors are limited.
			if ((som.options & Som.Options.BlockInheritance) != 0)
				last_som = true;
		}
	}

	Connection Ads { get { return _ads; } }

	Connection _ads;
	GpoApplyAccessCheck _access_check;
};
}
