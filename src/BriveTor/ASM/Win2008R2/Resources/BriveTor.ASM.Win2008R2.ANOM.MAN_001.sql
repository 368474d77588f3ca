-- The executables of the applications without a manifest (internal or beside them): file, where, version and
-- component.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], mf.[component_]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND af.[pe_file] = 1 AND LOWER(mf.[long_filename]) LIKE '%.exe'
AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = af.[fileinfo_id])
AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] emf WHERE emf.[application_id] = mf.[application_id] AND LOWER(emf.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest')
ORDER BY mf.[application_id], mf.[long_filename]
