-- OverviewSummary's raw data: the applications {APP_TIDS} (transient ids) that conflict with another one, as the
-- Interoperability module found (its rule cells), into #app_conflicts.
SELECT      rc.[application_id], COUNT(*) AS [conflicts], MAX(ISNULL(rc.[cst_rule_rag], rc.[std_rule_rag])) AS [conflict_rag]
INTO        #app_conflicts
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_rule_cells](rr.[report_id], NULL, NULL) AS rc
WHERE       rr.[identifier] = N'InteroperabilityRuleModule'
AND         rc.[application_id] IN ({APP_TIDS})
GROUP BY    rc.[application_id]
