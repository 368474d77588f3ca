-- The executables and libraries that are not signed and whose version information names no company.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
OUTER APPLY (SELECT TOP 1 v.* FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = af.[fileinfo_id]) vs
WHERE mf.[application_id] IN ({APP_IDS})
AND af.[pe_file] = 1
AND af.[authenticode_signed] = 0
AND ISNULL(vs.[company_name], '') = ''
ORDER BY mf.[application_id], mf.[long_filename]
