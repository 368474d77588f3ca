-- BP_002: binaries (.exe, .dll, .ocx, .sys) without a signature and without a company name: their source is unknown.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.exe' OR LOWER(mf.[long_filename]) LIKE '%.dll' OR LOWER(mf.[long_filename]) LIKE '%.ocx' OR LOWER(mf.[long_filename]) LIKE '%.sys')
  AND fi.[authenticode_signed] = 0
  AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_version_strings] vs WHERE vs.[fileinfo_id] = fi.[fileinfo_id] AND ISNULL(vs.[company_name], '') <> '')
ORDER BY mf.[application_id]
