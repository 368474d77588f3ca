-- ExternalDataSource: the matches the match queries found (shimmatchraw: a source row, its tag, the application and, for
-- a file match, the file) with what the source row says of the application (shimmatchresults): its name, version and
-- manufacturer, its RAG status, comment, description and further information, each the value of the row's column whose
-- match column returns it (data_match_col.return_type), and the matched file's name and version.
IF OBJECT_ID(N'[dbo].[shimmatchraw]', N'U') IS NULL
    CREATE TABLE [dbo].[shimmatchraw] ([deepmatch] INT, [row_id] INT, [tag] INT, [file_id] INT, [application_id] INT, [source_id] INT)

IF OBJECT_ID(N'[dbo].[shimmatchresults]', N'U') IS NOT NULL
    DROP TABLE [dbo].[shimmatchresults]

SELECT DISTINCT raw.[source_id], raw.[application_id], s.[sticky_application_id], raw.[deepmatch], raw.[row_id], raw.[tag],
            ISNULL(f.[long_filename], N'') AS [long_filename], ISNULL(f.[version], N'') AS [file_version],
            ISNULL(v.[product_name], a.[product_name]) AS [product_name], ISNULL(v.[product_version], a.[version]) AS [product_version],
            ISNULL(v.[manufacturer], a.[manufacturer]) AS [manufacturer], ISNULL(v.[ragstatus], N'') AS [ragstatus],
            ISNULL(v.[comment], N'') AS [comment], ISNULL(v.[description], N'') AS [description], ISNULL(v.[moreinfo], N'') AS [moreinfo]
INTO        [dbo].[shimmatchresults]
FROM        [dbo].[shimmatchraw] AS raw
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = raw.[application_id]
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
LEFT JOIN   [dbo].[msi_file] AS f ON f.[file_id] = raw.[file_id]
OUTER APPLY (SELECT MAX(CASE WHEN mc.[return_type] = N'product_name' THEN dd.[datum] END) AS [product_name],
                    MAX(CASE WHEN mc.[return_type] = N'product_version' THEN dd.[datum] END) AS [product_version],
                    MAX(CASE WHEN mc.[return_type] = N'manufacturer' THEN dd.[datum] END) AS [manufacturer],
                    MAX(CASE WHEN mc.[return_type] = N'ragstatus' THEN dd.[datum] END) AS [ragstatus],
                    MAX(CASE WHEN mc.[return_type] = N'comment' THEN dd.[datum] END) AS [comment],
                    MAX(CASE WHEN mc.[return_type] = N'description' THEN dd.[datum] END) AS [description],
                    MAX(CASE WHEN mc.[return_type] = N'moreinfo' THEN dd.[datum] END) AS [moreinfo]
             FROM [dbo].[data_source_row_column_data] AS rcd
             INNER JOIN [dbo].[data_column_mapping] AS cm ON cm.[column_id] = rcd.[column_id] AND cm.[source_id] = rcd.[source_id]
             INNER JOIN [dbo].[data_match_col] AS mc ON mc.[match_col_id] = cm.[match_col_id]
             INNER JOIN [dbo].[data_data] AS dd ON dd.[data_id] = rcd.[data_id]
             WHERE rcd.[source_id] = raw.[source_id] AND rcd.[row_id] = raw.[row_id]) AS v
