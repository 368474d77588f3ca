/*
 * Configures the base enumerator to run a subtree LDAP search for package registration objects
 * under the policies container, requesting a fixed attribute list, and wraps each entry it returns
 * as a Package.
 */
using System.DirectoryServices.Protocols;

namespace BriveTor.ASM.Integration.Ads
{
  public class PackageEnumerator : Enumerator
  {
#region Construction

    /// <summary>
    /// The search base is the policies container prefixed to the connection's default context.
    /// </summary>
    public PackageEnumerator(Connection connection) : base(
      connection,
      "cn=policies,cn=system," + connection.DefaultContext,
      SearchScope.Subtree,
      "(objectCategory=packageregistration)",
      new string[]
      {
	"categories",
	"cn",
	"createTimeStamp",
	"comProgId",
	"displayName",
	"installUiLevel",
	"localeId",
	"machineArchitecture",
	"msiScriptName",
	"msiScriptPath",
	"objectGuid",
	"packageName",
	"productCode",
	"revision",
	"setupCommand",
	"vendor",
	"upgradeProductCode",
	"url",
	"canUpgradeScript",
	"comClassId",
	"fileExtPriority",
	"msiFileList",
	"packageFlags",
	"packageType",
	"versionNumberHi",
	"versionNumberLo",
      })
    {
    }

#endregion
#region IEnumerator

    public new Package Next()
    {
      var x = base.Next();
      // A null from the base is passed on as null instead of being wrapped in a Package.
      return(x == null ? null : new Package(x));
    }
#endregion
  }
}
