namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathReportOutput {
        
        private string outcomeField;
        
        private System.Nullable<RAG> ragField;
        
        private decimal costField;
        
        private string descriptionField;
        
        private StaticColumns displayField;
        
        private RemediationView remediationViewField;
        
        private string[] remediationModulesField;
        
        private string[] reportGroupsField;
        
        private ForwardPathCustomField customField1Field;
        
        private ForwardPathCustomField customField2Field;
        
        private ForwardPathCustomField customField3Field;
        
        private ForwardPathCustomField customField4Field;
        
        private ForwardPathCustomField customField5Field;
        
        private ForwardPathCustomField customField6Field;
        
        private ForwardPathCustomField customField7Field;
        
        private ForwardPathCustomField customField8Field;
        
        private ForwardPathCustomField customField9Field;
        
        private ForwardPathCustomField customField10Field;
        
        private ForwardPathCustomField customField11Field;
        
        private ForwardPathCustomField customField12Field;
        
        private ForwardPathCustomField customField13Field;
        
        private ForwardPathCustomField customField14Field;
        
        private ForwardPathCustomField customField15Field;
        
        private ForwardPathCustomField customField16Field;
        
        private ForwardPathCustomField customField17Field;
        
        private ForwardPathCustomField customField18Field;
        
        private ForwardPathCustomField customField19Field;
        
        private ForwardPathCustomField customField20Field;
        
        public string Outcome {
            get {
                return this.outcomeField;
            }
            set {
                this.outcomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<RAG> Rag {
            get {
                return this.ragField;
            }
            set {
                this.ragField = value;
            }
        }
        
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public StaticColumns Display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
        
        public RemediationView RemediationView {
            get {
                return this.remediationViewField;
            }
            set {
                this.remediationViewField = value;
            }
        }
        
        public string[] RemediationModules {
            get {
                return this.remediationModulesField;
            }
            set {
                this.remediationModulesField = value;
            }
        }
        
        public string[] ReportGroups {
            get {
                return this.reportGroupsField;
            }
            set {
                this.reportGroupsField = value;
            }
        }
        
        public ForwardPathCustomField CustomField1 {
            get {
                return this.customField1Field;
            }
            set {
                this.customField1Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField2 {
            get {
                return this.customField2Field;
            }
            set {
                this.customField2Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField3 {
            get {
                return this.customField3Field;
            }
            set {
                this.customField3Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField4 {
            get {
                return this.customField4Field;
            }
            set {
                this.customField4Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField5 {
            get {
                return this.customField5Field;
            }
            set {
                this.customField5Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField6 {
            get {
                return this.customField6Field;
            }
            set {
                this.customField6Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField7 {
            get {
                return this.customField7Field;
            }
            set {
                this.customField7Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField8 {
            get {
                return this.customField8Field;
            }
            set {
                this.customField8Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField9 {
            get {
                return this.customField9Field;
            }
            set {
                this.customField9Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField10 {
            get {
                return this.customField10Field;
            }
            set {
                this.customField10Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField11 {
            get {
                return this.customField11Field;
            }
            set {
                this.customField11Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField12 {
            get {
                return this.customField12Field;
            }
            set {
                this.customField12Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField13 {
            get {
                return this.customField13Field;
            }
            set {
                this.customField13Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField14 {
            get {
                return this.customField14Field;
            }
            set {
                this.customField14Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField15 {
            get {
                return this.customField15Field;
            }
            set {
                this.customField15Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField16 {
            get {
                return this.customField16Field;
            }
            set {
                this.customField16Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField17 {
            get {
                return this.customField17Field;
            }
            set {
                this.customField17Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField18 {
            get {
                return this.customField18Field;
            }
            set {
                this.customField18Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField19 {
            get {
                return this.customField19Field;
            }
            set {
                this.customField19Field = value;
            }
        }
        
        public ForwardPathCustomField CustomField20 {
            get {
                return this.customField20Field;
            }
            set {
                this.customField20Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class StaticColumns {
        
        private ColumnAttributes applicationField;
        
        private ColumnAttributes manufacturerField;
        
        private ColumnAttributes versionField;
        
        private ColumnAttributes sourcePathField;
        
        private ColumnAttributes outcomeField;
        
        private ColumnAttributes rAGField;
        
        private ExtendedColumnAttributes costField;
        
        private ColumnAttributes descriptionField;
        
        public ColumnAttributes Application {
            get {
                return this.applicationField;
            }
            set {
                this.applicationField = value;
            }
        }
        
        public ColumnAttributes Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        public ColumnAttributes Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public ColumnAttributes SourcePath {
            get {
                return this.sourcePathField;
            }
            set {
                this.sourcePathField = value;
            }
        }
        
        public ColumnAttributes Outcome {
            get {
                return this.outcomeField;
            }
            set {
                this.outcomeField = value;
            }
        }
        
        public ColumnAttributes RAG {
            get {
                return this.rAGField;
            }
            set {
                this.rAGField = value;
            }
        }
        
        public ExtendedColumnAttributes Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
            }
        }
        
        public ColumnAttributes Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtendedColumnAttributes))]
    public partial class ColumnAttributes {
        
        private bool visibleField;
        
        private int widthField;
        
        public bool Visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }
        
        public int Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationAction {
        
        private int idField;
        
        private int rAGField;
        
        private int actionRAGField;
        
        private string actionComplexityField;
        
        private int complexityField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int RAG {
            get {
                return this.rAGField;
            }
            set {
                this.rAGField = value;
            }
        }
        
        public int ActionRAG {
            get {
                return this.actionRAGField;
            }
            set {
                this.actionRAGField = value;
            }
        }
        
        public string ActionComplexity {
            get {
                return this.actionComplexityField;
            }
            set {
                this.actionComplexityField = value;
            }
        }
        
        public int Complexity {
            get {
                return this.complexityField;
            }
            set {
                this.complexityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Rags", Namespace="http://asm-services.example/ASM/")]
    public partial class Rags1 {
        
        private int greenField;
        
        private int customisedGreenField;
        
        private int amberField;
        
        private int customisedAmberField;
        
        private int redField;
        
        private int customisedRedField;
        
        private int undefinedField;
        
        public int Green {
            get {
                return this.greenField;
            }
            set {
                this.greenField = value;
            }
        }
        
        public int CustomisedGreen {
            get {
                return this.customisedGreenField;
            }
            set {
                this.customisedGreenField = value;
            }
        }
        
        public int Amber {
            get {
                return this.amberField;
            }
            set {
                this.amberField = value;
            }
        }
        
        public int CustomisedAmber {
            get {
                return this.customisedAmberField;
            }
            set {
                this.customisedAmberField = value;
            }
        }
        
        public int Red {
            get {
                return this.redField;
            }
            set {
                this.redField = value;
            }
        }
        
        public int CustomisedRed {
            get {
                return this.customisedRedField;
            }
            set {
                this.customisedRedField = value;
            }
        }
        
        public int Undefined {
            get {
                return this.undefinedField;
            }
            set {
                this.undefinedField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationAnalyseResults {
        
        private int idField;
        
        private int ragField;
        
        private int customRagField;
        
        private string statusField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int Rag {
            get {
                return this.ragField;
            }
            set {
                this.ragField = value;
            }
        }
        
        public int CustomRag {
            get {
                return this.customRagField;
            }
            set {
                this.customRagField = value;
            }
        }
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ActionEffortItem {
        
        private string actionField;
        
        private string actionDescriptionField;
        
        private string effortField;
        
        private string numAppsField;
        
        private string appsPercentField;
        
        private string rAGField;
        
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        public string ActionDescription {
            get {
                return this.actionDescriptionField;
            }
            set {
                this.actionDescriptionField = value;
            }
        }
        
        public string Effort {
            get {
                return this.effortField;
            }
            set {
                this.effortField = value;
            }
        }
        
        public string NumApps {
            get {
                return this.numAppsField;
            }
            set {
                this.numAppsField = value;
            }
        }
        
        public string AppsPercent {
            get {
                return this.appsPercentField;
            }
            set {
                this.appsPercentField = value;
            }
        }
        
        public string RAG {
            get {
                return this.rAGField;
            }
            set {
                this.rAGField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ActionEffortData {
        
        private ActionEffortItem[] itemsField;
        
        public ActionEffortItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ReportAppRAGS {
        
        private int application_idField;
        
        private int sticky_application_idField;
        
        private int module_idField;
        
        private int standardField;
        
        private int customisedField;
        
        private int actionField;
        
        private string ext_trustField;
        
        private System.Nullable<int> ext_ragField;
        
        private System.Nullable<int> journal_ragField;
        
        private string product_ragField;
        
        private string product_nameField;
        
        public int application_id {
            get {
                return this.application_idField;
            }
            set {
                this.application_idField = value;
            }
        }
        
        public int sticky_application_id {
            get {
                return this.sticky_application_idField;
            }
            set {
                this.sticky_application_idField = value;
            }
        }
        
        public int module_id {
            get {
                return this.module_idField;
            }
            set {
                this.module_idField = value;
            }
        }
        
        public int standard {
            get {
                return this.standardField;
            }
            set {
                this.standardField = value;
            }
        }
        
        public int customised {
            get {
                return this.customisedField;
            }
            set {
                this.customisedField = value;
            }
        }
        
        public int action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        public string ext_trust {
            get {
                return this.ext_trustField;
            }
            set {
                this.ext_trustField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ext_rag {
            get {
                return this.ext_ragField;
            }
            set {
                this.ext_ragField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> journal_rag {
            get {
                return this.journal_ragField;
            }
            set {
                this.journal_ragField = value;
            }
        }
        
        public string product_rag {
            get {
                return this.product_ragField;
            }
            set {
                this.product_ragField = value;
            }
        }
        
        public string product_name {
            get {
                return this.product_nameField;
            }
            set {
                this.product_nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationReportRAGS {
        
        private ReportAppRAGS[] app_ragsField;
        
        public ReportAppRAGS[] app_rags {
            get {
                return this.app_ragsField;
            }
            set {
                this.app_ragsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationRagsPerModule {
        
        private int application_idField;
        
        private ReportedApplicationRag analysis_ragField;
        
        private ReportedApplicationRag customized_ragField;
        
        private ReportedApplicationRag overall_ragField;
        
        private System.Nullable<ReportedApplicationRag> external_ragField;
        
        private System.Nullable<TrustLevel> external_trustField;
        
        private System.Nullable<Compatibility> journal_compatibilityField;
        
        private ReportedApplicationRag max_action_ragField;
        
        public int application_id {
            get {
                return this.application_idField;
            }
            set {
                this.application_idField = value;
            }
        }
        
        public ReportedApplicationRag analysis_rag {
            get {
                return this.analysis_ragField;
            }
            set {
                this.analysis_ragField = value;
            }
        }
        
        public ReportedApplicationRag customized_rag {
            get {
                return this.customized_ragField;
            }
            set {
                this.customized_ragField = value;
            }
        }
        
        public ReportedApplicationRag overall_rag {
            get {
                return this.overall_ragField;
            }
            set {
                this.overall_ragField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<ReportedApplicationRag> external_rag {
            get {
                return this.external_ragField;
            }
            set {
                this.external_ragField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<TrustLevel> external_trust {
            get {
                return this.external_trustField;
            }
            set {
                this.external_trustField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<Compatibility> journal_compatibility {
            get {
                return this.journal_compatibilityField;
            }
            set {
                this.journal_compatibilityField = value;
            }
        }
        
        public ReportedApplicationRag max_action_rag {
            get {
                return this.max_action_ragField;
            }
            set {
                this.max_action_ragField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationRags {
        
        private int application_idField;
        
        private int standard_ragField;
        
        private int customized_ragField;
        
        private int max_action_ragField;
        
        public int application_id {
            get {
                return this.application_idField;
            }
            set {
                this.application_idField = value;
            }
        }
        
        public int standard_rag {
            get {
                return this.standard_ragField;
            }
            set {
                this.standard_ragField = value;
            }
        }
        
        public int customized_rag {
            get {
                return this.customized_ragField;
            }
            set {
                this.customized_ragField = value;
            }
        }
        
        public int max_action_rag {
            get {
                return this.max_action_ragField;
            }
            set {
                this.max_action_ragField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class PairOfListOfInt32ListOfInt32 {
        
        private int[] firstField;
        
        private int[] secondField;
        
        public int[] first {
            get {
                return this.firstField;
            }
            set {
                this.firstField = value;
            }
        }
        
        public int[] second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ReportExpandedDetails {

        private string[] headersField;

        private string[] stylingField;

        private string[][] dataField;

        private string identifierField;

        public string[] headers {
            get {
                return this.headersField;
            }
            set {
                this.headersField = value;
            }
        }

        public string[] styling {
            get {
                return this.stylingField;
            }
            set {
                this.stylingField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString")]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public string[][] data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathNodeCollection {
        
        private string nameField;
        
        private ForwardPathNodeCollection[] itemsField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public ForwardPathNodeCollection[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathScriptProperties {
        
        private bool usesGroupsField;
        
        private bool usesMoeDataField;
        
        private bool usesTriggeredRulesField;
        
        private bool usesImageDataField;
        
        public bool UsesGroups {
            get {
                return this.usesGroupsField;
            }
            set {
                this.usesGroupsField = value;
            }
        }
        
        public bool UsesMoeData {
            get {
                return this.usesMoeDataField;
            }
            set {
                this.usesMoeDataField = value;
            }
        }
        
        public bool UsesTriggeredRules {
            get {
                return this.usesTriggeredRulesField;
            }
            set {
                this.usesTriggeredRulesField = value;
            }
        }
        
        public bool UsesImageData {
            get {
                return this.usesImageDataField;
            }
            set {
                this.usesImageDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathGenericObject {
        
        private string fieldIdentifierField;
        
        private string fieldNameField;
        
        private ForwardPathFieldType fieldTypeField;
        
        private string fieldValueField;
        
        public string FieldIdentifier {
            get {
                return this.fieldIdentifierField;
            }
            set {
                this.fieldIdentifierField = value;
            }
        }
        
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
        
        public ForwardPathFieldType FieldType {
            get {
                return this.fieldTypeField;
            }
            set {
                this.fieldTypeField = value;
            }
        }
        
        public string FieldValue {
            get {
                return this.fieldValueField;
            }
            set {
                this.fieldValueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathSampleApplication {
        
        private string nameField;
        
        private string manufacturerField;
        
        private string versionField;
        
        private string sourcepathField;
        
        private string outcomeField;
        
        private RAG ragField;
        
        private decimal costField;
        
        private string descriptionField;
        
        private ForwardPathCustomField customfield1Field;
        
        private ForwardPathCustomField customfield2Field;
        
        private ForwardPathCustomField customfield3Field;
        
        private ForwardPathCustomField customfield4Field;
        
        private ForwardPathCustomField customfield5Field;
        
        private ForwardPathCustomField customfield6Field;
        
        private ForwardPathCustomField customfield7Field;
        
        private ForwardPathCustomField customfield8Field;
        
        private ForwardPathCustomField customfield9Field;
        
        private ForwardPathCustomField customfield10Field;
        
        private ForwardPathCustomField customfield11Field;
        
        private ForwardPathCustomField customfield12Field;
        
        private ForwardPathCustomField customfield13Field;
        
        private ForwardPathCustomField customfield14Field;
        
        private ForwardPathCustomField customfield15Field;
        
        private ForwardPathCustomField customfield16Field;
        
        private ForwardPathCustomField customfield17Field;
        
        private ForwardPathCustomField customfield18Field;
        
        private ForwardPathCustomField customfield19Field;
        
        private ForwardPathCustomField customfield20Field;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string Sourcepath {
            get {
                return this.sourcepathField;
            }
            set {
                this.sourcepathField = value;
            }
        }
        
        public string Outcome {
            get {
                return this.outcomeField;
            }
            set {
                this.outcomeField = value;
            }
        }
        
        public RAG Rag {
            get {
                return this.ragField;
            }
            set {
                this.ragField = value;
            }
        }
        
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public ForwardPathCustomField Customfield1 {
            get {
                return this.customfield1Field;
            }
            set {
                this.customfield1Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield2 {
            get {
                return this.customfield2Field;
            }
            set {
                this.customfield2Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield3 {
            get {
                return this.customfield3Field;
            }
            set {
                this.customfield3Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield4 {
            get {
                return this.customfield4Field;
            }
            set {
                this.customfield4Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield5 {
            get {
                return this.customfield5Field;
            }
            set {
                this.customfield5Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield6 {
            get {
                return this.customfield6Field;
            }
            set {
                this.customfield6Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield7 {
            get {
                return this.customfield7Field;
            }
            set {
                this.customfield7Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield8 {
            get {
                return this.customfield8Field;
            }
            set {
                this.customfield8Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield9 {
            get {
                return this.customfield9Field;
            }
            set {
                this.customfield9Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield10 {
            get {
                return this.customfield10Field;
            }
            set {
                this.customfield10Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield11 {
            get {
                return this.customfield11Field;
            }
            set {
                this.customfield11Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield12 {
            get {
                return this.customfield12Field;
            }
            set {
                this.customfield12Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield13 {
            get {
                return this.customfield13Field;
            }
            set {
                this.customfield13Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield14 {
            get {
                return this.customfield14Field;
            }
            set {
                this.customfield14Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield15 {
            get {
                return this.customfield15Field;
            }
            set {
                this.customfield15Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield16 {
            get {
                return this.customfield16Field;
            }
            set {
                this.customfield16Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield17 {
            get {
                return this.customfield17Field;
            }
            set {
                this.customfield17Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield18 {
            get {
                return this.customfield18Field;
            }
            set {
                this.customfield18Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield19 {
            get {
                return this.customfield19Field;
            }
            set {
                this.customfield19Field = value;
            }
        }
        
        public ForwardPathCustomField Customfield20 {
            get {
                return this.customfield20Field;
            }
            set {
                this.customfield20Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForwardPathCustomField))]
    public partial class ForwardPathReportCell {
        
        private string nameField;
        
        private string cultureField;
        
        private object valueField;

        private string formatField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Culture {
            get {
                return this.cultureField;
            }
            set {
                this.cultureField = value;
            }
        }
        
        public object Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }

        public string Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathCustomField : ForwardPathReportCell {
        
        private ColumnAttributes displayField;
        
        public ColumnAttributes Display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    public partial class ForwardPathCompileResult {
        
        private bool compileSuccessField;
        
        private string[] compileIssuesField;
        
        public bool CompileSuccess {
            get {
                return this.compileSuccessField;
            }
            set {
                this.compileSuccessField = value;
            }
        }
        
        public string[] CompileIssues {
            get {
                return this.compileIssuesField;
            }
            set {
                this.compileIssuesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://asm-services.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForwardPathItem))]
    public abstract partial class MarshalByRefObject {
    }
}
