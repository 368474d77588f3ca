-- The driver packages (.inf files) of the applications with their text: application, file info, name, content,
-- file data and where it is installed.
SELECT mf.[application_id], af.[fileinfo_id], mf.[long_filename], COALESCE(fd.[binary], fd.[large_binary]), fd.[filedata_id], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) LIKE '%.inf'
ORDER BY mf.[application_id], mf.[long_filename]
