/*
 * Serializable pair of name and value strings, each readable and writable through a property.
 */
using System;

namespace BriveTor.LanroNia.VMManagement {
    [Serializable]
    public class NamedValue {
        /// <summary>
        /// Leaves both fields null; XmlSerializer needs a parameterless constructor to build
        /// instances before it sets the properties.
        /// </summary>
        public NamedValue() {
        }

        public NamedValue(string name, string value) {
            _name = name;
            _value = value;
        }

        private string _name;
        public string Name {
            get { return _name; }
            set { _name = value; }
        }


        private string _value;
        public string Value {
            get { return _value; }
            set { _value = value; }
        }
    }
}
