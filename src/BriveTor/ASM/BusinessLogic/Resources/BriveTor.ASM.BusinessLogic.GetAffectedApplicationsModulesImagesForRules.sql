-- GetAffectedApplicationsModuleImagesForRules: the applications (sticky ids) that triggered the rules {RULE_IDS}, with the
-- rules' modules and the images they were analysed against (none: NULL).
SELECT DISTINCT s.[sticky_application_id], x.[rule_module_id], x.[PostImage], x.[PreImage]
FROM        [dbo].[fn_get_affected_by_customisation](NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL) AS x
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = x.[application_id]
WHERE       x.[rule_id] IN ({RULE_IDS})
