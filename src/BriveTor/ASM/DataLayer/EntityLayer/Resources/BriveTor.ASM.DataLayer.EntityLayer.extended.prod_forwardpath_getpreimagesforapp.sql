-- prod_forwardpath_logic.GetModuleApplicationPreImageDetails, once a module ({MODULE_IDENTIFIER}), UNIONed: each prior
-- image the module assessed the applications {APP_IDS} (sticky ids, or a query of them) from, by target image: its name
-- and the worst RAG before and after the actions over the users, as Forward Path reads them (dbo.fn_forwardpath_rag). One
-- row a module, application, target image and prior image (the caller's key).
SELECT      N'{MODULE_IDENTIFIER}' AS [identifier], t.[sticky_application_id_static], t.[image_id_static], t.[pre_image_id_static],
            MAX(pre.[name]) AS [pre_image_name],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] END)) AS [chart_rag],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[after_action_static] IN (0, 5, 10) THEN t.[after_action_static] END)) AS [after_action]
FROM        [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t
LEFT JOIN   [dbo].[snap_image] AS pre ON pre.[image_id] = t.[pre_image_id_static]
WHERE       t.[image_id_static] IS NOT NULL AND t.[pre_image_id_static] IS NOT NULL
AND         t.[sticky_application_id_static] IN ({APP_IDS})
GROUP BY    t.[sticky_application_id_static], t.[image_id_static], t.[pre_image_id_static]
