-- RelationshipBuilder: what the applications {APP_IDS} (transient ids) provide that other files depend on: their files
-- whose file information (asm_fileinfo) is a resource actor, and their classes whose CLSID is one. A row a provision:
-- the application (sticky id, name), the providing entity (msi_file or msi_class id, its name) and the resource actor.
SELECT      s.[sticky_application_id] AS [prov_sticky_app_id], a.[product_name] AS [prov_app_name], f.[file_id] AS [prov_entity_id],
            f.[file] AS [prov_actor_name], ra.[actor_id] AS [right_actor_id], ra.[name] AS [right_actor_name], ra.[actor_type_id] AS [right_actor_type_id]
FROM        [dbo].[msi_file] AS f
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
INNER JOIN  [dbo].[asm_fileinfo] AS fi ON fi.[hash] = f.[file_hash]
INNER JOIN  [dbo].[rel_actor] AS ra ON ra.[entity_id] = fi.[fileinfo_id]
INNER JOIN  [dbo].[rel_actor_type] AS t ON t.[actor_type_id] = ra.[actor_type_id] AND t.[identifier] = N'asm_fileinfo'
WHERE       f.[application_id] IN ({APP_IDS})
UNION
SELECT      s.[sticky_application_id], a.[product_name], c.[class_id], c.[clsid], ra.[actor_id], ra.[name], ra.[actor_type_id]
FROM        [dbo].[msi_class] AS c
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = c.[application_id]
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
INNER JOIN  [dbo].[rel_actor] AS ra ON ra.[name] = UPPER(c.[clsid])
INNER JOIN  [dbo].[rel_actor_type] AS t ON t.[actor_type_id] = ra.[actor_type_id] AND t.[identifier] = N'clsid'
WHERE       c.[application_id] IN ({APP_IDS})
