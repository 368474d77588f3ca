-- ExternalDataSource: the applications {APP_IDS} (transient ids) are matched against the external data sources
-- {SOURCE_ID} of module {RULE_MODULE_IDENTIFIER}; they are noted as matched (shim_source_app_map), and each criterion of
-- each source row is returned for the match queries: row, tag, source, whether the row matches files (deepmatch), the
-- criterion's name, the table and column it matches (data_match_col) and the value (data_data), by row and tag.
IF OBJECT_ID(N'[dbo].[shim_source_app_map]', N'U') IS NULL
    CREATE TABLE [dbo].[shim_source_app_map] ([source_id] INT NOT NULL, [application_id] INT NOT NULL, [rule_module_identifier] NVARCHAR(255) NOT NULL)

INSERT INTO [dbo].[shim_source_app_map] ([source_id], [application_id], [rule_module_identifier])
SELECT      ds.[source_id], ids.[id], N'{RULE_MODULE_IDENTIFIER}'
FROM        [dbo].[data_source] AS ds
CROSS JOIN  [dbo].[fn_id_list_to_table](N'{APP_IDS}') AS ids
WHERE       ds.[source_id] IN ({SOURCE_ID})
AND         NOT EXISTS (SELECT * FROM [dbo].[shim_source_app_map] AS m WHERE m.[source_id] = ds.[source_id]
                        AND m.[application_id] = ids.[id] AND m.[rule_module_identifier] = N'{RULE_MODULE_IDENTIFIER}')

SELECT      rcd.[row_id], rcd.[tag], rcd.[source_id],
            CASE WHEN EXISTS (SELECT * FROM [dbo].[data_source_row_column_data] AS f
                              INNER JOIN [dbo].[data_column_mapping] AS fm ON fm.[column_id] = f.[column_id] AND fm.[source_id] = f.[source_id]
                              INNER JOIN [dbo].[data_match_col] AS fc ON fc.[match_col_id] = fm.[match_col_id]
                              WHERE f.[source_id] = rcd.[source_id] AND f.[row_id] = rcd.[row_id]
                              AND fc.[target_value] IN (N'msi_file', N'asm_fileinfo', N'asm_fileinfo_version_strings', N'asm_nt_header'))
                 THEN 1 ELSE 0 END AS [deepmatch],
            dc.[name], mc.[target_value], mc.[target_column], dd.[datum]
FROM        [dbo].[data_source_row_column_data] AS rcd
INNER JOIN  [dbo].[data_column] AS dc ON dc.[column_id] = rcd.[column_id]
INNER JOIN  [dbo].[data_column_mapping] AS cm ON cm.[column_id] = rcd.[column_id] AND cm.[source_id] = rcd.[source_id]
INNER JOIN  [dbo].[data_match_col] AS mc ON mc.[match_col_id] = cm.[match_col_id]
INNER JOIN  [dbo].[data_data] AS dd ON dd.[data_id] = rcd.[data_id]
WHERE       rcd.[source_id] IN ({SOURCE_ID})
AND         mc.[target_value] IS NOT NULL AND mc.[target_column] IS NOT NULL
ORDER BY    rcd.[row_id], rcd.[tag], cm.[precedence]
