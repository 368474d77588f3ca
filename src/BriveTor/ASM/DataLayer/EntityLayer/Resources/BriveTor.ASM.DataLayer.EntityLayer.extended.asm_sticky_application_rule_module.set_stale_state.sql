-- The applications the module analysed become stale for it.
UPDATE      [dbo].[asm_sticky_application_rule_module]
SET         [sticky_application_state_id] = (SELECT [sticky_application_state_id] FROM [dbo].[asm_sticky_application_state] WHERE [sticky_application_state] = N'Stale')
WHERE       [rule_module_id] = {MODULE_ID}
AND         [sticky_application_state_id] = (SELECT [sticky_application_state_id] FROM [dbo].[asm_sticky_application_state] WHERE [sticky_application_state] = N'Analysed')
