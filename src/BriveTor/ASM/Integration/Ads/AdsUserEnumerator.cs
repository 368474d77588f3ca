/*
 * Enumerates user objects beneath a DN, one level or the whole subtree, requesting identity,
 * contact, profile and group attributes and wrapping each result as a User.
 */
using System.DirectoryServices.Protocols;

namespace BriveTor.ASM.Integration.Ads
{
  public class UserEnumerator : Enumerator
  {
#region Construction

    public UserEnumerator(Connection connection, string dn, bool subtree) : base(
      connection,
      dn,
      subtree ? SearchScope.Subtree : SearchScope.OneLevel,
      "(objectCategory=user)",
      new string[]
      {
	"cn",
	"company",
	"countryCode",
	"c",
	"createTimeStamp",
	"department",
	"description",
	"displayName",
	"division",
	"mail",
	"employeeID",
	"givenName",
	"homeDirectory",
	"homeDrive",
	"initials",
	"localeID",
	"l",
	"manager",
	"o",
	"middleName",
	"physicalDeliveryOfficeName",
	"postalCode",
	"postOfficeBox",
	"profilePath",
	"samAccountName",
	"scriptPath",
	"streetAddress",
	"sn",
	"co",
	"title",
	"objectSid",
	"memberOf",
	"primaryGroupId",
      })
    {
    }

#endregion
#region IEnumerator

    public new User Next()
    {
      var x = base.Next();
      // Null once the search is exhausted.
      return(x == null ? null : new User(x));
    }
#endregion
  }
}
