-- The 64 bit driver files ({FILE_FILTER}) the applications install, with the package that names them: the input drivers
-- (DRVx64_002) and the kernel streaming ones (x64_002).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = 1
WHERE mf.[application_id] IN ({APP_IDS})
AND mf.[long_filename] IN ({FILE_FILTER})
ORDER BY mf.[application_id], mf.[long_filename]
