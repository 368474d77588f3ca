-- The driver files ({DRIVER_CLAUSE}: AND the condition of their kind) that the applications install, as {FILE_CLAUSE}
-- picks them (AND a condition on the file), with their Authenticode signature.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], af.[authenticode_signed]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
LEFT OUTER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
{DRIVER_CLAUSE}
{FILE_CLAUSE}
ORDER BY mf.[application_id]
