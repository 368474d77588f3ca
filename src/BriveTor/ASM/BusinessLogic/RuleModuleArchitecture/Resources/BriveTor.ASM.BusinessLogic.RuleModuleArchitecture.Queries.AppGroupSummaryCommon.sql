-- AppGroupSummary: the applications {APP_SIDS} (sticky ids) of the summary of report {REPORT_ID} with their module RAG
-- (#module_rag; 99 where the module did not analyse the application) (#summary_apps), and for each the number of rules
-- it triggered in each rule group of the report, a column a group (#app_group_counts).
SELECT      a.[application_id] AS [app_tid], s.[sticky_application_id] AS [app_sid], a.[application_id],
            ISNULL(a.[product_name], N'') AS [product_name], ISNULL(a.[manufacturer], N'') AS [manufacturer],
            ISNULL(a.[version], N'') AS [version], ISNULL(sc.[source_category], N'') AS [source],
            ISNULL(a.[product_name], N'') AS [Application], ISNULL(mr.[module_rag], 99) AS [module_rag],
            ISNULL(mr.[cst_mod_rag], ISNULL(mr.[module_rag], 99)) AS [cst_mod_rag]
INTO        #summary_apps
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   #module_rag AS mr ON mr.[sticky_application_id] = s.[sticky_application_id]
WHERE       s.[sticky_application_id] IN ({APP_SIDS})

SELECT      sa.[app_sid] AS [sticky_application_id]
INTO        #app_group_counts
FROM        #summary_apps AS sa

DECLARE @group NVARCHAR(128), @group_sql NVARCHAR(MAX)
DECLARE groups_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT a2.[identifier] FROM [dbo].[rep_axis_two] AS a2 WHERE a2.[report_id] = {REPORT_ID}
OPEN groups_cursor
FETCH NEXT FROM groups_cursor INTO @group
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @group_sql = N'ALTER TABLE #app_group_counts ADD ' + QUOTENAME(@group) + N' INT NOT NULL DEFAULT 0'
    EXEC sp_executesql @group_sql
    SET @group_sql = N'UPDATE g SET ' + QUOTENAME(@group) + N' = rc.[rules]
        FROM #app_group_counts AS g
        INNER JOIN (SELECT x.[sticky_application_id], COUNT(*) AS [rules] FROM [dbo].[fn_report_rule_cells](@report_id, NULL, NULL) AS x
                    WHERE x.[group_identifier] = @group GROUP BY x.[sticky_application_id]) AS rc
                ON rc.[sticky_application_id] = g.[sticky_application_id]'
    EXEC sp_executesql @group_sql, N'@report_id INT, @group NVARCHAR(128)', @report_id = {REPORT_ID}, @group = @group
    FETCH NEXT FROM groups_cursor INTO @group
END
CLOSE groups_cursor
DEALLOCATE groups_cursor
