-- SaveOverviewChartDataForModule: the overview chart of module {MODULE_IDENTIFIER} for the user {USER_ID}'s selection
-- {SELECTION_ID} and an image (repository_overview_chart): how many applications stand at each customised RAG and RAG after
-- the actions, from their assessment and action rows.
DELETE FROM [dbo].[repository_overview_chart]
WHERE       [rule_module_identifier_static] = N'{MODULE_IDENTIFIER}' AND [user_id_static] = {USER_ID}
AND         ISNULL([pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL([image_id_static], -1) = ISNULL({IMAGE_ID}, -1)

INSERT INTO [dbo].[repository_overview_chart] ([rule_module_identifier_static], [user_id_static], [pre_image_id_static], [image_id_static],
            [rag_static], [after_action_rag_static], [application_count_static])
SELECT      N'{MODULE_IDENTIFIER}', {USER_ID}, {PRE_IMAGE_ID}, {IMAGE_ID}, t.[customised_risk_static], t.[after_action_static],
            COUNT(DISTINCT t.[sticky_application_id_static])
FROM        [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS t
WHERE       ISNULL(t.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
AND         (t.[user_id_static] IS NULL OR t.[user_id_static] = {USER_ID})
AND         t.[sticky_application_id_static] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                                WHERE sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID})
GROUP BY    t.[customised_risk_static], t.[after_action_static]
