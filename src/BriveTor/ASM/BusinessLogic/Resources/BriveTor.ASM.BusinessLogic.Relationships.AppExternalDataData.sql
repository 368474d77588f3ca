-- data_source.ReadDataData: the external data (of one source where the filters name it): a row a value of a source row,
-- with the source, the row, its tag, the column and what the column matches.
SELECT      dsrc.[source_id], ds.[name] AS [source_name], dsrc.[row_id], dsrc.[tag], dc.[name] AS [column_name], dd.[datum],
            mc.[target_value], mc.[target_column]
FROM        [dbo].[data_source_row_column_data] AS dsrc
INNER JOIN  [dbo].[data_source] AS ds ON ds.[source_id] = dsrc.[source_id]
INNER JOIN  [dbo].[data_column] AS dc ON dc.[column_id] = dsrc.[column_id]
INNER JOIN  [dbo].[data_data] AS dd ON dd.[data_id] = dsrc.[data_id]
LEFT JOIN   [dbo].[data_column_mapping] AS dcm ON dcm.[column_id] = dsrc.[column_id] AND dcm.[source_id] = dsrc.[source_id]
LEFT JOIN   [dbo].[data_match_col] AS mc ON mc.[match_col_id] = dcm.[match_col_id]
WHERE       1 = 1
{SOURCE_ROW_COLUMN_STRING}
ORDER BY    dsrc.[source_id], dsrc.[row_id], dsrc.[tag], ISNULL(dcm.[precedence], 0)
