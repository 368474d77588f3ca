-- The ids the reports map: applications (transient and sticky), then the reports (all, or the one named) and their axes.
SELECT      a.[application_id], s.[sticky_application_id], a.[identifier]
FROM        [dbo].[asm_application] AS a
LEFT JOIN   [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]

SELECT [report_id], [identifier] FROM [dbo].[rep_report] WHERE @report_identifier IS NULL OR [identifier] = @report_identifier

SELECT x.[axis_one_id], x.[report_id], x.[identifier] FROM [dbo].[rep_axis_one] AS x INNER JOIN [dbo].[rep_report] AS r ON r.[report_id] = x.[report_id] WHERE @report_identifier IS NULL OR r.[identifier] = @report_identifier

SELECT x.[axis_two_id], x.[report_id], x.[identifier] FROM [dbo].[rep_axis_two] AS x INNER JOIN [dbo].[rep_report] AS r ON r.[report_id] = x.[report_id] WHERE @report_identifier IS NULL OR r.[identifier] = @report_identifier

SELECT x.[axis_three_id], x.[report_id], x.[identifier] FROM [dbo].[rep_axis_three] AS x INNER JOIN [dbo].[rep_report] AS r ON r.[report_id] = x.[report_id] WHERE @report_identifier IS NULL OR r.[identifier] = @report_identifier

SELECT x.[axis_four_id], x.[report_id], x.[identifier] FROM [dbo].[rep_axis_four] AS x INNER JOIN [dbo].[rep_report] AS r ON r.[report_id] = x.[report_id] WHERE @report_identifier IS NULL OR r.[identifier] = @report_identifier
