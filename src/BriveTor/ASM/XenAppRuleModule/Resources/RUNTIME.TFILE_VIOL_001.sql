-- TFILE_VIOL_001: file accesses that the system refused (access denied): a user of a Terminal Server session has no more rights.
SELECT sa.[application_id], p.[pid], fm.[filepath] AS [from_filepath], fn.[name] AS [function], prms.[path],
       CAST(rv.[value] AS nvarchar(256)) AS [return], prms.[access]
FROM [dbo].[api_session] s
INNER JOIN [dbo].[asm_sticky_application] sa ON sa.[sticky_application_id] = s.[sticky_application_id]
INNER JOIN [dbo].[api_process] p ON p.[session_id] = s.[session_id]
INNER JOIN [dbo].[api_call] c ON c.[process_id] = p.[process_id]
INNER JOIN [dbo].[api_type] t ON t.[type_id] = c.[type_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = c.[function_id]
LEFT JOIN [dbo].[api_module] fm ON fm.[module_id] = c.[from_module_id]
CROSS APPLY (SELECT MAX(CASE WHEN n.[identifier] = 'path' THEN CAST(v.[value] AS nvarchar(2048)) END) AS [path],
                    MAX(CASE WHEN n.[identifier] = 'access' THEN CAST(v.[value] AS nvarchar(2048)) END) AS [access]
             FROM [dbo].[api_parameter] prm
             INNER JOIN [dbo].[api_name] n ON n.[name_id] = prm.[name_id]
             INNER JOIN [dbo].[api_value] v ON v.[value_id] = prm.[value_id]
             WHERE prm.[call_id] = c.[call_id]) prms
LEFT JOIN [dbo].[api_value] rv ON rv.[value_id] = c.[return_id]
WHERE sa.[application_id] IN ({APP_IDS}) AND t.[identifier] = 'FILE'
  AND CAST(rv.[value] AS nvarchar(256)) IN ('5', 'ERROR_ACCESS_DENIED', 'STATUS_ACCESS_DENIED', 'ACCESS_DENIED')
ORDER BY sa.[application_id], p.[pid], c.[call_id]
