namespace BriveTor.ASM.Common.WebServices
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using System.Xml.Schema;
	using System.Web.Services;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
	public class ApplicationComplexity : DefaultEntityBase {
		
		private int appSIDField;
		
		private string applicationField;
		
		private string manufacturerField;
		
		private string versionField;
		
		private string source_locationField;
		
		private int fileCountField;
		
		private int registryCountField;
		
		private string complexityField;
		
		public int AppSID {
			get {
				return this.appSIDField;
			}
			set {
				this.appSIDField = value;
			}
		}
		
		public string Application {
			get {
				return this.applicationField;
			}
			set {
				this.applicationField = value;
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
		
		public string Source_location {
			get {
				return this.source_locationField;
			}
			set {
				this.source_locationField = value;
			}
		}
		
		public int FileCount {
			get {
				return this.fileCountField;
			}
			set {
				this.fileCountField = value;
			}
		}
		
		public int RegistryCount {
			get {
				return this.registryCountField;
			}
			set {
				this.registryCountField = value;
			}
		}
		
		public string Complexity {
			get {
				return this.complexityField;
			}
			set {
				this.complexityField = value;
			}
		}
	}
}
