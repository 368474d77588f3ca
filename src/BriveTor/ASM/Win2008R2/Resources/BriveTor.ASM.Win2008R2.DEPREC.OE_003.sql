-- The Windows Address Book components the applications install (wab32.dll, wab.exe).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) IN ('wab32.dll', 'wab.exe', 'wabimp.dll', 'wabfind.dll'))
ORDER BY mf.[application_id], mf.[long_filename]
