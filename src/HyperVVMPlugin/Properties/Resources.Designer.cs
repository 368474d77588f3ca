namespace HyperVVMPlugin.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("HyperVVMPlugin.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string HHyper_V_Management_Plugin_to_allow_Hyper_V_virtual_machines_to_be_used_with_install_capture_ {
            get {
                return ResourceManager.GetString("HHyper_V_Management_Plugin_to_allow_Hyper_V_virtual_machines_to_be_used_with_install_capture_", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Hostname___IP_Address {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Hostname___IP_Address", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Password__leave_blank_for_localhost_ {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Password__leave_blank_for_localhost_", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Success {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Success", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Test {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Test", resourceCulture);
            }
        }
        
        internal static string HostDetailsPage_InitializeComponent_Username__leave_blank_for_localhost_ {
            get {
                return ResourceManager.GetString("HostDetailsPage_InitializeComponent_Username__leave_blank_for_localhost_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management___0__instance_s__of_Msvm_KvpExchangeComponent_was_found {
            get {
                return ResourceManager.GetString("Hyper_V_Management___0__instance_s__of_Msvm_KvpExchangeComponent_was_found", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virtual_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking__Take_Snapshot__or_by_using_the_add_button_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virtual" +
                        "_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking__Ta" +
                        "ke_Snapshot__or_by_using_the_add_button_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_A_win32_error_code_was_also_observed___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_A_win32_error_code_was_also_observed___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Cannot_continue {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Cannot_continue", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_m" +
                        "achine_with_the_name__", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Cannot_revert_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Cannot_revert_the_virtual_machine___unable_to_find_virtual_machi" +
                        "ne_with_the_name__", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine_with_the_ID__ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine_" +
                        "with_the_ID__", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Cannot_start_the_virtual_machine___unable_to_find_the_configured_virtual_machine_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Cannot_start_the_virtual_machine___unable_to_find_the_configured" +
                        "_virtual_machine_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Connecting_to_the_Hyper_V_server {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Connecting_to_the_Hyper_V_server", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Create_snapshot_failed_with_and_error_of_type___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Create_snapshot_failed_with_and_error_of_type___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Diconnecting_from_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Diconnecting_from_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Exception_when_attempting_to_determine_the_account_type_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Exception_when_attempting_to_determine_the_account_type_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Failed {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Failed", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Failed_to_perform_the_cleanup_action_on_the_vm___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Failed_to_perform_the_cleanup_action_on_the_vm___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Hyper_V {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Hyper_V", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Hyper_V_host_and_login_information {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Hyper_V_host_and_login_information", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Hyper_V_Host_Details {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Hyper_V_Host_Details", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Hyper_V_Snapshot_selection {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Hyper_V_Snapshot_selection", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Hyper_V_Virtual_Machine {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Hyper_V_Virtual_Machine", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_If_changes_have_been_made_to_the_VM_during_this_wizard_a_snapshot_should_be_taken_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_If_changes_have_been_made_to_the_VM_during_this_wizard_a_snapshot" +
                        "_should_be_taken_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Leave_the_VM_running__I_will_stop_it_myself {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Leave_the_VM_running__I_will_stop_it_myself", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Performing_finalization_tasks {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Performing_finalization_tasks", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Please_wait {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Please_wait", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Powering_off_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Powering_off_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Reading_snapshots {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Reading_snapshots", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Retrieving_snapshots___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Retrieving_snapshots___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Retrieving_Virtual_Machines___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Retrieving_Virtual_Machines___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Revert_the_VM_to_original_state {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Revert_the_VM_to_original_state", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Revert_to_snapshot_failed_with_and_error___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Revert_to_snapshot_failed_with_and_error___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Reverting_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Reverting_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Reverting_the_VM_to_snapshot___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Reverting_the_VM_to_snapshot___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_RunLogonTest_Attempting_to_logon___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_RunLogonTest_Attempting_to_logon___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_RunLogonTest_Incomplete_details {
            get {
                return ResourceManager.GetString("Hyper_V_Management_RunLogonTest_Incomplete_details", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Select_the_snapshot_to_use_for_this_virtual_machine {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Select_the_snapshot_to_use_for_this_virtual_machine", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Select_the_Virtual_Machine_to_use_for_this_configuration {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Select_the_Virtual_Machine_to_use_for_this_configuration", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Showing_the_VM_console___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Showing_the_VM_console___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Snapshot_in_progress {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Snapshot_in_progress", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Snapshot_required {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Snapshot_required", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Snapshotting_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Snapshotting_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Specify_how_the_wizard_should_leave_the_virtual_machine {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Specify_how_the_wizard_should_leave_the_virtual_machine", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Starting_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Starting_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Stopping_the_VM {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Stopping_the_VM", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Success {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Success", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Suspend_the_VM_then_snapshot {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Suspend_the_VM_then_snapshot", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Suspending_the_VM___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Suspending_the_VM___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Taking_snapshot___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Taking_snapshot___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Task_Failed_due_to_error___0____Error_Code___1_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Task_Failed_due_to_error___0____Error_Code___1_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Testing_access_to_the_virtual_machine {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Testing_access_to_the_virtual_machine", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_connection_attempt_failed__retrying_connection_in_5_seconds__Attempt__0__of_3_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_connection_attempt_failed__retrying_connection_in_5_seconds__A" +
                        "ttempt__0__of_3_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_connection_failed_for_one_of_these_reasons___ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_connection_failed_for_one_of_these_reasons___", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_connection_to_the_Hyper_V_server_failed_due_to_the_following_error___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_connection_to_the_Hyper_V_server_failed_due_to_the_following" +
                        "_error___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_following_error_was_reported___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_following_error_was_reported___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_Hyper_V_connection_failed_because_Hyper_V_does_not_exist_on_the_specified_server__or_DCOM_is_not_enabled__Full_Error___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_Hyper_V_connection_failed_because_Hyper_V_does_not_exist_on_th" +
                        "e_specified_server__or_DCOM_is_not_enabled__Full_Error___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_Hyper_V_connection_failed_due_to_insufficient_permissions__Full_error___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_Hyper_V_connection_failed_due_to_insufficient_permissions__Fu" +
                        "ll_error___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_remote_desktop_connection_is_reconnecting__please_wait_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_remote_desktop_connection_is_reconnecting__please_wait_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_within_5_minutes_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_wit" +
                        "hin_5_minutes_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_Virtual_Machine_console_will_open_in_a_separate_window_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_Virtual_Machine_console_will_open_in_a_separate_window_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_VM_was_in_an_unknown_power_state_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_VM_was_in_an_unknown_power_state_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Ple" +
                        "ase_wait_for_this_to_complete_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_There_was_a_problem_retrieving_the_virtual_machines___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_There_was_a_problem_retrieving_the_virtual_machines___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM {
            get {
                return ResourceManager.GetString("Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Turn_the_VM_off_then_snapshot {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Turn_the_VM_off_then_snapshot", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_try_again_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_try" +
                        "_again_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_prepare_the_virtual_machine_for_use___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_prepare_the_virtual_machine_for_use___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_retrieve_snapshots {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_retrieve_snapshots", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_retrieve_the_available_snapshots___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_retrieve_the_available_snapshots___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_show_the_console_because_the_virtual_machine_is_not_running_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_show_the_console_because_the_virtual_machine_is_not_runn" +
                        "ing_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_snapshot {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_snapshot", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_start_the_VM___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_start_the_VM___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Unable_to_take_the_new_snapshot___0_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Unable_to_take_the_new_snapshot___0_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Virtual_machine_state {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Virtual_machine_state", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Management_Waiting_for_virtual_machine_to_boot__please_wait_ {
            get {
                return ResourceManager.GetString("Hyper_V_Management_Waiting_for_virtual_machine_to_boot__please_wait_", resourceCulture);
            }
        }
        
        internal static string Hyper_V_Managementt_Please_enter_your_hostname__username_and_password_to_continue_ {
            get {
                return ResourceManager.GetString("Hyper_V_Managementt_Please_enter_your_hostname__username_and_password_to_continue_", resourceCulture);
            }
        }
        
        internal static string HyperVNoDNSNameFoundForVM {
            get {
                return ResourceManager.GetString("HyperVNoDNSNameFoundForVM", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap loading24 {
            get {
                object obj = ResourceManager.GetObject("loading24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RDPTemplate {
            get {
                return ResourceManager.GetString("RDPTemplate", resourceCulture);
            }
        }
        
        internal static string RDPWindow_rdpDisconnected_The_remote_desktop_session_has_disconnected___ {
            get {
                return ResourceManager.GetString("RDPWindow_rdpDisconnected_The_remote_desktop_session_has_disconnected___", resourceCulture);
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
        
        internal static string SnapshotSelectionPage_InitializeComponent_Test {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_Test", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machine_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wizard_ {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machine" +
                        "_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wiza" +
                        "rd_", resourceCulture);
            }
        }
        
        internal static string SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_this_virtual_machine__To_create_a_snapshot__click_Take_Snapshot_ {
            get {
                return ResourceManager.GetString("SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_this_vir" +
                        "tual_machine__To_create_a_snapshot__click_Take_Snapshot_", resourceCulture);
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
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Power_off_the_VM_and_take_a_snapshot__Recommended" +
                        "_", resourceCulture);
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
                return ResourceManager.GetString("VMStateSelection_InitializeComponent_Take_a_snapshot_of_the_VM_and_leave_it_running", resourceCulture);
            }
        }
    }
}
