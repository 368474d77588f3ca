-- AllAppIssueDetails (the issues CSV): for each rule of report {REPORT_ID} that the applications {APP_IDS} (transient
-- ids) triggered, a table with a row for each of the rule's microcells: sticky id, name, manufacturer, version, source
-- file, rule group, rule, customised RAG ("unset" where none), then each field and its type.
DECLARE @report_id INT = {REPORT_ID}

SELECT      rc.[cell_id], rc.[sticky_application_id], rc.[application_id], rc.[group_identifier], rc.[rule_identifier], rc.[cst_rule_rag]
INTO        #issue_cells
FROM        [dbo].[fn_report_rule_cells](@report_id, NULL, NULL) AS rc
WHERE       rc.[application_id] IN ({APP_IDS})

DECLARE @group NVARCHAR(128), @rule NVARCHAR(128), @issue_sql NVARCHAR(MAX)
DECLARE rules_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT DISTINCT ic.[group_identifier], ic.[rule_identifier] FROM #issue_cells AS ic ORDER BY ic.[group_identifier], ic.[rule_identifier]
OPEN rules_cursor
FETCH NEXT FROM rules_cursor INTO @group, @rule
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @issue_sql = N'SELECT ic.[sticky_application_id], ISNULL(a.[product_name], N''''), ISNULL(a.[manufacturer], N''''),
            ISNULL(a.[version], N''''), ISNULL(a.[original_src_file], N''''), ic.[group_identifier], ic.[rule_identifier],
            ISNULL(CAST(ic.[cst_rule_rag] AS NVARCHAR(16)), N''unset'')'
        + [dbo].[fn_microcell_columns](@report_id, @rule, NULL) + N'
        FROM #issue_cells AS ic
        INNER JOIN [dbo].[asm_application] AS a ON a.[application_id] = ic.[application_id]
        LEFT JOIN [dbo].[rep_micro_cell] AS mc ON mc.[cell_id] = ic.[cell_id]
        LEFT JOIN [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
        LEFT JOIN [dbo].[rep_value] AS v ON v.[value_id] = md.[value_id]
        LEFT JOIN [dbo].[rep_type] AS t ON t.[type_id] = v.[type_id]
        LEFT JOIN [dbo].[rep_datum] AS d ON d.[datum_id] = md.[datum_id]
        WHERE ic.[group_identifier] = @group AND ic.[rule_identifier] = @rule
        GROUP BY ic.[sticky_application_id], a.[product_name], a.[manufacturer], a.[version], a.[original_src_file],
            ic.[group_identifier], ic.[rule_identifier], ic.[cst_rule_rag], mc.[micro_cell_id]
        ORDER BY a.[product_name], mc.[micro_cell_id]'
    EXEC sp_executesql @issue_sql, N'@group NVARCHAR(128), @rule NVARCHAR(128)', @group = @group, @rule = @rule
    FETCH NEXT FROM rules_cursor INTO @group, @rule
END
CLOSE rules_cursor
DEALLOCATE rules_cursor

DROP TABLE #issue_cells
