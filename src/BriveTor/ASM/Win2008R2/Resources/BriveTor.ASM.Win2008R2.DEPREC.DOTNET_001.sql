-- The .NET assemblies built for the 1.x runtime (not installed by default), with the runtime version.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path],
       CAST(clr.[major_runtime_version] AS NVARCHAR(8)) + '.' + CAST(clr.[minor_runtime_version] AS NVARCHAR(8))
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_clr_header] clr ON clr.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_fileinfo_dotnet_reference] ref ON ref.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND ref.[fullname] LIKE 'mscorlib, Version=1.%'
ORDER BY mf.[application_id], mf.[long_filename]
