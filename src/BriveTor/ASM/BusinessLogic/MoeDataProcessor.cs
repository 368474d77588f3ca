using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Linq;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Writes an MOE data set from SCCM or Active Directory into database entities. Entities come
    /// first and are mapped from their source-side ids to internal ids, one map per type. Relations
    /// then resolve those ids, and anything they name that was not seen in this run is skipped.
    /// </summary>
    internal class MoeDataProcessor : GenericDataProcessor
    {
        #region membets

        private long                                                                    _source_entity_id;              // Id of the current source entity being processed.
        private Dictionary<MoeEntityType, Dictionary<string, long>>                     _ids;                           // Map MOE entities to internal ids.
        private string                                                                  _ad_domain;                     // LDAP root of domain
        private string                                                                  _ad_netbios_domain;             // NetBIOS name of domain
        private Dictionary<string,moe_installation.PersistentData>                      _moe_installation_persistent_data;

        #endregion
        #region construction

        public MoeDataProcessor() : base()
        {
            _ids = new Dictionary<MoeEntityType, Dictionary<string, long>>();
        }

        #endregion
        #region methods

        /// <summary>
        /// Process data set beginning event.
        /// </summary>
        /// <param name="version">MOE format version.</param>
        /// <param name="source">Origin type of entities to be imported.</param>
        /// <param name="instance">Origin instance of entities to be imported.</param>
        /// <param name="instanceVersion">Indicates if there are changes to the source entity definition.</param>
        /// <param name="timestamp">Time when the data was collected.</param>
        /// <returns></returns>
        public override bool Begin(string version, string source, string instance, string instanceVersion, DateTime timestamp)
        {
            // The persistent installation data for this source is read before any entity arrives,
            // because the SCCM program and AD package handlers pass it to the installation
            // setters.
            _moe_installation_persistent_data = moe_installation.GetPersistentData((Transaction) Transaction,GetSource(source,instance,instanceVersion));

            base.Begin(version, source, instance, instanceVersion, timestamp);

            // Process source entry.

            BeginEntity(String.Format("{0}/{1}", source, instance), null);

            // Every row written in this run is stamped with this id, and
            // RemoveGroupHierarchiesForCurrentSource filters on it. It must therefore be set
            // before that call and before any entity is processed.
            _source_entity_id = EndEntity(SourceId);

            // Only ActiveDirectory sources set the domain fields. For any other source they stay
            // null, or keep what an earlier Begin on this instance set.
            switch(source)
            {
                case "ActiveDirectory" :

                    // The instance is "NetBIOS name/LDAP root", split at the first '/' only, so an
                    // LDAP root that contains a slash stays whole. "CORP/DC=corp,DC=local" gives
                    // "CORP" and "DC=corp,DC=local". The instance must contain at least one '/'.
                    string[] domain = instance.Split("/".ToCharArray(),2);

                    _ad_netbios_domain = domain[0];
                    _ad_domain = domain[1];

                    break;
            }            

            // Group hierarchy rows for this source are rebuilt from scratch by the OU and relation
            // handlers, so the old ones are dropped first.
            RemoveGroupHierarchiesForCurrentSource();

            // Done.
            
            return true;
        }

        /// <summary>
        /// Initiate new target entity processing.
        /// Entity is assigned working ID.
        /// </summary>
        /// <param name="type">Entity type.</param>
        /// <param name="id">Source-specific ID (originator side).</param>
        /// <returns>Outcome status.</returns>        
        public override bool BeginEntity(string type, string id)
        {
            return base.BeginEntity(type, id);
        }

        /// <summary>
        /// Process SCCM package imported entity.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmPackage()
        {
            // Check mandatory properties.

            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            if (!values.ContainsKey("Name") || !values.ContainsKey("PackageID"))
            {              
                return base.EndEntity(false);
            }

            // The identifier is the source entity plus PackageID. The delete flag is set only when
            // State is exactly "Removed"; an existing row is then deleted, and no row is created
            // when none exists.
            moe_package package = CreateUpdateEntity<moe_package>(
                p => p.SetIdentifier(SourceEntityId, values["PackageID"][0].ToString()),
                p => p.SetSccmProperties(values),
                false,

                // Delete only if this is a proper package that was deleted.

                values.ContainsKey("State") && values["State"][0].ToString() == "Removed"
                );

            // Finally, assign entity ID to a mapped package name.

            SccmPackages[(string)values["PackageID"][0]] = package.package_id;

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM program imported entity.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmProgram()
        {
            Dictionary<string, List<object>> values = null;
            string id = null;

            values = CurrentEntity.Values;
            id = CurrentEntity.Id;

            // A program is accepted only when its package was processed earlier in this run,
            // because its identifier is the package's internal id plus the program name. Packages
            // must arrive before their programs.
            if(!values.ContainsKey("ProgramName") || !values.ContainsKey("PackageID") || !SccmPackages.ContainsKey(values["PackageID"][0].ToString()))
            {
                return base.EndEntity(false);
            }

            moe_installation installation = CreateUpdateEntity<moe_installation>(
                i => i.SetIdentifier(SourceEntityId, SccmPackages[values["PackageID"][0].ToString()], values["ProgramName"][0].ToString()),
                i => i.SetSccmInstallationProperties(id,values,MoeInstallationPersistentData),
                false,
                false
                );

            if(!string.IsNullOrEmpty(id))
            { 
                // Without an entity id, the program is stored but advertisement relations cannot
                // target it, and it is left out of the keep list in End.
                SccmPrograms[id] = installation.installation_id;
            }

            return true;
        }

        /// <summary>
        /// Process SCCM user group imported entity.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmUserGroup()
        {
            Dictionary<string, List<object>> values = null;
            
            values = CurrentEntity.Values;

            if(!values.ContainsKey("UserGroupName") || !values.ContainsKey("UniqueUserGroupName") || !values.ContainsKey("ResourceID"))
            {
                return base.EndEntity(false); 
            }

            // The lower-cased unique name is the key that AddSccmGroupMember resolves. Users and
            // systems find a group only if that group was processed before them.
            var unique_name = values["UniqueUserGroupName"][0] as string;

            moe_group group = CreateUpdateEntity<moe_group>(
                g => g.SetIdentifier(SourceEntityId,values["ResourceID"][0].ToString()),
                g => g.SetSccmPropertiesAsUserGroup(values),
                false,
                false
                );

            // Map unique user group name to internal identifier.

            SccmUserGroups[unique_name.ToLower()] = group.group_id;

            return true;
        }

        /// <summary>
        /// Add SCCM group membership.
        /// </summary>
        /// <param name="type">Member type.</param>
        /// <param name="member_id">Internal resource identifier.</param>
        /// <param name="group">External group name.</param>
        /// <returns></returns>
        private bool AddSccmGroupMember(string type, long member_id, string group)
        {
            // Check if group exists.

            if (!SccmUserGroups.ContainsKey(group.ToLower()))
            {
                // Callers discard this result, so a group name that was never imported as an SCCM
                // user group is skipped without error.
                return false;
            }
                                    
            // Type-specific processing.

            switch(type)
            {
                case "SccmUser" :

                    new moe_user_group() 
                    {
                        user_id                     = member_id,
                        group_id                    = SccmUserGroups[group.ToLower()],
                        entity_id                   = SourceEntityId,
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                case "SccmSystem" :

                    new moe_computer_group()
                    {
                        computer_id                 = member_id,
                        group_id                    = SccmUserGroups[group.ToLower()],
                        entity_id                   = SourceEntityId, 
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: return false;
            }

            // Done.

            return true;
        }        

        /// <summary>
        /// Remove group membership for a given user.
        /// </summary>
        /// <param name="userId">Internal user identifier.</param>
        private void RemoveUserGroups(long userId)
        {
            moe_user_group group = new moe_user_group();

            group.user_id = userId;

            // The lookup is built with only user_id set, and every row it returns is deleted.
            moe_user_group.Delete((Transaction) Transaction, group.Lookup((Transaction) Transaction));
        }

        /// <summary>
        /// Remove group membership for a given computer.
        /// </summary>
        /// <param name="computerId">Internal computer identifier.</param>
        private void RemoveComputerGroups(long computerId)
        {
            moe_computer_group group = new moe_computer_group();

            group.computer_id = computerId;

            moe_computer_group.Delete((Transaction) Transaction, group.Lookup((Transaction) Transaction));
        }

        /// <summary>
        /// Remove user links for a given computer.
        /// </summary>
        /// <param name="computerId">Internal computer identifier.</param>
        private void RemoveComputerUsers(long computerId)
        {
            moe_computer_user link = new moe_computer_user();

            link.computer_id = computerId;

            moe_computer_user.Delete((Transaction) Transaction, link.Lookup((Transaction) Transaction));
        }

        /// <summary>
        /// Remove group hierarchies for the current source.
        /// </summary>
        void RemoveGroupHierarchiesForCurrentSource()
        {
            moe_group_hierarchy hierarchy = new moe_group_hierarchy();

            hierarchy.entity_id = SourceEntityId;

            // Uses SourceEntityId, so Begin must have set it before this runs.
            moe_group_hierarchy.Delete((Transaction) Transaction, hierarchy.Lookup((Transaction) Transaction));
        }

        /// <summary>
        /// Add SCCM OU membership.
        /// </summary>
        /// <param name="type">Member type.</param>
        /// <param name="member_id">Internal resource identifier.</param>
        /// <param name="ou">External OU name.</param>
        /// <returns></returns>
        private bool AddSccmOuMember(string type, long member_id, string ou)
        {
            // Append this node to its parent node.

            string domain        = null;

            string escaped       = null;

            List<long> node_ids  = new List<long>();

            // Tokenize.

            Regex re = new Regex(@"((?:\\.|[^/])+)",RegexOptions.IgnoreCase);

            // Each match is one path component: a run of characters other than '/', where a
            // backslash escapes the next character, so an escaped slash stays inside its
            // component. For "corp.local/Sales/EU\/West" the matches are "corp.local", "Sales" and
            // "EU\/West". An empty path yields no match and nothing is written.
            Match match = re.Match(ou);

            // Unescape further tokens.

            Regex re_escaped = new Regex(@"\\(.)");

            while(match.Success)
            {
                // Each backslash pair is reduced to the character it escapes, so "EU\/West" gives
                // the display name "EU/West". The escaped form is still used for the path key.
                string escaped_token = re_escaped.Replace(match.Groups[1].Value,m => m.Groups[1].Value);

                // First component becomes a domain name.

                if(domain == null)
                {
                    // The first component is the domain of every node in the path and is also a
                    // group node itself, the root of the chain.
                    domain = escaped_token;
                    escaped = match.Groups[1].Value;
                }

                // All others are OUs.

                else
                {
                    // The key path keeps the original escaping, so the example gives the keys
                    // "corp.local", "corp.local/Sales" and "corp.local/Sales/EU\/West". A slash
                    // inside a name never adds a level.
                    escaped = escaped + "/" + match.Groups[1].Value;
                }

                // Update OUs.

                if(!SccmOus.ContainsKey(escaped.ToLower()))
                {
                    // Assume typical Ou by default.

                    moe_group group = new moe_group()
                    {
                        entity_id           = SourceEntityId,
                        source_identifier   = escaped.ToLower(),
                    };

                    // A node not yet mapped in this run is looked up by source and lower-cased key
                    // path, so an OU stored by an earlier run is reused rather than created again.
                    moe_group[] groups = group.Lookup((Transaction) Transaction);

                    if(groups.GetLength(0) == 0)
                    {
                        group.domain        = domain;
                        group.name          = escaped_token;
                        group.type_id       = 2;
                        // unique_name keeps the key path in its original case, while
                        // source_identifier and the SccmOus key are lower-cased.
                        group.unique_name   = escaped;
                        group.Create((Transaction)Transaction);

                        // Map entities to identifiers.

                        SccmOus[escaped.ToLower()]  = group.group_id;
                    }   
                    else
                    {
                        SccmOus[escaped.ToLower()] = groups[0].group_id;
                    }

                    // Hierarchy rows are written only the first time a node is met in this run.
                    // Begin has already dropped this source's hierarchy rows, so each ancestor
                    // link exists once.
                    moe_group_hierarchy hierarchy = new moe_group_hierarchy() 
                    {
                        direct              = true,
                    };

                    // node_ids holds only the ancestors, nearest first, so the first row links the
                    // new node to its direct parent and is marked direct. Rows to higher ancestors
                    // are indirect. In the example, "EU\/West" gets a direct row from "Sales" and
                    // an indirect row from "corp.local".
                    foreach(var node_id in node_ids)
                    {
                        hierarchy.entity_id     = SourceEntityId;

                        hierarchy.group_id          = node_id;
                        hierarchy.member_group_id   = SccmOus[escaped.ToLower()];

                        hierarchy.Create((Transaction) Transaction);

                        hierarchy.direct = false;
                    }
                }

                // Inserting at the front keeps node_ids ordered from the nearest ancestor outwards
                // for the next, deeper component.
                node_ids.Insert(0,SccmOus[escaped.ToLower()]);

                // Advance.

                match = match.NextMatch();

                // Set membership to this OU.

                switch(type)
                {
                    // The member is linked to every level of the path, and only the deepest node
                    // gets direct set. A user in the three-level example gets three rows, one of
                    // them direct.
                    case "SccmUser" :

                        new moe_user_group() 
                        {
                            direct                  = !(match.Success),
                            group_id                = SccmOus[escaped.ToLower()],
                            user_id                 = member_id,
                            entity_id               = SourceEntityId,

                        }.
                            Create((Transaction) Transaction);

                        break;

                    case "SccmSystem" :

                        new moe_computer_group()
                        {
                            direct                  = !(match.Success),
                            group_id                = SccmOus[escaped.ToLower()],
                            computer_id             = member_id,
                            entity_id               = SourceEntityId,

                        }.
                            Create((Transaction) Transaction);

                        break;

                    // Should never happen.

                    default: break;
                }                
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM collection.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmCollection()
        {
            Dictionary<string, List<object>> values = null;
            
            values = CurrentEntity.Values;

            if (!values.ContainsKey("Name") || !values.ContainsKey("CollectionID") || !values.ContainsKey("UniqueName"))
            {
                return base.EndEntity(false);
            }

            string id = CurrentEntity.Id;

            moe_group group = CreateUpdateEntity<moe_group>(
                g => g.SetIdentifier(SourceEntityId, values["CollectionID"][0].ToString()),
                g => g.SetSccmPropertiesAsCollection(values, Instance),
                false,
                false
                );

            // Map entity ID to internal identifier.

            if(!string.IsNullOrEmpty(id))
            {                
                SccmCollections[id] = group.group_id;
            }

            return true;
        }

        /// <summary>
        /// Process SCCM collection membership.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmCollectionMember()
        {            
            // We have nothing to do here, but let it pretend like it did processed this entity accepted version-wise.

            // Solves problem of unresolved references, as entities are sent to SAMM before actual relations.

            return base.EndEntity(false);
        }
                
        /// <summary>
        /// Process SCCM collection membership.
        /// </summary>
        /// <param name="direct">Indicates if this is direct membership.</param>
        /// <param name="member_type">Member type.</param>
        /// <param name="member_id">External member identifier.</param>
        /// <param name="col_id">External collection identifier.</param>
        /// <param name="mem_id">External membership identifier.</param>
        /// <returns></returns>
        private bool AssignSccmCollectionMember(bool direct, string member_type, string member_id, string col_id, string mem_id)
        {
            // Ignore stuff we don't know about.

            if(!SccmCollections.ContainsKey(col_id))
            {
                // A collection, user, system or subcollection not imported in this run is skipped,
                // but the relation is still reported as handled.
                return true;
            }

            // Type-specific processing.

            switch(member_type)
            {
                case "SccmUser" :

                    if(!SccmUsers.ContainsKey(member_id))
                    {
                        return true;
                    }
                     
                    new moe_user_group() 
                    {
                        direct                  = direct,
                        group_id                = SccmCollections[col_id],
                        entity_id               = SourceEntityId,
                        user_id                 = SccmUsers[member_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                case "SccmSystem" :

                    if(!SccmSystems.ContainsKey(member_id))
                    {
                        return true;
                    }
                    
                    new moe_computer_group()
                    {
                        direct                  = direct,
                        group_id                = SccmCollections[col_id],
                        entity_id               = SourceEntityId,
                        computer_id             = SccmSystems[member_id],
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Collection.

                case "SccmCollection" :

                    if(!SccmCollections.ContainsKey(member_id))
                    {
                        return true;
                    }

                    // A subcollection becomes a hierarchy row with the target collection as
                    // parent.
                    new moe_group_hierarchy()
                    {
                        direct                  = direct,
                        entity_id               = SourceEntityId,
                        group_id                = SccmCollections[col_id],
                        member_group_id         = SccmCollections[member_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: break;
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM user.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmUser()
        {

            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            if(!values.ContainsKey("UniqueUserName") || !values.ContainsKey("FullUserName") || !values.ContainsKey("ResourceID"))
            {
                return base.EndEntity(false);
            }

            // Get ID.

            string id = CurrentEntity.Id;

            moe_user user = CreateUpdateEntity<moe_user>(
                u => u.SetIdentifier(SourceEntityId,values["ResourceID"][0].ToString()),
                u => u.SetSccmProperties(values),
                false,
                false
                );

            // Remove property as it's not to be saved.

            List<object> userGroup = null;

            if(values.ContainsKey("UserGroupName"))
            {
                userGroup = values["UserGroupName"];

                // These keys are removed only after CreateUpdateEntity has run, so
                // SetSccmProperties still receives them.
                values.Remove("UserGroupName");
            }

            // Remove user OU property as well.

            string userOU = "";

            if(values.ContainsKey("UserOUName"))
            {
                // Sadly, longest OU name can't be used directly to map to a user
                // as it's encoded in many layers of escaping.

                foreach(string ou in values["UserOUName"])
                {
                    // The longest path is taken as the deepest OU, and its prefixes produce all
                    // the ancestor nodes. Of "corp.local/Sales" and "corp.local/Sales/EU" the
                    // second is kept; on equal length the first one wins.
                    if(ou.Length > userOU.Length)
                    {
                        userOU = ou;    
                    }
                }

                values.Remove("UserOUName");
            }

            // Map source identifiers.

            SccmUsers[id]                                                   = user.user_id;
            // Keyed by the lower-cased unique name so that AddSccmSystem can link a last-logon
            // user to this row.
            MoeUserUniqueNames[user.unique_name.ToLowerInvariant()]         = user.user_id;

            // Remove user group and OU memberships as they might be reassigned.

            RemoveUserGroups(user.user_id);

            // Add groups this user is a member of if any. This is last type – direct.

            if(userGroup != null)
            {
                // All group rows for this user were just removed, so the rows written here and for
                // the OU below are rebuilt fresh on every import.
                foreach (var group_name in userGroup)
                {
                    AddSccmGroupMember("SccmUser", user.user_id, (string)group_name);
                }
            }

            // Add OU this user is a member of if any. Treat as direct groups.

            if(userOU.Length > 0)
            {
                AddSccmOuMember("SccmUser", user.user_id, userOU);        
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM system.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmSystem()
        {

            Dictionary<string, List<object>> values = null;

            values  = CurrentEntity.Values;

            if(!values.ContainsKey("Name") || !values.ContainsKey("ResourceID"))
            {
                return base.EndEntity(false);
            }

            // Get ID.

            string id = CurrentEntity.Id;

            // Map parameters.

            moe_computer computer = CreateUpdateEntity<moe_computer>(
                c => c.SetIdentifier(SourceEntityId, values["ResourceID"][0].ToString()),
                c => c.SetSccmProperties(values),
                false,
                false
                );

            // Remove names b/c they're used for OU mapping.

            List<object> systemGroup = null;

            if(values.ContainsKey("SystemGroupName"))
            {
                systemGroup = values["SystemGroupName"];
                
                // These keys are removed only after CreateUpdateEntity has run, so
                // SetSccmProperties still receives them.
                values.Remove("SystemGroupName");   
            }

            // Remove system OU property as well.

            string systemOU = "";

            if(values.ContainsKey("SystemOUName"))
            {
                // Sadly, longest OU name can't be used directly to map to a system
                // as it's encoded in many layers of escaping.
                
                foreach(string ou in values["SystemOUName"])
                {
                    // The longest path is taken as the deepest OU; on equal length the first one
                    // wins.
                    if(ou.Length > systemOU.Length)
                    {
                        systemOU = ou;    
                    }
                }

                values.Remove("SystemOUName");
            }

            // Index system entity so that other imported entities referencing it can determine it later.

            SccmSystemEntities[id] = computer.entity_id;

            // Map source identifiers.

            SccmSystems[id]     = computer.computer_id;

            // Remove user group and OU memberships as they might be reassigned.

            RemoveComputerGroups(computer.computer_id);

            // Add groups this system is a member of if any. This is last type – direct.

            if(systemGroup != null)
            {
                foreach (var group_name in systemGroup)
                {
                    AddSccmGroupMember("SccmSystem", computer.computer_id, (string)group_name);
                }
            }

            // Add OU this system is a member of if any. Treat as direct groups.

            if(systemOU.Length > 0)
            {
                AddSccmOuMember("SccmSystem", computer.computer_id, systemOU);        
            }

            // Remove users this system is associated with as they may be reassigned.

            RemoveComputerUsers(computer.computer_id);

            // Associated user.
            
            if(values.ContainsKey("LastLogonUserDomain") && values.ContainsKey("LastLogonUserName"))
            {
                // Domain "CORP" and user "jdoe" give the key "corp\jdoe". Only users processed
                // earlier in this run can match, and at most one user link is written per system.
                string user_unique_name = values["LastLogonUserDomain"][0] + @"\" + values["LastLogonUserName"][0];

                user_unique_name = user_unique_name.ToLowerInvariant();

                if(MoeUserUniqueNames.ContainsKey(user_unique_name))
                {
                    new moe_computer_user()
                    {
                        computer_id   = computer.computer_id,
                        user_id       = MoeUserUniqueNames[user_unique_name],
                        entity_id     = SourceEntityId,
                    }.
                        Create((Transaction) Transaction);
                }
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM operating system.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmOperatingSystem()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            // Check if it's a proper OS entity.

            if(!values.ContainsKey("Caption") || !values.ContainsKey("Version") || !values.ContainsKey("ResourceID"))
            {
                return base.EndEntity(false);
            }

            string resource_id = values["ResourceID"][0].ToString();

            // The OS is attached to a computer, so the system must have been processed earlier in
            // this run; otherwise the entity is dropped.
            if(!SccmSystems.ContainsKey(resource_id))
            {             
                return base.EndEntity(false);
            }

            // Extract OS numbers.

            Regex re = new Regex(@"^(\d+)\.(\d+).(\d+)$");

            // "6.1.7601" gives major 6, minor 1 and build 7601. SetIdentifier below takes build,
            // service pack, major, minor and caption in that order, not the order of the regex
            // groups. A component beyond the int range throws in int.Parse.
            Match match = re.Match(values["Version"][0] as string);

            if(!match.Success)
            {
                return base.EndEntity(false);
            }

            // Create/reuse OS entity.

            moe_os os = CreateUpdateEntity<moe_os>(
                s => s.SetIdentifier(
                    SourceEntityId,
                    int.Parse(match.Groups[3].Value),
                    values.ContainsKey("CSDVersion") ? values["CSDVersion"][0].ToString() : null,
                    int.Parse(match.Groups[1].Value),
                    int.Parse(match.Groups[2].Value),
                    values["Caption"][0].ToString()),
                s => {},
                false,
                false
                );

            // Get the OS entity ID mapped to its unique signature. 

            string os_signature = os.GetSignature();

            if(!Oses.ContainsKey(os_signature))
            {
                // The first os_id seen for a signature is kept for the rest of the run.
                Oses[os_signature] = os.os_id;
            } 

            // Set OS to computer.

            moe_computer.SetOS((Transaction) Transaction, SccmSystems[resource_id], Oses[os_signature]);

            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM advertisement.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmAdvertisement()
        {
            // We have nothing to do here, but let it pretend like it did processed this entity accepted version-wise.

            return base.EndEntity(false);            
        }

        /// <summary>
        /// Process SCCM advert membership.
        /// </summary>
        /// <param name="direct">Indicates if this is direct assignment.</param>
        /// <param name="assignee_type">Assignee type.</param>
        /// <param name="assignee_id">External assignee identifier.</param>
        /// <param name="program_id">External program identifier.</param>
        /// <param name="advert_id">External advert identifier.</param>
        /// <returns></returns>
        private bool AssignSccmAdvertisement(bool direct, string assignee_type, string assignee_id, string program_id, string advert_id)
        {
            // Ignore stuff we don't know about.

            if(!SccmPrograms.ContainsKey(program_id))
            {
                // Unknown programs, assignees and assignee types return true, so the relation
                // counts as handled with nothing written.
                return true;
            }

            // Type-specific processing.

            switch(assignee_type)
            {
                case "SccmUser" :

                    if(!SccmUsers.ContainsKey(assignee_id))
                    {
                        return true;
                    }
                     
                    new moe_user_installation() 
                    {
                        direct                  = direct,
                        denied                  = false,
                        installation_id         = SccmPrograms[program_id],
                        user_id                 = SccmUsers[assignee_id],
                        entity_id               = SourceEntityId,
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                case "SccmSystem" :

                    if(!SccmSystems.ContainsKey(assignee_id))
                    {
                        return true;
                    }
                    
                    var advert = new moe_computer_installation()
                    {
                        direct                  = direct,
                        denied                  = false,
                        installation_id         = SccmPrograms[program_id],
                        computer_id             = SccmSystems[assignee_id],
                        entity_id               = SourceEntityId
                    };                        

                    // Only system assignments are remembered for status matching. User and
                    // collection assignments never receive a status.
                    advert.Create((Transaction) Transaction);

                    // Track advert statuses if any. Records refer to the DB stored instances of computer_installations.
                    // As the collection of status events might be potentially large and we assume the amount of used adverts is limited, 
                    // we wait until we collect all adverts and then, build the lookup table and are able to assign statuses to them.

                    SccmSystemInstallationStatuses[string.Format("{0}-{1}",assignee_id,advert_id)] = advert.computer_installation_id;

                    break;

                case "SccmCollection" :

                    if(!SccmCollections.ContainsKey(assignee_id))
                    {
                        return true;
                    }

                    new moe_group_installation()
                    {
                        direct                  = direct,
                        denied                  = false,
                        installation_id         = SccmPrograms[program_id],
                        group_id                = SccmCollections[assignee_id],
                        entity_id               = SourceEntityId,
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: break;
            }
            
            // Done.

            return true;
        }

        /// <summary>
        /// Process SCCM advert status.
        /// </summary>
        /// <returns></returns>
        private bool AddSccmAdvertStatus()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            // From this point we ignore this entity so we won't bother with processing.

            base.EndEntity(false);

            // Ignore non-CI statuses.

            if(!values.ContainsKey("AdvertisementID") || !values.ContainsKey("ResourceID"))
            {
                // The entity has already been ended without commit, so every path below returns
                // true. The only write is the status on an existing computer installation.
                return true;
            }

            string advert_id = values["AdvertisementID"][0].ToString();
            string resource_id = values["ResourceID"][0].ToString();

            // This key must match the one built in AssignSccmAdvertisement from the relation's
            // assignee id and advert id, for example "1001-XYZ00001". The advertisement relations
            // must therefore come before these statuses. A system/advert pair without such a
            // relation is ignored.
            string status_key = string.Format("{0}-{1}", resource_id, advert_id);

            // Ignore what we don't know about.

            if(!SccmSystemInstallationStatuses.ContainsKey(status_key))
            {
                return true;
            }

            // Take last state if any otherwise last acceptance state.
            // Assume predefined types for shared state codes according to Microsoft.

            string status = null;

            // LastState counts only when it is a boxed long other than 0. An int-typed value fails
            // the type test, and the acceptance state is then tried.
            if(values.ContainsKey("LastState") && values["LastState"][0] is long && ((long) (values["LastState"][0])) != 0 && values.ContainsKey("LastStateName"))
            {
                status = values["LastStateName"][0].ToString();
            }

            // The acceptance state name is used only when no last-state name was taken.
            if(string.IsNullOrEmpty(status) && values.ContainsKey("LastAcceptanceState") && values["LastAcceptanceState"][0] is long && ((long) (values["LastAcceptanceState"][0])) != 0 && values.ContainsKey("LastAcceptanceStateName"))
            {
                status = values["LastAcceptanceStateName"][0].ToString();
            }

            // Ignore unknown statuses.

            if(string.IsNullOrEmpty(status))
            {
                return true;
            }

            // Get status.

            long status_id;

            // Each status name maps to one row. The cache is checked first, then the database, and
            // a new row is created only when neither has it.
            if(InstallationStatuses.ContainsKey(status))
            {
                status_id = InstallationStatuses[status];
            }
            else
            {
                moe_installation_status status_entity = new moe_installation_status()
                {
                    status = status
                };

                moe_installation_status[] lookup = status_entity.Lookup((Transaction) Transaction);

                if(lookup.Length > 0)
                {
                    status_id = lookup[0].status_id;
                }
                else
                {
                    status_entity.Create((Transaction) Transaction);

                    status_id = status_entity.status_id;
                }
            }

            // Apply status.

            moe_computer_installation.SetStatus((Transaction) Transaction,SccmSystemInstallationStatuses[status_key],status_id);

            // Done.

            return true;
        }

        /// <summary>
        /// Process AD package
        /// </summary>
        /// <returns></returns>
        private bool    AddAdPackage()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;
            
            if(!values.ContainsKey("PackageName") || !values.ContainsKey("ObjectGuid"))
            {              
                return base.EndEntity(false);
            }

            string package_id = CurrentEntity.Id;

            moe_package package = CreateUpdateEntity<moe_package>(
                p => p.SetIdentifier(SourceEntityId, values["ObjectGuid"][0].ToString()),
                p => p.SetAdProperties(values),
                false,
                false
                );

            // The CreateUpdateEntity call above already ended the current entity, so a second one
            // is opened under the same id for the installation. The next CreateUpdateEntity ends
            // that one in turn.
            BeginEntity(string.Empty,package_id);

            // The installation is identified by the package's own entity_id and package_id plus
            // the package name, giving one installation per AD package.
            moe_installation installation = CreateUpdateEntity<moe_installation>(
                i => i.SetIdentifier(package.entity_id, package.package_id, values["PackageName"][0].ToString()),
                i => i.SetAdInstallationProperties(package_id,values,MoeInstallationPersistentData),
                false,
                false
            );

            // Without a source-side id, the package and installation are stored but not mapped.
            // Assignment relations cannot reach them, and they are left out of the lists passed to
            // RemoveRedundantSourceEntityInstallations in End.
            if(!string.IsNullOrEmpty(package_id))
            {
                AdInstallations[package_id] = installation.installation_id;
                AdPackages[package_id] = package.package_id;
            }

            return true;
        }

        /// <summary>
        /// Process AD SOM
        /// </summary>
        /// <returns></returns>
        private bool    AddAdSom()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            if(!values.ContainsKey("Name") || !values.ContainsKey("CanonicalName"))
            {
                return base.EndEntity(false);
            }

            // The canonical name is the identifier, so a SOM whose canonical name changes is
            // looked up as a different group.
            string id = CurrentEntity.Id;

            // Get upstream group (OU or a domain).

            moe_group group = CreateUpdateEntity<moe_group>(
                g => g.SetIdentifier(SourceEntityId,values["CanonicalName"][0].ToString()),
                g => g.SetAdPropertiesAsSOM(values,AdDomain),
                false,
                false
                );

            // Map entity ID to group ID.

            AdSoms[id] = group.group_id;

            return true;
        }

        /// <summary>
        /// Process AD Group
        /// </summary>
        /// <returns></returns>
        private bool    AddAdGroup()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            if(!values.ContainsKey("CommonName") || !values.ContainsKey("SamAccountName") || !values.ContainsKey("SecurityIdentifier"))
            {
                return base.EndEntity(false);
            }

            string id = CurrentEntity.Id;

            moe_group group = CreateUpdateEntity<moe_group>(
                g => g.SetIdentifier(SourceEntityId,values["SecurityIdentifier"][0].ToString()),
                g => g.SetAdPropertiesAsGroup(values,AdDomain,AdNetbiosDomain),
                false,
                false
                );

            // Add to map.

            AdGroups[id] = group.group_id;

            return true;
        }
        /// <summary>
        /// Process AD User
        /// </summary>
        /// <returns></returns>
        private bool    AddAdUser()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            // Check for vals. CN is mandatory. DN is optional, can be set to the same value as CN.

            if((!values.ContainsKey("DisplayName") && !values.ContainsKey("CommonName")) || !values.ContainsKey("SamAccountName") || !values.ContainsKey("SecurityIdentifier"))
            {
                return base.EndEntity(false);
            }

            string id = CurrentEntity.Id;

            moe_user user = CreateUpdateEntity<moe_user>(
                u => u.SetIdentifier(SourceEntityId,values["SecurityIdentifier"][0].ToString()),
                u => u.SetAdProperties(values,AdDomain,AdNetbiosDomain),
                false,
                false
                );

            // Map IDs.

            AdUsers[id] = user.user_id;

            return true;
        }

        /// <summary>
        /// Process AD Computer
        /// </summary>
        /// <returns></returns>
        private bool    AddAdComputer()
        {
            Dictionary<string, List<object>> values = null;

            values = CurrentEntity.Values;

            if(!values.ContainsKey("CommonName") || !values.ContainsKey("SamAccountName") || !values.ContainsKey("SecurityIdentifier"))
            {
                return base.EndEntity(false);
            }

            string id = CurrentEntity.Id;
  
            // GetAdOs runs inside the custom-property step, after the computer lookup, and may
            // itself create an OS row.
            moe_computer computer = CreateUpdateEntity<moe_computer>(
                c => c.SetIdentifier(SourceEntityId,values["SecurityIdentifier"][0].ToString()),
                c => c.SetAdProperties(values,AdNetbiosDomain,GetAdOs(values)),
                false,
                false
                );

            // Add to map.

            AdComputers[id] = computer.computer_id;

            return true;
        }

        /// <summary>
        /// Get AD operating system from entity values.
        /// </summary>
        /// <param name="values">Pre-parsed entity values.</param>
        /// <returns>Indentifier of OS row in database or null if no OS could be created.</returns>
        private int? GetAdOs(Dictionary<string, List<object>> values)
        {
            // Check if it's a proper OS entity.

            if(!values.ContainsKey("OperatingSystem") || !values.ContainsKey("OperatingSystemVersion"))
            {
                return null;
            }

            // Extract OS numbers.

            Regex re = new Regex(@"^(\d+)\.(\d+)\s+\((\d+)\)$");

            // "6.1 (7601)" gives major 6, minor 1 and build 7601. Any other format, or a missing
            // name or version, yields null, and the computer gets no OS.
            Match match = re.Match(values["OperatingSystemVersion"][0] as string);

            if(!match.Success)
            {
                return null;
            }

            // Create/reuse OS entity.

            moe_os os = new moe_os()
            {
                entity_id           = SourceEntityId,
                name                = values["OperatingSystem"][0] as string,
                build_number        = int.Parse(match.Groups[3].Value),
                minor_version       = int.Parse(match.Groups[2].Value),
                major_version       = int.Parse(match.Groups[1].Value),
            };

            if(values.ContainsKey("OperatingSystemServicePack"))
            {
                os.csd_version = values["OperatingSystemServicePack"][0] as string;
            }

            // Get the OS entity ID mapped to its unique signature. 

            string os_signature = os.GetSignature();

            if(!Oses.ContainsKey(os_signature))
            {
                // On a cache miss the database is checked before a row is created, so runs share
                // OS rows.
                moe_os os_entity = os.Lookup((Transaction) Transaction).FirstOrDefault();

                if(os_entity == null)
                {
                    // Record.

                    os.Create((Transaction) Transaction);

                    // Cache.

                    Oses[os_signature] = os.os_id;
                }
                else
                {
                    // Cache.

                    Oses[os_signature] = os_entity.os_id;
                }                
            }

            // Done.

            return (int?) Oses[os_signature];
        }

        /// <summary>
        /// Process database dependent actions to persist imported data source.
        /// </summary>
        /// <returns></returns>
        public override bool EndEntity(bool commit)
        {
            // Each typed handler ends the current entity itself, either directly or through
            // CreateUpdateEntity, and returns before the commit below. Only types not listed here
            // can be committed by the base class.
            switch(CurrentEntity.Type)
            {
                case "SccmAgent" :
                    
                    // No database processing needed as agents are just attributes of computers which are then copied directly to resulting structure.

                    return base.EndEntity(false);
                
                case "SccmPackage" :

                    return AddSccmPackage();

                case "SccmProgram" :

                    return AddSccmProgram();

                case "SccmUserGroup" :

                    return AddSccmUserGroup();

                case "SccmUser" :
                    
                    return AddSccmUser();

                case "SccmSystem" :

                    return AddSccmSystem();

                case "SccmOperatingSystem" :
                    
                    return AddSccmOperatingSystem();

                case "SccmCollection" :

                    return AddSccmCollection();

                case "SccmCollectionMember" :

                    return AddSccmCollectionMember();

                case "SccmAdvertisement" :

                    return AddSccmAdvertisement();

                case "SccmSupportedOperatingSystem" :

                    // No database processing needed as OS entities are just attributes of pacakges and programs which are then copied directly to resulting structure.

                    return base.EndEntity(false);

                case "SccmAdvertStatus" :
                    
                    // We're only interested in CI statuses (packages and advertisements). We can then match these statuses with adverts and assign them to advertisements.

                    return AddSccmAdvertStatus();

                // AD.

                case "AdPackage" :

                    return AddAdPackage();

                case "AdSom" :

                    return AddAdSom();

                case "AdGroup" :

                    return AddAdGroup();

                case "AdUser" :

                    return AddAdUser();

                case "AdComputer" :

                    return AddAdComputer();

                // Pass to base class, will update values.
                    
                default : 

                    // An unlisted type with no values is dropped instead of committed.
                    if(CurrentEntity.Values.Count == 0)
                    {
                        return base.EndEntity(false);
                    }
                    
                    break;
            }

            return base.EndEntity(true);
        }

        /// <summary>
        /// Create or update new entity of a given type.
        /// </summary>
        /// <typeparam name="T">Entity type.</typeparam>
        /// <param name="setIdentifierPropsAction">Action to invoke when setting entity’s identifier properties.</param>
        /// <param name="setCustomPropsAction">Action to invoke when setting entity’s attributes.</param>
        /// <param name="alwaysCreate">Skip lookup and create an entity in any case.</param>
        /// <param name="delete">Remove during update instead of updating or creating.</param>
        /// <returns>Created entity.</returns>
        T CreateUpdateEntity<T>(Action<T> setIdentifierPropsAction,Action<T> setCustomPropsAction,bool alwaysCreate = false,bool delete = false) where T : Entity<T>, new()
        {
            // Get entity.

            T entity = new T();

            // Set its base properties.

            setIdentifierPropsAction(entity);

            // exists stays null when alwaysCreate is set, so the entity is then always created and
            // a delete request does nothing. The base entity is ended without commit before
            // anything is written, so callers that return true after this method have already
            // closed their entity.
            T exists = default(T);

            // Check if it exists.

            if(!alwaysCreate)
            { 
                // The lookup runs with only the identifier properties set. Custom properties are
                // applied afterwards, so changing them never stops an existing row from being
                // found. A found row replaces the new instance, which carries its database ids
                // into the update.
                exists = entity.Lookup((Transaction) Transaction).FirstOrDefault();

                entity = exists ?? entity;
            }

            // Set other properties.

            setCustomPropsAction(entity);

            // Reset current entity, we don't want to end it anymore.

            base.EndEntity(false);

            // Remove, if flag so.

            if(delete)
            {
                // Only if it exists, otherwise do nothing.

                if(exists != null)
                {
                    // Only a row found by the lookup is deleted. When none exists nothing is
                    // written, and the returned instance was never stored.
                    entity.Delete((Transaction) Transaction);
                }
            }

            // Update if exists, create if not.

            else
            {
                if(exists != null)
                {
                    entity.Update((Transaction) Transaction);
                }
                else
                {
                    entity.Create((Transaction) Transaction);
                }
            }

            // Done.

            return entity;
        }

        /// <summary>
        /// Add value to entity.
        /// </summary>
        /// <param name="name">Name of the value.</param>
        /// <param name="value">Value.</param>
        /// <returns>Outcome status.</returns>
        public override bool AddValue(string name, object value)
        {
            return base.AddValue(name, value);
        }

        /// <summary>
        /// Process AD group membership.
        /// </summary>
        /// <param name="member_type">Member type.</param>
        /// <param name="member_id">Internal resource identifier.</param>
        /// <param name="group_id">External group identifier.</param>
        /// <returns></returns>
        private bool    AssignAdGroupMember(bool direct, string member_type, string member_id, string group_id)
        {
            // Ignore stuff we don't know about.

            if(!AdGroups.ContainsKey(group_id))
            {
                // Both ids are source-side ids, resolved through the maps filled when the AD
                // entities were processed, so these relations have to follow those entities.
                // Anything unknown is skipped and reported as handled.
                return true;
            }

            // Type-specific processing.

            switch(member_type)
            {
                // Group.

                case "AdGroup" :

                    if(!AdGroups.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_group_hierarchy()
                    {
                        direct                  = direct,
                        group_id                = AdGroups[group_id],
                        entity_id               = SourceEntityId,
                        member_group_id         = AdGroups[member_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // User.

                case "AdUser" :

                    if(!AdUsers.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_user_group()
                    {
                        user_id                 = AdUsers[member_id],
                        group_id                = AdGroups[group_id],
                        direct                  = direct,
                        entity_id               =  SourceEntityId
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Computer.

                case "AdComputer" :
                    
                    if(!AdComputers.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_computer_group()
                    {
                        computer_id             = AdComputers[member_id],
                        group_id                = AdGroups[group_id],
                        direct                  = direct,
                        entity_id               = SourceEntityId,
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: return true;
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process AD som group membership.
        /// </summary>
        /// <param name="member_type">Member type.</param>
        /// <param name="member_id">Internal resource identifier.</param>
        /// <param name="som_id">External group identifier.</param>
        /// <returns></returns>
        private bool    AssignAdSomMember(bool direct, string member_type, string member_id, string som_id)
        {
            // Ignore stuff we don't know about.

            if(!AdSoms.ContainsKey(som_id))
            {
                return true;
            }

            // Type-specific processing.

            switch(member_type)
            {
                // Group.

                case "AdSom" :

                    // A SOM may contain SOMs and groups; both become hierarchy rows under the
                    // SOM's group.
                    if(!AdSoms.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_group_hierarchy()
                    {
                        direct                  = direct,
                        group_id                = AdSoms[som_id],
                        entity_id               = SourceEntityId,
                        member_group_id         = AdSoms[member_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Group.

                case "AdGroup" :

                    if(!AdGroups.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_group_hierarchy()
                    {
                        direct                  = direct,
                        group_id                = AdSoms[som_id],
                        entity_id               = SourceEntityId,
                        member_group_id         = AdGroups[member_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // User.

                case "AdUser" :

                    if(!AdUsers.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_user_group()
                    {
                        direct                  = direct,
                        group_id                = AdSoms[som_id],
                        entity_id               = SourceEntityId,
                        user_id                 = AdUsers[member_id],
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Computer.

                case "AdComputer" :
                    
                    if(!AdComputers.ContainsKey(member_id))
                    {
                        return true;
                    }

                    new moe_computer_group()
                    {
                        direct                  = direct,
                        group_id                = AdSoms[som_id],
                        entity_id               = SourceEntityId,
                        computer_id             = AdComputers[member_id],
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: return true;
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Process AD installation assignment.
        /// </summary>
        /// <param name="direct">Indicats if this is direct assignment.</param>
        /// <param name="denied">Indicates if this is deny assignment, otherwise it's allow.</param>
        /// <param name="assignee_type">Assignment subject type.</param>
        /// <param name="assignee_id">Internal resource identifier.</param>
        /// <param name="package_id">External package identifier.</param>
        /// <returns></returns>
        private bool AssignAdInstallation(bool direct, bool denied, string assignee_type, string assignee_id, string package_id)
        {
            // Ignore stuff we don't know about.

            if(!AdInstallations.ContainsKey(package_id))
            {
                // Installations are keyed by the AD package's source-side id as mapped in
                // AddAdPackage. denied marks a deny assignment as opposed to an allow.
                return true;
            }

            // Type-specific processing.

            switch(assignee_type)
            {
                // Group.

                case "AdGroup" :

                    if(!AdGroups.ContainsKey(assignee_id))
                    {
                        return true;
                    }

                    new moe_group_installation()
                    {
                        direct                  = direct,
                        denied                  = denied,
                        group_id                = AdGroups[assignee_id],
                        entity_id               = SourceEntityId,
                        installation_id         = AdInstallations[package_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // User.

                case "AdUser" :

                    if(!AdUsers.ContainsKey(assignee_id))
                    {
                        return true;
                    }

                    new moe_user_installation()
                    {
                        direct                  = direct,
                        denied                  = denied,
                        user_id                 = AdUsers[assignee_id],
                        entity_id               = SourceEntityId,
                        installation_id         = AdInstallations[package_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Computer.

                case "AdComputer" :
                    
                    if(!AdComputers.ContainsKey(assignee_id))
                    {
                        return true;
                    }

                    new moe_computer_installation()
                    {
                        direct                  = direct,
                        denied                  = denied,
                        computer_id             = AdComputers[assignee_id],
                        entity_id               = SourceEntityId,
                        installation_id         = AdInstallations[package_id],
                        
                    }.
                        Create((Transaction) Transaction);

                    break;

                // Should never happen.

                default: return true;
            }

            // Done.

            return true;
        }

        /// <summary>
        /// Add relation to entity.
        /// </summary>
        /// <param name="name">Relation name.</param>
        /// <param name="src_type">Source type name.</param>
        /// <param name="src_id">Source ID</param>
        /// <param name="dst_type">Destination type.</param>
        /// <param name="dst_id">Destination ID.</param>
        /// <param name="entity_type">Type of entity this relation connects.</param>
        /// <param name="entity_id">Entity this relation connects.</param>
        /// <returns>Outcome status.</returns>
        public override bool AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string entity_type, string entity_id)
        {
            // Handle relations.

            switch(name)
            {
                // SCCM

                // Direct computer/user to collection membership.

                case "SccmCollectionMember":                 return AssignSccmCollectionMember(true,src_type,src_id,dst_id,entity_id);
                
                // Collection membership based on collection memberships.
                
                case "SccmIndirectCollectionMember" :        return AssignSccmCollectionMember(false,src_type,src_id,dst_id,entity_id);

                // Direct child/parent membership.

                case "SccmSubCollection" :                   return AssignSccmCollectionMember(true,src_type,src_id,dst_id,entity_id);

                // Indirect child/parent membership.

                case "SccmIndirectSubCollection" :           return AssignSccmCollectionMember(false,src_type,src_id,dst_id,entity_id);

                // Package and programs with ownership chain.

                case "SccmPackageProgram" :                  return true;

                // Direct collection/user and collection/computer assignment.

                case "SccmAdvertisement" :                   return AssignSccmAdvertisement(true,src_type,src_id,dst_id,entity_id);

                // Indirect collection/user and collection/computer assignment.

                case "SccmIndirectAdvertisement" :           return AssignSccmAdvertisement(false,src_type,src_id,dst_id,entity_id);

                // SCCM advert statuses are applied when the advert status entities are processed.

                case "SccmAdvertStatus" :                    return true;

                // AD

                case "AdGroupMember" :                       return AssignAdGroupMember(true,src_type,src_id,dst_id);
                case "AdIndirectGroupMember" :               return AssignAdGroupMember(false,src_type,src_id,dst_id);

                // SOMs are kept in their own map apart from AD groups, so they have their own
                // handler.
                case "AdSomMember" :                         return AssignAdSomMember(true,src_type,src_id,dst_id);
                case "AdIndirectSomMember" :                 return AssignAdSomMember(false,src_type,src_id,dst_id);

                // Assign and deny relations share one handler; the two flags are direct, then
                // denied.
                case "AdAssignPackage" :                     return AssignAdInstallation(true,false,src_type,src_id,dst_id);
                case "AdIndirectAssignPackage" :             return AssignAdInstallation(false,false,src_type,src_id,dst_id);

                case "AdDenyPackage" :                       return AssignAdInstallation(true,true,src_type,src_id,dst_id);
                case "AdIndirectDenyPackage" :               return AssignAdInstallation(false,true,src_type,src_id,dst_id);

                // All others, pass to default implementation.

                default : return base.AddRelation(name,src_type,src_id,dst_type,dst_id,entity_type,entity_id);
            }
        }

        /// <summary>
        /// Process data set ending event.
        /// </summary>
        /// <returns>Outcome status.</returns>
        public override bool End()
        {
            // Update user and computer installations based on source installations and clean redundant source installations.

            moe_installation.UpdateUserAndComputerInstallations((Transaction) Transaction,SourceId);
            
            moe_installation.UpdateTargetUsersAndComputers((Transaction) Transaction,SourceId);

            // The keep lists are the internal installation and package ids mapped in this run from
            // both SCCM and AD. They are complete only after every entity has been processed.
            // Distinct removes ids reached through more than one key.
            moe_installation.RemoveRedundantSourceEntityInstallations((Transaction) Transaction,SourceEntityId,SccmPrograms.Concat(AdInstallations).Select(p=>p.Value).Distinct().ToList(),SccmPackages.Concat(AdPackages).Select(p=>p.Value).Distinct().ToList());

            // Delete orphans.

            DeleteOrphans();

            // Delete orphaned UI selections.

            prod_product_user_selected_moe_item.DeleteOrphans((Transaction) Transaction);

            // Base behavior.

            return base.End();
        }

        #endregion        
        #region accessors

        long SourceEntityId
        {
            // Zero until Begin has run; every row this class writes carries this value.
            get { return _source_entity_id; }
        }

        Dictionary<string,long> GetMoeEntity(MoeEntityType type)
        {
            // Maps are created on first use and compare keys ordinally, ignoring case, so "ABC"
            // and "abc" are one key. Begin never clears them, so they last for the lifetime of
            // this processor.
            if(!_ids.ContainsKey(type))
            {
                _ids.Add(type,new Dictionary<string,long>(StringComparer.OrdinalIgnoreCase));
            }

            return _ids[type];
        }

        Dictionary<string,long> SccmPackages
        {
            get { return GetMoeEntity(MoeEntityType.SccmPackage); }
        }

        Dictionary<string,long>  SccmPrograms
        {
            get { return GetMoeEntity(MoeEntityType.SccmProgram); }
        }

        Dictionary<string,long>  SccmUserGroups
        {
            get { return GetMoeEntity(MoeEntityType.SccmUserGroup); }
        }

        Dictionary<string,long> SccmOus
        {
            get { return GetMoeEntity(MoeEntityType.SccmOu); }
        }

        Dictionary<string,long>  SccmSystems
        {
            get { return GetMoeEntity(MoeEntityType.SccmSystem); }
        }

        Dictionary<string,long> SccmSystemEntities
        {
            get { return GetMoeEntity(MoeEntityType.SccmSystemEntity); }
        }

        Dictionary<string, long> SccmUsers
        {
            get { return GetMoeEntity(MoeEntityType.SccmUser); }
        }

        Dictionary<string, long> SccmMeteredUsersToUsers
        {
            get { return GetMoeEntity(MoeEntityType.SccmMeteredUser); }
        }

        Dictionary<string,long> SccmMeteringFiles
        {                                                        
            get { return GetMoeEntity(MoeEntityType.SccmMeteringFiles); }
        }

        Dictionary<string,long> MoeUserUniqueNames
        {
            get { return GetMoeEntity(MoeEntityType.SccmUserName); }
        }

        Dictionary<string,long> SccmCollections
        {
            get { return GetMoeEntity(MoeEntityType.SccmCollection); }
        }

        Dictionary<string,long> SccmSystemInstallationStatuses
        {
            get { return GetMoeEntity(MoeEntityType.SccmSystemInstallationStatus); }
        }

        Dictionary<string,long> AdInstallations
        {
            get { return GetMoeEntity(MoeEntityType.AdInstallation); }
        }

        Dictionary<string,long> AdPackages
        {
            get { return GetMoeEntity(MoeEntityType.AdPackage); }
        }

        Dictionary<string,long> AdGroups
        {
            get { return GetMoeEntity(MoeEntityType.AdGroup); }
        }

        Dictionary<string,long> AdUsers
        {
            get { return GetMoeEntity(MoeEntityType.AdUser); }
        }

        Dictionary<string,long> AdComputers
        {
            get { return GetMoeEntity(MoeEntityType.AdComputer); }
        }

        Dictionary<string,long> AdSoms
        {
            get { return GetMoeEntity(MoeEntityType.AdSom); }
        }

        Dictionary<string,long> Oses
        {
            get { return GetMoeEntity(MoeEntityType.Oses); }
        }

        Dictionary<string,long> InstallationStatuses
        {
            get { return GetMoeEntity(MoeEntityType.InstallationStatus); }
        }

        Dictionary<string,moe_installation.PersistentData>  MoeInstallationPersistentData
        {
            // Null until Begin has run.
            get { return _moe_installation_persistent_data; }
        }

        string AdDomain
        {
            // Set only by Begin for ActiveDirectory sources.
            get { return _ad_domain; }
        }

        string AdNetbiosDomain
        {
            get { return _ad_netbios_domain; }
        }

        #endregion
        #region types

        /// <summary>
        /// Each value only selects one map in _ids.
        /// </summary>
        enum MoeEntityType
        {
            SccmPackage,
            SccmProgram,
            SccmUserGroup,
            SccmOu,
            SccmSystem,
            SccmSystemEntity,
            SccmUser,
            SccmUserName,
            SccmCollection,
            SccmCollectionMember,
            SccmAdvertisement,
            SccmSystemInstallationStatus,
            AdInstallation,
            AdGroup,
            AdUser,
            AdComputer,
            AdSom,
            AdPackage,
            Oses,
            InstallationStatus,
            SccmMeteredUser,
            SccmMeteringFiles,            
        }

        #endregion        
    }
}
