-- Notes that the processing run ended the rule (named by its module, group and identifier), with its success and reason.
UPDATE      pr
SET         pr.[ended] = GETUTCDATE(), pr.[success] = %SUCCESS%, pr.[reason] = N'%REASON%'
FROM        [dbo].[asm_processing_rule] AS pr
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = pr.[rule_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       pr.[processing_id] = %PROCESSING_ID% AND pr.[ended] IS NULL
AND         m.[identifier] = N'%RULE_MODULE%' AND g.[identifier] = N'%RULE_GROUP%' AND r.[identifier] = N'%RULE%'
