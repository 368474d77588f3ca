-- Licensing.DecryptApps: the applications and reports to decrypt are noted, then the data of their cells and microcells:
-- datum id, hash, data, code, then whether the report holds unassessed work, whether it is a platform's cross report,
-- whether the datum is shared with a cross report, and whether it is already decrypted.
{%INSERT_APPS_CROSS_REPORTS%}

SELECT DISTINCT d.[datum_id], d.[hash], d.[datum], d.[code], CAST(0 AS BIT) AS [report_has_uaw],
            CAST(0 AS BIT) AS [report_is_platform_cross_report], CAST(0 AS BIT) AS [datum_is_super_cross_report],
            CAST(CASE WHEN d.[code] & 240 = 240 THEN 0 ELSE 1 END AS BIT) AS [result_is_decrypted]
FROM        #apps_reports AS ar
INNER JOIN  [dbo].[rep_report] AS r ON r.[identifier] = ar.[report_identifier]
CROSS APPLY [dbo].[fn_report_cells](r.[report_id], NULL, NULL) AS c
INNER JOIN  [dbo].[rep_cell_datum] AS cd ON cd.[cell_id] = c.[cell_id]
INNER JOIN  [dbo].[rep_datum] AS d ON d.[datum_id] = cd.[datum_id]
WHERE       c.[sticky_application_id] = ar.[sticky_application_id]
UNION
SELECT DISTINCT d.[datum_id], d.[hash], d.[datum], d.[code], CAST(0 AS BIT), CAST(0 AS BIT), CAST(0 AS BIT),
            CAST(CASE WHEN d.[code] & 240 = 240 THEN 0 ELSE 1 END AS BIT)
FROM        #apps_reports AS ar
INNER JOIN  [dbo].[rep_report] AS r ON r.[identifier] = ar.[report_identifier]
CROSS APPLY [dbo].[fn_report_cells](r.[report_id], NULL, NULL) AS c
INNER JOIN  [dbo].[rep_micro_cell] AS mc ON mc.[cell_id] = c.[cell_id]
INNER JOIN  [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
INNER JOIN  [dbo].[rep_datum] AS d ON d.[datum_id] = md.[datum_id]
WHERE       c.[sticky_application_id] = ar.[sticky_application_id]
