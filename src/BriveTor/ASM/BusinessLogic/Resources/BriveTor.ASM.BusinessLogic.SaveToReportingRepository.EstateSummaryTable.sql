-- SaveEstateViewReportForModule: for each rule group of module {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image, how
-- many of the estate's unlocked applications have a red, amber or green worst rule in it (repository_estate_summary).
DELETE FROM [dbo].[repository_estate_summary]
WHERE       [rule_module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)

INSERT INTO [dbo].[repository_estate_summary] ([rule_module_identifier_static], [pre_image_id_static], [image_id_static],
            [rule_group_identifier_static], [rule_group_name_static], [application_count_red_static], [application_count_amber_static],
            [application_count_green_static], [application_count_static])
SELECT      N'{MODULE_IDENTIFIER}', {PRE_IMAGE_ID}, {IMAGE_ID}, x.[group_identifier], g.[name],
            SUM(CASE WHEN x.[worst] = 10 THEN 1 ELSE 0 END), SUM(CASE WHEN x.[worst] = 5 THEN 1 ELSE 0 END),
            SUM(CASE WHEN x.[worst] = 0 THEN 1 ELSE 0 END), COUNT(*)
FROM        (SELECT rc.[rule_group_id], rc.[group_identifier], rc.[sticky_application_id], MAX(ISNULL(rc.[cst_rule_rag], rc.[std_rule_rag])) AS [worst]
             FROM [dbo].[fn_report_rule_cells]({REPORT_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}) AS rc
             WHERE rc.[assessment_only] = 0
             GROUP BY rc.[rule_group_id], rc.[group_identifier], rc.[sticky_application_id]) AS x
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = x.[rule_group_id]
GROUP BY    x.[group_identifier], g.[name]
