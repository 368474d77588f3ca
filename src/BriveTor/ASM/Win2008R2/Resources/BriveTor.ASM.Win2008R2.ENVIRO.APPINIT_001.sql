-- The DLLs the applications list in AppInit_DLLs, which the image ({OS_ID}) loads only when they are signed
-- (secure boot): the value.
SELECT DISTINCT r.[application_id], ISNULL(r.[value_resolved], r.[value])
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND LOWER(r.[key]) LIKE '%\windows nt\currentversion\windows' AND LOWER(r.[name]) = 'appinit_dlls'
ORDER BY r.[application_id]
