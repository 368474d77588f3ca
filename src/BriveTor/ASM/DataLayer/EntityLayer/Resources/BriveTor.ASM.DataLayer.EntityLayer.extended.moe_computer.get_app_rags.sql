-- moe_computer.GetAppRags / GetAppRagsTable: the computers (those named in @computers, <root><n>unique name</n>...</root>;
-- else the members of the group @group_unique_name of type @group_type; else all) with their OS and organisational unit
-- and how many of the applications installed on them are red, amber, green, locked or unknown in module {MODULE_NAME}'s
-- reporting repository (repository_assessment_application_{MODULE_NAME}: the overall RAG of the image pair @pre_image_id,
-- @image_id, the user @user_id's where the module assesses by user; locked applications are counted apart, those the
-- repository does not hold as unknown). @report_id: the repository holds one assessment per module and image pair.
-- [domain] is blank: the caller works it out from the DNS or unique name.
WITH [rags] AS (
    SELECT      t.[sticky_application_id_static] AS [sticky_application_id],
                MAX(CASE WHEN t.[locked_static] = 1 THEN 99 WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] ELSE -1 END) AS [rag]
    FROM        [dbo].[repository_assessment_application_{MODULE_NAME}] AS t
    WHERE       (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
    AND         ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
    GROUP BY    t.[sticky_application_id_static]
),
[computers] AS (
    SELECT      c.[computer_id], c.[unique_name], c.[name], c.[dns_name], c.[os_id]
    FROM        [dbo].[moe_computer] AS c
    WHERE       (@computers IS NULL AND @group_unique_name IS NULL)
    OR          (@computers IS NOT NULL AND c.[unique_name] IN (SELECT n.value('.', 'NVARCHAR(MAX)') FROM @computers.nodes('/root/n') AS x(n)))
    OR          (@computers IS NULL AND @group_unique_name IS NOT NULL
                 AND EXISTS (SELECT * FROM [dbo].[moe_computer_group] AS cg
                             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = cg.[group_id]
                             LEFT JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]
                             WHERE cg.[computer_id] = c.[computer_id] AND g.[unique_name] = @group_unique_name
                             AND (@group_type IS NULL OR gt.[name] = @group_type)))
),
[apps] AS (
    SELECT DISTINCT ci.[computer_id], i.[sticky_application_id]
    FROM        [dbo].[moe_computer_installation] AS ci
    INNER JOIN  [dbo].[moe_installation] AS i ON i.[installation_id] = ci.[installation_id]
    WHERE       ISNULL(ci.[denied], 0) = 0 AND i.[sticky_application_id] IS NOT NULL
)
SELECT      c.[unique_name], c.[name], c.[dns_name], CAST(N'' AS NVARCHAR(MAX)) AS [domain], o.[name] AS [os],
            (SELECT TOP 1 g.[unique_name] FROM [dbo].[moe_computer_group] AS cg
             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = cg.[group_id]
             INNER JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]
             WHERE cg.[computer_id] = c.[computer_id] AND gt.[name] = N'AdSom' ORDER BY cg.[direct] DESC) AS [ou],
            ISNULL(SUM(CASE WHEN r.[rag] = 10 THEN 1 ELSE 0 END), 0) AS [red_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 5 THEN 1 ELSE 0 END), 0) AS [amber_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 0 THEN 1 ELSE 0 END), 0) AS [green_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 99 THEN 1 ELSE 0 END), 0) AS [locked_apps],
            ISNULL(SUM(CASE WHEN a.[sticky_application_id] IS NOT NULL AND ISNULL(r.[rag], -1) = -1 THEN 1 ELSE 0 END), 0) AS [unknown_apps]
FROM        [computers] AS c
LEFT JOIN   [dbo].[moe_os] AS o ON o.[os_id] = c.[os_id]
LEFT JOIN   [apps] AS a ON a.[computer_id] = c.[computer_id]
LEFT JOIN   [rags] AS r ON r.[sticky_application_id] = a.[sticky_application_id]
GROUP BY    c.[computer_id], c.[unique_name], c.[name], c.[dns_name], o.[name]
ORDER BY    c.[unique_name]
