-- prod_forwardpath_logic.GetModuleApplicationImageDetails, once a module ({MODULE_IDENTIFIER}), UNIONed: the target
-- images the module assessed the applications {APP_IDS} (sticky ids, or a query of them) against: the image, its default
-- prior image (the first it was assessed from), and the worst RAG before and after the actions over its prior images and
-- users, as Forward Path reads them (dbo.fn_forwardpath_rag).
SELECT      N'{MODULE_IDENTIFIER}' AS [identifier], t.[sticky_application_id_static], t.[image_id_static],
            MIN(t.[pre_image_id_static]) AS [pre_image_id_static], MAX(post.[name]) AS [post_image_name],
            (SELECT pre.[name] FROM [dbo].[snap_image] AS pre WHERE pre.[image_id] = MIN(t.[pre_image_id_static])) AS [pre_image_name],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] END)) AS [chart_rag],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[after_action_static] IN (0, 5, 10) THEN t.[after_action_static] END)) AS [after_action]
FROM        [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t
LEFT JOIN   [dbo].[snap_image] AS post ON post.[image_id] = t.[image_id_static]
WHERE       t.[image_id_static] IS NOT NULL
AND         t.[sticky_application_id_static] IN ({APP_IDS})
GROUP BY    t.[sticky_application_id_static], t.[image_id_static]
