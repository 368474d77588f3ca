/*
 * Exposes a user entry's SID and reads the user's group SIDs from the directory's computed
 * token-group attributes; SetContext in the policy check relies on these group lists.
 */
using System.Security.Principal;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;

namespace BriveTor.ASM.Integration.Ads
{
  public class User : Entity
  {
#region Construction

    public User(SearchResultEntry user) : base(user)
    {
    }

#endregion
#region Properties

    public SecurityIdentifier SecurityIdentifier
    {
      get
      {
	var value = (byte[]) this["objectSid"];
	return value == null ? null : new SecurityIdentifier(value, 0);
      }
    }
#endregion
#region Public Methods

    public List<SecurityIdentifier> get_groups(Connection connection)
    {
      var groups = new List<SecurityIdentifier>();

      // Base-scope read of the user's own entry, asking only for the three token-group attributes.
      var token_group_enumerator = new Enumerator(
	connection,
	Dn,
	SearchScope.Base,
	"(objectCategory=*)",
	new string[]
	{
	  "tokenGroupsGlobalAndUniversal",
	  "tokenGroups",
	  "tokenGroupsNoGCAcceptable"
	});

      using (token_group_enumerator)
      {
	var sre = token_group_enumerator.Next();
	// The first attribute present wins, in this order; if none comes back, the list is returned
	// empty.
	var values =
	  sre.Attributes["tokenGroupsGlobalAndUniversal"] ??
	  sre.Attributes["tokenGroups"] ??
	  sre.Attributes["tokenGroupsNoGCAcceptable"];
	if (values == null) {
	  return groups;
	}
	// Each value is a binary SID that starts at offset 0.
	foreach (var sid in (byte[][]) values.GetValues(typeof(byte[])))
	{
	  groups.Add(new SecurityIdentifier(sid, 0));
	}
      }
      return(groups);
    }
#endregion
  }
}
