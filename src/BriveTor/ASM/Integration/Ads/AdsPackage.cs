/*
 * Wraps an application package entry and decodes its attributes into typed values. Multi-valued
 * string attributes are split by regular expressions into small structs, and values that don't
 * match the pattern are skipped. Signed 32-bit attributes are read back as unsigned so high bits
 * keep their meaning. The owning policy and the user or machine scope are taken from the entry's
 * DN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Integration.Ads
{
  public class Package : Entity
  {
    #region Construction

    public Package(SearchResultEntry package) : base(package)
    {
    }

    #endregion
    #region Properties
    public struct Clsid
    {
      public Guid		clsid;		// IID of class factory
      public uint		context;	// context in which to instantiate
    };
    // COM server data
    public Clsid[] ComClassId
    {
      get
      {
	// The greedy first group splits at the last colon, and the part after it is parsed as hex into
	// context; entries whose hex part fails to parse are dropped.
	Regex re = new Regex("^(.+):([^:]+)$");

	var list  = new List<Clsid>();
	foreach (var i in (object[]) this["comClassId"])
	{
	  var m = re.Match(i as string);
	  if (m.Success)
	  {
	    var item = new Clsid();
	    item.clsid = new Guid(m.Groups[1].Value);
	    if (uint.TryParse(m.Groups[2].Value, NumberStyles.HexNumber, null, out item.context))
	    {
	      list.Add(item);
	    }
	  }
	}
	return(list.ToArray());
      }
    }
    public enum DeployType : uint
    {
      Assigned	= 0,
      Published = 1,
      Removed	= 2,
      Unknown	= 3,
    };
    // deployment script and type
    public DeployType deploy_type
    {
      get
      {
	// The attribute holds one letter, and any other value maps to Unknown.
	switch (this["msiScriptName"].ToString())
	{
	  case "A": return DeployType.Assigned;
	  case "P": return DeployType.Published;
	  case "R": return DeployType.Removed;
	}
	return DeployType.Unknown;
      }
    }
    public struct FileExtension
    {
      public string	extension;
      public uint	priority;
    };
    // File extension priorities
    public FileExtension[] FileExtPriority
    {
      get
      {
	// Uses the same last-colon split, so ".doc:1a" gives extension ".doc" and priority 0x1A (26).
	Regex re = new Regex("^(.+):([^:]+)$");

	var list  = new List<FileExtension>();
	foreach (var i in (object[]) this["fileExtPriority"])
	{
	  var m = re.Match(i as string);
	  if (m.Success)
	  {
	    var item = new FileExtension();
	    item.extension = m.Groups[1].Value;
	    if (uint.TryParse(m.Groups[2].Value, NumberStyles.HexNumber, null, out item.priority))
	    {
	      list.Add(item);
	    }
	  }
	}
	return(list.ToArray());
      }
    }
    [Flags]
    public enum Flags : uint
    {
      Flag_20000000	= 0x20000000,
      Flag_80000000	= 0x80000000,
      UninstallUnmanaged	= 0x00000004,
      Published			= 0x00000008,
      PostW2kBeta3		= 0x00000010,
      UserInstall		= 0x00000020,
      OnDemandInstall		= 0x00000040,
      Orphan			= 0x00000080,
      Uninstall			= 0x00000100,
      Pilot			= 0x00000200,
      Assigned			= 0x00000400,
      OrphanOnPolicyRemoval	= 0x00000800,
      UninstallOnPolicyRemoval	= 0x00001000,
      InstallUserAssign		= 0x00002000,
      ForceUpgrade		= 0x00004000,
      MinimalInstallUI		= 0x00008000,
      ExcludeX86OnWin64		= 0x00010000,
      IgnoreLanguage		= 0x00020000,
      HasUpgrades		= 0x00040000,
      FullInstallUI		= 0x00080000,
      PreserveClasses		= 0x00100000,
    };
    // MSIFILELIST definition in registry.pol
    public string MsiFile
    {
      get
      {
	// Splits at the first colon so a path keeps its drive letter: "0:C:\pkg\a.msi" gives entry 0
	// and path "C:\pkg\a.msi". The first entry numbered 0 wins, and null means there is none.
	Regex re = new Regex("^([^:]+):(.*)$");

	foreach (var i in (object[]) this["msiFileList"])
	{
	  var m = re.Match(i as string);
	  uint x;								// X from [X;path]
	  if (m.Success && uint.TryParse(m.Groups[1].Value, out x) && x == 0)	// X must be 0 for true MSI path
	  {
	    return(m.Groups[2].Value);						// value is rest of string
	  }
	}
	return(null);
      }
    }
    // return MSI X [;path] strings for user-selectable or automatic MSI transforms
    public string[] Transforms
    {
      get
      {
	Regex re = new Regex("^([^:]+):(.*)$");

	// Keyed by X so transforms come back in ascending order: "2:b.mst" and "1:a.mst" yield a.mst
	// then b.mst. Two entries with the same X make SortedList.Add throw.
	var list  = new SortedList<uint, string>();
	foreach (string i in (object[]) this["msiFileList"])
	{
	  var m = re.Match(i);
	  uint x;										// X from [X,path]
	  if (m.Success && uint.TryParse(m.Groups[1].Value, out x) && x > 0)			// X must be > 0 for user-selectable transform
	  {
	    list.Add(x, m.Groups[2].Value);							// X : path
	  }
	}
	var values = new string[list.Count];
	list.Values.CopyTo(values, 0);								// return rest of string
	return(values);
      }
    }
    public enum Type
    {
      SetupExe		= 1,
      WindowsInstaller	= 5,
      Unknown		= -1,
    };
    // package type
    public Type PackageType
    {
      get
      {
	// A missing attribute yields 0, which matches no named member.
	return((Type) (this["packageType"] ?? 0));
      }
    }
    public struct Upgrade
    {
      public string	parent_dn;
      public Guid	package;
      public bool	remove;
    };
    // return per-machine canUpgrade array
    public Upgrade[] CanUpgradeScript
    {
      get
      {
	var list	= new List<Upgrade>();
	// Expects an LDAP path, a backslash, a GUID, a colon and a two-character flag. The greedy path
	// group splits at the last backslash, and only "01" sets remove.
	var re		= new Regex(@"^(LDAP://.+)\\(.+):(..)$");
	object[] value	= (object[]) this["canUpgradeScript"];

	foreach (object i in value)
	{
	  var match = re.Match((string) i);
	  if (match.Success)
	  {
	    // Entries whose GUID text fails to parse are skipped by the empty catch.
	    try
	    {
	      Upgrade x;
	      x.parent_dn	= match.Groups[1].Value;
	      x.package		= new Guid(match.Groups[2].Value);
	      x.remove		= (match.Groups[3].Value == "01");
	      list.Add(x);
	    }
	    catch (Exception) {
	    }
	  }
	}
	return(list.ToArray());
      }
    }
    // Package flags (install options)
    public Flags PackageFlags
    {
      get
      {
	// Casting through int and then uint keeps 0x80000000 and the other high flags; a missing
	// attribute gives no flags.
	return((Flags) (uint) (int) (this["packageFlags"] ?? 0));
      }
    }
    // Version number (not actually a version; used to detect changes)
    public UInt64 VersionNumber
    {
      get
      {
        // Each half goes through uint so a negative low word isn't sign-extended: hi 1 and lo -1
        // give 0x1FFFFFFFF.
        return((((UInt64) (uint) (int) this["versionNumberHi"]) << 32) + (UInt64) (uint) (int) this["versionNumberLo"]);
      }
    }
    public bool user
    {
      get
      {
	// Lowercasing makes this a case-insensitive test for a cn=User container in the DN.
	return(Dn.ToLower().Contains(",cn=user,"));
      }
    }
    public Guid gpoid
    {
      get
      {
	// Captures the cn just above cn=policies,cn=system, so
	// "...,cn={g},cn=policies,cn=system,dc=..." yields {g}. No match, or a name that isn't a GUID,
	// gives Guid.Empty.
	Regex re = new Regex(",cn=([^,]+),cn=policies,cn=system,dc=");
	Match m	= re.Match(Dn.ToLower());
	if (m.Success)
	{
	  try
	  {
	    return(new Guid(m.Groups[1].Value));
	  }
	  catch (Exception) {
	  }
	}
	return(Guid.Empty);
      }
    }
    #endregion
  }
}
