-- RuleModule.GetReportAnalysisStates (the dashboard): each module with how many applications it has analysed, how many of
-- those are stale, and when it last analysed one.
SELECT      m.[rule_module_id], m.[identifier], m.[name], m.[product], m.[active],
            COUNT(DISTINCT CASE WHEN st.[sticky_application_state] = N'Analysed' THEN sm.[sticky_application_id] END) AS [analysed],
            COUNT(DISTINCT CASE WHEN st.[sticky_application_state] = N'Stale' THEN sm.[sticky_application_id] END) AS [stale],
            (SELECT r.[last_updated] FROM [dbo].[rep_report] AS r WHERE r.[identifier] = m.[identifier]) AS [last_updated]
FROM        [dbo].[asm_rule_module] AS m
LEFT JOIN   [dbo].[asm_sticky_application_rule_module] AS sm ON sm.[rule_module_id] = m.[rule_module_id]
LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = sm.[sticky_application_state_id]
GROUP BY    m.[rule_module_id], m.[identifier], m.[name], m.[product], m.[active]
ORDER BY    m.[product], m.[name]
