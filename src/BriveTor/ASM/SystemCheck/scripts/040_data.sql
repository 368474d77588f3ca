-- The rows the entity layer's constants are read from (Library.Initialise, 022: each GetConstants looks its rows up by
-- these names).

INSERT INTO [dbo].[asm_application_group_type] ([application_group_name])
SELECT v.[application_group_name] FROM (VALUES (N'Group'), (N'Middleware'), (N'Suite'), (N'Family'), (N'Collection')) AS v ([application_group_name])
WHERE NOT EXISTS (SELECT * FROM [dbo].[asm_application_group_type] AS t WHERE t.[application_group_name] = v.[application_group_name])
GO

INSERT INTO [dbo].[asm_manifest_type] ([manifest_type])
SELECT v.[manifest_type] FROM (VALUES (N'Create Process'), (N'Isolation Aware'), (N'Isolation Aware No Static')) AS v ([manifest_type])
WHERE NOT EXISTS (SELECT * FROM [dbo].[asm_manifest_type] AS t WHERE t.[manifest_type] = v.[manifest_type])
GO

INSERT INTO [dbo].[asm_parameter_type] ([parameter_type])
SELECT v.[parameter_type] FROM (VALUES (N'uint8'), (N'uint16'), (N'uint32'), (N'uint64'), (N'string'), (N'unknown')) AS v ([parameter_type])
WHERE NOT EXISTS (SELECT * FROM [dbo].[asm_parameter_type] AS t WHERE t.[parameter_type] = v.[parameter_type])
GO

INSERT INTO [dbo].[asm_source_category] ([source_category])
SELECT v.[source_category] FROM (VALUES (N'Packaged'), (N'Snapshot'), (N'Cached'), (N'WebApplication'), (N'Unknown')) AS v ([source_category])
WHERE NOT EXISTS (SELECT * FROM [dbo].[asm_source_category] AS t WHERE t.[source_category] = v.[source_category])
GO

INSERT INTO [dbo].[asm_sticky_application_state] ([sticky_application_state])
SELECT v.[sticky_application_state] FROM (VALUES (N'Analysed'), (N'Importing'), (N'Ready'), (N'Processing'), (N'Stale'), (N'Deleted')) AS v ([sticky_application_state])
WHERE NOT EXISTS (SELECT * FROM [dbo].[asm_sticky_application_state] AS t WHERE t.[sticky_application_state] = v.[sticky_application_state])
GO

INSERT INTO [dbo].[msi_key_path_type] ([key_path_type])
SELECT v.[key_path_type] FROM (VALUES (N'Registry'), (N'File'), (N'ODBCDataSource')) AS v ([key_path_type])
WHERE NOT EXISTS (SELECT * FROM [dbo].[msi_key_path_type] AS t WHERE t.[key_path_type] = v.[key_path_type])
GO

INSERT INTO [dbo].[prod_permission] ([name])
SELECT v.[name] FROM (VALUES (N'Enabled'), (N'Disabled'), (N'Not set')) AS v ([name])
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_permission] AS t WHERE t.[name] = v.[name])
GO

INSERT INTO [dbo].[prod_product] ([name])
SELECT v.[name] FROM (VALUES (N'lanroNia')) AS v ([name])
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_product] AS t WHERE t.[name] = v.[name])
GO

INSERT INTO [dbo].[prod_task_status] ([task_status])
SELECT v.[task_status] FROM (VALUES (N'QUEUED'), (N'PAUSED'), (N'RUNNING'), (N'CANCELLED'), (N'FAILED'), (N'COMPLETED')) AS v ([task_status])
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_task_status] AS t WHERE t.[task_status] = v.[task_status])
GO

INSERT INTO [dbo].[rel_actor_type] ([identifier])
SELECT v.[identifier] FROM (VALUES (N'asm_application'), (N'msi_file'), (N'msi_class'), (N'asm_fileinfo'), (N'clsid'), (N'snap_os_regroot_regkey_regvalue'), (N'snap_os_directory_filename')) AS v ([identifier])
WHERE NOT EXISTS (SELECT * FROM [dbo].[rel_actor_type] AS t WHERE t.[identifier] = v.[identifier])
GO

INSERT INTO [dbo].[rep_type] ([identifier])
SELECT v.[identifier] FROM (VALUES (N'int32'), (N'int64'), (N'string'), (N'datetime'), (N'version'), (N'xml')) AS v ([identifier])
WHERE NOT EXISTS (SELECT * FROM [dbo].[rep_type] AS t WHERE t.[identifier] = v.[identifier])
GO

INSERT INTO [dbo].[prod_component] ([component], [product_id])
SELECT v.[component], p.[product_id]
FROM (VALUES (N'installer'), (N'BOL'), (N'GUI')) AS v ([component])
CROSS JOIN [dbo].[prod_product] AS p
WHERE p.[name] = N'lanroNia'
AND NOT EXISTS (SELECT * FROM [dbo].[prod_component] AS t WHERE t.[component] = v.[component] AND t.[product_id] = p.[product_id])
GO

-- The system attributes the code names (StandardAttributes, 020): the date a module analysed the application, and the
-- customer's key for it.
INSERT INTO [dbo].[atr_attribute] ([unique_identifier], [name], [data_type], [module_dependant], [locked], [show_in_applist], [show_in_overview], [show_in_issues_action], [show_in_remediation], [order], [is_system])
SELECT v.[unique_identifier], v.[name], v.[data_type], v.[module_dependant], 1, 0, 0, 0, 0, v.[order], 1
FROM (VALUES (N'analyzed_date', N'Analyzed Date', N'DATE', 1, 0), (N'customer_key', N'Customer Key', N'STRING', 0, 1)) AS v ([unique_identifier], [name], [data_type], [module_dependant], [order])
WHERE NOT EXISTS (SELECT * FROM [dbo].[atr_attribute] AS t WHERE t.[unique_identifier] = v.[unique_identifier])
GO

