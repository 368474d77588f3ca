-- W7_OE_003: files that use the Windows Address Book (wab32.dll), which Windows 7 replaced with Windows Contacts.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo] fi INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
          WHERE fi.[hash] = mf.[file_hash] AND LOWER(ifn.[filename]) = 'wab32.dll')
ORDER BY mf.[application_id]
