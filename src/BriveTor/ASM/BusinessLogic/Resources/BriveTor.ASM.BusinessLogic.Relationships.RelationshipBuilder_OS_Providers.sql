-- RelationshipBuilder: what the operating system snapshots changed since {LAST_BUILD_TIME} provide that files depend on:
-- their files named as a file information resource actor is, and their registry values under a CLSID key that is a CLSID
-- resource actor. A row a provision: no application, the OS's name, the providing entity (its file or registry value
-- id and path) and the resource actor.
SELECT      CAST(NULL AS INT) AS [prov_sticky_app_id], o.[product_name] AS [prov_app_name], odf.[os_directory_filename_id] AS [prov_entity_id],
            sd.[path] + N'\' + sf.[filename] AS [prov_actor_name], ra.[actor_id] AS [right_actor_id], ra.[name] AS [right_actor_name],
            ra.[actor_type_id] AS [right_actor_type_id]
FROM        [dbo].[snap_os] AS o
INNER JOIN  [dbo].[snap_os_directory_filename] AS odf ON odf.[os_id] = o.[os_id]
INNER JOIN  [dbo].[snap_directory] AS sd ON sd.[directory_id] = odf.[directory_id]
INNER JOIN  [dbo].[snap_filename] AS sf ON sf.[filename_id] = odf.[filename_id]
INNER JOIN  [dbo].[rel_actor] AS ra ON ra.[name] = sf.[filename]
INNER JOIN  [dbo].[rel_actor_type] AS t ON t.[actor_type_id] = ra.[actor_type_id] AND t.[identifier] = N'asm_fileinfo'
WHERE       ISNULL(o.[modified], o.[created]) >= '{LAST_BUILD_TIME}'
UNION
SELECT      NULL, o.[product_name], rv.[os_regroot_regkey_regvalue_id], rv.[expanded_path], ra.[actor_id], ra.[name], ra.[actor_type_id]
FROM        [dbo].[snap_os] AS o
INNER JOIN  [dbo].[snap_os_regroot_regkey_regvalue] AS rv ON rv.[os_id] = o.[os_id]
INNER JOIN  [dbo].[rel_actor] AS ra ON rv.[expanded_path] LIKE N'%\CLSID\' + ra.[name] + N'%'
INNER JOIN  [dbo].[rel_actor_type] AS t ON t.[actor_type_id] = ra.[actor_type_id] AND t.[identifier] = N'clsid'
WHERE       ISNULL(o.[modified], o.[created]) >= '{LAST_BUILD_TIME}'
