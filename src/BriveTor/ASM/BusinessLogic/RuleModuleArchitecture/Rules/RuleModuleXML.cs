/*
 * Keeps rule modules keyed by module id and converts them to and from the RuleModuleXML document
 * format. Loading walks top-down through module, group and rule, then version and family entries,
 * sharing one XmlAccessClass whose Root and xPath each step resets. Each entity first gathers XML
 * attributes and child attribute elements into its property set; known keys then move into typed
 * fields and are removed. Writing builds the same entity tree through each level's ToXML and then
 * empties the collection, and enumeration flattens everything into one list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Collections;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class RuleModuleXML : IEnumerable
    {
        /// <summary>
        /// Modules keyed by module id; AddEntry and Locate look them up by this key.
        /// </summary>
        public Dictionary<string, ModuleAttribute> _modules = new Dictionary<string, ModuleAttribute>();

        /// <summary>
        /// Locale id, 1033 unless the loaded root element carries an LCID attribute.
        /// </summary>
        private int _lcid = 1033;

        public RuleModuleXML()
        {
        }

        /// <summary>
        /// An existing module_id reuses the stored module and ignores the other module arguments;
        /// otherwise a module is built from them. ModuleAttribute.AddEntry then handles the group
        /// and returns the new rule.
        /// </summary>
        public RuleAttribute AddEntry(string module_id, string module_name, string module_product, Guid module_guid, string module_description, string group_id, string group_name, string group_desc, Dictionary<string, Attribute> properties, bool openquery)
        {
            ModuleAttribute module = null;
            if (_modules.ContainsKey(module_id))
            {
                module = _modules[module_id];
            }
            else
            {
                module = new ModuleAttribute(module_id, module_name, module_product, module_guid, module_description, openquery);
                _modules.Add(module_id, module);
            }

            return module.AddEntry(group_id, group_name, group_desc, properties);
        }

        public void ToXML(Stream output)
        {
            XmlDocument doc = new XmlDocument();
            // The document element is named RuleModuleXML, the same path LoadXML queries.
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("RuleModuleXML"));

            foreach (KeyValuePair<string, ModuleAttribute> kvp in _modules)
            {
                kvp.Value.ToXML(root);
            }
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            // Newlines inside text are written as character references so they keep their form on
            // reload.
            xmlSettings.NewLineHandling = NewLineHandling.Entitize;
            xmlSettings.NewLineChars = "\r\n";
            XmlWriter output_writer = XmlWriter.Create(output, xmlSettings);
            doc.Save(output_writer);

            // The collection is emptied after writing, so a second call writes an empty root
            // unless the object is filled again.
            _modules.Clear();
        }

        public static RuleModuleXML FromXML(string fileName)
        {
            RuleModuleXML taxonomy = new RuleModuleXML();
            LoadXML(fileName, taxonomy);
            return taxonomy;
        }

        public int LCID
        {

            get { return _lcid; }
        }

        /// <summary>
        /// LCID is read from the root before the modules, and int.Parse throws on non-numeric text.
        /// A null module list leaves the taxonomy empty.
        /// </summary>
        public static void LoadXML(string fileName, RuleModuleXML rule_taxonomy)
        {
            XmlAccessClass cls = new XmlAccessClass(fileName);
            cls.xPath = "/RuleModuleXML";

            System.Xml.XmlNode rulemodule = cls.GetNode();

            if (rulemodule != null && rulemodule.Attributes["LCID"] != null)
                rule_taxonomy._lcid = int.Parse(rulemodule.Attributes["LCID"].Value);

            cls.xPath = "entity[@type='module']";
            System.Xml.XmlNodeList nodes = cls.GetNodes();
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    LoadModule(node, cls, rule_taxonomy);
                }
            }
        }

        /// <summary>
        /// Builds the module from its element, copies known property keys into typed fields, then
        /// deletes those keys so ToXML does not write them again as plain properties.
        /// </summary>
        static private void LoadModule(System.Xml.XmlNode node, XmlAccessClass cls, RuleModuleXML rule_taxonomy)
        {
            ModuleAttribute module = new ModuleAttribute();
            LoadEntity(node, cls, module);

            // The switch is on each Attribute's Name. bool.Parse, the Guid constructor,
            // Convert.ToInt32 and GetDate throw on malformed text.
            foreach (KeyValuePair<string,Attribute> kvp in module._Properties)
            {
                Attribute attr = kvp.Value;
                switch (attr.Name)
                {
                    case "active":
                        module.IsActive = bool.Parse(attr.Value.ToString());
                        break;
                    case "guid":
                        module.guid = new Guid(attr.Value.ToString());
                        break;
                    case "xslt":
                        module.Xslt = attr.Value.ToString();
                        break;
                    case "version_major":
                        module.VersionMajor = Convert.ToInt32(attr.Value);
                        break;
                    case "version_minor":
                        module.VersionMinor = Convert.ToInt32(attr.Value);
                        break;
                    case "version_build":
                        module.VersionBuild = Convert.ToInt32(attr.Value);
                        break;
                    case "version_revision":
                        module.VersionRevision = Convert.ToInt32(attr.Value);
                        break;
                    case "release_notes":
                        module.ReleaseNotes = attr.Value.ToString();
                        break;
                    case "startdate":
                        module.StartDate = GetDate(attr.Value.ToString());
                        break;
                    case "expiry":
                        module.Expiry =  GetDate(attr.Value.ToString());
                        break;
                    case "company":
                        module.Company = attr.Value.ToString();
                        break;
                    case "address":
                        module.Address = attr.Value.ToString();
                        break;
                    case "description":
                        module.Description = attr.Value.ToString();
                        break;
                    case "techpreview":
                        module.IsTechPreview = bool.Parse(attr.Value.ToString());
                        break;
                }
            }
            // Removals run after the loop because a Dictionary cannot be changed while it is being
            // enumerated.
            if (module._Properties.ContainsKey("active"))
                module._Properties.Remove("active");

            if (module._Properties.ContainsKey("techpreview"))
                module._Properties.Remove("techpreview");

            if (module._Properties.ContainsKey("guid"))
                module._Properties.Remove("guid");

            if (module._Properties.ContainsKey("xslt"))
                module._Properties.Remove("xslt");

            if (module._Properties.ContainsKey("version_major"))
                module._Properties.Remove("version_major");

            if(module._Properties.ContainsKey("version_minor"))
                module._Properties.Remove("version_minor");

            if (module._Properties.ContainsKey("version_build"))
                module._Properties.Remove("version_build");

            if (module._Properties.ContainsKey("version_revision"))
                module._Properties.Remove("version_revision");

            if (module._Properties.ContainsKey("release_notes"))
                module._Properties.Remove("release_notes");

            if (module._Properties.ContainsKey("startdate"))
                module._Properties.Remove("startdate");

            if (module._Properties.ContainsKey("expiry"))
                module._Properties.Remove("expiry");

            if (module._Properties.ContainsKey("company"))
                module._Properties.Remove("company");

            if (module._Properties.ContainsKey("address"))
                module._Properties.Remove("address");

            if (module._Properties.ContainsKey("description"))
                module._Properties.Remove("description");

            // The first module with a given id is kept; a later one with the same id is not
            // stored.
            if (!rule_taxonomy._modules.ContainsKey(module.Id))
                rule_taxonomy._modules[module.Id] = module;

            // Root is set to this module element for the group query; the node list is fetched
            // before LoadGroup moves Root again.
            cls.Root = node;
            cls.xPath = "entity[@type='group']";
            {
                System.Xml.XmlNodeList nodes = cls.GetNodes();
                foreach (System.Xml.XmlNode n in nodes)
                {
                    LoadGroup(n, cls, module);
                }
            }
        }


        /// <summary>
        /// Expects three hyphen-separated parts in day, month, year order. Fewer parts throw
        /// IndexOutOfRangeException, and values outside the DateTime range throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static DateTime GetDate(string value)
        {
            string[] elements = value.Split(new char[] { '-' });

            short day = Convert.ToInt16(elements[0]);
            short month = Convert.ToInt16(elements[1]);
            short year = Convert.ToInt16(elements[2]);
            return new DateTime(year, month, day);   

        }


        /// <summary>
        /// Same pattern as LoadModule with only description moved into a typed field; the
        /// constructor links the group to its module as parent.
        /// </summary>
        static private void LoadGroup(System.Xml.XmlNode node, XmlAccessClass cls, ModuleAttribute module)
        {
            GroupAttribute group = new GroupAttribute(module);
            LoadEntity(node, cls, group);

            foreach (KeyValuePair<string, Attribute> kvp in group._Properties)
            {
                Attribute attr = kvp.Value;
                switch (attr.Name)
                {
                    case "description":
                        group.Description = attr.Value.ToString();
                        break;
                }
            }
            if (group._Properties.ContainsKey("description"))
                group._Properties.Remove("description");

            // The first group with a given id wins within the module.
            if (!module._groups.ContainsKey(group.Id))
                module._groups[group.Id] = group;

            cls.Root = node;
            cls.xPath = "entity[@type='rule']";
            {
                System.Xml.XmlNodeList nodes = cls.GetNodes();
                foreach (System.Xml.XmlNode n in nodes)
                {
                    LoadRule(n, cls, group);
                }
            }
        }

        static private void LoadRule(System.Xml.XmlNode node, XmlAccessClass cls, GroupAttribute group)
        {
            RuleAttribute rule = new RuleAttribute(group);
            LoadEntity(node, cls, rule);
            foreach (KeyValuePair<string, Attribute> kvp in rule._Properties)
            {
                Attribute attr = kvp.Value;
                // Here the switch is on each Attribute's Id, not its Name. Manifestation,
                // remediation and RAG treat a null value as empty text, while action must be a
                // GUID string.
                switch (attr.Id)
                {
                    case "rule_manifestation":
                        rule.Manifestion = attr.Value == null ? "" : attr.Value.ToString();
                        break;
                    case "rule_remediation":
                        rule.Remediation = attr.Value == null ? "" : attr.Value.ToString();
                        break;
                    case "RAG":
                        int irag = -1;
                        string srag = attr.Value == null ? "" : attr.Value.ToString();
                        // Case-insensitive mapping: "amber" upper-cases to AMBER and Rag becomes
                        // 5; GREEN gives 0, RED 10, and any other or empty text -1.
                        switch (srag.ToUpper())
                        {
                            case "GREEN":
                                irag = 0;
                                break;
                            case "AMBER":
                                irag = 5;
                                break;
                            case "RED":
                                irag = 10;
                                break;
                        }
                        rule.Rag = irag;
                        break;
                    case "action":
                        rule.ActionId = new Guid(attr.Value.ToString());
                        break;
                }
            }
            if (rule._Properties.ContainsKey("rule_manifestation"))
                rule._Properties.Remove("rule_manifestation");

            if (rule._Properties.ContainsKey("rule_remediation"))
                rule._Properties.Remove("rule_remediation");

            if (rule._Properties.ContainsKey("RAG"))
                rule._Properties.Remove("RAG");

            if (rule._Properties.ContainsKey("action"))
                rule._Properties.Remove("action");

            // Stored under Id; a duplicate id within the group keeps the earlier rule.
            if (!group._rules.ContainsKey(rule.Id))
                group._rules[rule.Id] = rule;

            // Each versionLog/version element becomes a Version and each osFamilies/osFamily
            // element a Family.
            cls.Root = node;
            cls.xPath = "versionLog/version";
            {
                System.Xml.XmlNodeList nodes = cls.GetNodes();
                foreach (System.Xml.XmlNode n in nodes)
                {
                    LoadVersion(n, cls, rule);
                }

                // Root is reset so the family query runs against the rule element again.
                cls.Root = node;
                cls.xPath = "osFamilies/osFamily";
                {
                    System.Xml.XmlNodeList nodes1 = cls.GetNodes();
                    foreach (System.Xml.XmlNode n in nodes1)
                    {
                        LoadFamily(n, rule);
                    }
                }
            }
        }

        static private void LoadVersion(System.Xml.XmlNode node, XmlAccessClass cls, RuleAttribute rule)
        {
            // The list is created on first use, so Versions stays null for a rule without version
            // entries.
            if (rule.Versions == null)
                rule.Versions = new List<Version>();
            rule.Versions.Add(new Version(rule, node));
        }

        static private void LoadFamily(System.Xml.XmlNode node, RuleAttribute rule)
        {
            // Families likewise stays null when no osFamily element is present.
            if (rule.Families == null)
                rule.Families = new List<Family>();
            rule.Families.Add(new Family(rule, node));
        }

        /// <summary>
        /// Each child attribute element becomes an Attribute whose value starts as the element's
        /// full inner text. It is keyed by Id with Dictionary.Add, so a repeated id, or one that
        /// matches a key added from the entity's XML attributes, throws ArgumentException.
        /// LoadChildren then sets the value from the direct text and loads nested attributes.
        /// </summary>
        static private void LoadElements(XmlNode node, XmlAccessClass cls, HierarchichalIdentifier entity)
        {
            cls.Root = node;
            cls.xPath = "attribute";
            System.Xml.XmlNodeList nodes = cls.GetNodes();
            Attribute attr;
            foreach (System.Xml.XmlNode n in nodes)
            {
                attr = new Attribute(entity, null, n.InnerText);
                LoadAttributes(n, attr);
                attr.TextIdentifier = Attribute.CalculateTextIdentifier(attr);
                entity._Properties.Add(attr.Id, attr);
               
                LoadChildren(n, cls, attr);
            }

        }

        static private bool LoadElements(XmlNode node, XmlAccessClass cls, HierarchichalIdentifier entity, Attribute parent)
        {
            bool found = false;
            cls.Root = node;
            cls.xPath = "attributes";
            System.Xml.XmlNodeList nodes = cls.GetNodes();
            foreach (System.Xml.XmlNode n in nodes)
            {
                LoadChildren(n, cls, parent);
                found = true;
            }
            return found;
        }

        static private void LoadEntity(System.Xml.XmlNode node, XmlAccessClass cls, HierarchichalIdentifier entity)
        {
            // XML attributes are read before child attribute elements, and both feed the same
            // property dictionary in that order.
            LoadAttributes(node, entity);
            LoadElements(node, cls, entity);
        }

        static private void AddAttribute(System.Xml.XmlNode node, XmlAccessClass cls, HierarchichalIdentifier parent)
        {
            // Nested attributes go under their parent Attribute keyed by Name, not Id, and recurse
            // through LoadChildren before being added.
            Attribute attribute = new Attribute(parent,"","");
            LoadAttributes(node, attribute);
            attribute.TextIdentifier = Attribute.CalculateTextIdentifier(attribute);
            LoadChildren(node, cls, attribute);
            parent._Properties.Add(attribute.Name, attribute);
        }

        /// <summary>
        /// A direct text child sets the parent's value, and with several text children the last one
        /// wins. A nested attribute child marks the parent as type parent and, if the parent is
        /// boolean and active, sets its value to yes before the child is added.
        /// </summary>
        static private void LoadChildren(System.Xml.XmlNode node, XmlAccessClass cls, Attribute parent)
        {
            if (node.HasChildNodes)
            {
                foreach (System.Xml.XmlNode cnode in node.ChildNodes)
                {
                    switch (cnode.Name)
                    {
                        case "#text":
                            parent.Value = cnode.InnerText;
                            break;
                        case "attribute":
                            if (parent.IsBoolean && parent.IsActive)
                            {
                                parent.Value = "yes";
                            }
                            parent.AttributeType = "parent";
                            AddAttribute(cnode, cls, parent);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Known names go to the entity's fields, and id also sets TextIdentifier to its upper-case
        /// form. system and active are true only for the exact text True, so lower-case true reads
        /// as false. is_openquery uses Convert.ToBoolean, which ignores case and throws on other
        /// text. Every other XML attribute becomes a property keyed by its name.
        /// </summary>
        static private void LoadAttributes(System.Xml.XmlNode node, HierarchichalIdentifier entity)
        {
            if (node.Attributes != null)
            {
                foreach (System.Xml.XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "id":
                            entity.Id = attribute.Value;
                            entity.TextIdentifier = entity.Id.ToUpper();
                            break;
                        case "name":
                            entity.Name = attribute.Value;
                            break;
                        case "type":
                            entity.Type = attribute.Value;
                            break;
                        case "product":
                            entity.Product = attribute.Value;
                            break;
                        case "is_openquery":
                            entity.IsOpenQuery = Convert.ToBoolean(attribute.Value);
                            break;
                        case "description":
                            entity.Description = attribute.Value;
                            break;
                        case "system":
                            entity.IsSystem = attribute.Value == bool.TrueString;
                            break;
                        case "active":
                            entity.IsActive = attribute.Value == bool.TrueString;
                            break;
                        default:
                            Attribute attr = new Attribute(entity, attribute.Name, attribute.Value);
                            entity._Properties.Add(attribute.Name, attr);
                            attr.TextIdentifier = Attribute.CalculateTextIdentifier(attr);
                            break;


                    }
                }
            }
        }
        /// <summary>
        /// Looks up by dictionary key at each level, and those keys are the module, group and rule
        /// ids despite the parameter names. Returns null when any level is missing.
        /// </summary>
        private RuleAttribute Locate(string module_name, string group_name, string rule_name)
        {
            ModuleAttribute module = null;
            if (_modules.ContainsKey(module_name))
            {
                module = _modules[module_name];
            }
            GroupAttribute group = null;
            if ((module != null) && module._groups.ContainsKey(group_name))
            {
                group = module._groups[group_name];
            }
            RuleAttribute rule = null;
            if ((group != null) && group._rules.ContainsKey(rule_name))
            {
                rule = group._rules[rule_name];
            }
            return rule;
        }

        /// <summary>
        /// Does nothing when the rule is not found; setting CurrentlyActive also marks the rule as
        /// existing.
        /// </summary>
        public void SetActive(string module_name, string group_name, string rule_name, bool active)
        {
            RuleAttribute rule = Locate(module_name, group_name, rule_name);
            if (rule != null)
            {
                rule.CurrentlyActive = active;
            }
        }

        /// <summary>
        /// Returns false both for an inactive rule and for a rule that is not found.
        /// </summary>
        public bool GetActive(string module_name, string group_name, string rule_name)
        {
            bool active = false;
            RuleAttribute rule = Locate(module_name, group_name, rule_name);
            if (rule != null)
            {
                active = rule.CurrentlyActive;
            }
            return active;
        }

        #region IEnumerable Members

        /// <summary>
        /// Builds a depth-first list: each module, then its property tree, then each group with its
        /// property tree followed by its rules and theirs. Versions and families are left out. The
        /// list is built at this call, so modules added later do not appear in it.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            ArrayList list = new ArrayList();

            foreach (KeyValuePair<string, ModuleAttribute> kvp in _modules)
            {
                list.Add(kvp.Value);
                AddAttributesToCollection(list, kvp.Value._Properties);

                foreach (KeyValuePair<string, GroupAttribute> kvp2 in kvp.Value._groups)
                {
                    list.Add(kvp2.Value);
                    AddAttributesToCollection(list, kvp2.Value._Properties);

                    foreach (KeyValuePair<string,RuleAttribute> kvp3 in kvp2.Value._rules )
                    {
                        list.Add(kvp3.Value);
                        AddAttributesToCollection(list, kvp3.Value._Properties);
                    }
                }
            }

            return new RowEnum(list);
        }

        /// <summary>
        /// Pre-order: each attribute is added before its own nested attributes, to any depth.
        /// </summary>
        private void AddAttributesToCollection(ArrayList entities, Dictionary<string, Attribute> attributes)
        {
            foreach (Attribute attr in attributes.Values)
            {
                entities.Add(attr);
                AddAttributesToCollection(entities, attr._Properties);
            }
        }
        #endregion
    }
}
