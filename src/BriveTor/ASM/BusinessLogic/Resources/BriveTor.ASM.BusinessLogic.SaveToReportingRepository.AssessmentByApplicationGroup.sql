-- SaveAssessmentByApplicationReportForModule: the module's assessment by application group for an image, from the
-- applications' rows (repository_assessment_application_{MODULE_IDENTIFIER}): each group's worst standard and customised
-- RAG over its unlocked applications and how many applications it holds.
DELETE FROM [dbo].[repository_assessment_application_group_{MODULE_IDENTIFIER}]
WHERE ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND (N'{INTEROP_USER_CLEAR_DATA}' = N'' OR [user_id_static] = {USER_ID})

INSERT INTO [dbo].[repository_assessment_application_group_{MODULE_IDENTIFIER}] ({INTEROP_USER_INSERT_FILTER} [application_group_id_static],
            [application_group_name_static], [pre_image_id_static], [image_id_static], [standard_risk_static], [customised_risk_static],
            [application_count_static])
SELECT      {INTEROP_USER_SELECT_FILTER} g.[application_group_id], g.[name], {PRE_IMAGE_ID}, {IMAGE_ID},
            MAX(CASE WHEN t.[locked_static] = 0 AND t.[standard_risk_static] <> 150 THEN t.[standard_risk_static] END),
            MAX(CASE WHEN t.[locked_static] = 0 AND t.[customised_risk_static] <> 150 THEN t.[customised_risk_static] END),
            COUNT(DISTINCT t.[sticky_application_id_static])
FROM        [dbo].[asm_application_group] AS g
INNER JOIN  [dbo].[asm_application_group_application] AS ga ON ga.[application_group_id] = g.[application_group_id]
INNER JOIN  [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t ON t.[sticky_application_id_static] = ga.[sticky_application_id]
WHERE       ISNULL(t.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (N'{INTEROP_USER_CLEAR_DATA}' = N'' OR t.[user_id_static] = {USER_ID})
GROUP BY    g.[application_group_id], g.[name]
