-- AppGroupSummary.Execute: the summary of module {MODULE_IDENTIFIER} (report {REPORT_ID}) for the applications
-- {APP_SIDS}: each application with its module RAG and its rule group columns under their names ({RAW_COLS}), filtered
-- and sorted as asked.
{MODULE_RAG}
{APP_GROUP_COMMON}

SELECT      s.[app_tid], s.[app_sid], s.[product_name], s.[manufacturer], s.[version], s.[source], {IE_MODULE_COLUMNS}
            s.[module_rag], s.[cst_mod_rag] {RAW_COLS}
FROM        #summary_apps AS s
INNER JOIN  #app_group_counts AS g ON g.[sticky_application_id] = s.[app_sid]
{IE_MODULE_JOIN2}
WHERE       {FILTER_EXPRESSION}
ORDER BY    {SORT_EXPRESSION}
