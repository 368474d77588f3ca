-- Removes the journal entries a data source ({SOURCE_ID}) wrote for the applications (transient ids) and the module.
DELETE      c
FROM        [dbo].[asm_compatibility_comment] AS c
INNER JOIN  [dbo].[asm_sticky_application] AS sa ON sa.[sticky_application_id] = c.[sticky_application_id]
INNER JOIN  [dbo].[asm_rule_module] AS rm ON rm.[rule_module_id] = c.[rule_module_id]
WHERE       sa.[application_id]	IN ( {APP_ID} )		AND c.[source_id] IN ( {SOURCE_ID} )
AND         rm.[identifier] = '{RULE_MODULE_IDENTIFIER}'
