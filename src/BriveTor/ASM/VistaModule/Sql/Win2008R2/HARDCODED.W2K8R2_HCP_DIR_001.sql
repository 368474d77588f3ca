-- HCP_DIR_001: directories whose default name is a hard-coded path.
SELECT DISTINCT d.[application_id], d.[directory], d.[defaultdir], d.[defaultdir]
FROM [dbo].[msi_directory] d
WHERE d.[application_id] IN ({APP_IDS})
  AND (d.[defaultdir] LIKE '%[A-Za-z]:\%' OR d.[defaultdir] LIKE '%\Program Files\%' OR d.[defaultdir] LIKE '%\WINDOWS\%' OR d.[defaultdir] LIKE '%\WINNT\%' OR d.[defaultdir] LIKE '%\Documents and Settings\%')
ORDER BY 1
