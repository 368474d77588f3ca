-- The 16 bit installers the applications start (setup programs that are 16 bit executables): component, path and
-- how it is started.
SELECT DISTINCT mf.[application_id], mf.[component_], mf.[target_path] + '\' + mf.[long_filename], 'File'
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND af.[ne_file] = 1
AND (LOWER(mf.[long_filename]) LIKE '%setup%' OR LOWER(mf.[long_filename]) LIKE '%install%')
ORDER BY mf.[application_id], 2
