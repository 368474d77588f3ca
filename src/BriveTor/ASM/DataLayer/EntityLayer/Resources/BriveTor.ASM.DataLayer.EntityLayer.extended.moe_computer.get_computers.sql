-- The computers (all, or the members of the group @group_name of type @group_type), with their OS, their organisational
-- unit and how many packages and applications are installed on them.
SELECT      c.[computer_id], c.[unique_name], c.[name], c.[dns_name], o.[name] AS [os],
            (SELECT TOP 1 g.[unique_name] FROM [dbo].[moe_computer_group] AS cg
             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = cg.[group_id]
             INNER JOIN [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
             WHERE cg.[computer_id] = c.[computer_id] AND t.[name] = N'AdSom' ORDER BY cg.[direct] DESC) AS [ou],
            (SELECT COUNT(DISTINCT i.[package_id]) FROM [dbo].[moe_computer_installation] AS ci
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = ci.[installation_id]
             WHERE ci.[computer_id] = c.[computer_id] AND ISNULL(ci.[denied], 0) = 0) AS [packages],
            (SELECT COUNT(DISTINCT i.[sticky_application_id]) FROM [dbo].[moe_computer_installation] AS ci
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = ci.[installation_id]
             WHERE ci.[computer_id] = c.[computer_id] AND ISNULL(ci.[denied], 0) = 0) AS [applications]
FROM        [dbo].[moe_computer] AS c
LEFT JOIN   [dbo].[moe_os] AS o ON o.[os_id] = c.[os_id]
WHERE       @group_name IS NULL
OR          EXISTS (SELECT * FROM [dbo].[moe_computer_group] AS cg
                    INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = cg.[group_id]
                    INNER JOIN [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
                    WHERE cg.[computer_id] = c.[computer_id] AND g.[unique_name] = @group_name AND (@group_type IS NULL OR t.[name] = @group_type))
ORDER BY    c.[unique_name]
