-- SaveOverviewSummaryReport: the overview of the user {USER_ID}'s selection {SELECTION_ID} for an image
-- (repository_overview): each application with, in the column of each licensed module ({LICENSED_MODULES}), its customised
-- RAG there and whether it is locked there (<module>_remediation), and its worst RAG over them. The modules' rows come
-- from their assessment tables (the union of repository_overview_table_union_stub.sql, a select a module, run as is).
CREATE TABLE #module_rags ([module_identifier] NVARCHAR(128), [sticky_application_id] INT, [risk] INT, [locked] BIT)
DECLARE @module_rags_sql NVARCHAR(MAX) = N'{MODULE_UNION_QUERY}'
IF LTRIM(RTRIM(@module_rags_sql)) <> N''
    INSERT INTO #module_rags ([module_identifier], [sticky_application_id], [risk], [locked]) EXEC (@module_rags_sql)
DELETE FROM #module_rags WHERE [module_identifier] NOT IN ({LICENSED_MODULES})

SELECT      sel.[application_id] AS [sticky_application_id]
INTO        #apps
FROM        [dbo].[prod_product_user_selected_application] AS sel
WHERE       sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID}

DELETE FROM [dbo].[repository_overview]
WHERE       [user_id_static] = {USER_ID}
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         [sticky_application_id_static] IN (SELECT [sticky_application_id] FROM #apps)

INSERT INTO [dbo].[repository_overview] ([sticky_application_id_static], [application_id_static], [user_id_static], [pre_image_id_static],
            [image_id_static], [product_name_static], [manufacturer_static], [version_static], [version_number_static], [source_static],
            [source_path_static], [status_static], [complexity_static], [overall_rag_static])
SELECT      s.[sticky_application_id], a.[application_id], {USER_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}, a.[product_name], a.[manufacturer],
            a.[version], a.[version_number], sc.[source_category], a.[original_src_file], st.[sticky_application_state], tc.[complexity_rag],
            ISNULL((SELECT MAX(mr.[risk]) FROM #module_rags AS mr
                    WHERE mr.[sticky_application_id] = s.[sticky_application_id] AND mr.[locked] = 0 AND mr.[risk] IN (0, 5, 10)), 150)
FROM        #apps AS ap
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = ap.[sticky_application_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]

DECLARE @module NVARCHAR(128), @sql NVARCHAR(MAX)
DECLARE modules_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT DISTINCT mr.[module_identifier] FROM #module_rags AS mr
    WHERE COL_LENGTH(N'[dbo].[repository_overview]', mr.[module_identifier]) IS NOT NULL
OPEN modules_cursor
FETCH NEXT FROM modules_cursor INTO @module
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @sql = N'UPDATE o SET ' + QUOTENAME(@module) + N' = mr.[risk]'
        + CASE WHEN COL_LENGTH(N'[dbo].[repository_overview]', @module + N'_remediation') IS NULL THEN N''
               ELSE N', ' + QUOTENAME(@module + N'_remediation') + N' = mr.[locked]' END + N'
        FROM [dbo].[repository_overview] AS o
        INNER JOIN #module_rags AS mr ON mr.[sticky_application_id] = o.[sticky_application_id_static] AND mr.[module_identifier] = @module
        WHERE o.[user_id_static] = @user_id
        AND ISNULL(o.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(o.[image_id_static], -1) = ISNULL(@image_id, -1)'
    EXEC sp_executesql @sql, N'@module NVARCHAR(128), @user_id INT, @pre_image_id INT, @image_id INT',
        @module = @module, @user_id = {USER_ID}, @pre_image_id = {PRE_IMAGE_ID}, @image_id = {IMAGE_ID}
    FETCH NEXT FROM modules_cursor INTO @module
END
CLOSE modules_cursor
DEALLOCATE modules_cursor

DROP TABLE #apps
DROP TABLE #module_rags
