-- SavePivotActionReportForModule: the actions and sub-actions the unlocked applications of the user's selection
-- {SELECTION_ID} need in module {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image (repository_pivot_action: the rules and
-- applications each answers), with the applications each touches (repository_pivot_action_application).
DECLARE @row_user_id INT = CASE WHEN N'{INTEROP_USER_CLEAR_DATA}' = N'' THEN NULL ELSE {USER_ID} END

SELECT      rc.[cell_id], rc.[sticky_application_id], rc.[application_id], rc.[rule_id]
INTO        #rule_cells
FROM        [dbo].[fn_report_rule_cells]({REPORT_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}) AS rc
WHERE       rc.[assessment_only] = 0
AND         rc.[sticky_application_id] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                          WHERE sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID})

{INTEROP_REP_CELL_FILTER}

DELETE      paa
FROM        [dbo].[repository_pivot_action_application] AS paa
INNER JOIN  [dbo].[repository_pivot_action] AS pa ON pa.[pivot_action_id_static] = paa.[pivot_action_id_static]
WHERE       pa.[module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL(pa.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(pa.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (@row_user_id IS NULL OR pa.[user_id_static] = @row_user_id)

DELETE FROM [dbo].[repository_pivot_action]
WHERE       [module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (@row_user_id IS NULL OR [user_id_static] = @row_user_id)

SELECT      rc.[application_id], rc.[rule_id], ac.[identifier] AS [action_identifier], ac.[name] AS [action_name], ac.[rag] AS [action_rag],
            cx.[name] AS [action_complexity], sa.[identifier] AS [sub_action_identifier], sa.[name] AS [sub_action_name], sa.[cost]
INTO        #rule_actions
FROM        #rule_cells AS rc
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS ac ON ac.[action_id] = sa.[action_id]
LEFT JOIN   [dbo].[act_action_complexity] AS cx ON cx.[action_complexity_id] = ac.[action_complexity_id]

INSERT INTO [dbo].[repository_pivot_action] ([module_identifier_static], [user_id_static], [pre_image_id_static], [image_id_static],
            [action_identifier_static], [action_name_static], [action_rag_static], [action_complexity_static], [sub_action_identifier_static],
            [sub_action_name_static], [cost_static], [rule_count_static], [application_count_static])
SELECT      N'{MODULE_IDENTIFIER}', @row_user_id, {PRE_IMAGE_ID}, {IMAGE_ID}, ra.[action_identifier], ra.[action_name], ra.[action_rag],
            ra.[action_complexity], ra.[sub_action_identifier], ra.[sub_action_name], ra.[cost], COUNT(DISTINCT ra.[rule_id]),
            COUNT(DISTINCT ra.[application_id])
FROM        #rule_actions AS ra
GROUP BY    ra.[action_identifier], ra.[action_name], ra.[action_rag], ra.[action_complexity], ra.[sub_action_identifier], ra.[sub_action_name], ra.[cost]

INSERT INTO [dbo].[repository_pivot_action_application] ([pivot_action_id_static], [application_summary_id_static])
SELECT DISTINCT pa.[pivot_action_id_static], ra.[application_id]
FROM        #rule_actions AS ra
INNER JOIN  [dbo].[repository_pivot_action] AS pa ON pa.[action_identifier_static] = ra.[action_identifier]
            AND pa.[sub_action_identifier_static] = ra.[sub_action_identifier]
WHERE       pa.[module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL(pa.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(pa.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         ISNULL(pa.[user_id_static], -1) = ISNULL(@row_user_id, -1)

DROP TABLE #rule_actions
DROP TABLE #rule_cells
