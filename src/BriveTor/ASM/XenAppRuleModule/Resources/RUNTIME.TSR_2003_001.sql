-- TSR_2003_001 and TSR_2008_001: the programs that wrote to HKEY_LOCAL_MACHINE while the application ran on Windows Server 2003 or 2008, with their manifests and
-- version strings (the rule leaves out installers and programs that require administrator rights).
SELECT DISTINCT sa.[application_id], fm.[filepath] AS [target_path], ISNULL(fi.[filename], fm.[filepath]) AS [name],
       'HKEY_LOCAL_MACHINE' AS [hive_key], prms.[path] AS [reg_key],
       (SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = fi.[fileinfo_id] ORDER BY m.[is_external]) AS [internal_manifest],
       vs.[file_description] AS [description], vs.[internal_name] AS [internal], vs.[product_name], vs.[original_filename] AS [original_name],
       CAST(NULL AS int) AS [external_manifest_fileinfo_id], CAST(NULL AS varbinary(max)) AS [external_manifest_binary],
       CAST(NULL AS varbinary(max)) AS [external_manifest_large_binary]
FROM [dbo].[api_session] s
INNER JOIN [dbo].[asm_sticky_application] sa ON sa.[sticky_application_id] = s.[sticky_application_id]
INNER JOIN [dbo].[api_process] p ON p.[session_id] = s.[session_id]
INNER JOIN [dbo].[api_call] c ON c.[process_id] = p.[process_id]
INNER JOIN [dbo].[api_type] t ON t.[type_id] = c.[type_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = c.[function_id]
INNER JOIN [dbo].[api_module] fm ON fm.[module_id] = c.[from_module_id]
CROSS APPLY (SELECT MAX(CASE WHEN n.[identifier] = 'path' THEN CAST(v.[value] AS nvarchar(2048)) END) AS [path],
                    MAX(CASE WHEN n.[identifier] = 'access' THEN CAST(v.[value] AS nvarchar(2048)) END) AS [access]
             FROM [dbo].[api_parameter] prm
             INNER JOIN [dbo].[api_name] n ON n.[name_id] = prm.[name_id]
             INNER JOIN [dbo].[api_value] v ON v.[value_id] = prm.[value_id]
             WHERE prm.[call_id] = c.[call_id]) prms
LEFT JOIN [dbo].[api_value] rv ON rv.[value_id] = c.[return_id]
LEFT JOIN [dbo].[asm_fileinfo] fi ON fi.[fileinfo_id] = fm.[fileinfo_id]
OUTER APPLY (SELECT TOP 1 vsx.[file_description], vsx.[internal_name], vsx.[product_name], vsx.[original_filename]
             FROM [dbo].[asm_fileinfo_version_strings] vsx WHERE vsx.[fileinfo_id] = fi.[fileinfo_id]) vs
WHERE sa.[application_id] IN ({APP_IDS}) AND t.[identifier] = 'REGISTRY'
  AND (prms.[access] LIKE '%WRITE%' OR prms.[access] LIKE '%SET_VALUE%' OR prms.[access] LIKE '%CREATE_SUB_KEY%' OR prms.[access] LIKE '%ALL_ACCESS%'
       OR fn.[name] LIKE 'RegSetValue%' OR fn.[name] LIKE 'RegCreateKey%' OR fn.[name] LIKE 'RegDelete%')
  AND (prms.[path] LIKE 'HKEY_LOCAL_MACHINE\%' OR prms.[path] LIKE 'HKLM\%' OR prms.[path] LIKE '\REGISTRY\MACHINE\%')
ORDER BY sa.[application_id]
