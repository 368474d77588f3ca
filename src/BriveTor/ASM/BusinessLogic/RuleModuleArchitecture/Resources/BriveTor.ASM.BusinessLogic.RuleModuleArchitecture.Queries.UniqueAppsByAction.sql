-- The estate view's pivot by action: for each action and sub-action chosen for the rules of module {MODULE_NAME}, how many
-- of the applications {APP_SIDS} (sticky ids) it touches.
SELECT      a.[identifier] + N':' + sa.[identifier] AS [action_subaction_id], a.[identifier] AS [action_identifier],
            a.[name] AS [action_name], sa.[identifier] AS [subaction_identifier], sa.[name] AS [subaction_name],
            COUNT(DISTINCT rc.[sticky_application_id]) AS [app_count]
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_rule_cells](rr.[report_id], NULL, NULL) AS rc
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
WHERE       rr.[identifier] = N'{MODULE_NAME}'
AND         rc.[sticky_application_id] IN ({APP_SIDS})
GROUP BY    a.[identifier], a.[name], sa.[identifier], sa.[name]
ORDER BY    a.[name], sa.[name]
