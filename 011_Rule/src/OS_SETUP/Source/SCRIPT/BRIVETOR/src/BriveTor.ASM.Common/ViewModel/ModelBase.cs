using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Base of the models behind the view models: extra validation rules per property, and copies.
    /// </summary>
    [Serializable]
    public class ModelBase
    {
        [NonSerialized]
        private Dictionary<string, List<Func<object, string, string>>> _validationRules;

        /// <summary>
        /// Adds a rule for a property: it gets the model and the property name and returns an error message, or an empty string.
        /// </summary>
        public void AddValidationRule(string propertyName, Func<object, string, string> rule)
        {
            if (_validationRules == null)
            {
                _validationRules = new Dictionary<string, List<Func<object, string, string>>>();
            }
            List<Func<object, string, string>> rules;
            if (!_validationRules.TryGetValue(propertyName, out rules))
            {
                rules = new List<Func<object, string, string>>();
                _validationRules.Add(propertyName, rules);
            }
            rules.Add(rule);
        }

        /// <summary>
        /// A copy of the model. A shallow copy shares the members' objects; otherwise the model is copied through
        /// its XML form, and with copyIgnored also the members left out of it ([XmlIgnore]) are copied over.
        /// </summary>
        public object SmartClone(bool shallow, bool copyIgnored)
        {
            if (shallow)
            {
                return MemberwiseClone();
            }
            XmlSerializer xmlSerializer = new XmlSerializer(GetType());
            object clone;
            using (StringWriter writer = new StringWriter())
            {
                xmlSerializer.Serialize(writer, this);
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    clone = xmlSerializer.Deserialize(reader);
                }
            }
            if (copyIgnored)
            {
                foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                        && property.IsDefined(typeof(XmlIgnoreAttribute), true))
                    {
                        property.SetValue(clone, property.GetValue(this, null), null);
                    }
                }
            }
            return clone;
        }
    }
}
