-- The images (post, and pre for a migration) the profile configures for the module, with their OS.
SELECT      pm.[prod_image_profile_user_module_id] AS [module_config_id], m.[rule_module_id], m.[identifier], m.[product],
            m.[name] AS [modulename],
            post_image.[image_id] AS [post_image_id], post_image.[name] AS [post_name], post_image.[description] AS [post_description], post_image.[identifier] AS [post_identifier], post_image.[layerset_id] AS [post_layerset_id],
            post_os.[os_id] AS [post_os_id], post_os.[product_name] AS [post_product_name], post_os.[major_version] AS [post_major_version], post_os.[minor_version] AS [post_minor_version],
            post_os.[build_number] AS [post_build_number], post_os.[csd_version] AS [post_csd_version], post_os.[is_system] AS [post_is_system],
            pre_image.[image_id] AS [pre_image_id], pre_image.[name] AS [pre_name], pre_image.[description] AS [pre_description], pre_image.[identifier] AS [pre_identifier], pre_image.[layerset_id] AS [pre_layerset_id],
            pre_os.[os_id] AS [pre_os_id], pre_os.[product_name] AS [pre_product_name], pre_os.[major_version] AS [pre_major_version], pre_os.[minor_version] AS [pre_minor_version],
            pre_os.[build_number] AS [pre_build_number], pre_os.[csd_version] AS [pre_csd_version], pre_os.[is_system] AS [pre_is_system]
FROM        [dbo].[prod_image_profile] AS p
INNER JOIN  [dbo].[prod_image_profile_user_module] AS pm ON pm.[prod_image_profile_id] = p.[prod_image_profile_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = pm.[rule_module_id]
LEFT JOIN   [dbo].[snap_image] AS post_image ON post_image.[image_id] = pm.[image_id]
LEFT JOIN   [dbo].[snap_os] AS post_os ON post_os.[os_id] = post_image.[os_id]
LEFT JOIN   [dbo].[snap_image] AS pre_image ON pre_image.[image_id] = pm.[pre_image_id]
LEFT JOIN   [dbo].[snap_os] AS pre_os ON pre_os.[os_id] = pre_image.[os_id]
WHERE       p.[name] = N'{PROFILE_NAME}' AND m.[identifier] = N'{MODULE_IDENTIFIER}'
