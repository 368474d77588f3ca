-- What an earlier import of the source linked to each installation (by its unique name): its application, fingerprint and
-- grouping.
SELECT      i.[unique_name], i.[sticky_application_id], i.[fingerprint_id], i.[grouping_id]
FROM        [dbo].[moe_installation] AS i
INNER JOIN  [dbo].[gen_entity] AS e ON e.[entity_id] = i.[entity_id]
WHERE       e.[source_id] = @source_id AND i.[unique_name] IS NOT NULL
