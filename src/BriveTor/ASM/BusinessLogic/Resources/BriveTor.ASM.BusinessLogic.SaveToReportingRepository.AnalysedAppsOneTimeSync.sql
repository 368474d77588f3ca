-- ReportingRepository.PrepareReportingData, once on an older database: each application with cells in a module's report
-- is marked as analysed by the module (asm_sticky_application_rule_module), where it is not marked yet; the axis mappings
-- were uploaded as {LICENSE_GUID}.
INSERT INTO [dbo].[asm_sticky_application_rule_module] ([sticky_application_id], [rule_module_id], [sticky_application_state_id])
SELECT DISTINCT c.[sticky_application_id], m.[rule_module_id],
            (SELECT st.[sticky_application_state_id] FROM [dbo].[asm_sticky_application_state] AS st WHERE st.[sticky_application_state] = N'Analysed')
FROM        [dbo].[fn_report_all_cells](NULL) AS c
INNER JOIN  [dbo].[rep_report] AS r ON r.[report_id] = c.[report_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = r.[identifier]
WHERE       NOT EXISTS (SELECT * FROM [dbo].[asm_sticky_application_rule_module] AS x
                        WHERE x.[sticky_application_id] = c.[sticky_application_id] AND x.[rule_module_id] = m.[rule_module_id])
