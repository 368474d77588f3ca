-- A new sticky application gets an empty value of each attribute that does not depend on a module.
INSERT INTO [dbo].[atr_application_attribute] ([sticky_application_id], [attribute_id], [module_id], [text_value], [float_value], [date_value], [boolean_value], [pick_value_id], [rag_value])
SELECT      @sticky_application_id, a.[attribute_id], NULL, NULL, NULL, NULL, NULL, NULL, NULL
FROM        [dbo].[atr_attribute] AS a
WHERE       a.[module_dependant] = 0
AND         NOT EXISTS (SELECT * FROM [dbo].[atr_application_attribute] AS v WHERE v.[sticky_application_id] = @sticky_application_id AND v.[attribute_id] = a.[attribute_id])
