-- Keeps the actions' visibility whole: rows of removed modules or actions go, and each open query module gets a (visible)
-- row for every action it has none for.
DELETE FROM [dbo].[act_visibility] WHERE [rule_module_id] NOT IN (SELECT [rule_module_id] FROM [dbo].[asm_rule_module])
DELETE FROM [dbo].[act_visibility] WHERE [action_id] NOT IN (SELECT [action_id] FROM [dbo].[act_action])

INSERT INTO [dbo].[act_visibility] ([action_id], [rule_module_id], [is_system], [invisible])
SELECT      a.[action_id], m.[rule_module_id], 0, 0
FROM        [dbo].[asm_rule_module] AS m
CROSS JOIN  [dbo].[act_action] AS a
WHERE       m.[openquery] = 1
AND         NOT EXISTS (SELECT * FROM [dbo].[act_visibility] AS v WHERE v.[action_id] = a.[action_id] AND v.[rule_module_id] = m.[rule_module_id])
