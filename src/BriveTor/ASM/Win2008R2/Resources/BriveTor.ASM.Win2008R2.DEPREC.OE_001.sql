-- The files that call the Outlook Express (MAPI through msoe) functions that Windows Server 2008 removed.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('MAPISendMail', 'MAPISendMailA', 'MAPISendMailW', 'MAPILogon', 'MAPILogonA', 'MAPILogonW', 'MAPIResolveName', 'MAPIResolveNameA', 'MAPIResolveNameW', 'MAPIFindNext', 'MAPIFindNextA', 'MAPIFindNextW', 'MAPIReadMail', 'MAPIReadMailA', 'MAPIReadMailW', 'OpenInboxStore', 'OpenInboxStoreA', 'OpenInboxStoreW')
ORDER BY mf.[application_id], mf.[long_filename]
