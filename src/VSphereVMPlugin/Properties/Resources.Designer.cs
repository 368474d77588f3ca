namespace VSphereVMPlugin.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VSphereVMPlugin.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Icon brivetor {
            get {
                object obj = ResourceManager.GetObject("brivetor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string discReasonCodes {
            get {
                return ResourceManager.GetString("discReasonCodes", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap loading24 {
            get {
                object obj = ResourceManager.GetObject("loading24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Hostname___IP_Address {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Hostname___IP_Address", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Password {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Password", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Success {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Success", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Username {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Username", resourceCulture);
            }
        }
        
        internal static string NewSnapshotWindow_InitializeComponent_Cancel {
            get {
                return ResourceManager.GetString("NewSnapshotWindow_InitializeComponent_Cancel", resourceCulture);
            }
        }
        
        internal static string NewSnapshotWindow_InitializeComponent_Name {
            get {
                return ResourceManager.GetString("NewSnapshotWindow_InitializeComponent_Name", resourceCulture);
            }
        }
        
        internal static string NewSnapshotWindow_InitializeComponent_Take_a_new_snapshot {
            get {
                return ResourceManager.GetString("NewSnapshotWindow_InitializeComponent_Take_a_new_snapshot", resourceCulture);
            }
        }
        
        internal static string NewSnapshotWindow_InitializeComponent_Take_Snapshot {
            get {
                return ResourceManager.GetString("NewSnapshotWindow_InitializeComponent_Take_Snapshot", resourceCulture);
            }
        }
        
        internal static string RDPTemplate {
            get {
                return ResourceManager.GetString("RDPTemplate", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Create {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Create", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Current_status {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Current_status", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Do_not_show_the_VM_console {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Do_not_show_the_VM_console", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Snapshot {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Snapshot", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Success {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Success", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_Take_Snapshot {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Take_Snapshot", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machine_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wizard_ {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machi" +
                        "ne_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wi" +
                        "zard_", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_this_virtual_machine__To_create_a_snapshot__click_Take_Snapshot_ {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_t" +
                        "his_virtual_machine__To_create_a_snapshot__click_Take_Snapshot_", resourceCulture);
            }
        }
        
        internal static string VMSelectionPage_InitializeComponent_Current_status {
            get {
                return ResourceManager.GetString("VMSelectionPage_InitializeComponent_Current_status", resourceCulture);
            }
        }
        
        internal static string VMSelectionPage_InitializeComponent_Virtual_Machine {
            get {
                return ResourceManager.GetString("VMSelectionPage_InitializeComponent_Virtual_Machine", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Action_Success {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Action_Success", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Current_status {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Current_status", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Leave_running__I_will_stop_it_myself {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Leave_running__I_will_stop_it_myself", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Power_off_the_VM_and_take_a_snapshot__Recommended_ {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Power_off_the_VM_and_take_a_snapshot__Recomm" +
                        "ended_", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Revert_to_snapshot {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Revert_to_snapshot", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Suspend_the_VM_and_take_a_snapshot {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Suspend_the_VM_and_take_a_snapshot", resourceCulture);
            }
        }
        
        internal static string VMStateSelection_InitializeComponent_Take_a_snapshot_of_the_VM_and_leave_it_running {
            get {
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Take_a_snapshot_of_the_VM_and_leave_it_runnin" +
                        "g", resourceCulture);
            }
        }
        
        internal static string VShpereManagement_Snapshot_in_progress {
            get {
                return ResourceManager.GetString("VShpereManagement_Snapshot_in_progress", resourceCulture);
            }
        }
        
        internal static string VShpereManagement_Virtual_machine_state {
            get {
                return ResourceManager.GetString("VShpereManagement_Virtual_machine_state", resourceCulture);
            }
        }
        
        internal static string VSphereManaegment_Remote_Desktop_Connection_Credentials {
            get {
                return ResourceManager.GetString("VSphereManaegment_Remote_Desktop_Connection_Credentials", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete {
            get {
                return ResourceManager.GetString("VSphereManagement_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_co" +
                        "mplete", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed {
            get {
                return ResourceManager.GetString("VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virtual_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking__Take_Snapshot__or_by_using_the_add_button {
            get {
                return ResourceManager.GetString("VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virt" +
                        "ual_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking_" +
                        "_Take_Snapshot__or_by_using_the_add_button", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_continue {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_continue", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_pause_the_virtual_machine_the_virtual_machine_could_not_be_found {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_pause_the_virtual_machine_the_virtual_machine_could_not_b" +
                        "e_found", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______ {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_ma" +
                        "chine_with_the_name______", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_revert_the_virtual_machine___the_virtual_machine_could_not_be_found {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_revert_the_virtual_machine___the_virtual_machine_could_no" +
                        "t_be_found", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_revert_the_virtual_machine__the_snapshot_named_____cannot_be_found {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_revert_the_virtual_machine__the_snapshot_named_____cannot" +
                        "_be_found", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______ {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine" +
                        "_with_the_name______", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_shut_down_the_virtual_machine___the_virtual_machine_could_not_be_found {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_shut_down_the_virtual_machine___the_virtual_machine_could" +
                        "_not_be_found", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Cannot_start_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______ {
            get {
                return ResourceManager.GetString("VSphereManagement_Cannot_start_the_virtual_machine___unable_to_find_virtual_machin" +
                        "e_with_the_name______", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Enter_the_username_and_password_to_connect_to_the_virtual_machine_via_RDP {
            get {
                return ResourceManager.GetString("VSphereManagement_Enter_the_username_and_password_to_connect_to_the_virtual_machin" +
                        "e_via_RDP", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Error_occurred {
            get {
                return ResourceManager.GetString("VSphereManagement_Error_occurred", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Failed {
            get {
                return ResourceManager.GetString("VSphereManagement_Failed", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Failed_to_perform_the_cleanup_action_on_the_vm_ {
            get {
                return ResourceManager.GetString("VSphereManagement_Failed_to_perform_the_cleanup_action_on_the_vm_", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Leave_the_VM_running__I_will_stop_it_myself {
            get {
                return ResourceManager.GetString("VSphereManagement_Leave_the_VM_running__I_will_stop_it_myself", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Performing_finalization_tasks {
            get {
                return ResourceManager.GetString("VSphereManagement_Performing_finalization_tasks", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Please_wait {
            get {
                return ResourceManager.GetString("VSphereManagement_Please_wait", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Plugin_to_allow_vSphere_virtual_machines_to_be_used_with_install_capture {
            get {
                return ResourceManager.GetString("VSphereManagement_Plugin_to_allow_vSphere_virtual_machines_to_be_used_with_instal" +
                        "l_capture", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Powering_off_and_snapshotting_the_VM___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Powering_off_and_snapshotting_the_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Reading_snapshots {
            get {
                return ResourceManager.GetString("VSphereManagement_Reading_snapshots", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Retrieving_snapshots___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Retrieving_snapshots___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Retrieving_Virtual_Machines___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Retrieving_Virtual_Machines___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Revert_the_VM_to_original_state {
            get {
                return ResourceManager.GetString("VSphereManagement_Revert_the_VM_to_original_state", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Revert_to_snapshot_failed {
            get {
                return ResourceManager.GetString("VSphereManagement_Revert_to_snapshot_failed", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Reverting_the_VM___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Reverting_the_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Select_the_snapshot_to_use_for_this_virtual_machine {
            get {
                return ResourceManager.GetString("VSphereManagement_Select_the_snapshot_to_use_for_this_virtual_machine", resourceCulture);
            }
        }
        
        internal static string VsphereManagement_Select_the_Virtual_Machine_to_use_for_this_configuration {
            get {
                return ResourceManager.GetString("VsphereManagement_Select_the_Virtual_Machine_to_use_for_this_configuration", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Showing_the_VM_console___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Showing_the_VM_console___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Snapshot_required {
            get {
                return ResourceManager.GetString("VSphereManagement_Snapshot_required", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Snapshotting_the_VM___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Snapshotting_the_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Specify_how_the_wizard_should_leave_the_virtual_machine {
            get {
                return ResourceManager.GetString("VSphereManagement_Specify_how_the_wizard_should_leave_the_virtual_machine", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Starting_the_VM___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Starting_the_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Starting_VM___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Starting_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Starting_VM____showing_console___ {
            get {
                return ResourceManager.GetString("VSphereManagement_Starting_VM____showing_console___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Stopping_the_VM {
            get {
                return ResourceManager.GetString("VSphereManagement_Stopping_the_VM", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Success {
            get {
                return ResourceManager.GetString("VSphereManagement_Success", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Suspend_the_VM_then_snapshot {
            get {
                return ResourceManager.GetString("VSphereManagement_Suspend_the_VM_then_snapshot", resourceCulture);
            }
        }
        
        internal static string VSpheremanagement_Suspending_and_snapshotting_the_VM___ {
            get {
                return ResourceManager.GetString("VSpheremanagement_Suspending_and_snapshotting_the_VM___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Taken_automatically_by_BriveTor {
            get {
                return ResourceManager.GetString("VSphereManagement_Taken_automatically_by_BriveTor", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Testing_access_to_the_virtual_machine {
            get {
                return ResourceManager.GetString("VSphereManagement_Testing_access_to_the_virtual_machine", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Testing_in_progress {
            get {
                return ResourceManager.GetString("VSphereManagement_Testing_in_progress", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_connection_attempt_failed__retrying_connection_in_5_seconds {
            get {
                return ResourceManager.GetString("VSphereManagement_The_connection_attempt_failed__retrying_connection_in_5_seconds", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_connection_failed_for_one_of_these_reasons {
            get {
                return ResourceManager.GetString("VSphereManagement_The_connection_failed_for_one_of_these_reasons", resourceCulture);
            }
        }
        
        internal static string VSpheremanagement_The_following_error_was_reported {
            get {
                return ResourceManager.GetString("VSpheremanagement_The_following_error_was_reported", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_RDP_connection_cannot_be_made_because_VMWare_tools_is_not_installed {
            get {
                return ResourceManager.GetString("VSphereManagement_The_RDP_connection_cannot_be_made_because_VMWare_tools_is_not_in" +
                        "stalled", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_remote_desktop_connection_is_reconnecting__please_wait {
            get {
                return ResourceManager.GetString("VSphereManagement_The_remote_desktop_connection_is_reconnecting__please_wait", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_remote_desktop_session_has_disconnected {
            get {
                return ResourceManager.GetString("VSphereManagement_The_remote_desktop_session_has_disconnected", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_within_5_minutes {
            get {
                return ResourceManager.GetString("VSphereManagement_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_w" +
                        "ithin_5_minutes", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_Virtual_Machine_console_will_open_in_a_separate_window {
            get {
                return ResourceManager.GetString("VSphereManagement_The_Virtual_Machine_console_will_open_in_a_separate_window", resourceCulture);
            }
        }
        
        internal static string VSpheremanagement_The_VM_must_be_stopped_in_order_to_be_used_by_BriveTor_If_changes_were_made___ {
            get {
                return ResourceManager.GetString("VSpheremanagement_The_VM_must_be_stopped_in_order_to_be_used_by_BriveTor_If_changes_w" +
                        "ere_made___", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_VM_was_in_an_unknown_power_state {
            get {
                return ResourceManager.GetString("VSphereManagement_The_VM_was_in_an_unknown_power_state", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete {
            get {
                return ResourceManager.GetString("VSphereManagement_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__P" +
                        "lease_wait_for_this_to_complete", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_There_was_a_problem_retrieving_the_virtual_machines_ {
            get {
                return ResourceManager.GetString("VSphereManagement_There_was_a_problem_retrieving_the_virtual_machines_", resourceCulture);
            }
        }
        
        internal static string VSpheremanagement_There_was_a_problem_reverting_the_VM_ {
            get {
                return ResourceManager.GetString("VSpheremanagement_There_was_a_problem_reverting_the_VM_", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_This_snapshot_is_currently_being_tested__Please_wait_for_this_to_complete {
            get {
                return ResourceManager.GetString("VSphereManagement_This_snapshot_is_currently_being_tested__Please_wait_for_this_to" +
                        "_complete", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Turn_the_VM_off_then_snapshot {
            get {
                return ResourceManager.GetString("VSphereManagement_Turn_the_VM_off_then_snapshot", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_try_again {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_t" +
                        "ry_again", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_prepare_the_virtual_machine_for_use_ {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_prepare_the_virtual_machine_for_use_", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_retrieve_snapshots {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_retrieve_snapshots", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_retrieve_the_available_snapshots_ {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_retrieve_the_available_snapshots_", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_show_the_console_because_the_virtual_machine_is_not_running {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_show_the_console_because_the_virtual_machine_is_not_ru" +
                        "nning", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_snapshot {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_snapshot", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_start_the_VM_ {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_start_the_VM_", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Unable_to_take_the_new_snapshot {
            get {
                return ResourceManager.GetString("VSphereManagement_Unable_to_take_the_new_snapshot", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_vSphere {
            get {
                return ResourceManager.GetString("VSphereManagement_vSphere", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_vSphere_Snapshot_selection {
            get {
                return ResourceManager.GetString("VSphereManagement_vSphere_Snapshot_selection", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_vSphere_Virtual_Machine {
            get {
                return ResourceManager.GetString("VSphereManagement_vSphere_Virtual_Machine", resourceCulture);
            }
        }
        
        internal static string VSphereManagement_Waiting_for_virtual_machine_to_boot__please_wait {
            get {
                return ResourceManager.GetString("VSphereManagement_Waiting_for_virtual_machine_to_boot__please_wait", resourceCulture);
            }
        }
        
        internal static string VSphereManagenent_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete {
            get {
                return ResourceManager.GetString("VSphereManagenent_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete" +
                        "", resourceCulture);
            }
        }
    }
}
