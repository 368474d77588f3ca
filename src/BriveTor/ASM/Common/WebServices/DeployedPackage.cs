namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class DeployedPackage {
        
        private long packageIdField;
        
        private long installationIdField;
        
        private string packageField;
        
        private string installationField;
        
        private string versionField;
        
        private string sourceTypeField;
        
        private string pathField;
        
        private System.Nullable<char> driveLetterField;
        
        private string manufacturerField;
        
        private string sourceField;
        
        private string instanceField;
        
        private string instanceVersionField;
        
        private string commandField;
        
        private System.Nullable<int> stickyApplicationIdField;
        
        private string uniqueIdentifierField;
        
        private int targetedUsersField;
        
        private int targetedComputersField;
        
        private System.Nullable<System.Guid> groupingIdField;
        
        private byte rationalizationStateField;
        
        /// <remarks/>
        public long PackageId {
            get {
                return this.packageIdField;
            }
            set {
                this.packageIdField = value;
            }
        }
        
        /// <remarks/>
        public long InstallationId {
            get {
                return this.installationIdField;
            }
            set {
                this.installationIdField = value;
            }
        }
        
        /// <remarks/>
        public string Package {
            get {
                return this.packageField;
            }
            set {
                this.packageField = value;
            }
        }
        
        /// <remarks/>
        public string Installation {
            get {
                return this.installationField;
            }
            set {
                this.installationField = value;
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
        public string SourceType {
            get {
                return this.sourceTypeField;
            }
            set {
                this.sourceTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<char> DriveLetter {
            get {
                return this.driveLetterField;
            }
            set {
                this.driveLetterField = value;
            }
        }
        
        /// <remarks/>
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        /// <remarks/>
        public string Instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        
        /// <remarks/>
        public string InstanceVersion {
            get {
                return this.instanceVersionField;
            }
            set {
                this.instanceVersionField = value;
            }
        }
        
        /// <remarks/>
        public string Command {
            get {
                return this.commandField;
            }
            set {
                this.commandField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> StickyApplicationId {
            get {
                return this.stickyApplicationIdField;
            }
            set {
                this.stickyApplicationIdField = value;
            }
        }
        
        /// <remarks/>
        public string UniqueIdentifier {
            get {
                return this.uniqueIdentifierField;
            }
            set {
                this.uniqueIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public int TargetedUsers {
            get {
                return this.targetedUsersField;
            }
            set {
                this.targetedUsersField = value;
            }
        }
        
        /// <remarks/>
        public int TargetedComputers {
            get {
                return this.targetedComputersField;
            }
            set {
                this.targetedComputersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.Guid> GroupingId {
            get {
                return this.groupingIdField;
            }
            set {
                this.groupingIdField = value;
            }
        }
        
        /// <remarks/>
        public byte RationalizationState {
            get {
                return this.rationalizationStateField;
            }
            set {
                this.rationalizationStateField = value;
            }
        }
    }
}
