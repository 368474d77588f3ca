-- The shell extensions the applications register (shellex handlers, icon overlays, approved extensions) whose in
-- process server is a 32 bit DLL, which the 64 bit shell does not load.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_registry] r
INNER JOIN [dbo].[msi_class] cl ON cl.[application_id] = r.[application_id] AND (LOWER(r.[name]) = LOWER(cl.[clsid]) OR LOWER(r.[value]) = LOWER(cl.[clsid]))
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = cl.[application_id] AND c.[component] = cl.[component_]
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = 0
WHERE r.[application_id] IN ({APP_IDS})
AND (LOWER(r.[key]) LIKE '%\shellex\%' OR LOWER(r.[key]) LIKE '%\shelliconoverlayidentifiers\%' OR LOWER(r.[key]) LIKE '%\shell extensions\approved%')
ORDER BY mf.[application_id], mf.[long_filename]
