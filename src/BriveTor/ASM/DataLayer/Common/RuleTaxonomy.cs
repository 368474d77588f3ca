/*
 * Builds an in-memory tree of modules, groups and rules keyed by id, records which OS snapshot
 * versions use each rule, and round-trips the tree through XML. AddEntry finds or creates the
 * module, then the group, then the rule. It attaches the OS to the rule and also files the rule
 * under that OS in a per-version list that the constructor prepares. ToXML writes modules, groups
 * and rules as nested elements, followed by a separate section of dodgy rules. FromXML rebuilds a
 * taxonomy by replaying AddEntry for each rule element and refuses any file that holds dodgy
 * rules. SetActive and GetActive then set and read per-rule activity flags on the loaded tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using static BriveTor.ASM.DataLayer.Common.OsSnapshotLoader;

namespace BriveTor.ASM.DataLayer.Common
{
  public class RuleTaxonomy
  {
    /// <summary>
    /// Modules keyed by module id; only the first name given for an id is kept, because later
    /// AddEntry calls reuse the existing module.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, Module> _modules = new Dictionary<string, Module>();

    // module > sub > rule
    public class HierarchichalIdentifier
    {
      /// <summary>
      /// Enclosing node: null for a module, the module for a group, the group for a rule; the Rule
      /// properties walk this link upward.
      /// </summary>
      private HierarchichalIdentifier _parent;
      private string _identifier;
      private string _name;

      internal HierarchichalIdentifier(HierarchichalIdentifier parent, string identifier, string name)
      {
        _parent = parent;
        _identifier = identifier;
        _name = name;
      }

      public HierarchichalIdentifier Parent
      {
        get { return _parent; }
      }

      public string Id
      {
        get { return _identifier; }
      }

      public string Name
      {
        get { return _name; }
      }

      /// <summary>
      /// Adds id and name attributes only when they are set, so a null name gives an element
      /// without a name attribute, which FromXML reads back as null.
      /// </summary>
      protected void AppendAttributes(XmlElement element)
      {
        if (_identifier != null)
        {
          XmlAttribute id_attribute = element.OwnerDocument.CreateAttribute("id");
          id_attribute.Value = _identifier;
          element.Attributes.Append(id_attribute);
        }

        if (_name != null)
        {
          XmlAttribute name_attribute = element.OwnerDocument.CreateAttribute("name");
          name_attribute.Value = _name;
          element.Attributes.Append(name_attribute);
        }
      }
    };

    public class Module : HierarchichalIdentifier
    {
      /// <summary>
      /// Groups keyed by group id, each created with this module as its parent.
      /// </summary>
      public System.Collections.Generic.Dictionary<string, Group> _groups = new Dictionary<string, Group>();

      public Module(string module_id, string module_name)
        : base(null, module_id, module_name)
      {
      }

      /// <summary>
      /// Finds the group by id or creates it, then delegates to Group.AddEntry; a group_name passed
      /// for an existing group is ignored.
      /// </summary>
      public Rule AddEntry(string group_id, string group_name, string rule_id, string rule_name, OSSnapshotVersion os)
      {
        Group group = null;
        if (_groups.ContainsKey(group_id))
        {
          group = _groups[group_id];
        }
        else
        {
          _groups.Add(group_id, group = new Group(this, group_id, group_name));
        }
        return group.AddEntry(rule_id, rule_name, os);
      }

      /// <summary>
      /// Emits one module element under the taxonomy root and lets each group nest its own rules
      /// inside it.
      /// </summary>
      internal void ToXML(XmlElement taxonomy)
      {
        XmlElement element = taxonomy.OwnerDocument.CreateElement("module");
        AppendAttributes(element);
        foreach (KeyValuePair<string, Group> pair in _groups)
        {
          Group group = pair.Value;
          group.ToXML(element);
        }
        taxonomy.AppendChild(element);
      }
    };

    public class Group : HierarchichalIdentifier
    {
      public System.Collections.Generic.Dictionary<string, Rule> _rules = new Dictionary<string, Rule>();

      public Group(Module module, string group_id, string group_name)
        : base(module, group_id, group_name)
      {
      }

      /// <summary>
      /// Reuses or creates the rule by id; the OS list takes every OS passed, including repeats of
      /// one already recorded.
      /// </summary>
      public Rule AddEntry(string rule_id, string rule_name, OSSnapshotVersion os)
      {
        Rule rule = null;
        if (_rules.ContainsKey(rule_id))
        {
          rule = _rules[rule_id];
        }
        else
        {
          _rules.Add(rule_id, rule = new Rule(this, rule_id, rule_name));
        }
        // None means no OS information, so a rule added only with None keeps an empty list and is
        // never yielded by the OS-filtered GetEnumerator, not even for None.
        if (os != OSSnapshotVersion.None)
        {
          rule._oses.Add(os);
        }
        return rule;
      }

      internal void ToXML(XmlElement module)
      {
        XmlElement element = module.OwnerDocument.CreateElement("group");
        AppendAttributes(element);
        foreach (KeyValuePair<string, Rule> pair in _rules)
        {
          Rule rule = pair.Value;
          rule.ToXML(element);
        }
        module.AppendChild(element);
      }
    };

    public class Rule : HierarchichalIdentifier
    {
      /// <summary>
      /// Set only through the CurrentlyActive setter, so it tells whether SetActive ever reached
      /// this rule.
      /// </summary>
      private bool _currently_exists = false;

      public Rule(HierarchichalIdentifier group, string rule_id)
        : this(group, rule_id, null)
      {
      }
      /// <summary>
      /// OS snapshot versions that use this rule; ToXML writes them as attribute names and FromXML
      /// reads them back by name.
      /// </summary>
      public List<OSSnapshotVersion> _oses = new List<OSSnapshotVersion>();
      /// <summary>
      /// Both flags start true, so a rule nobody has set counts as active.
      /// </summary>
      private bool _currently_active = true;
      private bool _will_be_active = true;

      public Rule(HierarchichalIdentifier group, string rule_id, string rule_name)
        : base(group, rule_id, rule_name)
      {
      }

      internal void ToXML(XmlElement group)
      {
        XmlElement element = group.OwnerDocument.CreateElement("rule");
        AppendAttributes(element);
        foreach (OSSnapshotVersion os in _oses)
        {
          // Each OS becomes an attribute named after the enum value with an empty value; only the
          // attribute's presence carries meaning.
          XmlAttribute os_attribute = group.OwnerDocument.CreateAttribute(os.ToString());
          element.Attributes.Append(os_attribute);
        }
        group.AppendChild(element);
      }

      public bool CurrentlyActive
      {
        get { return _currently_active; }
        // Any assignment, true or false, also marks the rule as currently existing.
        set { _currently_exists = true; _currently_active = value; }
      }

      public bool CurrentlyExists
      {
        get { return _currently_exists; }
      }

      public bool WillBeActive
      {
        get { return _will_be_active; }
        set { _will_be_active = value; }
      }

      public string ModuleId
      {
        // Steps from the rule to its group and then to the module, as laid out by AddEntry.
        get { return Parent.Parent.Id; }
      }

      public string ModuleName
      {
        get { return ((Module)Parent.Parent).Name; }
      }

      public string GroupId
      {
        get { return Parent.Id; }
      }

      public string GroupName
      {
        get { return Parent.Name; }
      }

      public bool Uses(OSSnapshotVersion os)
      {
        return _oses.Contains(os);
      }
    };

    /// <summary>
    /// Dodgy rules keyed by all six identifying fields joined with SEPERATOR, mapped to the file
    /// path they came from.
    /// </summary>
    public Dictionary<string, string> _dodgy_rules = new Dictionary<string, string>();
    private char SEPERATOR = (char)166;
    public void AddDodgy(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, string path_file)
    {
      // Null fields format as empty strings, and ToXML splits the key back into six parts, so the
      // fields must not contain SEPERATOR themselves; Add throws when the same six fields are
      // added twice.
      string lookup = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}", SEPERATOR, module_id, module_name, group_id, group_name, rule_id, rule_name);
      _dodgy_rules.Add(lookup, path_file);
    }

    public void AddEntry(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name)
    {
      // A rule added this way has no OS but is still filed in the None list of _os_rules.
      AddEntry(module_id, module_name, group_id, group_name, rule_id, rule_name, OSSnapshotVersion.None);
    }

    public void AddEntry(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, OSSnapshotVersion os)
    {
      Module module = null;
      if (_modules.ContainsKey(module_id))
      {
        module = _modules[module_id];
      }
      else
      {
        _modules.Add(module_id, module = new Module(module_id, module_name));
      }
      Rule rule = module.AddEntry(group_id, group_name, rule_id, rule_name, os);
      // Every call appends here, so a rule appears in an OS list once per call made with that OS.
      _os_rules[os].Add(rule);
    }

    public Dictionary<OSSnapshotVersion, List<Rule>> _os_rules = new Dictionary<OSSnapshotVersion, List<Rule>>();
    public RuleTaxonomy()
    {
      // One list per defined OSSnapshotVersion, so the indexer in AddEntry finds a list for any
      // defined value.
      foreach (OSSnapshotVersion os in Enum.GetValues(typeof(OSSnapshotVersion)))
      {
        _os_rules.Add(os, new List<Rule>());
      }
    }

    /// <summary>
    /// Builds the whole document in memory and writes it to the stream only at the end.
    /// </summary>
    public void ToXML(Stream output)
    {
      XmlDocument doc = new XmlDocument();
      XmlElement taxonomy = (XmlElement)doc.AppendChild(doc.CreateElement("rule_taxonomy"));
      foreach (KeyValuePair<string, Module> pair in _modules)
      {
        Module module = pair.Value;

        module.ToXML(taxonomy);
      }

      {
        // Dodgy rules follow the modules in their own section; FromXML throws on meeting one, so
        // only output without dodgy rules can be read back.
        XmlElement dodgy_root = (XmlElement)taxonomy.AppendChild(doc.CreateElement("dodgy_rules"));
        string[] parts;
        XmlElement dodgy_element;
        XmlAttribute m_id, m_na, g_id, g_na, r_id, r_na, file;
        foreach (KeyValuePair<string, string> item in _dodgy_rules)
        {
          // Split returns the fields in the order of the AddDodgy format arguments: module id and
          // name, group id and name, rule id and name.
          parts = item.Key.Split(SEPERATOR);
          dodgy_element = (XmlElement)dodgy_root.AppendChild(doc.CreateElement("dodgy_rule"));
          m_id = dodgy_element.Attributes.Append(doc.CreateAttribute("module_id"));
          m_na = dodgy_element.Attributes.Append(doc.CreateAttribute("module_name"));
          g_id = dodgy_element.Attributes.Append(doc.CreateAttribute("group_id"));
          g_na = dodgy_element.Attributes.Append(doc.CreateAttribute("group_name"));
          r_id = dodgy_element.Attributes.Append(doc.CreateAttribute("id"));
          r_na = dodgy_element.Attributes.Append(doc.CreateAttribute("name"));
          file = dodgy_element.Attributes.Append(doc.CreateAttribute("file"));
          m_id.Value = parts[0];
          m_na.Value = parts[1];
          g_id.Value = parts[2];
          g_na.Value = parts[3];
          r_id.Value = parts[4];
          r_na.Value = parts[5];
          file.Value = item.Value;
        }
      }
      XmlWriter output_xml = XmlWriter.Create(output);
      doc.Save(output_xml);
    }

    /// <summary>
    /// Reads the layout that ToXML writes, remembering the last module and group ids seen, so each
    /// rule element is attributed to the module and group elements before it.
    /// </summary>
    public static RuleTaxonomy FromXML(Stream input)
    {
      RuleTaxonomy taxonomy = new RuleTaxonomy();
      XmlReader reader = XmlReader.Create(input);
      // Steps past the first two nodes before the scanning loop begins.
      reader.Read();
      reader.Read();
      string module_id = null, module_name = null, group_id = null, group_name = null, rule_id = null, rule_name = null, id = null, name = null;

      List<OSSnapshotVersion> list = new List<OSSnapshotVersion>();
      while (reader.Read())
      {
        // Refreshed only on nodes that carry attributes; on those, a missing id or name becomes
        // null.
        if (reader.HasAttributes)
        {
          id = reader["id"];
          name = reader["name"];
        }
        if (reader.Name == "module")
        {
          module_id = id;
          module_name = name;
        }
        else if (reader.Name == "group")
        {
          group_id = id;
          group_name = name;
        }
        else if (reader.Name == "rule")
        {
          rule_id = id;
          rule_name = name;
          bool got = false;

          // Attributes other than id and name are taken as OS names, and each one that parses
          // calls AddEntry once; a rule with two OS attributes is added twice and ends up holding
          // both.
          if (reader.HasAttributes)
          {
            list.Clear();
            while (reader.MoveToNextAttribute())
            {
              string attrib_name = reader.Name;
              if (attrib_name != "id" &&
                  attrib_name != "name")
              {
                // maybe it's one of our known OSs
                try
                {
                  // Parsing ignores case; a name that matches no enum value throws and is skipped.
                  OSSnapshotVersion os = (OSSnapshotVersion)Enum.Parse(typeof(OSSnapshotVersion), attrib_name, true);
                  taxonomy.AddEntry(module_id, module_name, group_id, group_name, rule_id, rule_name, os);
                  got = true;
                }
                catch (Exception)
                {
                }
              }
            }
          }
          // A rule with no recognised OS is still added, filed under None.
          if (got == false)
          {
            taxonomy.AddEntry(module_id, module_name, group_id, group_name, rule_id, rule_name);
          }
        }
        else if (reader.Name == "dodgy_rule")
        {
          throw new Exception("dodgy rule found in what should be a clean file");
        }
      }

      return taxonomy;
    }

    /// <summary>
    /// Walks the module, group and rule dictionaries by key, which are the ids given to AddEntry; a
    /// missing level at any step yields null.
    /// </summary>
    private Rule Locate(string module_name, string group_name, string rule_name)
    {
      Module module = null;
      if (_modules.ContainsKey(module_name))
      {
        module = _modules[module_name];
      }

      Group group = null;
      if (module != null && module._groups.ContainsKey(group_name))
      {
        group = module._groups[group_name];
      }

      Rule rule = null;
      if (group != null && group._rules.ContainsKey(rule_name))
      {
        rule = group._rules[rule_name];
      }
      return rule;
    }

    /// <summary>
    /// Does nothing when the rule is not found.
    /// </summary>
    public void SetActive(string module_name, string group_name, string rule_name, bool active)
    {
      Rule rule = Locate(module_name, group_name, rule_name);
      if (rule != null)
      {
        rule.CurrentlyActive = active;
      }
    }

    public bool GetActive(string module_name, string group_name, string rule_name)
    {
      // A rule that cannot be found reads as inactive, even though found rules default to active.
      bool active = false;
      Rule rule = Locate(module_name, group_name, rule_name);
      if (rule != null)
      {
        active = rule.CurrentlyActive;
      }
      return active;
    }

    /// <summary>
    /// Yields only the rules whose OS list contains using_os, walking each module, then its groups,
    /// then their rules.
    /// </summary>
    public IEnumerable<Rule> GetEnumerator(OSSnapshotVersion using_os)
    {
      foreach (KeyValuePair<string, Module> pair_module in _modules)
      {
        Module module = pair_module.Value;
        foreach (KeyValuePair<string, Group> pair_group in module._groups)
        {
          Group group = pair_group.Value;
          foreach (KeyValuePair<string, Rule> pair_rule in group._rules)
          {
            Rule rule = pair_rule.Value;

            if (rule._oses.Contains(using_os))
            {
              yield return rule;
            }
          }
        }
      }
    }

    /// <summary>
    /// Yields every rule, whatever OS it has.
    /// </summary>
    public IEnumerable<Rule> GetEnumerator()
    {
      foreach (KeyValuePair<string, Module> pair_module in _modules)
      {
        Module module = pair_module.Value;
        foreach (KeyValuePair<string, Group> pair_group in module._groups)
        {
          Group group = pair_group.Value;
          foreach (KeyValuePair<string, Rule> pair_rule in group._rules)
          {
            Rule rule = pair_rule.Value;
            yield return rule;
          }
        }
      }
    }
  }
}
