-- VODBC_003: ODBC drivers that the package installs (ODBCDriver), with their file.
SELECT d.[application_id], d.[driver], d.[description], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], mf.[target_path]
FROM [dbo].[msi_odbcdriver] d
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = d.[application_id] AND mf.[file] = d.[file_]
WHERE d.[application_id] IN ({APP_IDS})
ORDER BY d.[application_id], d.[driver]
