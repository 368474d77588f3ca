-- AppDetail: the detail of the applications {APP_TIDS} (transient ids) in modules {MODULE_IDENTIFIERS} (report
-- {REPORT_ID}). The caller's statements put the triggered rule cells of the user's selection into #triggered_cells
-- (fn_triggered_rep_cells) and the applications' rule cells into #rag_cells (fn_remediation_rag_cell2). Result sets:
-- the application; a table for each triggered cell, a row a microcell (application_tid, cell_id, micro_cell_id, then
-- each field and its type); the triggered rules with their modules and RAGs; the rules' cells; the attributes.
{TRIGGERED_CELLS}
{RAG_CELLS}

DECLARE @application TABLE ([application_id] INT, [sticky_application_id] INT, [product_name] NVARCHAR(512), [manufacturer] NVARCHAR(512),
    [version] NVARCHAR(512), [source_category] NVARCHAR(128), [original_src_file] NVARCHAR(512), [source] NVARCHAR(512),
    [ext_rag] NVARCHAR(50), [trust] NVARCHAR(50), {IE_MODULE_DECLARE} [rag] INT, [cust_rag] INT, [action_rag] INT)

INSERT INTO @application ([application_id], [sticky_application_id], [product_name], [manufacturer], [version], [source_category],
    [original_src_file], [source], [ext_rag], [trust], {IE_MODULE_SELECT} [rag], [cust_rag], [action_rag])
SELECT      a.[application_id], s.[sticky_application_id], ISNULL(a.[product_name], N''), ISNULL(a.[manufacturer], N''),
            ISNULL(a.[version], N''), ISNULL(sc.[source_category], N''), ISNULL(a.[original_src_file], N''), ISNULL(a.[source], N''),
            CAST(ar.[ext_rag] AS NVARCHAR(50)), ar.[ext_trust], {IE_MODULE_COLUMNS}
            ISNULL(ar.[standard_rag], -1), ISNULL(ISNULL(ar.[custom_rag], ar.[standard_rag]), -1),
            (SELECT MAX(rc.[action_rag]) FROM #rag_cells AS rc WHERE rc.[application_id] = a.[application_id])
FROM        [dbo].[asm_application] AS a
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
{IE_MODULE_JOIN}
OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags]({REPORT_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}) AS x
             WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar
WHERE       a.[application_id] IN ({APP_TIDS})

SELECT * FROM @application

DECLARE @cell_id BIGINT, @detail_sql NVARCHAR(MAX)
DECLARE cells_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT tc.[cell_id] FROM #triggered_cells AS tc WHERE tc.[application_id] IN ({APP_TIDS}) ORDER BY tc.[cell_id]
OPEN cells_cursor
FETCH NEXT FROM cells_cursor INTO @cell_id
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @detail_sql = N'SELECT tc.[application_id] AS [application_tid], mc.[cell_id], mc.[micro_cell_id]'
        + [dbo].[fn_microcell_columns](NULL, NULL, @cell_id) + N'
        FROM [dbo].[rep_micro_cell] AS mc
        INNER JOIN #triggered_cells AS tc ON tc.[cell_id] = mc.[cell_id]
        LEFT JOIN [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
        LEFT JOIN [dbo].[rep_value] AS v ON v.[value_id] = md.[value_id]
        LEFT JOIN [dbo].[rep_type] AS t ON t.[type_id] = v.[type_id]
        LEFT JOIN [dbo].[rep_datum] AS d ON d.[datum_id] = md.[datum_id]
        WHERE mc.[cell_id] = @cell_id
        GROUP BY tc.[application_id], mc.[cell_id], mc.[micro_cell_id]
        ORDER BY mc.[micro_cell_id]'
    EXEC sp_executesql @detail_sql, N'@cell_id BIGINT', @cell_id = @cell_id
    FETCH NEXT FROM cells_cursor INTO @cell_id
END
CLOSE cells_cursor
DEALLOCATE cells_cursor

SELECT      tc.[module_identifier] AS [identifier], m.[name] AS [module], tc.[group_identifier], tc.[rule_identifier] AS [rule],
            tc.[std_rule_rag] AS [rag], tc.[cst_rule_rag] AS [cust_rag], tc.[std_rule_rag], tc.[group_identifier] AS [group]
FROM        #triggered_cells AS tc
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = tc.[rule_module_id]
WHERE       tc.[application_id] IN ({APP_TIDS})
AND         m.[identifier] IN ({MODULE_IDENTIFIERS})
ORDER BY    {SORT_EXPRESSION}

SELECT      tc.[cell_id], tc.[rule_identifier] AS [rule]
FROM        #triggered_cells AS tc
WHERE       tc.[application_id] IN ({APP_TIDS})

SELECT      aa.*, pv.[value] AS [pick_value]
FROM        [dbo].[vw_application_attributes] AS aa
LEFT JOIN   [dbo].[atr_pick_value] AS pv ON pv.[pick_value_id] = aa.[pick_value_id]
WHERE       aa.[sticky_application_id] IN (SELECT s.[sticky_application_id] FROM [dbo].[asm_sticky_application] AS s
                                           WHERE s.[application_id] IN ({APP_TIDS}))

DROP TABLE #triggered_cells
DROP TABLE #rag_cells
