/*
 * Reads application category entries from one fixed directory container and turns their localized
 * descriptions into code and name pairs, with CategoryEnumerator wrapping each search result in a
 * Category.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;

namespace BriveTor.ASM.Integration.Ads
{
  public class Category : Entity
  {
    #region Construction

    public Category(SearchResultEntry group) : base(group)
    {
    }

    #endregion
    #region Properties
    public struct Description
    {
      public string code;
      public string name;
    }
    /// <summary>
    /// A value such as "abc :: Tools" gives code "abc" and name "Tools"; a value without the " :: "
    /// separator keeps code null and the whole string as its name.
    /// </summary>
    public Description[] Descriptions
    {
      get
      {
	var list						= new List<Description>();
	foreach (object i in ((object[]) this["localizedDescription"]))
	{
	  string value					= (string) i;
	  Regex re					= new Regex(@"(\S+)\s+::\s+(.*)");
	  Match m					= re.Match(value);
	  Description x;
	  if (m.Success)
	  {
	    x.code					= m.Groups[1].Value;
	    x.name					= m.Groups[2].Value;
	    m						= m.NextMatch();
	  }
	  else
	  {
	    x.code					= null;
	    x.name					= value;
	  }
	  list.Add(x);
	}
	return(list.ToArray());
      }
    }
  }

  #endregion

  public class CategoryEnumerator : Enumerator
  {
#region Construction

    /// <summary>
    /// Subtree search of the AppCategories container beneath the Default Domain Policy entry in the
    /// default naming context.
    /// </summary>
    public CategoryEnumerator(Connection connection) : base(
      connection,
      "cn=AppCategories,cn=Default Domain Policy,cn=System," + connection.DefaultContext,
      SearchScope.Subtree,
      "(objectCategory=categoryRegistration)",
      new string[]
      {
	"cn",
	"localizedDescription",
      })
    {
    }
#endregion
#region IEnumerator
    public new Category Next()
    {
      var x = base.Next();
      // Null marks the end of the search results.
      return(x == null ? null : new Category(x));
    }
#endregion
  }
}
