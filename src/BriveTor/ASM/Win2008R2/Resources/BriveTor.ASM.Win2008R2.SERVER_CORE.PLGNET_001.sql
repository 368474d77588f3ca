-- The .NET assemblies of the applications, which a Server Core installation (without the .NET Framework) cannot
-- run, with the framework assembly they reference.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], ref.[fullname]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_clr_header] clr ON clr.[fileinfo_id] = af.[fileinfo_id]
LEFT OUTER JOIN [dbo].[asm_fileinfo_dotnet_reference] ref ON ref.[fileinfo_id] = af.[fileinfo_id] AND ref.[fullname] LIKE 'System%'
WHERE mf.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id], mf.[long_filename]
