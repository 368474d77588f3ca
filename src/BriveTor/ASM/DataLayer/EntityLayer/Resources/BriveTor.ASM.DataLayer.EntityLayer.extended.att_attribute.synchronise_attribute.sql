-- The attribute of this identifier that the parent entity (of the type named, or the parent attribute) has.
SELECT      aa.[att_attribute_id], aa.[att_type_id], aa.[att_name_id], aa.[att_datum_id], aa.[att_culture_id],
            aa.[att_parent_attribute_id], aa.[is_system], aa.[is_active], aa.[identifier], aa.[description_id],
            aa.[short_identifier], aa.[is_modified], CAST(ad.[datum] AS NVARCHAR(4000)) AS [datum],
            at.[type_name] AS [attribute_type], ads.[description]
FROM        [dbo].[att_attribute] AS aa
INNER JOIN  [dbo].[att_type] AS at ON at.[att_type_id] = aa.[att_type_id]
LEFT JOIN   [dbo].[att_datum] AS ad ON ad.[att_datum_id] = aa.[att_datum_id]
LEFT JOIN   [dbo].[att_description] AS ads ON ads.[description_id] = aa.[description_id]
WHERE       aa.[identifier] = N'{ATTRIBUTE_IDENTIFIER}'
AND         (   (N'{PARENT_TYPE_NAME}' = N'attribute' AND aa.[att_parent_attribute_id] = {PARENT_ENTITY_ID})
             OR EXISTS (SELECT * FROM [dbo].[att_entity_attribute] AS ea
                        INNER JOIN [dbo].[att_entity_type] AS et ON et.[att_entity_type_id] = ea.[att_entity_type_id]
                        WHERE ea.[att_attribute_id] = aa.[att_attribute_id] AND et.[type_name] = N'{PARENT_TYPE_NAME}'
                        AND ea.[system_entity_id] = {PARENT_ENTITY_ID}))
