namespace XenServerVMPlugin.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("XenServerVMPlugin.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap loading24 {
            get {
                object obj = ResourceManager.GetObject("loading24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string XenServerManagement_PrepareVM_Unable_to_prepare_the_virtual_machine_for_use__ {
            get {
                return ResourceManager.GetString("XenServerManagement_PrepareVM_Unable_to_prepare_the_virtual_machine_for_use__", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_StartVM_Cannot_start_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ {
            get {
                return ResourceManager.GetString("XenServerManagement_StartVM_Cannot_start_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_SaveVM_Cannot_save_the_virtual_machine_state___unable_to_find_virtual_machine_with_the_name__ {
            get {
                return ResourceManager.GetString("XenServerManagement_SaveVM_Cannot_save_the_virtual_machine_state___unable_to_find_virtual_machine_with_the_name__", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_PowerOffVM_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ {
            get {
                return ResourceManager.GetString("XenServerManagement_PowerOffVM_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_RevertVM_Unable_to_revert_the_virtual_machine__Cannot_find_the_snapshot_with_the_name__ {
            get {
                return ResourceManager.GetString("XenServerManagement_RevertVM_Unable_to_revert_the_virtual_machine__Cannot_find_the_snapshot_with_the_name__", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_will_open_in_a_separate_window_ {
            get {
                return ResourceManager.GetString("XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_will_open_in_a_separate_window_", resourceCulture);
            }
        }
        
        internal static string XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_cannot_be_shown_because_the_Virtual_Machine_is_not_running_ {
            get {
                return ResourceManager.GetString("XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_cannot_be_shown_because_the_Virtual_Machine_is_not_running_", resourceCulture);
            }
        }
    }
}
