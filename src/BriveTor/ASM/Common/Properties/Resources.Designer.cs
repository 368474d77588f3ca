namespace BriveTor.ASM.Common.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriveTor.ASM.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string A_list_already_exists_with_this_name__please_enter_a_different_name { get { return ResourceManager.GetString("A_list_already_exists_with_this_name__please_enter_a_different_name", resourceCulture); } }
        public static string A_list_requires_at_least_one_item { get { return ResourceManager.GetString("A_list_requires_at_least_one_item", resourceCulture); } }
        public static string Add_new_list_item { get { return ResourceManager.GetString("Add_new_list_item", resourceCulture); } }
        public static string Adding_Image_dependent_algorithms { get { return ResourceManager.GetString("Adding_Image_dependent_algorithms", resourceCulture); } }
        public static string An_error_occurred_while_displaying_the_deployed_packages { get { return ResourceManager.GetString("An_error_occurred_while_displaying_the_deployed_packages", resourceCulture); } }
        public static string An_error_occurred_while_initialising_the_form { get { return ResourceManager.GetString("An_error_occurred_while_initialising_the_form", resourceCulture); } }
        public static string An_error_occurred_while_loading_modules { get { return ResourceManager.GetString("An_error_occurred_while_loading_modules", resourceCulture); } }
        public static string An_error_occurred_while_populating_application_data_ { get { return ResourceManager.GetString("An_error_occurred_while_populating_application_data_", resourceCulture); } }
        public static string An_error_occurred_while_populating_applications_ { get { return ResourceManager.GetString("An_error_occurred_while_populating_applications_", resourceCulture); } }
        public static string ApplicationFacade_AddSingleAttribute_There_was_an_error_adding_the_attribute { get { return ResourceManager.GetString("ApplicationFacade_AddSingleAttribute_There_was_an_error_adding_the_attribute", resourceCulture); } }
        public static string Are_you_sure_you_want_to_delete_this_item_ { get { return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_item_", resourceCulture); } }
        public static string Are_you_sure_you_want_to_delete_this_platform { get { return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_platform", resourceCulture); } }
        public static string Are_you_sure_you_want_to_delete_this_replaceable_ { get { return ResourceManager.GetString("Are_you_sure_you_want_to_delete_this_replaceable_", resourceCulture); } }
        public static string Are_you_sure_you_wish_to_delete_group__0__and_any_of_its_child_groups_ { get { return ResourceManager.GetString("Are_you_sure_you_wish_to_delete_group__0__and_any_of_its_child_groups_", resourceCulture); } }
        public static string ASMMsiLoaderTask_perform___Could_not_find_the_extra_file__0__to_load_with_the_application_ { get { return ResourceManager.GetString("ASMMsiLoaderTask_perform___Could_not_find_the_extra_file__0__to_load_with_the_application_", resourceCulture); } }
        public static string BaseCollectionControl_CheckIfNeedSaving_Unsaved_changes { get { return ResourceManager.GetString("BaseCollectionControl_CheckIfNeedSaving_Unsaved_changes", resourceCulture); } }
        public static string Cancel { get { return ResourceManager.GetString("Cancel", resourceCulture); } }
        public static string Cannot_Close { get { return ResourceManager.GetString("Cannot_Close", resourceCulture); } }
        public static string Choose_a_platform_to_edit { get { return ResourceManager.GetString("Choose_a_platform_to_edit", resourceCulture); } }
        public static string Close { get { return ResourceManager.GetString("Close", resourceCulture); } }
        public static string Confirm { get { return ResourceManager.GetString("Confirm", resourceCulture); } }
        public static string Connection_Configurations___xml____xml_All_files___________ { get { return ResourceManager.GetString("Connection_Configurations___xml____xml_All_files___________", resourceCulture); } }
        public static string CSV_ConvertCSVtoDataTable_ { get { return ResourceManager.GetString("CSV_ConvertCSVtoDataTable_", resourceCulture); } }
        public static string CSV_ConvertCSVtoDataTable_File_does_not_exist { get { return ResourceManager.GetString("CSV_ConvertCSVtoDataTable_File_does_not_exist", resourceCulture); } }
        public static string Delete_group_ { get { return ResourceManager.GetString("Delete_group_", resourceCulture); } }
        public static string Delete_platform { get { return ResourceManager.GetString("Delete_platform", resourceCulture); } }
        public static string Delete_replaceable { get { return ResourceManager.GetString("Delete_replaceable", resourceCulture); } }
        public static string Deleting_Operating_System_Image { get { return ResourceManager.GetString("Deleting_Operating_System_Image", resourceCulture); } }
        public static string Duplicate_List_names_found { get { return ResourceManager.GetString("Duplicate_List_names_found", resourceCulture); } }
        public static string Duplicate_List_names_have_been_found__please_ensure_you_do_not_have_duplicate_list_names { get { return ResourceManager.GetString("Duplicate_List_names_have_been_found__please_ensure_you_do_not_have_duplicate_list_names", resourceCulture); } }
        public static string Duplicate_List_names_have_been_found_and_renamed_ { get { return ResourceManager.GetString("Duplicate_List_names_have_been_found_and_renamed_", resourceCulture); } }
        public static string Enable_all { get { return ResourceManager.GetString("Enable_all", resourceCulture); } }
        public static string Error { get { return ResourceManager.GetString("Error", resourceCulture); } }
        public static string Error__ { get { return ResourceManager.GetString("Error__", resourceCulture); } }
        public static string Error_deleting_groups { get { return ResourceManager.GetString("Error_deleting_groups", resourceCulture); } }
        public static string Expected_the_list_of_report_names_to_be_populated { get { return ResourceManager.GetString("Expected_the_list_of_report_names_to_be_populated", resourceCulture); } }
        public static string Export { get { return ResourceManager.GetString("Export", resourceCulture); } }
        public static string Failed_initialise_the_application_list { get { return ResourceManager.GetString("Failed_initialise_the_application_list", resourceCulture); } }
        public static string Failed_to_delete_the_groups { get { return ResourceManager.GetString("Failed_to_delete_the_groups", resourceCulture); } }
        public static string Failed_to_invoke_the_report_viewer_ { get { return ResourceManager.GetString("Failed_to_invoke_the_report_viewer_", resourceCulture); } }
        public static string Failed_to_retrieve_the_report { get { return ResourceManager.GetString("Failed_to_retrieve_the_report", resourceCulture); } }
        public static string Failed_to_retrieve_the_report_due_to_error__ { get { return ResourceManager.GetString("Failed_to_retrieve_the_report_due_to_error__", resourceCulture); } }
        public static string Failed_to_save_the_module_information_due_to_error_ { get { return ResourceManager.GetString("Failed_to_save_the_module_information_due_to_error_", resourceCulture); } }
        public static string Failure_details { get { return ResourceManager.GetString("Failure_details", resourceCulture); } }
        public static string Finish { get { return ResourceManager.GetString("Finish", resourceCulture); } }
        public static string ForwardPathExceptionMessage { get { return ResourceManager.GetString("ForwardPathExceptionMessage", resourceCulture); } }
        public static string ForwardPathPostProcessing_CanClose_ { get { return ResourceManager.GetString("ForwardPathPostProcessing_CanClose_", resourceCulture); } }
        public static string GroupForm_btnAddToGroup_Click_Please_select_the_Group_to_Add_Members { get { return ResourceManager.GetString("GroupForm_btnAddToGroup_Click_Please_select_the_Group_to_Add_Members", resourceCulture); } }
        public static string GroupForm_btnDeleteGroup_Click_ { get { return ResourceManager.GetString("GroupForm_btnDeleteGroup_Click_", resourceCulture); } }
        public static string GroupForm_btnDeleteGroup_Click_Group_deletion { get { return ResourceManager.GetString("GroupForm_btnDeleteGroup_Click_Group_deletion", resourceCulture); } }
        public static string GroupForm_btnDeleteGroup_Click_Please_tick_the_checkboxes_on_the_groups_you_wish_to_delete_ { get { return ResourceManager.GetString("GroupForm_btnDeleteGroup_Click_Please_tick_the_checkboxes_on_the_groups_you_wish_to_delete_", resourceCulture); } }
        public static string GroupForm_deleteApplications_Click_Please_select_at_least_one_Application_in_a_group { get { return ResourceManager.GetString("GroupForm_deleteApplications_Click_Please_select_at_least_one_Application_in_a_group", resourceCulture); } }
        public static string GroupForm_FilterAppsToAdd_You_cannot_have_a_mixture_of_desktop_and_web_applications_in_a_group_ { get { return ResourceManager.GetString("GroupForm_FilterAppsToAdd_You_cannot_have_a_mixture_of_desktop_and_web_applications_in_a_group_", resourceCulture); } }
        public static string InstallPackageScript { get { return ResourceManager.GetString("InstallPackageScript", resourceCulture); } }
        public static string Invalid_item_type__0___Unable_to_view_report_ { get { return ResourceManager.GetString("Invalid_item_type__0___Unable_to_view_report_", resourceCulture); } }
        public static string Invalid_URL__Are_you_sure_you_would_like_to_add_this_ { get { return ResourceManager.GetString("Invalid_URL__Are_you_sure_you_would_like_to_add_this_", resourceCulture); } }
        public static string Invalid_URL_detected { get { return ResourceManager.GetString("Invalid_URL_detected", resourceCulture); } }
        public static string Invert_marked { get { return ResourceManager.GetString("Invert_marked", resourceCulture); } }
        public static string List_already_exists { get { return ResourceManager.GetString("List_already_exists", resourceCulture); } }
        public static string List_requirement { get { return ResourceManager.GetString("List_requirement", resourceCulture); } }
        public static string Loaded__0__ { get { return ResourceManager.GetString("Loaded__0__", resourceCulture); } }
        public static string Loaded_0_ { get { return ResourceManager.GetString("Loaded_0_", resourceCulture); } }
        public static string Loading___ { get { return ResourceManager.GetString("Loading___", resourceCulture); } }
        public static string Loading_files_ { get { return ResourceManager.GetString("Loading_files_", resourceCulture); } }
        public static string Mark_selected { get { return ResourceManager.GetString("Mark_selected", resourceCulture); } }
        public static string Module_change_was_successfully_saved___ { get { return ResourceManager.GetString("Module_change_was_successfully_saved___", resourceCulture); } }
        public static string Module_dependent_attribute_value_found_without_a_module_ { get { return ResourceManager.GetString("Module_dependent_attribute_value_found_without_a_module_", resourceCulture); } }
        public static string Next { get { return ResourceManager.GetString("Next", resourceCulture); } }
        public static string Next_modules_can_t_be_turned_off_due_to_existed_solutions__ { get { return ResourceManager.GetString("Next_modules_can_t_be_turned_off_due_to_existed_solutions__", resourceCulture); } }
        public static string No_applications_selected { get { return ResourceManager.GetString("No_applications_selected", resourceCulture); } }
        public static string No_associated_task_scripts { get { return ResourceManager.GetString("No_associated_task_scripts", resourceCulture); } }
        public static string No_module_specified__Please_select_a_module_before_viewing_a_report { get { return ResourceManager.GetString("No_module_specified__Please_select_a_module_before_viewing_a_report", resourceCulture); } }
        public static string No_modules_selected { get { return ResourceManager.GetString("No_modules_selected", resourceCulture); } }
        public static string Nothing_to_process { get { return ResourceManager.GetString("Nothing_to_process", resourceCulture); } }
        public static string OpenQueryModuleManagementForm_uTreeOpenQuery_DragDrop_ { get { return ResourceManager.GetString("OpenQueryModuleManagementForm_uTreeOpenQuery_DragDrop_", resourceCulture); } }
        public static string Password { get { return ResourceManager.GetString("Password", resourceCulture); } }
        public static string Password_cannot_be_null_or_an_empty_string { get { return ResourceManager.GetString("Password_cannot_be_null_or_an_empty_string", resourceCulture); } }
        public static string Please_enter_a_value_to_replace { get { return ResourceManager.GetString("Please_enter_a_value_to_replace", resourceCulture); } }
        public static string Please_select_a_group_to_delete_ { get { return ResourceManager.GetString("Please_select_a_group_to_delete_", resourceCulture); } }
        public static string Please_select_an_item_before_trying_to_view_a_report_ { get { return ResourceManager.GetString("Please_select_an_item_before_trying_to_view_a_report_", resourceCulture); } }
        public static string Please_select_an_item_type_before_trying_to_view_a_report_ { get { return ResourceManager.GetString("Please_select_an_item_type_before_trying_to_view_a_report_", resourceCulture); } }
        public static string Please_select_at_least_one_replaceable { get { return ResourceManager.GetString("Please_select_at_least_one_replaceable", resourceCulture); } }
        public static string Please_select_the_report_that_you_would_like_to_analyze_these_applications_for_ { get { return ResourceManager.GetString("Please_select_the_report_that_you_would_like_to_analyze_these_applications_for_", resourceCulture); } }
        public static string Regenerating_OS_Image_relationships___ { get { return ResourceManager.GetString("Regenerating_OS_Image_relationships___", resourceCulture); } }
        public static string ReportExportSelectApps_InitApplicationList_Error_adding_applications_to_list_ { get { return ResourceManager.GetString("ReportExportSelectApps_InitApplicationList_Error_adding_applications_to_list_", resourceCulture); } }
        public static string ReportExportSelectApps_Next_No_analyzed_applications_selected { get { return ResourceManager.GetString("ReportExportSelectApps_Next_No_analyzed_applications_selected", resourceCulture); } }
        public static string ReportExportSelectApps_ReportExportSelectApps_Failed_to_initialise_the_application_list { get { return ResourceManager.GetString("ReportExportSelectApps_ReportExportSelectApps_Failed_to_initialise_the_application_list", resourceCulture); } }
        public static string Retreiving_Image_Configurations { get { return ResourceManager.GetString("Retreiving_Image_Configurations", resourceCulture); } }
        public static string Save_changes { get { return ResourceManager.GetString("Save_changes", resourceCulture); } }
        public static string Save_successful { get { return ResourceManager.GetString("Save_successful", resourceCulture); } }
        public static string Saving_Image_Configurations { get { return ResourceManager.GetString("Saving_Image_Configurations", resourceCulture); } }
        public static string SolutionControl_UpdatePlatforms_Add_platform___ { get { return ResourceManager.GetString("SolutionControl_UpdatePlatforms_Add_platform___", resourceCulture); } }
        public static string Space { get { return ResourceManager.GetString("Space", resourceCulture); } }
        public static string The_files_are_being_loaded_to_the_import_screen__Please_wait { get { return ResourceManager.GetString("The_files_are_being_loaded_to_the_import_screen__Please_wait", resourceCulture); } }
        public static string There_are_no_associated_task_scripts_with_any_of_the_outcomes__To_create_a_task_script__use_the_Forward_Path_Editor_to_create_a_task_script_that_is_associated_to_an_outcome_ { get { return ResourceManager.GetString("There_are_no_associated_task_scripts_with_any_of_the_outcomes__To_create_a_task_script__use_the_Forward_Path_Editor_to_create_a_task_script_that_is_associated_to_an_outcome_", resourceCulture); } }
        public static string There_are_no_rows_to_process { get { return ResourceManager.GetString("There_are_no_rows_to_process", resourceCulture); } }
        public static string There_are_no_selected_groups_to_delete_ { get { return ResourceManager.GetString("There_are_no_selected_groups_to_delete_", resourceCulture); } }
        public static string There_was_a_problem_deleting_the_selected_list_s_ { get { return ResourceManager.GetString("There_was_a_problem_deleting_the_selected_list_s_", resourceCulture); } }
        public static string There_was_an_error_assigning_the_pick_list { get { return ResourceManager.GetString("There_was_an_error_assigning_the_pick_list", resourceCulture); } }
        public static string There_was_an_error_creating_the_attribute_list { get { return ResourceManager.GetString("There_was_an_error_creating_the_attribute_list", resourceCulture); } }
        public static string There_was_an_error_deleting_the_attribute_value { get { return ResourceManager.GetString("There_was_an_error_deleting_the_attribute_value", resourceCulture); } }
        public static string There_was_an_error_reading_the_loaded_os_images { get { return ResourceManager.GetString("There_was_an_error_reading_the_loaded_os_images", resourceCulture); } }
        public static string There_was_an_error_reading_the_OS_Image_relationships { get { return ResourceManager.GetString("There_was_an_error_reading_the_OS_Image_relationships", resourceCulture); } }
        public static string There_was_an_error_renaming_the_loaded_image_ { get { return ResourceManager.GetString("There_was_an_error_renaming_the_loaded_image_", resourceCulture); } }
        public static string There_was_an_error_retrieving_the_application_s_groups { get { return ResourceManager.GetString("There_was_an_error_retrieving_the_application_s_groups", resourceCulture); } }
        public static string There_was_an_error_retrieving_the_attribute_list_values { get { return ResourceManager.GetString("There_was_an_error_retrieving_the_attribute_list_values", resourceCulture); } }
        public static string There_was_an_error_retrieving_the_attribute_lists { get { return ResourceManager.GetString("There_was_an_error_retrieving_the_attribute_lists", resourceCulture); } }
        public static string There_was_an_error_retrieving_the_attribute_values { get { return ResourceManager.GetString("There_was_an_error_retrieving_the_attribute_values", resourceCulture); } }
        public static string There_was_an_error_retrieving_the_attributes { get { return ResourceManager.GetString("There_was_an_error_retrieving_the_attributes", resourceCulture); } }
        public static string There_was_an_error_setting_the_attribute_value { get { return ResourceManager.GetString("There_was_an_error_setting_the_attribute_value", resourceCulture); } }
        public static string There_was_an_error_setting_the_order_of_attribute_list_values { get { return ResourceManager.GetString("There_was_an_error_setting_the_order_of_attribute_list_values", resourceCulture); } }
        public static string There_was_an_error_updating_the_attribute { get { return ResourceManager.GetString("There_was_an_error_updating_the_attribute", resourceCulture); } }
        public static string There_was_an_error_updating_the_image_configuration_profile_ { get { return ResourceManager.GetString("There_was_an_error_updating_the_image_configuration_profile_", resourceCulture); } }
        public static string There_was_an_error_while_starting_the_processing { get { return ResourceManager.GetString("There_was_an_error_while_starting_the_processing", resourceCulture); } }
        public static string There_was_error_checking_applications_against_fingerprints { get { return ResourceManager.GetString("There_was_error_checking_applications_against_fingerprints", resourceCulture); } }
        public static string There_were_errors_adding_applications_to_the_group { get { return ResourceManager.GetString("There_were_errors_adding_applications_to_the_group", resourceCulture); } }
        public static string There_were_errors_attempting_to_rename_the_application { get { return ResourceManager.GetString("There_were_errors_attempting_to_rename_the_application", resourceCulture); } }
        public static string There_were_errors_deleting_applications { get { return ResourceManager.GetString("There_were_errors_deleting_applications", resourceCulture); } }
        public static string There_were_errors_deleting_applications_from_a_group { get { return ResourceManager.GetString("There_were_errors_deleting_applications_from_a_group", resourceCulture); } }
        public static string There_were_errors_deleting_the_group { get { return ResourceManager.GetString("There_were_errors_deleting_the_group", resourceCulture); } }
        public static string There_were_errors_deleting_the_selected_lists__ { get { return ResourceManager.GetString("There_were_errors_deleting_the_selected_lists__", resourceCulture); } }
        public static string There_were_errors_refreshing_unanalysed_application_image_combinations { get { return ResourceManager.GetString("There_were_errors_refreshing_unanalysed_application_image_combinations", resourceCulture); } }
        public static string There_were_errors_removing_applications_from_group { get { return ResourceManager.GetString("There_were_errors_removing_applications_from_group", resourceCulture); } }
        public static string There_were_errors_retrieving_applications { get { return ResourceManager.GetString("There_were_errors_retrieving_applications", resourceCulture); } }
        public static string There_were_errors_retrieving_attributes { get { return ResourceManager.GetString("There_were_errors_retrieving_attributes", resourceCulture); } }
        public static string There_were_errors_reverting_to_the_imported_values { get { return ResourceManager.GetString("There_were_errors_reverting_to_the_imported_values", resourceCulture); } }
        public static string There_were_errors_updating_the_applications_group { get { return ResourceManager.GetString("There_were_errors_updating_the_applications_group", resourceCulture); } }
        public static string There_were_errors_updating_the_group_details { get { return ResourceManager.GetString("There_were_errors_updating_the_group_details", resourceCulture); } }
        public static string Unable_to_add_new_list_value { get { return ResourceManager.GetString("Unable_to_add_new_list_value", resourceCulture); } }
        public static string Unable_to_show_report { get { return ResourceManager.GetString("Unable_to_show_report", resourceCulture); } }
        public static string Unmark_selected { get { return ResourceManager.GetString("Unmark_selected", resourceCulture); } }
        public static string Unsaved_changes { get { return ResourceManager.GetString("Unsaved_changes", resourceCulture); } }
        public static string Updating_Image_relationship_mappings___ { get { return ResourceManager.GetString("Updating_Image_relationship_mappings___", resourceCulture); } }
        public static string UserFacade_LoginUser_Database_upgrade_needed_ { get { return ResourceManager.GetString("UserFacade_LoginUser_Database_upgrade_needed_", resourceCulture); } }
        public static string UserFacade_LoginUser_Error_attempting_login { get { return ResourceManager.GetString("UserFacade_LoginUser_Error_attempting_login", resourceCulture); } }
        public static string UserFacade_LoginUser_Failed_to_connect_to_the_license_server { get { return ResourceManager.GetString("UserFacade_LoginUser_Failed_to_connect_to_the_license_server", resourceCulture); } }
        public static string UserFacade_LoginUser_Failed_to_connect_to_the_web_site { get { return ResourceManager.GetString("UserFacade_LoginUser_Failed_to_connect_to_the_web_site", resourceCulture); } }
        public static string UserFacade_LoginUser_Invalid_username_or_password { get { return ResourceManager.GetString("UserFacade_LoginUser_Invalid_username_or_password", resourceCulture); } }
        public static string UserFacade_LoginUser_The_database_is_not_compatible_with_the_current_code_ { get { return ResourceManager.GetString("UserFacade_LoginUser_The_database_is_not_compatible_with_the_current_code_", resourceCulture); } }
        public static string UserFacade_LoginUser_The_user_you_are_attempting_to_log_on_already_appears_to_be_logged_in___If_you_continue_the_current_user_will_be_logged_off { get { return ResourceManager.GetString("UserFacade_LoginUser_The_user_you_are_attempting_to_log_on_already_appears_to_be_logged_in___If_you_continue_the_current_user_will_be_logged_off", resourceCulture); } }
        public static string UserFacade_LoginUser_User_already_logged_in { get { return ResourceManager.GetString("UserFacade_LoginUser_User_already_logged_in", resourceCulture); } }
        public static string UserFacade_LoginUser_Warning { get { return ResourceManager.GetString("UserFacade_LoginUser_Warning", resourceCulture); } }
        public static string UserFacade_LoginUser_Website_Base_URL_is___0__ { get { return ResourceManager.GetString("UserFacade_LoginUser_Website_Base_URL_is___0__", resourceCulture); } }
        public static string UserFacade_LoginUser_Your_database_is_not_compatible_with_the_current_version_of_the_software__Please_upgrade_your_database_ { get { return ResourceManager.GetString("UserFacade_LoginUser_Your_database_is_not_compatible_with_the_current_version_of_the_software__Please_upgrade_your_database_", resourceCulture); } }
        public static string Username { get { return ResourceManager.GetString("Username", resourceCulture); } }
        public static string Username_cannot_be_null_or_an_empty_string { get { return ResourceManager.GetString("Username_cannot_be_null_or_an_empty_string", resourceCulture); } }
        public static string Web_Application_Import { get { return ResourceManager.GetString("Web_Application_Import", resourceCulture); } }
        public static string WebServiceFactory_InitWebServiceUrl_BriveTor_has_not_been_configured__Please_run_the_LanroNia_Configuration_Wizard_to_configure_your_LanroNia_installation_ { get { return ResourceManager.GetString("WebServiceFactory_InitWebServiceUrl_BriveTor_has_not_been_configured__Please_run_the_LanroNia_Configuration_Wizard_to_configure_your_LanroNia_installation_", resourceCulture); } }
        public static string You_cannot_delete_this_target_platform { get { return ResourceManager.GetString("You_cannot_delete_this_target_platform", resourceCulture); } }
        public static string You_do_not_have_any_applications_selected_ { get { return ResourceManager.GetString("You_do_not_have_any_applications_selected_", resourceCulture); } }
        public static string You_must_select_some_analyzed_applications_to_continue { get { return ResourceManager.GetString("You_must_select_some_analyzed_applications_to_continue", resourceCulture); } }
        public static string You_must_select_some_applications_to_continue { get { return ResourceManager.GetString("You_must_select_some_applications_to_continue", resourceCulture); } }
        public static string You_must_select_some_modules_to_continue { get { return ResourceManager.GetString("You_must_select_some_modules_to_continue", resourceCulture); } }
    }
}
