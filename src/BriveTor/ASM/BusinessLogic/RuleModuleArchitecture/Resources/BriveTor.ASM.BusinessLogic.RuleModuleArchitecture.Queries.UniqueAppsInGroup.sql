-- The estate view: for each rule group of module {MODULE_NAME}, how many of the applications {APP_TIDS} (sticky ids)
-- triggered a rule of it.
SELECT      rc.[group_identifier], COUNT(DISTINCT rc.[sticky_application_id]) AS [app_count]
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_rule_cells](rr.[report_id], NULL, NULL) AS rc
WHERE       rr.[identifier] = N'{MODULE_NAME}'
AND         rc.[sticky_application_id] IN ({APP_TIDS})
GROUP BY    rc.[group_identifier]
ORDER BY    rc.[group_identifier]
