
-- AppGroupSummary: the temporary tables of the summary go.
DROP TABLE #app_group_counts
DROP TABLE #summary_apps
DROP TABLE #module_rag
