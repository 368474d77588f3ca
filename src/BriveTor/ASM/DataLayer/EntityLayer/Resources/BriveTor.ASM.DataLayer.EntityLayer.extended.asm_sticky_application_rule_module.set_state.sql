-- Sets the state (and its details) of the applications {APP_IDS} (transient ids) for the module.
UPDATE      sarm
SET         sarm.[sticky_application_state_id] = {STATE_ID}, sarm.[sticky_application_state_details] = {STATE_DETAILS}
FROM        [dbo].[asm_sticky_application_rule_module] AS sarm
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = sarm.[sticky_application_id]
WHERE       sarm.[rule_module_id] = {MODULE_ID} AND s.[application_id] IN ({APP_IDS})

INSERT INTO [dbo].[asm_sticky_application_rule_module] ([sticky_application_id], [rule_module_id], [sticky_application_state_id], [sticky_application_state_details])
SELECT      s.[sticky_application_id], {MODULE_ID}, {STATE_ID}, {STATE_DETAILS}
FROM        [dbo].[asm_sticky_application] AS s
WHERE       s.[application_id] IN ({APP_IDS})
AND         NOT EXISTS (SELECT * FROM [dbo].[asm_sticky_application_rule_module] AS x WHERE x.[sticky_application_id] = s.[sticky_application_id] AND x.[rule_module_id] = {MODULE_ID})
