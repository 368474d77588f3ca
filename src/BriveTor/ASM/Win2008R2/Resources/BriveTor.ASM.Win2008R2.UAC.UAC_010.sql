-- The executables (and their manifests) whose names say setup, install, update or patch, which UAC's installer
-- detection elevates: type, file, where it goes, its manifest and version strings.
SELECT DISTINCT mf.[application_id], CASE WHEN LOWER(mf.[long_filename]) LIKE '%.manifest' THEN 'Manifest' ELSE 'File' END,
       mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], mf.[target_path] + '\' + mf.[long_filename],
       (SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = af.[fileinfo_id] AND m.[is_external] = 0),
       vs.[file_description], vs.[internal_name], vs.[product_name], vs.[original_filename],
       eaf.[fileinfo_id], mf.[file_id], efd.[binary], efd.[large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
OUTER APPLY (SELECT TOP 1 v.* FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = af.[fileinfo_id]) vs
LEFT OUTER JOIN [dbo].[msi_file] emf ON emf.[application_id] = mf.[application_id] AND LOWER(emf.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest'
LEFT OUTER JOIN [dbo].[asm_fileinfo] eaf ON emf.[file_hash] = eaf.[hash]
LEFT OUTER JOIN [dbo].[asm_filedata] efd ON efd.[fileinfo_id] = eaf.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.exe' OR LOWER(mf.[long_filename]) LIKE '%.exe.manifest')
AND (LOWER(mf.[long_filename]) LIKE '%setup%' OR LOWER(mf.[long_filename]) LIKE '%install%'
     OR LOWER(mf.[long_filename]) LIKE '%update%' OR LOWER(mf.[long_filename]) LIKE '%patch%')
ORDER BY mf.[application_id], mf.[long_filename]
