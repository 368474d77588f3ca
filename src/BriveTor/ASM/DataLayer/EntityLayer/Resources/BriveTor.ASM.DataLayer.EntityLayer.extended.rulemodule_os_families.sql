-- For each module, the OS families its rules need (pre_os: before the migration), with the images of each family.
SELECT DISTINCT m.[rule_module_id], m.[name], m.[identifier], f.[family_name], f.[family_identifier], rf.[pre_os],
            ISNULL(i.[image_id], 0) AS [image_id], ISNULL(i.[name], N'') AS [image_name]
FROM        [dbo].[asm_rule_module] AS m
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_os_family] AS rf ON rf.[rule_id] = r.[rule_id]
INNER JOIN  [dbo].[snap_os_family] AS f ON f.[family_id] = rf.[family_id]
LEFT JOIN   [dbo].[snap_os] AS o ON o.[family_identifier] = f.[family_identifier]
LEFT JOIN   [dbo].[snap_image] AS i ON i.[os_id] = o.[os_id]
