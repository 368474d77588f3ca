using System;
using System.Collections.Generic;
using System.Configuration;

namespace BriveTor.ASM.Common.WebConfig
{
    /// <summary>
    /// The web.config section listing the LanroNia databases the web site serves:
    /// &lt;lanroNiaDatabasesConfiguration&gt;&lt;databases&gt;&lt;add id="..." serverInstance="..." asmDatabase="..." /&gt;...
    /// </summary>
    public class LanroNiaDatabasesConfiguration : ConfigurationSection
    {
        public const string SectionName = "lanroNiaDatabasesConfiguration";

        [ConfigurationProperty("databases", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(DBConfigsCollection))]
        public DBConfigsCollection Databases
        {
            get { return (DBConfigsCollection)base["databases"]; }
        }

        /// <summary>
        /// The section of the configuration; it is added (empty) when the configuration has none yet.
        /// </summary>
        public static LanroNiaDatabasesConfiguration LoadFromWebConfig(Configuration config)
        {
            // The "as" cast gives null both when the section is missing and when it is registered
            // under another type; either way a new empty section is used.
            LanroNiaDatabasesConfiguration section = config.GetSection(SectionName) as LanroNiaDatabasesConfiguration;
            if (section == null)
            {
                section = new LanroNiaDatabasesConfiguration();
                // Adding the new section to config is what makes it part of that configuration
                // when the configuration is saved.
                config.Sections.Add(SectionName, section);
            }
            return section;
        }

        /// <summary>
        /// Whether a database with the same identifier (server instance and database) is listed.
        /// </summary>
        public bool Contains(DBConfigElement element)
        {
            // Identifiers are compared ignoring case, so entries differing only in letter case
            // count as the same database.
            string identifier = element.BuildDBConfig().Identifier;
            foreach (DBConfigElement e in Databases)
            {
                if (string.Equals(e.BuildDBConfig().Identifier, identifier, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes the listed databases those given.
        /// </summary>
        public void Synchronise(List<DBConfig> dbs)
        {
            // Clearing first makes the list exactly the given databases, in their order; an empty
            // list leaves none.
            Databases.Clear();
            foreach (DBConfig db in dbs)
            {
                Databases.Add(new DBConfigElement(db));
            }
        }
    }
}
