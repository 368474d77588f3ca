-- GetAffectedAppData: the modules that analysed the applications {APP_SIDS} (sticky ids) and the images they did so against
-- (none: NULL).
SELECT DISTINCT x.[PostImage] AS [post_image_id], x.[PreImage] AS [pre_image_id], x.[rule_module_id]
FROM        [dbo].[fn_get_affected_by_customisation](NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL) AS x
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = x.[application_id]
WHERE       s.[sticky_application_id] IN ({APP_SIDS})
