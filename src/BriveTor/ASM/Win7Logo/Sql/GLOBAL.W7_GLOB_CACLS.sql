-- W7_GLOB_CACLS: custom actions that set permissions with cacls for principals named in English or in a localised form
-- ({LIKE_PRINCIPLE_LIST}): the names differ on localised Windows 7.
SELECT DISTINCT [application_id], [source], [target]
FROM [dbo].[msi_customaction]
WHERE [application_id] IN ({APP_IDS})
  AND [target] LIKE '%cacls%' AND target NOT LIKE '%icacls%'
  AND ({LIKE_PRINCIPLE_LIST})
ORDER BY [application_id]
