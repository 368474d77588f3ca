-- Every attribute with its value, type, description and the entity it belongs to.
SELECT      aa.[att_attribute_id], aa.[att_type_id], aa.[att_name_id], aa.[att_datum_id], aa.[att_culture_id],
            aa.[att_parent_attribute_id], aa.[is_system], aa.[is_active], aa.[identifier], aa.[description_id],
            aa.[short_identifier], aa.[is_modified], CAST(ad.[datum] AS NVARCHAR(4000)) AS [datum],
            at.[type_name] AS [attribute_type], ads.[description], an.[attribute_name] AS [name],
            ISNULL(et.[type_name], CASE WHEN aa.[att_parent_attribute_id] IS NOT NULL THEN N'attribute' END) AS [entity_type],
            ea.[system_entity_id], CASE WHEN et.[type_name] = N'rule' THEN ea.[system_entity_id] END AS [rule_id]
FROM        [dbo].[att_attribute] AS aa
INNER JOIN  [dbo].[att_type] AS at ON at.[att_type_id] = aa.[att_type_id]
INNER JOIN  [dbo].[att_name] AS an ON an.[att_name_id] = aa.[att_name_id]
LEFT JOIN   [dbo].[att_datum] AS ad ON ad.[att_datum_id] = aa.[att_datum_id]
LEFT JOIN   [dbo].[att_description] AS ads ON ads.[description_id] = aa.[description_id]
LEFT JOIN   [dbo].[att_entity_attribute] AS ea ON ea.[att_attribute_id] = aa.[att_attribute_id]
LEFT JOIN   [dbo].[att_entity_type] AS et ON et.[att_entity_type_id] = ea.[att_entity_type_id]