-- The group types by the numbers moe_group.Type (022) gives them: AdGroup 1, AdSom 2, SccmCollection 3.
SET IDENTITY_INSERT [dbo].[moe_group_type] ON
INSERT INTO [dbo].[moe_group_type] ([type_id], [name])
SELECT v.[type_id], v.[name] FROM (VALUES (1, N'AdGroup'), (2, N'AdSom'), (3, N'SccmCollection')) AS v ([type_id], [name])
WHERE NOT EXISTS (SELECT * FROM [dbo].[moe_group_type] AS t WHERE t.[type_id] = v.[type_id])
SET IDENTITY_INSERT [dbo].[moe_group_type] OFF
GO

-- The first user (044 Authoriser.Login; 035 LicenseDataDoer and 024 Database ask for him): Administrator, password
-- "admin" (stored as 044 User.ValidatePassword checks it: the SHA-1 of its UTF-16 text, in base64), in the system role
-- Administrators (040 GALNORIOMenuStrip) with every facility the code names (016 UIPrivileges; 044 User's Can...).
INSERT INTO [dbo].[prod_facility] ([name])
SELECT v.[name] FROM (VALUES (N'Actions: Administer'), (N'Actions: Read'), (N'Application Compatibility: Administer'),
    (N'Application Compatibility: Read'), (N'Application Groups: Administer'), (N'Application Groups: Manage'),
    (N'Application Groups: Read'), (N'Application Relationships: Administer'), (N'Application Relationships: Read'),
    (N'Applications: Import'), (N'Applications: Read'), (N'Attributes: Administer'), (N'Attributes: Manage'),
    (N'Attributes: Read'), (N'Charts: Read'), (N'External Data Source: Administer'), (N'External Data Source: Delete'),
    (N'External Data Source: Read'), (N'External Data Source: Update'), (N'Fingerprint: Administer'),
    (N'Fingerprint: Read'), (N'Licensing: Administer'), (N'Licensing: Read'), (N'Locks: Administer'), (N'Locks: Manage'),
    (N'Locks: Read'), (N'Login'), (N'Platform: Read'), (N'ProcessingTasks: Administer'), (N'ProcessingTasks: Read'),
    (N'Report Customisations: Administer'), (N'Report Customisations: Read'), (N'Reports: Manage'), (N'Reports: Read'),
    (N'Roles: Administer'), (N'Roles: Read'), (N'RuleModules: Administer'), (N'RuleModules: Read'),
    (N'Users: Administer'), (N'Users: Manage Settings'), (N'Users: Read')) AS v ([name])
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_facility] AS t WHERE t.[name] = v.[name])
GO

INSERT INTO [dbo].[prod_role] ([name], [description], [system])
SELECT N'Administrators', N'Administers LanroNia: every facility', 1
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_role] AS t WHERE t.[name] = N'Administrators')
GO

INSERT INTO [dbo].[prod_product_role] ([product_id], [role_id])
SELECT p.[product_id], r.[role_id]
FROM [dbo].[prod_product] AS p CROSS JOIN [dbo].[prod_role] AS r
WHERE p.[name] = N'lanroNia' AND r.[name] = N'Administrators'
AND NOT EXISTS (SELECT * FROM [dbo].[prod_product_role] AS t WHERE t.[product_id] = p.[product_id] AND t.[role_id] = r.[role_id])
GO

INSERT INTO [dbo].[prod_product_role_facility_permission] ([product_role_id], [facility_id], [permission_id])
SELECT pr.[product_role_id], f.[facility_id], pm.[permission_id]
FROM [dbo].[prod_product_role] AS pr
INNER JOIN [dbo].[prod_product] AS p ON p.[product_id] = pr.[product_id] AND p.[name] = N'lanroNia'
INNER JOIN [dbo].[prod_role] AS r ON r.[role_id] = pr.[role_id] AND r.[name] = N'Administrators'
CROSS JOIN [dbo].[prod_facility] AS f
CROSS JOIN [dbo].[prod_permission] AS pm
WHERE pm.[name] = N'Enabled'
AND NOT EXISTS (SELECT * FROM [dbo].[prod_product_role_facility_permission] AS t WHERE t.[product_role_id] = pr.[product_role_id] AND t.[facility_id] = f.[facility_id])
GO

INSERT INTO [dbo].[prod_user] ([login], [display_name], [password], [system], [active_directory_synchronised], [locale_id])
SELECT N'Administrator', N'Administrator', N'fIdUH9Pz71AW4S1BGQDIemBGqOg=', 1, 0, 0
WHERE NOT EXISTS (SELECT * FROM [dbo].[prod_user] AS t WHERE t.[login] = N'Administrator')
GO

INSERT INTO [dbo].[prod_product_role_user] ([product_id], [role_id], [user_id], [system])
SELECT p.[product_id], r.[role_id], u.[user_id], 1
FROM [dbo].[prod_product] AS p CROSS JOIN [dbo].[prod_role] AS r CROSS JOIN [dbo].[prod_user] AS u
WHERE p.[name] = N'lanroNia' AND r.[name] = N'Administrators' AND u.[login] = N'Administrator'
AND NOT EXISTS (SELECT * FROM [dbo].[prod_product_role_user] AS t WHERE t.[product_id] = p.[product_id] AND t.[user_id] = u.[user_id])
GO
