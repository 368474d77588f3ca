-- The computers and users of a group that an installation of the source targets get that installation (indirectly).
INSERT INTO [dbo].[moe_computer_installation] ([computer_id], [denied], [direct], [entity_id], [status_id], [installation_id])
SELECT DISTINCT cg.[computer_id], gi.[denied], 0, gi.[entity_id], NULL, gi.[installation_id]
FROM        [dbo].[moe_group_installation] AS gi
INNER JOIN  [dbo].[gen_entity] AS e ON e.[entity_id] = gi.[entity_id]
INNER JOIN  [dbo].[moe_computer_group] AS cg ON cg.[group_id] = gi.[group_id]
WHERE       e.[source_id] = {SOURCE_ID}
AND         NOT EXISTS (SELECT * FROM [dbo].[moe_computer_installation] AS ci WHERE ci.[computer_id] = cg.[computer_id] AND ci.[installation_id] = gi.[installation_id])

INSERT INTO [dbo].[moe_user_installation] ([denied], [direct], [entity_id], [status_id], [installation_id], [user_id])
SELECT DISTINCT gi.[denied], 0, gi.[entity_id], NULL, gi.[installation_id], ug.[user_id]
FROM        [dbo].[moe_group_installation] AS gi
INNER JOIN  [dbo].[gen_entity] AS e ON e.[entity_id] = gi.[entity_id]
INNER JOIN  [dbo].[moe_user_group] AS ug ON ug.[group_id] = gi.[group_id]
WHERE       e.[source_id] = {SOURCE_ID}
AND         NOT EXISTS (SELECT * FROM [dbo].[moe_user_installation] AS ui WHERE ui.[user_id] = ug.[user_id] AND ui.[installation_id] = gi.[installation_id])
