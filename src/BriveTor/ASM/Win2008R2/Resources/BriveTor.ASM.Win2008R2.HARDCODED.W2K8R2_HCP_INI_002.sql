-- The .ini files of the applications with their content: the rule looks for drive letter paths in it.
SELECT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], COALESCE(fd.[binary], fd.[large_binary])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) LIKE '%.ini'
ORDER BY mf.[application_id], mf.[long_filename]
