/*
 * Describes one sample application for forward path work. It holds a name, manufacturer, version,
 * source path, outcome text, a RAG value, a cost, a description and twenty custom fields. The RAG
 * enum and the custom-field type come from ForwardPathSharedOutput and are only stored here. Each
 * custom field is created as its own object when a sample is constructed, so Customfield1 to
 * Customfield20 can be read or written without first being assigned. All properties are plain
 * accessors with no checks between fields, and the class is [Serializable].
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathSampleApplication
    {
        #region " Private Variables "
        
        private string _name;
        private string _manufacturer;
        private string _version;
        private string _sourcepath;
        private string _outcome;
        /// <summary>
        /// Holds the enum's zero value until set, whichever member that is.
        /// </summary>
        private ForwardPathSharedOutput.RAG _rag;
        /// <summary>
        /// Decimal, so cost amounts keep exact decimal fractions. The default is 0.
        /// </summary>
        private decimal _cost;
        private string _description;
        /// <summary>
        /// These field initializers run on every construction, giving each instance twenty separate
        /// custom-field objects. No two samples share one, so editing Customfield1 on one sample
        /// leaves every other sample unchanged.
        /// </summary>
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield1 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield2 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield3 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield4 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield5 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield6 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield7 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield8 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield9 = new ForwardPathSharedOutput.ForwardPathCustomField();
        /// <summary>
        /// Fields 10 to 20 follow the same pattern. The numbering is positional only, and the class
        /// gives no slot any meaning.
        /// </summary>
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield10 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield11 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield12 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield13 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield14 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield15 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield16 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield17 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield18 = new ForwardPathSharedOutput.ForwardPathCustomField();
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield19 = new ForwardPathSharedOutput.ForwardPathCustomField();
        /// <summary>
        /// This is the last of the twenty slots. There is no collection or indexer over them, so
        /// code that walks all custom fields has to name each property in turn.
        /// </summary>
        private ForwardPathSharedOutput.ForwardPathCustomField _customfield20 = new ForwardPathSharedOutput.ForwardPathCustomField();
        #endregion

        #region " Public Properties "

        /// <summary>
        /// Name, manufacturer and version are free strings and are null until set.
        /// </summary>
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public string Manufacturer {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        public string Version {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// The source path is stored as text; nothing here checks that it exists or is well formed.
        /// </summary>
        public string Sourcepath {
            get { return _sourcepath; }
            set { _sourcepath = value; }
        }

        /// <summary>
        /// Outcome is free text held separately from Rag, and the class does not keep the two in
        /// step.
        /// </summary>
        public string Outcome {
            get { return _outcome; }
            set { _outcome = value; }
        }

        public ForwardPathSharedOutput.RAG Rag {
            get { return _rag; }
            set { _rag = value; }
        }

        /// <summary>
        /// No range check is made, so a negative cost is stored as given.
        /// </summary>
        public decimal Cost {
            get { return _cost; }
            set { _cost = value; }
        }

        /// <summary>
        /// The description is independent of the custom fields.
        /// </summary>
        public string Description {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The getter returns the same object on each call, so changes made through it stay on this
        /// sample. The setter replaces the object and accepts null.
        /// </summary>
        public ForwardPathSharedOutput.ForwardPathCustomField Customfield1 {
            get { return _customfield1; }
            set { _customfield1 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield2 {
            get { return _customfield2; }
            set { _customfield2 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield3 {
            get { return _customfield3; }
            set { _customfield3 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield4 {
            get { return _customfield4; }
            set { _customfield4 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield5 {
            get { return _customfield5; }
            set { _customfield5 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield6 {
            get { return _customfield6; }
            set { _customfield6 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield7 {
            get { return _customfield7; }
            set { _customfield7 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield8 {
            get { return _customfield8; }
            set { _customfield8 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield9 {
            get { return _customfield9; }
            set { _customfield9 = value; }
        }

        /// <summary>
        /// Customfield10 onward behave exactly like the first nine.
        /// </summary>
        public ForwardPathSharedOutput.ForwardPathCustomField Customfield10 {
            get { return _customfield10; }
            set { _customfield10 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield11 {
            get { return _customfield11; }
            set { _customfield11 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield12 {
            get { return _customfield12; }
            set { _customfield12 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield13 {
            get { return _customfield13; }
            set { _customfield13 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield14 {
            get { return _customfield14; }
            set { _customfield14 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield15 {
            get { return _customfield15; }
            set { _customfield15 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield16 {
            get { return _customfield16; }
            set { _customfield16 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield17 {
            get { return _customfield17; }
            set { _customfield17 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield18 {
            get { return _customfield18; }
            set { _customfield18 = value; }
        }

        public ForwardPathSharedOutput.ForwardPathCustomField Customfield19 {
            get { return _customfield19; }
            set { _customfield19 = value; }
        }

        /// <summary>
        /// As with the other slots, assigning null makes later reads return null rather than a
        /// fresh field object.
        /// </summary>
        public ForwardPathSharedOutput.ForwardPathCustomField Customfield20 {
            get { return _customfield20; }
            set { _customfield20 = value; }
        }

        #endregion
    }
}
