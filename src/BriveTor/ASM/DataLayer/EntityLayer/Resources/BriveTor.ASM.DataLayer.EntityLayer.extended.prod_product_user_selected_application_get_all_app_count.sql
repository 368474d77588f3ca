-- How many applications can be selected: those held (those the module analysed, when one is named).
SELECT      COUNT(*)
FROM        [dbo].[asm_sticky_application] AS s
WHERE       s.[application_id] IS NOT NULL
AND         (N'{MODULE_IDENTIFIER}' = N''
             OR EXISTS (SELECT * FROM [dbo].[asm_sticky_application_rule_module] AS sarm
                        INNER JOIN [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = sarm.[rule_module_id]
                        INNER JOIN [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sarm.[sticky_application_state_id]
                        WHERE sarm.[sticky_application_id] = s.[sticky_application_id] AND m.[identifier] = N'{MODULE_IDENTIFIER}'
                        AND st.[sticky_application_state] = N'Analysed'))
