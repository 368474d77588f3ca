-- AppGroupSummary: the rule groups of report {REPORT_ID}, the summary's columns, as ", [group], ..." (empty with none) into
-- the output parameter @rule_groups.
SET @rule_groups = N''
SELECT      @rule_groups = @rule_groups + N', ' + QUOTENAME(a2.[identifier])
FROM        [dbo].[rep_axis_two] AS a2
WHERE       a2.[report_id] = {REPORT_ID}
ORDER BY    a2.[order], a2.[identifier]
