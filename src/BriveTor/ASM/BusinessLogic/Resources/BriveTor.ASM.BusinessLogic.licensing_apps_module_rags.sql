-- Licensing.Read: each application (transient and sticky id, name, manufacturer, version, source) with a column for each
-- rule module, to be filled with its RAG there; then the modules (identifier, id).
DECLARE @columns NVARCHAR(MAX) = ISNULL((SELECT N', CAST(NULL AS NVARCHAR(16)) AS ' + QUOTENAME(m.[identifier])
                                         FROM [dbo].[asm_rule_module] AS m ORDER BY m.[identifier]
                                         FOR XML PATH(''), TYPE).value('.', 'NVARCHAR(MAX)'), N'')
DECLARE @sql NVARCHAR(MAX) = N'SELECT a.[application_id] AS [tid], s.[sticky_application_id] AS [sid], ISNULL(a.[product_name], N'''') AS [product_name],
        ISNULL(a.[manufacturer], N'''') AS [manufacturer], ISNULL(a.[version], N'''') AS [version], ISNULL(sc.[source_category], N'''') AS [source]'
    + @columns + N'
    FROM [dbo].[asm_sticky_application] AS s
    INNER JOIN [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
    LEFT JOIN [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
    ORDER BY s.[sticky_application_id]'
EXEC sp_executesql @sql

SELECT      m.[identifier], m.[rule_module_id]
FROM        [dbo].[asm_rule_module] AS m
ORDER BY    m.[identifier]
