-- The files that call the dependency (side by side registration) functions that Windows Server 2008 no longer provides.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('SxsInstallW', 'SxsInstallWA', 'SxsInstallWW', 'SxsUninstallW', 'SxsUninstallWA', 'SxsUninstallWW', 'CreateAssemblyCache', 'CreateAssemblyCacheA', 'CreateAssemblyCacheW', 'CreateAssemblyNameObject', 'CreateAssemblyNameObjectA', 'CreateAssemblyNameObjectW', 'SetupInstallFilesFromInfSection', 'SetupInstallFilesFromInfSectionA', 'SetupInstallFilesFromInfSectionW', 'RegisterDependency', 'RegisterDependencyA', 'RegisterDependencyW', 'MsiProvideAssembly', 'MsiProvideAssemblyA', 'MsiProvideAssemblyW')
ORDER BY mf.[application_id], mf.[long_filename]
