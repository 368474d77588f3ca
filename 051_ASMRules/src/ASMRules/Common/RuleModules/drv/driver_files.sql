-- The driver files ({DRIVER_FILTER}) that the applications install, as {FILE_FILTER} picks them, with their
-- Authenticode signature.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], af.[authenticode_signed]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
LEFT OUTER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND ({DRIVER_FILTER})
AND ({FILE_FILTER})
ORDER BY mf.[application_id]
