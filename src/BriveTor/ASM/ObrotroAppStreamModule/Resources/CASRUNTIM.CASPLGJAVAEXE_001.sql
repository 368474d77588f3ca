-- CASPLGJAVAEXE_001: Java archives (.jar) that the application runs with java.exe.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], 'java.exe' AS [dll]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[long_filename] LIKE '%.jar'
ORDER BY mf.[application_id], mf.[long_filename]
