namespace BriveTor.ASM.Common.WebServices {
  using System.Diagnostics;
  using System.Xml.Serialization;
  using System;
  using System.ComponentModel;
  
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class RuleModule : DefaultEntityBase {
    
    private bool openQueryField;
    
    private bool techPreviewField;
    
    private string descriptionField;
    
    private string productNameField;
    
    private string versionField;
    
    private string assemblyNameField;
    
    private byte[] iconField;
    
    private byte[] groupIconField;
    
    private byte[] imageField;
    
    private bool activeField;
    
    private bool licensedField;
    
    private System.DateTime lastProcessingTimeField;
    
    private string lastProcessingUserField;
    
    private string releaseNotesField;
    
    private System.DateTime startdateField;
    
    private System.DateTime expiryField;
    
    private string companyField;
    
    private string addressField;
    
    private string tokenField;
    
    private bool stackField;
    
    /// <remarks/>
    public bool OpenQuery {
      get {
        return this.openQueryField;
      }
      set {
        this.openQueryField = value;
      }
    }
    
    /// <remarks/>
    public bool TechPreview {
      get {
        return this.techPreviewField;
      }
      set {
        this.techPreviewField = value;
      }
    }
    
    /// <remarks/>
    public string Description {
      get {
        return this.descriptionField;
      }
      set {
        this.descriptionField = value;
      }
    }
    
    /// <remarks/>
    public string ProductName {
      get {
        return this.productNameField;
      }
      set {
        this.productNameField = value;
      }
    }
    
    /// <remarks/>
    public string Version {
      get {
        return this.versionField;
      }
      set {
        this.versionField = value;
      }
    }
    
    /// <remarks/>
    public string AssemblyName {
      get {
        return this.assemblyNameField;
      }
      set {
        this.assemblyNameField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] Icon {
      get {
        return this.iconField;
      }
      set {
        this.iconField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] GroupIcon {
      get {
        return this.groupIconField;
      }
      set {
        this.groupIconField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] Image {
      get {
        return this.imageField;
      }
      set {
        this.imageField = value;
      }
    }
    
    /// <remarks/>
    public bool Active {
      get {
        return this.activeField;
      }
      set {
        this.activeField = value;
      }
    }
    
    /// <remarks/>
    public bool Licensed {
      get {
        return this.licensedField;
      }
      set {
        this.licensedField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime LastProcessingTime {
      get {
        return this.lastProcessingTimeField;
      }
      set {
        this.lastProcessingTimeField = value;
      }
    }
    
    /// <remarks/>
    public string LastProcessingUser {
      get {
        return this.lastProcessingUserField;
      }
      set {
        this.lastProcessingUserField = value;
      }
    }
    
    /// <remarks/>
    public string ReleaseNotes {
      get {
        return this.releaseNotesField;
      }
      set {
        this.releaseNotesField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime Startdate {
      get {
        return this.startdateField;
      }
      set {
        this.startdateField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime Expiry {
      get {
        return this.expiryField;
      }
      set {
        this.expiryField = value;
      }
    }
    
    /// <remarks/>
    public string Company {
      get {
        return this.companyField;
      }
      set {
        this.companyField = value;
      }
    }
    
    /// <remarks/>
    public string Address {
      get {
        return this.addressField;
      }
      set {
        this.addressField = value;
      }
    }
    
    /// <remarks/>
    public string Token {
      get {
        return this.tokenField;
      }
      set {
        this.tokenField = value;
      }
    }
    
    /// <remarks/>
    public bool Stack {
      get {
        return this.stackField;
      }
      set {
        this.stackField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class Threshold {
    
    private int idField;
    
    private string algorithmField;
    
    private int amberField;
    
    private int redField;
    
    private bool peakField;
    
    /// <remarks/>
    public int Id {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }
    
    /// <remarks/>
    public string Algorithm {
      get {
        return this.algorithmField;
      }
      set {
        this.algorithmField = value;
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
    public int Red {
      get {
        return this.redField;
      }
      set {
        this.redField = value;
      }
    }
    
    /// <remarks/>
    public bool Peak {
      get {
        return this.peakField;
      }
      set {
        this.peakField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class RuleOSDependency {
    
    private int ruleIDField;
    
    private bool isEnabledField;
    
    private bool requiresPreOSField;
    
    private string ruleIdentifierField;
    
    private string oSFamilyNameField;
    
    /// <remarks/>
    public int RuleID {
      get {
        return this.ruleIDField;
      }
      set {
        this.ruleIDField = value;
      }
    }
    
    /// <remarks/>
    public bool IsEnabled {
      get {
        return this.isEnabledField;
      }
      set {
        this.isEnabledField = value;
      }
    }
    
    /// <remarks/>
    public bool RequiresPreOS {
      get {
        return this.requiresPreOSField;
      }
      set {
        this.requiresPreOSField = value;
      }
    }
    
    /// <remarks/>
    public string RuleIdentifier {
      get {
        return this.ruleIdentifierField;
      }
      set {
        this.ruleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public string OSFamilyName {
      get {
        return this.oSFamilyNameField;
      }
      set {
        this.oSFamilyNameField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class CustomReportRuleCreationResult {
    
    private bool isErrorField;
    
    private string intendedRuleNameField;
    
    private string intendedRuleIdentifierField;
    
    private int intendedRuleIdField;
    
    private string intendedRuleModuleNameField;
    
    private string intendedRuleModuleIdentifierField;
    
    private int intendedRuleModuleIdField;
    
    private string thisCustomReportNameField;
    
    private string thisCustomReportIdentifierField;
    
    private int thisCustomReportIdField;
    
    private string thisCustomReportImageDependantRuleModuleNameField;
    
    private string thisCustomReportImageDependantRuleModuleIdentifierField;
    
    private int thisCustomReportImageDependantRuleModuleIdField;
    
    private string resultMessageField;
    
    /// <remarks/>
    public bool IsError {
      get {
        return this.isErrorField;
      }
      set {
        this.isErrorField = value;
      }
    }
    
    /// <remarks/>
    public string IntendedRuleName {
      get {
        return this.intendedRuleNameField;
      }
      set {
        this.intendedRuleNameField = value;
      }
    }
    
    /// <remarks/>
    public string IntendedRuleIdentifier {
      get {
        return this.intendedRuleIdentifierField;
      }
      set {
        this.intendedRuleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int IntendedRuleId {
      get {
        return this.intendedRuleIdField;
      }
      set {
        this.intendedRuleIdField = value;
      }
    }
    
    /// <remarks/>
    public string IntendedRuleModuleName {
      get {
        return this.intendedRuleModuleNameField;
      }
      set {
        this.intendedRuleModuleNameField = value;
      }
    }
    
    /// <remarks/>
    public string IntendedRuleModuleIdentifier {
      get {
        return this.intendedRuleModuleIdentifierField;
      }
      set {
        this.intendedRuleModuleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int IntendedRuleModuleId {
      get {
        return this.intendedRuleModuleIdField;
      }
      set {
        this.intendedRuleModuleIdField = value;
      }
    }
    
    /// <remarks/>
    public string ThisCustomReportName {
      get {
        return this.thisCustomReportNameField;
      }
      set {
        this.thisCustomReportNameField = value;
      }
    }
    
    /// <remarks/>
    public string ThisCustomReportIdentifier {
      get {
        return this.thisCustomReportIdentifierField;
      }
      set {
        this.thisCustomReportIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int ThisCustomReportId {
      get {
        return this.thisCustomReportIdField;
      }
      set {
        this.thisCustomReportIdField = value;
      }
    }
    
    /// <remarks/>
    public string ThisCustomReportImageDependantRuleModuleName {
      get {
        return this.thisCustomReportImageDependantRuleModuleNameField;
      }
      set {
        this.thisCustomReportImageDependantRuleModuleNameField = value;
      }
    }
    
    /// <remarks/>
    public string ThisCustomReportImageDependantRuleModuleIdentifier {
      get {
        return this.thisCustomReportImageDependantRuleModuleIdentifierField;
      }
      set {
        this.thisCustomReportImageDependantRuleModuleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int ThisCustomReportImageDependantRuleModuleId {
      get {
        return this.thisCustomReportImageDependantRuleModuleIdField;
      }
      set {
        this.thisCustomReportImageDependantRuleModuleIdField = value;
      }
    }
    
    /// <remarks/>
    public string ResultMessage {
      get {
        return this.resultMessageField;
      }
      set {
        this.resultMessageField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class Setting {
    
    private string nameField;
    
    private string valueField;
    
    /// <remarks/>
    public string Name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }
    
    /// <remarks/>
    public string Value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class TaskRule {
    
    private string ruleIdentifierField;
    
    private string ruleDescriptionField;
    
    private string ruleManifestationField;
    
    private bool ruleSuccessField;
    
    private string ruleFailureReasonField;
    
    private System.DateTime ruleStartedField;
    
    private System.DateTime ruleEndedField;
    
    private string ruleGroupNameField;
    
    private string ruleGroupDescriptionField;
    
    private string moduleIdentifierField;
    
    private System.DateTime ruleDurationField;
    
    /// <remarks/>
    public string RuleIdentifier {
      get {
        return this.ruleIdentifierField;
      }
      set {
        this.ruleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public string RuleDescription {
      get {
        return this.ruleDescriptionField;
      }
      set {
        this.ruleDescriptionField = value;
      }
    }
    
    /// <remarks/>
    public string RuleManifestation {
      get {
        return this.ruleManifestationField;
      }
      set {
        this.ruleManifestationField = value;
      }
    }
    
    /// <remarks/>
    public bool RuleSuccess {
      get {
        return this.ruleSuccessField;
      }
      set {
        this.ruleSuccessField = value;
      }
    }
    
    /// <remarks/>
    public string RuleFailureReason {
      get {
        return this.ruleFailureReasonField;
      }
      set {
        this.ruleFailureReasonField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime RuleStarted {
      get {
        return this.ruleStartedField;
      }
      set {
        this.ruleStartedField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime RuleEnded {
      get {
        return this.ruleEndedField;
      }
      set {
        this.ruleEndedField = value;
      }
    }
    
    /// <remarks/>
    public string RuleGroupName {
      get {
        return this.ruleGroupNameField;
      }
      set {
        this.ruleGroupNameField = value;
      }
    }
    
    /// <remarks/>
    public string RuleGroupDescription {
      get {
        return this.ruleGroupDescriptionField;
      }
      set {
        this.ruleGroupDescriptionField = value;
      }
    }
    
    /// <remarks/>
    public string ModuleIdentifier {
      get {
        return this.moduleIdentifierField;
      }
      set {
        this.moduleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime RuleDuration {
      get {
        return this.ruleDurationField;
      }
      set {
        this.ruleDurationField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class RuleGroup : DefaultEntityBase {
    
    private string moduleIdentifierField;
    
    private int moduleIdField;
    
    private string groupIdentifierField;
    
    private string groupNameField;
    
    private string descriptionField;
    
    private string linkedIdentifierField;
    
    private bool activeField;
    
    private bool fixableField;
    
    /// <remarks/>
    public string ModuleIdentifier {
      get {
        return this.moduleIdentifierField;
      }
      set {
        this.moduleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int ModuleId {
      get {
        return this.moduleIdField;
      }
      set {
        this.moduleIdField = value;
      }
    }
    
    /// <remarks/>
    public string GroupIdentifier {
      get {
        return this.groupIdentifierField;
      }
      set {
        this.groupIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public string GroupName {
      get {
        return this.groupNameField;
      }
      set {
        this.groupNameField = value;
      }
    }
    
    /// <remarks/>
    public string Description {
      get {
        return this.descriptionField;
      }
      set {
        this.descriptionField = value;
      }
    }
    
    /// <remarks/>
    public string LinkedIdentifier {
      get {
        return this.linkedIdentifierField;
      }
      set {
        this.linkedIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public bool Active {
      get {
        return this.activeField;
      }
      set {
        this.activeField = value;
      }
    }
    
    /// <remarks/>
    public bool Fixable {
      get {
        return this.fixableField;
      }
      set {
        this.fixableField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://appsuite.example/ASM/")]
  public partial class Rule : DefaultEntityBase {
    
    private RuleRag openQueryRAGField;
    
    private bool openQueryField;
    
    private string moduleIdentifierField;
    
    private int ruleGroupIDField;
    
    private string preImageField;
    
    private string postImageField;
    
    private string groupIdentifierField;
    
    private string descriptionField;
    
    private string manifestationField;
    
    private string remediationField;
    
    private string testPlanField;
    
    private bool activeField;
    
    private int rAGField;
    
    private int fixedRAGField;
    
    private string linkedIdentifierField;
    
    private string algorithmField;
    
    private bool fixableField;
    
    /// <remarks/>
    public RuleRag OpenQueryRAG {
      get {
        return this.openQueryRAGField;
      }
      set {
        this.openQueryRAGField = value;
      }
    }
    
    /// <remarks/>
    public bool OpenQuery {
      get {
        return this.openQueryField;
      }
      set {
        this.openQueryField = value;
      }
    }
    
    /// <remarks/>
    public string ModuleIdentifier {
      get {
        return this.moduleIdentifierField;
      }
      set {
        this.moduleIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public int RuleGroupID {
      get {
        return this.ruleGroupIDField;
      }
      set {
        this.ruleGroupIDField = value;
      }
    }
    
    /// <remarks/>
    public string PreImage {
      get {
        return this.preImageField;
      }
      set {
        this.preImageField = value;
      }
    }
    
    /// <remarks/>
    public string PostImage {
      get {
        return this.postImageField;
      }
      set {
        this.postImageField = value;
      }
    }
    
    /// <remarks/>
    public string GroupIdentifier {
      get {
        return this.groupIdentifierField;
      }
      set {
        this.groupIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public string Description {
      get {
        return this.descriptionField;
      }
      set {
        this.descriptionField = value;
      }
    }
    
    /// <remarks/>
    public string Manifestation {
      get {
        return this.manifestationField;
      }
      set {
        this.manifestationField = value;
      }
    }
    
    /// <remarks/>
    public string Remediation {
      get {
        return this.remediationField;
      }
      set {
        this.remediationField = value;
      }
    }
    
    /// <remarks/>
    public string TestPlan {
      get {
        return this.testPlanField;
      }
      set {
        this.testPlanField = value;
      }
    }
    
    /// <remarks/>
    public bool Active {
      get {
        return this.activeField;
      }
      set {
        this.activeField = value;
      }
    }
    
    /// <remarks/>
    public int RAG {
      get {
        return this.rAGField;
      }
      set {
        this.rAGField = value;
      }
    }
    
    /// <remarks/>
    public int FixedRAG {
      get {
        return this.fixedRAGField;
      }
      set {
        this.fixedRAGField = value;
      }
    }
    
    /// <remarks/>
    public string LinkedIdentifier {
      get {
        return this.linkedIdentifierField;
      }
      set {
        this.linkedIdentifierField = value;
      }
    }
    
    /// <remarks/>
    public string Algorithm {
      get {
        return this.algorithmField;
      }
      set {
        this.algorithmField = value;
      }
    }
    
    /// <remarks/>
    public bool Fixable {
      get {
        return this.fixableField;
      }
      set {
        this.fixableField = value;
      }
    }
  }
}
