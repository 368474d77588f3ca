/*
 * Enumerates computer objects under a DN, either direct children or the whole subtree, and wraps
 * each one in Computer. Because Computer derives from User, each result also exposes
 * SecurityIdentifier and get_groups.
 */
using System.DirectoryServices.Protocols;

namespace BriveTor.ASM.Integration.Ads
{
  public class Computer : User
  {
#region Construction

    public Computer(SearchResultEntry computer) : base(computer)
    {
    }
#endregion
  }

  public class ComputerEnumerator : Enumerator
  {
#region Construction

    public ComputerEnumerator(Connection connection, string dn, bool subtree) : base(
      connection,
      dn,
      subtree ? SearchScope.Subtree : SearchScope.OneLevel,
      "(objectCategory=computer)",
      new string[]
      {
	"cn",
	"createTimeStamp",
	"description",
	"dnsHostName",
	"location",
	"operatingSystem",
	"operatingSystemHotfix",
	"OperatingSystemHotfix",
	"operatingSystemServicePack",
	"OperatingSystemServicePack",
	"operatingSystemVersion",
	"OperatingSystemVersion",
	"samAccountName",
	"SamAccountName",
	"objectSid",
	"primaryGroupId",
      })
    {
    }

#endregion
#region IEnumerator

    public new Computer Next()
    {
      var x = base.Next();
      // Null marks the end of the search results.
      return(x == null ? null : new Computer(x));
    }
#endregion
  }
}
