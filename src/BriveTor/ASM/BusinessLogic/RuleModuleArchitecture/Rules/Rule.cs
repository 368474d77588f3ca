/*
 * Models named entities that carry attributes. Child is an identity with a parent, its own
 * attribute dictionary and entity fields. EntityAttribute is a Child with a value and nested
 * attributes of its own, and it keeps those attributes and its entity fields in an
 * IHaveAttributesImpl. Setting a Child's Parent also passes the child to that parent's Add, except
 * for God instances, which keep no parent. Dispose and the finaliser only mark the object as
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    /// <summary>
    /// Keeps all state in one Descriptor created with the instance, so the getters return 0, null
    /// or false until a setter runs.
    /// </summary>
    class IHaveAttributesImpl
    {
        private class Descriptor
        {
            public int Id;
            public String Name;
            public String Description;
            public String TypeString;
            public String EntityIdentifier;
            public bool Active;
            /// <summary>
            /// Keys compare ignoring case under the invariant culture, so "Name" and "NAME" are one
            /// attribute.
            /// </summary>
            public Dictionary<string, EntityAttribute> Attributes = new Dictionary<string, EntityAttribute>(StringComparer.InvariantCultureIgnoreCase);
        }

        Descriptor _descriptor = new Descriptor();
        private Descriptor get_descriptor() { return _descriptor; }

        public Dictionary<string, EntityAttribute> GetAttributes()
        {
            return get_descriptor().Attributes;
        }

        /// <summary>
        /// Scans every entry with a case-insensitive compare in the current culture and returns
        /// null when none matches.
        /// </summary>
        public EntityAttribute GetAttribute(string attribute_identifier)
        {
            Dictionary<string, EntityAttribute> attributes = GetAttributes();

            foreach (KeyValuePair<string, EntityAttribute> attribute in attributes)
            {
                if (String.Compare(attribute.Key, attribute_identifier, true) == 0)
                {
                    return attribute.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the attribute exists and its Value is not null, and gives that
        /// Value's ToString. A stored null attribute or a null Value returns false with value null.
        /// A null identifier throws from TryGetValue.
        /// </summary>
        public bool TryGetAttributeValue(string attribute_identifier, out string value)
        {
            Dictionary<string, EntityAttribute> attributes = GetAttributes();
            value = null;

            EntityAttribute attribute;
            if (attributes.TryGetValue(attribute_identifier, out attribute))
            {
                if (attribute != null && attribute.Value != null)
                {
                    value = attribute.Value.ToString();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keys by EntityIdentifier. If that key is already present the attribute is ignored, so
        /// the first one added wins. A null EntityIdentifier throws.
        /// </summary>
        public void AddAttribute(EntityAttribute attribute)
        {
            Dictionary<string, EntityAttribute> attributes = GetAttributes();

            if (!attributes.ContainsKey(attribute.EntityIdentifier))
            {
                attributes.Add(attribute.EntityIdentifier, attribute);
            }
        }

        /// <summary>
        /// Removes whatever attribute is stored under this EntityIdentifier, which need not be this
        /// instance.
        /// </summary>
        public bool RemoveAttribute(EntityAttribute attribute)
        {
            Dictionary<string, EntityAttribute> attributes = GetAttributes();

            return attributes.Remove(attribute.EntityIdentifier);
        }


        public int GetEntityId() { return get_descriptor().Id; }
        public void SetEntityId(int value) { get_descriptor().Id = value; }
        public String GetEntityName() { return get_descriptor().Name; }
        public void SetEntityName(String value) { get_descriptor().Name = value; }
        public String GetEntityDescription() { return get_descriptor().Description; }
        public void SetEntityDescription(String value) { get_descriptor().Description = value; }
        public String GetEntityTypeString() { return get_descriptor().TypeString; }
        public void SetEntityTypeString(String value) { get_descriptor().TypeString = value; }
        public String GetEntityIdentifier() { return get_descriptor().EntityIdentifier; }
        public void SetEntityIdentifier(String value) { get_descriptor().EntityIdentifier = value; }
        public bool GetActive() { return get_descriptor().Active; }
        public void SetActive(bool value) { get_descriptor().Active = value; }
    }

    /// <summary>
    /// Child is a subtype of identity that has a parent.  As in hierarchy parent not anatomical parent.
    /// </summary>
    public abstract class Child : Identity, IDisposable
    {
        protected Child() { }

        /// <summary>
        /// Registering with the parent happens before any derived constructor body runs, so the
        /// parent receives a partly built object.
        /// </summary>
        protected Child(Parent parent)
        {
            Parent = parent;
        }

        protected Child(Parent parent, string identifier)
            :
            base(identifier)
        {
            this.Identifier = identifier;
            this.Parent = parent;
        }

        ~Child() { Dispose(false); }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; any call after the first returns at once.
        /// </summary>
        protected virtual void Dispose(bool dispose)
        {
            if (_disposed) { return; }
            // this is deliberate - i dont have managed resources yet
            _disposed = true;
        }

        private Parent _parent = null;
        public Parent Parent
        {
            get
            {
                return _parent;
            }
            // For a God instance any value, even null, leaves the parent null and registers
            // nothing. Otherwise null throws ArgumentOutOfRangeException. A non-null value is
            // stored and passed to its Add, and nothing is called on a previous parent.
            protected set
            {
                if (this is God)
                {
                    _parent = null;     // no parent child relationship
                }
                else if (value != null)
                {
                    _parent = value;
                    _parent.Add(this);
                }
                else throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns a localiser key rather than display text, built from the runtime type name, for
        /// example "EntityAttribute[Name]".
        /// </summary>
        public virtual string InternalName(System.Globalization.CultureInfo culture)
        {
            return BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Localiser.GetString(this, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Localiser.Context.Name, culture);
        }

        public virtual string InternalDescription(System.Globalization.CultureInfo culture)
        {
            return BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Localiser.GetString(this, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Localiser.Context.Desc, culture);
        }

        /// <summary>
        /// Ignores case, unlike the indexer, which needs the stored upper-case key. After adding
        /// LongIdentifier "Colour", this["Colour"] returns null, while this["COLOUR"] and
        /// GetAttribute("colour") find it.
        /// </summary>
        public EntityAttribute GetAttribute(string attributeName)
        {
            foreach (KeyValuePair<string, EntityAttribute> searchattribPair in _attributes)
            {
                if (string.Compare(searchattribPair.Key, attributeName, true) == 0)
                {
                    return searchattribPair.Value;
                }
            }

            return null;
        }

        public void AddAttribute(EntityAttribute attribute)
        {
            // The key is the upper-cased LongIdentifier. The first attribute under a key wins, and
            // a null LongIdentifier throws.
            if (!_attributes.ContainsKey(attribute.LongIdentifier.ToUpper()))
            {
                _attributes.Add(attribute.LongIdentifier.ToUpper(), attribute);
            }
        }

        protected void RemoveAttribute(EntityAttribute attribute)
        {
            _attributes.Remove(attribute.LongIdentifier.ToUpper());
        }

        /// <summary>
        /// Get code to enumerate over attributes must be same in each extended class as protectection scope problem.
        /// </summary>
        public IEnumerable<EntityAttribute> GetAttributeEnumerator()
        {
            foreach (KeyValuePair<string, EntityAttribute> attribute in _attributes)
            {
                yield return attribute.Value;
            }
        }

        public EntityAttribute this[string identifier]
        {
            get
            {
                if (_attributes.ContainsKey(identifier))
                {
                    return _attributes[identifier];
                }

                return null;
            }

            // Only adds: for an existing key the new value is ignored. The key is used as given,
            // not upper-cased, so it may not line up with AddAttribute's keys.
            set
            {
                if (!_attributes.ContainsKey(identifier))
                {
                    _attributes[identifier] = value;
                }
            }
        }

        /// <summary>
        /// Uses case-sensitive ordinal keys; AddAttribute and RemoveAttribute upper-case their
        /// keys, but the indexer does not.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, EntityAttribute> _attributes = new System.Collections.Generic.Dictionary<string, EntityAttribute>();

        private bool _disposed = false;
        private int _id;
        public int EntityId
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string EntityName
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _description;
        public string EntityDescription
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _typeString;
        public string EntityTypeString
        {
            get { return _typeString; }
            set { _typeString = value; }
        }
        private string _entity_identifier;
        public string EntityIdentifier
        {
            get { return _entity_identifier; }
            set { _entity_identifier = value; }
        }
    }

    public class EntityAttribute : Child, IHaveAttributes, IHaveActiveFlag
    {
        public EntityAttribute()
        {}

        /*=========================================================================================================
         * Properties of the Entity Attribute Itself
         *==========================================================================================================*/

        private Object _value;
        public Object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        String _textIdentifier;
        public String TextIdentifier
        {
            get { return _textIdentifier; }
            set { _textIdentifier = value; }
        }

        private String _long_identifier;
        public String LongIdentifier
        {
            get { return _long_identifier; }
            set { _long_identifier = value; }
        }

        private String _parent_identifier;
        public String ParentIdentifier
        {
            get { return _parent_identifier; }
            set { _parent_identifier = value; }
        }

        private bool _is_modified;
        public bool IsModified
        {
            get { return _is_modified; }
            set { _is_modified = value; }
        }

        private bool _is_system;
        public bool IsSystem
        {
            get { return _is_system; }
            set { _is_system = value; }
        }

        private String _attribute_type;

        public String AttributeType
        {
            get { return _attribute_type; }
            set { _attribute_type = value; }
        }

        /*=========================================================================================================
         * Properties of the Entity Attributes Attibutes
         *==========================================================================================================*/

        IHaveAttributesImpl _attributes_impl = new IHaveAttributesImpl();

        /// <summary>
        /// Nested attributes here live in the impl's case-insensitive dictionary keyed by
        /// EntityIdentifier. This store is separate from the inherited one that the Child indexer
        /// and GetAttributeEnumerator read.
        /// </summary>
        public Dictionary<string, EntityAttribute> GetAttributes()
        {
            return _attributes_impl.GetAttributes();
        }

        public EntityAttribute GetAttribute(string attribute_identifier)
        {
            return _attributes_impl.GetAttribute(attribute_identifier);
        }

        public bool TryGetAttributeValue(string attribute_identifier, out string value)
        {
            return _attributes_impl.TryGetAttributeValue(attribute_identifier, out value);    
        }

        public void AddAttribute(EntityAttribute attribute)
        {
            _attributes_impl.AddAttribute(attribute);
        }

        public bool RemoveAttribute(EntityAttribute attribute)
        {
            return _attributes_impl.RemoveAttribute(attribute);
        }

        /// <summary>
        /// These properties hide Child's properties of the same names and store into the
        /// descriptor. A reference typed as Child reads Child's own fields, which this class does
        /// not set.
        /// </summary>
        public int EntityId
        {
            get { return _attributes_impl.GetEntityId(); }
            set { _attributes_impl.SetEntityId(value); }
        }

        public String EntityName
        {
            get { return _attributes_impl.GetEntityName(); }
            set { _attributes_impl.SetEntityName(value); }
        }

        public String EntityDescription
        {
            get { return _attributes_impl.GetEntityDescription(); }
            set { _attributes_impl.SetEntityDescription(value); }
        }

        public String EntityTypeString
        {
            get { return _attributes_impl.GetEntityTypeString(); }
            set { _attributes_impl.SetEntityTypeString(value); }
        }

        public String EntityIdentifier
        {
            get { return _attributes_impl.GetEntityIdentifier(); }
            set { _attributes_impl.SetEntityIdentifier(value); }
        }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool Active
        {
            get { return _attributes_impl.GetActive(); }
            set { _attributes_impl.SetActive(value); }
        }
    }
}
