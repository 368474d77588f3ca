-- The migrations (pre image to post image) that the module's rules can assess: their pre and post OS families are ones a
-- rule asks for before and after the migration.
SELECT      d.[delta_id], pre_os.[os_id] AS [pre_os_id], post_os.[os_id] AS [post_os_id], pre_os.[product_name] AS [preos],
            post_os.[product_name] AS [postos], pre_image.[name] AS [preimage], i.[name] AS [postimage],
            d.[pre_image_id], d.[post_image_id], pre_image.[identifier] AS [pre_image_identifier], i.[identifier] AS [post_image_identifier]
FROM        [dbo].[dep_delta] AS d
INNER JOIN  [dbo].[snap_image] AS pre_image ON pre_image.[image_id] = d.[pre_image_id]
INNER JOIN  [dbo].[snap_os] AS pre_os ON pre_os.[os_id] = pre_image.[os_id]
INNER JOIN  [dbo].[snap_image] AS i ON i.[image_id] = d.[post_image_id]
INNER JOIN  [dbo].[snap_os] AS post_os ON post_os.[os_id] = i.[os_id]
WHERE       EXISTS (SELECT *
                    FROM [dbo].[asm_rule_module] AS m
                    INNER JOIN [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
                    INNER JOIN [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id]
                    INNER JOIN [dbo].[asm_rule_os_family] AS rpre ON rpre.[rule_id] = r.[rule_id] AND rpre.[pre_os] = 1
                    INNER JOIN [dbo].[snap_os_family] AS fpre ON fpre.[family_id] = rpre.[family_id]
                    INNER JOIN [dbo].[asm_rule_os_family] AS rpost ON rpost.[rule_id] = r.[rule_id] AND rpost.[pre_os] = 0
                    INNER JOIN [dbo].[snap_os_family] AS fpost ON fpost.[family_id] = rpost.[family_id]
                    WHERE m.[identifier] = N'{MODULE_IDENTIFIER}'
                    AND fpre.[family_identifier] = pre_os.[family_identifier] AND fpost.[family_identifier] = post_os.[family_identifier])
