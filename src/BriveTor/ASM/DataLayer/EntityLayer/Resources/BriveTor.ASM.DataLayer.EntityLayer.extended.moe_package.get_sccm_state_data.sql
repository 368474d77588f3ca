-- What the SCCM sources imported: <sources><source name instance lastUpdate><package .../></source></sources>, for the
-- export tool's next incremental run.
SELECT      s.[name] AS [@name], UPPER(s.[instance]) AS [@instance],
            (SELECT CONVERT(NVARCHAR(19), MAX(ISNULL(p.[modified], p.[creation_date])), 126) FROM [dbo].[moe_package] AS p
             INNER JOIN [dbo].[gen_entity] AS e ON e.[entity_id] = p.[entity_id] WHERE e.[source_id] = s.[source_id]) AS [@lastUpdate],
            (SELECT p.[source_identifier] AS [@source_identifier], p.[name] AS [@name], p.[manufacturer] AS [@manufacturer],
                    p.[version] AS [@version], p.[source_path] AS [@source_path],
                    CONVERT(NVARCHAR(19), p.[creation_date], 126) AS [@created], CONVERT(NVARCHAR(19), p.[modified], 126) AS [@modified],
                    p.[source_type] AS [@source_type]
             FROM [dbo].[moe_package] AS p
             INNER JOIN [dbo].[gen_entity] AS e ON e.[entity_id] = p.[entity_id]
             WHERE e.[source_id] = s.[source_id]
             FOR XML PATH('package'), TYPE)
FROM        [dbo].[gen_entity_source] AS s
WHERE       s.[name] = N'SCCM'
FOR XML PATH('source'), ROOT('sources')
