-- The actions chosen for the module's rules: rule, group and module identifiers, action and sub action identifiers,
-- whether system.
SELECT      r.[identifier], g.[identifier], m.[identifier], a.[identifier], sa.[identifier], c.[is_system]
FROM        [dbo].[act_choice] AS c
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = c.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = c.[rule_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[identifier] = N'{%RULE_MODULE_IDENTIFIER%}'
