/*
 * Reads the Action elements whose type attribute matches a given value and turns each into an
 * Action object filled from that element's attributes.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class LoadActions
    {
        public static List<Action> LoadXML(string fileName, string id)
        {
            List<Action> actions = new List<Action>();
            XmlAccessClass cls = new XmlAccessClass(fileName);
            // For id "patch" the query becomes Action[@type='patch'], which is passed to
            // XmlAccessClass for the loaded file.
            cls.xPath = string.Format("Action[@type='{0}']", id);
            System.Xml.XmlNodeList nodes = cls.GetNodes();
            // A null node list yields an empty list rather than null.
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    Action rule = new Action();
                    LoadAttributes(node, rule);
                    actions.Add(rule);
                }
            }
            return actions;
        }

        /// <summary>
        /// An id must be a GUID string or the Guid constructor throws FormatException. Attributes
        /// with other names are ignored, and complexity and rag stay raw strings.
        /// </summary>
        static private void LoadAttributes(System.Xml.XmlNode node, Action action)
        {
            if (node.Attributes != null)
            {
                foreach (System.Xml.XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "type":
                            action.Type = attribute.Value;
                            break;
                        case "id":
                            action.ID = new Guid(attribute.Value);
                            break;
                        case "name":
                            action.Name = attribute.Value;
                            break;
                        case "description":
                            action.Description = attribute.Value;
                            break;
                        case "complexity":
                            action.Complexity = attribute.Value;
                            break;

                        case "rag":
                            action.Rag = attribute.Value;
                            break;
                    }
                }
            }
        }
    }
}
