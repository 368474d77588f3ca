using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Rules are delegates, so they are left out of binary serialization; a deserialized model,
        /// and an XML SmartClone, start with no rules.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, List<Func<object, string, string>>> _validationRules;

        /// <summary>
        /// Adds a rule for a property: it gets the model and the property name and returns an error message, or an empty string.
        /// </summary>
        public void AddValidationRule(string propertyName, Func<object, string, string> rule)
        {
            // Created on first use; GetError treats a null dictionary as no rules.
            if (_validationRules == null)
            {
                _validationRules = new Dictionary<string, List<Func<object, string, string>>>();
            }
            List<Func<object, string, string>> rules;
            // A property can have several rules; they run in the order added.
            if (!_validationRules.TryGetValue(propertyName, out rules))
            {
                rules = new List<Func<object, string, string>>();
                _validationRules.Add(propertyName, rules);
            }
            rules.Add(rule);
        }

        /// <summary>
        /// What is wrong with a property's value: the messages of its validation attributes and of the rules added for it
        /// (empty when nothing is).
        /// </summary>
        internal string GetError(string propertyName)
        {
            List<string> errors = new List<string>();
            PropertyInfo property = GetType().GetProperty(propertyName);
            // The attributes are checked only when the property exists and has one (inherited ones
            // count); an unknown name still gets its added rules.
            if (property != null && property.IsDefined(typeof(ValidationAttribute), true))
            {
                List<ValidationResult> results = new List<ValidationResult>();
                // TryValidateProperty collects the message of every failing attribute instead of
                // throwing at the first.
                Validator.TryValidateProperty(property.GetValue(this, null), new ValidationContext(this, null, null) { MemberName = propertyName }, results);
                errors.AddRange(results.Select(r => r.ErrorMessage));
            }
            List<Func<object, string, string>> rules;
            if (_validationRules != null && _validationRules.TryGetValue(propertyName, out rules))
            {
                // A rule returning null or an empty string adds nothing.
                errors.AddRange(rules.Select(rule => rule(this, propertyName)).Where(e => !string.IsNullOrEmpty(e)));
            }
            // One message per line; an empty string when there is none.
            return string.Join(Environment.NewLine, errors.ToArray());
        }

        /// <summary>
        /// What is wrong with the model: the errors of all its properties.
        /// </summary>
        internal string GetError()
        {
            // Properties without errors are left out, so the result has no blank lines.
            return string.Join(Environment.NewLine, GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => GetError(p.Name)).Where(e => e.Length > 0).ToArray());
        }

        /// <summary>
        /// A copy of the model. A shallow copy shares the members' objects; otherwise the model is copied through
        /// its XML form, and with copyIgnored also the members left out of it ([XmlIgnore]) are copied over.
        /// </summary>
        public object SmartClone(bool shallow, bool copyIgnored)
        {
            if (shallow)
            {
                // The copy also shares the rules dictionary with this model.
                return MemberwiseClone();
            }
            // XmlSerializer copies only public readable and writable members and needs a public
            // parameterless constructor, so private fields are not carried over.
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
            // Only readable, writable, non-indexed properties marked [XmlIgnore] are copied this
            // way.
            if (copyIgnored)
            {
                foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                        && property.IsDefined(typeof(XmlIgnoreAttribute), true))
                    {
                        // The value is assigned as it is, so a reference-type value is shared with
                        // the original.
                        property.SetValue(clone, property.GetValue(this, null), null);
                    }
                }
            }
            return clone;
        }
    }
}
