-- A module part of the overview union (044 SaveOverviewSummaryReport, a select a module with an assessment table,
-- run as text, so with no quotes): each application: its module, sticky id, customised RAG and lock state for the image.
SELECT r.[module_identifier_static], r.[sticky_application_id_static], r.[customised_risk_static], r.[locked_static]
FROM [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS r
WHERE ISNULL(r.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(r.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND (r.[user_id_static] IS NULL OR r.[user_id_static] = {USER_ID})
