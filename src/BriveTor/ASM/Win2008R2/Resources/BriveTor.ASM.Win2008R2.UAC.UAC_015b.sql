-- The files that call the administrator only functions ({API_CALLS}) or the service and driver functions
-- ({API_CALLS2}), with the function, their manifests and version strings.
SELECT DISTINCT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name],
(SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = af.[fileinfo_id] AND m.[is_external] = 0),
vs.[file_description], vs.[internal_name], vs.[product_name], vs.[original_filename],
eaf.[fileinfo_id], efd.[binary], efd.[large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
OUTER APPLY (SELECT TOP 1 v.* FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = af.[fileinfo_id]) vs
LEFT OUTER JOIN [dbo].[msi_file] emf ON emf.[application_id] = mf.[application_id] AND LOWER(emf.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest'
LEFT OUTER JOIN [dbo].[asm_fileinfo] eaf ON emf.[file_hash] = eaf.[hash]
LEFT OUTER JOIN [dbo].[asm_filedata] efd ON efd.[fileinfo_id] = eaf.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND (fn.[name] IN ({API_CALLS}) OR fn.[name] IN ({API_CALLS2}))
ORDER BY mf.[application_id], mf.[long_filename]
