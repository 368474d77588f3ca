/*
 * Defines a configuration section with a collection of websites keyed by URL and a collection of
 * databases keyed by a Guid id. Each element declares its attributes as static
 * ConfigurationProperty objects and registers them in Properties from its parameterless
 * constructor. That is the constructor the collections call through CreateNewElement, and values
 * are read back through the base indexer. The constructors with arguments build elements in code,
 * setting values through the same indexer.
 */
using System;
using System.Configuration;

namespace BriveTor.ASM.Common
{
    public class WebsiteElement : ConfigurationElement
    {
        /// <summary>
        /// The url value doubles as the key of WebsiteCollection, so it identifies a website entry.
        /// </summary>
        private static readonly ConfigurationProperty websiteUrl = new ConfigurationProperty("url", typeof (string), string.Empty,
                                                                     ConfigurationPropertyOptions.IsRequired);

        /// <summary>
        /// Builds an entry in code, for example to pass to WebsiteCollection.Add.
        /// </summary>
        public WebsiteElement(string url)
        {	
            this[websiteUrl] = url;
        }
        
        public WebsiteElement()
        {
            this.Properties.Add(websiteUrl);
        }
        
        [ConfigurationProperty("url", IsRequired = true)]
        public string Url
        {
            get { return (string) this[websiteUrl]; }
        }
    }
    
    public class DatabaseElement : ConfigurationElement
    {
        public DatabaseElement()
        {
            // Static fields are initialized before any instance constructor runs, so these
            // properties are ready even though they are declared further down.
            this.Properties.Add(databaseId);
            this.Properties.Add(databaseIdentifier);
            this.Properties.Add(databaseName);
            this.Properties.Add(databaseDescription);
            this.Properties.Add(databaseInstance);
            this.Properties.Add(databaseUser);
            this.Properties.Add(databasePass);
        }

        public DatabaseElement(string identifier, string name, string description, string instance)
        {
            // Each element made in code gets a fresh Guid, and that Guid is its collection key, so
            // two otherwise identical database entries never share a key.
            this[databaseId] = Guid.NewGuid();
            this[databaseIdentifier] = identifier;
            this[databaseName] = name;
            this[databaseDescription] = description;
            this[databaseInstance] = instance;
        }

        private static readonly ConfigurationProperty databaseId = new ConfigurationProperty("id", typeof(Guid), default(Guid), ConfigurationPropertyOptions.IsRequired);
        private static readonly ConfigurationProperty databaseIdentifier = new ConfigurationProperty("identifier", typeof(string), string.Empty, ConfigurationPropertyOptions.None);
        private static readonly ConfigurationProperty databaseDescription = new ConfigurationProperty("description", typeof(string), string.Empty, ConfigurationPropertyOptions.IsRequired);
        private static readonly ConfigurationProperty databaseName = new ConfigurationProperty("name", typeof(string), string.Empty, ConfigurationPropertyOptions.None);
        private static readonly ConfigurationProperty databaseInstance = new ConfigurationProperty("instance", typeof(string), string.Empty, ConfigurationPropertyOptions.None);
        /// <summary>
        /// User and pass read as empty strings when their attributes are absent.
        /// </summary>
        private static readonly ConfigurationProperty databaseUser = new ConfigurationProperty("user", typeof(string), string.Empty, ConfigurationPropertyOptions.None);
        private static readonly ConfigurationProperty databasePass = new ConfigurationProperty("pass", typeof(string), string.Empty, ConfigurationPropertyOptions.None);

        /// <summary>
        /// The id is the element's key in DatabaseCollection and is read from configuration as a
        /// Guid.
        /// </summary>
        [ConfigurationProperty("id", IsRequired = true)]
        public Guid Id
        {
            get { return (Guid)this[databaseId]; }
        }

        [ConfigurationProperty("identifier", IsRequired = false)]
        public string Identifier
        {
            get {
                // An empty or absent identifier falls back to instance:name, so instance SQL01 and
                // name Sales give "SQL01:Sales".
                string declaredIdentifier = (string) this[databaseIdentifier];
                if (String.IsNullOrEmpty(declaredIdentifier)) declaredIdentifier = Instance + ":" + Name;
                return declaredIdentifier;
            }
        }

        [ConfigurationProperty("name", IsRequired=true)]
        public string Name
        {
            get { return (string) this[databaseName]; }
        }

        [ConfigurationProperty("description", IsRequired=true)]
        public string Description
        {
            get { return (string) this[databaseDescription]; }
        }

        [ConfigurationProperty("instance", IsRequired=true)]
        public string Instance
        {
            get { return (string) this[databaseInstance]; }
        }
        
        [ConfigurationProperty("user", IsRequired=false)]
        public string SQLUser
        {
            get { return (string) this[databaseUser]; }
        }
        
        [ConfigurationProperty("pass", IsRequired=false)]
        public string SQLPass
        {
            get { return (string) this[databasePass]; }
        }
    }

    /// <summary>
    /// BasicMap means each entry appears as a website element directly inside the collection, with
    /// no add, remove or clear elements.
    /// </summary>
    [ConfigurationCollection(typeof(WebsiteElement), AddItemName = "website", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class WebsiteCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new WebsiteElement();
        }

        /// <summary>
        /// The url is the key that Remove looks entries up by.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((WebsiteElement) element).Url;
        }

        public void Add(WebsiteElement el)
        {
            BaseAdd(el);
        }
        
        /// <summary>
        /// Removes by url, the same key that GetElementKey reports.
        /// </summary>
        public void Remove(string url)
        {
            BaseRemove(url);
        }
        
    }

    /// <summary>
    /// Entries appear as database elements, keyed by their id.
    /// </summary>
    [ConfigurationCollection(typeof(DatabaseElement), AddItemName="database", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class DatabaseCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DatabaseElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((DatabaseElement)element).Id;
        }

        /// <summary>
        /// Looks an entry up by its Guid id, the key that GetElementKey reports.
        /// </summary>
        public DatabaseElement this[Guid id] {
            get { return (DatabaseElement) BaseGet(id); }
        }

        public void Add(DatabaseElement el) {
            BaseAdd(el);
        }

        /// <summary>
        /// Removes by Guid, matching the key used when the entry was added.
        /// </summary>
        public void Remove(Guid id)
        {
            BaseRemove(id);
        }
    }
    
    public class WebClientConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Both collections are stored under these static properties and read back by the getters
        /// below, cast to their collection types.
        /// </summary>
        private static readonly ConfigurationProperty websitesElement = new ConfigurationProperty("websites", typeof (WebsiteCollection), null, ConfigurationPropertyOptions.IsRequired);
        private static readonly ConfigurationProperty databasesElement = new ConfigurationProperty("databases", typeof (DatabaseCollection), null, ConfigurationPropertyOptions.IsRequired);
        
        public WebClientConfiguration()
        {
            this.Properties.Add(websitesElement);
        }

        [ConfigurationProperty("websites", IsRequired = false)]
        public WebsiteCollection Websites
        {
            get
            {
                return (WebsiteCollection)this[websitesElement];
            }
        }
        
        [ConfigurationProperty("databases", IsRequired = false)]
        public DatabaseCollection Databases
        {
            get
            {
                return (DatabaseCollection)this[databasesElement];
            }
        }
    }
}
