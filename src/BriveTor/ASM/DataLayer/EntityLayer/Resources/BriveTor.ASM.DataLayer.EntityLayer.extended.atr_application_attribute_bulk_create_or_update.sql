-- Sets the attribute (@attribute_id, for @module_id) of each application {APP_SIDS} to the values bound: updated where
-- the application has it, added where not.
UPDATE      [dbo].[atr_application_attribute]
SET         [text_value] = @text_value, [float_value] = @float_value, [date_value] = @date_value,
            [boolean_value] = @boolean_value, [pick_value_id] = @pick_value_id, [rag_value] = @rag_value
WHERE       [sticky_application_id] IN ({APP_SIDS}) AND [attribute_id] = @attribute_id
AND         ([module_id] = @module_id OR ([module_id] IS NULL AND @module_id IS NULL))

INSERT INTO [dbo].[atr_application_attribute] ([sticky_application_id], [attribute_id], [module_id], [text_value], [float_value], [date_value], [boolean_value], [pick_value_id], [rag_value])
SELECT      s.[sticky_application_id], @attribute_id, @module_id, @text_value, @float_value, @date_value, @boolean_value, @pick_value_id, @rag_value
FROM        [dbo].[asm_sticky_application] AS s
WHERE       s.[sticky_application_id] IN ({APP_SIDS})
AND         NOT EXISTS (SELECT * FROM [dbo].[atr_application_attribute] AS v
                        WHERE v.[sticky_application_id] = s.[sticky_application_id] AND v.[attribute_id] = @attribute_id
                        AND (v.[module_id] = @module_id OR (v.[module_id] IS NULL AND @module_id IS NULL)))
