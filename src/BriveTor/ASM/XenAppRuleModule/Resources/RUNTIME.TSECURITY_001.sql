-- TSECURITY_001: the files, folders and registry keys that the installation added, with the security descriptor of their parent and their own: permissions that differ from what they inherit apply to every user of the server.
SELECT ses.[application_id], ses.[description], 'file' AS [object_type], o.[path],
       pre.[sddl] AS [sd_before], pre.[sid_key] AS [sid_key_before], post.[sddl] AS [sd_after], post.[sid_key] AS [sid_key_after]
FROM [dbo].[acl_file] o
INNER JOIN [dbo].[acl_session] ses ON ses.[session_id] = o.[session_id]
LEFT JOIN [dbo].[acl_sddl] pre ON pre.[sddl_id] = o.[pre_sddl_id]
INNER JOIN [dbo].[acl_sddl] post ON post.[sddl_id] = o.[post_sddl_id]
WHERE ses.[application_id] IN ({APP_IDS}) AND o.[error] = 0 AND o.[pre_is_parent] = 1
UNION ALL
SELECT ses.[application_id], ses.[description], 'directory' AS [object_type], o.[path],
       pre.[sddl] AS [sd_before], pre.[sid_key] AS [sid_key_before], post.[sddl] AS [sd_after], post.[sid_key] AS [sid_key_after]
FROM [dbo].[acl_directory] o
INNER JOIN [dbo].[acl_session] ses ON ses.[session_id] = o.[session_id]
LEFT JOIN [dbo].[acl_sddl] pre ON pre.[sddl_id] = o.[pre_sddl_id]
INNER JOIN [dbo].[acl_sddl] post ON post.[sddl_id] = o.[post_sddl_id]
WHERE ses.[application_id] IN ({APP_IDS}) AND o.[error] = 0 AND o.[pre_is_parent] = 1
UNION ALL
SELECT ses.[application_id], ses.[description], 'registry key' AS [object_type], o.[path],
       pre.[sddl] AS [sd_before], pre.[sid_key] AS [sid_key_before], post.[sddl] AS [sd_after], post.[sid_key] AS [sid_key_after]
FROM [dbo].[acl_regkey] o
INNER JOIN [dbo].[acl_session] ses ON ses.[session_id] = o.[session_id]
LEFT JOIN [dbo].[acl_sddl] pre ON pre.[sddl_id] = o.[pre_sddl_id]
INNER JOIN [dbo].[acl_sddl] post ON post.[sddl_id] = o.[post_sddl_id]
WHERE ses.[application_id] IN ({APP_IDS}) AND o.[error] = 0 AND o.[pre_is_parent] = 1
ORDER BY [application_id], [path]
