using System.Xml.Serialization;

/// <remarks/>
[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
public class RestartXMLData {
    
    private RestartXMLDataApplication[] itemsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Application", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplication[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
public class RestartXMLDataApplication {

    private string app_nameField;
    private string statusField;
    private string progressField;
    private string warningsField;
    private string tickedField;
    private string pathField;
    private string tabField;
    private string full_logField;
    private string group_nameField;
    private string group_idField;
    private string installation_idField;
    private string install_commandField;
    private string install_wrkdirField;
    private string install_driveletterField;
    private string import_manifestField;
    private RestartXMLDataApplicationTransforms[] transformsField;
    private RestartXMLDataApplicationInstallCapture[] installCaptureField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string App_name {
        get {
            return this.app_nameField;
        }
        set {
            this.app_nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Progress {
        get {
            return this.progressField;
        }
        set {
            this.progressField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Warnings {
        get {
            return this.warningsField;
        }
        set {
            this.warningsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Ticked {
        get {
            return this.tickedField;
        }
        set {
            this.tickedField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Path {
        get {
            return this.pathField;
        }
        set {
            this.pathField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Tab {
        get {
            return this.tabField;
        }
        set {
            this.tabField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Full_log {
        get {
            return this.full_logField;
        }
        set {
            this.full_logField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Group_name {
        get {
            return this.group_nameField;
        }
        set {
            this.group_nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Group_id {
        get {
            return this.group_idField;
        }
        set {
            this.group_idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Installation_id {
        get {
            return this.installation_idField;
        }
        set {
            this.installation_idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Install_command {
        get {
            return this.install_commandField;
        }
        set {
            this.install_commandField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Install_wrkdir {
        get {
            return this.install_wrkdirField;
        }
        set {
            this.install_wrkdirField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Install_driveletter {
        get {
            return this.install_driveletterField;
        }
        set {
            this.install_driveletterField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Import_manifest {
        get {
            return this.import_manifestField;
        }
        set {
            this.import_manifestField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Transforms", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplicationTransforms[] Transforms {
        get {
            return this.transformsField;
        }
        set {
            this.transformsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("InstallCapture", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplicationInstallCapture[] InstallCapture {
        get {
            return this.installCaptureField;
        }
        set {
            this.installCaptureField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
public class RestartXMLDataApplicationTransforms {
    
    private string firstField;
    
    private string secondField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string first {
        get {
            return this.firstField;
        }
        set {
            this.firstField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string second {
        get {
            return this.secondField;
        }
        set {
            this.secondField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class RestartXMLDataApplicationInstallCapture {
    
    private string captureNameField;
    
    private string expectedExitCodeField;
    
    private string manualField;
    
    private string nameField;
    
    private string setOutputFileToInputFileField;
    
    private TaskManager.Tasks.VMExecutionProfile.SerializableProfileReplaceable[] profileReplaceablesField;
    
    private RestartXMLDataApplicationInstallCaptureCommandElements[] commandElementsField;
    
    private RestartXMLDataApplicationInstallCaptureQuickEditElements[] quickEditElementsField;
    
    private int version;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CaptureName {
        get {
            return this.captureNameField;
        }
        set {
            this.captureNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpectedExitCode {
        get {
            return this.expectedExitCodeField;
        }
        set {
            this.expectedExitCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Manual {
        get {
            return this.manualField;
        }
        set {
            this.manualField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SetOutputFileToInputFile {
        get {
            return this.setOutputFileToInputFileField;
        }
        set {
            this.setOutputFileToInputFileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CommandElements", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplicationInstallCaptureCommandElements[] CommandElements {
        get {
            return this.commandElementsField;
        }
        set {
            this.commandElementsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SerializableProfileReplaceable", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TaskManager.Tasks.VMExecutionProfile.SerializableProfileReplaceable[] ProfileReplaceables {
        get {
            return this.profileReplaceablesField;
        }
        set {
            this.profileReplaceablesField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("QuickEditElements", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplicationInstallCaptureQuickEditElements[] QuickEditElements {
        get {
            return this.quickEditElementsField;
        }
        set {
            this.quickEditElementsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Version", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Version {
        get {
            return this.version;
        }
        set {
            this.version = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class RestartXMLDataApplicationInstallCaptureCommandElements {
    
    private string cENameField;
    
    private string cEFailOnUnexpectedExitCodeField;
    
    private string waitTypeField;
    
    private string captureOutputField;
    
    private string showWindowFlagsField;
    
    private string expectedExitCodeField;
    
    private RestartXMLDataApplicationInstallCaptureCommandElementsElements[] elementsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CEName {
        get {
            return this.cENameField;
        }
        set {
            this.cENameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CEFailOnUnexpectedExitCode {
        get {
            return this.cEFailOnUnexpectedExitCodeField;
        }
        set {
            this.cEFailOnUnexpectedExitCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string WaitType {
        get {
            return this.waitTypeField;
        }
        set {
            this.waitTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CaptureOutput {
        get {
            return this.captureOutputField;
        }
        set {
            this.captureOutputField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ShowWindowFlags {
        get {
            return this.showWindowFlagsField;
        }
        set {
            this.showWindowFlagsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpectedExitCode {
        get {
            return this.expectedExitCodeField;
        }
        set {
            this.expectedExitCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Elements", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public RestartXMLDataApplicationInstallCaptureCommandElementsElements[] Elements {
        get {
            return this.elementsField;
        }
        set {
            this.elementsField = value;
        }
    }
}

/// <remarks/>
[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
public class RestartXMLDataApplicationInstallCaptureCommandElementsElements {
    
    private string nameField;
    
    private string prefixSpaceField;
    
    private string quoteField;
    
    private string replaceableTypeField;
    
    private string scriptFilePathField;
    
    private string unadornedNameField;
    
    private string valueField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PrefixSpace {
        get {
            return this.prefixSpaceField;
        }
        set {
            this.prefixSpaceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Quote {
        get {
            return this.quoteField;
        }
        set {
            this.quoteField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ReplaceableType {
        get {
            return this.replaceableTypeField;
        }
        set {
            this.replaceableTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ScriptFilePath {
        get {
            return this.scriptFilePathField;
        }
        set {
            this.scriptFilePathField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string UnadornedName {
        get {
            return this.unadornedNameField;
        }
        set {
            this.unadornedNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class RestartXMLDataApplicationInstallCaptureQuickEditElements {
    
    private string qEPNameField;
    
    private string qEPPrefixSpaceField;
    
    private string qEPQuoteField;
    
    private string qEPReplaceableTypeField;
    
    private string qEPScriptFilePathField;
    
    private string qEPUnadornedNameField;
    
    private string qEPValueField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPName {
        get {
            return this.qEPNameField;
        }
        set {
            this.qEPNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPPrefixSpace {
        get {
            return this.qEPPrefixSpaceField;
        }
        set {
            this.qEPPrefixSpaceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPQuote {
        get {
            return this.qEPQuoteField;
        }
        set {
            this.qEPQuoteField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPReplaceableType {
        get {
            return this.qEPReplaceableTypeField;
        }
        set {
            this.qEPReplaceableTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPScriptFilePath {
        get {
            return this.qEPScriptFilePathField;
        }
        set {
            this.qEPScriptFilePathField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPUnadornedName {
        get {
            return this.qEPUnadornedNameField;
        }
        set {
            this.qEPUnadornedNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string QEPValue {
        get {
            return this.qEPValueField;
        }
        set {
            this.qEPValueField = value;
        }
    }
}
