-- CASSUR_003: COM classes that run in a DLL surrogate (their AppId has a DllSurrogate), outside the streaming profile.
SELECT cl.[application_id], mf.[target_path], c.[component], cl.[clsid], cl.[description], ap.[dllsurrogate] AS [value], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_class] cl
INNER JOIN [dbo].[msi_appid] ap ON ap.[application_id] = cl.[application_id] AND ap.[appid] = cl.[appid_]
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = cl.[application_id] AND c.[component] = cl.[component_]
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE cl.[application_id] IN ({APP_IDS}) AND ap.[dllsurrogate] IS NOT NULL
ORDER BY cl.[application_id], cl.[clsid]
