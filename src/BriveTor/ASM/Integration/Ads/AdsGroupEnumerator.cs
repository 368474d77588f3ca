/*
 * Wraps directory group entries with typed access to groupType and objectSid, and enumerates the
 * groups found beneath a DN.
 */
using System;
using System.DirectoryServices.Protocols;
using System.Security.Principal;

namespace BriveTor.ASM.Integration.Ads
{
  public class Group : Entity
  {
#region Construction

    public Group(SearchResultEntry group) : base(group)
    {
    }
#endregion
#region AD properties
    [Flags]
    public enum Type : uint
    {
      System	= 0x00000001,
      Global	= 0x00000002,
      Domain	= 0x00000004,
      Universal	= 0x00000008,
      AppBasic	= 0x00000010,
      AppQuery	= 0x00000020,
      Security	= 0x80000000
    };
    public Type GroupType
    {
      get
      {
	// The attribute arrives as a signed int and is reinterpreted through uint, so -2147483646
	// becomes 0x80000002, which is Security | Global; a missing attribute gives no flags.
	return((Type) (uint) (int) (this["groupType"] ?? 0));
      }
    }
    public SecurityIdentifier SecurityIdentifier
    {
      get
      {
	var value = (byte[]) this["objectSid"];
	// Null when objectSid was not returned.
	return value == null ? null : new SecurityIdentifier(value, 0);
      }
    }
#endregion
  }

  public class GroupEnumerator : Enumerator
  {
#region Construction

    /// <summary>
    /// Subtree or one-level search that fetches groupType, objectSid and memberOf along with naming
    /// attributes.
    /// </summary>
    public GroupEnumerator(Connection connection, string dn, bool subtree) : base(
      connection,
      dn,
      subtree ? SearchScope.Subtree : SearchScope.OneLevel,
      "(objectCategory=group)",
      new string[]
      {
	"cn",
	"createTimeStamp",
	"description",
	"displayName",
	"info",
	"mail",
	"samAccountName",
	"objectSid",
	"groupType",
	"memberOf",
      })
    {
    }

#endregion
#region IEnumerator

    public new Group Next()
    {
      var x = base.Next();
      // Null marks the end of the search results.
      return(x == null ? null : new Group(x));
    }
#endregion
  }
}
