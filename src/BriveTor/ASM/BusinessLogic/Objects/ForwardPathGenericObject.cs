/*
 * A serializable field with an identifier, a display name and a string value, tagged with one of
 * the five ForwardPathFieldType kinds.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathGenericObject
    {
        #region " Private Variables "
        
        /// <summary>
        /// Declared inside the class, so outside code writes it as
        /// ForwardPathGenericObject.ForwardPathFieldType. ApplicationInfo is the zero value and
        /// therefore the type of a new object.
        /// </summary>
        public enum ForwardPathFieldType {ApplicationInfo, ActionRAG, CustomisedRAG, ActionName, ExternalRAG}

        private string _fieldidentifier;
        private string _fieldname;
        private ForwardPathFieldType _fieldtype;
        /// <summary>
        /// The value is kept as a string whatever the field type.
        /// </summary>
        private string _fieldvalue;

        #endregion

        #region " Public Properties "

        public string FieldIdentifier {
            get { return _fieldidentifier; }
            set { _fieldidentifier = value; }
        }

        public string FieldName {
            get { return _fieldname; }
            set { _fieldname = value; }
        }

        public ForwardPathFieldType FieldType {
            get { return _fieldtype; }
            set { _fieldtype = value; }
        }

        public string FieldValue {
            get { return _fieldvalue; }
            set { _fieldvalue = value; }
        }

        #endregion
    }
}
