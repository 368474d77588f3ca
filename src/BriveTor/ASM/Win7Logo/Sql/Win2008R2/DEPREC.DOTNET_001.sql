-- DOTNET7_001: .NET assemblies built against the .NET Framework 1.x (mscorlib 1.0/1.1), which Windows 7 does not include.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], ref.[fullname]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_dotnet_reference] ref ON ref.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND ref.[fullname] LIKE 'mscorlib, Version=1.%'
ORDER BY mf.[application_id]
