-- W7_GLOB_LOCK: objects the applications lock for principals named in English or in a localised form ({LIKE_PRINCIPLE_LIST}).
SELECT DISTINCT lp.[application_id], lp.[lockobject], lp.[user]
FROM [dbo].[msi_lockpermissions] lp
WHERE lp.[application_id] IN ({APP_IDS})
  AND ({LIKE_PRINCIPLE_LIST})
ORDER BY lp.[application_id]
