/*
 * Defines the configuration collection of database elements keyed by their Id, so web.config can
 * list them with add, remove and clear entries and code can reach them by key, index or name.
 */
using System;
using System.Configuration;

namespace BriveTor.ASM.Common.WebConfig
{
    public class DBConfigsCollection : ConfigurationElementCollection
    {
        public DBConfigsCollection()
        {
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new DBConfigElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            // An element's Id is its key for lookups, removal and duplicate detection.
            return ((DBConfigElement)element).Id;
        }

        public DBConfigElement this[Guid id]
        {
            get
            {
                return (DBConfigElement)BaseGet(id);
            }
        }

        public DBConfigElement this[int index]
        {
            get
            {
                return (DBConfigElement)BaseGet(index);
            }
            set
            {
                // The index setter replaces in place: any element at that index is removed before
                // the new one is inserted there.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        new public DBConfigElement this[string Name]
        {
            get
            {
                return (DBConfigElement)BaseGet(Name);
            }
        }

        public int IndexOf(DBConfigElement url)
        {
            return BaseIndexOf(url);
        }

        public void Add(DBConfigElement url)
        {
            BaseAdd(url);
        }

        protected override void BaseAdd(ConfigurationElement element)
        {
            // Passing false means adding an element whose key already exists raises no exception.
            BaseAdd(element, false);
        }


        public void Remove(DBConfigElement url)
        {
            // Removal by element acts only when that element is in the collection, and then
            // removes it by its Id.
            if (BaseIndexOf(url) >= 0)
            {
                BaseRemove(url.Id);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public void Remove(string name)
        {
            // Removes the element whose key equals the given value; keys are element Ids.
            BaseRemove((Object)name);
        }

        public void Clear()
        {
            BaseClear();
        }
    }
}
