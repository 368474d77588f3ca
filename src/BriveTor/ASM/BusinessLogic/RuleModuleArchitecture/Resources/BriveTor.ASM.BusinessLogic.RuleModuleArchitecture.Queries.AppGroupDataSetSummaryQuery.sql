-- AppGroupSummary.ExcuteDataSet: the summary of module {MODULE_IDENTIFIER} (report {REPORT_ID}) for the applications
-- {APP_SIDS}: each application with its module RAG and, a column a rule group ({DYNAMIC_COLUMNS}), the rules it
-- triggered in the group; the web modules add the site completion.
{MODULE_RAG}
{APP_GROUP_COMMON}

SELECT      s.[app_tid], s.[app_sid], s.[Application], s.[manufacturer] AS [Manufacturer], s.[version] AS [Version],
            s.[source] AS [Source], {IE_MODULE_COLUMNS} s.[module_rag], s.[cst_mod_rag] {DYNAMIC_COLUMNS}
FROM        #summary_apps AS s
INNER JOIN  #app_group_counts AS g ON g.[sticky_application_id] = s.[app_sid]
{IE_MODULE_JOIN1}
WHERE       {FILTER_EXPRESSION}
ORDER BY    {SORT_EXPRESSION}
