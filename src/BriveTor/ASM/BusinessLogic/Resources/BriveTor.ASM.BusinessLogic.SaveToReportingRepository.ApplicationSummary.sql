-- SaveApplicationSummaryToReportingRepository: every application held, once (repository_application_summary, keyed by its
-- transient id, which the pivots' application rows name): sticky id, name, manufacturer, version, source, state and
-- complexity.
DELETE FROM [dbo].[repository_application_summary]

INSERT INTO [dbo].[repository_application_summary] ([application_summary_id_static], [application_id_static], [sticky_application_id_static],
            [application_name_static], [manufacturer_static], [version_static], [source_static], [status_static], [complexity_static])
SELECT      a.[application_id], a.[application_id], s.[sticky_application_id], a.[product_name], a.[manufacturer], a.[version],
            sc.[source_category], st.[sticky_application_state], tc.[complexity_rag]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
