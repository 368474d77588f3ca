-- Notes that the processing run started the rule (named by its module, group and identifier).
INSERT INTO [dbo].[asm_processing_rule] ([processing_id], [rule_id], [started], [ended], [success], [reason])
SELECT      %PROCESSING_ID%, r.[rule_id], GETUTCDATE(), NULL, NULL, NULL
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[identifier] = N'%RULE_MODULE%' AND g.[identifier] = N'%RULE_GROUP%' AND r.[identifier] = N'%RULE%'
