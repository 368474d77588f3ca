-- Each installation of the source counts the users and computers it is installed for (not denied).
UPDATE      i
SET         i.[target_users] = (SELECT COUNT(DISTINCT ui.[user_id]) FROM [dbo].[moe_user_installation] AS ui
                                WHERE ui.[installation_id] = i.[installation_id] AND ISNULL(ui.[denied], 0) = 0),
            i.[target_computers] = (SELECT COUNT(DISTINCT ci.[computer_id]) FROM [dbo].[moe_computer_installation] AS ci
                                    WHERE ci.[installation_id] = i.[installation_id] AND ISNULL(ci.[denied], 0) = 0)
FROM        [dbo].[moe_installation] AS i
INNER JOIN  [dbo].[gen_entity] AS e ON e.[entity_id] = i.[entity_id]
WHERE       e.[source_id] = @source_id
