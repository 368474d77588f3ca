namespace BriveTor.ASM.Licensing.Client.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriveTor.ASM.Licensing.Client.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strLicenseClientDataCouldNotDecrypt {
            get {
                return ResourceManager.GetString("strLicenseClientDataCouldNotDecrypt", resourceCulture);
            }
        }
        
        internal static string strLicenseClientEnsureServiceRunning {
            get {
                return ResourceManager.GetString("strLicenseClientEnsureServiceRunning", resourceCulture);
            }
        }
        
        internal static string strLicenseClientFailToConnectLicenseSrv {
            get {
                return ResourceManager.GetString("strLicenseClientFailToConnectLicenseSrv", resourceCulture);
            }
        }
        
        internal static string strLicenseClientFailToGetEncryKey {
            get {
                return ResourceManager.GetString("strLicenseClientFailToGetEncryKey", resourceCulture);
            }
        }
        
        internal static string strLicenseClientNoDatabaseLic {
            get {
                return ResourceManager.GetString("strLicenseClientNoDatabaseLic", resourceCulture);
            }
        }
        
        internal static string strLicenseClientNoUrlForActivateRemote {
            get {
                return ResourceManager.GetString("strLicenseClientNoUrlForActivateRemote", resourceCulture);
            }
        }
    }
}
