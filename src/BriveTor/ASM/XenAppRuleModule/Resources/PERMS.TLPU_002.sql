-- TLPU_002: the programs (.exe) of the applications with their internal and external manifests, other than services and
-- drivers (files that call {API_CALLS2}); the rule looks for those that require administrator rights.
SELECT mf.[application_id], mf.[file] AS [file_key], mf.[component_] AS [component], mf.[long_filename], mf.[target_path], mf.[version],
       ISNULL(mf.[version_number], 0) AS [version_number],
       (SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = fi.[fileinfo_id] AND m.[is_external] = 0) AS [internal_manifest],
       vs.[file_description] AS [description], vs.[internal_name] AS [internal], vs.[product_name], vs.[original_filename] AS [original_name],
       emi.[fileinfo_id] AS [external_manifest_fileinfo_id], emd.[binary] AS [external_manifest_binary], emd.[large_binary] AS [external_manifest_large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
OUTER APPLY (SELECT TOP 1 vsx.[file_description], vsx.[internal_name], vsx.[product_name], vsx.[original_filename]
             FROM [dbo].[asm_fileinfo_version_strings] vsx WHERE vsx.[fileinfo_id] = fi.[fileinfo_id]) vs
LEFT JOIN [dbo].[msi_file] em ON em.[application_id] = mf.[application_id] AND em.[target_path] = mf.[target_path] AND em.[long_filename] = mf.[long_filename] + '.manifest'
LEFT JOIN [dbo].[asm_fileinfo] emi ON emi.[hash] = em.[file_hash]
LEFT JOIN [dbo].[asm_filedata] emd ON emd.[fileinfo_id] = emi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[long_filename] LIKE '%.exe'
  AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] svc
                  INNER JOIN [dbo].[asm_function] svcf ON svcf.[function_id] = svc.[function_id]
                  WHERE svc.[fileinfo_id] = fi.[fileinfo_id] AND svcf.[name] IN ({API_CALLS2}))
ORDER BY mf.[application_id], mf.[long_filename]
