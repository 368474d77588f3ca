-- prod_forwardpath_logic.GetModuleApplicationDetails: the reporting repository row of module @module_identifier of the
-- application {APPLICATION_ID} (its transient id), the user @user_id's where the module assesses by user, with its RAGs
-- the worst over the module's images as Forward Path reads them (dbo.fn_forwardpath_rag).
SELECT      @module_identifier AS [module_identifier], t.[sticky_application_id_static],
            MAX(t.[application_id_static]) AS [application_id_static], MAX(t.[product_name_static]) AS [product_name_static],
            MAX(t.[manufacturer_static]) AS [manufacturer_static], MAX(t.[version_static]) AS [version_static],
            MAX(t.[source_path_static]) AS [source_path], MAX(a.[original_src_file]) AS [original_src_file],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[complexity_static] IN (0, 5, 10) THEN t.[complexity_static] END)) AS [app_complexity_rag],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[after_action_static] IN (0, 5, 10) THEN t.[after_action_static] END)) AS [action_rag],
            MAX(t.[action_name_static]) AS [action_name],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[external_risk_static] IN (0, 5, 10) THEN t.[external_risk_static] END)) AS [external_rag],
            [dbo].[fn_forwardpath_rag](MAX(CASE WHEN t.[customised_risk_static] IN (0, 5, 10) THEN t.[customised_risk_static] END)) AS [customised_rag]
FROM        [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = t.[sticky_application_id_static]
LEFT JOIN   [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       s.[application_id] = {APPLICATION_ID}
AND         (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
GROUP BY    t.[sticky_application_id_static]
