-- The MDAC redistributables (mdac_typ.exe) and MDAC setup files the applications carry.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) IN ('mdac_typ.exe', 'mdac_ie.exe', 'mdacset.exe', 'mdac.cab'))
ORDER BY mf.[application_id], mf.[long_filename]
