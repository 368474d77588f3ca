-- SaveOverviewSummaryReport: the overview of the user {USER_ID}'s application groups for an image
-- (repository_overview_group): each group with how many of its applications the overview holds, in each module's column the
-- worst RAG of its unlocked applications there, and its worst RAG over them.
DELETE FROM [dbo].[repository_overview_group]
WHERE       [user_id_static] = {USER_ID}
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)

INSERT INTO [dbo].[repository_overview_group] ([application_group_id_static], [application_group_name_static], [application_group_type_static],
            [user_id_static], [pre_image_id_static], [image_id_static], [application_count_static], [overall_rag_static])
SELECT      g.[application_group_id], g.[name], gt.[application_group_name], {USER_ID}, {PRE_IMAGE_ID}, {IMAGE_ID},
            COUNT(DISTINCT o.[sticky_application_id_static]), ISNULL(MAX(NULLIF(o.[overall_rag_static], 150)), 150)
FROM        [dbo].[asm_application_group] AS g
LEFT JOIN   [dbo].[asm_application_group_type] AS gt ON gt.[application_group_type_id] = g.[application_group_type_id]
INNER JOIN  [dbo].[asm_application_group_application] AS ga ON ga.[application_group_id] = g.[application_group_id]
INNER JOIN  [dbo].[repository_overview] AS o ON o.[sticky_application_id_static] = ga.[sticky_application_id]
WHERE       o.[user_id_static] = {USER_ID}
AND         ISNULL(o.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(o.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
GROUP BY    g.[application_group_id], g.[name], gt.[application_group_name]

DECLARE @module NVARCHAR(128), @sql NVARCHAR(MAX)
DECLARE modules_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT m.[identifier] FROM [dbo].[asm_rule_module] AS m
    WHERE COL_LENGTH(N'[dbo].[repository_overview_group]', m.[identifier]) IS NOT NULL
    AND COL_LENGTH(N'[dbo].[repository_overview]', m.[identifier]) IS NOT NULL
OPEN modules_cursor
FETCH NEXT FROM modules_cursor INTO @module
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @sql = N'UPDATE og SET ' + QUOTENAME(@module) + N' = (SELECT MAX(o.' + QUOTENAME(@module) + N')
            FROM [dbo].[repository_overview] AS o
            INNER JOIN [dbo].[asm_application_group_application] AS ga ON ga.[sticky_application_id] = o.[sticky_application_id_static]
            WHERE ga.[application_group_id] = og.[application_group_id_static] AND o.[user_id_static] = og.[user_id_static]
            AND ISNULL(o.[pre_image_id_static], -1) = ISNULL(og.[pre_image_id_static], -1) AND ISNULL(o.[image_id_static], -1) = ISNULL(og.[image_id_static], -1)'
        + CASE WHEN COL_LENGTH(N'[dbo].[repository_overview]', @module + N'_remediation') IS NULL THEN N''
               ELSE N' AND ISNULL(o.' + QUOTENAME(@module + N'_remediation') + N', 0) = 0' END + N'
            AND o.' + QUOTENAME(@module) + N' IN (0, 5, 10))
        FROM [dbo].[repository_overview_group] AS og
        WHERE og.[user_id_static] = @user_id
        AND ISNULL(og.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(og.[image_id_static], -1) = ISNULL(@image_id, -1)'
    EXEC sp_executesql @sql, N'@user_id INT, @pre_image_id INT, @image_id INT', @user_id = {USER_ID}, @pre_image_id = {PRE_IMAGE_ID}, @image_id = {IMAGE_ID}
    FETCH NEXT FROM modules_cursor INTO @module
END
CLOSE modules_cursor
DEALLOCATE modules_cursor
