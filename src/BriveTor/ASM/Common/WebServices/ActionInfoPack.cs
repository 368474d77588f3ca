namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ActionInfoPack {
        
        private ActionComplexity[] actionComplexitiesField;
        
        private Action[] actionsField;
        
        private AppRule[] appsXRulesField;
        
        private int[] appsAnalysedNoRulesField;
        
        private ActionSuggestion[] suggestionsField;
        
        private ActionChoice[] chosenField;
        
        private ActionVisibility[] visibilityField;
        
        private RuleCustomisation1[] ruleCustomisationsField;
        
        /// <remarks/>
        public ActionComplexity[] ActionComplexities {
            get {
                return this.actionComplexitiesField;
            }
            set {
                this.actionComplexitiesField = value;
            }
        }
        
        /// <remarks/>
        public Action[] Actions {
            get {
                return this.actionsField;
            }
            set {
                this.actionsField = value;
            }
        }
        
        /// <remarks/>
        public AppRule[] AppsXRules {
            get {
                return this.appsXRulesField;
            }
            set {
                this.appsXRulesField = value;
            }
        }
        
        /// <remarks/>
        public int[] AppsAnalysedNoRules {
            get {
                return this.appsAnalysedNoRulesField;
            }
            set {
                this.appsAnalysedNoRulesField = value;
            }
        }
        
        /// <remarks/>
        public ActionSuggestion[] Suggestions {
            get {
                return this.suggestionsField;
            }
            set {
                this.suggestionsField = value;
            }
        }
        
        /// <remarks/>
        public ActionChoice[] Chosen {
            get {
                return this.chosenField;
            }
            set {
                this.chosenField = value;
            }
        }
        
        /// <remarks/>
        public ActionVisibility[] Visibility {
            get {
                return this.visibilityField;
            }
            set {
                this.visibilityField = value;
            }
        }
        
        /// <remarks/>
        public RuleCustomisation1[] RuleCustomisations {
            get {
                return this.ruleCustomisationsField;
            }
            set {
                this.ruleCustomisationsField = value;
            }
        }
    }
}
