-- javaexe_i001: Java archives (.jar) of the applications, which need java.exe.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], 'java.exe' AS [uses_import]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[long_filename] LIKE '%.jar'
ORDER BY mf.[application_id], mf.[long_filename]
