-- The directories of the applications with a drive letter path: directory, source and target path.
SELECT d.[application_id], d.[directory], d.[source_path], d.[target_path]
FROM [dbo].[msi_directory] d
WHERE d.[application_id] IN ({APP_IDS})
AND (d.[defaultdir] LIKE '%[a-zA-Z]:\%' OR d.[source_path] LIKE '%[a-zA-Z]:\%')
ORDER BY d.[application_id], d.[directory]
