-- DOTNET7_002: .NET assemblies that call native functions through P/Invoke (DllImport): the native side must exist
-- on Windows 7.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_fileinfo_dotnet_import] dni ON dni.[fileinfo_import_function_id] = ifn.[fileinfo_import_function_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id]
