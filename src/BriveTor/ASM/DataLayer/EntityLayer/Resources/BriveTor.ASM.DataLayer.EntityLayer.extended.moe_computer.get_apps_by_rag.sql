-- moe_computer.GetAppsByRag: the applications (sticky ids) installed on the computer @computer_unique_name whose overall
-- RAG in module {MODULE_NAME}'s reporting repository, for the image pair @pre_image_id, @image_id, is @chart_rag (0 green,
-- 5 amber, 10 red, 99 locked, -1 unknown: not in the repository); all of them when @chart_rag is NULL. @report_id: the
-- repository holds one assessment per module and image pair.
WITH [rags] AS (
    SELECT      t.[sticky_application_id_static] AS [sticky_application_id],
                MAX(CASE WHEN t.[locked_static] = 1 THEN 99 WHEN t.[overall_risk_static] IN (0, 5, 10) THEN t.[overall_risk_static] ELSE -1 END) AS [rag]
    FROM        [dbo].[repository_assessment_application_{MODULE_NAME}] AS t
    WHERE       ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
    GROUP BY    t.[sticky_application_id_static]
)
SELECT DISTINCT i.[sticky_application_id]
FROM        [dbo].[moe_computer] AS c
INNER JOIN  [dbo].[moe_computer_installation] AS ci ON ci.[computer_id] = c.[computer_id] AND ISNULL(ci.[denied], 0) = 0
INNER JOIN  [dbo].[moe_installation] AS i ON i.[installation_id] = ci.[installation_id]
LEFT JOIN   [rags] AS r ON r.[sticky_application_id] = i.[sticky_application_id]
WHERE       c.[unique_name] = @computer_unique_name
AND         i.[sticky_application_id] IS NOT NULL
AND         (@chart_rag IS NULL OR ISNULL(r.[rag], -1) = @chart_rag)
ORDER BY    i.[sticky_application_id]
