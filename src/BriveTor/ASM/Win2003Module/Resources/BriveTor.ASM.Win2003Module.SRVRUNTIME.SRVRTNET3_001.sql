-- The .NET assemblies the applications install, which need a .NET Framework on the server.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (EXISTS (SELECT 1 FROM [dbo].[asm_clr_header] clr WHERE clr.[fileinfo_id] = af.[fileinfo_id]))
ORDER BY mf.[application_id], mf.[long_filename]
