-- SavePivotIssueReportForModule: the rules the unlocked applications of the user's selection {SELECTION_ID} triggered in
-- module {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image (repository_pivot_issue: each rule's RAGs, the action chosen
-- for it and how many applications triggered it), with those applications (repository_pivot_issue_application).
DECLARE @row_user_id INT = CASE WHEN N'{INTEROP_USER_CLEAR_DATA}' = N'' THEN NULL ELSE {USER_ID} END

SELECT      rc.[cell_id], rc.[sticky_application_id], rc.[application_id], rc.[rule_id], rc.[group_identifier], rc.[rule_identifier],
            rc.[std_rule_rag], rc.[cst_rule_rag]
INTO        #rule_cells
FROM        [dbo].[fn_report_rule_cells]({REPORT_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}) AS rc
WHERE       rc.[assessment_only] = 0
AND         rc.[sticky_application_id] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                          WHERE sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID})

{INTEROP_REP_CELL_FILTER}

DELETE      pia
FROM        [dbo].[repository_pivot_issue_application] AS pia
INNER JOIN  [dbo].[repository_pivot_issue] AS pi ON pi.[pivot_issue_id_static] = pia.[pivot_issue_id_static]
WHERE       pi.[module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL(pi.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(pi.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (@row_user_id IS NULL OR pi.[user_id_static] = @row_user_id)

DELETE FROM [dbo].[repository_pivot_issue]
WHERE       [module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (@row_user_id IS NULL OR [user_id_static] = @row_user_id)

INSERT INTO [dbo].[repository_pivot_issue] ([module_identifier_static], [user_id_static], [pre_image_id_static], [image_id_static],
            [rule_group_identifier_static], [rule_identifier_static], [rule_name_static], [rag_static], [customised_rag_static],
            [action_identifier_static], [action_name_static], [action_rag_static], [application_count_static])
SELECT      N'{MODULE_IDENTIFIER}', @row_user_id, {PRE_IMAGE_ID}, {IMAGE_ID}, rc.[group_identifier], rc.[rule_identifier], r.[name],
            MAX(rc.[std_rule_rag]), MAX(ISNULL(rc.[cst_rule_rag], rc.[std_rule_rag])), ac.[identifier], ac.[name], ac.[rag],
            COUNT(DISTINCT rc.[sticky_application_id])
FROM        #rule_cells AS rc
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = rc.[rule_id]
OUTER APPLY (SELECT TOP 1 a.[identifier], a.[name], a.[rag]
             FROM [dbo].[act_choice] AS ch
             INNER JOIN [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
             INNER JOIN [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
             WHERE ch.[rule_id] = rc.[rule_id]
             ORDER BY a.[rag] DESC) AS ac
GROUP BY    rc.[group_identifier], rc.[rule_identifier], r.[name], ac.[identifier], ac.[name], ac.[rag]

INSERT INTO [dbo].[repository_pivot_issue_application] ([pivot_issue_id_static], [application_summary_id_static])
SELECT DISTINCT pi.[pivot_issue_id_static], rc.[application_id]
FROM        #rule_cells AS rc
INNER JOIN  [dbo].[repository_pivot_issue] AS pi ON pi.[rule_group_identifier_static] = rc.[group_identifier]
            AND pi.[rule_identifier_static] = rc.[rule_identifier]
WHERE       pi.[module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL(pi.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(pi.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         ISNULL(pi.[user_id_static], -1) = ISNULL(@row_user_id, -1)

DROP TABLE #rule_cells
