namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://assessment.example/ASM/")]
    public partial class Rags {
        
        private int greenField;
        
        private int customisedGreenField;
        
        private int amberField;
        
        private int customisedAmberField;
        
        private int redField;
        
        private int customisedRedField;
        
        private int undefinedField;
        
        /// <remarks/>
        public int Green {
            get {
                return this.greenField;
            }
            set {
                this.greenField = value;
            }
        }
        
        /// <remarks/>
        public int CustomisedGreen {
            get {
                return this.customisedGreenField;
            }
            set {
                this.customisedGreenField = value;
            }
        }
        
        /// <remarks/>
        public int Amber {
            get {
                return this.amberField;
            }
            set {
                this.amberField = value;
            }
        }
        
        /// <remarks/>
        public int CustomisedAmber {
            get {
                return this.customisedAmberField;
            }
            set {
                this.customisedAmberField = value;
            }
        }
        
        /// <remarks/>
        public int Red {
            get {
                return this.redField;
            }
            set {
                this.redField = value;
            }
        }
        
        /// <remarks/>
        public int CustomisedRed {
            get {
                return this.customisedRedField;
            }
            set {
                this.customisedRedField = value;
            }
        }
        
        /// <remarks/>
        public int Undefined {
            get {
                return this.undefinedField;
            }
            set {
                this.undefinedField = value;
            }
        }
    }
}
