-- WSK_001: files that call WinSock 2 ({API_CALLS}) from the WinSock libraries ({FILES}): Windows XP SP2's firewall and
-- LSP changes affect them.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name], ifn.[filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ({API_CALLS})
  AND LOWER(ifn.[filename]) IN ({FILES})
ORDER BY mf.[application_id]
