-- CASDCOM_002: out-of-process COM servers (LocalServer32 classes with an AppId), which run outside the streaming profile.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_class] cl
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = cl.[application_id] AND c.[component] = cl.[component_]
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE cl.[application_id] IN ({APP_IDS}) AND cl.[context] = 'LocalServer32' AND cl.[appid_] IS NOT NULL
ORDER BY mf.[application_id], mf.[long_filename]
