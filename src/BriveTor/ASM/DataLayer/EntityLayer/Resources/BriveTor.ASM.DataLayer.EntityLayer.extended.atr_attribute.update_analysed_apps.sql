-- The applications the module is processing get today as their analysed date (the system attribute analyzed_date) for it.
DECLARE @attribute_id INT
SELECT @attribute_id = [attribute_id] FROM [dbo].[atr_attribute] WHERE [unique_identifier] = N'analyzed_date'

UPDATE      v
SET         v.[date_value] = GETUTCDATE()
FROM        [dbo].[atr_application_attribute] AS v
INNER JOIN  [dbo].[asm_sticky_application_rule_module] AS sarm ON sarm.[sticky_application_id] = v.[sticky_application_id] AND sarm.[rule_module_id] = v.[module_id]
INNER JOIN  [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sarm.[sticky_application_state_id]
WHERE       v.[attribute_id] = @attribute_id AND v.[module_id] = {MODULEID} AND st.[sticky_application_state] = N'Processing'

INSERT INTO [dbo].[atr_application_attribute] ([sticky_application_id], [attribute_id], [module_id], [date_value])
SELECT      sarm.[sticky_application_id], @attribute_id, {MODULEID}, GETUTCDATE()
FROM        [dbo].[asm_sticky_application_rule_module] AS sarm
INNER JOIN  [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sarm.[sticky_application_state_id]
WHERE       sarm.[rule_module_id] = {MODULEID} AND st.[sticky_application_state] = N'Processing' AND @attribute_id IS NOT NULL
AND         NOT EXISTS (SELECT * FROM [dbo].[atr_application_attribute] AS v
                        WHERE v.[sticky_application_id] = sarm.[sticky_application_id] AND v.[attribute_id] = @attribute_id AND v.[module_id] = {MODULEID})
