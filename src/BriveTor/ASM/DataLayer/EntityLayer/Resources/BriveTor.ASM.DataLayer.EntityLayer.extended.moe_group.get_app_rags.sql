-- moe_group.GetAppRags: the groups (those named in @group_unique_names, <root><n>unique name</n>...</root>; else those of
-- type @group_type, any type when NULL, and with @group_tree only the tops of the group tree, those no group holds) with
-- their type, whether groups are members of them (child), how many computers and users are, and how many of the
-- applications installed for the group are red, amber, green, locked or unknown in module {MODULE_NAME}'s reporting
-- repository (repository_assessment_application_{MODULE_NAME}: the overall RAG of the image pair @pre_image_id, @image_id,
-- the ASM user @user_id's where the module assesses by user; those the repository does not hold are unknown).
-- @report_id: the repository holds one assessment per module and image pair.
WITH [rags] AS (
    SELECT      t.[sticky_application_id_static] AS [sticky_application_id],
                MAX(CASE WHEN t.[locked_static] = 1 THEN 99 WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] ELSE -1 END) AS [rag]
    FROM        [dbo].[repository_assessment_application_{MODULE_NAME}] AS t
    WHERE       (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
    AND         ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
    GROUP BY    t.[sticky_application_id_static]
),
[groups] AS (
    SELECT      g.[group_id], g.[unique_name], g.[name], g.[domain], gt.[name] AS [type]
    FROM        [dbo].[moe_group] AS g
    LEFT JOIN   [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]
    WHERE       (@group_unique_names IS NOT NULL
                 AND g.[unique_name] IN (SELECT n.value('.', 'NVARCHAR(MAX)') FROM @group_unique_names.nodes('/root/n') AS x(n)))
    OR          (@group_unique_names IS NULL AND (@group_type IS NULL OR gt.[name] = @group_type)
                 AND (ISNULL(@group_tree, 0) = 0
                      OR NOT EXISTS (SELECT * FROM [dbo].[moe_group_hierarchy] AS h WHERE h.[member_group_id] = g.[group_id])))
),
[apps] AS (
    SELECT DISTINCT gi.[group_id], i.[sticky_application_id]
    FROM        [dbo].[moe_group_installation] AS gi
    INNER JOIN  [dbo].[moe_installation] AS i ON i.[installation_id] = gi.[installation_id]
    WHERE       ISNULL(gi.[denied], 0) = 0 AND i.[sticky_application_id] IS NOT NULL
)
SELECT      g.[unique_name], g.[name], g.[domain], g.[type],
            CASE WHEN EXISTS (SELECT * FROM [dbo].[moe_group_hierarchy] AS h WHERE h.[group_id] = g.[group_id]) THEN 1 ELSE 0 END AS [child],
            (SELECT COUNT(DISTINCT cg.[computer_id]) FROM [dbo].[moe_computer_group] AS cg WHERE cg.[group_id] = g.[group_id]) AS [computers],
            (SELECT COUNT(DISTINCT ug.[user_id]) FROM [dbo].[moe_user_group] AS ug WHERE ug.[group_id] = g.[group_id]) AS [users],
            ISNULL(SUM(CASE WHEN r.[rag] = 10 THEN 1 ELSE 0 END), 0) AS [red_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 5 THEN 1 ELSE 0 END), 0) AS [amber_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 0 THEN 1 ELSE 0 END), 0) AS [green_apps],
            ISNULL(SUM(CASE WHEN r.[rag] = 99 THEN 1 ELSE 0 END), 0) AS [locked_apps],
            ISNULL(SUM(CASE WHEN a.[sticky_application_id] IS NOT NULL AND ISNULL(r.[rag], -1) = -1 THEN 1 ELSE 0 END), 0) AS [unknown_apps]
FROM        [groups] AS g
LEFT JOIN   [apps] AS a ON a.[group_id] = g.[group_id]
LEFT JOIN   [rags] AS r ON r.[sticky_application_id] = a.[sticky_application_id]
GROUP BY    g.[group_id], g.[unique_name], g.[name], g.[domain], g.[type]
ORDER BY    g.[unique_name]
