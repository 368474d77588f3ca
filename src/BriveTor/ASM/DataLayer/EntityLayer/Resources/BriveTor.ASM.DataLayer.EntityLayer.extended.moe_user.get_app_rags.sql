-- moe_user.GetAppRags / GetAppRagsTable: the users (those named in @users, <root><n>unique name</n>...</root>; else the
-- members of the group @group_unique_name of type @group_type; else all) with their domain and organisational unit and
-- how many of the applications installed for them are red, amber, green, locked or unknown in module {MODULE_NAME}'s
-- reporting repository (repository_assessment_application_{MODULE_NAME}: the overall RAG of the image pair @pre_image_id,
-- @image_id, the ASM user @user_id's where the module assesses by user; those the repository does not hold are unknown).
-- @report_id: the repository holds one assessment per module and image pair.
WITH [rags] AS (
    SELECT      t.[sticky_application_id_static] AS [sticky_application_id],
                MAX(CASE WHEN t.[locked_static] = 1 THEN 99 WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] ELSE -1 END) AS [rag]
    FROM        [dbo].[repository_assessment_application_{MODULE_NAME}] AS t
    WHERE       (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
    AND         ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
    GROUP BY    t.[sticky_application_id_static]
),
[users] AS (
    SELECT      u.[user_id], u.[unique_name], u.[name], u.[domain]
    FROM        [dbo].[moe_user] AS u
    WHERE       (@users IS NULL AND @group_unique_name IS NULL)
    OR          (@users IS NOT NULL AND u.[unique_name] IN (SELECT n.value('.', 'NVARCHAR(MAX)') FROM @users.nodes('/root/n') AS x(n)))
    OR          (@users IS NULL AND @group_unique_name IS NOT NULL
                 AND EXISTS (SELECT * FROM [dbo].[moe_user_group] AS ug
                             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = ug.[group_id]
                             LEFT JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]
                             WHERE ug.[user_id] = u.[user_id] AND g.[unique_name] = @group_unique_name
                             AND (@group_type IS NULL OR gt.[name] = @group_type)))
),
[apps] AS (
    SELECT DISTINCT ui.[user_id], i.[sticky_application_id]
    FROM        [dbo].[moe_user_installation] AS ui
    INNER JOIN  [dbo].[moe_installation] AS i ON i.[installation_id] = ui.[installation_id]
    WHERE       ISNULL(ui.[denied], 0) = 0 AND i.[sticky_application_id] IS NOT NULL
)
SELECT      u.[unique_name], u.[name], u.[domain],
            (SELECT TOP 1 g.[unique_name] FROM [dbo].[moe_user_group] AS ug
             INNER JOIN [dbo].[moe_group] AS g ON g.[group_id] = ug.[group_id]
             INNER JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]
             WHERE ug.[user_id] = u.[user_id] AND gt.[name] = N'AdSom' ORDER BY ug.[direct] DESC) AS [ou],
            ISNULL(SUM(CASE WHEN r.[rag] = 10 THEN 1 ELSE 0 END), 0) AS [red_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 5 THEN 1 ELSE 0 END), 0) AS [amber_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 0 THEN 1 ELSE 0 END), 0) AS [green_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 99 THEN 1 ELSE 0 END), 0) AS [locked_apps],
            ISNULL(SUM(CASE WHEN a.[sticky_application_id] IS NOT NULL AND ISNULL(r.[rag], -1) = -1 THEN 1 ELSE 0 END), 0) AS [unknown_apps]
FROM        [users] AS u
LEFT JOIN   [apps] AS a ON a.[user_id] = u.[user_id]
LEFT JOIN   [rags] AS r ON r.[sticky_application_id] = a.[sticky_application_id]
GROUP BY    u.[user_id], u.[unique_name], u.[name], u.[domain]
ORDER BY    u.[unique_name]
