-- The tables of the entity layer (022): one a class, its columns the [SqlField] properties with the types and
-- sizes its BindParams binds, the first of them (the entity's key_id) the identity key.

IF OBJECT_ID(N'[dbo].[acl_directory]', N'U') IS NULL
CREATE TABLE [dbo].[acl_directory]
(
    [directory_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [session_id] INT NULL,
    [path] NVARCHAR(500) NULL,
    [pre_sddl_id] BIGINT NULL,
    [post_sddl_id] BIGINT NULL,
    [pre_is_parent] BIT NULL,
    [error] BIT NULL,
    CONSTRAINT [PK_acl_directory] PRIMARY KEY ([directory_id])
)
GO

IF OBJECT_ID(N'[dbo].[acl_file]', N'U') IS NULL
CREATE TABLE [dbo].[acl_file]
(
    [file_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [session_id] INT NULL,
    [path] NVARCHAR(500) NULL,
    [pre_sddl_id] BIGINT NULL,
    [post_sddl_id] BIGINT NULL,
    [pre_is_parent] BIT NULL,
    [error] BIT NULL,
    CONSTRAINT [PK_acl_file] PRIMARY KEY ([file_id])
)
GO

IF OBJECT_ID(N'[dbo].[acl_regkey]', N'U') IS NULL
CREATE TABLE [dbo].[acl_regkey]
(
    [regkey_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [session_id] INT NULL,
    [path] NVARCHAR(500) NULL,
    [pre_sddl_id] BIGINT NULL,
    [post_sddl_id] BIGINT NULL,
    [pre_is_parent] BIT NULL,
    [error] BIT NULL,
    CONSTRAINT [PK_acl_regkey] PRIMARY KEY ([regkey_id])
)
GO

IF OBJECT_ID(N'[dbo].[acl_sddl]', N'U') IS NULL
CREATE TABLE [dbo].[acl_sddl]
(
    [sddl_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [sid_key] NVARCHAR(500) NULL,
    [sddl] NVARCHAR(3000) NULL,
    CONSTRAINT [PK_acl_sddl] PRIMARY KEY ([sddl_id])
)
GO

IF OBJECT_ID(N'[dbo].[acl_session]', N'U') IS NULL
CREATE TABLE [dbo].[acl_session]
(
    [session_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [description] NVARCHAR(512) NULL,
    [start] DATETIME NULL,
    [end] DATETIME NULL,
    CONSTRAINT [PK_acl_session] PRIMARY KEY ([session_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_action]', N'U') IS NULL
CREATE TABLE [dbo].[act_action]
(
    [action_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(64) NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    [action_complexity_id] INT NULL,
    [rag] INT NULL,
    [is_system] BIT NULL,
    CONSTRAINT [PK_act_action] PRIMARY KEY ([action_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_action_complexity]', N'U') IS NULL
CREATE TABLE [dbo].[act_action_complexity]
(
    [action_complexity_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(64) NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_act_action_complexity] PRIMARY KEY ([action_complexity_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_action_complexity_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[act_action_complexity_globalization]
(
    [action_complexity_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [action_complexity_id] INT NULL,
    [locale] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    [identifier] NVARCHAR(64) NULL,
    CONSTRAINT [PK_act_action_complexity_globalization] PRIMARY KEY ([action_complexity_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_action_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[act_action_globalization]
(
    [action_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [action_id] INT NULL,
    [locale] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    [identifier] NVARCHAR(64) NULL,
    CONSTRAINT [PK_act_action_globalization] PRIMARY KEY ([action_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_choice]', N'U') IS NULL
CREATE TABLE [dbo].[act_choice]
(
    [choice_id] INT IDENTITY(1, 1) NOT NULL,
    [sub_action_id] INT NULL,
    [rule_id] INT NULL,
    [is_system] BIT NULL,
    CONSTRAINT [PK_act_choice] PRIMARY KEY ([choice_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_sub_action]', N'U') IS NULL
CREATE TABLE [dbo].[act_sub_action]
(
    [sub_action_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(64) NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    [action_id] INT NULL,
    [is_system] BIT NULL,
    [cost] INT NULL,
    CONSTRAINT [PK_act_sub_action] PRIMARY KEY ([sub_action_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_sub_action_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[act_sub_action_globalization]
(
    [sub_action_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [sub_action_id] INT NULL,
    [locale] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(1024) NULL,
    [identifier] NVARCHAR(64) NULL,
    CONSTRAINT [PK_act_sub_action_globalization] PRIMARY KEY ([sub_action_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_suggestion]', N'U') IS NULL
CREATE TABLE [dbo].[act_suggestion]
(
    [suggestion_id] INT IDENTITY(1, 1) NOT NULL,
    [sub_action_id] INT NULL,
    [rule_module_id] INT NULL,
    [rule_group_id] INT NULL,
    [rule_id] INT NULL,
    [is_system] BIT NULL,
    CONSTRAINT [PK_act_suggestion] PRIMARY KEY ([suggestion_id])
)
GO

IF OBJECT_ID(N'[dbo].[act_visibility]', N'U') IS NULL
CREATE TABLE [dbo].[act_visibility]
(
    [visibility_id] INT IDENTITY(1, 1) NOT NULL,
    [action_id] INT NULL,
    [rule_module_id] INT NULL,
    [is_system] BIT NULL,
    [invisible] BIT NULL,
    CONSTRAINT [PK_act_visibility] PRIMARY KEY ([visibility_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_call]', N'U') IS NULL
CREATE TABLE [dbo].[api_call]
(
    [call_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [process_id] BIGINT NULL,
    [from_module_id] BIGINT NULL,
    [to_module_id] BIGINT NULL,
    [function_id] INT NULL,
    [at] DATETIME NULL,
    [type_id] INT NULL,
    [return_id] BIGINT NULL,
    CONSTRAINT [PK_api_call] PRIMARY KEY ([call_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_module]', N'U') IS NULL
CREATE TABLE [dbo].[api_module]
(
    [module_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [process_id] BIGINT NULL,
    [fileinfo_id] INT NULL,
    [filepath] NVARCHAR(512) NULL,
    [host] BIT NULL,
    CONSTRAINT [PK_api_module] PRIMARY KEY ([module_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_name]', N'U') IS NULL
CREATE TABLE [dbo].[api_name]
(
    [name_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_api_name] PRIMARY KEY ([name_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_parameter]', N'U') IS NULL
CREATE TABLE [dbo].[api_parameter]
(
    [parameter_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [call_id] BIGINT NULL,
    [order] TINYINT NULL,
    [parameter_type_id] INT NULL,
    [name_id] INT NULL,
    [value_id] BIGINT NULL,
    CONSTRAINT [PK_api_parameter] PRIMARY KEY ([parameter_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_process]', N'U') IS NULL
CREATE TABLE [dbo].[api_process]
(
    [process_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [session_id] INT NULL,
    [start] DATETIME NULL,
    [end] DATETIME NULL,
    [pid] INT NULL,
    [parent_id] BIGINT NULL,
    CONSTRAINT [PK_api_process] PRIMARY KEY ([process_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_session]', N'U') IS NULL
CREATE TABLE [dbo].[api_session]
(
    [session_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [description] NVARCHAR(512) NULL,
    [start] DATETIME NULL,
    [end] DATETIME NULL,
    CONSTRAINT [PK_api_session] PRIMARY KEY ([session_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_type]', N'U') IS NULL
CREATE TABLE [dbo].[api_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_api_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[api_value]', N'U') IS NULL
CREATE TABLE [dbo].[api_value]
(
    [value_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [value] VARBINARY(4000) NULL,
    [long_value] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_api_value] PRIMARY KEY ([value_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application]
(
    [application_id] INT IDENTITY(1, 1) NOT NULL,
    [product_name] NVARCHAR(512) NULL,
    [manufacturer] NVARCHAR(512) NULL,
    [version] NVARCHAR(512) NULL,
    [product_code] NVARCHAR(512) NULL,
    [upgrade_code] NVARCHAR(512) NULL,
    [package_code] NVARCHAR(512) NULL,
    [date_loaded] DATETIME NULL,
    [source] NVARCHAR(512) NULL,
    [source_is_signed] BIT NULL,
    [loaded_by] NVARCHAR(128) NULL,
    [import_error] NVARCHAR(MAX) NULL,
    [version_number] BIGINT NULL,
    [captured_by_snapshot] BIT NULL,
    [system_cached_msi] BIT NULL,
    [source_category_id] INT NULL,
    [original_src_file] NVARCHAR(512) NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_application] PRIMARY KEY ([application_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_data]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_data]
(
    [application_data_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [context] NVARCHAR(128) NULL,
    [source] NVARCHAR(512) NULL,
    [data] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_asm_application_data] PRIMARY KEY ([application_data_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_environment]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_environment]
(
    [application_environment_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [environment_id] INT NULL,
    [evaluated] DATETIME NULL,
    CONSTRAINT [PK_asm_application_environment] PRIMARY KEY ([application_environment_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_group]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_group]
(
    [application_group_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    [parent_id] INT NULL,
    [application_group_type_id] INT NULL,
    [primary_application_id] INT NULL,
    [product_name] NVARCHAR(1024) NULL,
    [manufacturer] NVARCHAR(1024) NULL,
    [version] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_asm_application_group] PRIMARY KEY ([application_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_group_application]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_group_application]
(
    [application_group_application_id] INT IDENTITY(1, 1) NOT NULL,
    [application_group_id] INT NULL,
    [sticky_application_id] INT NULL,
    CONSTRAINT [PK_asm_application_group_application] PRIMARY KEY ([application_group_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_group_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_group_type]
(
    [application_group_type_id] INT IDENTITY(1, 1) NOT NULL,
    [application_group_name] NVARCHAR(128) NULL,
    [application_group_desc] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_application_group_type] PRIMARY KEY ([application_group_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_group_user]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_group_user]
(
    [application_group_user_id] INT IDENTITY(1, 1) NOT NULL,
    [application_group_id] INT NULL,
    [user_id] INT NULL,
    CONSTRAINT [PK_asm_application_group_user] PRIMARY KEY ([application_group_user_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_link]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_link]
(
    [application_link_id] INT IDENTITY(1, 1) NOT NULL,
    [application_link_type_id] INT NULL,
    [lhs_application_id] INT NULL,
    [rhs_application_id] INT NULL,
    [rule_id] INT NULL,
    CONSTRAINT [PK_asm_application_link] PRIMARY KEY ([application_link_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_link_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_link_type]
(
    [application_link_type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_application_link_type] PRIMARY KEY ([application_link_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_middleware]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_middleware]
(
    [application_middleware_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [middleware_application_id] INT NULL,
    CONSTRAINT [PK_asm_application_middleware] PRIMARY KEY ([application_middleware_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_application_threshold_complexity]', N'U') IS NULL
CREATE TABLE [dbo].[asm_application_threshold_complexity]
(
    [application_complexity_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [threshold_id] INT NULL,
    [complexity_rag] INT NULL,
    CONSTRAINT [PK_asm_application_threshold_complexity] PRIMARY KEY ([application_complexity_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_clr_header]', N'U') IS NULL
CREATE TABLE [dbo].[asm_clr_header]
(
    [clr_header_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [major_runtime_version] SMALLINT NULL,
    [minor_runtime_version] SMALLINT NULL,
    [flags] INT NULL,
    [entry_point_token] INT NULL,
    [has_strong_name] BIT NULL,
    CONSTRAINT [PK_asm_clr_header] PRIMARY KEY ([clr_header_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_compatibility_application]', N'U') IS NULL
CREATE TABLE [dbo].[asm_compatibility_application]
(
    [compatibility_application_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [rule_module_id] INT NULL,
    [compatibility_status_id] INT NULL,
    CONSTRAINT [PK_asm_compatibility_application] PRIMARY KEY ([compatibility_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_compatibility_comment]', N'U') IS NULL
CREATE TABLE [dbo].[asm_compatibility_comment]
(
    [compatibility_comment_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [rule_module_id] INT NULL,
    [login] NVARCHAR(128) NULL,
    [created] DATETIME NULL,
    [comment] NVARCHAR(MAX) NULL,
    [rag] INT NULL,
    [value] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    [source_id] INT NULL,
    CONSTRAINT [PK_asm_compatibility_comment] PRIMARY KEY ([compatibility_comment_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_component_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_component_type]
(
    [component_type_id] INT IDENTITY(1, 1) NOT NULL,
    [component_type] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_component_type] PRIMARY KEY ([component_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_condition]', N'U') IS NULL
CREATE TABLE [dbo].[asm_condition]
(
    [condition_id] INT IDENTITY(1, 1) NOT NULL,
    [condition] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_asm_condition] PRIMARY KEY ([condition_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_crypto_cert]', N'U') IS NULL
CREATE TABLE [dbo].[asm_crypto_cert]
(
    [cert_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [issuer_display_string_id] BIGINT NULL,
    [subject_display_string_id] BIGINT NULL,
    [sha1_hash_string_id] BIGINT NULL,
    [serial_number_string_id] BIGINT NULL,
    CONSTRAINT [PK_asm_crypto_cert] PRIMARY KEY ([cert_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_crypto_pkcs7_signed_message]', N'U') IS NULL
CREATE TABLE [dbo].[asm_crypto_pkcs7_signed_message]
(
    [pkcs7_signed_message_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [program_name] NVARCHAR(MAX) NULL,
    [more_info_link] NVARCHAR(MAX) NULL,
    [publisher_link] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_crypto_pkcs7_signed_message] PRIMARY KEY ([pkcs7_signed_message_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_crypto_pkcs7_signed_msg_cert_chain]', N'U') IS NULL
CREATE TABLE [dbo].[asm_crypto_pkcs7_signed_msg_cert_chain]
(
    [pkcs7_signed_msg_cert_chain_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [pkcs7_signed_message_id] BIGINT NULL,
    [cert_index] INT NULL,
    [cert_id] BIGINT NULL,
    CONSTRAINT [PK_asm_crypto_pkcs7_signed_msg_cert_chain] PRIMARY KEY ([pkcs7_signed_msg_cert_chain_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_crypto_string]', N'U') IS NULL
CREATE TABLE [dbo].[asm_crypto_string]
(
    [string_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_crypto_string] PRIMARY KEY ([string_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_filedata]', N'U') IS NULL
CREATE TABLE [dbo].[asm_filedata]
(
    [filedata_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [binary] VARBINARY(8000) NULL,
    [large_binary] VARBINARY(MAX) NULL,
    [large_text] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_filedata] PRIMARY KEY ([filedata_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo]
(
    [fileinfo_id] INT IDENTITY(1, 1) NOT NULL,
    [filename] NVARCHAR(512) NULL,
    [size] BIGINT NULL,
    [error] BIT NULL,
    [pe_file] BIT NULL,
    [ne_file] BIT NULL,
    [hash] NVARCHAR(64) NULL,
    [created] BIGINT NULL,
    [modified] BIGINT NULL,
    [authenticode_signed] BIT NULL,
    [create_process_manifest] BIT NULL,
    [isolation_aware_manifest] BIT NULL,
    [isolation_aware_no_static_import_manifest] BIT NULL,
    [load_level] INT NULL,
    [mz_file] BIT NULL,
    CONSTRAINT [PK_asm_fileinfo] PRIMARY KEY ([fileinfo_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_dotnet]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_dotnet]
(
    [fileinfo_dotnet_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [from_gac] BIT NULL,
    [assembly] VARBINARY(8000) NULL,
    CONSTRAINT [PK_asm_fileinfo_dotnet] PRIMARY KEY ([fileinfo_dotnet_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_dotnet_config]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_dotnet_config]
(
    [fileinfo_dotnet_config_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [config_file] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_fileinfo_dotnet_config] PRIMARY KEY ([fileinfo_dotnet_config_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_dotnet_import]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_dotnet_import]
(
    [fileinfo_dotnet_import_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_import_function_id] INT NULL,
    [exact_spelling] BIT NULL,
    [char_set] INT NULL,
    [best_fit_mapping] BIT NULL,
    CONSTRAINT [PK_asm_fileinfo_dotnet_import] PRIMARY KEY ([fileinfo_dotnet_import_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_dotnet_reference]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_dotnet_reference]
(
    [fileinfo_dotnet_reference_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [fullname] NVARCHAR(1000) NULL,
    [version_compatibility] INT NULL,
    [cpu_architecture] INT NULL,
    CONSTRAINT [PK_asm_fileinfo_dotnet_reference] PRIMARY KEY ([fileinfo_dotnet_reference_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_export_function]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_export_function]
(
    [fileinfo_export_function_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [function_id] INT NULL,
    [ordinal] BIGINT NULL,
    CONSTRAINT [PK_asm_fileinfo_export_function] PRIMARY KEY ([fileinfo_export_function_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_function_condition]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_function_condition]
(
    [fileinfo_function_condition_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [function_id] INT NULL,
    [condition_id] INT NULL,
    CONSTRAINT [PK_asm_fileinfo_function_condition] PRIMARY KEY ([fileinfo_function_condition_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_function_condition_call]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_function_condition_call]
(
    [fileinfo_function_condition_call_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_function_condition_id] INT NULL,
    CONSTRAINT [PK_asm_fileinfo_function_condition_call] PRIMARY KEY ([fileinfo_function_condition_call_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_function_condition_call_parameter]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_function_condition_call_parameter]
(
    [fileinfo_function_condition_call_parameter_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_function_condition_call_id] INT NULL,
    [parameter_type_id] INT NULL,
    [value_string] NVARCHAR(512) NULL,
    [value_integer] BIGINT NULL,
    [index] INT NULL,
    CONSTRAINT [PK_asm_fileinfo_function_condition_call_parameter] PRIMARY KEY ([fileinfo_function_condition_call_parameter_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_import_function]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_import_function]
(
    [fileinfo_import_function_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [function_id] INT NULL,
    [ordinal] BIGINT NULL,
    [filename] NVARCHAR(256) NULL,
    CONSTRAINT [PK_asm_fileinfo_import_function] PRIMARY KEY ([fileinfo_import_function_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_manifest]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_manifest]
(
    [fileinfo_manifest_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [manifest_type_id] INT NULL,
    [manifest] NVARCHAR(MAX) NULL,
    [is_external] BIT NULL,
    CONSTRAINT [PK_asm_fileinfo_manifest] PRIMARY KEY ([fileinfo_manifest_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_property]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_property]
(
    [fileinfo_property_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [property_id] INT NULL,
    [value] NVARCHAR(4000) NULL,
    [large_value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_fileinfo_property] PRIMARY KEY ([fileinfo_property_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_version_numbers]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_version_numbers]
(
    [fileinfo_version_numbers_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [product_version] BIGINT NULL,
    [file_version] BIGINT NULL,
    [file_os] INT NULL,
    [file_type] INT NULL,
    [file_subtype] INT NULL,
    [file_date] BIGINT NULL,
    CONSTRAINT [PK_asm_fileinfo_version_numbers] PRIMARY KEY ([fileinfo_version_numbers_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_fileinfo_version_strings]', N'U') IS NULL
CREATE TABLE [dbo].[asm_fileinfo_version_strings]
(
    [fileinfo_version_strings_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [language_id] INT NULL,
    [comments] NVARCHAR(1024) NULL,
    [company_name] NVARCHAR(200) NULL,
    [file_description] NVARCHAR(200) NULL,
    [file_version] NVARCHAR(100) NULL,
    [internal_name] NVARCHAR(100) NULL,
    [legal_copyright] NVARCHAR(1025) NULL,
    [legal_trademarks] NVARCHAR(512) NULL,
    [ole_self_register] NVARCHAR(100) NULL,
    [original_filename] NVARCHAR(256) NULL,
    [private_build] NVARCHAR(50) NULL,
    [product_name] NVARCHAR(200) NULL,
    [product_version] NVARCHAR(100) NULL,
    [special_build] NVARCHAR(200) NULL,
    CONSTRAINT [PK_asm_fileinfo_version_strings] PRIMARY KEY ([fileinfo_version_strings_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_function]', N'U') IS NULL
CREATE TABLE [dbo].[asm_function]
(
    [function_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(200) NULL,
    CONSTRAINT [PK_asm_function] PRIMARY KEY ([function_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_globalisation_lookup]', N'U') IS NULL
CREATE TABLE [dbo].[asm_globalisation_lookup]
(
    [globalisation_lookup_id] INT IDENTITY(1, 1) NOT NULL,
    [type_id] INT NULL,
    [locale] NVARCHAR(10) NULL,
    [value] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_globalisation_lookup] PRIMARY KEY ([globalisation_lookup_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_globalisation_lookup_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_globalisation_lookup_type]
(
    [globalisation_lookup_type_id] INT IDENTITY(1, 1) NOT NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_globalisation_lookup_type] PRIMARY KEY ([globalisation_lookup_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_language]', N'U') IS NULL
CREATE TABLE [dbo].[asm_language]
(
    [language_id] INT IDENTITY(1, 1) NOT NULL,
    [language_code] INT NULL,
    [code_page] INT NULL,
    CONSTRAINT [PK_asm_language] PRIMARY KEY ([language_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_manifest_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_manifest_type]
(
    [manifest_type_id] INT IDENTITY(1, 1) NOT NULL,
    [manifest_type] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_manifest_type] PRIMARY KEY ([manifest_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_nt_header]', N'U') IS NULL
CREATE TABLE [dbo].[asm_nt_header]
(
    [nt_header_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [signature] INT NULL,
    [machine] SMALLINT NULL,
    [number_of_sections] SMALLINT NULL,
    [time_date_stamp] INT NULL,
    [pointer_to_symbol_table] INT NULL,
    [number_of_symbols] INT NULL,
    [size_of_optional_header] SMALLINT NULL,
    [characteristics] SMALLINT NULL,
    [magic] SMALLINT NULL,
    [major_linker_version] TINYINT NULL,
    [minor_linker_version] TINYINT NULL,
    [size_of_code] INT NULL,
    [size_of_initialized_data] INT NULL,
    [size_of_uninitialized_data] INT NULL,
    [address_of_entry_point] INT NULL,
    [base_of_code] INT NULL,
    [base_of_data] INT NULL,
    [image_base] BIGINT NULL,
    [section_alignment] INT NULL,
    [file_alignment] INT NULL,
    [major_operating_system_version] SMALLINT NULL,
    [minor_operating_system_version] SMALLINT NULL,
    [major_image_version] SMALLINT NULL,
    [minor_image_version] SMALLINT NULL,
    [major_subsystem_version] SMALLINT NULL,
    [minor_subsystem_version] SMALLINT NULL,
    [win32_version_value] INT NULL,
    [size_of_image] INT NULL,
    [size_of_headers] INT NULL,
    [checksum] INT NULL,
    [subsystem] SMALLINT NULL,
    [dll_characteristics] SMALLINT NULL,
    [size_of_stack_reserve] BIGINT NULL,
    [size_of_stack_commit] BIGINT NULL,
    [size_of_heap_reserve] BIGINT NULL,
    [size_of_heap_commit] BIGINT NULL,
    [loader_flags] INT NULL,
    [number_of_rva_and_sizes] INT NULL,
    CONSTRAINT [PK_asm_nt_header] PRIMARY KEY ([nt_header_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_office_filecode]', N'U') IS NULL
CREATE TABLE [dbo].[asm_office_filecode]
(
    [office_filecode_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [script_language_id] INT NULL,
    [component_name] NVARCHAR(128) NULL,
    [component_type_id] INT NULL,
    [code_text] NVARCHAR(3900) NULL,
    CONSTRAINT [PK_asm_office_filecode] PRIMARY KEY ([office_filecode_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_parameter_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_parameter_type]
(
    [parameter_type_id] INT IDENTITY(1, 1) NOT NULL,
    [parameter_type] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_parameter_type] PRIMARY KEY ([parameter_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_pe_header]', N'U') IS NULL
CREATE TABLE [dbo].[asm_pe_header]
(
    [pe_header_id] INT IDENTITY(1, 1) NOT NULL,
    [fileinfo_id] INT NULL,
    [machine] INT NULL,
    [characteristics] INT NULL,
    [timestamp] BIGINT NULL,
    [is64] BIT NULL,
    [subsystem] INT NULL,
    [dllcharacteristics] INT NULL,
    [major_operating] INT NULL,
    [minor_operating] INT NULL,
    [managed] INT NULL,
    CONSTRAINT [PK_asm_pe_header] PRIMARY KEY ([pe_header_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy]
(
    [policy_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(256) NULL,
    [policy_group_id] INT NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_policy] PRIMARY KEY ([policy_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_group]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_group]
(
    [policy_group_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(256) NULL,
    [description] NVARCHAR(512) NULL,
    [policy_group_type_id] INT NULL,
    CONSTRAINT [PK_asm_policy_group] PRIMARY KEY ([policy_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_group_type]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_group_type]
(
    [policy_group_type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(256) NULL,
    CONSTRAINT [PK_asm_policy_group_type] PRIMARY KEY ([policy_group_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_implementation]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_implementation]
(
    [policy_implementation_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_policy_implementation] PRIMARY KEY ([policy_implementation_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_rule]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_rule]
(
    [policy_rule_id] INT IDENTITY(1, 1) NOT NULL,
    [policy_id] INT NULL,
    [rule_group_identifier] NVARCHAR(128) NULL,
    [rule_identifier] NVARCHAR(128) NULL,
    [policy_implementation_id] INT NULL,
    [rule_rag] INT NULL,
    [complex_red] INT NULL,
    [complex_amber] INT NULL,
    CONSTRAINT [PK_asm_policy_rule] PRIMARY KEY ([policy_rule_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_rule_group]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_rule_group]
(
    [policy_rule_group_id] INT IDENTITY(1, 1) NOT NULL,
    [policy_id] INT NULL,
    [rule_group_identifier] NVARCHAR(128) NULL,
    [policy_implementation_id] INT NULL,
    CONSTRAINT [PK_asm_policy_rule_group] PRIMARY KEY ([policy_rule_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_policy_selection]', N'U') IS NULL
CREATE TABLE [dbo].[asm_policy_selection]
(
    [policy_selection_id] INT IDENTITY(1, 1) NOT NULL,
    [policy_group_id] INT NULL,
    [policy_id] INT NULL,
    CONSTRAINT [PK_asm_policy_selection] PRIMARY KEY ([policy_selection_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_processing]', N'U') IS NULL
CREATE TABLE [dbo].[asm_processing]
(
    [processing_id] INT IDENTITY(1, 1) NOT NULL,
    [user_login] NVARCHAR(128) NULL,
    [started] DATETIME NULL,
    [ended] DATETIME NULL,
    [successful] BIT NULL,
    [reason] NVARCHAR(MAX) NULL,
    [task_id] INT NULL,
    CONSTRAINT [PK_asm_processing] PRIMARY KEY ([processing_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_processing_application]', N'U') IS NULL
CREATE TABLE [dbo].[asm_processing_application]
(
    [processing_application_id] INT IDENTITY(1, 1) NOT NULL,
    [processing_id] INT NULL,
    [application_id] INT NULL,
    [reason] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_processing_application] PRIMARY KEY ([processing_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_processing_rule]', N'U') IS NULL
CREATE TABLE [dbo].[asm_processing_rule]
(
    [processing_rule_id] INT IDENTITY(1, 1) NOT NULL,
    [processing_id] INT NULL,
    [rule_id] INT NULL,
    [started] DATETIME NULL,
    [ended] DATETIME NULL,
    [success] BIT NULL,
    [reason] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_processing_rule] PRIMARY KEY ([processing_rule_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_property]', N'U') IS NULL
CREATE TABLE [dbo].[asm_property]
(
    [property_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(512) NULL,
    [type] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_property] PRIMARY KEY ([property_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_report_customisation]', N'U') IS NULL
CREATE TABLE [dbo].[asm_report_customisation]
(
    [report_customisation_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [rule_module_identifier] NVARCHAR(128) NULL,
    [rule_module_active] BIT NULL,
    CONSTRAINT [PK_asm_report_customisation] PRIMARY KEY ([report_customisation_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule]
(
    [rule_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_group_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [active] BIT NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    [manifestation] NVARCHAR(MAX) NULL,
    [remediation] NVARCHAR(MAX) NULL,
    [rag] INT NULL,
    [fixed_rag] INT NULL,
    [openquery] BIT NULL,
    [linked_identifier] NVARCHAR(128) NULL,
    [algorithm] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_rule] PRIMARY KEY ([rule_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_customisation]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_customisation]
(
    [rule_customisation_id] INT IDENTITY(1, 1) NOT NULL,
    [description] NVARCHAR(512) NULL,
    [rag] INT NULL,
    [hidden] BIT NULL,
    [report_customisation_id] INT NULL,
    [rule_identifier] NVARCHAR(128) NULL,
    [rule_active] BIT NULL,
    [original_rag] INT NULL,
    CONSTRAINT [PK_asm_rule_customisation] PRIMARY KEY ([rule_customisation_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_globalization]
(
    [rule_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_id] INT NULL,
    [locale] INT NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    [manifestation] NVARCHAR(MAX) NULL,
    [remediation] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_asm_rule_globalization] PRIMARY KEY ([rule_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_group]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_group]
(
    [rule_group_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_module_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [active] BIT NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    [openquery] BIT NULL,
    [linked_identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_rule_group] PRIMARY KEY ([rule_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_group_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_group_globalization]
(
    [rule_group_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_group_id] INT NULL,
    [locale] INT NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    CONSTRAINT [PK_asm_rule_group_globalization] PRIMARY KEY ([rule_group_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_module]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_module]
(
    [rule_module_id] INT IDENTITY(1, 1) NOT NULL,
    [guid] UNIQUEIDENTIFIER NULL,
    [identifier] NVARCHAR(128) NULL,
    [licensekey] VARBINARY(512) NULL,
    [version_major] INT NULL,
    [version_minor] INT NULL,
    [version_build] INT NULL,
    [version_revision] INT NULL,
    [active] BIT NULL,
    [release_notes] NVARCHAR(MAX) NULL,
    [startdate] DATETIME NULL,
    [expiry] DATETIME NULL,
    [company] NVARCHAR(128) NULL,
    [address] NVARCHAR(128) NULL,
    [install_id] NVARCHAR(128) NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    [product] NVARCHAR(128) NULL,
    [openquery] BIT NULL,
    [techpreview] BIT NULL,
    [stack] BIT NULL,
    CONSTRAINT [PK_asm_rule_module] PRIMARY KEY ([rule_module_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_module_globalization]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_module_globalization]
(
    [rule_module_globalization_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_module_id] INT NULL,
    [locale] INT NULL,
    [description] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(2000) NULL,
    [product] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_rule_module_globalization] PRIMARY KEY ([rule_module_globalization_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_module_setting]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_module_setting]
(
    [rule_module_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_module_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_asm_rule_module_setting] PRIMARY KEY ([rule_module_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_os_family]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_os_family]
(
    [rule_os_family_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_id] INT NULL,
    [family_id] INT NULL,
    [pre_os] BIT NULL,
    CONSTRAINT [PK_asm_rule_os_family] PRIMARY KEY ([rule_os_family_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_rule_version]', N'U') IS NULL
CREATE TABLE [dbo].[asm_rule_version]
(
    [rule_version_id] INT IDENTITY(1, 1) NOT NULL,
    [rule_id] INT NULL,
    [db_version_id] INT NULL,
    [major] INT NULL,
    [minor] INT NULL,
    [revision] INT NULL,
    [date] DATETIME NULL,
    [catagory] NVARCHAR(50) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_asm_rule_version] PRIMARY KEY ([rule_version_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_script_language]', N'U') IS NULL
CREATE TABLE [dbo].[asm_script_language]
(
    [script_language_id] INT IDENTITY(1, 1) NOT NULL,
    [script_language] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_script_language] PRIMARY KEY ([script_language_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_source_category]', N'U') IS NULL
CREATE TABLE [dbo].[asm_source_category]
(
    [source_category_id] INT IDENTITY(1, 1) NOT NULL,
    [source_category] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_source_category] PRIMARY KEY ([source_category_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_sticky_application]', N'U') IS NULL
CREATE TABLE [dbo].[asm_sticky_application]
(
    [sticky_application_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [load_count] INT NULL,
    [sticky_application_state_id] INT NULL,
    CONSTRAINT [PK_asm_sticky_application] PRIMARY KEY ([sticky_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_sticky_application_rule_module]', N'U') IS NULL
CREATE TABLE [dbo].[asm_sticky_application_rule_module]
(
    [sticky_application_rule_module_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [rule_module_id] INT NULL,
    [sticky_application_state_id] INT NULL,
    [sticky_application_state_details] NVARCHAR(255) NULL,
    CONSTRAINT [PK_asm_sticky_application_rule_module] PRIMARY KEY ([sticky_application_rule_module_id])
)
GO

IF OBJECT_ID(N'[dbo].[asm_sticky_application_state]', N'U') IS NULL
CREATE TABLE [dbo].[asm_sticky_application_state]
(
    [sticky_application_state_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_state] NVARCHAR(128) NULL,
    CONSTRAINT [PK_asm_sticky_application_state] PRIMARY KEY ([sticky_application_state_id])
)
GO

IF OBJECT_ID(N'[dbo].[atr_application_attribute]', N'U') IS NULL
CREATE TABLE [dbo].[atr_application_attribute]
(
    [application_attribute_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [attribute_id] INT NULL,
    [module_id] INT NULL,
    [text_value] NVARCHAR(MAX) NULL,
    [float_value] FLOAT NULL,
    [date_value] DATETIME NULL,
    [boolean_value] BIT NULL,
    [pick_value_id] INT NULL,
    [rag_value] INT NULL,
    CONSTRAINT [PK_atr_application_attribute] PRIMARY KEY ([application_attribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[atr_attribute]', N'U') IS NULL
CREATE TABLE [dbo].[atr_attribute]
(
    [attribute_id] INT IDENTITY(1, 1) NOT NULL,
    [unique_identifier] NVARCHAR(50) NULL,
    [name] NVARCHAR(50) NULL,
    [data_type] NVARCHAR(50) NULL,
    [module_dependant] BIT NULL,
    [locked] BIT NULL,
    [show_in_applist] BIT NULL,
    [show_in_overview] BIT NULL,
    [show_in_issues_action] BIT NULL,
    [show_in_remediation] BIT NULL,
    [order] INT NULL,
    [is_system] BIT NULL,
    CONSTRAINT [PK_atr_attribute] PRIMARY KEY ([attribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[atr_attribute_pick_list]', N'U') IS NULL
CREATE TABLE [dbo].[atr_attribute_pick_list]
(
    [attribute_pick_list_id] INT IDENTITY(1, 1) NOT NULL,
    [attribute_id] INT NULL,
    [pick_list_id] INT NULL,
    CONSTRAINT [PK_atr_attribute_pick_list] PRIMARY KEY ([attribute_pick_list_id])
)
GO

IF OBJECT_ID(N'[dbo].[atr_pick_list]', N'U') IS NULL
CREATE TABLE [dbo].[atr_pick_list]
(
    [pick_list_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(40) NULL,
    [description] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_atr_pick_list] PRIMARY KEY ([pick_list_id])
)
GO

IF OBJECT_ID(N'[dbo].[atr_pick_value]', N'U') IS NULL
CREATE TABLE [dbo].[atr_pick_value]
(
    [pick_value_id] INT IDENTITY(1, 1) NOT NULL,
    [pick_list_id] INT NULL,
    [value] NVARCHAR(40) NULL,
    [order] INT NULL,
    CONSTRAINT [PK_atr_pick_value] PRIMARY KEY ([pick_value_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_attribute]', N'U') IS NULL
CREATE TABLE [dbo].[att_attribute]
(
    [att_attribute_id] INT IDENTITY(1, 1) NOT NULL,
    [att_type_id] INT NULL,
    [att_name_id] INT NULL,
    [att_datum_id] INT NULL,
    [att_culture_id] INT NULL,
    [att_parent_attribute_id] INT NULL,
    [is_system] BIT NULL,
    [is_active] BIT NULL,
    [identifier] NVARCHAR(128) NULL,
    [description_id] INT NULL,
    [short_identifier] NVARCHAR(128) NULL,
    [is_modified] BIT NULL,
    CONSTRAINT [PK_att_attribute] PRIMARY KEY ([att_attribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_culture]', N'U') IS NULL
CREATE TABLE [dbo].[att_culture]
(
    [att_culture_id] INT IDENTITY(1, 1) NOT NULL,
    [culture_name] NVARCHAR(50) NULL,
    CONSTRAINT [PK_att_culture] PRIMARY KEY ([att_culture_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_datum]', N'U') IS NULL
CREATE TABLE [dbo].[att_datum]
(
    [att_datum_id] INT IDENTITY(1, 1) NOT NULL,
    [hash] INT NULL,
    [datum] VARBINARY(8000) NULL,
    [code] TINYINT NULL,
    CONSTRAINT [PK_att_datum] PRIMARY KEY ([att_datum_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_description]', N'U') IS NULL
CREATE TABLE [dbo].[att_description]
(
    [description_id] INT IDENTITY(1, 1) NOT NULL,
    [description] NVARCHAR(128) NULL,
    CONSTRAINT [PK_att_description] PRIMARY KEY ([description_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_entity_attribute]', N'U') IS NULL
CREATE TABLE [dbo].[att_entity_attribute]
(
    [att_entity_attribute_id] INT IDENTITY(1, 1) NOT NULL,
    [system_entity_id] INT NULL,
    [att_attribute_id] INT NULL,
    [att_entity_type_id] INT NULL,
    [is_active] BIT NULL,
    [is_system] BIT NULL,
    CONSTRAINT [PK_att_entity_attribute] PRIMARY KEY ([att_entity_attribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_entity_type]', N'U') IS NULL
CREATE TABLE [dbo].[att_entity_type]
(
    [att_entity_type_id] INT IDENTITY(1, 1) NOT NULL,
    [type_name] NVARCHAR(50) NULL,
    [description] NVARCHAR(1032) NULL,
    CONSTRAINT [PK_att_entity_type] PRIMARY KEY ([att_entity_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_name]', N'U') IS NULL
CREATE TABLE [dbo].[att_name]
(
    [att_name_id] INT IDENTITY(1, 1) NOT NULL,
    [attribute_name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_att_name] PRIMARY KEY ([att_name_id])
)
GO

IF OBJECT_ID(N'[dbo].[att_type]', N'U') IS NULL
CREATE TABLE [dbo].[att_type]
(
    [att_type_id] INT IDENTITY(1, 1) NOT NULL,
    [type_name] NVARCHAR(50) NULL,
    CONSTRAINT [PK_att_type] PRIMARY KEY ([att_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_column]', N'U') IS NULL
CREATE TABLE [dbo].[data_column]
(
    [column_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(100) NULL,
    CONSTRAINT [PK_data_column] PRIMARY KEY ([column_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_column_mapping]', N'U') IS NULL
CREATE TABLE [dbo].[data_column_mapping]
(
    [column_mapping_id] INT IDENTITY(1, 1) NOT NULL,
    [column_id] INT NULL,
    [precedence] SMALLINT NULL,
    [case_insensitive] BIT NULL,
    [whitespace_insensitive] BIT NULL,
    [match_col_id] INT NULL,
    [source_id] INT NULL,
    CONSTRAINT [PK_data_column_mapping] PRIMARY KEY ([column_mapping_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_data]', N'U') IS NULL
CREATE TABLE [dbo].[data_data]
(
    [data_id] INT IDENTITY(1, 1) NOT NULL,
    [datum] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_data_data] PRIMARY KEY ([data_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_match_col]', N'U') IS NULL
CREATE TABLE [dbo].[data_match_col]
(
    [match_col_id] INT IDENTITY(1, 1) NOT NULL,
    [type] NVARCHAR(50) NULL,
    [user_description] NVARCHAR(4000) NULL,
    [target_value] NVARCHAR(50) NULL,
    [target_column] NVARCHAR(100) NULL,
    [target_type] NVARCHAR(20) NULL,
    [return_type] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_data_match_col] PRIMARY KEY ([match_col_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_product_settings]', N'U') IS NULL
CREATE TABLE [dbo].[data_product_settings]
(
    [product_settings_id] INT IDENTITY(1, 1) NOT NULL,
    [setting_id] INT NULL,
    [source_id] INT NULL,
    [source_trust_id] INT NULL,
    [column_mapping_id] INT NULL,
    [description] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_data_product_settings] PRIMARY KEY ([product_settings_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_row]', N'U') IS NULL
CREATE TABLE [dbo].[data_row]
(
    [row_id] INT IDENTITY(1, 1) NOT NULL,
    [row] INT NULL,
    CONSTRAINT [PK_data_row] PRIMARY KEY ([row_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_source]', N'U') IS NULL
CREATE TABLE [dbo].[data_source]
(
    [source_id] INT IDENTITY(1, 1) NOT NULL,
    [source_type_id] INT NULL,
    [name] NVARCHAR(200) NULL,
    [source] NVARCHAR(200) NULL,
    [publisher] NVARCHAR(200) NULL,
    [source_trust_id] INT NULL,
    [source_date] DATETIME NULL,
    CONSTRAINT [PK_data_source] PRIMARY KEY ([source_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_source_row_column_data]', N'U') IS NULL
CREATE TABLE [dbo].[data_source_row_column_data]
(
    [source_row_column_data] INT IDENTITY(1, 1) NOT NULL,
    [source_id] INT NULL,
    [column_id] INT NULL,
    [row_id] INT NULL,
    [data_id] INT NULL,
    [tag] INT NULL,
    CONSTRAINT [PK_data_source_row_column_data] PRIMARY KEY ([source_row_column_data])
)
GO

IF OBJECT_ID(N'[dbo].[data_source_rule_modules_mapping]', N'U') IS NULL
CREATE TABLE [dbo].[data_source_rule_modules_mapping]
(
    [source_rule_modules_mapping_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    [source_id] INT NULL,
    CONSTRAINT [PK_data_source_rule_modules_mapping] PRIMARY KEY ([source_rule_modules_mapping_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_source_trust]', N'U') IS NULL
CREATE TABLE [dbo].[data_source_trust]
(
    [source_trust_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(50) NULL,
    CONSTRAINT [PK_data_source_trust] PRIMARY KEY ([source_trust_id])
)
GO

IF OBJECT_ID(N'[dbo].[data_source_type]', N'U') IS NULL
CREATE TABLE [dbo].[data_source_type]
(
    [source_type_id] INT IDENTITY(1, 1) NOT NULL,
    [type] NVARCHAR(50) NULL,
    CONSTRAINT [PK_data_source_type] PRIMARY KEY ([source_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[db_audit_action]', N'U') IS NULL
CREATE TABLE [dbo].[db_audit_action]
(
    [audit_action_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_db_audit_action] PRIMARY KEY ([audit_action_id])
)
GO

IF OBJECT_ID(N'[dbo].[db_audit_area]', N'U') IS NULL
CREATE TABLE [dbo].[db_audit_area]
(
    [audit_area_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_db_audit_area] PRIMARY KEY ([audit_area_id])
)
GO

IF OBJECT_ID(N'[dbo].[db_audit_trail]', N'U') IS NULL
CREATE TABLE [dbo].[db_audit_trail]
(
    [audit_id] INT IDENTITY(1, 1) NOT NULL,
    [audit_action_id] INT NULL,
    [audit_area_id] INT NULL,
    [product_name] INT NULL,
    [login] NVARCHAR(128) NULL,
    [ip_address] NVARCHAR(15) NULL,
    [date] DATETIME NULL,
    [associated_id] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    [success] BIT NULL,
    CONSTRAINT [PK_db_audit_trail] PRIMARY KEY ([audit_id])
)
GO

IF OBJECT_ID(N'[dbo].[db_maintenance]', N'U') IS NULL
CREATE TABLE [dbo].[db_maintenance]
(
    [maintenance_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(50) NULL,
    [start] DATETIME NULL,
    [end] DATETIME NULL,
    [result] NVARCHAR(1000) NULL,
    [failed] BIT NULL,
    CONSTRAINT [PK_db_maintenance] PRIMARY KEY ([maintenance_id])
)
GO

IF OBJECT_ID(N'[dbo].[db_version]', N'U') IS NULL
CREATE TABLE [dbo].[db_version]
(
    [version_id] INT IDENTITY(1, 1) NOT NULL,
    [installed_date] DATETIME NULL,
    [major] INT NULL,
    [minor] INT NULL,
    [build] INT NULL,
    [revision] INT NULL,
    [release_notes] NVARCHAR(MAX) NULL,
    [upgrade_date] DATETIME NULL,
    CONSTRAINT [PK_db_version] PRIMARY KEY ([version_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_delta]', N'U') IS NULL
CREATE TABLE [dbo].[dep_delta]
(
    [delta_id] INT IDENTITY(1, 1) NOT NULL,
    [pre_image_id] INT NULL,
    [post_image_id] INT NULL,
    [delta_date] DATETIME NULL,
    CONSTRAINT [PK_dep_delta] PRIMARY KEY ([delta_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_delta_directory_filename]', N'U') IS NULL
CREATE TABLE [dbo].[dep_delta_directory_filename]
(
    [delta_directory_filename_id] INT IDENTITY(1, 1) NOT NULL,
    [delta_id] INT NULL,
    [directory_id] INT NULL,
    [filename_id] INT NULL,
    [version] NVARCHAR(512) NULL,
    [version_number] BIGINT NULL,
    [md5] NVARCHAR(64) NULL,
    CONSTRAINT [PK_dep_delta_directory_filename] PRIMARY KEY ([delta_directory_filename_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_delta_directory_filename_function]', N'U') IS NULL
CREATE TABLE [dbo].[dep_delta_directory_filename_function]
(
    [delta_directory_filename_function_id] INT IDENTITY(1, 1) NOT NULL,
    [delta_directory_filename_id] INT NULL,
    [function_id] INT NULL,
    CONSTRAINT [PK_dep_delta_directory_filename_function] PRIMARY KEY ([delta_directory_filename_function_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_delta_family]', N'U') IS NULL
CREATE TABLE [dbo].[dep_delta_family]
(
    [family_id] INT IDENTITY(1, 1) NOT NULL,
    [pre_os_id] INT NULL,
    [post_os_id] INT NULL,
    CONSTRAINT [PK_dep_delta_family] PRIMARY KEY ([family_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_directory]', N'U') IS NULL
CREATE TABLE [dbo].[dep_directory]
(
    [directory_id] INT IDENTITY(1, 1) NOT NULL,
    [directory] NVARCHAR(512) NULL,
    CONSTRAINT [PK_dep_directory] PRIMARY KEY ([directory_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_filename]', N'U') IS NULL
CREATE TABLE [dbo].[dep_filename]
(
    [filename_id] INT IDENTITY(1, 1) NOT NULL,
    [filename] NVARCHAR(512) NULL,
    CONSTRAINT [PK_dep_filename] PRIMARY KEY ([filename_id])
)
GO

IF OBJECT_ID(N'[dbo].[dep_function]', N'U') IS NULL
CREATE TABLE [dbo].[dep_function]
(
    [function_id] INT IDENTITY(1, 1) NOT NULL,
    [function] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_dep_function] PRIMARY KEY ([function_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment]
(
    [environment_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    [is_abstract] BIT NULL,
    [environment_changed] DATETIME NULL,
    [components_processed] DATETIME NULL,
    CONSTRAINT [PK_env_environment] PRIMARY KEY ([environment_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_hierarchy]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_hierarchy]
(
    [environment_hierarchy_id] INT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [parent_environment_id] INT NULL,
    CONSTRAINT [PK_env_environment_hierarchy] PRIMARY KEY ([environment_hierarchy_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_install_component]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_install_component]
(
    [environment_install_component_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [component_id] INT NULL,
    [app_tid] INT NULL,
    CONSTRAINT [PK_env_environment_install_component] PRIMARY KEY ([environment_install_component_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_install_feature]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_install_feature]
(
    [environment_install_feature_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [feature_id] INT NULL,
    [app_tid] INT NULL,
    CONSTRAINT [PK_env_environment_install_feature] PRIMARY KEY ([environment_install_feature_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_install_file]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_install_file]
(
    [environment_install_file_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [file_id] INT NULL,
    [fileinfo_id] INT NULL,
    [app_tid] INT NULL,
    CONSTRAINT [PK_env_environment_install_file] PRIMARY KEY ([environment_install_file_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_install_registry]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_install_registry]
(
    [environment_install_registry_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [registry_id] INT NULL,
    [app_tid] INT NULL,
    CONSTRAINT [PK_env_environment_install_registry] PRIMARY KEY ([environment_install_registry_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_environment_property]', N'U') IS NULL
CREATE TABLE [dbo].[env_environment_property]
(
    [environment_property_id] INT IDENTITY(1, 1) NOT NULL,
    [environment_id] INT NULL,
    [property_id] INT NULL,
    [value] NVARCHAR(512) NULL,
    CONSTRAINT [PK_env_environment_property] PRIMARY KEY ([environment_property_id])
)
GO

IF OBJECT_ID(N'[dbo].[env_property]', N'U') IS NULL
CREATE TABLE [dbo].[env_property]
(
    [property_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_env_property] PRIMARY KEY ([property_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_file]', N'U') IS NULL
CREATE TABLE [dbo].[fin_file]
(
    [file_id] INT IDENTITY(1, 1) NOT NULL,
    [path] NVARCHAR(512) NULL,
    [size] BIGINT NULL,
    [hash] NVARCHAR(64) NULL,
    [internal_name] NVARCHAR(512) NULL,
    [timestamp] BIGINT NULL,
    [version] BIGINT NULL,
    CONSTRAINT [PK_fin_file] PRIMARY KEY ([file_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_fingerprint]', N'U') IS NULL
CREATE TABLE [dbo].[fin_fingerprint]
(
    [fingerprint_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [files] INT NULL,
    [regkeys] INT NULL,
    [application_id] INT NULL,
    [sticky_application_id] INT NULL,
    CONSTRAINT [PK_fin_fingerprint] PRIMARY KEY ([fingerprint_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_fingerprint_file]', N'U') IS NULL
CREATE TABLE [dbo].[fin_fingerprint_file]
(
    [fingerprint_file_id] INT IDENTITY(1, 1) NOT NULL,
    [fingerprint_id] INT NULL,
    [file_id] INT NULL,
    CONSTRAINT [PK_fin_fingerprint_file] PRIMARY KEY ([fingerprint_file_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_fingerprint_regkey]', N'U') IS NULL
CREATE TABLE [dbo].[fin_fingerprint_regkey]
(
    [fingerprint_regkey_id] INT IDENTITY(1, 1) NOT NULL,
    [fingerprint_id] INT NULL,
    [regkey_id] INT NULL,
    CONSTRAINT [PK_fin_fingerprint_regkey] PRIMARY KEY ([fingerprint_regkey_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_product]', N'U') IS NULL
CREATE TABLE [dbo].[fin_product]
(
    [product_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(512) NULL,
    [manufacturer] NVARCHAR(512) NULL,
    [language] INT NULL,
    [version] BIGINT NULL,
    [product_code] NVARCHAR(512) NULL,
    [package_code] NVARCHAR(512) NULL,
    [version_string] NVARCHAR(512) NULL,
    CONSTRAINT [PK_fin_product] PRIMARY KEY ([product_id])
)
GO

IF OBJECT_ID(N'[dbo].[fin_regkey]', N'U') IS NULL
CREATE TABLE [dbo].[fin_regkey]
(
    [regkey_id] INT IDENTITY(1, 1) NOT NULL,
    [path] NVARCHAR(512) NULL,
    [value] NVARCHAR(512) NULL,
    CONSTRAINT [PK_fin_regkey] PRIMARY KEY ([regkey_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_entity]', N'U') IS NULL
CREATE TABLE [dbo].[gen_entity]
(
    [entity_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [type_id] INT NULL,
    [source_id] INT NULL,
    CONSTRAINT [PK_gen_entity] PRIMARY KEY ([entity_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_entity_source]', N'U') IS NULL
CREATE TABLE [dbo].[gen_entity_source]
(
    [source_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    [instance] NVARCHAR(MAX) NULL,
    [version] NVARCHAR(50) NULL,
    CONSTRAINT [PK_gen_entity_source] PRIMARY KEY ([source_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_entity_type]', N'U') IS NULL
CREATE TABLE [dbo].[gen_entity_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_gen_entity_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_upload]', N'U') IS NULL
CREATE TABLE [dbo].[gen_upload]
(
    [upload_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [hash] VARBINARY(20) NULL,
    [description] NVARCHAR(MAX) NULL,
    [upload_start] DATETIME NULL,
    [upload_end] DATETIME NULL,
    [process_start] DATETIME NULL,
    [process_end] DATETIME NULL,
    CONSTRAINT [PK_gen_upload] PRIMARY KEY ([upload_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_upload_data]', N'U') IS NULL
CREATE TABLE [dbo].[gen_upload_data]
(
    [data_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [upload_id] BIGINT NULL,
    [data] VARBINARY(MAX) NULL,
    [offset] BIGINT NULL,
    [length] BIGINT NULL,
    CONSTRAINT [PK_gen_upload_data] PRIMARY KEY ([data_id])
)
GO

IF OBJECT_ID(N'[dbo].[layer_group]', N'U') IS NULL
CREATE TABLE [dbo].[layer_group]
(
    [group_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(1024) NULL,
    [description] NVARCHAR(2048) NULL,
    [layerset_id] INT NULL,
    CONSTRAINT [PK_layer_group] PRIMARY KEY ([group_id])
)
GO

IF OBJECT_ID(N'[dbo].[layer_layer]', N'U') IS NULL
CREATE TABLE [dbo].[layer_layer]
(
    [layer_id] INT IDENTITY(1, 1) NOT NULL,
    [group_id] INT NULL,
    [name] NVARCHAR(1024) NULL,
    [description] NVARCHAR(2048) NULL,
    CONSTRAINT [PK_layer_layer] PRIMARY KEY ([layer_id])
)
GO

IF OBJECT_ID(N'[dbo].[layer_layerset]', N'U') IS NULL
CREATE TABLE [dbo].[layer_layerset]
(
    [layerset_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(1024) NULL,
    [description] NVARCHAR(2048) NULL,
    CONSTRAINT [PK_layer_layerset] PRIMARY KEY ([layerset_id])
)
GO

IF OBJECT_ID(N'[dbo].[layer_layerset_group]', N'U') IS NULL
CREATE TABLE [dbo].[layer_layerset_group]
(
    [layerset_group_id] INT IDENTITY(1, 1) NOT NULL,
    [group_id] INT NULL,
    [layerset_id] INT NULL,
    CONSTRAINT [PK_layer_layerset_group] PRIMARY KEY ([layerset_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_computer]', N'U') IS NULL
CREATE TABLE [dbo].[moe_computer]
(
    [computer_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [creation_date] DATETIME NULL,
    [dns_name] NVARCHAR(MAX) NULL,
    [entity_id] BIGINT NULL,
    [name] NVARCHAR(MAX) NULL,
    [os_id] BIGINT NULL,
    [unique_name] NVARCHAR(MAX) NULL,
    [source_identifier] NVARCHAR(448) NULL,
    CONSTRAINT [PK_moe_computer] PRIMARY KEY ([computer_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_computer_group]', N'U') IS NULL
CREATE TABLE [dbo].[moe_computer_group]
(
    [computer_group_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [computer_id] BIGINT NULL,
    [group_id] BIGINT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_moe_computer_group] PRIMARY KEY ([computer_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_computer_installation]', N'U') IS NULL
CREATE TABLE [dbo].[moe_computer_installation]
(
    [computer_installation_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [computer_id] BIGINT NULL,
    [denied] BIT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    [status_id] BIGINT NULL,
    [installation_id] BIGINT NULL,
    CONSTRAINT [PK_moe_computer_installation] PRIMARY KEY ([computer_installation_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_computer_user]', N'U') IS NULL
CREATE TABLE [dbo].[moe_computer_user]
(
    [computer_user_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [computer_id] BIGINT NULL,
    [user_id] BIGINT NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_moe_computer_user] PRIMARY KEY ([computer_user_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_group]', N'U') IS NULL
CREATE TABLE [dbo].[moe_group]
(
    [group_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [creation_date] DATETIME NULL,
    [domain] NVARCHAR(MAX) NULL,
    [entity_id] BIGINT NULL,
    [name] NVARCHAR(MAX) NULL,
    [type_id] INT NULL,
    [unique_name] NVARCHAR(MAX) NULL,
    [source_identifier] NVARCHAR(448) NULL,
    CONSTRAINT [PK_moe_group] PRIMARY KEY ([group_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_group_application_group]', N'U') IS NULL
CREATE TABLE [dbo].[moe_group_application_group]
(
    [moe_group_application_group_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [moe_group_id] BIGINT NULL,
    [application_group_id] INT NULL,
    [direct] BIT NULL,
    CONSTRAINT [PK_moe_group_application_group] PRIMARY KEY ([moe_group_application_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_group_hierarchy]', N'U') IS NULL
CREATE TABLE [dbo].[moe_group_hierarchy]
(
    [group_hierarchy_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [group_id] BIGINT NULL,
    [member_group_id] BIGINT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_moe_group_hierarchy] PRIMARY KEY ([group_hierarchy_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_group_installation]', N'U') IS NULL
CREATE TABLE [dbo].[moe_group_installation]
(
    [group_package_installation_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [denied] BIT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    [installation_id] BIGINT NULL,
    [group_id] BIGINT NULL,
    CONSTRAINT [PK_moe_group_installation] PRIMARY KEY ([group_package_installation_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_group_type]', N'U') IS NULL
CREATE TABLE [dbo].[moe_group_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_moe_group_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_installation]', N'U') IS NULL
CREATE TABLE [dbo].[moe_installation]
(
    [installation_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [deploy_type] NVARCHAR(MAX) NULL,
    [entity_id] BIGINT NULL,
    [importable] BIT NULL,
    [name] NVARCHAR(MAX) NULL,
    [package_id] BIGINT NULL,
    [sticky_application_id] INT NULL,
    [command] NVARCHAR(MAX) NULL,
    [fingerprint_id] INT NULL,
    [flags] BIGINT NULL,
    [unique_name] NVARCHAR(MAX) NULL,
    [drive_letter] NVARCHAR(MAX) NULL,
    [target_users] INT NULL,
    [target_computers] INT NULL,
    [grouping_id] UNIQUEIDENTIFIER NULL,
    [rationalization_state] TINYINT NULL,
    CONSTRAINT [PK_moe_installation] PRIMARY KEY ([installation_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_installation_status]', N'U') IS NULL
CREATE TABLE [dbo].[moe_installation_status]
(
    [status_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [status] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_moe_installation_status] PRIMARY KEY ([status_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_os]', N'U') IS NULL
CREATE TABLE [dbo].[moe_os]
(
    [os_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [build_number] INT NULL,
    [csd_version] NVARCHAR(448) NULL,
    [major_version] INT NULL,
    [minor_version] INT NULL,
    [name] NVARCHAR(448) NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_moe_os] PRIMARY KEY ([os_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_package]', N'U') IS NULL
CREATE TABLE [dbo].[moe_package]
(
    [package_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [creation_date] DATETIME NULL,
    [entity_id] BIGINT NULL,
    [manufacturer] NVARCHAR(MAX) NULL,
    [name] NVARCHAR(MAX) NULL,
    [source_path] NVARCHAR(MAX) NULL,
    [version] NVARCHAR(MAX) NULL,
    [source_identifier] NVARCHAR(448) NULL,
    [modified] DATETIME NULL,
    [source_type] NVARCHAR(50) NULL,
    CONSTRAINT [PK_moe_package] PRIMARY KEY ([package_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_user]', N'U') IS NULL
CREATE TABLE [dbo].[moe_user]
(
    [user_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [creation_date] DATETIME NULL,
    [domain] NVARCHAR(MAX) NULL,
    [entity_id] BIGINT NULL,
    [name] NVARCHAR(MAX) NULL,
    [unique_name] NVARCHAR(MAX) NULL,
    [source_identifier] NVARCHAR(448) NULL,
    CONSTRAINT [PK_moe_user] PRIMARY KEY ([user_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_user_group]', N'U') IS NULL
CREATE TABLE [dbo].[moe_user_group]
(
    [user_group_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [user_id] BIGINT NULL,
    [group_id] BIGINT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_moe_user_group] PRIMARY KEY ([user_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[moe_user_installation]', N'U') IS NULL
CREATE TABLE [dbo].[moe_user_installation]
(
    [user_installation_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [denied] BIT NULL,
    [direct] BIT NULL,
    [entity_id] BIGINT NULL,
    [status_id] BIGINT NULL,
    [installation_id] BIGINT NULL,
    [user_id] BIGINT NULL,
    CONSTRAINT [PK_moe_user_installation] PRIMARY KEY ([user_installation_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi__validation]', N'U') IS NULL
CREATE TABLE [dbo].[msi__validation]
(
    [_validation_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [table] NVARCHAR(512) NULL,
    [column] NVARCHAR(512) NULL,
    [nullable] NVARCHAR(512) NULL,
    [minvalue] INT NULL,
    [maxvalue] INT NULL,
    [keytable] NVARCHAR(1024) NULL,
    [keycolumn] INT NULL,
    [category] NVARCHAR(512) NULL,
    [set] NVARCHAR(1024) NULL,
    [description] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi__validation] PRIMARY KEY ([_validation_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_actiontext]', N'U') IS NULL
CREATE TABLE [dbo].[msi_actiontext]
(
    [actiontext_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [description] NVARCHAR(MAX) NULL,
    [template] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_actiontext] PRIMARY KEY ([actiontext_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_adminexecutesequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_adminexecutesequence]
(
    [adminexecutesequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_adminexecutesequence] PRIMARY KEY ([adminexecutesequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_adminuisequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_adminuisequence]
(
    [adminuisequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_adminuisequence] PRIMARY KEY ([adminuisequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_advtexecutesequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_advtexecutesequence]
(
    [advtexecutesequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_advtexecutesequence] PRIMARY KEY ([advtexecutesequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_advtuisequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_advtuisequence]
(
    [advtuisequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(1024) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_advtuisequence] PRIMARY KEY ([advtuisequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_column]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_column]
(
    [column_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [data_type_id] INT NULL,
    [size_limit] INT NULL,
    [localizable] BIT NULL,
    [nullable] BIT NULL,
    [temporary] BIT NULL,
    CONSTRAINT [PK_msi_any_column] PRIMARY KEY ([column_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_data_type]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_data_type]
(
    [data_type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_msi_any_data_type] PRIMARY KEY ([data_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_row]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_row]
(
    [row_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [table_application_id] INT NULL,
    [row] BIGINT NULL,
    [column_id] INT NULL,
    [value_id] INT NULL,
    CONSTRAINT [PK_msi_any_row] PRIMARY KEY ([row_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_table]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_table]
(
    [table_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_msi_any_table] PRIMARY KEY ([table_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_table_application]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_table_application]
(
    [table_application_id] INT IDENTITY(1, 1) NOT NULL,
    [table_id] INT NULL,
    [application_id] INT NULL,
    CONSTRAINT [PK_msi_any_table_application] PRIMARY KEY ([table_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_table_column]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_table_column]
(
    [table_column_id] INT IDENTITY(1, 1) NOT NULL,
    [table_application_id] INT NULL,
    [column_id] INT NULL,
    [index] INT NULL,
    CONSTRAINT [PK_msi_any_table_column] PRIMARY KEY ([table_column_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_any_value]', N'U') IS NULL
CREATE TABLE [dbo].[msi_any_value]
(
    [value_id] INT IDENTITY(1, 1) NOT NULL,
    [value] NVARCHAR(4000) NULL,
    [huge_value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_any_value] PRIMARY KEY ([value_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_appid]', N'U') IS NULL
CREATE TABLE [dbo].[msi_appid]
(
    [appid_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [appid] NVARCHAR(512) NULL,
    [remoteservername] NVARCHAR(1024) NULL,
    [localservice] NVARCHAR(1024) NULL,
    [serviceparameters] NVARCHAR(1024) NULL,
    [dllsurrogate] NVARCHAR(1024) NULL,
    [activateatstorage] INT NULL,
    [runasinteractiveuser] INT NULL,
    CONSTRAINT [PK_msi_appid] PRIMARY KEY ([appid_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_appsearch]', N'U') IS NULL
CREATE TABLE [dbo].[msi_appsearch]
(
    [appsearch_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [signature_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_appsearch] PRIMARY KEY ([appsearch_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_bbcontrol]', N'U') IS NULL
CREATE TABLE [dbo].[msi_bbcontrol]
(
    [bbcontrol_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [billboard_] NVARCHAR(512) NULL,
    [bbcontrol] NVARCHAR(512) NULL,
    [type] NVARCHAR(512) NULL,
    [x] INT NULL,
    [y] INT NULL,
    [width] INT NULL,
    [height] INT NULL,
    [attributes] INT NULL,
    [text] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_bbcontrol] PRIMARY KEY ([bbcontrol_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_billboard]', N'U') IS NULL
CREATE TABLE [dbo].[msi_billboard]
(
    [billboard_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [billboard] NVARCHAR(512) NULL,
    [feature_] NVARCHAR(512) NULL,
    [action] NVARCHAR(512) NULL,
    [ordering] INT NULL,
    CONSTRAINT [PK_msi_billboard] PRIMARY KEY ([billboard_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_binary]', N'U') IS NULL
CREATE TABLE [dbo].[msi_binary]
(
    [binary_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [name] NVARCHAR(512) NULL,
    [data] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_msi_binary] PRIMARY KEY ([binary_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_bindimage]', N'U') IS NULL
CREATE TABLE [dbo].[msi_bindimage]
(
    [bindimage_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [path] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_bindimage] PRIMARY KEY ([bindimage_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_ccpsearch]', N'U') IS NULL
CREATE TABLE [dbo].[msi_ccpsearch]
(
    [ccpsearch_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_ccpsearch] PRIMARY KEY ([ccpsearch_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_checkbox]', N'U') IS NULL
CREATE TABLE [dbo].[msi_checkbox]
(
    [checkbox_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [value] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_checkbox] PRIMARY KEY ([checkbox_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_class]', N'U') IS NULL
CREATE TABLE [dbo].[msi_class]
(
    [class_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [clsid] NVARCHAR(512) NULL,
    [context] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [progid_default] NVARCHAR(1024) NULL,
    [description] NVARCHAR(1024) NULL,
    [appid_] NVARCHAR(512) NULL,
    [filetypemask] NVARCHAR(1024) NULL,
    [icon_] NVARCHAR(512) NULL,
    [iconindex] INT NULL,
    [definprochandler] NVARCHAR(512) NULL,
    [argument] NVARCHAR(1024) NULL,
    [feature_] NVARCHAR(512) NULL,
    [attributes] INT NULL,
    CONSTRAINT [PK_msi_class] PRIMARY KEY ([class_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_combobox]', N'U') IS NULL
CREATE TABLE [dbo].[msi_combobox]
(
    [combobox_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [order] INT NULL,
    [value] NVARCHAR(512) NULL,
    [text] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_combobox] PRIMARY KEY ([combobox_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_complocator]', N'U') IS NULL
CREATE TABLE [dbo].[msi_complocator]
(
    [complocator_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature_] NVARCHAR(512) NULL,
    [componentid] NVARCHAR(512) NULL,
    [type] INT NULL,
    CONSTRAINT [PK_msi_complocator] PRIMARY KEY ([complocator_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_complus]', N'U') IS NULL
CREATE TABLE [dbo].[msi_complus]
(
    [complus_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component_] NVARCHAR(512) NULL,
    [exptype] INT NULL,
    CONSTRAINT [PK_msi_complus] PRIMARY KEY ([complus_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_component]', N'U') IS NULL
CREATE TABLE [dbo].[msi_component]
(
    [component_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component] NVARCHAR(512) NULL,
    [componentid] NVARCHAR(512) NULL,
    [directory_] NVARCHAR(512) NULL,
    [attributes] INT NULL,
    [condition] NVARCHAR(4000) NULL,
    [keypath] NVARCHAR(512) NULL,
    [target_path] NVARCHAR(512) NULL,
    [key_path] NVARCHAR(512) NULL,
    [key_path_type_id] INT NULL,
    CONSTRAINT [PK_msi_component] PRIMARY KEY ([component_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_condition]', N'U') IS NULL
CREATE TABLE [dbo].[msi_condition]
(
    [condition_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [feature_] NVARCHAR(512) NULL,
    [level] INT NULL,
    [condition] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_msi_condition] PRIMARY KEY ([condition_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_control]', N'U') IS NULL
CREATE TABLE [dbo].[msi_control]
(
    [control_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [dialog_] NVARCHAR(512) NULL,
    [control] NVARCHAR(512) NULL,
    [type] NVARCHAR(512) NULL,
    [x] INT NULL,
    [y] INT NULL,
    [width] INT NULL,
    [height] INT NULL,
    [attributes] INT NULL,
    [property] NVARCHAR(512) NULL,
    [text] NVARCHAR(MAX) NULL,
    [control_next] NVARCHAR(512) NULL,
    [help] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_control] PRIMARY KEY ([control_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_controlcondition]', N'U') IS NULL
CREATE TABLE [dbo].[msi_controlcondition]
(
    [controlcondition_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [dialog_] NVARCHAR(512) NULL,
    [control_] NVARCHAR(512) NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_msi_controlcondition] PRIMARY KEY ([controlcondition_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_controlevent]', N'U') IS NULL
CREATE TABLE [dbo].[msi_controlevent]
(
    [controlevent_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [dialog_] NVARCHAR(512) NULL,
    [control_] NVARCHAR(512) NULL,
    [event] NVARCHAR(512) NULL,
    [argument] NVARCHAR(1024) NULL,
    [condition] NVARCHAR(4000) NULL,
    [ordering] INT NULL,
    CONSTRAINT [PK_msi_controlevent] PRIMARY KEY ([controlevent_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_createfolder]', N'U') IS NULL
CREATE TABLE [dbo].[msi_createfolder]
(
    [createfolder_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [directory_] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_createfolder] PRIMARY KEY ([createfolder_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_customaction]', N'U') IS NULL
CREATE TABLE [dbo].[msi_customaction]
(
    [customaction_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [type] INT NULL,
    [source] NVARCHAR(512) NULL,
    [target] NVARCHAR(MAX) NULL,
    [expanded_target] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_customaction] PRIMARY KEY ([customaction_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_dialog]', N'U') IS NULL
CREATE TABLE [dbo].[msi_dialog]
(
    [dialog_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [dialog] NVARCHAR(512) NULL,
    [hcentering] INT NULL,
    [vcentering] INT NULL,
    [width] INT NULL,
    [height] INT NULL,
    [attributes] INT NULL,
    [title] NVARCHAR(1024) NULL,
    [control_first] NVARCHAR(512) NULL,
    [control_default] NVARCHAR(512) NULL,
    [control_cancel] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_dialog] PRIMARY KEY ([dialog_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_directory]', N'U') IS NULL
CREATE TABLE [dbo].[msi_directory]
(
    [directory_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [directory] NVARCHAR(512) NULL,
    [directory_parent] NVARCHAR(512) NULL,
    [defaultdir] NVARCHAR(1024) NULL,
    [source_path] NVARCHAR(512) NULL,
    [target_path] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_directory] PRIMARY KEY ([directory_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_drlocator]', N'U') IS NULL
CREATE TABLE [dbo].[msi_drlocator]
(
    [drlocator_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature_] NVARCHAR(512) NULL,
    [parent] NVARCHAR(512) NULL,
    [path] NVARCHAR(1024) NULL,
    [depth] INT NULL,
    CONSTRAINT [PK_msi_drlocator] PRIMARY KEY ([drlocator_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_duplicatefile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_duplicatefile]
(
    [duplicatefile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [filekey] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [file_] NVARCHAR(512) NULL,
    [destname] NVARCHAR(1024) NULL,
    [destfolder] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_duplicatefile] PRIMARY KEY ([duplicatefile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_environment]', N'U') IS NULL
CREATE TABLE [dbo].[msi_environment]
(
    [environment_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [environment] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [value] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_environment] PRIMARY KEY ([environment_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_error]', N'U') IS NULL
CREATE TABLE [dbo].[msi_error]
(
    [error_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [error] INT NULL,
    [message] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_error] PRIMARY KEY ([error_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_eventmapping]', N'U') IS NULL
CREATE TABLE [dbo].[msi_eventmapping]
(
    [eventmapping_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [dialog_] NVARCHAR(512) NULL,
    [control_] NVARCHAR(512) NULL,
    [event] NVARCHAR(512) NULL,
    [attribute] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_eventmapping] PRIMARY KEY ([eventmapping_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_extension]', N'U') IS NULL
CREATE TABLE [dbo].[msi_extension]
(
    [extension_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [extension] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    [progid_] NVARCHAR(1024) NULL,
    [mime_] NVARCHAR(512) NULL,
    [feature_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_extension] PRIMARY KEY ([extension_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_feature]', N'U') IS NULL
CREATE TABLE [dbo].[msi_feature]
(
    [feature_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [feature] NVARCHAR(512) NULL,
    [feature_parent] NVARCHAR(512) NULL,
    [title] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [display] INT NULL,
    [level] INT NULL,
    [directory_] NVARCHAR(512) NULL,
    [attributes] INT NULL,
    CONSTRAINT [PK_msi_feature] PRIMARY KEY ([feature_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_featurecomponents]', N'U') IS NULL
CREATE TABLE [dbo].[msi_featurecomponents]
(
    [featurecomponents_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [feature_] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_featurecomponents] PRIMARY KEY ([featurecomponents_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_file]', N'U') IS NULL
CREATE TABLE [dbo].[msi_file]
(
    [file_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [filesize] INT NULL,
    [version] NVARCHAR(512) NULL,
    [language] NVARCHAR(1024) NULL,
    [attributes] INT NULL,
    [sequence] INT NULL,
    [long_filename] NVARCHAR(1024) NULL,
    [target_path] NVARCHAR(512) NULL,
    [file_hash] NVARCHAR(64) NULL,
    [version_number] BIGINT NULL,
    CONSTRAINT [PK_msi_file] PRIMARY KEY ([file_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_filesfpcatalog]', N'U') IS NULL
CREATE TABLE [dbo].[msi_filesfpcatalog]
(
    [filesfpcatalog_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [sfpcatalog_] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_filesfpcatalog] PRIMARY KEY ([filesfpcatalog_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_font]', N'U') IS NULL
CREATE TABLE [dbo].[msi_font]
(
    [font_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [fonttitle] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_font] PRIMARY KEY ([font_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_ice]', N'U') IS NULL
CREATE TABLE [dbo].[msi_ice]
(
    [ice_id] INT IDENTITY(1, 1) NOT NULL,
    [ice_profile_id] INT NULL,
    [ice] NVARCHAR(14) NULL,
    [error] NVARCHAR(10) NULL,
    [description] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_msi_ice] PRIMARY KEY ([ice_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_ice_profile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_ice_profile]
(
    [ice_profile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [name] NVARCHAR(255) NULL,
    [description] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_msi_ice_profile] PRIMARY KEY ([ice_profile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_icon]', N'U') IS NULL
CREATE TABLE [dbo].[msi_icon]
(
    [icon_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [name] NVARCHAR(512) NULL,
    [data] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_msi_icon] PRIMARY KEY ([icon_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_inifile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_inifile]
(
    [inifile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [inifile] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [dirproperty] NVARCHAR(512) NULL,
    [section] NVARCHAR(128) NULL,
    [key] NVARCHAR(1024) NULL,
    [value] NVARCHAR(4000) NULL,
    [action] INT NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_inifile] PRIMARY KEY ([inifile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_inilocator]', N'U') IS NULL
CREATE TABLE [dbo].[msi_inilocator]
(
    [inilocator_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature_] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [section] NVARCHAR(512) NULL,
    [key] NVARCHAR(1024) NULL,
    [field] INT NULL,
    [type] INT NULL,
    CONSTRAINT [PK_msi_inilocator] PRIMARY KEY ([inilocator_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_installexecutesequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_installexecutesequence]
(
    [installexecutesequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_installexecutesequence] PRIMARY KEY ([installexecutesequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_installuisequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_installuisequence]
(
    [installuisequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [action] NVARCHAR(512) NULL,
    [condition] NVARCHAR(4000) NULL,
    [sequence] INT NULL,
    CONSTRAINT [PK_msi_installuisequence] PRIMARY KEY ([installuisequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_isolatedcomponent]', N'U') IS NULL
CREATE TABLE [dbo].[msi_isolatedcomponent]
(
    [isolatedcomponent_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component_shared] NVARCHAR(512) NULL,
    [component_application] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_isolatedcomponent] PRIMARY KEY ([isolatedcomponent_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_key_path_type]', N'U') IS NULL
CREATE TABLE [dbo].[msi_key_path_type]
(
    [key_path_type_id] INT IDENTITY(1, 1) NOT NULL,
    [key_path_type] NVARCHAR(128) NULL,
    CONSTRAINT [PK_msi_key_path_type] PRIMARY KEY ([key_path_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_launchcondition]', N'U') IS NULL
CREATE TABLE [dbo].[msi_launchcondition]
(
    [launchcondition_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [condition] NVARCHAR(4000) NULL,
    [description] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_launchcondition] PRIMARY KEY ([launchcondition_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_listbox]', N'U') IS NULL
CREATE TABLE [dbo].[msi_listbox]
(
    [listbox_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [order] INT NULL,
    [value] NVARCHAR(512) NULL,
    [text] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_listbox] PRIMARY KEY ([listbox_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_listview]', N'U') IS NULL
CREATE TABLE [dbo].[msi_listview]
(
    [listview_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [order] INT NULL,
    [value] NVARCHAR(512) NULL,
    [text] NVARCHAR(512) NULL,
    [binary_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_listview] PRIMARY KEY ([listview_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_lockpermissions]', N'U') IS NULL
CREATE TABLE [dbo].[msi_lockpermissions]
(
    [lockpermissions_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [lockobject] NVARCHAR(512) NULL,
    [table] NVARCHAR(512) NULL,
    [domain] NVARCHAR(1024) NULL,
    [user] NVARCHAR(1024) NULL,
    [permission] INT NULL,
    CONSTRAINT [PK_msi_lockpermissions] PRIMARY KEY ([lockpermissions_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_media]', N'U') IS NULL
CREATE TABLE [dbo].[msi_media]
(
    [media_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [diskid] INT NULL,
    [lastsequence] INT NULL,
    [diskprompt] NVARCHAR(512) NULL,
    [cabinet] NVARCHAR(1024) NULL,
    [volumelabel] NVARCHAR(512) NULL,
    [source] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_media] PRIMARY KEY ([media_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_mime]', N'U') IS NULL
CREATE TABLE [dbo].[msi_mime]
(
    [mime_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [contenttype] NVARCHAR(512) NULL,
    [extension_] NVARCHAR(1024) NULL,
    [clsid] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_mime] PRIMARY KEY ([mime_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_modulecomponents]', N'U') IS NULL
CREATE TABLE [dbo].[msi_modulecomponents]
(
    [modulecomponents_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component] NVARCHAR(512) NULL,
    [moduleid] NVARCHAR(512) NULL,
    [language] INT NULL,
    CONSTRAINT [PK_msi_modulecomponents] PRIMARY KEY ([modulecomponents_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_moduledependency]', N'U') IS NULL
CREATE TABLE [dbo].[msi_moduledependency]
(
    [moduledependency_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [moduleid] NVARCHAR(512) NULL,
    [modulelanguage] INT NULL,
    [requiredid] NVARCHAR(512) NULL,
    [requiredlanguage] INT NULL,
    [requiredversion] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_moduledependency] PRIMARY KEY ([moduledependency_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_moduleexclusion]', N'U') IS NULL
CREATE TABLE [dbo].[msi_moduleexclusion]
(
    [moduleexclusion_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [moduleid] NVARCHAR(512) NULL,
    [modulelanguage] INT NULL,
    [excludedid] NVARCHAR(512) NULL,
    [excludedlanguage] INT NULL,
    [excludedminversion] NVARCHAR(512) NULL,
    [excludedmaxversion] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_moduleexclusion] PRIMARY KEY ([moduleexclusion_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_modulesignature]', N'U') IS NULL
CREATE TABLE [dbo].[msi_modulesignature]
(
    [modulesignature_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [moduleid] NVARCHAR(512) NULL,
    [language] INT NULL,
    [version] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_modulesignature] PRIMARY KEY ([modulesignature_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_movefile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_movefile]
(
    [movefile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [filekey] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [sourcename] NVARCHAR(1024) NULL,
    [destname] NVARCHAR(1024) NULL,
    [sourcefolder] NVARCHAR(512) NULL,
    [destfolder] NVARCHAR(512) NULL,
    [options] INT NULL,
    CONSTRAINT [PK_msi_movefile] PRIMARY KEY ([movefile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msiassembly]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msiassembly]
(
    [msiassembly_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component_] NVARCHAR(512) NULL,
    [feature_] NVARCHAR(512) NULL,
    [file_manifest] NVARCHAR(512) NULL,
    [file_application] NVARCHAR(512) NULL,
    [attributes] INT NULL,
    CONSTRAINT [PK_msi_msiassembly] PRIMARY KEY ([msiassembly_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msiassemblyname]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msiassemblyname]
(
    [msiassemblyname_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [component_] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [value] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_msiassemblyname] PRIMARY KEY ([msiassemblyname_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msidigitalcertificate]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msidigitalcertificate]
(
    [msidigitalcertificate_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [digitalcertificate] NVARCHAR(512) NULL,
    [certdata] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_msi_msidigitalcertificate] PRIMARY KEY ([msidigitalcertificate_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msidigitalsignature]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msidigitalsignature]
(
    [msidigitalsignature_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [table] NVARCHAR(512) NULL,
    [signobject] NVARCHAR(512) NULL,
    [digitalcertificate_] NVARCHAR(512) NULL,
    [hash] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_msi_msidigitalsignature] PRIMARY KEY ([msidigitalsignature_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msifilehash]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msifilehash]
(
    [msifilehash_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [options] INT NULL,
    [hashpart1] INT NULL,
    [hashpart2] INT NULL,
    [hashpart3] INT NULL,
    [hashpart4] INT NULL,
    CONSTRAINT [PK_msi_msifilehash] PRIMARY KEY ([msifilehash_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatchcertificate]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatchcertificate]
(
    [msipatchcertificate_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [patchcertificate] NVARCHAR(512) NULL,
    [digitalcertificate_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_msipatchcertificate] PRIMARY KEY ([msipatchcertificate_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatchheaders]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatchheaders]
(
    [msipatchheaders_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [streamref] NVARCHAR(512) NULL,
    [header] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_msi_msipatchheaders] PRIMARY KEY ([msipatchheaders_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatchmetadata]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatchmetadata]
(
    [msipatchmetadata_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [company] NVARCHAR(512) NULL,
    [property] NVARCHAR(512) NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_msipatchmetadata] PRIMARY KEY ([msipatchmetadata_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatcholdassemblyfile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatcholdassemblyfile]
(
    [msipatcholdassemblyfile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [assembly_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_msipatcholdassemblyfile] PRIMARY KEY ([msipatcholdassemblyfile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatcholdassemblyname]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatcholdassemblyname]
(
    [msipatcholdassemblyname_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [assembly] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [value] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_msipatcholdassemblyname] PRIMARY KEY ([msipatcholdassemblyname_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msipatchsequence]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msipatchsequence]
(
    [msipatchsequence_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [patchfamily] NVARCHAR(512) NULL,
    [productcode] NVARCHAR(512) NULL,
    [sequence] NVARCHAR(512) NULL,
    [attributes] INT NULL,
    CONSTRAINT [PK_msi_msipatchsequence] PRIMARY KEY ([msipatchsequence_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_msisfcbypass]', N'U') IS NULL
CREATE TABLE [dbo].[msi_msisfcbypass]
(
    [msisfcbypass_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_msisfcbypass] PRIMARY KEY ([msisfcbypass_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_odbcattribute]', N'U') IS NULL
CREATE TABLE [dbo].[msi_odbcattribute]
(
    [odbcattribute_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [driver_] NVARCHAR(512) NULL,
    [attribute] NVARCHAR(512) NULL,
    [value] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_odbcattribute] PRIMARY KEY ([odbcattribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_odbcdatasource]', N'U') IS NULL
CREATE TABLE [dbo].[msi_odbcdatasource]
(
    [odbcdatasource_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [datasource] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [driverdescription] NVARCHAR(1024) NULL,
    [registration] INT NULL,
    CONSTRAINT [PK_msi_odbcdatasource] PRIMARY KEY ([odbcdatasource_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_odbcdriver]', N'U') IS NULL
CREATE TABLE [dbo].[msi_odbcdriver]
(
    [odbcdriver_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [driver] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [file_] NVARCHAR(512) NULL,
    [file_setup] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_odbcdriver] PRIMARY KEY ([odbcdriver_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_odbcsourceattribute]', N'U') IS NULL
CREATE TABLE [dbo].[msi_odbcsourceattribute]
(
    [odbcsourceattribute_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [datasource_] NVARCHAR(512) NULL,
    [attribute] NVARCHAR(512) NULL,
    [value] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_odbcsourceattribute] PRIMARY KEY ([odbcsourceattribute_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_odbctranslator]', N'U') IS NULL
CREATE TABLE [dbo].[msi_odbctranslator]
(
    [odbctranslator_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [translator] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [file_] NVARCHAR(512) NULL,
    [file_setup] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_odbctranslator] PRIMARY KEY ([odbctranslator_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_patch]', N'U') IS NULL
CREATE TABLE [dbo].[msi_patch]
(
    [patch_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [sequence] INT NULL,
    [patchsize] INT NULL,
    [attributes] INT NULL,
    [header] VARBINARY(MAX) NULL,
    [streamref_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_patch] PRIMARY KEY ([patch_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_patchpackage]', N'U') IS NULL
CREATE TABLE [dbo].[msi_patchpackage]
(
    [patchpackage_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [patchid] NVARCHAR(512) NULL,
    [media_] INT NULL,
    CONSTRAINT [PK_msi_patchpackage] PRIMARY KEY ([patchpackage_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_progid]', N'U') IS NULL
CREATE TABLE [dbo].[msi_progid]
(
    [progid_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [progid] NVARCHAR(1024) NULL,
    [progid_parent] NVARCHAR(1024) NULL,
    [class_] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [icon_] NVARCHAR(512) NULL,
    [iconindex] INT NULL,
    CONSTRAINT [PK_msi_progid] PRIMARY KEY ([progid_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_property]', N'U') IS NULL
CREATE TABLE [dbo].[msi_property]
(
    [property_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_property] PRIMARY KEY ([property_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_publishcomponent]', N'U') IS NULL
CREATE TABLE [dbo].[msi_publishcomponent]
(
    [publishcomponent_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [componentid] NVARCHAR(512) NULL,
    [qualifier] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    [appdata] NVARCHAR(1024) NULL,
    [feature_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_publishcomponent] PRIMARY KEY ([publishcomponent_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_radiobutton]', N'U') IS NULL
CREATE TABLE [dbo].[msi_radiobutton]
(
    [radiobutton_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [property] NVARCHAR(512) NULL,
    [order] INT NULL,
    [value] NVARCHAR(512) NULL,
    [x] INT NULL,
    [y] INT NULL,
    [width] INT NULL,
    [height] INT NULL,
    [text] NVARCHAR(512) NULL,
    [help] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_radiobutton] PRIMARY KEY ([radiobutton_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_registry]', N'U') IS NULL
CREATE TABLE [dbo].[msi_registry]
(
    [registry_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [registry] NVARCHAR(512) NULL,
    [root] INT NULL,
    [key] NVARCHAR(1024) NULL,
    [name] NVARCHAR(1024) NULL,
    [value] NVARCHAR(MAX) NULL,
    [component_] NVARCHAR(512) NULL,
    [expanded_target_path] NVARCHAR(512) NULL,
    [value_resolved] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_registry] PRIMARY KEY ([registry_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_reglocator]', N'U') IS NULL
CREATE TABLE [dbo].[msi_reglocator]
(
    [reglocator_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature_] NVARCHAR(512) NULL,
    [root] INT NULL,
    [key] NVARCHAR(1024) NULL,
    [name] NVARCHAR(1024) NULL,
    [type] INT NULL,
    CONSTRAINT [PK_msi_reglocator] PRIMARY KEY ([reglocator_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_removefile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_removefile]
(
    [removefile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [filekey] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [dirproperty] NVARCHAR(512) NULL,
    [installmode] INT NULL,
    CONSTRAINT [PK_msi_removefile] PRIMARY KEY ([removefile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_removeinifile]', N'U') IS NULL
CREATE TABLE [dbo].[msi_removeinifile]
(
    [removeinifile_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [removeinifile] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [dirproperty] NVARCHAR(512) NULL,
    [section] NVARCHAR(512) NULL,
    [key] NVARCHAR(1024) NULL,
    [value] NVARCHAR(1024) NULL,
    [action] INT NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_removeinifile] PRIMARY KEY ([removeinifile_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_removeregistry]', N'U') IS NULL
CREATE TABLE [dbo].[msi_removeregistry]
(
    [removeregistry_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [removeregistry] NVARCHAR(512) NULL,
    [root] INT NULL,
    [key] NVARCHAR(1024) NULL,
    [name] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_removeregistry] PRIMARY KEY ([removeregistry_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_reservecost]', N'U') IS NULL
CREATE TABLE [dbo].[msi_reservecost]
(
    [reservecost_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [reservekey] NVARCHAR(512) NULL,
    [component_] NVARCHAR(512) NULL,
    [reservefolder] NVARCHAR(512) NULL,
    [reservelocal] INT NULL,
    [reservesource] INT NULL,
    CONSTRAINT [PK_msi_reservecost] PRIMARY KEY ([reservecost_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_selfreg]', N'U') IS NULL
CREATE TABLE [dbo].[msi_selfreg]
(
    [selfreg_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [file_] NVARCHAR(512) NULL,
    [cost] INT NULL,
    CONSTRAINT [PK_msi_selfreg] PRIMARY KEY ([selfreg_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_servicecontrol]', N'U') IS NULL
CREATE TABLE [dbo].[msi_servicecontrol]
(
    [servicecontrol_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [servicecontrol] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [event] INT NULL,
    [arguments] NVARCHAR(1024) NULL,
    [wait] INT NULL,
    [component_] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_servicecontrol] PRIMARY KEY ([servicecontrol_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_serviceinstall]', N'U') IS NULL
CREATE TABLE [dbo].[msi_serviceinstall]
(
    [serviceinstall_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [serviceinstall] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [displayname] NVARCHAR(1024) NULL,
    [servicetype] INT NULL,
    [starttype] INT NULL,
    [errorcontrol] INT NULL,
    [loadordergroup] NVARCHAR(1024) NULL,
    [dependencies] NVARCHAR(1024) NULL,
    [startname] NVARCHAR(1024) NULL,
    [password] NVARCHAR(1024) NULL,
    [arguments] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_serviceinstall] PRIMARY KEY ([serviceinstall_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_sfpcatalog]', N'U') IS NULL
CREATE TABLE [dbo].[msi_sfpcatalog]
(
    [sfpcatalog_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [sfpcatalog] NVARCHAR(1024) NULL,
    [catalog] VARBINARY(MAX) NULL,
    [dependency] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_msi_sfpcatalog] PRIMARY KEY ([sfpcatalog_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_shortcut]', N'U') IS NULL
CREATE TABLE [dbo].[msi_shortcut]
(
    [shortcut_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [shortcut] NVARCHAR(512) NULL,
    [directory_] NVARCHAR(512) NULL,
    [name] NVARCHAR(1024) NULL,
    [component_] NVARCHAR(512) NULL,
    [target] NVARCHAR(512) NULL,
    [arguments] NVARCHAR(1024) NULL,
    [description] NVARCHAR(1024) NULL,
    [hotkey] INT NULL,
    [icon_] NVARCHAR(512) NULL,
    [iconindex] INT NULL,
    [showcmd] INT NULL,
    [wkdir] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_shortcut] PRIMARY KEY ([shortcut_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_signature]', N'U') IS NULL
CREATE TABLE [dbo].[msi_signature]
(
    [signature_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [signature] NVARCHAR(512) NULL,
    [filename] NVARCHAR(1024) NULL,
    [minversion] NVARCHAR(512) NULL,
    [maxversion] NVARCHAR(512) NULL,
    [minsize] INT NULL,
    [maxsize] INT NULL,
    [mindate] INT NULL,
    [maxdate] INT NULL,
    [languages] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_signature] PRIMARY KEY ([signature_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_summaryinformation]', N'U') IS NULL
CREATE TABLE [dbo].[msi_summaryinformation]
(
    [summaryinformation_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [codepage] INT NULL,
    [title] NVARCHAR(256) NULL,
    [subject] NVARCHAR(256) NULL,
    [author] NVARCHAR(256) NULL,
    [keywords] NVARCHAR(256) NULL,
    [comments] NVARCHAR(512) NULL,
    [template] NVARCHAR(256) NULL,
    [lastauthor] NVARCHAR(256) NULL,
    [revnumber] NVARCHAR(128) NULL,
    [lastprinted] DATETIME NULL,
    [create_dtm] DATETIME NULL,
    [lastsave_dtm] DATETIME NULL,
    [pagecount] INT NULL,
    [wordcount] INT NULL,
    [charcount] INT NULL,
    [appname] NVARCHAR(256) NULL,
    [security] INT NULL,
    CONSTRAINT [PK_msi_summaryinformation] PRIMARY KEY ([summaryinformation_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_textstyle]', N'U') IS NULL
CREATE TABLE [dbo].[msi_textstyle]
(
    [textstyle_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [textstyle] NVARCHAR(512) NULL,
    [facename] NVARCHAR(512) NULL,
    [size] INT NULL,
    [color] INT NULL,
    [stylebits] INT NULL,
    CONSTRAINT [PK_msi_textstyle] PRIMARY KEY ([textstyle_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_typelib]', N'U') IS NULL
CREATE TABLE [dbo].[msi_typelib]
(
    [typelib_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [libid] NVARCHAR(512) NULL,
    [language] INT NULL,
    [component_] NVARCHAR(512) NULL,
    [version] INT NULL,
    [description] NVARCHAR(1024) NULL,
    [directory_] NVARCHAR(512) NULL,
    [feature_] NVARCHAR(512) NULL,
    [cost] INT NULL,
    CONSTRAINT [PK_msi_typelib] PRIMARY KEY ([typelib_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_uitext]', N'U') IS NULL
CREATE TABLE [dbo].[msi_uitext]
(
    [uitext_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [key] NVARCHAR(512) NULL,
    [text] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_uitext] PRIMARY KEY ([uitext_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_upgrade]', N'U') IS NULL
CREATE TABLE [dbo].[msi_upgrade]
(
    [upgrade_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [upgradecode] NVARCHAR(512) NULL,
    [versionmin] NVARCHAR(512) NULL,
    [versionmax] NVARCHAR(512) NULL,
    [language] NVARCHAR(1024) NULL,
    [attributes] INT NULL,
    [remove] NVARCHAR(1024) NULL,
    [actionproperty] NVARCHAR(512) NULL,
    CONSTRAINT [PK_msi_upgrade] PRIMARY KEY ([upgrade_id])
)
GO

IF OBJECT_ID(N'[dbo].[msi_verb]', N'U') IS NULL
CREATE TABLE [dbo].[msi_verb]
(
    [verb_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [extension_] NVARCHAR(1024) NULL,
    [verb] NVARCHAR(512) NULL,
    [sequence] INT NULL,
    [command] NVARCHAR(1024) NULL,
    [argument] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_msi_verb] PRIMARY KEY ([verb_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_counter]', N'U') IS NULL
CREATE TABLE [dbo].[perf_counter]
(
    [counter_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_perf_counter] PRIMARY KEY ([counter_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_instance]', N'U') IS NULL
CREATE TABLE [dbo].[perf_instance]
(
    [instance_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_perf_instance] PRIMARY KEY ([instance_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_item]', N'U') IS NULL
CREATE TABLE [dbo].[perf_item]
(
    [item_id] INT IDENTITY(1, 1) NOT NULL,
    [session_id] INT NULL,
    [object_id] INT NULL,
    [counter_id] INT NULL,
    [instance_id] INT NULL,
    [first_time] DATETIME NULL,
    [last_time] DATETIME NULL,
    [samples] INT NULL,
    [type_id] INT NULL,
    [is_float] BIT NULL,
    [int_value] BIGINT NULL,
    [float_value] BIGINT NULL,
    CONSTRAINT [PK_perf_item] PRIMARY KEY ([item_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_object]', N'U') IS NULL
CREATE TABLE [dbo].[perf_object]
(
    [object_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_perf_object] PRIMARY KEY ([object_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_sample]', N'U') IS NULL
CREATE TABLE [dbo].[perf_sample]
(
    [sample_id] INT IDENTITY(1, 1) NOT NULL,
    [item_id] INT NULL,
    [at] DATETIME NULL,
    [is_float] BIT NULL,
    [int_value] BIGINT NULL,
    [float_value] BIGINT NULL,
    CONSTRAINT [PK_perf_sample] PRIMARY KEY ([sample_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_session]', N'U') IS NULL
CREATE TABLE [dbo].[perf_session]
(
    [session_id] INT IDENTITY(1, 1) NOT NULL,
    [sticky_application_id] INT NULL,
    [first_time] DATETIME NULL,
    [last_time] DATETIME NULL,
    [interval] INT NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_perf_session] PRIMARY KEY ([session_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_threshold]', N'U') IS NULL
CREATE TABLE [dbo].[perf_threshold]
(
    [threshold_id] INT IDENTITY(1, 1) NOT NULL,
    [algorithm] NVARCHAR(50) NULL,
    [amber] INT NULL,
    [red] INT NULL,
    [peak] BIT NULL,
    CONSTRAINT [PK_perf_threshold] PRIMARY KEY ([threshold_id])
)
GO

IF OBJECT_ID(N'[dbo].[perf_type]', N'U') IS NULL
CREATE TABLE [dbo].[perf_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_perf_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_audit_trail]', N'U') IS NULL
CREATE TABLE [dbo].[prod_audit_trail]
(
    [audit_trail_id] INT IDENTITY(1, 1) NOT NULL,
    [when] DATETIME NULL,
    [user_login] NVARCHAR(128) NULL,
    [product_name] NVARCHAR(128) NULL,
    [what] NVARCHAR(3000) NULL,
    CONSTRAINT [PK_prod_audit_trail] PRIMARY KEY ([audit_trail_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_component]', N'U') IS NULL
CREATE TABLE [dbo].[prod_component]
(
    [component_id] INT IDENTITY(1, 1) NOT NULL,
    [component] NVARCHAR(128) NULL,
    [product_id] INT NULL,
    CONSTRAINT [PK_prod_component] PRIMARY KEY ([component_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_country]', N'U') IS NULL
CREATE TABLE [dbo].[prod_country]
(
    [country_id] INT IDENTITY(1, 1) NOT NULL,
    [country] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_country] PRIMARY KEY ([country_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_entity]', N'U') IS NULL
CREATE TABLE [dbo].[prod_entity]
(
    [entity_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_entity] PRIMARY KEY ([entity_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_facility]', N'U') IS NULL
CREATE TABLE [dbo].[prod_facility]
(
    [facility_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_prod_facility] PRIMARY KEY ([facility_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_facility_service]', N'U') IS NULL
CREATE TABLE [dbo].[prod_facility_service]
(
    [facility_service_id] INT IDENTITY(1, 1) NOT NULL,
    [facility_id] INT NULL,
    [service_id] INT NULL,
    CONSTRAINT [PK_prod_facility_service] PRIMARY KEY ([facility_service_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_forwardpath_logic]', N'U') IS NULL
CREATE TABLE [dbo].[prod_forwardpath_logic]
(
    [forwardpath_logic_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(2048) NULL,
    [forwardpath_logic_type_id] INT NULL,
    [sourcecode] NVARCHAR(MAX) NULL,
    [user_id] INT NULL,
    [active] INT NULL,
    CONSTRAINT [PK_prod_forwardpath_logic] PRIMARY KEY ([forwardpath_logic_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_forwardpath_logic_type]', N'U') IS NULL
CREATE TABLE [dbo].[prod_forwardpath_logic_type]
(
    [forwardpath_logic_type_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(2048) NULL,
    CONSTRAINT [PK_prod_forwardpath_logic_type] PRIMARY KEY ([forwardpath_logic_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_image_profile]', N'U') IS NULL
CREATE TABLE [dbo].[prod_image_profile]
(
    [prod_image_profile_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    [description] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_image_profile] PRIMARY KEY ([prod_image_profile_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_image_profile_user_module]', N'U') IS NULL
CREATE TABLE [dbo].[prod_image_profile_user_module]
(
    [prod_image_profile_user_module_id] INT IDENTITY(1, 1) NOT NULL,
    [prod_image_profile_id] INT NULL,
    [image_id] INT NULL,
    [pre_image_id] INT NULL,
    [rule_module_id] INT NULL,
    CONSTRAINT [PK_prod_image_profile_user_module] PRIMARY KEY ([prod_image_profile_user_module_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_lock]', N'U') IS NULL
CREATE TABLE [dbo].[prod_lock]
(
    [lock_id] INT IDENTITY(1, 1) NOT NULL,
    [component_id] INT NULL,
    [component_identifier] NVARCHAR(128) NULL,
    [user_login] NVARCHAR(128) NULL,
    [item] NVARCHAR(128) NULL,
    [item_id] INT NULL,
    [lock_type] NVARCHAR(128) NULL,
    [acquired] DATETIME NULL,
    [timeout] DATETIME NULL,
    [released] DATETIME NULL,
    CONSTRAINT [PK_prod_lock] PRIMARY KEY ([lock_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_message]', N'U') IS NULL
CREATE TABLE [dbo].[prod_message]
(
    [message_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [from_user_id] INT NULL,
    [sent] DATETIME NULL,
    [message_status_id] INT NULL,
    [subject] NVARCHAR(250) NULL,
    [body] NVARCHAR(3750) NULL,
    CONSTRAINT [PK_prod_message] PRIMARY KEY ([message_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_message_status]', N'U') IS NULL
CREATE TABLE [dbo].[prod_message_status]
(
    [message_status_id] INT IDENTITY(1, 1) NOT NULL,
    [message_status] NVARCHAR(100) NULL,
    CONSTRAINT [PK_prod_message_status] PRIMARY KEY ([message_status_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_message_user]', N'U') IS NULL
CREATE TABLE [dbo].[prod_message_user]
(
    [message_user_id] INT IDENTITY(1, 1) NOT NULL,
    [message_id] INT NULL,
    [user_id] INT NULL,
    [read_date] DATETIME NULL,
    [suppressed] BIT NULL,
    CONSTRAINT [PK_prod_message_user] PRIMARY KEY ([message_user_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_permission]', N'U') IS NULL
CREATE TABLE [dbo].[prod_permission]
(
    [permission_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_permission] PRIMARY KEY ([permission_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product]
(
    [product_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_product] PRIMARY KEY ([product_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_operation]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_operation]
(
    [product_operation_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_prod_product_operation] PRIMARY KEY ([product_operation_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_role]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_role]
(
    [product_role_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [role_id] INT NULL,
    CONSTRAINT [PK_prod_product_role] PRIMARY KEY ([product_role_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_role_facility_permission]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_role_facility_permission]
(
    [product_role_facility_permission_id] INT IDENTITY(1, 1) NOT NULL,
    [product_role_id] INT NULL,
    [facility_id] INT NULL,
    [permission_id] INT NULL,
    CONSTRAINT [PK_prod_product_role_facility_permission] PRIMARY KEY ([product_role_facility_permission_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_role_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_role_setting]
(
    [product_role_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [role_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_role_setting] PRIMARY KEY ([product_role_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_role_user]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_role_user]
(
    [product_role_user_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [role_id] INT NULL,
    [user_id] INT NULL,
    [system] BIT NULL,
    CONSTRAINT [PK_prod_product_role_user] PRIMARY KEY ([product_role_user_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_role_user_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_role_user_setting]
(
    [product_role_user_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [role_id] INT NULL,
    [user_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_role_user_setting] PRIMARY KEY ([product_role_user_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_selected_application]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_selected_application]
(
    [prod_product_selected_application_id] INT IDENTITY(1, 1) NOT NULL,
    [application_id] INT NULL,
    [selection_id] INT NULL,
    CONSTRAINT [PK_prod_product_selected_application] PRIMARY KEY ([prod_product_selected_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_selection]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_selection]
(
    [prod_product_selection_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    [description] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_selection] PRIMARY KEY ([prod_product_selection_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_setting]
(
    [product_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_setting] PRIMARY KEY ([product_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_selected_application]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_selected_application]
(
    [prod_product_user_selected_application_id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [application_id] INT NULL,
    [selection_id] INT NULL,
    CONSTRAINT [PK_prod_product_user_selected_application] PRIMARY KEY ([prod_product_user_selected_application_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_selected_application_group]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_selected_application_group]
(
    [product_user_selected_application_group_id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [application_group_id] INT NULL,
    [selection_id] INT NULL,
    CONSTRAINT [PK_prod_product_user_selected_application_group] PRIMARY KEY ([product_user_selected_application_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_selected_moe_item]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_selected_moe_item]
(
    [id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [type_id] INT NULL,
    [item_id] BIGINT NULL,
    CONSTRAINT [PK_prod_product_user_selected_moe_item] PRIMARY KEY ([id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_selected_moe_item_type]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_selected_moe_item_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [type_name] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_user_selected_moe_item_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_selection]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_selection]
(
    [prod_product_user_selection_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    [description] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_user_selection] PRIMARY KEY ([prod_product_user_selection_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_setting]
(
    [product_user_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [user_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_product_user_setting] PRIMARY KEY ([product_user_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_product_user_setting_vm_configuration]', N'U') IS NULL
CREATE TABLE [dbo].[prod_product_user_setting_vm_configuration]
(
    [product_user_setting_vm_configuration_id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [name] NVARCHAR(50) NULL,
    [vm_config_xml] XML NULL,
    CONSTRAINT [PK_prod_product_user_setting_vm_configuration] PRIMARY KEY ([product_user_setting_vm_configuration_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_queue]', N'U') IS NULL
CREATE TABLE [dbo].[prod_queue]
(
    [queue_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_prod_queue] PRIMARY KEY ([queue_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_queue_item]', N'U') IS NULL
CREATE TABLE [dbo].[prod_queue_item]
(
    [queue_item_id] INT IDENTITY(1, 1) NOT NULL,
    [queue_id] INT NULL,
    [queue_item_status_id] INT NULL,
    [product_operation_id] INT NULL,
    [user_id] INT NULL,
    [queued] DATETIME NULL,
    [processing] DATETIME NULL,
    [task_id] INT NULL,
    [processed] DATETIME NULL,
    [data] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_prod_queue_item] PRIMARY KEY ([queue_item_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_queue_item_group]', N'U') IS NULL
CREATE TABLE [dbo].[prod_queue_item_group]
(
    [queue_item_group_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_prod_queue_item_group] PRIMARY KEY ([queue_item_group_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_queue_item_group_relationship]', N'U') IS NULL
CREATE TABLE [dbo].[prod_queue_item_group_relationship]
(
    [queue_item_group_relationship_id] INT IDENTITY(1, 1) NOT NULL,
    [queue_item_id] INT NULL,
    [queue_item_group_id] INT NULL,
    CONSTRAINT [PK_prod_queue_item_group_relationship] PRIMARY KEY ([queue_item_group_relationship_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_queue_item_status]', N'U') IS NULL
CREATE TABLE [dbo].[prod_queue_item_status]
(
    [queue_item_status_id] INT IDENTITY(1, 1) NOT NULL,
    [queue_id] INT NULL,
    [name] NVARCHAR(128) NULL,
    [description] NVARCHAR(512) NULL,
    CONSTRAINT [PK_prod_queue_item_status] PRIMARY KEY ([queue_item_status_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_role]', N'U') IS NULL
CREATE TABLE [dbo].[prod_role]
(
    [role_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [system] BIT NULL,
    CONSTRAINT [PK_prod_role] PRIMARY KEY ([role_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_role_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_role_setting]
(
    [role_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [role_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_role_setting] PRIMARY KEY ([role_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_service]', N'U') IS NULL
CREATE TABLE [dbo].[prod_service]
(
    [service_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_service] PRIMARY KEY ([service_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_session]', N'U') IS NULL
CREATE TABLE [dbo].[prod_session]
(
    [session_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] UNIQUEIDENTIFIER NULL,
    [user_id] INT NULL,
    [login_time] DATETIME NULL,
    [logoff_time] DATETIME NULL,
    [timeout_time] DATETIME NULL,
    [locale_id] INT NULL,
    CONSTRAINT [PK_prod_session] PRIMARY KEY ([session_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_setting]
(
    [setting_id] INT IDENTITY(1, 1) NOT NULL,
    [setting] NVARCHAR(256) NULL,
    CONSTRAINT [PK_prod_setting] PRIMARY KEY ([setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_system_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_system_setting]
(
    [system_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_system_setting] PRIMARY KEY ([system_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_task]', N'U') IS NULL
CREATE TABLE [dbo].[prod_task]
(
    [task_id] INT IDENTITY(1, 1) NOT NULL,
    [product_id] INT NULL,
    [name] NVARCHAR(128) NULL,
    [purpose] NVARCHAR(128) NULL,
    [detail] NVARCHAR(512) NULL,
    [task_status_id] INT NULL,
    [cancel_requested] BIT NULL,
    [progress] TINYINT NULL,
    [major_text] NVARCHAR(512) NULL,
    [minor_text] NVARCHAR(512) NULL,
    [result] NVARCHAR(512) NULL,
    [start] DATETIME NULL,
    [end] DATETIME NULL,
    [login] NVARCHAR(128) NULL,
    [user_acknowledged] BIT NULL,
    [data] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_task] PRIMARY KEY ([task_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_task_status]', N'U') IS NULL
CREATE TABLE [dbo].[prod_task_status]
(
    [task_status_id] INT IDENTITY(1, 1) NOT NULL,
    [task_status] NVARCHAR(128) NULL,
    CONSTRAINT [PK_prod_task_status] PRIMARY KEY ([task_status_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_user]', N'U') IS NULL
CREATE TABLE [dbo].[prod_user]
(
    [user_id] INT IDENTITY(1, 1) NOT NULL,
    [login] NVARCHAR(128) NULL,
    [display_name] NVARCHAR(128) NULL,
    [title] NVARCHAR(64) NULL,
    [forename] NVARCHAR(128) NULL,
    [surname] NVARCHAR(128) NULL,
    [password] NVARCHAR(64) NULL,
    [email] NVARCHAR(128) NULL,
    [system] BIT NULL,
    [description] NVARCHAR(256) NULL,
    [active_directory_synchronised] BIT NULL,
    [active_directory_domain] NVARCHAR(64) NULL,
    [initials] NVARCHAR(32) NULL,
    [department] NVARCHAR(128) NULL,
    [office] NVARCHAR(128) NULL,
    [company] NVARCHAR(256) NULL,
    [street] NVARCHAR(256) NULL,
    [po_box] NVARCHAR(128) NULL,
    [city] NVARCHAR(128) NULL,
    [state] NVARCHAR(128) NULL,
    [zip] NVARCHAR(32) NULL,
    [country_id] INT NULL,
    [home_phone] NVARCHAR(64) NULL,
    [work_phone] NVARCHAR(64) NULL,
    [fax_number] NVARCHAR(64) NULL,
    [ip_phone] NVARCHAR(64) NULL,
    [pager_number] NVARCHAR(64) NULL,
    [mobile_phone] NVARCHAR(64) NULL,
    [manager_email] NVARCHAR(128) NULL,
    [locale_id] INT NULL,
    CONSTRAINT [PK_prod_user] PRIMARY KEY ([user_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_user_logfile]', N'U') IS NULL
CREATE TABLE [dbo].[prod_user_logfile]
(
    [user_logfile_id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [date] DATETIME NULL,
    [content] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_user_logfile] PRIMARY KEY ([user_logfile_id])
)
GO

IF OBJECT_ID(N'[dbo].[prod_user_setting]', N'U') IS NULL
CREATE TABLE [dbo].[prod_user_setting]
(
    [user_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [user_id] INT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_prod_user_setting] PRIMARY KEY ([user_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[rel_actor]', N'U') IS NULL
CREATE TABLE [dbo].[rel_actor]
(
    [actor_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [actor_type_id] INT NULL,
    [application_id] INT NULL,
    [entity_id] INT NULL,
    [name] NVARCHAR(256) NULL,
    [creation_time] DATETIME NULL,
    CONSTRAINT [PK_rel_actor] PRIMARY KEY ([actor_id])
)
GO

IF OBJECT_ID(N'[dbo].[rel_actor_type]', N'U') IS NULL
CREATE TABLE [dbo].[rel_actor_type]
(
    [actor_type_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_rel_actor_type] PRIMARY KEY ([actor_type_id])
)
GO

IF OBJECT_ID(N'[dbo].[rel_relates_to]', N'U') IS NULL
CREATE TABLE [dbo].[rel_relates_to]
(
    [relates_to_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [left_actor_id] BIGINT NULL,
    [right_actor_id] BIGINT NULL,
    [relation_definition_id] INT NULL,
    [parent_id] BIGINT NULL,
    [details] NVARCHAR(4000) NULL,
    CONSTRAINT [PK_rel_relates_to] PRIMARY KEY ([relates_to_id])
)
GO

IF OBJECT_ID(N'[dbo].[rel_relation_definition]', N'U') IS NULL
CREATE TABLE [dbo].[rel_relation_definition]
(
    [relation_definition_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(1024) NULL,
    [left_to_right] BIT NULL,
    [sibling] BIT NULL,
    [sticky] BIT NULL,
    [user_defined] BIT NULL,
    CONSTRAINT [PK_rel_relation_definition] PRIMARY KEY ([relation_definition_id])
)
GO

IF OBJECT_ID(N'[dbo].[rel_relationship_cache]', N'U') IS NULL
CREATE TABLE [dbo].[rel_relationship_cache]
(
    [relationship_cache_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [prov_app_id_l] INT NULL,
    [prov_entity_id_l] INT NULL,
    [prov_rel_id_l] BIGINT NULL,
    [res_actor_id_l] BIGINT NULL,
    [res_rel_id] BIGINT NULL,
    [res_actor_id_r] BIGINT NULL,
    [prov_app_id_r] INT NULL,
    [prov_entity_id_r] INT NULL,
    [prov_rel_id_r] BIGINT NULL,
    CONSTRAINT [PK_rel_relationship_cache] PRIMARY KEY ([relationship_cache_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_axis_four]', N'U') IS NULL
CREATE TABLE [dbo].[rep_axis_four]
(
    [axis_four_id] INT IDENTITY(1, 1) NOT NULL,
    [report_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [order] INT NULL,
    CONSTRAINT [PK_rep_axis_four] PRIMARY KEY ([axis_four_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_axis_one]', N'U') IS NULL
CREATE TABLE [dbo].[rep_axis_one]
(
    [axis_one_id] INT IDENTITY(1, 1) NOT NULL,
    [report_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [order] INT NULL,
    CONSTRAINT [PK_rep_axis_one] PRIMARY KEY ([axis_one_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_axis_three]', N'U') IS NULL
CREATE TABLE [dbo].[rep_axis_three]
(
    [axis_three_id] INT IDENTITY(1, 1) NOT NULL,
    [report_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [order] INT NULL,
    [group_identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_rep_axis_three] PRIMARY KEY ([axis_three_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_axis_two]', N'U') IS NULL
CREATE TABLE [dbo].[rep_axis_two]
(
    [axis_two_id] INT IDENTITY(1, 1) NOT NULL,
    [report_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    [name] NVARCHAR(512) NULL,
    [description] NVARCHAR(512) NULL,
    [order] INT NULL,
    CONSTRAINT [PK_rep_axis_two] PRIMARY KEY ([axis_two_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_cell]', N'U') IS NULL
CREATE TABLE [dbo].[rep_cell]
(
    [cell_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [report_id] INT NULL,
    [axis_one_id] INT NULL,
    [axis_two_id] INT NULL,
    [axis_three_id] INT NULL,
    [eta] INT NULL,
    [theta] INT NULL,
    [iota] INT NULL,
    [axis_four_id] INT NULL,
    CONSTRAINT [PK_rep_cell] PRIMARY KEY ([cell_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_cell_datum]', N'U') IS NULL
CREATE TABLE [dbo].[rep_cell_datum]
(
    [cell_datum_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [cell_id] BIGINT NULL,
    [value_id] INT NULL,
    [datum_id] BIGINT NULL,
    [place] TINYINT NULL,
    CONSTRAINT [PK_rep_cell_datum] PRIMARY KEY ([cell_datum_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_cell_link]', N'U') IS NULL
CREATE TABLE [dbo].[rep_cell_link]
(
    [cell_link_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [cell_src_id] BIGINT NULL,
    [cell_dst_id] BIGINT NULL,
    CONSTRAINT [PK_rep_cell_link] PRIMARY KEY ([cell_link_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_datum]', N'U') IS NULL
CREATE TABLE [dbo].[rep_datum]
(
    [datum_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [hash] INT NULL,
    [datum] VARBINARY(8000) NULL,
    [code] TINYINT NULL,
    CONSTRAINT [PK_rep_datum] PRIMARY KEY ([datum_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_micro_cell]', N'U') IS NULL
CREATE TABLE [dbo].[rep_micro_cell]
(
    [micro_cell_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [cell_id] BIGINT NULL,
    CONSTRAINT [PK_rep_micro_cell] PRIMARY KEY ([micro_cell_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_micro_datum]', N'U') IS NULL
CREATE TABLE [dbo].[rep_micro_datum]
(
    [micro_datum_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [micro_cell_id] BIGINT NULL,
    [value_id] INT NULL,
    [datum_id] BIGINT NULL,
    [place] TINYINT NULL,
    CONSTRAINT [PK_rep_micro_datum] PRIMARY KEY ([micro_datum_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_report]', N'U') IS NULL
CREATE TABLE [dbo].[rep_report]
(
    [report_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(256) NULL,
    [axis_one_identifier] NVARCHAR(128) NULL,
    [axis_two_identifier] NVARCHAR(128) NULL,
    [axis_three_identifier] NVARCHAR(128) NULL,
    [last_updated] DATETIME NULL,
    [axis_four_identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_rep_report] PRIMARY KEY ([report_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_type]', N'U') IS NULL
CREATE TABLE [dbo].[rep_type]
(
    [type_id] INT IDENTITY(1, 1) NOT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_rep_type] PRIMARY KEY ([type_id])
)
GO

IF OBJECT_ID(N'[dbo].[rep_value]', N'U') IS NULL
CREATE TABLE [dbo].[rep_value]
(
    [value_id] INT IDENTITY(1, 1) NOT NULL,
    [type_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_rep_value] PRIMARY KEY ([value_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_directory]', N'U') IS NULL
CREATE TABLE [dbo].[snap_directory]
(
    [directory_id] INT IDENTITY(1, 1) NOT NULL,
    [path] NVARCHAR(512) NULL,
    [parent_id] INT NULL,
    CONSTRAINT [PK_snap_directory] PRIMARY KEY ([directory_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_filename]', N'U') IS NULL
CREATE TABLE [dbo].[snap_filename]
(
    [filename_id] INT IDENTITY(1, 1) NOT NULL,
    [filename] NVARCHAR(512) NULL,
    CONSTRAINT [PK_snap_filename] PRIMARY KEY ([filename_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_image]', N'U') IS NULL
CREATE TABLE [dbo].[snap_image]
(
    [image_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [name] NVARCHAR(1024) NULL,
    [description] NVARCHAR(2048) NULL,
    [layerset_id] INT NULL,
    [identifier] NVARCHAR(128) NULL,
    CONSTRAINT [PK_snap_image] PRIMARY KEY ([image_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_image_layerset]', N'U') IS NULL
CREATE TABLE [dbo].[snap_image_layerset]
(
    [image_layerset_id] INT IDENTITY(1, 1) NOT NULL,
    [layerset_id] INT NULL,
    [image_id] INT NULL,
    CONSTRAINT [PK_snap_image_layerset] PRIMARY KEY ([image_layerset_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os]
(
    [os_id] INT IDENTITY(1, 1) NOT NULL,
    [product_name] NVARCHAR(512) NULL,
    [major_version] INT NULL,
    [minor_version] INT NULL,
    [build_number] INT NULL,
    [csd_version] NVARCHAR(128) NULL,
    [created] DATETIME NULL,
    [modified] DATETIME NULL,
    [is_system] BIT NULL,
    [name] NVARCHAR(1024) NULL,
    [description] NVARCHAR(2048) NULL,
    [new] BIT NULL,
    [family_identifier] NVARCHAR(512) NULL,
    CONSTRAINT [PK_snap_os] PRIMARY KEY ([os_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os_directory_filename]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os_directory_filename]
(
    [os_directory_filename_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [directory_id] INT NULL,
    [filename_id] INT NULL,
    [size] BIGINT NULL,
    [version] NVARCHAR(512) NULL,
    [version_num] BIGINT NULL,
    [md5] NVARCHAR(64) NULL,
    [md5clk] BIGINT NULL,
    [sha1] NVARCHAR(64) NULL,
    [sha1clk] BIGINT NULL,
    [is_protected] BIT NULL,
    [is_readonly] BIT NULL,
    CONSTRAINT [PK_snap_os_directory_filename] PRIMARY KEY ([os_directory_filename_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os_family]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os_family]
(
    [family_id] INT IDENTITY(1, 1) NOT NULL,
    [family_name] NVARCHAR(512) NULL,
    [family_identifier] NVARCHAR(512) NULL,
    [minor_version] INT NULL,
    [major_version] INT NULL,
    CONSTRAINT [PK_snap_os_family] PRIMARY KEY ([family_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os_fixed_drives]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os_fixed_drives]
(
    [fixed_drive_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [root] NVARCHAR(256) NULL,
    [file_system_name] NVARCHAR(256) NULL,
    [file_system_flags] INT NULL,
    CONSTRAINT [PK_snap_os_fixed_drives] PRIMARY KEY ([fixed_drive_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os_protected_root]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os_protected_root]
(
    [os_protected_root_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [regroot_id] INT NULL,
    [regkey_id] INT NULL,
    CONSTRAINT [PK_snap_os_protected_root] PRIMARY KEY ([os_protected_root_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_os_regroot_regkey_regvalue]', N'U') IS NULL
CREATE TABLE [dbo].[snap_os_regroot_regkey_regvalue]
(
    [os_regroot_regkey_regvalue_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [regroot_id] INT NULL,
    [regkey_id] INT NULL,
    [regvalue_id] INT NULL,
    [data] NVARCHAR(MAX) NULL,
    [is_access_denied] BIT NULL,
    [expanded_path] NVARCHAR(1024) NULL,
    CONSTRAINT [PK_snap_os_regroot_regkey_regvalue] PRIMARY KEY ([os_regroot_regkey_regvalue_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_regkey]', N'U') IS NULL
CREATE TABLE [dbo].[snap_regkey]
(
    [regkey_id] INT IDENTITY(1, 1) NOT NULL,
    [path] NVARCHAR(512) NULL,
    [parent_id] INT NULL,
    [is_protected] BIT NULL,
    [is_access_denied] BIT NULL,
    CONSTRAINT [PK_snap_regkey] PRIMARY KEY ([regkey_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_regroot]', N'U') IS NULL
CREATE TABLE [dbo].[snap_regroot]
(
    [regroot_id] INT IDENTITY(1, 1) NOT NULL,
    [root] NVARCHAR(512) NULL,
    CONSTRAINT [PK_snap_regroot] PRIMARY KEY ([regroot_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_regvalue]', N'U') IS NULL
CREATE TABLE [dbo].[snap_regvalue]
(
    [regvalue_id] INT IDENTITY(1, 1) NOT NULL,
    [value] NVARCHAR(512) NULL,
    CONSTRAINT [PK_snap_regvalue] PRIMARY KEY ([regvalue_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_server_core_api]', N'U') IS NULL
CREATE TABLE [dbo].[snap_server_core_api]
(
    [server_core_api_id] INT IDENTITY(1, 1) NOT NULL,
    [server_core_file_id] INT NULL,
    [function_id] INT NULL,
    CONSTRAINT [PK_snap_server_core_api] PRIMARY KEY ([server_core_api_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_server_core_file]', N'U') IS NULL
CREATE TABLE [dbo].[snap_server_core_file]
(
    [server_core_file_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [filename_id] INT NULL,
    CONSTRAINT [PK_snap_server_core_file] PRIMARY KEY ([server_core_file_id])
)
GO

IF OBJECT_ID(N'[dbo].[snap_system_api]', N'U') IS NULL
CREATE TABLE [dbo].[snap_system_api]
(
    [system_api_id] INT IDENTITY(1, 1) NOT NULL,
    [os_id] INT NULL,
    [function_id] INT NULL,
    CONSTRAINT [PK_snap_system_api] PRIMARY KEY ([system_api_id])
)
GO

IF OBJECT_ID(N'[dbo].[sol_instance]', N'U') IS NULL
CREATE TABLE [dbo].[sol_instance]
(
    [sol_instance_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(256) NULL,
    [description] NVARCHAR(1024) NULL,
    [active] BIT NULL,
    [identifier] NVARCHAR(256) NULL,
    [sol_template_id] INT NULL,
    CONSTRAINT [PK_sol_instance] PRIMARY KEY ([sol_instance_id])
)
GO

IF OBJECT_ID(N'[dbo].[sol_setting]', N'U') IS NULL
CREATE TABLE [dbo].[sol_setting]
(
    [sol_setting_id] INT IDENTITY(1, 1) NOT NULL,
    [setting_id] INT NULL,
    [value] NVARCHAR(MAX) NULL,
    [sol_instance_id] INT NULL,
    CONSTRAINT [PK_sol_setting] PRIMARY KEY ([sol_setting_id])
)
GO

IF OBJECT_ID(N'[dbo].[sol_template]', N'U') IS NULL
CREATE TABLE [dbo].[sol_template]
(
    [sol_template_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(256) NULL,
    [description] NVARCHAR(1024) NULL,
    [active] BIT NULL,
    [identifier] NVARCHAR(256) NULL,
    CONSTRAINT [PK_sol_template] PRIMARY KEY ([sol_template_id])
)
GO

IF OBJECT_ID(N'[dbo].[spa_config]', N'U') IS NULL
CREATE TABLE [dbo].[spa_config]
(
    [config_id] INT IDENTITY(1, 1) NOT NULL,
    [unused_column] INT NULL,
    [config] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_spa_config] PRIMARY KEY ([config_id])
)
GO
