-- CPU_PROCCNT_001: processes running (System \ Processes) in each capture session of the application,
-- its average (or its peak, where the threshold says so) against the amber and red thresholds (higher is worse).
SELECT sa.[application_id], ps.[first_time] AS [from], ps.[last_time] AS [to], v.[value],
       CASE WHEN th.[peak] = 1 THEN 'peak' ELSE 'average' END AS [measure],
       CASE WHEN v.[value] >= th.[red] THEN 'Red' WHEN v.[value] >= th.[amber] THEN 'Amber' ELSE 'Green' END AS [rag],
       th.[amber], th.[red]
FROM [dbo].[perf_session] ps
INNER JOIN [dbo].[asm_sticky_application] sa ON sa.[sticky_application_id] = ps.[sticky_application_id]
CROSS JOIN (SELECT ISNULL(MAX(t.[amber]), 100) AS [amber], ISNULL(MAX(t.[red]), 200) AS [red], ISNULL(MAX(CAST(t.[peak] AS int)), 0) AS [peak]
            FROM [dbo].[perf_threshold] t WHERE t.[algorithm] = 'CPU_PROCCNT_001') th
CROSS APPLY (SELECT CAST(CASE WHEN th.[peak] = 1 THEN MAX(s.[sample]) ELSE AVG(s.[sample]) END AS bigint) AS [value]
             FROM (SELECT CASE WHEN smp.[is_float] = 1 THEN smp.[float_value] ELSE smp.[int_value] END AS [sample]
                   FROM [dbo].[perf_item] i
                   INNER JOIN [dbo].[perf_object] o ON o.[object_id] = i.[object_id]
                   INNER JOIN [dbo].[perf_counter] c ON c.[counter_id] = i.[counter_id]
                   INNER JOIN [dbo].[perf_instance] n ON n.[instance_id] = i.[instance_id]
                   INNER JOIN [dbo].[perf_sample] smp ON smp.[item_id] = i.[item_id]
                   WHERE i.[session_id] = ps.[session_id] AND o.[identifier] = 'System' AND c.[identifier] = 'Processes') s) v
WHERE sa.[application_id] IN ({APP_IDS}) AND v.[value] IS NOT NULL
ORDER BY sa.[application_id], ps.[first_time]
