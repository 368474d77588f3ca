-- ReportingRepository.PrepareReportingData: the applications whose cells in module {RULE_MODULE_IDENTIFIER}'s report are
-- still those of a locked application (their axis ids obfuscated): the module's product, the module and the sticky id,
-- for the caller to unlock those it holds a licence use for.
SELECT DISTINCT m.[product], m.[identifier], c.[sticky_application_id]
FROM        [dbo].[rep_report] AS r
CROSS APPLY [dbo].[fn_report_all_cells](r.[report_id]) AS c
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = r.[identifier]
WHERE       r.[identifier] = N'{RULE_MODULE_IDENTIFIER}'
AND         c.[assessment_only] = 1
