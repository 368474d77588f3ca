-- SaveEstateViewReportForModule: the estate view of module {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image
-- (repository_estate_view): each application's triggered rules with their RAGs and actions; an application licensed to
-- assessment level only shows as locked, without its rules.
DELETE FROM [dbo].[repository_estate_view]
WHERE       [rule_module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)

INSERT INTO [dbo].[repository_estate_view] ([rule_module_identifier_static], [pre_image_id_static], [image_id_static],
            [sticky_application_id_static], [application_name_static], [manufacturer_static], [version_static],
            [rule_group_identifier_static], [rule_group_name_static], [rule_identifier_static], [rule_name_static], [std_rule_rag_static],
            [cst_rule_rag_static], [action_name_static], [action_rag_static], [locked_static])
SELECT DISTINCT N'{MODULE_IDENTIFIER}', {PRE_IMAGE_ID}, {IMAGE_ID}, rc.[sticky_application_id], a.[product_name], a.[manufacturer], a.[version],
            CASE WHEN rc.[assessment_only] = 0 THEN rc.[group_identifier] END, CASE WHEN rc.[assessment_only] = 0 THEN g.[name] END,
            CASE WHEN rc.[assessment_only] = 0 THEN rc.[rule_identifier] END, CASE WHEN rc.[assessment_only] = 0 THEN r.[name] END,
            CASE WHEN rc.[assessment_only] = 0 THEN rc.[std_rule_rag] END, CASE WHEN rc.[assessment_only] = 0 THEN rc.[cst_rule_rag] END,
            CASE WHEN rc.[assessment_only] = 0 THEN ac.[name] END, CASE WHEN rc.[assessment_only] = 0 THEN rc.[action_rag] END,
            rc.[assessment_only]
FROM        [dbo].[fn_report_rule_cells]({REPORT_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}) AS rc
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = rc.[application_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = rc.[rule_group_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = rc.[rule_id]
OUTER APPLY (SELECT TOP 1 x.[name] FROM [dbo].[act_choice] AS ch
             INNER JOIN [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
             INNER JOIN [dbo].[act_action] AS x ON x.[action_id] = sa.[action_id]
             WHERE ch.[rule_id] = rc.[rule_id] ORDER BY x.[rag] DESC) AS ac
