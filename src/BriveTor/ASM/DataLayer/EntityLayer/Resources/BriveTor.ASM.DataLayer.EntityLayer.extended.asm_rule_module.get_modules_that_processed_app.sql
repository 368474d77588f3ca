-- The application, then the modules whose rules ran over it since it was loaded.
SELECT [sticky_application_id], [application_id] FROM [dbo].[asm_sticky_application] WHERE [sticky_application_id] = %APP_SID%

SELECT DISTINCT g.[rule_module_id]
FROM        [dbo].[asm_processing_application] AS pa
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = pa.[application_id]
INNER JOIN  [dbo].[asm_processing] AS p ON p.[processing_id] = pa.[processing_id]
INNER JOIN  [dbo].[asm_processing_rule] AS pr ON pr.[processing_id] = p.[processing_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = pr.[rule_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
WHERE       s.[sticky_application_id] = %APP_SID% AND p.[started] >= '%DATE_LOADED%'
