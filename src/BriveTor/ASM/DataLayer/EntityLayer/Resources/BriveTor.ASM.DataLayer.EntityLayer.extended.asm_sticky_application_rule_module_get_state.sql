-- The state of the sticky applications {APP_IDS} for the modules {RULEMODULE_IDS}.
SELECT      sarm.[sticky_application_id] AS [ApplicationId], sarm.[rule_module_id] AS [RuleModuleId],
            st.[sticky_application_state] AS [State], sarm.[sticky_application_state_details] AS [StateDetails]
FROM        [dbo].[asm_sticky_application_rule_module] AS sarm
INNER JOIN  [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sarm.[sticky_application_state_id]
WHERE       sarm.[sticky_application_id] IN ({APP_IDS}) AND sarm.[rule_module_id] IN ({RULEMODULE_IDS})
