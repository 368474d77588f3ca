-- The users (all, or the members of the group @group_name of type @group_type), with their organisational unit and how many
-- packages and applications are installed for them.
SELECT      u.[user_id], u.[unique_name], u.[name], u.[domain],
            (SELECT TOP 1 g.[unique_name] FROM [dbo].[moe_user_group] AS ug
             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = ug.[group_id]
             INNER JOIN [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
             WHERE ug.[user_id] = u.[user_id] AND t.[name] = N'AdSom' ORDER BY ug.[direct] DESC) AS [ou],
            (SELECT COUNT(DISTINCT i.[package_id]) FROM [dbo].[moe_user_installation] AS ui
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = ui.[installation_id]
             WHERE ui.[user_id] = u.[user_id] AND ISNULL(ui.[denied], 0) = 0) AS [packages],
            (SELECT COUNT(DISTINCT i.[sticky_application_id]) FROM [dbo].[moe_user_installation] AS ui
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = ui.[installation_id]
             WHERE ui.[user_id] = u.[user_id] AND ISNULL(ui.[denied], 0) = 0) AS [applications]
FROM        [dbo].[moe_user] AS u
WHERE       @group_name IS NULL
OR          EXISTS (SELECT * FROM [dbo].[moe_user_group] AS ug
                    INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = ug.[group_id]
                    INNER JOIN [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
                    WHERE ug.[user_id] = u.[user_id] AND g.[unique_name] = @group_name AND (@group_type IS NULL OR t.[name] = @group_type))
ORDER BY    u.[unique_name]
