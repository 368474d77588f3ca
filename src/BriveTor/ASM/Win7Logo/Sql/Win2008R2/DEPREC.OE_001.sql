-- W7_OE_001: files that call the Outlook Express libraries (msoe.dll, inetcomm.dll, msimnui.dll): Windows 7 does not include
-- Outlook Express.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(ifn.[filename]) IN ('msoe.dll', 'inetcomm.dll', 'msimnui.dll')
ORDER BY mf.[application_id]
