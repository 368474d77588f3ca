-- CASNODE_002: files that read the network adapter's address (GetAdaptersInfo, Netbios), as node-locked licensing does.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] imp
              INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
              WHERE imp.[fileinfo_id] = fi.[fileinfo_id] AND fn.[name] IN ('GetAdaptersInfo', 'GetAdaptersAddresses', 'Netbios', 'UuidCreateSequential'))
ORDER BY mf.[application_id], mf.[long_filename]
