-- The drivers built for Windows 9x (virtual device drivers) or for Windows NT 4.0 and earlier (subsystem version below 5).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.vxd' OR LOWER(mf.[long_filename]) LIKE '%.386' OR (LOWER(mf.[long_filename]) LIKE '%.sys' AND EXISTS (SELECT 1 FROM [dbo].[asm_pe_header] ph WHERE ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[major_operating] < 5)))
ORDER BY mf.[application_id], mf.[long_filename]
