-- Which actions the modules (the one named, or % for all) show: action and module identifiers, whether system, invisible.
SELECT      a.[identifier], m.[identifier], v.[is_system], v.[invisible]
FROM        [dbo].[act_visibility] AS v
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = v.[action_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = v.[rule_module_id]
WHERE       m.[identifier] LIKE N'{%RULE_MODULE_IDENTIFIER%}'
