-- VATC_001: scheduled tasks (.job files) that the package installs, with their content: the task scheduler runs them
-- outside the virtual environment.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], fd.[large_text] AS [content], 'Scheduled task' AS [type]
FROM [dbo].[msi_file] mf
LEFT JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
LEFT JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (mf.[long_filename] LIKE '%.job' OR mf.[target_path] LIKE '%\Tasks')
ORDER BY mf.[application_id], mf.[long_filename]
