-- AppGroupSummary: the rule group columns of report {REPORT_ID} with their names as headings, one select item a row
-- (", [group] AS [name]").
SELECT      N', ' + QUOTENAME(a2.[identifier]) + N' AS ' + QUOTENAME(ISNULL(a2.[name], a2.[identifier]))
FROM        [dbo].[rep_axis_two] AS a2
WHERE       a2.[report_id] = {REPORT_ID}
ORDER BY    a2.[order], a2.[identifier]
