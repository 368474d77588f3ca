-- An open query rule with no action chosen takes the actions suggested for it.
INSERT INTO [dbo].[act_choice] ([sub_action_id], [rule_id], [is_system])
SELECT DISTINCT s.[sub_action_id], r.[rule_id], s.[is_system]
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[act_suggestion] AS s ON s.[rule_id] = r.[rule_id]
WHERE       r.[openquery] = 1
AND         NOT EXISTS (SELECT * FROM [dbo].[act_choice] AS c WHERE c.[rule_id] = r.[rule_id])
