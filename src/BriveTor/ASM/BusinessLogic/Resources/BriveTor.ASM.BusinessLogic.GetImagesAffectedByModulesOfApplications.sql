-- RefreshDueToJournalChange: the images (post, and pre for a migration) the modules {MODULE_IDS} analysed the applications
-- {APP_SIDS} (sticky ids) against.
SELECT DISTINCT x.[PostImage], x.[PreImage]
FROM        [dbo].[fn_get_affected_by_customisation](NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL) AS x
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = x.[application_id]
WHERE       x.[rule_module_id] IN ({MODULE_IDS})
AND         s.[sticky_application_id] IN ({APP_SIDS})
AND         x.[PostImage] IS NOT NULL
