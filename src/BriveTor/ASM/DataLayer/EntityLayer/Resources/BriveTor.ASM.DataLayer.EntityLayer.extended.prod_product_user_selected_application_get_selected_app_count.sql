-- How many of the applications held (those the module analysed, when one is named) the user has in the selection.
SELECT      COUNT(DISTINCT s.[sticky_application_id])
FROM        [dbo].[prod_product_user_selected_application] AS u
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = u.[application_id] AND s.[application_id] IS NOT NULL
WHERE       u.[user_id] = {USER_ID} AND u.[selection_id] = {SELECTION_ID}
AND         (N'{MODULE_IDENTIFIER}' = N''
             OR EXISTS (SELECT * FROM [dbo].[asm_sticky_application_rule_module] AS sarm
                        INNER JOIN [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = sarm.[rule_module_id]
                        INNER JOIN [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sarm.[sticky_application_state_id]
                        WHERE sarm.[sticky_application_id] = s.[sticky_application_id] AND m.[identifier] = N'{MODULE_IDENTIFIER}'
                        AND st.[sticky_application_state] = N'Analysed'))
