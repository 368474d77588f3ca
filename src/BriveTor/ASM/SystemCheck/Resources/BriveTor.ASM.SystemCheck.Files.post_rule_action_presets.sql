-- Database.CreateActionPresets, after the presets and each rule module's preset links are written: suggestions and
-- choices of rules or sub-actions that are no more go, and each rule without a chosen action takes the system's
-- suggestion for it (the first sub-action suggested for the rule, or for its group or module when the rule has none).
DELETE FROM [dbo].[act_suggestion]
WHERE [sub_action_id] NOT IN (SELECT [sub_action_id] FROM [dbo].[act_sub_action])
   OR ([rule_id] IS NOT NULL AND [rule_id] NOT IN (SELECT [rule_id] FROM [dbo].[asm_rule]))

DELETE FROM [dbo].[act_choice]
WHERE [sub_action_id] NOT IN (SELECT [sub_action_id] FROM [dbo].[act_sub_action])
   OR [rule_id] NOT IN (SELECT [rule_id] FROM [dbo].[asm_rule])

INSERT INTO [dbo].[act_choice] ([sub_action_id], [rule_id], [is_system])
SELECT s.[sub_action_id], r.[rule_id], 1
FROM [dbo].[asm_rule] r
CROSS APPLY (SELECT TOP 1 sg.[sub_action_id]
             FROM [dbo].[act_suggestion] sg
             LEFT JOIN [dbo].[asm_rule_group] g ON g.[rule_group_id] = r.[rule_group_id]
             WHERE sg.[is_system] = 1
               AND (sg.[rule_id] = r.[rule_id]
                    OR (sg.[rule_id] IS NULL AND sg.[rule_group_id] = r.[rule_group_id])
                    OR (sg.[rule_id] IS NULL AND sg.[rule_group_id] IS NULL AND sg.[rule_module_id] = g.[rule_module_id]))
             ORDER BY CASE WHEN sg.[rule_id] IS NOT NULL THEN 0 WHEN sg.[rule_group_id] IS NOT NULL THEN 1 ELSE 2 END, sg.[suggestion_id]) s
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[act_choice] c WHERE c.[rule_id] = r.[rule_id])
