-- SaveEstateViewReportForModule: the estate's applications in module {MODULE_IDENTIFIER} for an image by RAG
-- (repository_estate_pie_chart), standard and customised, from their assessment rows; locked ones are not counted, those
-- the module did not analyse count as unanalysed.
DELETE FROM [dbo].[repository_estate_pie_chart]
WHERE       [rule_module_identifier_static] = N'{MODULE_IDENTIFIER}'
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)

INSERT INTO [dbo].[repository_estate_pie_chart] ([rule_module_identifier_static], [pre_image_id_static], [image_id_static],
            [rag_count_standard_red_static], [rag_count_standard_amber_static], [rag_count_standard_green_static],
            [rag_count_custom_red_static], [rag_count_custom_amber_static], [rag_count_custom_green_static], [rag_count_unanalysed_static])
SELECT      N'{MODULE_IDENTIFIER}', {PRE_IMAGE_ID}, {IMAGE_ID},
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[standard_risk_static] = 10 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[standard_risk_static] = 5 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[standard_risk_static] = 0 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[customised_risk_static] = 10 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[customised_risk_static] = 5 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[customised_risk_static] = 0 THEN t.[sticky_application_id_static] END),
            COUNT(DISTINCT CASE WHEN t.[locked_static] = 0 AND t.[standard_risk_static] NOT IN (0, 5, 10) THEN t.[sticky_application_id_static] END)
FROM        [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t
WHERE       ISNULL(t.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
