-- rel_com_relationships: the COM classes the applications' files create (the CLSIDs their calls to the COM creation
-- functions pass) that another application of the portfolio registers and the OS ({OS_ID}, its snapshot's registry) does
-- not: the creating file, the class, the providing application, the class's ProgID and description, and its server type.
WITH created AS (
    SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number],
           UPPER(p.[value_string]) AS [clsid]
    FROM [dbo].[msi_file] mf
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
    INNER JOIN [dbo].[asm_fileinfo_function_condition] fc ON fc.[fileinfo_id] = fi.[fileinfo_id]
    INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = fc.[function_id]
               AND fn.[name] IN (N'CoCreateInstance', N'CoCreateInstanceEx', N'CoGetClassObject')
    INNER JOIN [dbo].[asm_fileinfo_function_condition_call] fcc ON fcc.[fileinfo_function_condition_id] = fc.[fileinfo_function_condition_id]
    INNER JOIN [dbo].[asm_fileinfo_function_condition_call_parameter] p ON p.[fileinfo_function_condition_call_id] = fcc.[fileinfo_function_condition_call_id]
    WHERE mf.[application_id] IN ({APP_IDS})
      AND p.[value_string] LIKE N'{________-____-____-____-____________}'
)
SELECT DISTINCT c.[application_id], c.[long_filename] AS [filename], c.[target_path], c.[version], c.[version_number], c.[clsid],
       pa.[product_name], pa.[manufacturer], pa.[version] AS [app_version],
       COALESCE(cl.[progid_default], pg.[progid]) AS [prog_id], cl.[description] AS [details], cl.[context] AS [type]
FROM created c
INNER JOIN [dbo].[msi_class] cl ON UPPER(cl.[clsid]) = c.[clsid] AND cl.[application_id] <> c.[application_id]
INNER JOIN [dbo].[asm_application] pa ON pa.[application_id] = cl.[application_id]
LEFT JOIN [dbo].[msi_progid] pg ON pg.[application_id] = cl.[application_id] AND pg.[class_] = cl.[clsid]
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[msi_class] own WHERE own.[application_id] = c.[application_id] AND UPPER(own.[clsid]) = c.[clsid])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_regroot_regkey_regvalue] r
                  INNER JOIN [dbo].[snap_regkey] k ON k.[regkey_id] = r.[regkey_id]
                  WHERE r.[os_id] = {OS_ID} AND k.[path] LIKE N'%CLSID\' + c.[clsid] + N'%')
ORDER BY c.[application_id], [filename], c.[clsid]
