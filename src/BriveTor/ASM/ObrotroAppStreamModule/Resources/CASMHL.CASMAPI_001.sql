-- CASMAPI_001: MAPI providers: classes whose server file exports a MAPI provider entry point (MSProviderInit,
-- XPProviderInit, ABProviderInit), which the mail client loads outside the streaming profile.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], cl.[clsid] AS [mapi_clsid]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] exp ON exp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = exp.[function_id]
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = mf.[application_id] AND c.[component] = mf.[component_]
LEFT JOIN [dbo].[msi_class] cl ON cl.[application_id] = c.[application_id] AND cl.[component_] = c.[component]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ('MSProviderInit', 'XPProviderInit', 'ABProviderInit')
ORDER BY mf.[application_id], mf.[long_filename]
