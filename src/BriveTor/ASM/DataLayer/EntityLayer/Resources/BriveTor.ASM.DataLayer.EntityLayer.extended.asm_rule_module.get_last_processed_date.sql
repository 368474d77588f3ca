-- The module, then when (and by whom) its rules last ran.
SELECT [rule_module_id], [identifier] FROM [dbo].[asm_rule_module] WHERE [identifier] = @identifier

SELECT TOP 1 p.[started], p.[user_login]
FROM        [dbo].[asm_processing] AS p
INNER JOIN  [dbo].[asm_processing_rule] AS pr ON pr.[processing_id] = p.[processing_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = pr.[rule_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[identifier] = @identifier
ORDER BY    p.[started] DESC
