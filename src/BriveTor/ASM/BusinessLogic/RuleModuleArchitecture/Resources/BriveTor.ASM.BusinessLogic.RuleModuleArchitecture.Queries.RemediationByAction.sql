-- RemediationByAction: the remediation of application {APP_TID} (transient id) in modules {MODULE_IDENTIFIERS}. The caller's
-- statements put the triggered rule cells of the user's selection (the application) into #triggered_cells. Result sets:
-- the application with its RAGs; the triggered rules by module product, module, action and sub-action (the rules with no
-- action chosen last, unless only actions are asked for); each rule cell's microcell data (a row a field); the
-- application's attributes.
{TRIGGERED_CELLS}

SELECT      ISNULL(a.[product_name], N'') AS [product_name], ISNULL(a.[manufacturer], N'') AS [manufacturer],
            ISNULL(a.[version], N'') AS [version_string], ISNULL(a.[original_src_file], N'') AS [original_src_file],
            ISNULL(sc.[source_category], N'') AS [source_category],
            ISNULL(MAX(tc.[std_rule_rag]), 0) AS [std_mod_rag], ISNULL(MAX(ISNULL(tc.[cst_rule_rag], tc.[std_rule_rag])), 0) AS [cst_mod_rag],
            ISNULL(MAX(tc.[action_rag]), 0) AS [app_action_rag], cx.[complexity_rag] AS [app_comp_rag],
            (SELECT TOP 1 t.[name] FROM [dbo].[asm_compatibility_comment] AS ec
             INNER JOIN [dbo].[data_source] AS ds ON ds.[source_id] = ec.[source_id]
             INNER JOIN [dbo].[data_source_trust] AS t ON t.[source_trust_id] = ds.[source_trust_id]
             WHERE ec.[sticky_application_id] = s.[sticky_application_id]
             ORDER BY ec.[created] DESC, ec.[compatibility_comment_id] DESC) AS [ext_trust],
            (SELECT TOP 1 ec.[value] FROM [dbo].[asm_compatibility_comment] AS ec
             WHERE ec.[sticky_application_id] = s.[sticky_application_id] AND ec.[source_id] IS NOT NULL
             ORDER BY ec.[created] DESC, ec.[compatibility_comment_id] DESC) AS [ext_rag],
            (SELECT COUNT(*) FROM [dbo].[msi_file] AS f WHERE f.[application_id] = a.[application_id]) AS [file_count],
            (SELECT COUNT(*) FROM [dbo].[msi_registry] AS r WHERE r.[application_id] = a.[application_id]) AS [reg_count],
            ISNULL(sm.[site_completion], 0) AS [site_completion], ISNULL(sm.[successfulpages], 0) AS [successfulpages],
            ISNULL(sm.[uniquepages], 0) AS [uniquepages]
FROM        [dbo].[asm_application] AS a
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS cx ON cx.[application_id] = a.[application_id]
LEFT JOIN   [dbo].[iemodule_sitemap] AS sm ON sm.[app_id] = a.[application_id]
LEFT JOIN   #triggered_cells AS tc ON tc.[application_id] = a.[application_id]
WHERE       a.[application_id] IN ({APP_ID_FILTER})
GROUP BY    a.[application_id], s.[sticky_application_id], a.[product_name], a.[manufacturer], a.[version], a.[original_src_file],
            sc.[source_category], cx.[complexity_rag], sm.[site_completion], sm.[successfulpages], sm.[uniquepages]

SELECT      ISNULL(m.[product], N'') AS [product_name], m.[identifier] AS [Module_identifier], ISNULL(m.[name], N'') AS [module_name],
            tc.[group_identifier], ISNULL(g.[name], N'') AS [group_name], g.[description] AS [group_desc], tc.[rule_identifier],
            tc.[std_rule_rag], tc.[cst_rule_rag], ac.[identifier] AS [action_identifier], ISNULL(ac.[name], N'') AS [action_name],
            ISNULL(ac.[rag], tc.[action_rag]) AS [action_rag], ISNULL(ac.[description], N'') AS [action_description],
            ISNULL(cx.[name], N'') AS [action_complexity], sa.[identifier] AS [subaction_identifier], ISNULL(sa.[name], N'') AS [subaction_name],
            ISNULL(sa.[description], N'') AS [subaction_desc], sa.[cost] AS [subaction_cost], tc.[cell_id]
FROM        #triggered_cells AS tc
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = tc.[rule_module_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = tc.[rule_group_id]
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = tc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS ac ON ac.[action_id] = sa.[action_id]
LEFT JOIN   [dbo].[act_action_complexity] AS cx ON cx.[action_complexity_id] = ac.[action_complexity_id]
WHERE       tc.[application_id] = {APP_TID}
AND         m.[identifier] IN ({MODULE_IDENTIFIERS})
{ACTIONS_ONLY_START}
UNION ALL
SELECT      ISNULL(m.[product], N''), m.[identifier], ISNULL(m.[name], N''), tc.[group_identifier], ISNULL(g.[name], N''), g.[description],
            tc.[rule_identifier], tc.[std_rule_rag], tc.[cst_rule_rag], N'', N'No Action Defined', -1, N'', N'', N'', N'', N'', 0, tc.[cell_id]
FROM        #triggered_cells AS tc
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = tc.[rule_module_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = tc.[rule_group_id]
WHERE       tc.[application_id] = {APP_TID}
AND         m.[identifier] IN ({MODULE_IDENTIFIERS})
AND         NOT EXISTS (SELECT * FROM [dbo].[act_choice] AS ch WHERE ch.[rule_id] = tc.[rule_id])
{ACTIONS_ONLY_END}
ORDER BY    [product_name], [Module_identifier], [action_rag] DESC, [action_identifier], [subaction_identifier], [rule_identifier]

SELECT      mc.[cell_id], mc.[micro_cell_id], md.[place], v.[identifier] AS [value],
            ISNULL([dbo].[fn_rep_datum_text](d.[datum], d.[code]), N'') AS [datum]
FROM        #triggered_cells AS tc
INNER JOIN  [dbo].[rep_micro_cell] AS mc ON mc.[cell_id] = tc.[cell_id]
INNER JOIN  [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
INNER JOIN  [dbo].[rep_value] AS v ON v.[value_id] = md.[value_id]
INNER JOIN  [dbo].[rep_datum] AS d ON d.[datum_id] = md.[datum_id]
WHERE       tc.[application_id] = {APP_TID}
ORDER BY    mc.[cell_id], mc.[micro_cell_id], md.[place]

SELECT      aa.*, pv.[value] AS [pick_value]
FROM        [dbo].[vw_application_attributes] AS aa
LEFT JOIN   [dbo].[atr_pick_value] AS pv ON pv.[pick_value_id] = aa.[pick_value_id]
WHERE       aa.[sticky_application_id] IN (SELECT s.[sticky_application_id] FROM [dbo].[asm_sticky_application] AS s
                                           WHERE s.[application_id] = {APP_TID})

DROP TABLE #triggered_cells
