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
	public class ModuleOSDependancyItem : System.MarshalByRefObject {
		
		private int moduleIDField;
		
		private string moduleNameField;
		
		private string familyNameField;
		
		private string familyIdentifierField;
		
		private bool pre_osField;
		
		private string moduleIdentifierField;
		
		private int imageIDField;
		
		private string imageNameField;
		
		public int ModuleID {
			get {
				return this.moduleIDField;
			}
			set {
				this.moduleIDField = value;
			}
		}
		
		public string ModuleName {
			get {
				return this.moduleNameField;
			}
			set {
				this.moduleNameField = value;
			}
		}
		
		public string FamilyName {
			get {
				return this.familyNameField;
			}
			set {
				this.familyNameField = value;
			}
		}
		
		public string FamilyIdentifier {
			get {
				return this.familyIdentifierField;
			}
			set {
				this.familyIdentifierField = value;
			}
		}
		
		public bool pre_os {
			get {
				return this.pre_osField;
			}
			set {
				this.pre_osField = value;
			}
		}
		
		public string ModuleIdentifier {
			get {
				return this.moduleIdentifierField;
			}
			set {
				this.moduleIdentifierField = value;
			}
		}
		
		public int ImageID {
			get {
				return this.imageIDField;
			}
			set {
				this.imageIDField = value;
			}
		}
		
		public string ImageName {
			get {
				return this.imageNameField;
			}
			set {
				this.imageNameField = value;
			}
		}
	}
}
